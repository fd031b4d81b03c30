/*
 * Round-trips the player's save through Save and Load, and checks that a damaged save file gives
 * way to fresh data that still counts as loaded.
 */
using System.IO;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void PlayerDataSurvivesSaveAndLoad()
    {
        Game.Fresh();
        rsqFileSaveData save = rsqFileSaveData.I;
        save.Load();
        save.SetUserData("p100", "Rhythmer", "inst-1", PLAYER_AUTH_TYPE.NETMARBLE_ID, "1990", PLAYER_GENDER.WOMAN, "none");
        save.SetPlayData(true, PLAY_RANK.S, 120, 345678, BMS_DIFFICULTY.NORMAL, "M001", 0.9f);
        rsqGameData.I.Set_CurTouchBias(0.05f);
        save.Save();

        // These changes come after Save and must be overwritten by Load, so the asserts below pass
        // only if the values really came back from the file.
        save.SetUserData("p100", "Changed", "inst-1", PLAYER_AUTH_TYPE.NETMARBLE_ID, "1990", PLAYER_GENDER.WOMAN, "none");
        rsqGameData.I.Set_CurTouchBias(0f);
        save.Load();

        Assert.Equal("p100", save.USER_ID);
        Assert.Equal("Rhythmer", save.USER_NICK);
        Assert.Equal(1, save.PLAY_NUM_TOTAL_CLEAR);
        // The touch bias goes in through Set_CurTouchBias and comes back through
        // Get_LastTouchBias, compared to three decimal places.
        Assert.Equal(0.05f, rsqGameData.I.Get_LastTouchBias(), 3);
        Assert.Equal("M001", save.GetLastPlayedMID_FromList(0));
    }

    [Fact]
    public void DamagedSaveFileStartsFreshData()
    {
        Game.Fresh();
        rsqFileSaveData.I.Load();
        File.WriteAllText(Game.File("rSave.txt"), "not a save file\n###\n");

        rsqFileSaveData.I.Load();

        Assert.True(rsqFileSaveData.I.IsLoad());
        Assert.Equal("none", rsqFileSaveData.I.USER_ID);
        Assert.NotEqual("not a save file\n###\n", File.ReadAllText(Game.File("rSave.txt")));
    }
}
