/// <summary>
/// End-of-game packets. The client request reports its own RID, last score, and an Int16 rank and
/// combo rate. The broadcast returns a sync result code followed by four player records, each
/// holding a ready flag, UID, score, rank and combo rate. Rank and combo rate travel as Int16, so
/// only values within the short range fit these fields.
/// </summary>
public class AnyPacket_REQ__C_D__GamePlayerEnd : AnyBasePacket
{
	public int m_RID;						// 내 롬 ID
	public int m_lastScore;					// 나의 라스트 스코어
	public short m_rank;					// 나의 라스트 랭크
	public short m_comboRate;				// 나의 최고 콤보 비율

	public AnyPacket_REQ__C_D__GamePlayerEnd()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_RES__GAME_PLAYER_END;
		// Two Int32 and two Int16 slots, matching the order RID, score, rank, combo rate.
		m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32 + SIZE_Int16 + SIZE_Int16;
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
        base.SetPacketStruct(packetStruct);
		m_RID = Parse_Int32( packetStruct );
		m_lastScore = Parse_Int32( packetStruct );
		m_rank = Parse_Int16( packetStruct );
		m_comboRate = Parse_Int16( packetStruct );
	}

    override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_RID );
		Pack_Int32( m_lastScore );
		Pack_Int16( m_rank );
		Pack_Int16( m_comboRate );
		return m_buffer;
	}
}

public class AnyPacket_BRC__D_C__GameAllPlayerEnd : AnyBasePacket
{
	public int m_resultSync;				// 동기화 결과 코드
	public int[] m_bReady = new int[4];		// 레디 여부
	public int[] m_targetUID = new int[4];						// 정보를 바꾸고자 하는 플레이어의 UID
	public int[] m_lastScore = new int[4];						// 플레이어의 라스트 스코어
	public short[] m_lastRank = new short[4];						// 플레이어의 라스트 랭크
	public short[] m_lastComboRate = new short[4];					// 플레이어의 콤보 비율

	public AnyPacket_BRC__D_C__GameAllPlayerEnd()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_BRC__GAME_ALL_PLAYER_END;
		// One sync Int32, then per player three Int32 and two Int16 values: 1 + 12 = 13 Int32
		// slots and 8 Int16 slots in total, although the expression groups them by field.
		m_bufferLength = SIZE_Header + SIZE_Int32 + (SIZE_Int32 * 4) + (SIZE_Int32 * 4) + (SIZE_Int32 * 4) + (SIZE_Int16 * 4) + (SIZE_Int16 * 4);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
	{
        base.SetPacketStruct(packetStruct);
		m_resultSync = Parse_Int32( packetStruct );
		
		// The sync code is read once before the loop, and each pass then consumes one whole player
		// record.
		for( int i = 0; i  < 4; ++i )
		{
			m_bReady[i] = Parse_Int32( packetStruct );
			m_targetUID[i] = Parse_Int32( packetStruct );
			m_lastScore[i] = Parse_Int32( packetStruct );
			m_lastRank[i] = Parse_Int16( packetStruct );
			m_lastComboRate[i] = Parse_Int16( packetStruct );
        }
	}


    override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_resultSync );

		for( int i = 0; i  < 4; ++i )
		{
			Pack_Int32( m_bReady[i] );
			Pack_Int32( m_targetUID[i] );
			Pack_Int32( m_lastScore[i] );
			Pack_Int16( m_lastRank[i] );
			Pack_Int16( m_lastComboRate[i] );
		}

		return m_buffer;
	}
}
