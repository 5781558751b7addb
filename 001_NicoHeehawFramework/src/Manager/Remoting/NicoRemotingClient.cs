/*
 * Connects, as a later running instance, to the IPC endpoint that the first instance publishes,
 * and passes it this process's command-line arguments. Dispose unregisters the channel.
 */
using System;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels;

namespace NicoHeehaw.Framework.Manager.Remoting
{
    public class NicoRemotingClient : IDisposable
    {
        private IpcClientChannel clientChannel;
        public NicoRemotingObject RemotingObject;

        public NicoRemotingClient()
        {
            clientChannel = new IpcClientChannel();
            // Security is requested on registration, as on the server side.
            ChannelServices.RegisterChannel(clientChannel, true);

            try
            {
                // The port and object name match NicoRemotingServer's "nicoheehaw" port and
                // "message" URI.
                RemotingObject = (NicoRemotingObject)Activator.GetObject(typeof(NicoRemotingObject), "ipc://nicoheehaw/message");
                RemotingObject.DataTrance(Environment.GetCommandLineArgs());
            }
            catch (Exception ex)
            {
                // Any failure, such as no server listening, is shown to the user instead of being
                // thrown.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        public void Dispose()
        {
            if (clientChannel != null)
            {
                ChannelServices.UnregisterChannel(clientChannel);
                clientChannel = null;
            }
        }

    }
}
