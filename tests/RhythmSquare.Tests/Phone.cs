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
        rsqMain.webURL = server.BaseURL;
        rsqMain.Setup();
        inspector?.Invoke();    // what the first scene set on those objects, before they start
        Loop.Run(1);
        return midetorApplication.I.NATIVE;
    }

    // signs in on the device (a member unless SignIn.Guest is set) and logs in to the game server, as the boot does
    public static void SignIn(midetorNativeProcessManager native)
    {
        native.FenretoS_AutoLogin();
        Xunit.Assert.True(Wait(() => native.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE), "signed in");
        rsqFileSaveData.I.SetAuthenticatedUser();      // as scnSplash does after the sign-in
        native.RequestAutoLogin();
        Xunit.Assert.True(Wait(() => native.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE), "logged in");
    }

    // runs frames until done, giving the web requests real time
    public static bool Wait(Func<bool> done, int seconds = 10)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > seconds || Loop.QuitRequested) return false;
            Loop.Step();
            Thread.Sleep(1);
        }
        return true;
    }
}
