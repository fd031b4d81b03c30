/// <summary>
/// Room join in four packets. A C_B request carries a target RID and a UID, and a B_D request
/// carries the same two IDs in the opposite order. A B_D answer returns the result, the UID, DID
/// and RID, the TCP and UDP ports, the four UIDs already in the room and a 32-char IP. A C_B
/// broadcast carries the result, IDs, ports and IP. Each packet parses in the same sequence it
/// packs, and the InitPacket length must match that sequence.
/// </summary>
public class AnyPacket_REQ__C_B__JoinRoom : AnyBasePacket
{
    public int m_targetRID;		// 들어가고자 하는 roomID
    public int m_UID;			// 들어가고자 하는 캐릭터의 고유 번호

    public AnyPacket_REQ__C_B__JoinRoom() { }

    override protected void InitPacket()
    {
        m_cmd = (int)CmdDef.C_REQ__JOIN_ROOM;
        m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32;
    }

    override public void SetPacketStruct(AnyPacketStruct packetStruct)
    {
        base.SetPacketStruct(packetStruct);
        m_targetRID = Parse_Int32(packetStruct);
        m_UID = Parse_Int32(packetStruct);
    }

    override public byte[] GetBytes()
    {
        GetBytes_Header();
        Pack_Int32(m_targetRID);
        Pack_Int32(m_UID);

        return m_buffer;
    }
};

public class AnyPacket_REQ__B_D__JoinRoom : AnyBasePacket
{
	public int m_UID;	// 들어가고자 하는 캐릭터의 고유 번호
	public int m_RID;	// 들어가고자 하는 roomID

	public AnyPacket_REQ__B_D__JoinRoom()
	{}

	override protected void InitPacket()
	{
        m_cmd = (int)CmdDef.B_REQ__JOIN_ROOM;
        m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32;
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
        base.SetPacketStruct(packetStruct);
		// Unlike the C_B request, UID is read before RID here; swapping the two in only one of
		// SetPacketStruct and GetBytes would mix up the IDs.
		m_UID = Parse_Int32( packetStruct );
        m_RID = Parse_Int32( packetStruct );
    }

	override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_UID );
		Pack_Int32( m_RID );

		return m_buffer;
	}
}

public class AnyPacket_ANS__B_D__JoinRoom : AnyBasePacket
{
	public int m_resultCode;					// 액션 쿼리의 성공/실패
	public int m_UID;                       	// 확인된 캐릭터의 UID
	public int m_DID;
	public int m_RID;							// 확인된 롬 ID
	public short m_port_TCP;					// 접속해야 될 룸 서버의 TCP 포트
	public short m_port_UDP;					// 접속해야 될 룸 서버의 UDP 포트
	/// <summary>
	/// Exactly four entries, read and written one by one at indices 0 to 3.
	/// </summary>
	public int[] m_UID_Entered = new int[4];	// 확인되 룸 내에 존재하는 UID 목록들
	public string m_IP = string.Empty;			// 접속해야 될 룸 서버의 IP

	public AnyPacket_ANS__B_D__JoinRoom()
	{}

	override protected void InitPacket()
	{
        m_cmd = (int)CmdDef.B_ANS__JOIN_ROOM;
		// Four Int32 values (result, UID, DID, RID), two Int16 ports, four Int32 UIDs and 32 Char
		// slots for the IP: eight Int32, two Int16 and 32 Char slots after the header.
		m_bufferLength = SIZE_Header + SIZE_Int32 + SIZE_Int32 + SIZE_Int32 + SIZE_Int32 + SIZE_Int16 + SIZE_Int16 + (SIZE_Int32 * 4) + (SIZE_Char * 32);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
	{
		base.SetPacketStruct( packetStruct );
		m_resultCode = Parse_Int32( packetStruct );
		m_UID = Parse_Int32( packetStruct );
		m_DID = Parse_Int32( packetStruct );
		m_RID = Parse_Int32( packetStruct );
		// Ports travel as signed Int16, so a port above 32767, such as 40000, reads back as -25536
		// and needs an unsigned cast to recover its value.
		m_port_TCP = Parse_Int16( packetStruct );
		m_port_UDP = Parse_Int16( packetStruct);
		m_UID_Entered[0] = Parse_Int32( packetStruct );
		m_UID_Entered[1] = Parse_Int32( packetStruct );
		m_UID_Entered[2] = Parse_Int32( packetStruct );
		m_UID_Entered[3] = Parse_Int32( packetStruct );
		m_IP = Parse_String( packetStruct, 32 );
	}

	override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_resultCode );
		Pack_Int32( m_UID );
		Pack_Int32( m_DID );
		Pack_Int32( m_RID );
		Pack_Int16( m_port_TCP );
		Pack_Int16( m_port_UDP );
		Pack_Int32( m_UID_Entered[0] );
		Pack_Int32( m_UID_Entered[1] );
		Pack_Int32( m_UID_Entered[2] );
		Pack_Int32( m_UID_Entered[3] );
		Pack_String( m_IP, 32 );
		return m_buffer;
	}
}

public class AnyPacket_BRC__C_B__JoinRoom : AnyBasePacket
{
	public int m_resultCode;				// 롬 들어가기 시도의 성공/실패
	public int m_enteredUID;                // 확인된 캐릭터의 UID
	public int m_RID;                       // 확인된 롬 ID
	public int m_DID;
	public short m_dedi_Port_TCP;			// 접속해야 될 룸 서버의 TCP 포트
	public short m_dedi_Port_UDP;			// 접속해야 될 룸 서버의 UDP 포트
	public string m_dedi_IP = string.Empty;	// 접속해야 될 룸 서버의 IP

	public AnyPacket_BRC__C_B__JoinRoom()
	{}

	override protected void InitPacket()
	{
		m_cmd = (int)CmdDef.C_BRC__JOIN_ROOM;
		// SIZE_Int32 * 4 covers the result, entered UID, RID and DID, and SIZE_Int16 * 2 covers
		// the two ports.
		m_bufferLength = SIZE_Header + (SIZE_Int32 * 4) + (SIZE_Int16 * 2) + (SIZE_Char * 32);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
	{
		base.SetPacketStruct( packetStruct );
		m_resultCode = Parse_Int32( packetStruct );
		m_enteredUID = Parse_Int32( packetStruct );
		m_RID = Parse_Int32( packetStruct );
		m_DID = Parse_Int32( packetStruct );
		m_dedi_Port_TCP = Parse_Int16( packetStruct );
		m_dedi_Port_UDP = Parse_Int16( packetStruct );
		// This broadcast carries no list of room members, unlike the B_D answer.
		m_dedi_IP = Parse_String( packetStruct, 32 );
	}

	override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_resultCode );
		Pack_Int32( m_enteredUID );
		Pack_Int32( m_RID );
		Pack_Int32( m_DID );
		Pack_Int16( m_dedi_Port_TCP );
		Pack_Int16( m_dedi_Port_UDP );
		Pack_String( m_dedi_IP, 32 );

		return m_buffer;
	}
}
