using StandIn;
using UnityEngine;
using Xunit;

// the start's own setup boots through splash, logo and opening to the main menu on the stand-ins; sent to the
// background, a boot scene waits in scnWait and comes back
public class BootTests
{
    [Fact]
    public void TheStartBootsToTheMainMenu()
    {
        // Fresh runs before the servers start and before the addresses are set, since it clears
        // the game's statics and files.
        Game.Fresh();
        using GameServer web = GameServer.Start();
        using AnyServer any = AnyServer.StartAnywhere();
        // The boot reads these addresses, so they are set before rsqMain.Boot.
        rsqMain.webURL = web.BaseURL;
        rsqMain.brouterTCP = any.BrouterPort_TCP;
        rsqMain.brouterUDP = any.BrouterPort_UDP;
        System.Collections.Generic.List<string> scenes = new System.Collections.Generic.List<string>();
        // Each scene name is kept as it loads, so a failed wait prints the whole path taken.
        Loop.SceneLoaded = scenes.Add;

        rsqMain.Boot();

        // A first run may end in the tutorial instead of the main menu; either one counts as
        // booted.
        Assert.True(Phone.Wait(() => Loop.LoadedScene == "scnTUX_Main" || Loop.LoadedScene == "scnGameTutorial", 30), string.Join(" ", scenes));
        // Only the first five scenes are fixed; what follows depends on the menu or tutorial
        // ending.
        Assert.Equal(new[] { "scnSplash", "scnIntersection", "scnLogo", "scnIntersection", "scnOpening" }, scenes.GetRange(0, 5));
        Assert.NotEqual("", midetorStringTable.I.GetText("게임로딩_준비"));
        Assert.True(System.IO.File.Exists(Game.File("rSave.txt")));
        Assert.True(midetorApplication.I.CLIENT.UID > 0);
    }

    [Fact]
    public void WithoutTheGameServerTheSplashEndsTheGame()
    {
        Game.Fresh();
        GameServer web = GameServer.Start();
        rsqMain.webURL = web.BaseURL;
        // The server closes before the boot, so the address the splash calls answers nothing.
        web.Dispose();

        rsqMain.Boot();

        Assert.True(Phone.Wait(() => Loop.QuitRequested, 30));
        Assert.Equal("scnSplash", Loop.LoadedScene);
    }

    [Fact]
    public void SentToTheBackgroundTheStartSceneWaitsInScnWaitAndComesBack()
    {
        using GameServer server = GameServer.Start();
        Phone.Start(server);
        Loop.LoadScene(rsqDefine.LEVEL__START);     // as the editor plays the open scene: nothing on the boot path loads it
        Loop.Run(10);

        // Sent to the background, the start scene gives way to LEVEL__WAIT within these ten
        // frames.
        Loop.Pause(true);
        Loop.Run(10);
        Assert.Equal(rsqDefine.LEVEL__WAIT, Loop.LoadedScene);
        Loop.Pause(false);
        Loop.Run(1);
        Assert.Equal(rsqDefine.LEVEL__START, Loop.LoadedScene);
    }
}
