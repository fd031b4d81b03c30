/*
 * A header-only packet with command 0; SetPacketStruct and GetBytes do nothing beyond the base
 * header handling.
 */
using UnityEngine;

public class AnyPacket__REQ__A_A__None : AnyBasePacket
{
    public AnyPacket__REQ__A_A__None()
    {
    }

    protected override void InitPacket()
    {
        m_cmd = 0;
        // The length is written as Int16 + Int16 + Int32 instead of SIZE_Header, with no body
        // fields after it.
        m_bufferLength = SIZE_Int16 + SIZE_Int16 + SIZE_Int32;
    }

    //****** parse packet (RecieveData -> Packet) ********
    public override void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);
    }

    //****** parse packet (Packet -> SendData) ********
    public override byte[] GetBytes()
    {
        GetBytes_Header();
       
        return m_buffer;
    }
}
