// rsqPacket: the base of every rsqPacket_send_* / rsqPacket_recv_* web packet (also used as midetorPacket).
// It holds no public field: rsqNetworkManager maps only the packet's own public fields to and from JSON.
public class rsqPacket
{
	public rsqPacket(){}
}
