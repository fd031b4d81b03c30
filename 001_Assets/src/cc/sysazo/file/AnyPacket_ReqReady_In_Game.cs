/// <summary>
/// In-game ready handshake: the client sends its room ID as a ready request, and the start-game
/// packet returns a sync result code plus four one-byte ready flags.
/// </summary>
public class AnyPacket_REQ__C_D__ReadyInGame : AnyBasePacket
{
	public int m_RID;		// 소속된 룸의 ID (즉, 플레이중인 유저의 session ID)
	

	public AnyPacket_REQ__C_D__ReadyInGame()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_REQ__READY_GAME;
		m_bufferLength = SIZE_Header + SIZE_Int32;
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
        base.SetPacketStruct(packetStruct);
		m_RID = Parse_Int32( packetStruct );
	}

    override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_RID );	
		return m_buffer;
	}
}

public class AnyPacket_BRC__D_C__StartGame : AnyBasePacket
{
	public int m_resultSync;		// 모두 준비됐는지 확인하는 동기화 부호
	/// <summary>
	/// Ready flags are single bytes here, while the lobby and end-of-game packets use one Int32 per
	/// flag, so these layouts cannot be swapped.
	/// </summary>
	public byte[] m_bReady = new byte[4];	// 레디 여부 


	public AnyPacket_BRC__D_C__StartGame()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_FORCE__START_GAME;
		// One Int32 and four Byte slots, matching the four Pack_Byte calls.
		m_bufferLength = SIZE_Header + SIZE_Int32 + (SIZE_Byte * 4);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
	{
        base.SetPacketStruct(packetStruct);
		m_resultSync = Parse_Int32( packetStruct );

		m_bReady[0] = Parse_Byte( packetStruct );
		m_bReady[1] = Parse_Byte( packetStruct );
		m_bReady[2] = Parse_Byte( packetStruct );
		m_bReady[3] = Parse_Byte( packetStruct );
	}

	override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_resultSync );

		Pack_Byte( m_bReady[0] );
		Pack_Byte( m_bReady[1] );
		Pack_Byte( m_bReady[2] );
		Pack_Byte( m_bReady[3] );
		return m_buffer;
	}
}
