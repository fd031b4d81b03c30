/*
 * Carries a create-room answer: a result code, an id, two ports, an IP string, a difficulty value,
 * a room number and two more strings. The field order on the wire differs from the declaration
 * order, because the IP string sits between the ports and the difficulty. GetBytes and
 * SetPacketStruct both follow that wire order, so they must be changed together.
 */
using UnityEngine;

public class AnyPacket_ANS__C_B__CreateRoom : AnyBasePacket
{
    public int		m_resultCode	= 0;
    public int		m_registedDID	= 0;
    public short	m_dediPort_TCP	= 0;
    public short	m_dediPort_UDP	= 0;
    public int		m_Diff			= 0;
    public int		m_roomNumber = 0;
    public string	m_dediIP		= string.Empty;
    public string	m_roomName		= string.Empty;
    public string	m_MID			= string.Empty;

    public AnyPacket_ANS__C_B__CreateRoom()
    {
    }

    protected override void InitPacket()
    {
        m_cmd = (int)CMD.ANS__C_B__CreateRoom;
        // The width is four Int32 fields, two Int16 fields and three 32-character strings. The
        // terms are listed out of wire order, but the sum is the same.
        m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32 + SIZE_Int16 + SIZE_Int16
                       + SIZE_Char*32 + SIZE_Int32 + SIZE_Int32 
                       + SIZE_Char*32
                       + SIZE_Char*32;
    }

    //****** parse packet (RecieveData -> Packet) ********
    public override void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);
        m_resultCode	= Parse_Int32(packetStruct);
        m_registedDID	= Parse_Int32(packetStruct);
        m_dediPort_TCP	= Parse_Int16(packetStruct);
        m_dediPort_UDP	= Parse_Int16(packetStruct);
        m_dediIP		= Parse_String(packetStruct, 32);
        m_Diff			= Parse_Int32(packetStruct);
        m_roomNumber = Parse_Int32(packetStruct);
        // The room name takes 32 characters on this packet, while both create-room request packets
        // give it 128.
        m_roomName		= Parse_String(packetStruct, 32);
        m_MID			= Parse_String(packetStruct, 32);
    }

    //****** parse packet (Packet -> SendData) ********
    public override byte[] GetBytes()
    {
        GetBytes_Header();

        Pack_Int32(m_resultCode);
        Pack_Int32(m_registedDID);
        Pack_Int16(m_dediPort_TCP);
        Pack_Int16(m_dediPort_UDP);
        Pack_String(m_dediIP, 32);
        Pack_Int32(m_Diff);
        Pack_Int32(m_roomNumber);
        Pack_String(m_roomName, 32);
        Pack_String(m_MID, 32);

        return m_buffer;
    }
}
