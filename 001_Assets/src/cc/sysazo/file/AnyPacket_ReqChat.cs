/*
 * Chat request with a room ID and a 64-char message, and a broadcast carrying only the 64-char
 * message. Each packet parses in the same order it packs, and each constructor sets m_chat to
 * string.Empty so a new packet never packs a null string.
 */
using UnityEngine;
public class AnyPacket_REQ__C_D__Chat : AnyBasePacket
{
	public int m_RID;			// Room ID
	public string m_chat;		// 채팅 내용

    public AnyPacket_REQ__C_D__Chat() 
    {
		m_chat = string.Empty;
    }

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_REQ__CHAT;
		m_bufferLength = SIZE_Header + SIZE_Int32 + (SIZE_Char * 64);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
        base.SetPacketStruct(packetStruct);
		m_RID = Parse_Int32( packetStruct );
		m_chat = Parse_String( packetStruct, 64 );
	}

    override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_Int32( m_RID );
		Pack_String( m_chat, 64 );
		return m_buffer;
	}
}

public class AnyPacket_BRC__D_C__Chat : AnyBasePacket
{
	public string m_chat;		// 채팅 내용

    public AnyPacket_BRC__D_C__Chat()
    {
		m_chat = string.Empty;
	}

	override protected void InitPacket()
	{
    	m_cmd = (int)CmdDef.C_BRC__CHAT;
		// There is no RID here: the body is only the 64 Char chat slot.
		m_bufferLength = SIZE_Header + (SIZE_Char * 64);
	}

    override public void SetPacketStruct( AnyPacketStruct packetStruct )
    {
        base.SetPacketStruct(packetStruct);
		m_chat = Parse_String( packetStruct, 64 );
	}

    override public byte[] GetBytes()
	{
		GetBytes_Header();
		Pack_String( m_chat, 64 );
		return m_buffer;
	}
}
