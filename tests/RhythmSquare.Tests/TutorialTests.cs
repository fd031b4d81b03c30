using StandIn;
using Xunit;

// on a first run the start's own boot plays scnGameTutorial on the shipped chart; eight taps on time clear it, then the game goes
// on to scnTUX_Main and keeps the tutorial as seen
public class TutorialTests
{
    [Fact]
    public void OnAFirstRunTheBootPlaysTheTutorialAndTapsOnTimeClearIt()
    {
        // Nothing saved means the tutorial is unseen, so the boot picks the tutorial scene.
        Game.Fresh();     // a first run: nothing saved
        using GameServer web = GameServer.Start();
        // Set before Boot so the boot's requests reach this test server.
        rsqMain.webURL = web.BaseURL;
        rsqMain.Boot();
        Assert.True(Phone.Wait(() => UnityEngine.Loop.LoadedScene == rsqDefine.LEVEL__TUTORIAL_GAME, 30));

        rsqGameTotalSystem game = GameScene.Build();
        // One tap per key 0 to 7, at 2 + key: key 0 at 2, key 7 at 9.
        for (int key = 0; key < 8; key++) GameScene.TapAt(game, key, 2 + key);
        Assert.True(UnityEngine.Loop.RunUntil(() => game.SYS_GAME.IsPlayEnd(), 600));
        // All eight taps are judged excellent, giving 1000 score with HP left at 100.
        Assert.Equal((8, 1000, 100), (rsqGameData.I.GetPlay_NumHitResult(HIT_RESULT.EXCELLENT), rsqGameData.I.GetPlay_Score(), rsqGameData.I.GetPlay_HP()));

        Assert.True(UnityEngine.Loop.RunUntil(() => UnityEngine.Loop.LoadedScene == "scnTUX_Main", 600));
        Assert.True(rsqFileSaveData.I.IsViewTutorial());
    }
}
