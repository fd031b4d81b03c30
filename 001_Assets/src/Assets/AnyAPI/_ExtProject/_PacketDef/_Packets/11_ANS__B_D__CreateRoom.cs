/*
 * Carries the answer to a room-creation request: a result value, room and creator ids, TCP and UDP
 * ports, a difficulty value and three fixed-width strings. GetBytes writes the fields in
 * declaration order and SetPacketStruct reads them back in that same order.
 */
using UnityEngine;

public class AnyPacket_ANS__B_D__CreateRoom : AnyBasePacket
{
    public int		m_result		= 0;
    public int		m_RID			= 0;
    public int		m_UID_Creator	= 0;
    /// <summary>
    /// Both ports are held as short, whose range stops at 32767.
    /// </summary>
    public short	m_port_TCP		= 0;
    public short	m_port_UDP		= 0;
    public int		m_diff			= 0;
    public string	m_IP			= string.Empty;
    public string	m_roomName		= string.Empty;
    public string	m_MID			= string.Empty;

    public AnyPacket_ANS__B_D__CreateRoom()
    {
    }

    protected override void InitPacket()
    {
        m_cmd = (int)CMD.ANS__B_D__CreateRoom;
        // The width is four Int32 fields, two Int16 fields and 32 + 128 + 32 = 192 characters, the
        // same set that GetBytes packs.
        m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32 + SIZE_Int32
                       + SIZE_Int16 + SIZE_Int16 + SIZE_Int32
                       + SIZE_Char*32
                       + SIZE_Char*128
                       + SIZE_Char*32;
    }

    //****** parse packet (RecieveData -> Packet) ********
    public override void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);
        m_result = Parse_Int32(packetStruct);
        m_RID = Parse_Int32(packetStruct);
        m_UID_Creator = Parse_Int32(packetStruct);
        m_port_TCP = Parse_Int16(packetStruct);
        m_port_UDP = Parse_Int16(packetStruct);
        m_diff = Parse_Int32(packetStruct);
        m_IP = Parse_String(packetStruct, 32);
        m_roomName = Parse_String(packetStruct, 128);
        m_MID = Parse_String(packetStruct, 32);

    }

    //****** parse packet (Packet -> SendData) ********
    public override byte[] GetBytes()
    {
        // The header goes first, and the order of the Pack_ calls below defines the body layout.
        GetBytes_Header();

        Pack_Int32(m_result);
        Pack_Int32(m_RID);
        Pack_Int32(m_UID_Creator);
        Pack_Int16(m_port_TCP);
        Pack_Int16(m_port_UDP);
        Pack_Int32(m_diff);
        Pack_String(m_IP, 32);
        Pack_String(m_roomName, 128);
        Pack_String(m_MID, 32);
        return m_buffer;
    }
}
