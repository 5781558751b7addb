/*
 * Makes the first process the IPC server and any later one a client. If publishing the server
 * endpoint throws, a client is created instead, and that client sends its command-line arguments
 * to the first process. Quit disposes whichever side was created.
 */
using NicoHeehaw.Framework.Manager.Remoting;

namespace NicoHeehaw.Framework.Manager
{
    public static class StartUpManager
    {
        public static bool IsServer { get { return Server != null; } }
        public static bool IsClient { get { return Client != null; } }

        public static NicoRemotingServer Server { get; set; }
        public static NicoRemotingClient Client { get; set; }

        public static void Start()
        {
            try
            {
                Server = new NicoRemotingServer();
            }
            catch
            {
                Client = new NicoRemotingClient();
            }
        }
        public static void Quit()
        {
            if (Server != null)
            {
                Server.Dispose();
                Server = null;
            }
            if (Client != null)
            {
                Client.Dispose();
                Client = null;
            }
        }
    }
}
