/// <summary>
/// Lobby ready handshake. The client sends its current sync code and room ID. The broadcast answers
/// with a sync result, the current and next state, four UID and ready pairs, a room difficulty and
/// a 32-char map ID.
/// </summary>
public class AnyPacket_REQ__C_D__ReadyInLobby : AnyBasePacket
{
	public int m_synCode;		// 현재의 syn code
	public int m_RID;			// 소속된 룸의 ID (즉, 플레이중인 유저의 session ID)


	public AnyPacket_REQ__C_D__ReadyInLobby()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_REQ__EXIT_WAIT_ROOM;
		m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32;
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
        base.SetPacketStruct(packetStruct);
        m_synCode = Parse_Int32( packetStruct );
		m_RID = Parse_Int32( packetStruct );
	}

    override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_synCode );
		Pack_Int32( m_RID );	
		return m_buffer;
	}
}

public class AnyPacket_BRC__D_C__AllPlayerReadyInLobby : AnyBasePacket
{
	public int m_resultSync;				// 동기화를 위한 결과 부호
	public int m_currentState;				// 현재 상태
	public int m_nextState;					// 바꾸고자 하는 상태
	public int[] m_UID = new int[4];		// UID 목록
	public int[] m_bReady = new int[4];	// 레디 여부 
	public int m_diff;					// Room level
	public string m_MID = string.Empty;		// MID 정보


	public AnyPacket_BRC__D_C__AllPlayerReadyInLobby()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_BRC__ENTER_GAME;
		// Three Int32 fields, eight for the UID and ready pairs, and one for the difficulty make
		// 12 Int32 slots, followed by 32 Char slots for the MID.
		m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32 + SIZE_Int32 + (SIZE_Int32 * 4) + (SIZE_Int32 * 4) + SIZE_Int32 + (SIZE_Char * 32);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
	{
        base.SetPacketStruct(packetStruct);
		m_resultSync = Parse_Int32( packetStruct );
		m_currentState = Parse_Int32( packetStruct );
		m_nextState = Parse_Int32( packetStruct );

		// UID and ready flag are interleaved per player, so the buffer holds UID0, ready0, UID1,
		// ready1 and so on.
		for (int i = 0; i < 4; ++i)
		{
			m_UID[i] = Parse_Int32( packetStruct );
			m_bReady[i] = Parse_Int32( packetStruct );
		}


		// Difficulty and MID follow the player loop, so their position depends on all four pairs
		// being read first.
		m_diff = Parse_Int32( packetStruct );
		m_MID = Parse_String( packetStruct, 32 );
	}

	override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_resultSync );
		Pack_Int32( m_currentState );
		Pack_Int32( m_nextState );

		for (int i = 0; i < 4; ++i)
		{
			Pack_Int32( m_UID[i] );
			Pack_Int32( m_bReady[i] );
		}

		Pack_Int32( m_diff );
		Pack_String( m_MID, 32 );
		return m_buffer;
	}
}
