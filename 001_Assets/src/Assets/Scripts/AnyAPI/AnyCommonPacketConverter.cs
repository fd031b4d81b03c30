/*
 * Maps a numeric command to a fresh packet object of the matching type, for each command listed in
 * its switch. GetNewPacket casts the int to CMD and picks a private factory method per command. It
 * returns null for anything not listed, so callers must check for null before parsing or sending.
 * Init builds the queue and the two used-packet lists held by the base class, and ReturnUsedPacket
 * defers to the base. The factory methods construct a new packet on each call and take nothing
 * from the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Its switch has no B_D or D_B commands, so for those packets GetNewPacket returns null.
/// </summary>
public class AnyCommonPacketConverter : AnyPacketConverter
{
    /// <summary>
    /// poolSize is passed straight to the base constructor.
    /// </summary>
    public AnyCommonPacketConverter(int poolSize) : base(poolSize)
    {
    }

    /// <summary>
    /// Creates an empty pool queue and fills slots 0 and 1 of m_lUsedPacket with empty lists. The
    /// array must already exist with at least two slots, or these assignments throw.
    /// </summary>
    protected override void Init()
    {
        m_pool_BasePacket = new Queue<AnyBasePacket>();
        m_lUsedPacket[0] = new List<AnyBasePacket>();
        m_lUsedPacket[1] = new List<AnyBasePacket>();
    }


    /// <summary>
    /// Returns a new packet whose type matches cmd, ready either for SetPacketStruct or for filling
    /// and GetBytes. For example, (int)CMD.REQ__C_B__Regist gives an AnyPacket_REQ__C_B__Regist
    /// whose fields still hold their defaults.
    /// </summary>
    public override AnyBasePacket GetNewPacket(int cmd, bool bRecv)
    {
        AnyBasePacket packet = null;
        // Casting an int to an enum does not throw in C#, so any value reaches the switch, and
        // values with no matching case fall to default.
        switch ((CMD)cmd)
        {
            // The first six cases cover Regist, GetRoomList and CreateRoom, each as a REQ and ANS
            // pair in the C_B direction.
            case CMD.REQ__C_B__Regist:
                packet = GetNewPacket__REQ__C_B__Regist(bRecv);
                break;
            case CMD.ANS__C_B__Regist:
                packet = GetNewPacket__ANS__C_B__Regist(bRecv);
                break;
            case CMD.REQ__C_B__GetRoomList:
                packet = GetNewPacket__REQ__C_B__GetRoomList(bRecv);
                break;
            case CMD.ANS__C_B__GetRoomList:
                packet = GetNewPacket__ANS__C_B__GetRoomList(bRecv);
                break;
            case CMD.REQ__C_B__CreateRoom:
                packet = GetNewPacket__REQ__C_B__CreateRoom(bRecv);
                break;
            case CMD.ANS__C_B__CreateRoom:
                packet = GetNewPacket__ANS__C_B__CreateRoom(bRecv);
                break;
            // The cases from here are the C_B JoinRoom pair, then C_D requests alongside D_C
            // packets. Adding a command means a case here and a factory method below.
            case CMD.REQ__C_B__JoinRoom:
                packet = GetNewPacket__REQ__C_B__JoinRoom(bRecv);
                break;
            case CMD.BRC__C_B__JoinRoom:
                packet = GetNewPacket__BRC__C_B__JoinRoom(bRecv);
                break;
            case CMD.REQ__C_D__QuitRoom:
                packet = GetNewPacket__REQ__C_D__QuitRoom(bRecv);
                break;
            case CMD.ANS__C_D__QuitRoom:
                packet = GetNewPacket__ANS__C_D__QuitRoom(bRecv);
                break;
            case CMD.REQ__C_D__KickPlayer:
                packet = GetNewPacket__REQ__C_D__KickPlayer(bRecv);
                break;
            case CMD.REQ__D_C__KickedByHost:
                packet = GetNewPacket__REQ__D_C__KickedByHost(bRecv);
                break;
            case CMD.REQ__C_D__ChangeRoomData:
                packet = GetNewPacket__REQ__C_D__ChangeRoomData(bRecv);
                break;
            case CMD.BRC__D_C__ChangeRoomData:
                packet = GetNewPacket__BRC__D_C__ChangeRoomData(bRecv);
                break;
            case CMD.REQ__C_D__Chat:
                packet = GetNewPacket__REQ__C_D__Chat(bRecv);
                break;
            case CMD.BRC__D_C__Chat:
                packet = GetNewPacket__BRC__D_C__Chat(bRecv);
                break;
            case CMD.REQ__C_D__ReadyInLobby:
                packet = GetNewPacket__REQ__C_D__ReadyInLobby(bRecv);
                break;
            case CMD.BRC__D_C__AllPlayerReadyInLobby:
                packet = GetNewPacket__BRC__D_C__AllPlayerReadyInLobby(bRecv);
                break;
            case CMD.REQ__C_D__ReadyInGame:
                packet = GetNewPacket__REQ__C_D__ReadyInGame(bRecv);
                break;
            case CMD.BRC__D_C__StartGame:
                packet = GetNewPacket__BRC__D_C__StartGame(bRecv);
                break;
            case CMD.REQ__C_D__GamePlayerDataChange:
                packet = GetNewPacket__REQ__C_D__GamePlayerDataChange(bRecv);
                break;
            case CMD.BRC__D_C__GamePlayerDataChange:
                packet = GetNewPacket__BRC__D_C__GamePlayerDataChange(bRecv);
                break;
            case CMD.REQ__C_D__GamePlayerScoreUpdate:
                packet = GetNewPacket__REQ__C_D__GamePlayerScoreUpdate(bRecv);
                break;
            case CMD.BRC__D_C__GamePlayerScoreUpdate:
                packet = GetNewPacket__BRC__D_C__GamePlayerScoreUpdate(bRecv);
                break;
            case CMD.REQ__C_D__GamePlayerEnd:
                packet = GetNewPacket__REQ__C_D__GamePlayerEnd(bRecv);
                break;
            case CMD.BRC__D_C__GameAllPlayerEnd:
                packet = GetNewPacket__BRC__D_C__GameAllPlayerEnd(bRecv);
                break;
            // The notice cases mix the B_C and C_B directions; NoticeConnectedUser has no REQ case
            // in this switch.
            case CMD.BRC__B_C__NoticeConnectedUser:
                packet = GetNewPacket__BRC__B_C__NoticeConnectedUser(bRecv);
                break;
            case CMD.REQ__C_B__NoticeMessage:
                packet = GetNewPacket__REQ__C_B__NoticeMessage(bRecv);
                break;
            case CMD.BRC__B_C__NoticeMessage:
                packet = GetNewPacket__BRC__B_C__NoticeMessage(bRecv);
                break;
            // Survive exists in both a C_B and a C_D form, each with its own packet type.
            case CMD.REQ__C_B__Survive:
                packet = GetNewPacket__REQ__C_B__Survive(bRecv);
                break;
            case CMD.REQ__C_D__Survive:
                packet = GetNewPacket__REQ__C_D__Survive(bRecv);
                break;
            // Unknown commands return null directly instead of breaking to the shared return.
            default:
                return null;
        }

        // This is reached only from a listed case, and each of those assigns a new instance, so
        // this never returns null.
        return packet;
    }

    /// <summary>
    /// Only calls the base implementation, so behavior is the same as if it were not overridden.
    /// </summary>
    protected override void ReturnUsedPacket(int packetType)
    {
        base.ReturnUsedPacket(packetType);
    }

    /// <summary>
    /// Each factory method below constructs and returns a new instance through the parameterless
    /// constructor, so two calls never share a packet object.
    /// </summary>
    AnyPacket_REQ__C_B__Regist GetNewPacket__REQ__C_B__Regist(bool bRecv)
    {
        AnyPacket_REQ__C_B__Regist packet = new AnyPacket_REQ__C_B__Regist();
        return packet;
    }

    AnyPacket_ANS__C_B__Regist GetNewPacket__ANS__C_B__Regist(bool bRecv)
    {
        AnyPacket_ANS__C_B__Regist packet = new AnyPacket_ANS__C_B__Regist();
        return packet;
    }

    AnyPacket_REQ__C_B__GetRoomList GetNewPacket__REQ__C_B__GetRoomList(bool bRecv)
    {
        AnyPacket_REQ__C_B__GetRoomList packet = new AnyPacket_REQ__C_B__GetRoomList();
        return packet;
    }

    /// <summary>
    /// A new room list answer already has empty strings in all four slots from its constructor, so
    /// ClearRoomData is not needed before the first parse.
    /// </summary>
    AnyPacket_ANS__C_B__GetRoomList GetNewPacket__ANS__C_B__GetRoomList(bool bRecv)
    {
        AnyPacket_ANS__C_B__GetRoomList packet = new AnyPacket_ANS__C_B__GetRoomList();
        return packet;
    }

    AnyPacket_REQ__C_B__CreateRoom GetNewPacket__REQ__C_B__CreateRoom(bool bRecv)
    {
        AnyPacket_REQ__C_B__CreateRoom packet = new AnyPacket_REQ__C_B__CreateRoom();
        return packet;
    }

    AnyPacket_ANS__C_B__CreateRoom GetNewPacket__ANS__C_B__CreateRoom(bool bRecv)
    {
        AnyPacket_ANS__C_B__CreateRoom packet = new AnyPacket_ANS__C_B__CreateRoom();
        return packet;
    }

    /// <summary>
    /// This and each later factory relies only on a public parameterless constructor and on the
    /// type deriving from AnyBasePacket, since the result is returned as that base type.
    /// </summary>
    AnyPacket_REQ__C_B__JoinRoom GetNewPacket__REQ__C_B__JoinRoom(bool bRecv)
    {
        AnyPacket_REQ__C_B__JoinRoom packet = new AnyPacket_REQ__C_B__JoinRoom();
        return packet;
    }

    AnyPacket_BRC__C_B__JoinRoom GetNewPacket__BRC__C_B__JoinRoom(bool bRecv)
    {
        AnyPacket_BRC__C_B__JoinRoom packet = new AnyPacket_BRC__C_B__JoinRoom();
        return packet;
    }

    AnyPacket_REQ__C_D__QuitRoom GetNewPacket__REQ__C_D__QuitRoom(bool bRecv)
    {
        AnyPacket_REQ__C_D__QuitRoom packet = new AnyPacket_REQ__C_D__QuitRoom();
        return packet;
    }

    AnyPacket_ANS__C_D__QuitRoom GetNewPacket__ANS__C_D__QuitRoom(bool bRecv)
    {
        AnyPacket_ANS__C_D__QuitRoom packet = new AnyPacket_ANS__C_D__QuitRoom();
        return packet;
    }

    AnyPacket_REQ__C_D__KickPlayer GetNewPacket__REQ__C_D__KickPlayer(bool bRecv)
    {
        AnyPacket_REQ__C_D__KickPlayer packet = new AnyPacket_REQ__C_D__KickPlayer();
        return packet;
    }

    AnyPacket_REQ__D_C__KickedByHost GetNewPacket__REQ__D_C__KickedByHost(bool bRecv)
    {
        AnyPacket_REQ__D_C__KickedByHost packet = new AnyPacket_REQ__D_C__KickedByHost();
        return packet;
    }

    AnyPacket_REQ__C_D__ChangeRoomData GetNewPacket__REQ__C_D__ChangeRoomData(bool bRecv)
    {
        AnyPacket_REQ__C_D__ChangeRoomData packet = new AnyPacket_REQ__C_D__ChangeRoomData();
        return packet;
    }

    AnyPacket_BRC__D_C__ChangeRoomData GetNewPacket__BRC__D_C__ChangeRoomData(bool bRecv)
    {
        AnyPacket_BRC__D_C__ChangeRoomData packet = new AnyPacket_BRC__D_C__ChangeRoomData();
        return packet;
    }

    AnyPacket_REQ__C_D__Chat GetNewPacket__REQ__C_D__Chat(bool bRecv)
    {
        AnyPacket_REQ__C_D__Chat packet = new AnyPacket_REQ__C_D__Chat();
        return packet;
    }

    AnyPacket_BRC__D_C__Chat GetNewPacket__BRC__D_C__Chat(bool bRecv)
    {
        AnyPacket_BRC__D_C__Chat packet = new AnyPacket_BRC__D_C__Chat();
        return packet;
    }

    AnyPacket_REQ__C_D__ReadyInLobby GetNewPacket__REQ__C_D__ReadyInLobby(bool bRecv)
    {
        AnyPacket_REQ__C_D__ReadyInLobby packet = new AnyPacket_REQ__C_D__ReadyInLobby();
        return packet;
    }

    AnyPacket_BRC__D_C__AllPlayerReadyInLobby GetNewPacket__BRC__D_C__AllPlayerReadyInLobby(bool bRecv)
    {
        AnyPacket_BRC__D_C__AllPlayerReadyInLobby packet = new AnyPacket_BRC__D_C__AllPlayerReadyInLobby();
        return packet;
    }

    AnyPacket_REQ__C_D__ReadyInGame GetNewPacket__REQ__C_D__ReadyInGame(bool bRecv)
    {
        AnyPacket_REQ__C_D__ReadyInGame packet = new AnyPacket_REQ__C_D__ReadyInGame();
        return packet;
    }

    AnyPacket_BRC__D_C__StartGame GetNewPacket__BRC__D_C__StartGame(bool bRecv)
    {
        AnyPacket_BRC__D_C__StartGame packet = new AnyPacket_BRC__D_C__StartGame();
        return packet;
    }

    AnyPacket_REQ__C_D__GamePlayerDataChange GetNewPacket__REQ__C_D__GamePlayerDataChange(bool bRecv)
    {
        AnyPacket_REQ__C_D__GamePlayerDataChange packet = new AnyPacket_REQ__C_D__GamePlayerDataChange();
        return packet;
    }

    AnyPacket_BRC__D_C__GamePlayerDataChange GetNewPacket__BRC__D_C__GamePlayerDataChange(bool bRecv)
    {
        AnyPacket_BRC__D_C__GamePlayerDataChange packet = new AnyPacket_BRC__D_C__GamePlayerDataChange();
        return packet;
    }

    AnyPacket_REQ__C_D__GamePlayerScoreUpdate GetNewPacket__REQ__C_D__GamePlayerScoreUpdate(bool bRecv)
    {
        AnyPacket_REQ__C_D__GamePlayerScoreUpdate packet = new AnyPacket_REQ__C_D__GamePlayerScoreUpdate();
        return packet;
    }

    AnyPacket_BRC__D_C__GamePlayerScoreUpdate GetNewPacket__BRC__D_C__GamePlayerScoreUpdate(bool bRecv)
    {
        AnyPacket_BRC__D_C__GamePlayerScoreUpdate packet = new AnyPacket_BRC__D_C__GamePlayerScoreUpdate();
        return packet;
    }

    AnyPacket_REQ__C_D__GamePlayerEnd GetNewPacket__REQ__C_D__GamePlayerEnd(bool bRecv)
    {
        AnyPacket_REQ__C_D__GamePlayerEnd packet = new AnyPacket_REQ__C_D__GamePlayerEnd();
        return packet;
    }

    AnyPacket_BRC__D_C__GameAllPlayerEnd GetNewPacket__BRC__D_C__GameAllPlayerEnd(bool bRecv)
    {
        AnyPacket_BRC__D_C__GameAllPlayerEnd packet = new AnyPacket_BRC__D_C__GameAllPlayerEnd();
        return packet;
    }

    AnyPacket_BRC__B_C__NoticeConnectedUser GetNewPacket__BRC__B_C__NoticeConnectedUser(bool bRecv)
    {
        AnyPacket_BRC__B_C__NoticeConnectedUser packet = new AnyPacket_BRC__B_C__NoticeConnectedUser();
        return packet;
    }

    AnyPacket_REQ__C_B__NoticeMessage GetNewPacket__REQ__C_B__NoticeMessage(bool bRecv)
    {
        AnyPacket_REQ__C_B__NoticeMessage packet = new AnyPacket_REQ__C_B__NoticeMessage();
        return packet;
    }

    AnyPacket_BRC__B_C__NoticeMessage GetNewPacket__BRC__B_C__NoticeMessage(bool bRecv)
    {
        AnyPacket_BRC__B_C__NoticeMessage packet = new AnyPacket_BRC__B_C__NoticeMessage();
        return packet;
    }

    AnyPacket_REQ__C_B__Survive GetNewPacket__REQ__C_B__Survive(bool bRecv)
    {
        AnyPacket_REQ__C_B__Survive packet = new AnyPacket_REQ__C_B__Survive();
        return packet;
    }

    /// <summary>
    /// This is the last factory; a new command needs a method like this and a matching case in
    /// GetNewPacket, or GetNewPacket returns null.
    /// </summary>
    AnyPacket_REQ__C_D__Survive GetNewPacket__REQ__C_D__Survive(bool bRecv)
    {
        AnyPacket_REQ__C_D__Survive packet = new AnyPacket_REQ__C_D__Survive();
        return packet;
    }
}
