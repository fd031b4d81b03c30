/// <summary>
/// Holds one web request: either a POST carrying a send packet, or a GET download saved to a named
/// file. Both kinds carry the receive callback.
/// </summary>
public class midetorNetUnit
{
	public NETWORK_PACKET_TYPE		m_packetType;
	public string					m_url = string.Empty;

	// POST 방식
	public midetorPacket				m_sendPacket;
	public FUNC_BACKGROUND_WEB_CONNECTION m_funcRecv;

	// GET 방식 (다운로더)
	public FUNC_BACKGROUND_DOWNLOAD m_funcDownload;
	public FILE_DOWNLOAD_TYPE		m_fileDownloadType;
	public string					m_saved_fileName = string.Empty;
	public string					m_saved_fileExp = string.Empty;

	// POST 형 생성자
	public midetorNetUnit(NETWORK_PACKET_TYPE packetType, string URL, midetorPacket SendPacket, FUNC_BACKGROUND_WEB_CONNECTION funcRecv) {
		m_packetType = packetType;
		m_url = URL;
		m_sendPacket = SendPacket;
		m_funcRecv = funcRecv;
		// Marks the unit as not being a download; m_funcDownload stays null.
		m_fileDownloadType = FILE_DOWNLOAD_TYPE.NONE;
	}

	// GET 다운로더 생성자
	public midetorNetUnit(string URL, string targetFileName, string targetFileExp, FUNC_BACKGROUND_WEB_CONNECTION funcRecv, FUNC_BACKGROUND_DOWNLOAD funcDownload, FILE_DOWNLOAD_TYPE fileType) {
		m_url = URL;
		m_funcRecv = funcRecv;
		m_funcDownload = funcDownload;
		m_fileDownloadType = fileType;
		m_saved_fileName = targetFileName;
		m_saved_fileExp = targetFileExp;
		// Downloads always use a midetorPacket_send_FILE_NIO packet and the MUSIC_DOWNLOAD type,
		// whatever fileType is.
		m_sendPacket = new midetorPacket_send_FILE_NIO();
		m_packetType = NETWORK_PACKET_TYPE.MUSIC_DOWNLOAD;
	}
}
