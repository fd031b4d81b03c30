using System;
using System.Diagnostics;
using System.Threading;
using StandIn;
using UnityEngine;

// the long-lived objects the first scene holds (device toolkit manager, native process manager, web network manager) on the device stand-in, pointed at a game server stand-in
static class Phone
{
    public static midetorNativeProcessManager Start(GameServer server, Action inspector = null)
    {
        Game.Fresh();
        rsqMain.webURL = server.BaseURL;
        rsqMain.Setup();
        inspector?.Invoke();    // what the first scene set on those objects, before they start
        // One frame starts the objects with the inspector's values already in place.
        Loop.Run(1);
        return midetorApplication.I.NATIVE;
    }

    // the start's multiplayer setting: AnyClient reaches the stand-in's brouter
    public static void Brouter(AnyServer any)
    {
        rsqMain.brouterTCP = any.BrouterPort_TCP;
        rsqMain.brouterUDP = any.BrouterPort_UDP;
    }

    // signs in on the device (a member unless SignIn.Guest is set) as scnSplash does, then runs the boot's first load: saved files and songs, login to the game server, song list, points
    public static void SignIn(midetorNativeProcessManager native)
    {
        native.FenretoS_AutoLogin();
        Xunit.Assert.True(Wait(() => native.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE), "signed in");
        // The player is marked authenticated before the song data loads and the first load logs
        // in.
        rsqFileSaveData.I.SetAuthenticatedUser();
        rsqFileMusicPack.I.Load(false);
        midetorApplication.I.FIRST_LOAD.StartLoad(null);
        Xunit.Assert.True(Wait(() => midetorApplication.I.FIRST_LOAD.IsLoadEnd()), "logged in");
    }

    // runs frames until done, giving the web requests real time
    public static bool Wait(Func<bool> done, int seconds = 10)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            // It also stops when the game asked to quit, so the loop can't spin on a closed app.
            if (clock.Elapsed.TotalSeconds > seconds || Loop.QuitRequested) return false;
            Loop.Step();
            // The 1 ms sleep gives the web requests' threads time between frames.
            Thread.Sleep(1);
        }
        return true;
    }
}
