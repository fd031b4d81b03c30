/*
 * Requests the room list by sending a single Int32 index after the header.
 */
using UnityEngine;

public class AnyPacket_REQ__C_B__GetRoomList : AnyBasePacket
{
    /// <summary>
    /// This starts at 0 and is the only body field; the answer packet carries up to four rooms plus
    /// its own m_lastIndex.
    /// </summary>
    public int		m_lastRoomIndex	= 0;

    public AnyPacket_REQ__C_B__GetRoomList()
    {
    }

    protected override void InitPacket()
    {
        m_cmd = (int)CMD.REQ__C_B__GetRoomList;
        m_bufferLength = SIZE_Header + SIZE_Int32;
    }

    //****** parse packet (RecieveData -> Packet) ********
    public override void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);
        m_lastRoomIndex = Parse_Int32(packetStruct);
    }

    //****** parse packet (Packet -> SendData) ********
    public override byte[] GetBytes()
    {
        GetBytes_Header();
        Pack_Int32(m_lastRoomIndex);

        return m_buffer;
    }
}
