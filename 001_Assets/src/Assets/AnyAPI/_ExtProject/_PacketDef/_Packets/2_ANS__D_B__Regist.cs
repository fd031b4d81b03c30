/*
 * Answers a registration with a result code and the id assigned, as two Int32 fields after the
 * header, packed and parsed in the same order.
 */
using UnityEngine;

public class AnyPacket_ANS__D_B__Regist : AnyBasePacket
{
    public int		m_resultCode	= 0;
    public int		m_registedDID	= 0;

    public AnyPacket_ANS__D_B__Regist()
    {
    }

    protected override void InitPacket()
    {
        m_cmd = (int)CMD.ANS__D_B__Regist;
        // This is the header plus two Int32 fields; a new field needs a term here and matching
        // Pack_ and Parse_ calls.
        m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32;
    }

    //****** parse packet (RecieveData -> Packet) ********
    public override void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);
        m_resultCode = Parse_Int32(packetStruct);
        m_registedDID = Parse_Int32(packetStruct);
    }

    //****** parse packet (Packet -> SendData) ********
    public override byte[] GetBytes()
    {
        GetBytes_Header();
        Pack_Int32(m_resultCode);
        Pack_Int32(m_registedDID);
        return m_buffer;
    }
}
