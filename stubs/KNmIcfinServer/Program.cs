// Stand-in for the application server that KNmIcfin calls: it hosts KNmIcfinService over
// net.tcp on this machine only. Arguments: port, user, password. It runs until it is stopped.

using System;
using System.ServiceModel;
using System.Threading;
using KNmIcfinBD.ServiceReference;

namespace KNmIcfinServer
{
    public static class Program
    {
        public static ServiceHost Start(int port, string user, string password)
        {
            KNmIcfinService.User = user;
            KNmIcfinService.Password = password;
            ServiceHost host = new ServiceHost(typeof(KNmIcfinService));
            // Mono listens on every address for "localhost", and on loopback only for 127.0.0.1.
            host.AddServiceEndpoint(typeof(IKNmIcfinWCF), new NetTcpBinding(SecurityMode.None),
                "net.tcp://127.0.0.1:" + port + "/IKNmIcfinWCF");
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args[1], args[2]);
            Console.WriteLine("Stand-in application server on net.tcp://127.0.0.1:" + args[0] + "/IKNmIcfinWCF");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
