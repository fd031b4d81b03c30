/*
 * Carries a registration request: TCP and UDP ports, a numeric field named m_registPW, a name and
 * two IP strings, each string a fixed 32-character field. The two constants set those widths for
 * InitPacket, SetPacketStruct and GetBytes alike, so changing a constant keeps all three in step.
 */
using UnityEngine;

public class AnyPacket_REQ__D_B__Regist : AnyBasePacket
{
    const int Length_DedicatedName = 32;
    const int Length_IP = 32;

    /// <summary>
    /// These ports are Int32, unlike the Int16 ports on the create-room answers.
    /// </summary>
    public int		m_port_TCP		= 0;
    public int		m_port_UDP		= 0;
    public int		m_registPW		= 0;
    public string	m_dedicatedName	= string.Empty;
    public string	m_IP_TCP		= string.Empty;
    public string	m_IP_UDP		= string.Empty;

    public AnyPacket_REQ__D_B__Regist()
    {
    }

    protected override void InitPacket()
    {
        m_cmd = (int)CMD.REQ__D_B__Regist;
        // The body is three Int32 fields plus 32 + 32 + 32 = 96 characters.
        m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32 + SIZE_Int32 + (SIZE_Char * Length_DedicatedName) + (SIZE_Char * Length_IP) + (SIZE_Char * Length_IP);
        m_cmd = (int)CMD.REQ__D_B__Regist;
    }

    //****** parse packet (RecieveData -> Packet) ********
    public override void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);
        m_port_TCP = Parse_Int32(packetStruct);
        m_port_UDP = Parse_Int32(packetStruct);
        m_registPW = Parse_Int32(packetStruct);
        m_dedicatedName = Parse_String(packetStruct, Length_DedicatedName);
        m_IP_TCP = Parse_String(packetStruct, Length_IP);
        m_IP_UDP = Parse_String(packetStruct, Length_IP);
    }

    //****** parse packet (Packet -> SendData) ********
    public override byte[] GetBytes()
    {
        GetBytes_Header();
        Pack_Int32(m_port_TCP);
        Pack_Int32(m_port_UDP);
        Pack_Int32(m_registPW);
        Pack_String(m_dedicatedName, Length_DedicatedName);
        Pack_String(m_IP_TCP, Length_IP);
        Pack_String(m_IP_UDP, Length_IP);
        return m_buffer;
    }
}
