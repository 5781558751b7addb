/*
 * Publishes a NicoRemotingObject over an IPC port named "nicoheehaw" under the URI "message",
 * which is where NicoRemotingClient connects. StartUpManager treats any exception from this
 * constructor as meaning the process must act as a client. Dispose unregisters the channel.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;

using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels;

namespace NicoHeehaw.Framework.Manager.Remoting
{
    public class NicoRemotingServer : IDisposable
    {
        private IpcServerChannel servChannel;
        public NicoRemotingObject RemotingObject;

        public NicoRemotingServer()
        {
            IDictionary props = new Hashtable();
            props["portName"] = "nicoheehaw";
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                // Only the current Windows user's account may connect to the port.
                props["authorizedGroup"] = identity.User.Translate(typeof(NTAccount)).Value;
            }
            BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
            provider.TypeFilterLevel = TypeFilterLevel.Low;
            servChannel = new IpcServerChannel(props, provider);

            // A zero lease time keeps the published object alive indefinitely instead of letting
            // it expire. It is set before Marshal so the object's lease uses these values.
            LifetimeServices.LeaseTime = TimeSpan.Zero;
            LifetimeServices.RenewOnCallTime = TimeSpan.Zero;
            ChannelServices.RegisterChannel(servChannel, true);

            RemotingObject = new NicoRemotingObject();
            RemotingServices.Marshal(RemotingObject, "message", typeof(NicoRemotingObject));
        }

        public void Dispose()
        {
            if (servChannel != null)
            {
                ChannelServices.UnregisterChannel(servChannel);
                servChannel = null;
            }
        }
    }
}
