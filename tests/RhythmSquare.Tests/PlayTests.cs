using StandIn;
using UnityEngine;
using Xunit;

// in scnGameBase taps on time are judged and scored, a late tap is judged slow; no taps miss every note down to the
// game over; the pause button (or the phone sending the game to the background) holds the play and the pause panel's
// Resume goes on
public class PlayTests
{
    public static readonly int[] Keys = { 0, 1, 3, 5, 2, 6, 4, 7 };    // the squares of E001 NORMAL's notes, one a second from 2 s

    static int Hits(HIT_RESULT result) { return rsqGameData.I.GetPlay_NumHitResult(result); }

    [Fact]
    public void TapsOnTimeAreExcellentALateOneSlowAndAllAreScored()
    {
        using GameServer server = GameServer.Start();
        Phone.SignIn(Phone.Start(server));
        rsqGameTotalSystem game = GameScene.Play("E001", BMS_DIFFICULTY.NORMAL);

        for (int i = 0; i < 7; i++) GameScene.TapAt(game, Keys[i], 2 + i);
        // This tap comes 0.15 s after the note at 9 s. It is judged SLOW, not MISS.
        GameScene.TapAt(game, Keys[7], 9.15f);                  // late
        Assert.True(Loop.RunUntil(() => game.SYS_GAME.IsPlayEnd(), 600));

        Assert.Equal((7, 1, 0), (Hits(HIT_RESULT.EXCELLENT), Hits(HIT_RESULT.SLOW), Hits(HIT_RESULT.MISS)));
        // Score 7 * 125 + 24 = 899: 125 per excellent, 24 for the slow tap. The slow tap keeps the
        // combo at 8, and HP stays at 100.
        Assert.Equal((7 * 125 + 24, 8, 100), (rsqGameData.I.GetPlay_Score(), rsqGameData.I.GetPlay_MaxCombo(), rsqGameData.I.GetPlay_HP()));
        Assert.True(rsqGameData.I.GetPlay_BoostGaugeRatio() > 0);
        Assert.True(rsqGameData.I.GetPlay_IsClear());
    }

    [Fact]
    public void WithoutTapsNotesAreMissedUntilTheHPIsGoneAndTheGameIsOver()
    {
        using GameServer server = GameServer.Start();
        Phone.SignIn(Phone.Start(server));
        rsqGameTotalSystem game = GameScene.Play("E001", BMS_DIFFICULTY.NORMAL);

        Assert.True(Loop.RunUntil(() => game.SYS_GAME.IsPlayEnd(), 900));
        // Two more frames let the game-over text show.
        Loop.Run(2);

        // Only 7 misses of 8 notes: HP reaches 0 on the seventh and the play ends before the
        // eighth.
        Assert.Equal((0, 7, 0), (rsqGameData.I.GetPlay_HP(), Hits(HIT_RESULT.MISS), rsqGameData.I.GetPlay_Score()));
        Assert.False(rsqGameData.I.GetPlay_IsClear());
        Assert.True(game.SYS_MAP.u_cutton_GameOver_Text_Upper.IsVisible());
    }

    [Fact]
    public void ThePauseButtonOrTheBackgroundHoldsThePlayAndResumeGoesOn()
    {
        using GameServer server = GameServer.Start();
        Phone.SignIn(Phone.Start(server));
        rsqGameTotalSystem game = GameScene.Play("E001", BMS_DIFFICULTY.NORMAL);
        // The pause button goes on the scene's PauseGroup. Loop.Fill fills its references as a
        // scene load would.
        rsqGameUIPauseButton pause = game.SYS_MAP.PauseGroup.AddComponent<rsqGameUIPauseButton>();    // the scene's pause button and its panel's Resume
        pause.pauseButton = Button(game, new Vector3(1.2f, 0.8f, 0));
        Loop.Fill(pause);
        rsqUIButtonController resume = game.SYS_MAP.u_pauseButton_Resume = Button(game, Vector3.zero);

        GameScene.TapAt(game, Keys[0], 2);
        // The tap at 2.5 s falls between the notes at 2 s and 3 s.
        Tap(pause.pauseButton, game, 2.5f);
        Assert.True(Loop.RunUntil(() => game.IsGameHold(), 10));
        float held = game.SYS_GAME.GetCurrentTime();
        Loop.Run(60);
        // Exact equality holds: the play clock does not move at all while held.
        Assert.Equal(held, game.SYS_GAME.GetCurrentTime());

        Tap(resume, game, held);
        Assert.True(Loop.RunUntil(() => game.IsGamePlaying(), 10));
        Loop.Run(60);
        Assert.True(game.SYS_GAME.GetCurrentTime() > held + 0.9f);
        // Only the 2 s tap is excellent. Nothing during the hold was judged as a hit.
        Assert.Equal(1, Hits(HIT_RESULT.EXCELLENT));

        Loop.Pause(true);                                       // the phone sends the game to the background: held the same way
        Assert.True(Loop.RunUntil(() => game.IsGameHold(), 10));
    }

    // a button of the scene (its touch area, its place); made after the scene system, which takes in the touches the buttons read
    static rsqUIButtonController Button(rsqGameTotalSystem game, Vector3 at)
    {
        GameObject button = new GameObject("button");
        button.transform.SetParent(game.SYS_MAP.PauseGroup.transform, false);
        button.transform.position = at;
        rsqUIButtonController controller = button.AddComponent<rsqUIButtonController>();
        controller.touchAreaSize = new Vector2(10, 10);
        Loop.Fill(controller);
        return controller;
    }

    static void Tap(rsqUIButtonController button, rsqGameTotalSystem game, float t)
    {
        // This waits at most 600 frames for the play time. The button's world position then goes
        // through the main camera into screen coordinates.
        Assert.True(Loop.RunUntil(() => game.SYS_GAME.GetCurrentTime() >= t, 600));
        Vector3 at = Camera.main.WorldToScreenPoint(button.transform.position);
        Loop.Tap(Loop.Frame, at.x, at.y);
    }
}
