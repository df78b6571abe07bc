using KNmIcfinBD;
using Xunit;

public class LoginTests : StandIn
{
    [Fact]
    public void ProgramLoginWithoutServerAnswersZeroWithTheError()
    {
        KNmIcfin bridge = new KNmIcfin();
        // Nothing from StandIn listens on port 1, so the login cannot reach a server, yet it
        // answers 0, with dataOut 0 and the failure in error.
        bridge.Set_Appserver("localhost", "1");
        object dataOut;
        string error;
        Assert.Equal(0, bridge.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
        Assert.Equal(0, dataOut);
        Assert.False(string.IsNullOrEmpty(error));
    }

    [Fact]
    public void ProgramLoginAnswersTheServersResultAndData()
    {
        object dataOut;
        string error;
        Assert.Equal(0, Bridge.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out error));
        Assert.Equal("ana", ((object[])dataOut)[0]);

        Assert.Equal(1, Bridge.ProgramLogin(new object[] { "ana", "otra" }, out dataOut, out error));
        Assert.Contains("no valido", error);
    }
}
