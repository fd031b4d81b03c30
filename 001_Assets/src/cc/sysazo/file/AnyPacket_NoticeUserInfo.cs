/// <summary>
/// Broadcasts the total number of connected users as a single Int32: InitPacket sizes the buffer to
/// the header plus one Int32, SetPacketStruct reads it after the base header, and GetBytes writes
/// it back.
/// </summary>
public class AnyPacket_BRC__B_C__NoticeConnectedUser : AnyBasePacket
{
	public int m_connectedUser;	// 노티스하고자 하는 접속 총 유저 수

	public AnyPacket_BRC__B_C__NoticeConnectedUser()
	{}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_BRC__NOTICE_CONNECTED_USER;
		m_bufferLength = SIZE_Header + SIZE_Int32;
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
		base.SetPacketStruct( packetStruct );
		m_connectedUser = Parse_Int32( packetStruct );
    }

	override public byte[] GetBytes()
	{
		GetBytes_Header();		
		Pack_Int32( m_connectedUser );
		return m_buffer;
	}
}
