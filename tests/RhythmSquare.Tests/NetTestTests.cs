using UnityEngine;
using Xunit;

// the network test screen through its own GUI buttons on the multiplayer stand-in
public class NetTestTests
{
    static scnNetTest_Master Open(AnyServer server, string id, string nick)
    {
        Phone.Brouter(server);
        Game.Fresh();
        rsqMain.Setup();
        Loop.LoadScene("scnNetTest");
        Loop.Run(2);
        // The id and nick go into the login form on the same frame as the Connect press.
        Loop.TypeText(Loop.Frame, id, nick);
        Loop.Press(Loop.Frame, "Connect");
        return GameObject.Find("scnNetTest").GetComponent<scnNetTest_Master>();
    }

    [Fact]
    public void ConnectRegistersAndCreatesARoomAndFailsWithTheServerStopped()
    {
        // There is no using here: the server is disposed halfway through, to test a connect
        // failure.
        AnyServer server = AnyServer.StartAnywhere();
        scnNetTest_Master screen = Open(server, "alice", "Alice");
        Assert.True(Phone.Wait(() => screen.m_curState == 3), screen.debugText.text);	// registered: the room list
        Assert.Contains("Connect Complete Regist [UID : 1]", screen.debugText.text);
        Loop.Press(Loop.Frame, "Create Room");
        Assert.True(Phone.Wait(() => screen.m_curState == 6), screen.debugText.text);	// in the room made on the dedicated server
        Assert.True(midetorApplication.I.CLIENT.RID > 0);
        Assert.True(Phone.Wait(() => Loop.Labels.Contains("<Alice의 방> : none(EASY)")), string.Join("\n", Loop.Labels));	// the room's line on the screen

        Loop.End();	// the player hangs up, then the stand-in stops
        server.Dispose();
        // This is the same stopped server, so its ports are closed and the connect has to fail.
        screen = Open(server, "bob", "Bob");
        Assert.True(Phone.Wait(() => screen.debugText.text.Contains("Connect Fail To AnyBrouter")), screen.debugText.text);
        Assert.Equal(0, screen.m_curState);	// back to the login form
    }
}
