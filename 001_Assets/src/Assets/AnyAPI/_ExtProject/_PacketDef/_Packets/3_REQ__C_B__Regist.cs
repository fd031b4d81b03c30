/*
 * Carries a player registration request made only of two 128-character strings, a player id and a
 * nickname, written and read in that order.
 */
using UnityEngine;

public class AnyPacket_REQ__C_B__Regist : AnyBasePacket
{
    public string		m_playerID		= string.Empty;
    public string		m_playerNickName= string.Empty;

    public AnyPacket_REQ__C_B__Regist()
    {
    }

    protected override void InitPacket()
    {
        m_cmd = (int)CMD.REQ__C_B__Regist;
        // Both strings are fixed at 128 characters, so the body is 256 characters no matter how
        // long the values are.
        m_bufferLength = SIZE_Header + (SIZE_Char * 128) + (SIZE_Char * 128);
    }

    //****** parse packet (RecieveData -> Packet) ********
    public override void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);
        m_playerID = Parse_String(packetStruct, 128);
        m_playerNickName = Parse_String(packetStruct, 128);
    }

    //****** parse packet (Packet -> SendData) ********
    public override byte[] GetBytes()
    {
        GetBytes_Header();
        Pack_String(m_playerID, 128);
        Pack_String(m_playerNickName, 128);
        return m_buffer;
    }
}
