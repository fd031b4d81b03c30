/*
 * Checks that a send packet serializes its fields into JSON under their key names, and that a
 * receive packet is filled back from JSON text.
 */
using Xunit;

public class PacketTests
{
    [Fact]
    public void PacketsKeepTheirFieldsThroughJson()
    {
        midetorJSON json = new midetorJSON();
        // The first argument shows up as MDID, the second as score and the last as user_level in
        // the asserts below.
        rsqPacket_send_SINGLE_RESULT sent = new rsqPacket_send_SINGLE_RESULT("M007", 912345, 10, 20, 30, 97, 3);

        string text = json.MappingToJson(sent);
        // The input's extra key matches no checked field; the mapping must still fill point and
        // cubic.
        rsqPacket_recv_GET_USER_POINT points = json.MappingToObject<rsqPacket_recv_GET_USER_POINT>("{\"point\":1500,\"cubic\":7,\"extra\":1}");

        Assert.Contains("\"MDID\":\"M007\"", text);
        Assert.Contains("\"score\":912345", text);
        Assert.Contains("\"user_level\":3", text);
        Assert.Equal(1500, points.point);
        Assert.Equal(7, points.cubic);
    }
}
