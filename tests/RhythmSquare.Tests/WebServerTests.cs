using StandIn;
using Xunit;

// packets through the game's network manager to the web game server stand-in and back
public class WebServerTests
{
    [Fact]
    public void UserPointComesBackAndABuyWithTooFewPointsIsRefused()
    {
        using GameServer server = GameServer.Start();
        midetorNativeProcessManager native = Phone.Start(server);
        Phone.SignIn(native);
        GameUser user = server.User(rsqFileSaveData.I.USER_ID);
        // 120 points is below the song's full price of 300, so the purchase below must be refused.
        user.point = 120;
        user.cubic = 4;
        server.Catalogue.usersonglist.Add(new rsqSubPacket_recv_DOWN_MUSICLIST_Unit { mid = "M900", song_name = "Test", full_price = 300, full_cubic = 9 });

        rsqPacket answer = null;
        // The callback stores the answer packet, and the wait polls until that packet arrives.
        native.BackgroundNetworking(new rsqPacket_send_GET_USER_POINT(), NETWORK_PACKET_TYPE.GET_USER_POINT, recv => answer = recv);
        Assert.True(Phone.Wait(() => answer != null));
        rsqPacket_recv_GET_USER_POINT points = Assert.IsType<rsqPacket_recv_GET_USER_POINT>(answer);
        Assert.Equal(120, points.point);
        Assert.Equal(4, points.cubic);

        native.RequestBuyMusic("M900", 1);
        Assert.True(Phone.Wait(() => native.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING));
        Assert.Equal(LOAD_PROCESS_STATUS.FAIL, native.GetLoadingStatus());
        Assert.Equal(rsqDefine.NET_ERROR_MSG__CONNECT_BUT_FAIL, native.GetNetErrorReason());
        // The server's own record is unchanged: the points are still 120 and the song is not
        // owned.
        Assert.Equal(120, user.point);
        Assert.DoesNotContain("M900", user.owned);
    }
}
