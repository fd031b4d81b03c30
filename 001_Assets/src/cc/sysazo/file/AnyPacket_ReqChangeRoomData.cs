/// <summary>
/// Three packets for changing a room's difficulty and map. The client request and the broadcast
/// carry RID, next Diff and a 32-char MID in the same order, and differ only in command id. The D_B
/// request carries a fuller snapshot: RID, Diff, status, four UIDs and the MID. In each packet,
/// SetPacketStruct parses fields in exactly the order GetBytes packs them, and the m_bufferLength
/// set in InitPacket must equal the sum of those fields' sizes.
/// </summary>
public class AnyPacket_REQ__C_D__ChangeRoomData : AnyBasePacket
{
	public int m_RID;					// 속성을 바꾸고자 하는 룸 ID
	public int m_nextDiff;
	public string m_nextMID = string.Empty;	// 바꾸고자 하는 목표 맵

	public AnyPacket_REQ__C_D__ChangeRoomData()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_REQ__CHANGE_ROOM_ATTRIBUTE;
		// Header plus two Int32 slots plus 32 Char slots, matching the two Pack_Int32 calls and
		// the 32-wide Pack_String below.
		m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32 + (SIZE_Char * 32);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
        base.SetPacketStruct(packetStruct);
		m_RID = Parse_Int32( packetStruct );
		m_nextDiff = Parse_Int32( packetStruct );
		m_nextMID = Parse_String( packetStruct, 32 );
	}

    override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_RID );
		Pack_Int32( m_nextDiff );
		Pack_String( m_nextMID, 32 );
		return m_buffer;
	}
}


public class AnyPacket_REQ__D_B__ChangeRoomData : AnyBasePacket
{
	public int m_RID;				// 룸 ID
	public int m_Diff;				// 게임 내 로직 타입 ID
	public int m_roomStatus;		// 룸의 현재 상태	
	/// <summary>
	/// Always four slots, because SetPacketStruct and GetBytes index 0 to 3 directly; a shorter
	/// array assigned by a caller throws IndexOutOfRangeException.
	/// </summary>
	public int[] m_UID = new int[4]; // UID 목록
	public string m_MID = string.Empty;	// 맵 ID

	public AnyPacket_REQ__D_B__ChangeRoomData()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.D_REQ__CHANGE_ROOM_ATTRIBUTE;
		// Three Int32 fields plus four UID Int32s give seven Int32 slots before the 32 Char slots
		// of the MID.
		m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32 + SIZE_Int32 + (SIZE_Int32 * 4) + (SIZE_Char * 32);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
	{
        base.SetPacketStruct(packetStruct);
		m_RID = Parse_Int32( packetStruct );
		m_Diff = Parse_Int32( packetStruct );
		m_roomStatus = Parse_Int32( packetStruct );
		m_UID[0] = Parse_Int32( packetStruct );
		m_UID[1] = Parse_Int32( packetStruct );
		m_UID[2] = Parse_Int32( packetStruct );
		m_UID[3] = Parse_Int32( packetStruct );
		m_MID = Parse_String( packetStruct, 32 );
	}

	override public byte[] GetBytes()
	{
    	GetBytes_Header();
		Pack_Int32(m_RID);
		Pack_Int32(m_Diff);
		Pack_Int32(m_roomStatus);
		Pack_Int32(m_UID[0]);
		Pack_Int32(m_UID[1]);
		Pack_Int32(m_UID[2]);
		Pack_Int32(m_UID[3]);
		Pack_String(m_MID, 32);
		return m_buffer;
	}
}

public class AnyPacket_BRC__D_C__ChangeRoomData : AnyBasePacket
{
	public int m_RID;					// 속성을 바꾸고자 하는 룸 ID
	public int m_nextDiff;
	public string m_nextMID = string.Empty;	// 바꾸고자 하는 목표 맵

	public AnyPacket_BRC__D_C__ChangeRoomData()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_BRC__CHANGE_ROOM_ATTRIBUTE;
		m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32 + (SIZE_Char * 32);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
        base.SetPacketStruct(packetStruct);
		m_RID = Parse_Int32( packetStruct );
		m_nextDiff = Parse_Int32( packetStruct );
		m_nextMID = Parse_String( packetStruct, 32 );
	}

    override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_RID );
		Pack_Int32( m_nextDiff );
		Pack_String( m_nextMID, 32 );
		return m_buffer;
	}
}
