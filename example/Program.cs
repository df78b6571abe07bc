// Uses KNmIcfin as a COM client does. Arguments: host, port, user, password.

using System;
using KNmIcfinBD;

static class Program
{
    static int Main(string[] args)
    {
        KNmIcfin bridge = new KNmIcfin();
        // The bridge is used only through the interfaces a COM client sees: IKNmIcfin for the
        // program members and Midas.IAppServer for the provider members.
        IKNmIcfin server = bridge;
        Midas.IAppServer appServer = bridge;

        server.Set_Appserver(args[0], args[1]);
        object session;
        string error;
        int login = server.ProgramLogin(new object[] { args[2], args[3] }, out session, out error);
        // A login that cannot reach a server answers 0 with a non-empty error, so the error is
        // checked as well as the result 1 of a refused login.
        if (login == 1 || error != "")
        {
            Console.WriteLine("Login refused: " + error);
            return 1;
        }
        Console.WriteLine("Logged in as " + ((object[])session)[0]);
        Console.WriteLine("Server date: " + server.BuscarFechaServidor());

        int errors, records;
        object owner = null;
        // DBNull parameters are sent as empty, so the read below matches every record stored under
        // clientes, including the one just applied.
        object parameters = DBNull.Value;
        Console.WriteLine("Apply updates: " + appServer.AS_ApplyUpdates("clientes", "1 Ana Perez", 0, out errors, ref owner) + ", errors " + errors);
        object data = appServer.AS_GetRecords("clientes", -1, out records, 0, null, ref parameters, ref owner);
        Console.WriteLine("Records (" + records + "):\n" + data);
        Console.WriteLine("Providers: " + appServer.AS_GetProviderNames());

        object answer;
        int result = server.Generic(new object[] { "hola" }, out answer);
        Console.WriteLine("Generic: " + result + ", " + string.Join(", ", (object[])answer));

        bridge.Dispose();
        return 0;
    }
}
