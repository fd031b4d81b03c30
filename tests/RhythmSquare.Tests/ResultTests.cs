using StandIn;
using UnityEngine;
using Xunit;

// a cleared song reaches scnTUX_TestUI_3_GameResult, whose processor scnTUXProc_GameResult ranks the play, keeps the record in the
// saved song data, sends SINGLE_RESULT to the web server stand-in and shows its reward (a cubic for a new best) on the top bar
public class ResultTests
{
    [Fact]
    public void AClearedSongIsRankedRecordedSentAndRewarded()
    {
        using GameServer server = GameServer.Start();
        Phone.SignIn(Phone.Start(server));
        int cubic = rsqFileSaveData.I.USER_CUBIC;
        rsqGameTotalSystem game = GameScene.Play("E001", BMS_DIFFICULTY.NORMAL);
        // All 8 notes on time make an all-combo.
        for (int i = 0; i < 8; i++) GameScene.TapAt(game, PlayTests.Keys[i], 2 + i);
        Assert.True(Loop.RunUntil(() => Loop.LoadedScene == rsqDefine.LEVEL__GAME_RESULT, 600));

        Transform scene = GameObject.Find(rsqDefine.LEVEL__GAME_RESULT).transform;   // the screen, its top bar and their parts: scene data
        scnTUXProc_GameResult result = Menu.Part<scnTUXProc_GameResult>(scene, "TUX_GameResult");
        rsqTUX_Proc_Point top = Menu.Part<rsqTUX_Proc_Point>(scene, "TUX_Top");
        Loop.Fill(result);
        Loop.Fill(top);
        foreach (midetorTUX_NumberGroup number in new[] { result.scoreNumber, result.comboNumber, result.hitNumber_Excellent, result.hitNumber_Great,
            result.hitNumber_FastSlow, result.hitNumber_Miss, result.comboRate_Int, result.comboRate_Float }) Menu.Digits(number);
        Menu.Parts<midetorTUX_Text>(result.musicInfo_TextGroup, "MusicInfoText_Title", "MusicInfoText_Singer");
        Menu.Part<midetorTUX_Graphic>(result.musicInfo_AlbumGroup, "AlbumImage");
        foreach (rsqTUX_NormalGroup panel in result.rightPanelGroup) Menu.Part<midetorTUX_Graphic>(panel, "BG");
        Menu.Part<midetorTUX_Graphic>(result.allComboBonusGroup, "AllComboBonus_SSS");
        Menu.Group(result, TUX_MAIN_COMPONENT.CENTER_GAME_RESULT);
        Menu.Group(top, TUX_MAIN_COMPONENT.TOP_POINT);
        // It allows 20 s for the result to be sent and the reward to come back.
        Assert.True(Phone.Wait(() => rsqFileSaveData.I.USER_CUBIC != cubic && result.IsAniComplete(), 20));     // live: its reward shown

        rsqFileMusicUnit song = rsqFileMusicPack.I.GetMusicUnit("E001");
        // Index 1 is NORMAL, the difficulty whose id on the server is E001L2.
        Assert.Equal((PLAY_RANK.SSS, 8, true), (song.m_bestRank[1], song.m_maxCombo[1], song.m_bAllCombo[1]));
        Assert.True(song.m_maxScore[1] > 1000);                                 // 8 excellent and the all-combo bonus
        Assert.Equal(song.m_maxScore[1], server.User(rsqFileSaveData.I.USER_ID).results["E001L2"].score);
        // A fresh player's first clear is a new best, so exactly one cubic is added.
        Assert.Equal(cubic + 1, rsqFileSaveData.I.USER_CUBIC);
        Assert.Equal(("+1 큐빅", (cubic + 1).ToString()), (top.UP_Cubic.m_text, top.myCubic.m_text));
    }
}
