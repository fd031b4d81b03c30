/*
 * Queues and runs the game's HTTP traffic from one persistent scene object: JSON request packets
 * posted to endpoints chosen by packet type, and file downloads saved into the documents folder. A
 * caller first runs a CreatePacket__ method, which stores the target address, packet and packet
 * type in shared fields. It then calls ConnectAndSend, which copies that state into an rsqNetUnit
 * appended to m_lRequest; Add_Request and AddDownloadRequest enqueue units directly. Update takes
 * the head of the queue once m_bRequestSend allows it and starts a coroutine that sends, decodes
 * and answers through the caller's delegate. Each coroutine sets m_bRequestSend back to true at
 * its end, which lets Update release the next unit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public class rsqNetworkManager : MonoBehaviour
{
    #region 연결타입 관련
    private const int NET_PROCESSING_MAX_COUNT = 100;

    public WEB_CONNECT_TYPE severConnectType = WEB_CONNECT_TYPE.DEFAULT;
    /// <summary>
    /// Chooses both the request body form and how the reply is read. NONE sends the JSON as a text
    /// field, optionally wrapped with rsqFunc.EncodeToXorBase64, and reads the reply as text. UTF8
    /// or UNICODE send the JSON as binary bytes and decode the reply bytes with the same encoding,
    /// so the server must use the matching setting.
    /// </summary>
    public NETWORK_ENCODING_METHOD encodingMethod = NETWORK_ENCODING_METHOD.UTF8;

    private NETWORK_CONNECTED_TYPE m_connectType = NETWORK_CONNECTED_TYPE.NONE;

    // 멀티 Request 요청 여부 관리
    private bool m_bRequestSend = false;

    // 다음 요청을 하기전에
    private int m_ctProcess;
    private bool m_bWebConnecting = false;

    // 다운로드 품질 타입
    private FILE_DOWNLOAD_TYPE m_www_FTP_Type = FILE_DOWNLOAD_TYPE.NONE;

    // 다운로드 후 파일에 저장 여부
    private bool m_bDownloadAndSaveFile = false;

    // 다운로드 비율
    private float m_downloadRatio = 0;
    private Texture2D m_www_Texture = null;
    private AssetBundle m_www_AssetBundle = null;

    // 전송 방식 타입 [ GET / POST ]
    private WWW_DATA_TYPE m_wwwDataType = WWW_DATA_TYPE.GET;

    #endregion // 연결타입 관련

    #region 서버 주소, URL 등 네트워크 설정 관련

    /// <summary>
    /// serverAddress and serverPort are copied into m_serverAddress and m_serverPort by Start;
    /// every CreatePacket__ call then replaces m_serverAddress with the endpoint for its own packet
    /// type.
    /// </summary>
    public string serverAddress = "http://203.0.113.20:8080/RhythmSquare/test.anb";
    public string serverIP = "203.0.113.20";
    public int serverPort = 8080;
    /// <summary>
    /// Read only once, in Start, so changing it after Start does not reach the URL table.
    /// </summary>
    public string baseWebURL = "https://game-api.example";    // 웹 게임 서버 주소 (Start에서 URL 테이블을 만든다)
    /// <summary>
    /// Read on every FILE_URL access, so unlike baseWebURL a change here applies to every later
    /// download.
    /// </summary>
    public string fileURL = "http://files.game-cdn.example/rs/Music";    // 곡 파일 서버 주소 (FILE_URL)
    /// <summary>
    /// Used only for the NEWS_FEED entry of the URL table, so that one endpoint can sit on a
    /// different host from the rest.
    /// </summary>
    public string newsFeedURL = "https://feed.news.example";    // 뉴스피드 서버 주소

    // 웹서비스 서버 주소
    private string m_serverAddress;
    /// <summary>
    /// Overwritten twice in Start: first with serverPort, then with a fixed value.
    /// </summary>
    private int m_serverPort = 8000;

    /////////////////////////////
    // 다운로드 주소 

    /// 음악 NIO URL
    private string m_fileURL = string.Empty;
    private string m_noticeURL = string.Empty;

    #endregion // 서버 주소, URL 등 네트워크 설정 관련

    #region 요청 관련 Request

    // 패킷 저장소
    List<rsqNetUnit> m_lRequest = new List<rsqNetUnit>();

    // 웹 전송시 QueryString의 Key
    private string m_webContentType = "application/x-www-form-urlencoded";
    private string m_webMethod = "POST";

    private string m_strSavedFileName = string.Empty;

    #endregion // 요청 관련 Request

    #region 패킷 관련 변수

    // 패킷의 형태
    private NETWORK_PACKET_TYPE m_packetType = NETWORK_PACKET_TYPE.NONE;

    // 송수신한 Json Managed
    private rsqJSON m_sendJSON;
    /// <summary>
    /// Starts as a 1024-byte buffer, but EncodeSendingPacket replaces it with the array returned by
    /// GetEncodeSendingPacket_ToBytes, so its length follows the encoded packet rather than this
    /// initial size.
    /// </summary>
    private byte[] m_sendData = new byte[1024];
    private rsqPacket m_sendPacket = null;
    private string m_sendStr;

    private rsqJSON m_recvJSON;
    /// <summary>
    /// m_recvData and m_recvStr are the inputs DecodeRecvPacket hands to GetDecodeRecvPacket; which
    /// of the two is read depends on encodingMethod.
    /// </summary>
    private byte[] m_recvData = new byte[1024];
    private rsqPacket m_recvPacket = null;
    private string m_recvStr;

    #endregion // 패킷 관련 변수

    // 다운로드 큐
    private Dictionary<string, NETWORK_RECV_RESULT> m_lDownloadStatus = new Dictionary<string, NETWORK_RECV_RESULT>();
    private Dictionary<string, float> m_lDownloadProgress = new Dictionary<string, float>();

    // 패킷타입 별 url을 달리 가져가기 위한 저장소
    private Dictionary<NETWORK_PACKET_TYPE, string> m_lUrl = new Dictionary<NETWORK_PACKET_TYPE, string>();

    #region 웹 URL

    /// <summary>
    /// Overwritten in Start from the public baseWebURL before the URL table is built from it.
    /// </summary>
    private string m_baseWebURL = "https://game-api.example";

    #endregion

    #region 초기화 관련


    // 인스턴스
    static rsqNetworkManager m_instance = null;

    /// <summary>
    /// Keeps the first instance alive across scene loads and destroys any later copy before that
    /// copy initializes anything, so only the surviving object owns the queue and the URL table.
    /// The table is filled here rather than in Awake. A CreatePacket__ or Add_Request call made
    /// before this Start runs therefore finds no entry and throws KeyNotFoundException.
    /// </summary>
    void Start()
    {
        if (m_instance == null)
        {
            m_instance = this;
            DontDestroyOnLoad(transform.gameObject);
        }
        else
        {
            Destroy(transform.gameObject);
            return;
        }

        m_serverAddress = serverAddress;
        m_serverPort = serverPort;

        // Separate JSON helpers for sending and receiving. GetEncodeSendingPacket_ToString and
        // GetDecodeRecvPacket dereference them, so both must exist before any request is
        // dispatched.
        m_sendJSON = new rsqJSON();
        m_recvJSON = new rsqJSON();

        m_bRequestToStopCoroutine = false;


        // Dictionary.Add throws on a duplicate key, so the table is emptied first and each type is
        // added exactly once. A packet type missing from this list, such as MUSIC_DOWNLOAD, cannot
        // be posted through BackGround_Request or Add_Request.
        m_lUrl.Clear();
        // Replaces the serverPort value copied a few steps earlier.
        m_serverPort = 50650;

        m_baseWebURL = baseWebURL;

        // Each endpoint is baseWebURL followed by a fixed path; for example, if baseWebURL were B,
        // CONNECT_AND_VER_CHECK maps to B/vercheck/info.
        m_lUrl.Add(NETWORK_PACKET_TYPE.CONNECT_AND_VER_CHECK, m_baseWebURL + "/vercheck/info");
        m_lUrl.Add(NETWORK_PACKET_TYPE.USER_LOGIN, m_baseWebURL + "/user/check_user");
        m_lUrl.Add(NETWORK_PACKET_TYPE.USER_REGIST, m_baseWebURL + "/user/user_join");
        m_lUrl.Add(NETWORK_PACKET_TYPE.SINGLE_RESULT, m_baseWebURL + "/play/singleplay_insert");
        m_lUrl.Add(NETWORK_PACKET_TYPE.GET_USER_POINT, m_baseWebURL + "/user/my_point_select");
        m_lUrl.Add(NETWORK_PACKET_TYPE.DOWN_MUSICLIST_AUTH, m_baseWebURL + "/songlist/song_list_select_each_user");
        m_lUrl.Add(NETWORK_PACKET_TYPE.REQUEST_MUSIC_DOWNLOAD, m_baseWebURL + "/songlist/file_name_select");
        m_lUrl.Add(NETWORK_PACKET_TYPE.IAP_POINT__START, m_baseWebURL + "/billing/buy_point_start");
        m_lUrl.Add(NETWORK_PACKET_TYPE.IAP_POINT__END, m_baseWebURL + "/billing/buy_point_finish");
        m_lUrl.Add(NETWORK_PACKET_TYPE.IAP_POINT__END_IOS_RECEIPT, m_baseWebURL + "/index.php/iap/verify");
        m_lUrl.Add(NETWORK_PACKET_TYPE.BUY_CONTENT_WITH_POINT, m_baseWebURL + "/billing/buy_content_start");
        m_lUrl.Add(NETWORK_PACKET_TYPE.PLAY_REWARD, m_baseWebURL + "/index.php/play/resultitem");
        m_lUrl.Add(NETWORK_PACKET_TYPE.DOWN_EVENT_LIST, m_baseWebURL + "/index.php/play/eventselect");
        m_lUrl.Add(NETWORK_PACKET_TYPE.EVENT_REWARD, m_baseWebURL + "/index.php/play/eventreward");
        m_lUrl.Add(NETWORK_PACKET_TYPE.RANKING__FIND_ME_SINGLE, m_baseWebURL + "/user/singleranking_select");
        m_lUrl.Add(NETWORK_PACKET_TYPE.RANKING__TOTAL_SINGLE, m_baseWebURL + "/play/singleplay_ranking_range_select");
        m_lUrl.Add(NETWORK_PACKET_TYPE.RANKING__TOTAL_MULTI, m_baseWebURL + "/play/multiranking_select");
        m_lUrl.Add(NETWORK_PACKET_TYPE.RANKING__PER_MUSIC, m_baseWebURL + "/play/singleplay_ranking_top_select");
        m_lUrl.Add(NETWORK_PACKET_TYPE.RANKING__PER_MUSIC_MY, m_baseWebURL + "/play/singleplay_my_ranking_select");
        m_lUrl.Add(NETWORK_PACKET_TYPE.QUEST_LIST, m_baseWebURL + "/play/quest_list_select");
        m_lUrl.Add(NETWORK_PACKET_TYPE.QUEST_CLEAR, m_baseWebURL + "/play/usp_quest_complet");
		m_lUrl.Add(NETWORK_PACKET_TYPE.NOTICE_PAGE_URL, m_baseWebURL+"/play/notice_select");
		m_lUrl.Add(NETWORK_PACKET_TYPE.SERVER_MANAGEMENT,m_baseWebURL+"/inspection/inspection_check");
		m_lUrl.Add(NETWORK_PACKET_TYPE.POINT_SHOP_LIST, m_baseWebURL + "/billing/pidlist_select");
		// The news feed endpoint is built from newsFeedURL instead of baseWebURL.
		m_lUrl.Add(NETWORK_PACKET_TYPE.NEWS_FEED, newsFeedURL + "/codeigniter/index.php/newsfeed/insert");
    }

    private bool m_bRequestToStopCoroutine = false;

    /// <summary>
    /// Drives the request queue, starting at most one unit per frame. The head unit is started only
    /// when the previous one has signalled completion through m_bRequestSend, or when it is the
    /// only unit queued. It is removed from the list right after its coroutine is started.
    /// </summary>
    void Update()
    {
        // A pending StopNetCoroutine request is consumed here, on the first frame after it was
        // made.
        if (m_bRequestToStopCoroutine)
        {
            m_ctProcess = 0;
            m_bRequestToStopCoroutine = false;
        }


        {
            if (m_lRequest.Count > 0)
            {
                // m_bRequestSend is set to true at the end of each request and download coroutine,
                // by the catch in BackGround_Request and by both stop methods. When only one unit
                // is queued the flag is not consulted, so a lone request starts at once.
                if ((m_bRequestSend == true) || (m_lRequest.Count == 1))
                {
                    // Cleared before dispatch so the next unit waits until this one reports
                    // completion.
                    m_bRequestSend = false;

                    rsqNetUnit unit = m_lRequest[0];
                    // Units built for file downloads carry a FILE_DOWNLOAD_TYPE other than NONE
                    // and take the download path; all others are posted as JSON packets.
                    if (unit.m_fileDownloadType == FILE_DOWNLOAD_TYPE.NONE)
                    {
                        BackGround_Request(unit.m_packetType, unit.m_sendPacket, unit.m_funcRecv);
                    }
                    else
                    {
                        DownloadFileIfNotExist(unit.m_saved_fileName, unit.m_saved_fileExp,
                            unit.m_fileDownloadType, unit.m_url, unit.m_funcRecv, unit.m_funcDownload);
                    }

                    // The unit can be removed right after dispatch because the started coroutine
                    // received everything it needs as arguments.
                    m_lRequest.RemoveAt(0);
                }
            }
        }
    }

    /// <summary>
    /// Drops the previous request's send and receive packets, so each CreatePacket__ method starts
    /// from empty packet state before building its own.
    /// </summary>
    private void ClearPacket()
    {
        if (m_sendPacket != null)
        {
            m_sendPacket = null;
        }
        if (m_recvPacket != null)
        {
            m_recvPacket = null;
        }
    }


    /// <summary>
    /// Every CreatePacket__ method follows the same pattern: look up the endpoint for its packet
    /// type, clear old packets, build the send packet, and record its type and transfer method in
    /// shared fields. Nothing is sent until ConnectAndSend copies these fields into a queued unit.
    /// Another CreatePacket__ call in between replaces what will be sent.
    /// </summary>
    public void CreatePacket__CONNECT_AND_VER_CHECK()
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.CONNECT_AND_VER_CHECK];

        ClearPacket();

        m_sendPacket = new rsqPacket_send_CONNECT_AND_VER_CHECK();
        m_packetType = NETWORK_PACKET_TYPE.CONNECT_AND_VER_CHECK;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    /// <summary>
    /// Uses the parameterless constructor of rsqPacket_send_USER_LOGIN; the overload below passes
    /// ID and PW explicitly.
    /// </summary>
    public void CreatePacket__USER_LOGIN()
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.USER_LOGIN];

        ClearPacket();

        m_sendPacket = new rsqPacket_send_USER_LOGIN();
        m_packetType = NETWORK_PACKET_TYPE.USER_LOGIN;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    public void CreatePacket__USER_LOGIN(string ID, string PW)
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.USER_LOGIN];

        ClearPacket();

        m_sendPacket = new rsqPacket_send_USER_LOGIN(ID, PW);
        m_packetType = NETWORK_PACKET_TYPE.USER_LOGIN;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    public void CreatePacket__USER_REGIST(string ID, string Nick, string UserImagePath, string InstanceID)
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.USER_REGIST];

        ClearPacket();

        m_sendPacket = new rsqPacket_send_USER_REGIST(ID, Nick, UserImagePath, InstanceID);
        m_packetType = NETWORK_PACKET_TYPE.USER_REGIST;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    public void CreatePacket__SINGLE_RESULT(string MDID, int Score,int Score_A, int Score_B, int Score_C, int Accuracy, int Level)
    {
        // M_D_ID, Score, Accuracy, HighScore
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.SINGLE_RESULT];

        ClearPacket();

        m_sendPacket = new rsqPacket_send_SINGLE_RESULT(MDID, Score, Score_A, Score_B, Score_C, Accuracy, Level);
        m_packetType = NETWORK_PACKET_TYPE.SINGLE_RESULT;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    public void CreatePacket__GET_USER_POINT()
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.GET_USER_POINT];

        ClearPacket();

        m_sendPacket = new rsqPacket_send_GET_USER_POINT();
        m_packetType = NETWORK_PACKET_TYPE.GET_USER_POINT;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    /// <summary>
    /// startIndex goes to the packet unchanged; the endpoint is the DOWN_MUSICLIST_AUTH table
    /// entry, and the same packet type selects rsqPacket_send_DOWN_MUSICLIST when encoding.
    /// </summary>
    public void CreatePacket__DOWN_MUSICLIST(int startIndex)
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.DOWN_MUSICLIST_AUTH];

        ClearPacket();

        m_sendPacket = new rsqPacket_send_DOWN_MUSICLIST(startIndex);
        m_packetType = NETWORK_PACKET_TYPE.DOWN_MUSICLIST_AUTH;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    public void CreatePacket__IAP_POINT__START(int _point, string _PID, string _price)
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.IAP_POINT__START];

        ClearPacket();

        m_sendPacket = new rsqPacket_send_IAP_POINT__START(_point, _PID, _price);
        m_packetType = NETWORK_PACKET_TYPE.IAP_POINT__START;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    public void CreatePacket__IAP_POINT__END(int _Order_Num, bool bSuccess)
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.IAP_POINT__END];

        ClearPacket();

        m_sendPacket = new rsqPacket_send_IAP_POINT__END(_Order_Num, bSuccess);
        m_packetType = NETWORK_PACKET_TYPE.IAP_POINT__END;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    public void CreatePacket__IAP_POINT__END_IOS_RECEIPT(string receiptStr, string _PID)
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.IAP_POINT__END_IOS_RECEIPT];

        ClearPacket();

        // The packet constructor takes the product ID first and the receipt second, the reverse of
        // this method's parameter order.
        m_sendPacket = new rsqPacket_send_IAP_POINT__END_IOS_RECEIPT(_PID, receiptStr);
        m_packetType = NETWORK_PACKET_TYPE.IAP_POINT__END_IOS_RECEIPT;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    public void CreatePacket__REQUEST_MUSIC_DOWNLOAD(string MID)
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.REQUEST_MUSIC_DOWNLOAD];
        ClearPacket();

        m_sendPacket = new rsqPacket_send_REQUEST_MUSIC_DOWNLOAD(MID);
        m_packetType = NETWORK_PACKET_TYPE.REQUEST_MUSIC_DOWNLOAD;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    public string FILE_URL
    {
        get
        {
            // Each read copies fileURL into m_fileURL, so a value stored earlier by SetBaseFileURL
            // is replaced here. The result is always fileURL with /ANDROID/ appended; for example,
            // F becomes F/ANDROID/.
            m_fileURL = fileURL;

            return m_fileURL + "/ANDROID/";
        }
    }

    /// <summary>
    /// 공지사항 URL
    /// </summary>
    public string NOTICE_URL 
	{
		get {
			return "https://game-api.example/notice/notice_view/6"; 
		}
	}

    /// <summary>
    /// 설정 파일로부터 받은 서버 경로 적용
    /// </summary>
    /// <param name="url"></param>
    public void SetBaseFileURL(string url)
    {
        m_fileURL = url;
    }

    /// <summary>
    /// 설정 파일로부터 받은 공지사항 경로 적용
    /// </summary>
    /// <param name="url"></param>
    public void SetNoticeURL(string url)
    {
        m_noticeURL = url;
    }

    /// <summary>
    /// Music files are fetched with GET from FILE_URL plus the given relative path rather than from
    /// the URL table. For example, with fileURL F and url a.nio the address is F/ANDROID/a.nio. The
    /// file overload of ConnectAndSend derives the saved name and extension from this address; the
    /// plain overload would post it through BackGround_Request, which finds no table entry for
    /// MUSIC_DOWNLOAD.
    /// </summary>
    public void CreatePacket__MUSIC_DOWNLOAD(string url)
    {
        m_serverAddress = FILE_URL + url;

        ClearPacket();

        m_sendPacket = new rsqPacket_send_FILE_NIO();
        m_packetType = NETWORK_PACKET_TYPE.MUSIC_DOWNLOAD;
        m_wwwDataType = WWW_DATA_TYPE.GET;
    }

    public void CreatePacket__BUY_CONTENT_WITH_POINT(string MID_SID, int buyType)
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.BUY_CONTENT_WITH_POINT];

        ClearPacket();

        m_sendPacket = new rsqPacket_send_BUY_CONTENT_WITH_POINT(MID_SID, buyType);
        m_packetType = NETWORK_PACKET_TYPE.BUY_CONTENT_WITH_POINT;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    /// <summary>
    /// The server's reply to this packet is never parsed: GetDecodeRecvPacket returns null for
    /// NEWS_FEED, so its callback always receives null.
    /// </summary>
    public void CreatePacket__NEWS_FEED(NEWS_FEED_EVENT eventType, PLAY_RANK rank, string title, string singer, string difficulty, int score)
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.NEWS_FEED];

        ClearPacket();
        m_sendPacket = new rsqPacket_send_NEWS_FEED(eventType, rank, title, singer, difficulty, score);
        m_packetType = NETWORK_PACKET_TYPE.NEWS_FEED;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    public void CreatePacket__PLAY_REWARD(REWARD_TYPE rewardType)
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.PLAY_REWARD];
        ClearPacket();

        m_sendPacket = new rsqPacket_send_PLAY_REWARD(rewardType);
        m_packetType = NETWORK_PACKET_TYPE.PLAY_REWARD;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    public void CreatePacket__DOWN_EVENT_LIST()
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.DOWN_EVENT_LIST];
        ClearPacket();

        m_sendPacket = new rsqPacket_send_DOWN_EVENT_LIST();
        m_packetType = NETWORK_PACKET_TYPE.DOWN_EVENT_LIST;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    public void CreatePacket__EVENT_REWARD(string eventCode)
    {
        m_serverAddress = m_lUrl[NETWORK_PACKET_TYPE.EVENT_REWARD];
        ClearPacket();

        m_sendPacket = new rsqPacket_send_EVENT_REWARD(eventCode);
        m_packetType = NETWORK_PACKET_TYPE.EVENT_REWARD;
        m_wwwDataType = WWW_DATA_TYPE.POST;
    }

    #endregion

    #region 백그라운드 통신 / 파일 다운로드 관련

    /// <summary>
    /// 백그라운드 통신 Func ( 파일 다운로드는 타입을 명시해 주세요. )
    /// </summary>
    /// <param name="func_Recv"></param>
    /// <returns></returns>
    public int ConnectAndSend(FUNC_BACKGROUND_WEB_CONNECTION func_Recv)
    {
        // Copies the packet type, address and packet currently held in the shared fields into a
        // queued unit. The packet is sent later from Update, and func_Recv then receives the
        // decoded response packet, or null on failure. The return value is always 1.
        m_downloadRatio = 0;
        m_www_FTP_Type = FILE_DOWNLOAD_TYPE.NONE;

        m_lRequest.Add(new rsqNetUnit(m_packetType, m_serverAddress, m_sendPacket, func_Recv));

        return 1;
    }

    /// <summary>
    /// 백그라운드 통신 ( 파일 다운로드 ) Func
    /// </summary>
    /// <param name="func_Recv"></param>
    /// <param name="ftpType"></param>
    /// <returns></returns>
    public int ConnectAndSend(FILE_DOWNLOAD_TYPE ftpType, bool bDownloadAndSaveFile, FUNC_BACKGROUND_WEB_CONNECTION func_Recv)
    {
        // With ftpType NONE this behaves like the overload above. Otherwise m_serverAddress is
        // treated as a full file URL, and rsqFunc splits the name and extension for saving from
        // it.
        m_downloadRatio = 0;

        m_www_FTP_Type = ftpType;
        m_bDownloadAndSaveFile = bDownloadAndSaveFile;

        if (ftpType == FILE_DOWNLOAD_TYPE.NONE)
        {
            m_lRequest.Add(new rsqNetUnit(m_packetType, m_serverAddress, m_sendPacket, func_Recv));
        }

        else
        {
            // This unit carries func_Recv as its completion callback and no per-file download
            // callback. Crt_DownloadFile_TotalURL therefore reports back only through
            // func_Recv(null) and the download status table.
            m_lRequest.Add(new rsqNetUnit(
                m_serverAddress, rsqFunc.GetFileName_OnlyName(m_serverAddress), rsqFunc.GetFileExpansion(m_serverAddress), func_Recv, null, m_www_FTP_Type
                ));
        }

        return 1;
    }

    public int ConnectAndSend(FILE_DOWNLOAD_TYPE ftpType, FUNC_BACKGROUND_WEB_CONNECTION func_Recv)
    {
        // Same as the overload above with bDownloadAndSaveFile set to false.
        return ConnectAndSend(ftpType, false, func_Recv);
    }

    /// <summary>
    /// 리퀘스트 추가
    /// </summary>
    public void Add_Request(NETWORK_PACKET_TYPE packetType, rsqPacket SendPacket, FUNC_BACKGROUND_WEB_CONNECTION func_Recv)
    {
        // Enqueues a ready-made packet without touching the shared CreatePacket__ fields. The
        // endpoint comes from the table, so a type with no entry throws KeyNotFoundException here,
        // at enqueue time. This is the route for packet types that have encoder cases but no
        // CreatePacket__ method, such as the ranking and quest requests.
        m_lRequest.Add(new rsqNetUnit(packetType, m_lUrl[packetType], SendPacket, func_Recv));
    }

    /// <summary>
    /// 백그라운드 통신 (URL 수동 DNS Form)
    /// </summary>
    private void BackGround_Request(NETWORK_PACKET_TYPE packetType, rsqPacket SendPacket, FUNC_BACKGROUND_WEB_CONNECTION func_Recv)
    {
        // Serializes the packet to JSON, wraps it into a form according to encodingMethod and
        // starts the coroutine that posts it. bFunctionCalled records that the coroutine was
        // started. An exception before that point makes the catch report failure as
        // func_Recv(null) and reopen the queue gate.
        bool bFunctionCalled = false;
        try
        {
            WWWForm wForm = new WWWForm();

            // ConvertUTF8ToEUCKR returns its input unchanged, so szPacket is the encoder's JSON
            // text. Null means the type has no encoder case or the cast or mapping failed.
            string szPacket = ConvertUTF8ToEUCKR(GetEncodeSendingPacket_ToString(packetType, SendPacket));

            if (szPacket == null) return;

            byte[] encodedPacket = GetEncodeSendingPacket_ToBytes(encodingMethod, szPacket);
            // With NONE the byte encoder returns null and text is sent instead, so a null result
            // counts as an error only for the other methods.
            if ((encodedPacket == null) && (encodingMethod != NETWORK_ENCODING_METHOD.NONE))
            {
                return;
            }
            if (encodingMethod == NETWORK_ENCODING_METHOD.NONE)
            {
                // With IS_ENCODED the text is XOR/Base64 wrapped, and an extra encoding_type field
                // carries the numeric value of NONE. Without it the JSON goes out as plain text.
                if (rsqDefine.IS_ENCODED)
                {
                    wForm.AddField("data", rsqFunc.EncodeToXorBase64(szPacket));
                    wForm.AddField("encoding_type", (int)NETWORK_ENCODING_METHOD.NONE);
                }
                else
                {
                    wForm.AddField("data", szPacket);
                }
            }
            else
            {
                // UTF8 and UNICODE send the encoded bytes as a binary form part under the same
                // field name.
                wForm.AddBinaryData("data", encodedPacket);
            }

            // The URL is looked up again by packet type here, so the address stored in the queued
            // unit is not used on this path; a type with no table entry throws
            // KeyNotFoundException and lands in the catch.
            StartCoroutine(Crt_Background_Request(wForm, packetType, m_lUrl[packetType], func_Recv));
            bFunctionCalled = true;
            return;
        }
        catch (Exception e)
        {
            // Always false when reached, since the flag is set only after StartCoroutine returns;
            // setting m_bRequestSend lets Update move on to the next unit.
            if (bFunctionCalled == false)
            {
                m_bRequestSend = true;
                if (func_Recv != null)
                {
                    func_Recv(null);
                }
            }
        }
    }
    
    /// <summary>
    /// Posts the form (a WWW built with a WWWForm issues a POST) and waits for completion. It then
    /// decodes the reply into the response class matching packetType and hands it to func_Recv.
    /// m_bRequestSend is set at the end so the next queued unit can start.
    /// </summary>
    private IEnumerator Crt_Background_Request(WWWForm wForm, NETWORK_PACKET_TYPE packetType, string url, FUNC_BACKGROUND_WEB_CONNECTION func_Recv)
    {
        WWW wwwService = new WWW(url, wForm);

        // Yielding the WWW object suspends the coroutine until the transfer finishes or fails.
        yield return wwwService;

        // www 연결 요청 완료
        if (wwwService.isDone)
        {
            // A transport error is reported to the caller as null.
            if (wwwService.error != null)
            {
                if (func_Recv != null)
                {
                    func_Recv(null);
                }
            }
            try
            {
                string recvStr = null;
                byte[] recvData = null;
                // The reply is read the same way the request was built: text for NONE, raw bytes
                // for UTF8 and UNICODE, which GetDecodeRecvPacket then turns into text.
                if (encodingMethod == NETWORK_ENCODING_METHOD.NONE)
                {
                    if (rsqDefine.IS_ENCODED)
                    {
                        try
                        {
                            // If the body is not valid XOR/Base64 data, the catch falls back to
                            // the raw text, so a reply sent as plain text still parses.
                            recvStr = rsqFunc.DecodeFromXorBase64(wwwService.text);
                        }
                        catch (Exception e)
                        {
                            recvStr = wwwService.text;
                        }
                    }
                    else
                    {
                        recvStr = wwwService.text;
                    }
                }
                else
                {
                    recvData = wwwService.bytes;
                }
                // recvPacket is null when decoding fails and for NEWS_FEED, so every callback must
                // accept null as a possible result.
                rsqPacket recvPacket = GetDecodeRecvPacket(packetType, encodingMethod, recvData, recvStr);
                if (func_Recv != null)
                {
                    func_Recv(recvPacket);
                }
            }
            catch (Exception e)
            {
                if (func_Recv != null)
                {
                    func_Recv(null);
                }
            }
            // Yields once more before releasing the gate, so the next request starts no earlier
            // than a later frame.
            yield return wwwService;
        }
        else
        {
            if (wwwService.error != null)
            {
                if (func_Recv != null)
                {
                    func_Recv(null);
                }
                yield return false;
            }
        }

        // Reopens the gate that Update checks before starting the next queued unit.
        m_bRequestSend = true;
    }

    #endregion

    #region 다운로드 관련 함수들

    /// <summary>
    /// 다운로드 상태 초기화
    /// </summary>
    private void InitDownloadStatus(string fileName)
    {
        // Marks the file as WAIT whether or not it had an earlier entry, so requesting a file
        // again resets an old RECEIVE_COMPLETE or NETWORK_ERROR result.
        if (!m_lDownloadStatus.ContainsKey(fileName))
        {
            m_lDownloadStatus.Add(fileName, NETWORK_RECV_RESULT.WAIT);
        }
        else
        {
            m_lDownloadStatus[fileName] = NETWORK_RECV_RESULT.WAIT;
        }
    }

    private void SetDownloadStatus(string fileName, NETWORK_RECV_RESULT status)
    {
        // Adds the entry when missing and otherwise overwrites it; the download coroutines use
        // this to record the final result.
        if (!m_lDownloadStatus.ContainsKey(fileName))
        {
            m_lDownloadStatus.Add(fileName, status);
        }
        else
        {
            m_lDownloadStatus[fileName] = status;
        }
    }

    /// <summary>
    /// 파일 다운로드 상태
    /// </summary>
    public NETWORK_RECV_RESULT GetDownloadStatus(string fileName)
    {
        // A name with no entry reads as NETWORK_ERROR. A file that was never requested, or whose
        // entry was cleared, therefore looks the same as a failed download.
        if (m_lDownloadStatus.ContainsKey(fileName))
        {
            return m_lDownloadStatus[fileName];
        }
        else
        {
            return NETWORK_RECV_RESULT.NETWORK_ERROR;
        }
    }

    public void ClearDownloadCompletedStatus(string fileName)
    {
        // Keys are collected first and removed afterwards because a Dictionary cannot be changed
        // while it is being enumerated. Every entry not in WAIT is dropped, so only downloads
        // still in progress keep a status.
        List<string> list = new List<string>();
        foreach (KeyValuePair<string, NETWORK_RECV_RESULT> pair in m_lDownloadStatus)
        {
            if (pair.Value != NETWORK_RECV_RESULT.WAIT)
            {
                list.Add(pair.Key);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            m_lDownloadStatus.Remove(list[i]);
        }
    }

	public void AddDownloadRequest(string fileName, string fileExp, FILE_DOWNLOAD_TYPE fileType, FUNC_BACKGROUND_DOWNLOAD funcDownload)
	{
        // The download URL is FILE_URL followed by the name and the extension joined with a dot,
        // each first passed through an rsqFunc helper. Only funcDownload is supplied; the unit has
        // no completion callback.
        m_lRequest.Add(new rsqNetUnit(FILE_URL + rsqFunc.GetFileName_OnlyName(fileName) + "." +rsqFunc.GetFileExpansion(fileExp), fileName, fileExp, null, funcDownload, fileType));
		// Progress starts at 0 so GetDownloadProgress finds an entry before the coroutine's first
		// update; an existing entry keeps its value.
		if (!m_lDownloadProgress.ContainsKey(fileName))
			m_lDownloadProgress.Add(fileName, 0);
    }

    /// <summary>
    /// Same as above but with a caller-built full URL. The progress key here is the name after
    /// GetFileName_OnlyName, the same form GetDownloadProgress looks up.
    /// </summary>
    public void AddDownloadRequest(string fileName, string fileExp, FILE_DOWNLOAD_TYPE fileType, string TotalURL, FUNC_BACKGROUND_DOWNLOAD funcDownload)
    {
        m_lRequest.Add(new rsqNetUnit(TotalURL, fileName, fileExp, null, funcDownload, fileType));
        if (!m_lDownloadProgress.ContainsKey(rsqFunc.GetFileName_OnlyName(fileName)))
            m_lDownloadProgress.Add(rsqFunc.GetFileName_OnlyName(fileName), 0);
    }

    /// <summary>
    /// Called every poll by the download coroutines; adds the entry if it is missing and otherwise
    /// overwrites the value.
    /// </summary>
    private void UpdateDownloadProgress(string fileName, float progress)
    {
        if (!m_lDownloadProgress.ContainsKey(fileName))
            m_lDownloadProgress.Add(fileName, progress);
        else
            m_lDownloadProgress[fileName] = progress;
    }

    /// <summary>
    /// The name is normalized with GetFileName_OnlyName before lookup. An unknown name reads 0, the
    /// same value a freshly queued download has.
    /// </summary>
    public float GetDownloadProgress(string fileName)
    {
        fileName = rsqFunc.GetFileName_OnlyName(fileName);
        if (m_lDownloadProgress.ContainsKey(fileName))
            return m_lDownloadProgress[fileName];
        return 0;
    }

    private void ClearDownloadProgress(string fileName)
    {
        if (m_lDownloadProgress.ContainsKey(fileName))
            m_lDownloadProgress.Remove(fileName);
    }

    /// <summary>
    /// 파일 다운로드
    /// </summary>
    private void DownloadFileIfNotExist(string fileName, string fileExp, FILE_DOWNLOAD_TYPE fileType)
    {
        // Resets the status first so GetDownloadStatus reads WAIT while the coroutine runs. Dots
        // are stripped from the extension because the coroutine inserts its own; for example, .png
        // becomes png.
        InitDownloadStatus(fileName);
        StartCoroutine(Crt_DownloadFile(FILE_URL, rsqFunc.GetFileName_WithoutExpansion(fileName), fileExp.Replace(".", string.Empty), fileType));

    }

    private void DownloadFileIfNotExist(string fileName, string fileExp, FILE_DOWNLOAD_TYPE fileType, string TotalURL, FUNC_BACKGROUND_WEB_CONNECTION func_Recv, FUNC_BACKGROUND_DOWNLOAD func_Download)
    {
        // Same preparation as the overload above, but the coroutine uses the unit's full URL and
        // reports through both callbacks.
        InitDownloadStatus(fileName);
        StartCoroutine(Crt_DownloadFile_TotalURL(
            TotalURL, rsqFunc.GetFileName_WithoutExpansion(fileName), fileExp.Replace(".", string.Empty), fileType,func_Recv, func_Download)
        );
    }


    /// <summary>
    /// Coroutine 파일 다운로드
    /// </summary>
	public IEnumerator Crt_DownloadFile(string basicUrl, string fileName, string fileExp, FILE_DOWNLOAD_TYPE fileType)
	{
		// Skips the network entirely when the file already exists in the documents folder.
		// Otherwise it polls the WWW every 0.1 seconds, recording progress. On completion it
		// writes the raw response bytes to the documents folder: textures under their own
		// extension, asset bundles always as .unity3d. An exception while writing is caught inside
		// and leaves the result at RECEIVE_COMPLETE.
		fileName = rsqFunc.GetFileName_OnlyName(fileName);

		if (!rsqResource.I.IsFileExistInDocumentsFolder(fileName,fileExp)) 
		{
			WWW www = new WWW (basicUrl + fileName + "." + fileExp);
			
			while (true) {
				UpdateDownloadProgress (fileName, www.progress);
                // Either condition ends polling and leads to exactly one status update and a
                // break.
                if ((www.isDone) || (www.progress >= 1.0f))
                {
                    if (www.error == null)
                    {
                        try
                        {
                            if (fileType == FILE_DOWNLOAD_TYPE.TEXTURE)
                            {
                                if (www.texture != null)
                                {
                                    try
                                    {
                                        string downloadedFilePath = rsqApplication.I.DocumentPath + "/" + rsqFunc.GetFileName_OnlyName(fileName) + "." + fileExp;
                                        System.IO.FileStream fs = new System.IO.FileStream(downloadedFilePath, System.IO.FileMode.Create);
                                        fs.Write(www.bytes, 0, www.bytes.Length);
                                        fs.Close();
                                    }
                                    catch (Exception e)
                                    {
                                    }
                                }
                            }
                            else if (fileType == FILE_DOWNLOAD_TYPE.ASSETBUNDLE)
                            {
                                if (www.assetBundle != null)
                                {
                                    try
                                    {
                                        string downloadedFilePath = rsqApplication.I.DocumentPath + "/" + rsqFunc.GetFileName_OnlyName(fileName) + ".unity3d";
                                        System.IO.FileStream fs = new System.IO.FileStream(downloadedFilePath, System.IO.FileMode.Create);
                                        fs.Write(www.bytes, 0, www.bytes.Length);
                                        fs.Close();
                                        // Unload(true) also destroys any objects loaded from the
                                        // bundle, so only the saved file remains afterwards.
                                        www.assetBundle.Unload(true);
                                    }
                                    catch (Exception e)
                                    {
                                    }
                                }
                            }
                            // Also reached for file types other than TEXTURE and ASSETBUNDLE,
                            // which are not written to disk but still count as complete.
                            SetDownloadStatus(fileName, NETWORK_RECV_RESULT.RECEIVE_COMPLETE);
                        }
                        catch (Exception e)
                        {
                            SetDownloadStatus(fileName, NETWORK_RECV_RESULT.NETWORK_ERROR);
                        }
                    }
                    else
                    {
                        SetDownloadStatus(fileName, NETWORK_RECV_RESULT.NETWORK_ERROR);
                    }
                    break;
                }

                // Polls ten times per second rather than yielding the WWW itself, so progress can
                // be recorded while the transfer runs.
                yield return new WaitForSeconds(0.1f);
			}
		}
		

		// Also set when the file already existed, so skipping the download still releases the
		// queue.
		m_bRequestSend = true;
	}

    /// <summary>
    /// Coroutine 파일 다운로드
    /// </summary>
    public IEnumerator Crt_DownloadFile_TotalURL(string TotalUrl, string fileName, string fileExp, FILE_DOWNLOAD_TYPE fileType, FUNC_BACKGROUND_WEB_CONNECTION func_Recv, FUNC_BACKGROUND_DOWNLOAD func_Download)
    {
        // Unlike Crt_DownloadFile, this waits for the whole transfer before entering the loop, so
        // the loop normally runs once and records only the final progress value. func_Download
        // receives the texture or asset bundle on success and null on any failure, always with the
        // bare file name. func_Recv(null) is called at the end, including when the file already
        // exists and nothing is downloaded.
        if (!rsqResource.I.IsFileExistInDocumentsFolder(fileName, fileExp))
        {
            WWW www = new WWW(TotalUrl);
            yield return www;

            while (true)
            {
                UpdateDownloadProgress(fileName, www.progress);
                if ((www.isDone) || (www.progress >= 1.0f))
                {
                    if (www.error == null)
                    {
                        try
                        {
                            if (fileType == FILE_DOWNLOAD_TYPE.TEXTURE)
                            {
                                if (www.texture != null)
                                {
                                    try
                                    {
                                        string downloadedFilePath = rsqApplication.I.DocumentPath + "/" + rsqFunc.GetFileName_OnlyName(fileName) + "." + fileExp;
                                        System.IO.FileStream fs = new System.IO.FileStream(downloadedFilePath, System.IO.FileMode.Create);
                                        fs.Write(www.bytes, 0, www.bytes.Length);
                                        fs.Close();
                                        if (func_Download != null)
                                        {
                                            // The texture is handed over only after its bytes have
                                            // been saved, so the callback can use it directly or
                                            // reload it from the file.
                                            func_Download(www.texture, rsqFunc.GetFileName_OnlyName(fileName));
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        if (func_Download != null) func_Download(null, rsqFunc.GetFileName_OnlyName(fileName));
                                    }
                                }
                                else if (func_Download != null)
                                {
                                    func_Download(null, rsqFunc.GetFileName_OnlyName(fileName));
                                }
                            }
                            else if (fileType == FILE_DOWNLOAD_TYPE.ASSETBUNDLE)
                            {
                                if (www.assetBundle != null)
                                {
                                    try
                                    {
                                        string downloadedFilePath = rsqApplication.I.DocumentPath + "/" + rsqFunc.GetFileName_OnlyName(fileName) + ".unity3d";
                                        System.IO.FileStream fs = new System.IO.FileStream(downloadedFilePath, System.IO.FileMode.Create);
                                        fs.Write(www.bytes, 0, www.bytes.Length);
                                        fs.Close();
                                        // The bundle is unloaded with Unload(true) as soon as
                                        // func_Download returns, so the callback must load or copy
                                        // whatever it needs from the bundle before returning.
                                        if (func_Download != null)
                                        {
                                            func_Download(www.assetBundle, rsqFunc.GetFileName_OnlyName(fileName));
                                        }
                                        www.assetBundle.Unload(true);
                                    }
                                    catch (Exception e)
                                    {
                                        if (func_Download != null) func_Download(null, rsqFunc.GetFileName_OnlyName(fileName));
                                    }
                                }
                                else if (func_Download != null)
                                {
                                    func_Download(null, rsqFunc.GetFileName_OnlyName(fileName));
                                }
                            }
                            SetDownloadStatus(fileName, NETWORK_RECV_RESULT.RECEIVE_COMPLETE);
                        }
                        catch (Exception e)
                        {
                            if (func_Download != null) func_Download(null, rsqFunc.GetFileName_OnlyName(fileName));
                            SetDownloadStatus(fileName, NETWORK_RECV_RESULT.NETWORK_ERROR);
                        }
                    }
                    else
                    {
                        if (func_Download != null) func_Download(null, rsqFunc.GetFileName_OnlyName(fileName));
                        // A transport error reports null to func_Download and records
                        // NETWORK_ERROR, so both the callback and GetDownloadStatus see the
                        // failure.
                        SetDownloadStatus(fileName, NETWORK_RECV_RESULT.NETWORK_ERROR);
                    }
                    break;
                }

                yield return new WaitForSeconds(0.1f);
            }
        }

        // Signals completion without a packet; callers of the file overload of ConnectAndSend get
        // null here even on success.
        if (func_Recv != null) func_Recv(null);

        m_bRequestSend = true;


    }



    #endregion


    /// <summary>
    /// Stops no running coroutine. It reopens the queue gate at once and asks Update to reset
    /// m_ctProcess on the next frame, so the next queued unit can start while earlier work may
    /// still finish and call back.
    /// </summary>
    public void StopNetCoroutine()
    {
        m_bRequestToStopCoroutine = true;
        m_bRequestSend = true;
    }

    /// <summary>
    /// Returns its argument unchanged; its result is exactly the text that gets sent or encoded.
    /// </summary>
    private string ConvertUTF8ToEUCKR(string src)
    {
        return src;
    }

    #region 송수신 패킷 Encode / Decode 관련

    /// <summary>
    /// Fills m_sendStr, and for UTF8 or UNICODE also m_sendData, from the current shared packet
    /// fields. Returns false when serialization or byte encoding yields null. With NONE, m_sendData
    /// keeps its previous contents.
    /// </summary>
    private bool EncodeSendingPacket()
    {
        m_sendStr = ConvertUTF8ToEUCKR(GetEncodeSendingPacket_ToString(m_packetType, m_sendPacket));

        if (m_sendStr == null) return false;

        if (encodingMethod != NETWORK_ENCODING_METHOD.NONE)
        {
            m_sendData = GetEncodeSendingPacket_ToBytes(encodingMethod, m_sendStr);
            if (m_sendData == null) return false;
        }
        return true;
    }

    /// <summary>
    /// Decodes m_recvData or m_recvStr into m_recvPacket for the current packet type. A false
    /// result also covers NEWS_FEED, whose decoder always returns null.
    /// </summary>
    private bool DecodeRecvPacket()
    {
        m_recvPacket = GetDecodeRecvPacket(m_packetType, encodingMethod, m_recvData, m_recvStr);
        if (m_recvPacket != null) return true;
        return false;
    }


    /// <summary>
    /// Each case casts the packet to the concrete send class for its type. A packet whose runtime
    /// class does not match its type throws InvalidCastException and, like any mapping failure,
    /// comes back as null. Types with no case also return null. Adding a packet type takes a case
    /// here, one in GetDecodeRecvPacket and an entry in the URL table in Start.
    /// </summary>
    private string GetEncodeSendingPacket_ToString(NETWORK_PACKET_TYPE packetType, rsqPacket sendPacket)
    {
        try
        {
            switch (packetType)
            {
                case NETWORK_PACKET_TYPE.CONNECT_AND_VER_CHECK:
                    return m_sendJSON.MappingToJson((rsqPacket_send_CONNECT_AND_VER_CHECK)sendPacket);
                case NETWORK_PACKET_TYPE.USER_LOGIN:
                    return m_sendJSON.MappingToJson((rsqPacket_send_USER_LOGIN)sendPacket);
                case NETWORK_PACKET_TYPE.USER_REGIST:
                    return m_sendJSON.MappingToJson((rsqPacket_send_USER_REGIST)sendPacket);
                case NETWORK_PACKET_TYPE.SINGLE_RESULT:
                    return m_sendJSON.MappingToJson((rsqPacket_send_SINGLE_RESULT)sendPacket);
                case NETWORK_PACKET_TYPE.GET_USER_POINT:
                    return m_sendJSON.MappingToJson((rsqPacket_send_GET_USER_POINT)sendPacket);
                case NETWORK_PACKET_TYPE.DOWN_MUSICLIST_AUTH:
                    return m_sendJSON.MappingToJson((rsqPacket_send_DOWN_MUSICLIST)sendPacket);
                case NETWORK_PACKET_TYPE.IAP_POINT__START:
                    return m_sendJSON.MappingToJson((rsqPacket_send_IAP_POINT__START)sendPacket);
                case NETWORK_PACKET_TYPE.IAP_POINT__END:
                    return m_sendJSON.MappingToJson((rsqPacket_send_IAP_POINT__END)sendPacket);
                case NETWORK_PACKET_TYPE.IAP_POINT__END_IOS_RECEIPT:
                    return m_sendJSON.MappingToJson((rsqPacket_send_IAP_POINT__END_IOS_RECEIPT)sendPacket);
                case NETWORK_PACKET_TYPE.REQUEST_MUSIC_DOWNLOAD:
                    return m_sendJSON.MappingToJson((rsqPacket_send_REQUEST_MUSIC_DOWNLOAD)sendPacket);
                case NETWORK_PACKET_TYPE.MUSIC_DOWNLOAD:
                    return m_sendJSON.MappingToJson((rsqPacket_send_FILE_NIO)sendPacket);
                case NETWORK_PACKET_TYPE.BUY_CONTENT_WITH_POINT:
                    return m_sendJSON.MappingToJson((rsqPacket_send_BUY_CONTENT_WITH_POINT)sendPacket);
                case NETWORK_PACKET_TYPE.NEWS_FEED:
                    return m_sendJSON.MappingToJson((rsqPacket_send_NEWS_FEED)sendPacket);
                case NETWORK_PACKET_TYPE.PLAY_REWARD:
                    return m_sendJSON.MappingToJson((rsqPacket_send_PLAY_REWARD)sendPacket);
                case NETWORK_PACKET_TYPE.DOWN_EVENT_LIST:
                    return m_sendJSON.MappingToJson((rsqPacket_send_DOWN_EVENT_LIST)sendPacket);
                case NETWORK_PACKET_TYPE.EVENT_REWARD:
                    return m_sendJSON.MappingToJson((rsqPacket_send_EVENT_REWARD)sendPacket);
                case NETWORK_PACKET_TYPE.RANKING__FIND_ME_SINGLE:
                    return m_sendJSON.MappingToJson((rsqPacket_send_RANKING__FIND_ME_SINGLE)sendPacket);
                case NETWORK_PACKET_TYPE.RANKING__TOTAL_SINGLE:
                    return m_sendJSON.MappingToJson((rsqPacket_send_RANKING__TOTAL_SINGLE)sendPacket);
                case NETWORK_PACKET_TYPE.RANKING__TOTAL_MULTI:
                    return m_sendJSON.MappingToJson((rsqPacket_send_RANKING__TOTAL_MULTI)sendPacket);
                case NETWORK_PACKET_TYPE.RANKING__PER_MUSIC:
                    return m_sendJSON.MappingToJson((rsqPacket_send_RANKING__PER_MUSIC)sendPacket);
                case NETWORK_PACKET_TYPE.RANKING__PER_MUSIC_MY:
                    return m_sendJSON.MappingToJson((rsqPacket_send_RANKING__PER_MUSIC_MY)sendPacket);
                case NETWORK_PACKET_TYPE.QUEST_LIST:
                    return m_sendJSON.MappingToJson((rsqPacket_send_QUEST_LIST)sendPacket);
                case NETWORK_PACKET_TYPE.QUEST_CLEAR:
                    return m_sendJSON.MappingToJson((rsqPacket_send_QUEST_CLEAR)sendPacket);
				case NETWORK_PACKET_TYPE.NOTICE_PAGE_URL:
					return m_sendJSON.MappingToJson((rsqPacket_send_NOTICE_PAGE_URL)sendPacket);
				case NETWORK_PACKET_TYPE.SERVER_MANAGEMENT:
					return m_sendJSON.MappingToJson((rsqPacket_send_SERVER_MANAGEMENT)sendPacket);
				case NETWORK_PACKET_TYPE.POINT_SHOP_LIST:
                return m_sendJSON.MappingToJson((rsqPacket_send_POINT_SHOP_LIST)sendPacket);
				default:
                return null;
            }
        }
        catch (System.Exception e)
        {
            return null;
        }
    }


    /// <summary>
    /// For NONE the result is null and callers send text instead. UNICODE is UTF-16 little-endian,
    /// so "A" becomes the two bytes 0x41 0x00, while UTF8 gives the single byte 0x41.
    /// </summary>
    private byte[] GetEncodeSendingPacket_ToBytes(NETWORK_ENCODING_METHOD encodingType, string strEncodedPacket)
    {
        switch (encodingType)
        {
            case NETWORK_ENCODING_METHOD.NONE:
                return null;
            case NETWORK_ENCODING_METHOD.UTF8:
                return Encoding.UTF8.GetBytes(strEncodedPacket);
            case NETWORK_ENCODING_METHOD.UNICODE:
                return Encoding.Unicode.GetBytes(strEncodedPacket);
            default:
                return null;
        }
    }

    /// <summary>
    /// First turns the bytes into text using the same encoding that was used for sending; with NONE
    /// the given recvStr is used as is. It then maps the JSON onto the response class for the
    /// packet type. Any exception, such as null recvData with UTF8, is caught and returns null,
    /// which callers see the same as a failed request.
    /// </summary>
    private rsqPacket GetDecodeRecvPacket(NETWORK_PACKET_TYPE packetType, NETWORK_ENCODING_METHOD encodingType, byte[] recvData, string recvStr)
    {
        try
        {
            switch (encodingType)
            {
                case NETWORK_ENCODING_METHOD.NONE:
                    break;
                case NETWORK_ENCODING_METHOD.UTF8:
                    recvStr = Encoding.UTF8.GetString(recvData);
                    break;
                case NETWORK_ENCODING_METHOD.UNICODE:
                    recvStr = Encoding.Unicode.GetString(recvData);
                    break;
            }
            switch (packetType)
            {
                case NETWORK_PACKET_TYPE.CONNECT_AND_VER_CHECK:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_CONNECT_AND_VER_CHECK>(recvStr);
                case NETWORK_PACKET_TYPE.USER_LOGIN:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_USER_LOGIN>(recvStr);
                case NETWORK_PACKET_TYPE.USER_REGIST:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_USER_REGIST>(recvStr);
                case NETWORK_PACKET_TYPE.SINGLE_RESULT:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_SINGLE_RESULT>(recvStr);
                case NETWORK_PACKET_TYPE.GET_USER_POINT:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_GET_USER_POINT>(recvStr);
                case NETWORK_PACKET_TYPE.DOWN_MUSICLIST_AUTH:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_DOWN_MUSICLIST>(recvStr);
                case NETWORK_PACKET_TYPE.IAP_POINT__START:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_IAP_POINT__START>(recvStr);
                case NETWORK_PACKET_TYPE.IAP_POINT__END:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_IAP_POINT__END>(recvStr);
                case NETWORK_PACKET_TYPE.IAP_POINT__END_IOS_RECEIPT:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_IAP_POINT__END_IOS_RECEIPT>(recvStr);
                case NETWORK_PACKET_TYPE.REQUEST_MUSIC_DOWNLOAD:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_REQUEST_MUSIC_DOWNLOAD>(recvStr);
                case NETWORK_PACKET_TYPE.MUSIC_DOWNLOAD:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_FILE_NIO>(recvStr);
                case NETWORK_PACKET_TYPE.BUY_CONTENT_WITH_POINT:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_BUY_CONTENT_WITH_POINT>(recvStr);
                case NETWORK_PACKET_TYPE.NEWS_FEED:
                    // News feed replies are not parsed; null is returned without reading recvStr.
                    return null;
                case NETWORK_PACKET_TYPE.PLAY_REWARD:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_PLAY_REWARD>(recvStr);
                case NETWORK_PACKET_TYPE.DOWN_EVENT_LIST:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_DOWN_EVENT_LIST>(recvStr);
                case NETWORK_PACKET_TYPE.EVENT_REWARD:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_EVENT_REWARD>(recvStr);
                case NETWORK_PACKET_TYPE.RANKING__FIND_ME_SINGLE:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_RANKING__FIND_ME_SINGLE>(recvStr);
                case NETWORK_PACKET_TYPE.RANKING__TOTAL_SINGLE:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_RANKING__TOTAL_SINGLE>(recvStr);
                case NETWORK_PACKET_TYPE.RANKING__TOTAL_MULTI:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_RANKING__TOTAL_MULTI>(recvStr);
                case NETWORK_PACKET_TYPE.RANKING__PER_MUSIC:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_RANKING__PER_MUSIC>(recvStr);
                case NETWORK_PACKET_TYPE.RANKING__PER_MUSIC_MY:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_RANKING__PER_MUSIC_MY>(recvStr);
                case NETWORK_PACKET_TYPE.QUEST_LIST:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_QUEST_LIST>(recvStr);
                case NETWORK_PACKET_TYPE.QUEST_CLEAR:
                    return m_recvJSON.MappingToObject<rsqPacket_recv_QUEST_CLEAR>(recvStr);
				case NETWORK_PACKET_TYPE.NOTICE_PAGE_URL:
					return m_recvJSON.MappingToObject<rsqPacket_recv_NOTICE_PAGE_URL>(recvStr);
				case NETWORK_PACKET_TYPE.SERVER_MANAGEMENT:
					return m_recvJSON.MappingToObject<rsqPacket_recv_SERVER_MANAGEMENT>(recvStr);
				case NETWORK_PACKET_TYPE.POINT_SHOP_LIST:
                return m_recvJSON.MappingToObject<rsqPacket_recv_POINT_SHOP_LIST>(recvStr);
				default:
                return null;
            }
        }
        catch (System.Exception e)
        {
            return null;
        }
    }
    #endregion


    #region 파일 다운로드 전용

    public void SetFileDownloadType(FILE_DOWNLOAD_TYPE fileDownloadType)
    {
        // Both ConnectAndSend overloads overwrite this field, so a value set here does not survive
        // a later ConnectAndSend call.
        m_www_FTP_Type = fileDownloadType;
    }

    public Texture2D GetDownloaded_Texture2D()
    {
        return m_www_Texture;
    }

    public AssetBundle GetDownloaded_AssetBundle()
    {
        return m_www_AssetBundle;
    }

    #endregion


    /// <summary>
    /// 네트워크가 사용 가능한 상태인가
    /// </summary>
    public bool IsNetworkAvailable()
    {
        // Returns true for mobile data or local network reachability and false when
        // Application.internetReachability reports NotReachable. It reflects the device's link
        // state, not whether the game server answers.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return true;
        }
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        return false;
    }

    // 다운로드 현재 비율
    public float GetDownloadRatio()
    {
        // Reset to 0 by every ConnectAndSend call.
        return m_downloadRatio;
    }

    /// <summary>
    /// 모든 통신 프로세스를 강제로 종료합니다.
    /// </summary>
    public void StopAllNetworkProcess()
    {
        // Clears the queue and stops every coroutine on this object, so in-flight requests and
        // downloads never call their callbacks, and their status entries remain in WAIT. Opening
        // the gate lets the next newly queued unit start immediately.
        m_bRequestSend = true;
        m_lRequest.Clear();
        StopAllCoroutines();
    }
}
