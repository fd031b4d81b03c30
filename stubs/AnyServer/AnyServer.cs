// stand-in for the Any brouter and its dedicated server that AnyClient reaches on 127.0.0.1: register, room list, create and join room, chat, ready, start, score updates, end; state in memory
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The brouter (rooms and players) and one dedicated server (the rooms' play) in one process, on 127.0.0.1 only.
/// Packets are the game's own classes, made and read through AnyCommonPacketConverter.
/// </summary>
public class AnyServer : IDisposable
{
    public const int DID = 1;
    /// <summary>Milliseconds between two packets on one TCP connection: AnyClient parses each receive on its own (a packet
    /// cut across two receives is not joined again), so the server sends each packet whole in a receive of its own.</summary>
    public static int SendGap = 100;

    public int BrouterPort_TCP { get; }
    public int BrouterPort_UDP { get; }
    public int DedicatedPort_TCP { get; }
    public int DedicatedPort_UDP { get; }
    public Action<string> Log = line => { };

    enum PHASE { LOBBY, LOADING, PLAYING }

    class Link
    {
        public Socket socket;
        public bool dedicated;
        public int UID;
        public readonly BlockingCollection<byte[]> outbox = new BlockingCollection<byte[]>();
    }

    class Player
    {
        public int UID, characterCode, level = 1;
        public string ID = string.Empty, nick = string.Empty;
        public Link dedicated;
        public IPEndPoint udp;
    }

    class Room
    {
        public int RID, number, diff;
        public string name = string.Empty, MID = string.Empty;
        public PHASE phase = PHASE.LOBBY;
        public readonly int[] UID = new int[4], score = new int[4], lastScore = new int[4];
        public readonly short[] rank = new short[4], combo = new short[4];
        public readonly bool[] ready = new bool[4];
    }

    readonly AnyCommonPacketConverter m_converter = new AnyCommonPacketConverter(128);
    readonly object m_lock = new object();
    readonly List<Link> m_links = new List<Link>();
    readonly Dictionary<int, Player> m_players = new Dictionary<int, Player>();
    readonly SortedDictionary<int, Room> m_rooms = new SortedDictionary<int, Room>();
    readonly Dictionary<(int, CMD), int> m_sent = new Dictionary<(int, CMD), int>();
    int m_nextUID = 1, m_nextRID = 1, m_nextRoomNumber = 1;
    TcpListener m_brouterTcp, m_dediTcp;
    UdpClient m_brouterUdp, m_dediUdp;
    volatile bool m_running;

    public AnyServer(int brouterPort_TCP = 1234, int brouterPort_UDP = 1235, int dedicatedPort_TCP = 1236, int dedicatedPort_UDP = 1237)
    {
        BrouterPort_TCP = brouterPort_TCP; BrouterPort_UDP = brouterPort_UDP;
        DedicatedPort_TCP = dedicatedPort_TCP; DedicatedPort_UDP = dedicatedPort_UDP;
    }

    /// <summary>Starts on four free ports in a row below 32768 (the client reads the dedicated ports as shorts).</summary>
    public static AnyServer StartAnywhere()
    {
        Random random = new Random();
        for (int attempt = 0; ; attempt++)
        {
            int first = random.Next(20000, 32000);
            AnyServer server = new AnyServer(first, first + 1, first + 2, first + 3);
            try { server.Start(); return server; }
            catch (SocketException) when (attempt < 50) { }
        }
    }

    public void Start()
    {
        try
        {
            m_brouterTcp = new TcpListener(IPAddress.Loopback, BrouterPort_TCP);
            m_dediTcp = new TcpListener(IPAddress.Loopback, DedicatedPort_TCP);
            m_brouterTcp.Start();
            m_dediTcp.Start();
            m_brouterUdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, BrouterPort_UDP));
            m_dediUdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, DedicatedPort_UDP));
        }
        catch
        {
            Stop();
            throw;
        }
        m_running = true;
        Run(() => Accept(m_brouterTcp, false));
        Run(() => Accept(m_dediTcp, true));
        Run(() => ReadUdp(m_brouterUdp, false));
        Run(() => ReadUdp(m_dediUdp, true));
    }

    public void Stop()
    {
        m_running = false;
        m_brouterTcp?.Stop(); m_dediTcp?.Stop();
        m_brouterUdp?.Close(); m_dediUdp?.Close();
        lock (m_lock)
            foreach (Link link in m_links.ToList()) { link.outbox.CompleteAdding(); link.socket.Close(); }
    }

    public void Dispose() { Stop(); }

    /// <summary>How many packets of the command the server has sent to the player.</summary>
    public int SentTo(int UID, CMD cmd)
    {
        lock (m_lock) return m_sent.TryGetValue((UID, cmd), out int n) ? n : 0;
    }

    static void Run(ThreadStart body) { new Thread(body) { IsBackground = true }.Start(); }

    //--------------------------------------------------------------------------------
    // connections
    //--------------------------------------------------------------------------------
    void Accept(TcpListener listener, bool dedicated)
    {
        while (m_running)
        {
            Socket socket;
            try { socket = listener.AcceptSocket(); }
            catch (Exception) { return; }
            socket.NoDelay = true;
            Link link = new Link { socket = socket, dedicated = dedicated };
            lock (m_lock) m_links.Add(link);
            Run(() => Read(link));
            Run(() => Write(link));
        }
    }

    // the client sends whole packet buffers; each packet's length comes from its class
    void Read(Link link)
    {
        byte[] buffer = new byte[8192];
        int have = 0;
        try
        {
            int n;
            while ((n = link.socket.Receive(buffer, have, buffer.Length - have, SocketFlags.None)) > 0)
            {
                have += n;
                while (have >= 2)
                {
                    AnyBasePacket packet = m_converter.GetNewPacket(BitConverter.ToInt16(buffer, 0), true);
                    if (packet == null) { Log("unknown packet " + BitConverter.ToInt16(buffer, 0)); have = 0; break; }
                    int size = packet.m_bufferLength;
                    if (have < size) break;
                    byte[] one = new byte[size];
                    Buffer.BlockCopy(buffer, 0, one, 0, size);
                    Buffer.BlockCopy(buffer, size, buffer, 0, have - size);
                    have -= size;
                    packet.SetPacketStruct(new AnyPacketStruct { Packet = one });
                    lock (m_lock) Handle(link, null, packet);
                }
            }
        }
        catch (Exception) { }
        lock (m_lock) Closed(link);
    }

    void Write(Link link)
    {
        try
        {
            foreach (byte[] bytes in link.outbox.GetConsumingEnumerable())
            {
                link.socket.Send(bytes);
                Thread.Sleep(SendGap);
            }
        }
        catch (Exception) { }
    }

    void ReadUdp(UdpClient udp, bool dedicated)
    {
        while (m_running)
        {
            try
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] data = udp.Receive(ref from);
                if (data.Length < 2) continue;
                AnyBasePacket packet = m_converter.GetNewPacket(BitConverter.ToInt16(data, 0), true);
                if (packet == null || data.Length < packet.m_bufferLength) continue;
                packet.SetPacketStruct(new AnyPacketStruct { Packet = data });
                lock (m_lock)
                {
                    if (dedicated && m_players.TryGetValue(packet.m_senderID, out Player player)) player.udp = from;
                    Handle(null, from, packet);
                }
            }
            catch (Exception) { }
        }
    }

    void Closed(Link link)
    {
        if (!m_links.Remove(link)) return;
        link.outbox.CompleteAdding();
        try { link.socket.Close(); } catch (Exception) { }
        if (!link.dedicated) return;
        if (link.UID != 0 && m_players.TryGetValue(link.UID, out Player player) && player.dedicated == link)
        {
            player.dedicated = null;
            player.udp = null;
            Leave(link.UID);
        }
    }

    AnyBasePacket New(CMD cmd) { return m_converter.GetNewPacket((int)cmd, false); }

    void Send(Link link, AnyBasePacket packet)
    {
        if (link == null || link.outbox.IsAddingCompleted) return;
        Count(link.UID, packet);
        try { link.outbox.Add((byte[])packet.GetBytes().Clone()); } catch (InvalidOperationException) { }
    }

    void Count(int UID, AnyBasePacket packet)
    {
        m_sent.TryGetValue((UID, (CMD)packet.m_cmd), out int n);
        m_sent[(UID, (CMD)packet.m_cmd)] = n + 1;
    }

    // to every player of the room on the dedicated server; by UDP where the player's UDP address is known
    void ToRoom(Room room, AnyBasePacket packet, bool udp = false)
    {
        foreach (int uid in room.UID)
        {
            if (uid == 0 || !m_players.TryGetValue(uid, out Player player)) continue;
            if (udp && player.udp != null)
            {
                Count(uid, packet);
                byte[] bytes = packet.GetBytes();
                try { m_dediUdp.Send(bytes, bytes.Length, player.udp); } catch (Exception) { }
            }
            else Send(player.dedicated, packet);
        }
    }

    //--------------------------------------------------------------------------------
    // packets
    //--------------------------------------------------------------------------------
    void Handle(Link link, IPEndPoint from, AnyBasePacket packet)
    {
        try
        {
            int uid = link != null && link.UID != 0 ? link.UID : packet.m_senderID;
            switch ((CMD)packet.m_cmd)
            {
                case CMD.REQ__C_B__Regist: Regist(link, (AnyPacket_REQ__C_B__Regist)packet); break;
                case CMD.REQ__C_B__GetRoomList: RoomList(link, (AnyPacket_REQ__C_B__GetRoomList)packet); break;
                case CMD.REQ__C_B__CreateRoom: CreateRoom(link, (AnyPacket_REQ__C_B__CreateRoom)packet); break;
                case CMD.REQ__C_B__JoinRoom: JoinRoom(link, (AnyPacket_REQ__C_B__JoinRoom)packet); break;
                case CMD.REQ__C_B__NoticeMessage: NoticeMessage((AnyPacket_REQ__C_B__NoticeMessage)packet); break;
                case CMD.REQ__C_D__GamePlayerDataChange: PlayerData(link, (AnyPacket_REQ__C_D__GamePlayerDataChange)packet); break;
                case CMD.REQ__C_D__Chat: Chat(uid, (AnyPacket_REQ__C_D__Chat)packet); break;
                case CMD.REQ__C_D__ChangeRoomData: ChangeRoomData(uid, (AnyPacket_REQ__C_D__ChangeRoomData)packet); break;
                case CMD.REQ__C_D__ReadyInLobby: ReadyInLobby(uid, (AnyPacket_REQ__C_D__ReadyInLobby)packet); break;
                case CMD.REQ__C_D__ReadyInGame: ReadyInGame(uid, (AnyPacket_REQ__C_D__ReadyInGame)packet); break;
                case CMD.REQ__C_D__GamePlayerScoreUpdate: Score(uid, (AnyPacket_REQ__C_D__GamePlayerScoreUpdate)packet); break;
                case CMD.REQ__C_D__GamePlayerEnd: PlayerEnd(uid, (AnyPacket_REQ__C_D__GamePlayerEnd)packet); break;
                case CMD.REQ__C_D__QuitRoom: Quit(link, uid); break;
                case CMD.REQ__C_D__KickPlayer: Kick(uid, (AnyPacket_REQ__C_D__KickPlayer)packet); break;
            }
        }
        catch (Exception e) { Log("packet " + (CMD)packet.m_cmd + ": " + e.Message); }
    }

    void Regist(Link link, AnyPacket_REQ__C_B__Regist ask)
    {
        AnyPacket_ANS__C_B__Regist answer = (AnyPacket_ANS__C_B__Regist)New(CMD.ANS__C_B__Regist);
        if (string.IsNullOrEmpty(ask.m_playerID)) answer.m_resultCode = 0;
        else
        {
            Player player = new Player { UID = m_nextUID++, ID = ask.m_playerID, nick = ask.m_playerNickName };
            m_players[player.UID] = player;
            link.UID = player.UID;
            answer.m_resultCode = 1;
            answer.m_registedUID = player.UID;
            Log("brouter: " + player.nick + " registered, UID " + player.UID);
        }
        Send(link, answer);
    }

    // a page of up to 4 rooms after the position the client names (1-based); m_lastIndex is one past the last room sent
    void RoomList(Link link, AnyPacket_REQ__C_B__GetRoomList ask)
    {
        List<Room> rooms = m_rooms.Values.ToList();
        AnyPacket_ANS__C_B__GetRoomList answer = (AnyPacket_ANS__C_B__GetRoomList)New(CMD.ANS__C_B__GetRoomList);
        answer.ClearRoomData();
        int from = Math.Max(0, ask.m_lastRoomIndex), n = 0;
        for (int i = from; i < rooms.Count && n < AnyPacket_ANS__C_B__GetRoomList.MAX_ROOM_DATA; i++, n++)
        {
            Room room = rooms[i];
            answer.m_roomStatus[n] = (byte)(room.phase == PHASE.LOBBY ? ANY_ROOM_STATUS.WAIT : ANY_ROOM_STATUS.PLAY);
            answer.m_difficulty[n] = (byte)room.diff;
            answer.m_nUser[n] = (short)room.UID.Count(u => u != 0);
            answer.m_RID[n] = room.RID;
            answer.m_roomNumber[n] = room.number;
            answer.m_UID_1[n] = room.UID[0]; answer.m_UID_2[n] = room.UID[1];
            answer.m_UID_3[n] = room.UID[2]; answer.m_UID_4[n] = room.UID[3];
            answer.m_MID[n] = room.MID;
            answer.m_roomName[n] = room.name;
        }
        answer.m_nRoom = n;
        answer.m_lastIndex = from + n + 1;
        Send(link, answer);
    }

    void CreateRoom(Link link, AnyPacket_REQ__C_B__CreateRoom ask)
    {
        AnyPacket_ANS__C_B__CreateRoom answer = (AnyPacket_ANS__C_B__CreateRoom)New(CMD.ANS__C_B__CreateRoom);
        if (m_players.ContainsKey(ask.m_senderUID))
        {
            Leave(ask.m_senderUID);
            Room room = new Room { RID = m_nextRID++, number = m_nextRoomNumber++, name = ask.m_roomName, MID = ask.m_MID, diff = ask.m_Diff };
            room.UID[0] = ask.m_senderUID;
            m_rooms[room.RID] = room;
            answer.m_resultCode = 1;
            answer.m_senderID = room.RID;
            answer.m_registedDID = DID;
            answer.m_dediIP = "127.0.0.1";
            answer.m_dediPort_TCP = (short)DedicatedPort_TCP;
            answer.m_dediPort_UDP = (short)DedicatedPort_UDP;
            answer.m_Diff = room.diff;
            answer.m_roomNumber = room.number;
            answer.m_roomName = room.name;
            answer.m_MID = room.MID;
            Log("brouter: UID " + ask.m_senderUID + " created room " + room.RID + " (" + room.name + ")");
        }
        Send(link, answer);
    }

    // refused (m_resultCode -1) for a room that does not exist, is full or is playing; else m_resultCode is the seat
    void JoinRoom(Link link, AnyPacket_REQ__C_B__JoinRoom ask)
    {
        AnyPacket_BRC__C_B__JoinRoom answer = (AnyPacket_BRC__C_B__JoinRoom)New(CMD.BRC__C_B__JoinRoom);
        answer.m_enteredUID = ask.m_UID;
        answer.m_RID = ask.m_targetRID;
        answer.m_resultCode = -1;
        if (m_players.ContainsKey(ask.m_UID) && m_rooms.TryGetValue(ask.m_targetRID, out Room room) && room.phase == PHASE.LOBBY
            && (room.UID.Contains(ask.m_UID) || room.UID.Contains(0)))
        {
            if (!room.UID.Contains(ask.m_UID))
            {
                Leave(ask.m_UID);
                room.UID[Array.IndexOf(room.UID, 0)] = ask.m_UID;
            }
            answer.m_resultCode = Array.IndexOf(room.UID, ask.m_UID);
            answer.m_DID = DID;
            answer.m_dedi_IP = "127.0.0.1";
            answer.m_dedi_Port_TCP = (short)DedicatedPort_TCP;
            answer.m_dedi_Port_UDP = (short)DedicatedPort_UDP;
        }
        Log("brouter: UID " + ask.m_UID + " joins room " + ask.m_targetRID + (answer.m_resultCode < 0 ? ": refused" : ", seat " + answer.m_resultCode));
        Send(link, answer);
    }

    void NoticeMessage(AnyPacket_REQ__C_B__NoticeMessage ask)
    {
        AnyPacket_BRC__B_C__NoticeMessage notice = (AnyPacket_BRC__B_C__NoticeMessage)New(CMD.BRC__B_C__NoticeMessage);
        notice.m_senderID = ask.m_senderID;
        notice.m_noticeLevel = ask.m_noticeLevel;
        notice.m_senderRealID = ask.m_senderRealID;
        notice.m_msg = ask.m_msg;
        foreach (Link l in m_links.Where(l => !l.dedicated && l.UID != 0).ToList()) Send(l, notice);
    }

    // the first packet on a dedicated connection names the player and the room
    void PlayerData(Link link, AnyPacket_REQ__C_D__GamePlayerDataChange ask)
    {
        Room room = RoomOf(ask.m_targetRID, ask.m_senderID, out int seat);
        if (room == null || !m_players.TryGetValue(ask.m_senderID, out Player player))
        {
            AnyPacket_BRC__D_C__GamePlayerDataChange refused = (AnyPacket_BRC__D_C__GamePlayerDataChange)New(CMD.BRC__D_C__GamePlayerDataChange);
            refused.m_senderID = ask.m_targetRID;
            refused.m_error = 1;
            Send(link, refused);
            return;
        }
        link.UID = player.UID;
        player.dedicated = link;
        player.characterCode = ask.m_characterCode;
        player.level = ask.m_level;
        if (!string.IsNullOrEmpty(ask.m_nickName)) player.nick = ask.m_nickName;
        SendPlayers(room);
    }

    void SendPlayers(Room room)
    {
        AnyPacket_BRC__D_C__GamePlayerDataChange players = (AnyPacket_BRC__D_C__GamePlayerDataChange)New(CMD.BRC__D_C__GamePlayerDataChange);
        players.m_senderID = room.RID;
        for (int i = 0; i < 4; i++)
        {
            players.m_userNumber[i] = -1;
            if (room.UID[i] == 0 || !m_players.TryGetValue(room.UID[i], out Player player)) continue;
            players.m_targetUID[i] = player.UID;
            players.m_userNumber[i] = i;
            players.m_score[i] = room.score[i];
            players.m_characterCode[i] = player.characterCode;
            players.m_level[i] = player.level;
            players.m_nickName[i] = player.nick;
        }
        ToRoom(room, players);
    }

    Room RoomOf(int RID, int UID, out int seat)
    {
        seat = -1;
        if (!m_rooms.TryGetValue(RID, out Room room)) return null;
        seat = Array.IndexOf(room.UID, UID);
        return seat < 0 ? null : room;
    }

    void Chat(int uid, AnyPacket_REQ__C_D__Chat ask)
    {
        Room room = RoomOf(ask.m_RID, uid, out int seat);
        if (room == null) return;
        AnyPacket_BRC__D_C__Chat chat = (AnyPacket_BRC__D_C__Chat)New(CMD.BRC__D_C__Chat);
        chat.m_senderID = uid;
        chat.m_chat = ask.m_chat;
        ToRoom(room, chat);
    }

    void ChangeRoomData(int uid, AnyPacket_REQ__C_D__ChangeRoomData ask)
    {
        Room room = RoomOf(ask.m_RID, uid, out int seat);
        if (room == null) return;
        room.MID = ask.m_nextMID;
        room.diff = ask.m_nextDiff;
        AnyPacket_BRC__D_C__ChangeRoomData change = (AnyPacket_BRC__D_C__ChangeRoomData)New(CMD.BRC__D_C__ChangeRoomData);
        change.m_senderID = uid;
        change.m_RID = room.RID;
        change.m_nextDiff = room.diff;
        change.m_nextMID = room.MID;
        ToRoom(room, change);
    }

    bool AllReady(Room room)
    {
        int seated = 0;
        for (int i = 0; i < 4; i++)
        {
            if (room.UID[i] == 0) continue;
            seated++;
            if (!room.ready[i]) return false;
        }
        return seated >= 2;
    }

    // everyone seated (two at least) ready in the lobby: resultSync 1 sends all to the game loading; else 0 with the ready marks
    void ReadyInLobby(int uid, AnyPacket_REQ__C_D__ReadyInLobby ask)
    {
        Room room = RoomOf(ask.m_RID, uid, out int seat);
        if (room == null || room.phase != PHASE.LOBBY) return;
        room.ready[seat] = ask.m_synCode != 0;
        bool start = AllReady(room);
        AnyPacket_BRC__D_C__AllPlayerReadyInLobby sync = (AnyPacket_BRC__D_C__AllPlayerReadyInLobby)New(CMD.BRC__D_C__AllPlayerReadyInLobby);
        sync.m_resultSync = start ? 1 : 0;
        sync.m_currentState = (int)room.phase;
        sync.m_nextState = (int)(start ? PHASE.LOADING : PHASE.LOBBY);
        for (int i = 0; i < 4; i++) { sync.m_UID[i] = room.UID[i]; sync.m_bReady[i] = room.ready[i] ? 1 : 0; }
        sync.m_diff = room.diff;
        sync.m_MID = room.MID;
        if (start) Next(room, PHASE.LOADING);
        ToRoom(room, sync);
    }

    void Next(Room room, PHASE phase)
    {
        room.phase = phase;
        Array.Clear(room.ready, 0, 4);
        if (phase == PHASE.PLAYING) Array.Clear(room.score, 0, 4);
        Log("dedicated: room " + room.RID + " " + phase);
    }

    // everyone loaded: resultSync 1 starts the game; else 2 with the ready marks
    void ReadyInGame(int uid, AnyPacket_REQ__C_D__ReadyInGame ask)
    {
        Room room = RoomOf(ask.m_RID, uid, out int seat);
        if (room == null || room.phase != PHASE.LOADING) return;
        room.ready[seat] = true;
        bool start = AllReady(room);
        AnyPacket_BRC__D_C__StartGame sync = (AnyPacket_BRC__D_C__StartGame)New(CMD.BRC__D_C__StartGame);
        sync.m_resultSync = start ? 1 : 2;
        for (int i = 0; i < 4; i++) sync.m_bReady[i] = (byte)(room.ready[i] ? 1 : 0);
        if (start) Next(room, PHASE.PLAYING);
        ToRoom(room, sync);
    }

    void Score(int uid, AnyPacket_REQ__C_D__GamePlayerScoreUpdate ask)
    {
        Room room = RoomOf(ask.m_targetRID, uid, out int seat);
        if (room == null || room.phase != PHASE.PLAYING) return;
        room.score[seat] = ask.m_score;
        AnyPacket_BRC__D_C__GamePlayerScoreUpdate scores = (AnyPacket_BRC__D_C__GamePlayerScoreUpdate)New(CMD.BRC__D_C__GamePlayerScoreUpdate);
        scores.m_senderID = room.RID;
        for (int i = 0; i < 4; i++) { scores.m_targetUID[i] = room.UID[i]; scores.m_score[i] = room.score[i]; }
        ToRoom(room, scores, true);
    }

    // everyone ended: resultSync 1 with the results, back to the lobby; else 2
    void PlayerEnd(int uid, AnyPacket_REQ__C_D__GamePlayerEnd ask)
    {
        Room room = RoomOf(ask.m_RID, uid, out int seat);
        if (room == null || room.phase != PHASE.PLAYING) return;
        room.ready[seat] = true;
        room.lastScore[seat] = ask.m_lastScore;
        room.rank[seat] = ask.m_rank;
        room.combo[seat] = ask.m_comboRate;
        bool end = AllReady(room);
        AnyPacket_BRC__D_C__GameAllPlayerEnd sync = (AnyPacket_BRC__D_C__GameAllPlayerEnd)New(CMD.BRC__D_C__GameAllPlayerEnd);
        sync.m_resultSync = end ? 1 : 2;
        for (int i = 0; i < 4; i++)
        {
            sync.m_bReady[i] = room.ready[i] ? 1 : 0;
            sync.m_targetUID[i] = room.UID[i];
            sync.m_lastScore[i] = room.lastScore[i];
            sync.m_lastRank[i] = room.rank[i];
            sync.m_lastComboRate[i] = room.combo[i];
        }
        if (end) Next(room, PHASE.LOBBY);
        ToRoom(room, sync);
    }

    void Quit(Link link, int uid)
    {
        AnyPacket_ANS__C_D__QuitRoom answer = (AnyPacket_ANS__C_D__QuitRoom)New(CMD.ANS__C_D__QuitRoom);
        answer.m_senderID = uid;
        answer.m_resultCode = 1;
        Send(link, answer);
        Leave(uid);
    }

    // the host (first seat taken) sends its room's RID as m_senderID
    void Kick(int uid, AnyPacket_REQ__C_D__KickPlayer ask)
    {
        if (!m_rooms.TryGetValue(ask.m_senderID, out Room room) || room.UID.FirstOrDefault(u => u != 0) != uid) return;
        if (!room.UID.Contains(ask.m_targetUID) || ask.m_targetUID == uid || !m_players.TryGetValue(ask.m_targetUID, out Player target)) return;
        AnyPacket_REQ__D_C__KickedByHost kicked = (AnyPacket_REQ__D_C__KickedByHost)New(CMD.REQ__D_C__KickedByHost);
        kicked.m_senderID = uid;
        kicked.m_resultCode = 1;
        Send(target.dedicated, kicked);
        Leave(target.UID);
    }

    // the player leaves every room it sits in; an empty room goes, the others hear who is left
    void Leave(int uid)
    {
        foreach (Room room in m_rooms.Values.Where(r => r.UID.Contains(uid)).ToList())
        {
            int seat = Array.IndexOf(room.UID, uid);
            room.UID[seat] = 0;
            room.ready[seat] = false;
            room.score[seat] = 0;
            if (room.UID.All(u => u == 0))
            {
                m_rooms.Remove(room.RID);
                Log("brouter: room " + room.RID + " closed");
            }
            else SendPlayers(room);
        }
    }
}
