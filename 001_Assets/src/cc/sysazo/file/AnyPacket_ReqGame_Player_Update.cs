/// <summary>
/// Score updates: the client request sends a target RID and a new score, and the broadcast sends
/// four UID and score pairs. Each SetPacketStruct consumes fields in the order its GetBytes writes
/// them.
/// </summary>
public class AnyPacket_REQ__C_D__GamePlayerScoreUpdate : AnyBasePacket
{
	public int m_targetRID;			// 정보를 바꾸고자 하는 플레이어의 ID
	public int m_score;				// 변경된 스코어
	

	public AnyPacket_REQ__C_D__GamePlayerScoreUpdate()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_REQ__SCORE_UPDATE;
		m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32;
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
        base.SetPacketStruct(packetStruct);
		m_targetRID = Parse_Int32( packetStruct );
		m_score = Parse_Int32( packetStruct );
	}

    override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_targetRID );
		Pack_Int32( m_score );	
		return m_buffer;
	}
}

public class AnyPacket_BRC__D_C__GamePlayerScoreUpdate : AnyBasePacket
{
	public int[] m_targetUID = new int[4];				// 정보를 바꾸고자 하는 플레이어의 ID
	public int[] m_score = new int[4];					// 변경된 스코어

	public AnyPacket_BRC__D_C__GamePlayerScoreUpdate()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_BRC__SCORE_UPDATE;
		// Four UIDs and four scores make 8 Int32 slots after the header.
		m_bufferLength = SIZE_Header + (SIZE_Int32 * 4) + (SIZE_Int32 * 4);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
	{
        base.SetPacketStruct(packetStruct);

		// Pairs are interleaved on the wire as UID then score for player 0, then for player 1, and
		// so on, rather than as two separate blocks of four.
		for( int i = 0; i < 4; ++i )
		{
			m_targetUID[i] = Parse_Int32( packetStruct );
			m_score[i] = Parse_Int32( packetStruct );
		}
	}

    override public byte[] GetBytes()
	{
		GetBytes_Header();
		for( int i = 0; i < 4; ++i )
		{
			Pack_Int32( m_targetUID[i] );
			Pack_Int32( m_score[i] );
		}	

		return m_buffer;
	}
}
