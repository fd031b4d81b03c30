/*
 * Carries one room's full record: an id, status and difficulty bytes, a user count, a room number,
 * four user id fields and two 32-character strings. It matches one slot of the room list answer
 * field for field. The one difference is that m_RID comes first here, while in a list slot it
 * follows the user count.
 */
using UnityEngine;

public class AnyPacket_ANS__B_D__SyncRoomList : AnyBasePacket
{
    public int	    m_RID		= 0;
    public byte		m_roomStatus= 0;
    public byte		m_difficulty= 0;
    public short	m_nUser		= 0;
    public int	    m_roomNumber = 0;
    /// <summary>
    /// There are four fixed user id fields, and all four are sent even for a room with fewer users.
    /// </summary>
    public int		m_UID_1 = 0;
    public int		m_UID_2 = 0;
    public int		m_UID_3 = 0;
    public int		m_UID_4 = 0;
    public string	m_MID		= string.Empty;
    public string	m_roomName	= string.Empty;

    public AnyPacket_ANS__B_D__SyncRoomList()
    {
    }

    protected override void InitPacket()
    {
        m_cmd = (int)CMD.ANS__B_D__SyncRoomList;
        // SIZE_Int32*4 covers the four user id fields; together with m_RID and m_roomNumber that
        // makes six Int32 terms.
        m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Byte + SIZE_Byte + SIZE_Int16 + SIZE_Int32 + SIZE_Int32*4
                       + SIZE_Char*32 + SIZE_Char*32;
    }

    //****** parse packet (RecieveData -> Packet) ********
    public override void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);

        m_RID		= Parse_Int32(packetStruct);
        m_roomStatus = Parse_Byte(packetStruct);
        m_difficulty = Parse_Byte(packetStruct);
        m_nUser		= Parse_Int16(packetStruct);
        m_roomNumber = Parse_Int32(packetStruct);
        m_UID_1 = Parse_Int32(packetStruct);
        m_UID_2 = Parse_Int32(packetStruct);
        m_UID_3 = Parse_Int32(packetStruct);
        m_UID_4 = Parse_Int32(packetStruct);
        m_MID		= Parse_String(packetStruct, 32);
        m_roomName	= Parse_String(packetStruct, 32);
    }

    //****** parse packet (Packet -> SendData) ********
    public override byte[] GetBytes()
    {
        GetBytes_Header();

        Pack_Int32(m_RID);
        Pack_Byte(m_roomStatus);
        Pack_Byte(m_difficulty);
        Pack_Int16(m_nUser);
        Pack_Int32(m_roomNumber);
        Pack_Int32(m_UID_1);
        Pack_Int32(m_UID_2);
        Pack_Int32(m_UID_3);
        Pack_Int32(m_UID_4);
        Pack_String(m_MID, 32);
        Pack_String(m_roomName, 32);

        return m_buffer;
    }
}
