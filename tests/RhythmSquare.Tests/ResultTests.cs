using StandIn;
using UnityEngine;
using Xunit;

// job 6: a cleared song reaches scnTUX_TestUI_3_GameResult, whose processor scnTUXProc_GameResult ranks the play, keeps the record in the
// saved song data, sends SINGLE_RESULT to the web server stand-in and adds its reward (a cubic for a new best)
public class ResultTests
{
    [Fact]
    public void AClearedSongIsRankedRecordedSentAndRewarded()
    {
        using GameServer server = GameServer.Start();
        Phone.SignIn(Phone.Start(server));
        int cubic = rsqFileSaveData.I.USER_CUBIC;
        rsqGameTotalSystem game = GameScene.Play("E001", BMS_DIFFICULTY.NORMAL);
        for (int i = 0; i < 8; i++) GameScene.TapAt(game, PlayTests.Keys[i], 2 + i);
        Assert.True(Loop.RunUntil(() => Loop.LoadedScene == rsqDefine.LEVEL__GAME_RESULT, 600));

        GameObject screen = new GameObject("TUX_GameResult");                  // the screen's TUX group and processor: scene data
        screen.transform.SetParent(GameObject.Find(rsqDefine.LEVEL__GAME_RESULT).transform, false);
        screen.AddComponent<rsqTUX_MainGroup>().TUX_ComponentType = TUX_MAIN_COMPONENT.CENTER_GAME_RESULT;
        Loop.Fill(screen.AddComponent<scnTUXProc_GameResult>());
        Assert.True(Phone.Wait(() => rsqFileSaveData.I.USER_CUBIC != cubic));

        rsqFileMusicUnit song = rsqFileMusicPack.I.GetMusicUnit("E001");
        Assert.Equal((PLAY_RANK.SSS, 8, true), (song.m_bestRank[1], song.m_maxCombo[1], song.m_bAllCombo[1]));
        Assert.True(song.m_maxScore[1] > 1000);                                 // 8 excellent and the all-combo bonus
        Assert.Equal(song.m_maxScore[1], server.User(rsqFileSaveData.I.USER_ID).results["E001L2"].score);
        Assert.Equal(cubic + 1, rsqFileSaveData.I.USER_CUBIC);
    }
}
