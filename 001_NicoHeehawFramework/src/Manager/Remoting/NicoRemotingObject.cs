/*
 * Remotable object through which one instance hands command-line arguments to another. A call to
 * DataTrance raises OnTrance in the process that published the object.
 */
using System;

namespace NicoHeehaw.Framework.Manager.Remoting
{
    public class NicoRemotingObject : MarshalByRefObject
    {
        public class RemotingObjectEventArg : EventArgs
        {
            public string[] CommandArgs { get; set; }
        }

        public delegate void CallEventHandler(RemotingObjectEventArg e);
        public event CallEventHandler OnTrance;

        public void DataTrance(string[] commandArgs)
        {
            // Exceptions from handlers are swallowed so they do not travel back to the remote
            // caller.
            try
            {
                if (OnTrance != null)
                {
                    RemotingObjectEventArg e = new RemotingObjectEventArg();
                    e.CommandArgs = commandArgs;
                    OnTrance(e);
                }
            }
            catch { }
        }
    }
}
