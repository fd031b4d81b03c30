/*
 * Carries a room-creation request: the sender's id, a difficulty value, a 128-character room name
 * and two 32-character strings. The other create-room request packet has the same fields with a
 * room id placed first, and its strings keep these widths.
 */
using UnityEngine;

public class AnyPacket_REQ__C_B__CreateRoom : AnyBasePacket
{
    public int		m_senderUID = 0;
    public int		m_Diff		= 0;
    public string	m_roomName	= string.Empty;
    public string	m_userNick	= string.Empty;
    public string	m_MID		= string.Empty;

    public AnyPacket_REQ__C_B__CreateRoom()
    {
    }

    protected override void InitPacket()
    {
        m_cmd = (int)CMD.REQ__C_B__CreateRoom;
        // The body is two Int32 fields plus 128 + 32 + 32 = 192 characters.
        m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32 + SIZE_Char * 128 + (SIZE_Char * 32) + (SIZE_Char * 32);
    }

    //****** parse packet (RecieveData -> Packet) ********
    public override void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);
        m_senderUID = Parse_Int32(packetStruct);
        m_Diff = Parse_Int32(packetStruct);
        m_roomName = Parse_String(packetStruct, 128);
        m_userNick = Parse_String(packetStruct, 32);
        m_MID = Parse_String(packetStruct, 32);
    }

    //****** parse packet (Packet -> SendData) ********
    public override byte[] GetBytes()
    {
        GetBytes_Header();
        Pack_Int32(m_senderUID);
        Pack_Int32(m_Diff);
        Pack_String(m_roomName, 128);
        Pack_String(m_userNick, 32);
        Pack_String(m_MID, 32);
        return m_buffer;
    }
}
