/*
 * Carries a room-creation request: a room id, a creator id, a difficulty value and three
 * fixed-width strings. SetPacketStruct reads the fields in the same order that GetBytes writes
 * them, so any change has to be made in both lists.
 */
using UnityEngine;

public class AnyPacket_REQ__B_D__CreateRoom : AnyBasePacket
{
    public int		m_RID		= 0;
    public int		m_UID_Creator = 0;
    public int		m_Diff		= 0;
    public string	m_roomName	= string.Empty;
    public string	m_userNick	= string.Empty;
    /// <summary>
    /// Unlike the other strings, this one starts as "none" rather than empty, and GetBytes sends
    /// that if it is never set.
    /// </summary>
    public string	m_MID		= "none";

    public AnyPacket_REQ__B_D__CreateRoom()
    {
    }

    protected override void InitPacket()
    {
        m_cmd = (int)CMD.REQ__B_D__CreateRoom;

        // The body is three Int32 fields plus 128 + 32 + 32 = 192 characters, which has to match
        // what GetBytes packs.
        m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32 + SIZE_Int32
                       + SIZE_Char*128 
                       + SIZE_Char*(32)
                       + SIZE_Char*(32);
    }

    //****** parse packet (RecieveData -> Packet) ********
    public override void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);
        m_RID		= Parse_Int32(packetStruct);
        m_UID_Creator = Parse_Int32(packetStruct);
        m_Diff		= Parse_Int32(packetStruct);
        m_roomName	= Parse_String(packetStruct, 128);
        m_userNick	= Parse_String(packetStruct, 32);
        m_MID		= Parse_String(packetStruct, 32);
    }

    //****** parse packet (Packet -> SendData) ********
    public override byte[] GetBytes()
    {
        GetBytes_Header();
        Pack_Int32(m_RID);
        Pack_Int32(m_UID_Creator);
        Pack_Int32(m_Diff);
        Pack_String(m_roomName, 128);
        Pack_String(m_userNick, 32);
        Pack_String(m_MID, 32);
        return m_buffer;
    }
}
