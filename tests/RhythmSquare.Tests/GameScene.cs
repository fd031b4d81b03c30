using System.Linq;
using UnityEngine;
using Xunit;

// the game scene's own part (scnGameBase, scnGameTutorial), scene data that a Unity scene held: the eight squares' places and touch
// areas, the note render and hit-effect objects with their images, the digits of its numbers; built right after the scene loads
static class GameScene
{
    public static rsqGameTotalSystem Build()
    {
        // The scene holds one game play object; its game base drives the whole play.
        rsqGameTotalSystem game = ((midetorGamePlay)Object.FindObjectsOfType(typeof(midetorGamePlay))[0]).gameBase;
        rsqGameMapping map = game.SYS_MAP;
        for (int i = 0; i < 8; i++)
        {
            // The map and the input share the same square objects, so a tap on an input square is
            // a tap on a mapped one.
            rsqGameSquare square = map.u_gameSquare[i] = game.SYS_INPUT.gameSquare[i];
            square.key = i;
            square.touchAreaSize = new Vector2(10, 10);
            // These are two rows of four: i=0 lands at (-0.6, 0.3), i=3 at (0.6, 0.3) and i=4 at
            // (-0.6, -0.3).
            map.u_gameSquarePos_8Key[i].transform.position = new Vector3(i % 4 * 0.4f - 0.6f, i < 4 ? 0.3f : -0.3f, 0);
        }
        foreach (GameObject note in map.NoteRender_Normal.Concat(map.NoteRender_FlipUP).Concat(map.NoteRender_FlipDOWN).Concat(map.NoteRender_FlipLEFT).Concat(map.NoteRender_FlipRIGHT))
            Loop.Fill(note.AddComponent<rsqSquareRenderNormal>());
        foreach (GameObject note in map.NoteRender_Long_LEFT.Concat(map.NoteRender_Long_RIGHT))
            Loop.Fill(note.AddComponent<rsqSquareRenderLong_Renew>());
        rsqSquareEffect hit = map.HitEffectRenderer.AddComponent<rsqSquareEffect>();
        // One 2x2 texture stands for every hit image; each needs only one frame to show.
        hit.image_Excellent = hit.image_Normal = hit.image_Excellent_Flip = hit.image_Normal_Flip = hit.image_Miss = hit.image_LongEnd = new[] { new Texture2D(2, 2) };
        Loop.Fill(hit);
        foreach (rsq3DNumberController number in Object.FindObjectsOfType(typeof(rsq3DNumberController)))
        {
            // Seven digits per number, each filled by Loop.Fill.
            number.decimalNumber = new rsq3DDecimalController[7];
            Loop.Fill(number);
        }
        return game;
    }

    // a song chosen in the song list, handed to the game as the list hands it (scnTUXProc_MainLoading)
    public static void Choose(string mid, BMS_DIFFICULTY difficulty)
    {
        rsqFileMusicUnit song = rsqFileMusicPack.I.GetMusicUnit(mid);
        // d indexes the song's per-difficulty arrays of score, combo and level.
        int d = (int)difficulty;
        rsqGameData.I.SetCurrentBMSDifficulty(difficulty);
        rsqGameData.I.SetGameMusicData(song.GetPackName(), song.GetMP3FileName(), song.GetBMSFileName(difficulty), song.GetMID(), song.m_bEmbed ? 1 : 0, 1,
            song.m_maxScore[d], song.m_maxCombo[d], song.m_difficulty[d], song.m_title, song.m_singer, song.m_appVer, song.m_category, 0, song.IsNeedToDownload());
        rsqGameData.I.SetTutorialMode(false);
        rsqGameData.I.SetGameMode(GAME_MODE.SINGLIE_PLAY);
    }

    // the chosen song in scnGameBase
    public static rsqGameTotalSystem Play(string mid, BMS_DIFFICULTY difficulty)
    {
        Choose(mid, difficulty);
        Loop.LoadScene(rsqDefine.LEVEL__MAIN_GAME);
        return Build();
    }

    // runs the play until its clock reaches time t, then taps the square at its screen point
    public static void TapAt(rsqGameTotalSystem game, int key, float t)
    {
        // Half a frame early, so the tap lands on the frame nearest t and not one frame after it;
        // 3000 frames at most.
        Assert.True(Loop.RunUntil(() => game.SYS_GAME.GetCurrentTime() >= t - Loop.FrameTime / 2, 3000), "play time " + t);
        Vector3 at = Camera.main.WorldToScreenPoint(game.SYS_INPUT.GetSquare(key).transform.position);
        Loop.Tap(Loop.Frame, at.x, at.y);
    }
}
