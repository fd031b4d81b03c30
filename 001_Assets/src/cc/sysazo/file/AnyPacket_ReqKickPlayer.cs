/// <summary>
/// Kick packets: the request names the UID to kick, and the second packet carries a single result
/// code about the kick. Both are a header plus one Int32 and differ only in command id.
/// </summary>
public class AnyPacket_REQ__C_D__KickPlayer : AnyBasePacket
{
	public int m_targetUID;	// 강퇴하고자 하는 유저의 UID

	public AnyPacket_REQ__C_D__KickPlayer()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_REQ__KICK_PLAYER;
		m_bufferLength = SIZE_Header + SIZE_Int32;
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
		base.SetPacketStruct( packetStruct );
		m_targetUID = Parse_Int32( packetStruct );
    }

	override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_targetUID );		
		return m_buffer;
	}
}

public class AnyPacket_REQ__D_C__KickedByHost : AnyBasePacket
{
	public int m_resultCode;	// 강퇴당했다는 사실의 응답

	public AnyPacket_REQ__D_C__KickedByHost()
{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_RES__KICKED_BY_HOST;
		m_bufferLength = SIZE_Header + SIZE_Int32;
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
		base.SetPacketStruct( packetStruct );
		// Only the raw result code is stored; nothing here decides what its values mean.
		m_resultCode = Parse_Int32( packetStruct );
    }

	override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_resultCode );
		return m_buffer;
	}
}
