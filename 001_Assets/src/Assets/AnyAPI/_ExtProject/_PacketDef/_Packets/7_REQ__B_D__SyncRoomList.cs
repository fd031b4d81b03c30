/*
 * Carries a single room id, m_RID, after the header; GetBytes and SetPacketStruct each handle it
 * in one step.
 */
using UnityEngine;

public class AnyPacket_REQ__B_D__SyncRoomList : AnyBasePacket
{
    public int m_RID = 0;

    public AnyPacket_REQ__B_D__SyncRoomList()
    {
    }

    protected override void InitPacket()
    {
        m_cmd = (int)CMD.REQ__B_D__SyncRoomList;
        m_bufferLength = SIZE_Header + SIZE_Int32;
    }

    //****** parse packet (RecieveData -> Packet) ********
    public override void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);
        m_RID = Parse_Int32(packetStruct);
    }

    //****** parse packet (Packet -> SendData) ********
    public override byte[] GetBytes()
    {
        GetBytes_Header();
        Pack_Int32(m_RID);
        return m_buffer;
    }
}
