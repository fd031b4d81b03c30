using StandIn;
using UnityEngine;
using Xunit;

// the licence (ARM) stand-in refuses: the device ends the application, so the first-network scene never gets past its device check
public class LicenceTests
{
    [Fact]
    public void TheLicenceCheckRefusesAndTheSceneDoesNotGoOn()
    {
        using GameServer server = GameServer.Start();
        midetorNativeProcessManager native = Phone.Start(server);
        Loop.LoadScene(rsqDefine.LEVEL__FIRST_NETWORK);
        scnFirstNetwork_Master scene = GameObject.Find(rsqDefine.LEVEL__FIRST_NETWORK).GetComponent<scnFirstNetwork_Master>();
        Loop.Run(60);

        Assert.True(Loop.QuitRequested);
        // Once quit is requested, further runs add no frames.
        int frame = Loop.Frame;
        Loop.Run(10);
        Assert.Equal(frame, Loop.Frame);
        // The scene stays in its device check after the quit.
        Assert.Equal(1, scene.GetObjState());   // ST_DEVICE_CHECK: the device name it waits for never comes
        // The native load never finishes while the licence refuses.
        Assert.Equal(LOAD_PROCESS_STATUS.LOADING, native.GetLoadingStatus());
    }
}
