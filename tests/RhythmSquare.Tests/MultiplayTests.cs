using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using StandIn;
using UnityEngine;
using Xunit;

// online play through the screens against other phones (plain AnyClients) on the multiplayer stand-in: the room list
// add-on joins a room and is refused one that is gone, the chat room processor chats and readies, the game scene starts with the
// other, plays the song sending its score and goes to the online result, whose processor shows the other's score. Only scene data
// is built here: the TUX screens, the colour table and the game scene's objects.
public class MultiplayTests
{
    // frames at a real pace (the packets travel through real sockets), bounded
    static bool Until(Func<bool> condition, int maxFrames = 1000)
    {
        return Loop.RunUntil(() => { if (condition()) return true; Thread.Sleep(5); return false; }, maxFrames);
    }

    static void Register(AnyClient client, string id, string nick)
    {
        client.ConnectToAnyBrouter();
        Assert.True(Until(() => client.GetResult() != ANY_NET_RESULT.PROCESS), id + " connects");
        client.RegistToAnyBrouter(id, nick);
        Assert.True(Until(() => client.GetResult() == ANY_NET_RESULT.SUCCESS && client.IsInRoomList()), id + " registers");
    }

    // another phone: an AnyClient of its own, registered on the stand-in
    static AnyClient OtherPhone(AnyServer any, string id)
    {
        AnyClient mine = midetorApplication.I.CLIENT;
        midetorApplication.I.SetAnyClient(null);
        AnyClient client = new GameObject(id).AddComponent<AnyClient>();
        client.anyBrouterPort_TCP = any.BrouterPort_TCP;
        client.anyBrouterPort_UDP = any.BrouterPort_UDP;
        Loop.Run(1);
        midetorApplication.I.SetAnyClient(mine);
        Register(client, id, id);
        return client;
    }

    // another phone opens a room with a song; the screen's room list shows it
    static AnyRoomUnit OpenRoom(AnyClient phone)
    {
        phone.RequestCreateRoom();
        Assert.True(Until(() => phone.GetResult() == ANY_NET_RESULT.SUCCESS && phone.IsConnected(NET_CONNECT_TYPE.DEDICATED)), "room created");
        phone.BroadCast_ChangeRoomData("E001", BMS_DIFFICULTY.EASY);
        AnyRoomUnit room = null;
        Assert.True(Until(() => (room = AnyRoomList.I.GetRoomWithRID(phone.RID)) != null && room.m_MID == "E001", 2000), "room listed");
        return room;
    }

    // a TUX screen of scnTUX_Main: its processor loaded as a scene of its own (so the scene objects it points at are filled as
    // a scene load fills them), with a main group of its kind
    static T Screen<T>(string name, TUX_MAIN_COMPONENT kind) where T : Component
    {
        Loop.Scenes[name] = typeof(T);
        Loop.LoadScene(name, true);
        GameObject root = GameObject.Find(name);
        if (kind != TUX_MAIN_COMPONENT.NONE) root.AddComponent<rsqTUX_MainGroup>().TUX_ComponentType = kind;
        return root.GetComponent<T>();
    }

    // a touch on a room button of the list: the add-on's handler of the button's touch-up, with the room the button shows
    static void TouchRoom(scnTUXAddOn_RoomList list, AnyRoomUnit room)
    {
        scnTUXAddOn_RoomList_DataUnit shown = new scnTUXAddOn_RoomList_DataUnit();
        shown.SetData(room.m_RID, room.m_iRoom, room.m_name, room.m_MID, room.m_difficulty, room.NUM_PLAYER, true);
        list.ButtonTouchEvent(null, TOUCH_STATE.UP, shown);
    }

    [Fact]
    public void AJoinedRoomChatsReadiesPlaysAndShowsTheResultAndARoomThatIsGoneIsRefused()
    {
        using GameServer web = GameServer.Start();
        using AnyServer any = AnyServer.StartAnywhere();
        rsqMain.webURL = web.BaseURL;
        Phone.Brouter(any);
        Game.Fresh();
        rsqMain.Setup();
        rsqTUX_Manager tux = GameObject.Find("rsqTUX_Manager").GetComponent<rsqTUX_Manager>();
        tux.globalColor__Type = ((TUX_GLOBAL__COLOR_TYPE[])Enum.GetValues(typeof(TUX_GLOBAL__COLOR_TYPE))).Distinct().ToArray();
        foreach (FieldInfo colors in typeof(rsqTUX_Manager).GetFields().Where(f => f.FieldType == typeof(Color[]))) colors.SetValue(tux, new Color[tux.globalColor__Type.Length]);
        Loop.Run(1);
        Phone.SignIn(midetorApplication.I.NATIVE);
        rsqFileMusicPack.I.Load(false);	// as the splash does after the sign-in
        AnyRoomList.I.Clear();
        AnyClient me = midetorApplication.I.CLIENT;
        try
        {
            Register(me, rsqFileSaveData.I.USER_ID, rsqFileSaveData.I.USER_NICK);	// as scnLogo registers the signed-in player
            AnyClient other = OtherPhone(any, "Other"), leaver = OtherPhone(any, "Leaver");
            scnTUXProc_RoomList lobby = Screen<scnTUXProc_RoomList>("TUX_RoomList", TUX_MAIN_COMPONENT.CENTER_ROOM_LIST);
            scnTUXAddOn_RoomList list = Screen<scnTUXAddOn_RoomList>("RoomList", TUX_MAIN_COMPONENT.NONE);
            lobby.GetComponent<rsqTUX_MainGroup>().m_lListAll = new midetorTUX_SlideListAddOn[] { list };
            scnTUXProc_ChatRoom chatRoom = Screen<scnTUXProc_ChatRoom>("TUX_ChatRoom", TUX_MAIN_COMPONENT.CENTER_CHAT_ROOM);
            Loop.Run(2);
            tux.ChangeTUX_Async(TUX_MENU_PRESET.MULTI_ROOMLIST, TUX_MENU_MOVE_TOWARD.FORWARD, TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST);

            // a room another phone left stays listed a few refreshes after it is gone: joining it is refused, the screen stays on the list
            AnyRoomUnit gone = OpenRoom(leaver);
            leaver.ExitFromRoom(true);
            Assert.True(Until(() => gone.m_yellowCardToRemove > 0 && list.GetObjState() == (int)SCN_GLOBAL_STATE.ST_SCENE_LIVE), "room gone");
            TouchRoom(list, gone);
            Assert.True(Until(() => any.SentTo(me.UID, CMD.BRC__C_B__JoinRoom) == 1 && me.GetResult() == ANY_NET_RESULT.FAIL && list.GetObjState() == (int)SCN_GLOBAL_STATE.ST_SCENE_LIVE), "join refused");
            Assert.True(me.IsInRoomList());
            Assert.Equal(TUX_MENU_PRESET.MULTI_ROOMLIST, tux.PRESET);

            // the other's room: the screen joins it and the chat room comes in with both players
            AnyRoomUnit room = OpenRoom(other);
            TouchRoom(list, room);
            Assert.True(Until(() => tux.PRESET == TUX_MENU_PRESET.MULTI_CHAT_ROOM && chatRoom.GetObjState() == 2 /* live */ && AnyUserList_InArena.I.COUNT_LIVE == 2), "in the chat room");
            Assert.Equal(room.m_RID, me.RID);

            // the other's chat shows at its seat; text typed on the keyboard is sent
            other.BroadCast_Chat("hello from the host");
            Assert.True(Until(() => chatRoom.player_Chat[0].m_text == "hello from the host"), "chat shown");
            string heard = null;
            other.SetChatEvent((uid, text) => heard = uid + ": " + text);
            chatRoom.ButtonEvent_ChatText(chatRoom.button_ChatText, TOUCH_STATE.UP, null);
            Loop.TypeText(Loop.Frame + 1, "hello from the guest");
            Loop.Run(3);
            chatRoom.ButtonEvent_ChatSend(chatRoom.button_ChatSend, TOUCH_STATE.UP, null);
            Assert.True(Until(() => heard == me.UID + ": hello from the guest" && chatRoom.player_Chat[1].m_text == "hello from the guest"), "chat heard");

            // ready (the button takes presses a second after the screen last changed); the host's ready starts the game on the room's song
            Loop.Run(90);
            chatRoom.button_Ready.On();
            chatRoom.ButtonEvent_Ready(chatRoom.button_Ready, TOUCH_STATE.UP, null);
            Assert.True(Until(() => AnyUserList_InArena.I.GetUser_WithUID(me.UID).bReady), "ready");
            other.Sync_ReadyInLobby(true);
            Assert.True(Until(() => Loop.LoadedScene == "scnGameBase"), Loop.LoadedScene);
            Assert.Equal(GAME_MODE.ONLINE_PLAY, rsqGameData.I.GetGameMode());
            Assert.Equal("E001", rsqGameData.I.GetMusicID());

            // the game scene (its scene objects built) calls the start itself and the other's call starts the song; it sends its score
            // as it plays, and at the song's end goes to the online result, where the result screen ends the game and shows the other's score
            rsqGameTotalSystem game = GameScene.Build();
            other.Sync_ReadyInGame();
            Assert.True(Until(() => game.IsGamePlaying()), "game started");
            Assert.True(Until(() => Loop.LoadedScene == "scnTUX_TestUI_7_OnlineResult", 2000), Loop.LoadedScene);
            Assert.True(any.SentTo(other.UID, CMD.BRC__D_C__GamePlayerScoreUpdate) > 0, "score relayed");
            rsqTUX_Proc_OnlineResult result = Screen<rsqTUX_Proc_OnlineResult>("TUX_OnlineResult", TUX_MAIN_COMPONENT.CENTER_ONLINE_RESULT);
            Assert.True(Until(() => any.SentTo(me.UID, CMD.BRC__D_C__GameAllPlayerEnd) > 0), "the result screen ends the game");
            other.Sync_ReadyInGameEnd(12345, PLAY_RANK.A, 9000);
            Assert.True(Until(() => result.playerScore[0].m_text == "12345"), result.playerScore[0].m_text);
        }
        finally { Loop.End(); }	// the clients hang up before the stand-in stops
    }

    // two packets that arrive in one read: each is parsed from its own bytes
    [Fact]
    public void TwoPacketsInOneReadAreParsedEachFromItsOwnPlace()
    {
        byte[] first = new AnyPacket_ANS__C_B__Regist { m_resultCode = 1, m_registedUID = 11 }.GetBytes();
        byte[] second = new AnyPacket_ANS__C_B__Regist { m_resultCode = 2, m_registedUID = 22 }.GetBytes();
        AnyPacketStruct read = new AnyPacketStruct { Packet = first.Concat(second).ToArray() };
        Assert.Equal(new[] { 11, 22 }, new AnyCommonPacketConverter(4).Parse(read).Select(p => ((AnyPacket_ANS__C_B__Regist)p).m_registedUID));
    }
}
