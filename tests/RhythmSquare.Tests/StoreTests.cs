using System;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

// the shop screens through their own buttons: a song bought with notes on the song screen's purchase panel (too few
// notes refused there), points from the point shop through the store stand-in, which never pays, and a guest refused
public class StoreTests
{
    // the objects the main menu scene held for these screens: each screen a TUX main group with its processor
#pragma warning disable CS0649  // filled as the player loads the scene
    class ShopScene : MonoBehaviour { public rsqTUX_ProcBase songList; public scnTUXProc_MainLoading songPanel; public rsqTUX_Proc_Shop_Renew pointShop; }
#pragma warning restore CS0649

    // the TUX manager's colour table as the scene set it: the song screen's colours
    static void Colours()
    {
        rsqTUX_Manager tux = GameObject.Find("rsqTUX_Manager").GetComponent<rsqTUX_Manager>();
        tux.globalColor__Type = new[] { TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE };
        // One colour per Color[] field matches the single colour type.
        foreach (FieldInfo f in typeof(rsqTUX_Manager).GetFields()) if (f.FieldType == typeof(Color[])) f.SetValue(tux, new Color[1]);
    }

    static void MainGroup(rsqTUX_ProcBase screen, TUX_MAIN_COMPONENT type) { screen.gameObject.AddComponent<rsqTUX_MainGroup>().TUX_ComponentType = type; }

    // the TUX manager changes screens as the menus ask it, until the screen is up
    static void Show(TUX_MENU_PRESET preset, TUX_GLOBAL__COLOR_TYPE colour, rsqTUX_ProcBase screen)
    {
        midetorApplication.I.TUX.ChangeTUX_Async(preset, TUX_MENU_MOVE_TOWARD.FORWARD, colour);
        // It fails if the group is not live within 300 frames.
        Assert.True(Loop.RunUntil(() => screen.GetComponent<rsqTUX_MainGroup>().GetObjState() == (int)TUX_OBJ_STATE.LIVE, 300), preset + " shown");
    }

    // a touch released on the button: the handler its screen gave it, called as the button calls it
    static void TouchUp(rsqTUX_ButtonGroup button)
    {
        // The handler is read by reflection from the private m_event of rsqTUX_GroupBase. Renaming
        // that field breaks every touch here.
        TUX_CALLBACK handler = (TUX_CALLBACK)typeof(rsqTUX_GroupBase).GetField("m_event", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(button);
        handler(button, TOUCH_STATE.UP, button.GetSavedData());
        // Two frames let the handler's effects land.
        Loop.Run(2);
    }

    // the next alert popup the game shows
    int m_popupsSeen;
    string Popup()
    {
        // m_popupsSeen advances on each call, so calls take popups in order. The assert fails if
        // none appears within 10 s.
        Assert.True(Phone.Wait(() => Device.Popups.Count > m_popupsSeen), "a popup");
        Loop.Run(2);
        return Device.Popups[m_popupsSeen++];
    }

    static void Done(Action request, midetorNativeProcessManager native)
    {
        request();
        // Success and failure both end LOADING, so only the wait is checked here.
        Assert.True(Phone.Wait(() => native.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING));
    }

    [Fact]
    public void ASongIsBoughtWithNotesAndPointsFromTheStoreEndUnpaid()
    {
        using GameServer server = GameServer.Start();
        // The three mdids are the ids of the three difficulties of the one song.
        server.Catalogue.usersonglist.Add(new rsqSubPacket_recv_DOWN_MUSICLIST_Unit { mid = "M813", song_name = "On Sale", singer = "Seller", file_name = "M813", full_price = 300, mode1_mdid = "M813EZ", mode2_mdid = "M813NM", mode3_mdid = "M813HD" });
        // Colours runs as the inspector, before the TUX manager starts.
        midetorNativeProcessManager native = Phone.Start(server, Colours);
        Phone.SignIn(native);
        GameUser user = server.User(rsqFileSaveData.I.USER_ID);
        // 100 notes is short of the 300 price.
        user.point = 100;

        // the song list: songs and notes from the server, the song chosen, its purchase panel opened
        Done(native.UpdateMusicList, native);
        Done(native.UpdateUserPoint, native);
        rsqFileMusicUnit song = rsqFileMusicPack.I.GetMusicUnit("M813");
        rsqGameData.I.SetGameMusicData(song.GetPackName(), song.GetMP3FileName(), song.GetBMSFileName(BMS_DIFFICULTY.EASY), song.GetMID(), 0, 1, 0, 0, song.m_difficulty[0], song.m_title, song.m_singer, song.m_appVer, song.m_category, 0, song.IsNeedToDownload());
        // Registered as a scene so the load fills ShopScene's fields from its scene objects.
        Loop.Scenes["shop"] = typeof(ShopScene);
        Loop.LoadScene("shop");
        ShopScene scene = GameObject.Find("shop").GetComponent<ShopScene>();
        MainGroup(scene.songList, TUX_MAIN_COMPONENT.CENTER_SONG_LIST);
        MainGroup(scene.songPanel, TUX_MAIN_COMPONENT.POPUP_SONG_SELECT);
        MainGroup(scene.pointShop, TUX_MAIN_COMPONENT.CENTER_POINT_SHOP);
        // Two frames let the main groups start before the first screen change.
        Loop.Run(2);
        Show(TUX_MENU_PRESET.MAIN_LOADING, TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE, scene.songPanel);

        // the whole song with notes: 100 are too few, refused before anything is sent
        TouchUp(scene.songPanel.button_BM_AllDiff);
        TouchUp(scene.songPanel.button_BM_WithNote);
        Assert.Equal("구입 실패: 음표가 부족하여 구입할 수가 없습니다.", Popup());
        Assert.Equal(100, user.point);
        Assert.Empty(user.owned);

        // with 500 it is bought: the server's notes fall to 200, the song is owned and saved so
        Phone.Wait(() => false, 1);             // the screens' own point refreshes answered first
        user.point = 500;
        Done(native.UpdateUserPoint, native);
        TouchUp(scene.songPanel.button_BM_AllDiff);
        TouchUp(scene.songPanel.button_BM_WithNote);
        Assert.Equal("구입 성공: 음악을 성공적으로 구입하였습니다.", Popup());
        // 500 - 300 = 200 notes left, on the server and then on the phone.
        Assert.True(Phone.Wait(() => rsqFileSaveData.I.USER_NOTE == 200), "notes refreshed");
        Assert.Equal(200, user.point);
        Assert.Contains("M813", user.owned);
        // Both are read back from the files. A second rsqFileMusicPack, made through its
        // non-public constructor, is not the instance already in memory.
        rsqFileSaveData.I.Load();
        rsqFileMusicPack saved = (rsqFileMusicPack)Activator.CreateInstance(typeof(rsqFileMusicPack), true);
        saved.Load(false);
        Assert.Equal(200, rsqFileSaveData.I.USER_NOTE);
        Assert.All(saved.GetMusicUnit("M813").m_purchaseWay, way => Assert.Equal(SONG_PURCHASE_WAY.PURCHASED, way));

        // the point shop's first product: through the store stand-in, which never pays: the order stays open, no notes added
        Show(TUX_MENU_PRESET.SHOP, TUX_GLOBAL__COLOR_TYPE.SHOP, scene.pointShop);
        TouchUp(scene.pointShop.btnPoint[0]);
        Assert.StartsWith("음표 구매: ", Popup());
        // The product's popup comes first, then the cancel from the store.
        Assert.Equal("음표 구매 실패: 구매를 취소하였습니다.", Popup());
        // One order: it stays open and adds no notes.
        Assert.Single(server.Orders);
        Assert.Equal(200, user.point);

        // a guest is refused by the game itself
        SignIn.Guest = true;
        try
        {
            // Signing in again with SignIn.Guest set makes the player a guest.
            Phone.SignIn(native);
            TouchUp(scene.pointShop.btnPoint[0]);
            Assert.Equal("음표 구매 불가: 체험 중에는 음표를 구입할 수 없습니다.\n[메뉴->넷마블S]에서 정식 계정으로 전환하세요.", Popup());
            // Still one order: the guest's touch sends nothing.
            Assert.Single(server.Orders);
        }
        finally { SignIn.Guest = false; }
    }
}
