/// <summary>
/// Two header-only survive packets, one for each command id. Their bodies are empty, so the buffer
/// length is just SIZE_Header and GetBytes returns after writing the header.
/// </summary>
public class AnyPacket_REQ__C_B__Survive : AnyBasePacket
{
	public AnyPacket_REQ__C_B__Survive()
	{}

	override protected void InitPacket()
	{
		m_cmd = (int)CmdDef.C_REQ__SURVIVE;
		m_bufferLength = SIZE_Header;
	}


	/// <summary>
	/// Only delegates to the base, because there is no body to parse.
	/// </summary>
	override public void SetPacketStruct(AnyPacketStruct packetStruct)
	{
		base.SetPacketStruct(packetStruct);
	}

	override public byte[] GetBytes()
	{
		GetBytes_Header();
		return m_buffer;
	}
}

public class AnyPacket_REQ__C_D__Survive : AnyBasePacket
{
	public AnyPacket_REQ__C_D__Survive()
	{}

	override protected void InitPacket()
	{
		m_cmd = (int)CmdDef.C_REQ__GAME_SURVIVE;
		m_bufferLength = SIZE_Header;
	}


	override public void SetPacketStruct(AnyPacketStruct packetStruct)
	{
		base.SetPacketStruct(packetStruct);
	}

	override public byte[] GetBytes()
	{
		GetBytes_Header();
		return m_buffer;
	}
}
