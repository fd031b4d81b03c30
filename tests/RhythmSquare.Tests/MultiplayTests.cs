using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// job 13: two AnyClient objects through the stand-in's frame loop against the AnyServer stand-in
public class MultiplayTests
{
    // the scene between two scenes, kept from moving on: no song is loaded, so the game scene would go back to the menu
    class Intersection : MonoBehaviour { }

    // frames at a real pace (the packets travel through real sockets), bounded
    static bool Until(Func<bool> condition, int maxFrames = 1000)
    {
        return Loop.RunUntil(() => { if (condition()) return true; Thread.Sleep(5); return false; }, maxFrames);
    }

    static AnyClient NewClient(string name, AnyServer server)
    {
        midetorApplication.I.SetAnyClient(null);
        AnyClient client = new GameObject(name).AddComponent<AnyClient>();
        client.anyBrouterPort_TCP = server.BrouterPort_TCP;
        client.anyBrouterPort_UDP = server.BrouterPort_UDP;
        Loop.Run(1);
        return client;
    }

    static void Register(AnyClient client, string id, string nick)
    {
        client.ConnectToAnyBrouter();
        Assert.True(Until(() => client.GetResult() != ANY_NET_RESULT.PROCESS), id + " connects");
        Assert.Equal(ANY_NET_RESULT.SUCCESS, client.GetResult());
        client.RegistToAnyBrouter(id, nick);
        Assert.True(Until(() => client.GetResult() == ANY_NET_RESULT.SUCCESS && client.IsInRoomList()), id + " registers");
        Assert.True(client.UID > 0);
    }

    static List<T> Copy<T>(List<T> list) { lock (list) return list.ToList(); }

    [Fact]
    public void TwoPlayersMeetChatReadyAndPlayAndAJoinToNoRoomIsRefused()
    {
        Game.Fresh();
        using AnyServer server = AnyServer.StartAnywhere();
        server.Log = line => System.Console.WriteLine("SERVER " + line);
        rsqMain.brouterTCP = server.BrouterPort_TCP;
        rsqMain.brouterUDP = server.BrouterPort_UDP;
        rsqMain.Setup();
        Loop.Scenes[rsqDefine.LEVEL__INTERSECTION] = typeof(Intersection);
        Loop.Run(1);
        midetorApplication.I.TUX.globalColor__Type = new TUX_GLOBAL__COLOR_TYPE[0];
        AnyClient first = midetorApplication.I.CLIENT, second = NewClient("second", server);
        midetorApplication.I.SetAnyClient(first);
        try
        {
            // the chat room screen: its main group (with a plain processor: the chat room's own is not in the build yet)
            // registers with the TUX manager, which then shows the chat room preset
            GameObject chatRoomObject = new GameObject("TUX_ChatRoom");
            chatRoomObject.AddComponent<rsqTUX_ProcBase>();
            rsqTUX_MainGroup chatRoom = chatRoomObject.AddComponent<rsqTUX_MainGroup>();
            chatRoom.TUX_ComponentType = TUX_MAIN_COMPONENT.CENTER_CHAT_ROOM;
            chatRoom.m_lGroupAll = new rsqTUX_GroupBase[0];
            chatRoom.m_lObjectAll = new rsqTUX_ObjectBase[0];
            chatRoom.m_lListAll = new midetorTUX_SlideListAddOn[0];
            chatRoom.m_lTagAll = new rsqTUX_Tag[0];
            Loop.Run(3);
            IEnumerator change = midetorApplication.I.TUX.ChangeTUX_Crt(TUX_MENU_PRESET.MULTI_CHAT_ROOM);
            while (change.MoveNext()) { }
            Assert.Equal(TUX_MENU_PRESET.MULTI_CHAT_ROOM, midetorApplication.I.TUX.PRESET);

            // the first registers and creates a room on the dedicated server
            Register(first, "first-id", "First");
            first.RequestCreateRoom();
            Assert.True(Until(() => first.GetResult() == ANY_NET_RESULT.SUCCESS && first.IsConnected(NET_CONNECT_TYPE.DEDICATED)), "room created");
            int rid = first.RID;

            // the second registers and sees the room in its room list
            AnyRoomList.I.Clear();
            AnyRoomList.I.InitRefreshedData();
            Register(second, "second-id", "Second");
            AnyRoomUnit room = null;
            Assert.True(Until(() => AnyRoomList.I.IsAllRoomRefreshed() && (room = Copy(AnyRoomList.I.GetRoomList()).FirstOrDefault(r => r.m_RID == rid)) != null), "room listed");
            Assert.Equal("First의 방", room.m_name);
            Assert.Equal(first.UID, room.m_UID[0]);

            // a join to a room that does not exist is refused: the client is back in the room list (refreshed) with a failed result
            AnyRoomList.I.InitRefreshedData();
            second.RequestJoinToRoom(new AnyRoomUnit { m_RID = rid + 1000 });
            Assert.True(Until(() => second.GetResult() != ANY_NET_RESULT.PROCESS && second.IsInRoomList() && AnyRoomList.I.IsAllRoomRefreshed()), "join refused");
            Assert.Equal(ANY_NET_RESULT.FAIL, second.GetResult());
            Assert.False(second.IsConnected(NET_CONNECT_TYPE.DEDICATED));

            // the second joins the listed room; the dedicated server seats it and both players are in the room's user list
            second.RequestJoinToRoom(room);
            Assert.True(Until(() => second.GetResult() == ANY_NET_RESULT.SUCCESS && second.IsConnected(NET_CONNECT_TYPE.DEDICATED)
                && server.SentTo(second.UID, CMD.BRC__D_C__GamePlayerDataChange) > 0 && AnyUserList_InArena.I.COUNT_LIVE == 2 && AnyUserList_InArena.I.GetUser_WithUID(first.UID) != null && AnyUserList_InArena.I.GetUser_WithUID(second.UID) != null), "joined");
            Assert.Equal(rid, second.RID);

            // a chat line from the first reaches the second
            List<string> heard = new List<string>();
            second.SetChatEvent((sender, text) => { lock (heard) heard.Add(sender + ": " + text); });
            first.BroadCast_Chat("hello from first");
            Assert.True(Until(() => Copy(heard).Contains(first.UID + ": hello from first")), "chat heard");

            // both ready in the lobby: both go to the game loading
            List<string> lobby = new List<string>();
            first.SetSync_ReadyInLobbyEvent((uid, result) => { lock (lobby) lobby.Add(uid + ":" + result); });
            second.SetSync_ReadyInLobbyEvent((uid, result) => { lock (lobby) lobby.Add(uid + ":" + result); });
            first.Sync_ReadyInLobby(true);
            Assert.True(Until(() => Copy(lobby).Contains(second.UID + ":0") && AnyUserList_InArena.I.GetUser_WithUID(first.UID).bReady), "first ready seen");
            second.Sync_ReadyInLobby(true);
            Assert.True(Until(() => Copy(lobby).Contains(first.UID + ":1") && Copy(lobby).Contains(second.UID + ":1")), "both to loading");

            // the chart is loaded on both: the game starts
            midetorApplication.I.ChangeAppState(null, rsqDefine.LEVEL__MAIN_GAME);
            Loop.Run(2);
            Assert.Equal(rsqDefine.LEVEL__MAIN_GAME, midetorApplication.I.GetAppState());
            List<string> start = new List<string>();
            first.SetSync_ReadyInGameEvent((uid, result) => { lock (start) start.Add(uid + ":" + result); });
            second.SetSync_ReadyInGameEvent((uid, result) => { lock (start) start.Add(uid + ":" + result); });
            first.Sync_ReadyInGame();
            second.Sync_ReadyInGame();
            Assert.True(Until(() => Copy(start).Contains(first.UID + ":1") && Copy(start).Contains(second.UID + ":1")), "game started");

            // a score update from the first reaches the second
            first.SendCurrentScore(12345);
            Assert.True(Until(() => AnyUserList_InArena.I.GetUser_WithUID(first.UID).Score == 12345 && server.SentTo(second.UID, CMD.BRC__D_C__GamePlayerScoreUpdate) > 0), "score relayed");
        }
        finally
        {
            foreach (AnyClient client in new[] { first, second })
            {
                client.gameObject.SendMessage("OnApplicationQuit");
                UnityEngine.Object.Destroy(client.gameObject);
            }
        }
    }
}
