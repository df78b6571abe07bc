using System;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Opens a channel of contract T to the application server at net.tcp://host:port/T's name.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string host, string port)
        {
            // The contract requires sessions, which net.tcp gives.
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + host + ":" + port + "/" + typeof(T).Name);
            try
            {
                Channel = new ChannelFactory<T>(binding, address).CreateChannel();
            }
            catch (SocketException e)
            {
                // Mono connects when the channel is created, the .NET Framework at its first call.
                Channel = (T)new UnreachableChannel(e).GetTransparentProxy();
            }
        }

        /// <summary>
        /// A faulted channel to a server that could not be reached: each call throws
        /// EndpointNotFoundException, as a channel that fails to open does on the .NET Framework.
        /// </summary>
        private class UnreachableChannel : RealProxy, IRemotingTypeInfo
        {
            private SocketException error;

            public UnreachableChannel(SocketException error) : base(typeof(T))
            {
                this.error = error;
            }

            public string TypeName { get; set; }

            public bool CanCastTo(Type type, object o)
            {
                return type.IsAssignableFrom(typeof(T)) || type.IsAssignableFrom(typeof(IClientChannel));
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                if (call.MethodName == "get_State")
                {
                    return new ReturnMessage(CommunicationState.Faulted, null, 0, null, call);
                }
                if (call.MethodName == "Abort")
                {
                    return new ReturnMessage(null, null, 0, null, call);
                }
                return new ReturnMessage(new EndpointNotFoundException(error.Message, error), call);
            }
        }
    }
}
