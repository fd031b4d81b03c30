/*
 * Per-player data change. The client request sends one player's target RID, score, character code,
 * level and 64-char nickname. The broadcast sends the same kind of data, plus an in-game user
 * number, for four players at once. Both packets parse fields in the same sequence they pack them,
 * so adding a field means editing the InitPacket length, SetPacketStruct and GetBytes together.
 */
using UnityEngine;
public class AnyPacket_REQ__C_D__GamePlayerDataChange : AnyBasePacket
{
    public int m_targetRID;			// 정보를 바꾸고자 하는 플레이어의 ID
    public int m_score;				// 변경된 스코어
    public int m_characterCode;		// 변경된 캐릭터 유형
	/// <summary>
	/// Defaults to 1, so a request built without setting the level still packs level 1.
	/// </summary>
	public int m_level = 1;
    public string m_nickName;		// 닉네임

    public AnyPacket_REQ__C_D__GamePlayerDataChange()
    {
        m_nickName = string.Empty;
    }

    override protected void InitPacket()
    {
        m_cmd = (int)CmdDef.C_REQ__GAME_PLAYER_DATA;
        // Four Int32 slots for RID, score, character code and level, then 64 Char slots for the
        // nickname.
        m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32 + SIZE_Int32 + SIZE_Int32 + (SIZE_Char * 64);
    }

    override public void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);
        m_targetRID = Parse_Int32(packetStruct);
        m_score = Parse_Int32(packetStruct);
        m_characterCode = Parse_Int32(packetStruct);
		m_level = Parse_Int32( packetStruct );
        m_nickName = Parse_String(packetStruct, 64);
    }

    override public byte[] GetBytes()
    {
        GetBytes_Header();
        Pack_Int32(m_targetRID);
        Pack_Int32(m_score);
        Pack_Int32(m_characterCode);
		Pack_Int32( m_level );
        Pack_String(m_nickName, 64);
        return m_buffer;
    }
}


public class AnyPacket_BRC__D_C__GamePlayerDataChange : AnyBasePacket
{
    public int[] m_targetUID = new int[4];			// 정보를 바꾸고자 하는 플레이어의 ID
    public int[] m_score = new int[4];				// 변경된 스코어
    public int[] m_characterCode = new int[4];		// 변경된 캐릭터 코드
    public int[] m_level = new int[4];				// 변경된 캐릭터 레벨
    public int[] m_userNumber = new int[4];			// 게임 내 활동 번호
    public string[] m_nickName = new string[4];		// 닉네임

	public AnyPacket_BRC__D_C__GamePlayerDataChange()
	{
		for( int i = 0; i < 4; ++i )
		{	m_nickName[i] = string.Empty;	}
	}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_BRC__GAME_PLAYER_DATA;
		// The lengths are grouped by field while the loops interleave per player, but the sum is
		// the same either way: 5 × 4 = 20 Int32 slots plus 64 × 4 = 256 Char slots.
		m_bufferLength = SIZE_Header + (SIZE_Int32 * 4) + (SIZE_Int32 * 4) + (SIZE_Int32 * 4) + (SIZE_Int32 * 4) + (SIZE_Int32 * 4) + (SIZE_Char * 64 * 4);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
        base.SetPacketStruct(packetStruct);

		// Reads four consecutive player records, each made of UID, score, character, level, user
		// number and nickname.
		for( int i = 0; i < 4; ++i )
		{
			m_targetUID[i] = Parse_Int32( packetStruct );
			m_score[i] = Parse_Int32( packetStruct );
			m_characterCode[i] = Parse_Int32( packetStruct );
			m_level[i] = Parse_Int32( packetStruct );
			m_userNumber[i] = Parse_Int32( packetStruct );
			m_nickName[i] = Parse_String( packetStruct, 64 );
		}
	}

    override public byte[] GetBytes()
	{
		GetBytes_Header();
		for( int i = 0; i < 4; ++i )
		{
			Pack_Int32( m_targetUID[i] );
			Pack_Int32( m_score[i] );
			Pack_Int32( m_characterCode[i] );
			Pack_Int32( m_level[i] );
			Pack_Int32( m_userNumber[i] );
			Pack_String( m_nickName[i], 64 );
		}
		return m_buffer;
	}
}
