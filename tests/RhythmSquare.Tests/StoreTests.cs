using StandIn;
using Xunit;

// job 8: points bought in the store stand-in are never paid, so no points are added
public class StoreTests
{
    [Fact]
    public void AStorePurchaseOfPointsEndsUnpaidAndAddsNoPoints()
    {
        using GameServer server = GameServer.Start();
        midetorNativeProcessManager native = Phone.Start(server);
        Phone.SignIn(native);
        GameUser user = server.User(rsqFileSaveData.I.USER_ID);
        user.point = 50;

        native.IAP_Purchase_Point(rsqDefine.POINT_PID_APP_STORE__ITEM_0, rsqDefine.POINT_PRICE__ITEM_0, rsqDefine.POINT_VALUE__ITEM_0);
        Assert.True(Phone.Wait(() => native.GetLoadingStatus_IAP() != LOAD_PROCESS_STATUS.LOADING));
        Assert.Equal(LOAD_PROCESS_STATUS.FAIL, native.GetLoadingStatus_IAP());
        Assert.False(native.IsPurchaseCompleteInAppStore());
        Assert.Equal(rsqDefine.NET_ERROR_MSG__IAP_NOT_CONNECT_TO_APPSTORE, native.GetNetErrorReason());
        Assert.Single(server.Orders);   // the order was opened and never finished

        native.UpdateUserPoint();
        Assert.True(Phone.Wait(() => native.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING));
        Assert.Equal(50, user.point);
        Assert.Equal(50, rsqFileSaveData.I.USER_NOTE);
    }
}
