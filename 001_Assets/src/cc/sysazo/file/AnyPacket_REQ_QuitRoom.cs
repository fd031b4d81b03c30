/// <summary>
/// Request and answer for leaving a room, each with a single Int32 body after the header. The two
/// share one layout and differ only in the command id set in InitPacket, which is what lets a
/// receiver tell them apart.
/// </summary>
public class AnyPacket_REQ__C_D__QuitRoom : AnyBasePacket
{
	public int m_RID;	// 떠나고자 하는 룸의 RID

	public AnyPacket_REQ__C_D__QuitRoom()
	{}

	override protected void InitPacket()
	{
        m_cmd = (int)CmdDef.C_REQ__QUIT_ROOM;
		m_bufferLength = SIZE_Header + SIZE_Int32;
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
		base.SetPacketStruct( packetStruct );
		m_RID = Parse_Int32( packetStruct );
    }

	override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_RID );		

		return m_buffer;
	}
}


public class AnyPacket_ANS__C_D__QuitRoom : AnyBasePacket
{
	public int m_resultCode;	// 룸 떠나기의 결과

	public AnyPacket_ANS__C_D__QuitRoom()
	{}

	override protected void InitPacket()
	{
        m_cmd = (int)CmdDef.C_ANS__QUIT_ROOM;
		m_bufferLength = SIZE_Header + SIZE_Int32;
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
		base.SetPacketStruct( packetStruct );
		// The result code is stored raw; nothing here interprets its value.
		m_resultCode = Parse_Int32( packetStruct );
    }

	override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_resultCode );		

		return m_buffer;
	}
}
