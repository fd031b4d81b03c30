/// <summary>
/// Notice message request and broadcast sharing one layout: an Int32 notice level, a 64-char sender
/// ID and a 256-char message, parsed and packed in that order. Only the command id set in
/// InitPacket tells the two apart.
/// </summary>
public class AnyPacket_REQ__C_B__NoticeMessage : AnyBasePacket
{
    public int m_noticeLevel;
	/// <summary>
	/// Initialised to string.Empty so a fresh packet packs an empty string instead of null.
	/// </summary>
	public string m_senderRealID = string.Empty;
    public string m_msg = string.Empty;

	public AnyPacket_REQ__C_B__NoticeMessage()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_REQ__NOTICE_MESSAGE;
		// Header plus one Int32 plus 64 + 256 = 320 Char slots.
		m_bufferLength = SIZE_Header + SIZE_Int32 + (SIZE_Char * 64) + (SIZE_Char * 256);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
	{
        base.SetPacketStruct(packetStruct);
        m_noticeLevel = Parse_Int32(packetStruct);
		m_senderRealID = Parse_String( packetStruct, 64 );
        // The message is the widest field, at 256 Char slots, and is read last.
        m_msg = Parse_String( packetStruct, 256 );
	}

    override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_noticeLevel );
		Pack_String( m_senderRealID, 64 );
		Pack_String( m_msg, 256 );
		return m_buffer;
	}
}

public class AnyPacket_BRC__B_C__NoticeMessage : AnyBasePacket
{
    public int m_noticeLevel;
	public string m_senderRealID = string.Empty;
    public string m_msg = string.Empty;

	public AnyPacket_BRC__B_C__NoticeMessage()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_BRC__NOTICE_MESSAGE;
		m_bufferLength = SIZE_Header + SIZE_Int32 + (SIZE_Char * 64) + (SIZE_Char * 256);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
	{
        base.SetPacketStruct(packetStruct);
		m_noticeLevel = Parse_Int32( packetStruct );
		m_senderRealID = Parse_String( packetStruct, 64 );
		m_msg = Parse_String( packetStruct, 256 );
	}

    override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_noticeLevel );
		Pack_String( m_senderRealID, 64 );
		Pack_String( m_msg, 256 );
		return m_buffer;
	}
}
