using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using KNmIcfinBD;
using KNmIcfinServer;
using Xunit;

// The stand-in server keeps its users and records in static fields.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Hosts the stand-in server in this process for each test and gives a KNmIcfin logged in to it.
/// </summary>
public abstract class StandIn : IDisposable
{
    protected static readonly int Port = FreePort();
    protected ServiceHost Host = Program.Start(Port, "ana", "secreto");
    protected KNmIcfin Bridge = new KNmIcfin();

    protected StandIn()
    {
        LogIn();
    }

    /// <summary>Connects the bridge to the server and logs in as ana.</summary>
    protected void LogIn()
    {
        object session;
        string error;
        Bridge.Set_Appserver("localhost", Port.ToString());
        Bridge.ProgramLogin(new object[] { "ana", "secreto" }, out session, out error);
    }

    /// <summary>Stores each delta under the provider; the server answers null, which arrives as DBNull.</summary>
    protected void Apply(string provider, params string[] deltas)
    {
        object owner = null;
        int errors;
        foreach (string delta in deltas)
        {
            Assert.Equal(DBNull.Value, Bridge.AS_ApplyUpdates(provider, delta, 0, out errors, ref owner));
        }
    }

    /// <summary>Closes the host and opens a new one, which drops every open session.</summary>
    protected void Restart(string password)
    {
        Host.Close();
        Host = Program.Start(Port, "ana", password);
    }

    /// <summary>Points the bridge at the server while it is down, then starts the server.</summary>
    protected void ConnectWhileDown()
    {
        Host.Close();
        Bridge.Set_Appserver("localhost", Port.ToString());
        Host = Program.Start(Port, "ana", "secreto");
    }

    public void Dispose()
    {
        Host.Close();
    }

    private static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
