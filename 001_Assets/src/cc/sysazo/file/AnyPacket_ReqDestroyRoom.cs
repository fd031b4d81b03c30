/// <summary>
/// Request and answer for removing a room, each carrying one Int32 room ID after the header. The
/// two layouts are identical, so only the command id from InitPacket separates them, and each
/// parses exactly the single Int32 that its GetBytes packs.
/// </summary>
public class AnyPacket_REQ__D_B__RemoveRoom : AnyBasePacket
{
	public int m_RID_Removed;	// 삭제할 룸의 ID
	
	public AnyPacket_REQ__D_B__RemoveRoom()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.D_REQ__REMOVE_ROOM;
		m_bufferLength = SIZE_Header + SIZE_Int32;
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
	{
        base.SetPacketStruct(packetStruct);
        m_RID_Removed = Parse_Int32( packetStruct );
	}

    override public byte[] GetBytes()
	{
        GetBytes_Header();
        Pack_Int32(m_RID_Removed);
        return m_buffer;
	}
}

public class AnyPacket_ANS__D_B__RemoveRoom : AnyBasePacket
{
	public int m_RID_Removed;	// 삭제된 룸의 ID
	
	public AnyPacket_ANS__D_B__RemoveRoom()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.D_ANS__REMOVE_ROOM;
		m_bufferLength = SIZE_Header + SIZE_Int32;
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
	{
        base.SetPacketStruct(packetStruct);
        // Reads back the removed room's ID; the value is stored as-is and is not compared against
        // any request.
        m_RID_Removed = Parse_Int32( packetStruct );
	}

    override public byte[] GetBytes()
	{
        GetBytes_Header();
        Pack_Int32(m_RID_Removed);
        return m_buffer;
	}
}
