using System;
using System.Runtime.InteropServices;
using Midas;
using KNmIcfinBD;
using Xunit;

/// <summary>One test a job, called through the interfaces a COM client uses.</summary>
public class JobTests : StandIn
{
    private IAppServer AppServer { get { return Bridge; } }
    private IKNmIcfin Server { get { return Bridge; } }

    [Fact]
    public void AS_GetRecordsSendsDBNullParamsAsEmptyAndResetsThem()
    {
        Apply("clientes", "1 Ana", "2 Luis 5");
        object parameters = DBNull.Value;
        object owner = null;
        int count;
        Assert.Equal("1 Ana\n2 Luis 5", AppServer.AS_GetRecords("clientes", -1, out count, 0, null, ref parameters, ref owner));
        Assert.Equal(2, count);
        Assert.Equal("", parameters);

        // A scalar is sent as a one-element array: only the record that holds 5.
        parameters = 5;
        Assert.Equal("2 Luis 5", AppServer.AS_GetRecords("clientes", -1, out count, 0, "", ref parameters, ref owner));
        Assert.Equal("", parameters);
    }

    [Fact]
    public void AS_ApplyUpdatesStoresTheDeltaThatAS_RowRequestAnswers()
    {
        Apply("pedidos", "p1", "p2");
        object owner = null;
        // Row is a zero-based index into the provider's deltas in the order they were applied, so
        // 1 gives the second one.
        Assert.Equal("p2", AppServer.AS_RowRequest("pedidos", 1, 0, ref owner));
        // An array filter keeps only the records that contain each value, so "2" matches p2 but
        // not p1.
        Assert.Equal("p1\np2", AppServer.AS_DataRequest("pedidos", DBNull.Value));
        Assert.Equal("p2", AppServer.AS_DataRequest("pedidos", new object[] { "2" }));
    }

    [Fact]
    public void AS_GetProviderNamesAnswersTheStoredProviders()
    {
        Apply("zonas", "norte");
        // Contains, not Equal, because providers stored by earlier tests are still in the list.
        Assert.Contains("zonas", ((string)AppServer.AS_GetProviderNames()).Split(','));
    }

    [Fact]
    public void AS_ExecuteKeepsTheCommandThatAS_GetParamsAnswers()
    {
        Apply("cargos", "c1");
        object parameters = "gerente";
        object owner = null;
        AppServer.AS_Execute("cargos", "UPDATE cargos", ref parameters, ref owner);
        // AS_GetParams answers the kept Params and puts the kept CommandText into OwnerData.
        Assert.Equal("gerente", AppServer.AS_GetParams("cargos", ref owner));
        Assert.Equal("UPDATE cargos", owner);
    }

    [Fact]
    public void ServerFaultsReachTheCallerAsCOMException()
    {
        object owner = null;
        COMException e = Assert.Throws<COMException>(() => AppServer.AS_GetParams("nadie", ref owner));
        Assert.Equal("Proveedor desconocido: nadie", e.Message);
    }

    [Fact]
    public void GenericSendsDBNullAsEmptyAndAnswersWithTheSession()
    {
        Server.AsignaEmpresa(new object[] { "01" });
        Server.ActualizarSalidas("NM01");
        object answer;
        // DBNull reaches the server as one empty string, so Generic answers its length 1. The
        // answer is the session's user, company and salida followed by that string.
        Assert.Equal(1, Server.Generic(DBNull.Value, out answer));
        Assert.Equal(new object[] { "ana", "01", "NM01", "" }, answer);
    }

    [Fact]
    public void GenericMethodAndEjecutarSQLAnswerTheirInput()
    {
        object answer;
        string error;
        Assert.Equal(1, Server.GenericMethod(new object[] { "api" }, out answer, out error));
        // Index 3 is the first input value, which follows the three session values.
        Assert.Equal("api", ((object[])answer)[3]);
        Assert.Equal(2, Server.EjecutarSQL(new object[] { "SELECT 1", 7 }, out answer, out error));
        Assert.Equal(7, ((object[])answer)[4]);
    }

    [Fact]
    public void BuscarFechaServidorAnswersTheServersClock()
    {
        Assert.InRange(Server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
    }

    [Fact]
    public void BuscarPathProgramaArregloAnswersInDataOut()
    {
        object paths;
        Server.BuscarPathProgramaArreglo(new object[] { "NM01" }, "-x", "A", "ana", out paths);
        Assert.Equal(new object[] { "/programas/A/ana/NM01 -x" }, paths);
    }

    [Fact]
    public void GenerarRMTAnswersTheServersResult()
    {
        Assert.Equal(3, Server.GenerarRMT(new object[] { 1, 2, 3 }));
    }

    [Fact]
    public void DisposeClosesTheChannel()
    {
        Bridge.Dispose();
        COMException e = Assert.Throws<COMException>(() => Server.BuscarFechaServidor());
        Assert.Contains("ObjectDisposedException", e.Message);
    }
}
