using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// a song chosen from the song data goes through scnGameLoading to scnGameBase, whose note loader puts its chart's notes in the
// note list: E001 built in, and M900 bought and downloaded from the web server stand-in; a pack the server lacks, or one without
// its chart, takes the load-failure route
public class SongLoadTests
{
    /// <summary>
    /// Builds the packs folder beside the game's data folder and points the server at it. All three
    /// songs are priced at 300.
    /// </summary>
    static GameServer Server()
    {
        string packs = Game.DataFolder + "-packs", pack = Path.Combine(packs, "M900");
        Directory.CreateDirectory(pack);
        File.WriteAllText(Path.Combine(pack, "M900_rNORMAL"), "#BPM 120\n#00113:20101\n#00201:20A\n");
        File.WriteAllText(Path.Combine(pack, "M900_rMP3.mp3"), "");
        Directory.CreateDirectory(Path.Combine(packs, "M902"));
        File.WriteAllText(Path.Combine(packs, "M902", "M902_rMP3.mp3"), "");
        GameServer server = GameServer.Start();
        server.Packs = packs;
        foreach (string mid in new[] { "M900", "M901", "M902" })
            server.Catalogue.usersonglist.Add(new rsqSubPacket_recv_DOWN_MUSICLIST_Unit { mid = mid, mode2_mdid = mid + "L2", song_name = mid, singer = "Tester", file_name = mid, full_price = 300 });
        return server;
    }

    // the normal notes of the game scene's note list as (square, time)
    static (int, float)[] Load(string mid)
    {
        // Each Wait reports the scene actually loaded as its failure message, so a stalled load
        // names where it stopped.
        GameScene.Choose(mid, BMS_DIFFICULTY.NORMAL);
        Loop.LoadScene(rsqDefine.LEVEL__GAME_LOADING);
        Assert.True(Phone.Wait(() => Loop.LoadedScene == rsqDefine.LEVEL__MAIN_GAME), Loop.LoadedScene);
        rsqGameTotalSystem game = GameScene.Build();
        Assert.True(Phone.Wait(() => game.SYS_NOTE.IsLoadProcessComplete()));
        rsqNoteList notes = game.SYS_NOTE.GetNoteList();
        // Only NORMAL_NOTE entries are kept, each as its square and its time from the note list,
        // for example (2, 2f).
        return notes.GetNoteList().Where(n => n.GetNoteType() == NOTE_TYPE.NORMAL_NOTE).Select(n => (n.GetKey(), notes.GetNoteTime(n))).ToArray();
    }

    [Fact]
    public void BuiltInAndDownloadedSongsLoadTheirNotesAtTheirTimes()
    {
        using GameServer server = Server();
        midetorNativeProcessManager native = Phone.Start(server);
        Phone.SignIn(native);
        // 300 points match the full price of 300, which is enough for the purchase to complete.
        server.User(rsqFileSaveData.I.USER_ID).point = 300;
        native.RequestBuyMusic("M900", 1);
        Assert.True(Phone.Wait(() => native.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE));

        // E001 is expected to hold each key of PlayTests.Keys at 2 s plus that key's index, so the
        // third key is at 4 s.
        Assert.Equal(PlayTests.Keys.Select((key, i) => (key, 2f + i)), Load("E001"));
        Assert.Equal(new[] { (2, 2f), (2, 3f) }, Load("M900"));
        Assert.True(File.Exists(Game.File("M900.unity3d")));
    }

    [Fact]
    public void APackTheServerLacksTakesTheDownloadFailureRoute()
    {
        using GameServer server = Server();
        Phone.SignIn(Phone.Start(server));

        GameScene.Choose("M901", BMS_DIFFICULTY.NORMAL);
        Loop.LoadScene(rsqDefine.LEVEL__GAME_LOADING);

        Assert.True(Phone.Wait(() => Loop.LoadedScene == rsqDefine.LEVEL__SELECT_MUSIC), Loop.LoadedScene);
        Assert.False(File.Exists(Game.File("M901.unity3d")));
    }

    [Fact]
    public void APackWithoutItsChartTakesTheLoadFailureRoute()
    {
        using GameServer server = Server();
        Phone.SignIn(Phone.Start(server));

        GameScene.Choose("M902", BMS_DIFFICULTY.NORMAL);
        Loop.LoadScene(rsqDefine.LEVEL__GAME_LOADING);

        // The M902 pack still downloads, as the file check below shows, but with no chart the load
        // ends back on song selection.
        Assert.True(Phone.Wait(() => Loop.LoadedScene == rsqDefine.LEVEL__SELECT_MUSIC), Loop.LoadedScene);
        Assert.True(File.Exists(Game.File("M902.unity3d")));
    }
}
