using System.Runtime.InteropServices;
using KNmIcfinServer;
using Xunit;

/// <summary>
/// Calls after the connection was lost: some members log in again and retry. Under Mono a
/// session that the server dropped fails as a timeout, a server that was down when
/// Set_Appserver ran as a lost connection.
/// </summary>
public class ReconnectTests : StandIn
{
    [Fact]
    public void RetryingMembersAnswerAfterOneMoreLogin()
    {
        Apply("bancos", "b1");
        ConnectWhileDown();
        int logins = KNmIcfinService.Logins;

        // The request never reached the server, so EjecutarSQL sends it once more.
        object answer;
        string error;
        Assert.Equal(1, Bridge.EjecutarSQL(new object[] { "SELECT 1" }, out answer, out error));
        Assert.Equal(logins + 1, KNmIcfinService.Logins);

        Restart("secreto");
        object parameters = "";
        object owner = null;
        int errors;
        Assert.Equal("b1", Bridge.AS_GetRecords("bancos", -1, out errors, 0, "", ref parameters, ref owner));
        Assert.Equal(logins + 2, KNmIcfinService.Logins);
    }

    [Fact]
    public void TransactionsAreNotSentAgainAfterADroppedSession()
    {
        // The server may have run them before the session dropped.
        Restart("secreto");
        object answer;
        string error;
        COMException e = Assert.Throws<COMException>(() => Bridge.EjecutarSQL(new object[] { "SELECT 1" }, out answer, out error));
        Assert.Contains("El tiempo de inactividad ha sido superado", e.Message);

        // Logs in again, as the message asks.
        LogIn();
        Restart("secreto");
        int errors;
        object owner = null;
        e = Assert.Throws<COMException>(() => Bridge.AS_ApplyUpdates("bancos", "b1", 0, out errors, ref owner));
        Assert.Contains("El tiempo de inactividad ha sido superado", e.Message);
    }

    [Fact]
    public void MembersThatDoNotRetryThrowCOMException()
    {
        Apply("cuentas", "c1");
        ConnectWhileDown();
        object answer;
        COMException e = Assert.Throws<COMException>(() => Bridge.Generic(new object[] { "x" }, out answer));
        Assert.Contains("El tiempo de inactividad ha sido superado", e.Message);

        object parameters = "borrar";
        object owner = null;
        Assert.Throws<COMException>(() => Bridge.AS_Execute("cuentas", "DELETE", ref parameters, ref owner));
        // The faulted channel is aborted; a member that retries then shows the command never ran.
        Bridge.Dispose();
        Assert.Null(Bridge.AS_GetParams("cuentas", ref owner));
    }

    [Fact]
    public void RefusedLoginOnReconnectThrowsTheServersText()
    {
        Restart("cambiada");
        object parameters = "";
        object owner = null;
        int records;
        COMException e = Assert.Throws<COMException>(() => Bridge.AS_GetRecords("bancos", -1, out records, 0, "", ref parameters, ref owner));
        Assert.Contains("no valido", e.Message);
    }
}
