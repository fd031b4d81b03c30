/// <summary>
/// Holds the game's shared constants and small lookups: build flags, return codes with their log
/// texts, BMS header tags, touch and screen values, scene names, market-dependent IDs and the
/// in-app point catalog. The scene-name and screen-scale properties read UnityEngine.Screen on
/// every access, so their answers follow the current resolution. The market-dependent values switch
/// on MARKET, which ChangeMarket sets. The catalog of eight rsqDefine_BM_Unit entries is built
/// lazily by InitBMList on first use by any point accessor, and SetBM__Point can later rewrite an
/// entry's point amount, description and event flag in place, while items 8 and 9 bypass the
/// catalog and come from fixed switches. The file also defines the catalog entry type, a timed
/// on/off event record, and a base controller that prepares its child list before its Initialize
/// hook runs.
/// </summary>
public static class rsqDefine
{
	// # 버전 # //
	public const string	APP_VER					= "v100";
	
	/// <summary>
	/// Being const, this value is compiled into every caller, so changing it means rebuilding the
	/// code that reads it; the static flags below can instead be changed at run time.
	/// </summary>
	public const bool	IS_DEBUG_MODE			= false; // When release product, you must set 'false'.
	public const bool	IS_DEBUG_LOG			= false; // When release product, you must set 'false'.
	public const bool	IS_TEST_SERVER			= false; // 개발 / 실서버 구분
	
	/// <summary>
	/// These build-variant flags are mutable statics rather than constants, so any code can switch
	/// them at run time and every later read sees the new value.
	/// </summary>
	public static bool	IS_FGT_VER				= false;
	public static bool	IS_FGT_VER2				= false; // 0.38 6가지 패턴
	public static bool	IS_CBT_VER1				= false; // CBT v1.13
	
	public const bool	IS_FREE_VERSION		= true;
	public static bool	IS_ENCODED				= true;
	
	public const float	OBJECT_DESTORY_DELAY	= 0.1f;
	
	/// <summary>
	/// Three separate mutable ints that only make sense when read together as one year, month and
	/// day triple.
	/// </summary>
	public static int	FGT_LIMIT_DATE__YEAR	= 2012;
	public static int	FGT_LIMIT_DATE__MONTH	= 10;
	public static int	FGT_LIMIT_DATE__DAY		= 29;
	
	public static long	MEMORY_COLLETOR_SIZE	= 40000000;
	

	// # 게임 상태 # //
	public const int	STATE_END				= 200;	// 스테이지가 끝났을 때의 상태.
	public const int	STATE_CANCEL			= 300;	// 스테이지가 끝났을 때의 상태.

	/// <summary>
	/// Return codes for I/O and network calls; GetReturnMsg maps each of 0 to 7 to a log text, and
	/// anything else maps to "Undefined Code".
	/// </summary>
	public const int RETURN__OK					= 1;
	public const int RETURN__FAIL				= 0;
	public const int RETURN_ERROR__IO			= 2;
	public const int RETURN_ERROR__UNKNOWN		= 3;
	public const int RETURN_ERROR__RES_NOT_DOWNLOADED	= 4;
	public const int RETURN_ERROR__SERVER_NOT_CONNECTED	= 5;
	public const int RETURN_ERROR__SOCKET_IS_NULL		= 6;
	public const int RETURN_ERROR__FILE_IS_NOT_EXIST	= 7;

	// # 스크린 # //
	public const int	SCREEN_BASE__WIDTH		= 480;
	/// <summary>
	/// With the 480 base width this is the reference layout size that the CONVERT_TO_BASE_SCREEN
	/// properties divide the real screen by.
	/// </summary>
	public const int	SCREEN_BASE__HEIGHT		= 320;

	// # 파일 이름 # //
	public const string	FILE_NAME__MUSIC_LIST	= "rMusicPackList.txt";
	public const string	FILE_NAME__SKIN_LIST	= "rSkinPackList.txt";
	public const string	FILE_NAME__SAVE_DATA	= "rSave.txt";
	public const string	FILE_NAME__SYSTEM_DATA	= "rSystem.txt";
	public const string	FILE_NAME__PURCHASE_LOG	= "rLog.txt";
	public const string	FILE_NAME__EVENT_DATA	= "rEvent.txt";
	public const string	FILE_NAME__NEW_MUSIC	= "rNewMusic.txt";
	
	
	// # 이펙트 타입 # // ; DEPRECATED
	public const int	EFFECT_TYPE__NONE		= 0;
	public const int	EFFECT_TYPE__FADE_IN	= 1;
	public const int	EFFECT_TYPE__FADE_OUT	= 2;
	public const int	EFFECT_TYPE__ANIMATION	= 3;
	

	// # 터치상수 # //
	public const int	NUM_MAX_TOUCH				= 5;
	public const float	TOUCH_FLIP__LENGTH			= 2.0f;
	public const float	TOUCH_FLIP__TIME			= 0.2f;
	
	/// <summary>
	/// Flip direction codes run clockwise from up (1) through right and down to left (4), with 0
	/// meaning no flip was detected.
	/// </summary>
	public const int	TOUCH_FLIP__NONE			= 0;
	public const int	TOUCH_FLIP_DIRECTION__UP		= 1;
	public const int	TOUCH_FLIP_DIRECTION__RIGHT	= 2;
	public const int	TOUCH_FLIP_DIRECTION__DOWN	= 3;
	public const int	TOUCH_FLIP_DIRECTION__LEFT	= 4;
	
	public const int	TOUCH_NUM_MAX_RECORD_LATEST	= 60;
	
	public const float	NOTE_CREATING_TIME_OFFSET	= 5.0f; // 생성 시간이 판정선을 지나고 난 뒤, 화면에서 사라지기까지의 시간.
	
	/// <summary>
	/// Header tags of the BMS chart format, each kept with its leading '#' so a line can be matched
	/// against the tag text directly.
	/// </summary>
	public const string	BMS_TYPE__PLAYER				= "#PLAYER";
	public const string	BMS_TYPE__GENRE					= "#GENRE";
	public const string	BMS_TYPE__TITLE					= "#TITLE";
	public const string	BMS_TYPE__ARTIST				= "#ARTIST";
	public const string	BMS_TYPE__BEAT_PER_BAR			= "#BEAT"; // Beat follows 4/4 at default
	public const string	BMS_TYPE__BPM					= "#BPM";
	public const string	BMS_TYPE__BPM_REAL				= "#BPMREAL";
	public const string	BMS_TYPE__PLAYLEVEL				= "#PLAYLEVEL";
	public const string	BMS_TYPE__RANK					= "#RANK";
	public const string	BMS_TYPE__TOTAL					= "#TOTAL";
	public const string	BMS_TYPE__STARTTIME				= "#START";
	public const string	BMS_TYPE__STAGEFILE				= "#STAGEFILE";
	public const string	BMS_TYPE__WAV_LIST				= "#WAV";
	public const string	BMS_TYPE__BMP_LIST				= "#BMP";
	public const string	BMS_TYPE__DYNAMIC_BPM_LIST		= "#BPM";
	
	public const int	NOTE_FLOW_NUM_COLOR				= 8;
	
	/// <summary>
	/// Resource source codes: 0 means downloaded, 1 means embedded.
	/// </summary>
	public const int	RESOURCE_SRC_TYPE__DOWNLOAD		= 0;
	public const int	RESOURCE_SRC_TYPE__EMBED		= 1;
	/// <summary>
	/// Because NOR is set from RESOURCE_SRC_TYPE__EMBED, casting CHAR_TYPE.NOR to int gives 1, and
	/// changing that constant changes the enum value with it.
	/// </summary>
	public enum CHAR_TYPE { NOR = RESOURCE_SRC_TYPE__EMBED }	// the source the basic profile pictures load from (rsqFileProfileImage)
	
	public const int	RESOURCE_PACK_TYPE__NON_PACKED	= 0;
	public const int	RESOURCE_PACK_TYPE__PACKED		= 1;
	
	/// <summary>
	/// Asset bundle file extension including the leading dot, so it can be appended directly to a
	/// base name.
	/// </summary>
	public const string ASSET_BUNDLE_EXP				= ".unity3d";
	
	#region [SCREEN LOC]
	/// <summary>
	/// Normalized screen positions in the 0 to 1 range; up is 1 and down is 0, so vertical values
	/// grow upward.
	/// </summary>
	public const float SCREEN__LEFT			= 0.0f;
	public const float SCREEN__RIGHT		= 1.0f;
	public const float SCREEN__UP			= 1.0f;
	public const float SCREEN__DOWN			= 0.0f;
	public const float SCREEN__CENTER		= 0.5f;
	#endregion
	
	/// <summary>
	/// A compile-time constant built from Unity's Mathf.PI, roughly 6.2832.
	/// </summary>
	public const float TWO_PI				= UnityEngine.Mathf.PI * 2.0f;
	
	#region [EVENT : GAME(N20120202)]
	/// <summary>
	/// The four loop codes follow a pattern: bit 0 set means loop rather than once, bit 1 set means
	/// live rather than die, so 3 is loop and live and 0 is once and die.
	/// </summary>
	public const int GAME_EVENT_LOOP_TYPE__ONCE_AND_DIE			= 0;
	public const int GAME_EVENT_LOOP_TYPE__LOOP_AND_DIE			= 1;
	public const int GAME_EVENT_LOOP_TYPE__ONCE_AND_LIVE		= 2;
	public const int GAME_EVENT_LOOP_TYPE__LOOP_AND_LIVE		= 3;
	#endregion
	
	public const int MAX_PLAY_NUM			= 99999999;	// 플레이횟수	
	public const int MAX_PRICE				= 999999;	// 최대 보유 음표 금액
	public const int MAX_BOOST_NUM			= 5;	// 한 게임 당 이펙트 최대 갯수

	public const int MIN_EASY_PLAY__FOR_NORMAL_UNLOCK = 0; // 오픈형 곡의 Normal 모드 잠금하기 하진 않음
	public const int MIN_NORMAL_PLAY__FOR_HARD_UNLOCK = 0; // 오픈형 곡의 Hard 모드 잠금하기 하진 않음
	
	public const int MAX_LIMITED_PLAY_COUNT	= 99999;
	
	/// <summary>
	/// Size of the catalog array InitBMList builds; items 0 to 7 live there, while items 8 and 9
	/// are answered by fixed switches instead.
	/// </summary>
	public const int	POINT_SERVICED_NUM						= 8;

	#region [MARKET]
	/// <summary>
	/// Current target market; every market switch in this class reads it, so a change through
	/// ChangeMarket affects all later reads of IDs, game codes, prices for items 8 and 9 and
	/// service checks.
	/// </summary>
	public static TARGET_MARKET MARKET
	{
		get { return m_market; }
	}	
	/// <summary>
	/// Starts at the Android market set in this initializer until ChangeMarket is called.
	/// </summary>
	static TARGET_MARKET m_market = TARGET_MARKET.Android_KT;
	/// <summary>
	/// Assigns the market with no checks; nothing derived from it is cached, since every dependent
	/// value is recomputed on each read, so no refresh step is needed afterwards.
	/// </summary>
	public static void ChangeMarket(TARGET_MARKET market)
	{
		m_market = market;
	}
	
	
	#region [TCP/UDP PROTOCOLS]
	/// <summary>
	/// Packet transport selectors, 0 for TCP and 1 for UDP, kept as mutable statics.
	/// </summary>
	public static byte JPACEKT_TCP				= 0;
	public static byte JPACEKT_UDP				= 1;

	/// <summary>
	/// Command IDs as mutable static shorts: the file, note, mail, database, billing, user and
	/// backup commands take 240 to 246, the gateway and HTTP response codes 208 and 209,
	/// ANBGATEWAY_CMD 250, and JCMD_SYSTEM and JERR_NONE share 255.
	/// </summary>
	public static short JCMD_SYSTEM						= 255;
	public static short FILE_TRANSFER_CMD				= 240;
	public static short NOTE_CMD						= 241;
	public static short MAIL_CMD						= 242;
	public static short DATABASE_CMD					= 243;	
	public static short BILLING_CMD						= 244;
	public static short USER_CMD						= 245;
	public static short FILE_BACKUP_CMD					= 246;
	
	
	public static short HTTP_RESPONSE_CMD				= 209;
	public static short JCMD_GATEWAY					= 208;
	
	public static short ANBGATEWAY_CMD					= 250;
	
	public static short JERR_NONE						= 255;
	#endregion
	
	
	/// <summary>
	/// Application identifier for the current market; any market value without its own case falls
	/// to the default, which returns the same string as the iOS case.
	/// </summary>
	public static string APP_ID
	{
		get
		{
			switch(MARKET)
			{
				case TARGET_MARKET.iOS				: return "com.ixnolor.rhythmsquare";
				case TARGET_MARKET.PC				: return "com.ixnolor.rhythmsquare_pc";
				case TARGET_MARKET.Android_SKT		: return "com.jalvetro.rhythmsquare_skt";
				case TARGET_MARKET.Android_LGT		: return "com.jalvetro.rhythmsquare_lgt";
				case TARGET_MARKET.Android_KT		: return "com.jalvetro.rhythmsquare_kt";
				case TARGET_MARKET.Android_Google	: return "com.jalvetro.rhythmsquare_google"; // Android and so on
				case TARGET_MARKET.Android_Etc		: return "com.ixnolor.jalvetro.rhythmsquare_etc"; // Android and so on
				default								: return "com.ixnolor.rhythmsquare"; // Android and so on
			}
		}
	}
	
	/// <summary>
	/// Turns a RETURN_ code into a short English log text; codes 0 to 7 each have a case, and every
	/// other integer, negative ones included, yields "Undefined Code".
	/// </summary>
	public static string GetReturnMsg(int returnCode)
	{
		
		switch(returnCode)
		{
			case RETURN__OK				: return "RETURN OK";
			case RETURN__FAIL			: return "RETURN FAIL";
			case RETURN_ERROR__IO		: return "RETURN ERROR : FILE I/O";
			case RETURN_ERROR__UNKNOWN	: return "RETURN ERROR : Unknown";
			case RETURN_ERROR__RES_NOT_DOWNLOADED	: return "RETURN ERROR : Res Not Downloaded";
			case RETURN_ERROR__SERVER_NOT_CONNECTED	: return "RETURN ERROR : Not Connect to Server";
			case RETURN_ERROR__SOCKET_IS_NULL		: return "RETURN ERROR : Socket is Null";
			case RETURN_ERROR__FILE_IS_NOT_EXIST	: return "RETURN ERROR : File is not exist";
			default						: return "Undefined Code";
		}
	}
	
	/// <summary>
	/// Each network error text is fetched through rsqStringTable.I.GetText on every read and never
	/// cached here, so it follows whatever string table content is present at the moment of
	/// reading.
	/// </summary>
	public static string NET_ERROR_MSG__TIME_OUT						{ get { return rsqStringTable.I.GetText("포인트샵_결제에러_원인_접속시간"); } }
	public static string NET_ERROR_MSG__CONNECT_BUT_FAIL				{ get { return rsqStringTable.I.GetText("포인트샵_결제에러_원인_요청에러"); } }
	public static string NET_ERROR_MSG__CONNECT_ERROR					{ get { return rsqStringTable.I.GetText("포인트샵_결제에러_원인_서버접속"); } }
	public static string NET_ERROR_MSG__IAP_NOT_CONNECT_TO_SERVER		{ get { return rsqStringTable.I.GetText("포인트샵_결제에러_원인_카라멜서버"); } }
	public static string NET_ERROR_MSG__IAP_NOT_CONNECT_TO_APPSTORE		{ get { return rsqStringTable.I.GetText("포인트샵_결제에러_원인_앱스토어"); } }
	public static string NET_ERROR_MSG__IAP_NOT_CONNECT_TO_SERVER_AFTER_IAP	{ get { return rsqStringTable.I.GetText("포인트샵_결제에러_원인_앱스토어유실"); } }
	public static string NET_ERROR_MSG__INVALID_DEVICE					{ get { return rsqStringTable.I.GetText("포인트샵_결제에러_원인_중복계정"); } }
	
	#endregion
	

	/// <summary>
	/// Scene names; the fixed ones up to LEVEL__CONNECT_SERVER do not depend on resolution.
	/// </summary>
	public static string LEVEL__SPLASH						{ get { return "scnSplash"; } }
	public static string LEVEL__LOGO						{ get { return "scnLogo"; } }
	public static string LEVEL__OPENING						{ get { return "scnOpening"; } }
	
	public static string LEVEL__FIRST_NETWORK				{ get { return "scnFirstNetwork"; } } // ; AppState.LauchApp
	public static string LEVEL__START						{ get { return "scnStartScene";} }	
	public static string LEVEL__CONNECT_SERVER				{ get { return "scnConnectToServer"; } }
	
	/// <summary>
	/// Resolution-dependent scene names pick the "_HD" variant when IS_HD_RESOLUTION holds at the
	/// time of reading; a 1280-wide screen gets "scnMainMenu_HD", a 960-wide one "scnMainMenu".
	/// </summary>
	public static string LEVEL__MAIN_MENU					{ get { return IS_HD_RESOLUTION ? "scnMainMenu_HD" : "scnMainMenu"; } }
	public static string LEVEL__SELECT_MUSIC				{ get { return IS_HD_RESOLUTION ? "scnSelectMusic_HD" : "scnSelectMusic"; } }
	public static string LEVEL__SELECT_DIFFICULTY			{ get { return IS_HD_RESOLUTION ? "scnSelectDifficulty_HD" : "scnSelectDifficulty"; } }
	public static string LEVEL__GAME_LOADING				{ get { return IS_HD_RESOLUTION ? "scnGameLoading_HD" : "scnGameLoading"; } }
	public static string LEVEL__GAME_RESULT					{ get { return IS_HD_RESOLUTION ? "scnTUX_TestUI_3_GameResult" : "scnTUX_TestUI_3_GameResult"; } }

	public static string LEVEL__GAME_FAIL					{ get { return  IS_HD_RESOLUTION ? "scnGameFail_HD" : "scnGameFail"; } }
	
	public static string LEVEL__TUTORIAL					{ get { return IS_HD_RESOLUTION ? "scnTutorial_HD" : "scnTutorial"; } }
	
	public static string LEVEL__TEST_GAME 					{ get { return  "scnTest"; } }
	public static string LEVEL__MAIN_GAME 					{ get { return  "scnGameBase"; } }
	
	public static string LEVEL__TUTORIAL_GAME 				{ get { return  "scnGameTutorial"; } }
	
	public static string LEVEL__SHOP__POINT	 				{ get { return  IS_HD_RESOLUTION ? "scnShop_00point_HD" : "scnShop_00point"; } }
	/// <summary>
	/// The music and skin shop scenes have one name regardless of resolution, unlike the point shop
	/// above.
	/// </summary>
	public static string LEVEL__SHOP__MUSIC	 				{ get { return  "scnShop_02music"; } }
	public static string LEVEL__SHOP__SKIN	 				{ get { return  "scnShop_01skin"; } }

	public static string LEVEL__MY_SPACE__RECORD			{ get { return IS_HD_RESOLUTION ? "scnMySpace_01_MYSCORE_HD" : "scnMySpace_01_MYSCORE"; } }
	public static string LEVEL__MY_SPACE__REPLAY			{ get { return  "scnMySpace_02_REPLAY"; } }
	public static string LEVEL__MY_SPACE__SKIN				{ get { return  "scnMySpace_00_MYSKIN"; } }
	
	public static string LEVEL__OPTION						{ get { return  IS_HD_RESOLUTION ? "scnOption_HD" : "scnOption"; } }
	
	public static string LEVEL__MULTI_SYNC					{ get { return IS_HD_RESOLUTION ? "scnMultiSync_HD" : "scnMultiSync"; } }
	public static string LEVEL__MULTI_SETTING				{ get { return IS_HD_RESOLUTION ? "scnMultiSetting_HD" : "scnMultiSetting"; } }
	public static string LEVEL__MULTI_EXCHANGE_MUSIC		{ get { return  "scnMultiExchangeMusic"; } }
	public static string LEVEL__MULTI_SELECT_MUSIC			{ get { return IS_HD_RESOLUTION ? "scnMultiSelectMusic_HD" : "scnMultiSelectMusic"; } }

	public static string	LEVEL__ONLINE_MAINMENU					{ get { return  IS_HD_RESOLUTION ? "scnOnlineMainMenu_HD" : "scnOnlineMainMenu"; } }
	public static string	LEVEL__ONLINE_GAMEROOM					{ get { return  IS_HD_RESOLUTION ? "scnOnlineGameRoom_HD" : "scnOnlineGameRoom"; } }
	public static string	LEVEL__ONLINE_ROOMLIST					{ get { return  IS_HD_RESOLUTION ? "scnOnlineRoomList_HD" : "scnOnlineRoomList"; } }
	public static string	LEVEL__ONLINE_RESULT					{ get { return  IS_HD_RESOLUTION ? "scnOnlineGameResult_HD" : "scnOnlineGameResult"; } }

	public static string LEVEL__USER_DATA					{ get { return "scnUserData"; } }
	
	public static string LEVEL__INTERSECTION 				{ get { return  "scnIntersection"; } }
	public static string LEVEL__NATIVE 						{ get { return  "scnNative"; } }
	public static string LEVEL__WAIT 						{ get { return  "scnWait"; } }
	
	public static string LEVEL__INTERSECTION_IMAGE 			{ get { return  "scnIntersection_ImageProcess"; } }
	

	// # 스크린 # //
	public static int	SCREEN_WIDTH			{ get { return UnityEngine.Screen.width; } }
	public static int	SCREEN_HEIGHT			{ get { return UnityEngine.Screen.height; } }
	
	/// <summary>
	/// Scale from the 480 by 320 base layout to the live screen, computed per read; 960 by 640
	/// gives 2.0 on both axes, and the float cast keeps fractions, so a 720-wide screen gives 1.5
	/// rather than 1.
	/// </summary>
	public static float	CONVERT_TO_BASE_SCREEN__WIDTH		{ get { return UnityEngine.Screen.width/(float)SCREEN_BASE__WIDTH; } }
	public static float	CONVERT_TO_BASE_SCREEN__HEIGHT		{ get { return UnityEngine.Screen.height/(float)SCREEN_BASE__HEIGHT; } }
	
	/// <summary>
	/// HD is decided by width alone, at least 1000 pixels; a 1000 by 600 screen counts as HD while
	/// 960 by 640 does not.
	/// </summary>
	public static bool	IS_HD_RESOLUTION		{ get { return UnityEngine.Screen.width >= 1000; } }
	
	
	
	#region [BILLING MANAGER METHODS]
	/// <summary>
	/// Catalog of point items 0 to 7, null until InitBMList runs; each accessor below calls
	/// InitBMList when it is null, so any of them can be the first use.
	/// </summary>
	private static rsqDefine_BM_Unit[] m_lBM;

	/// <summary>
	/// Builds the eight entries only while the array is still null, so later calls keep any changes
	/// made by SetBM__Point. Arguments are, in order, the iOS ID, three carrier IDs, the two
	/// remaining Android IDs (left empty here), point amount, display price, description and event
	/// flag.
	/// </summary>
	public static void InitBMList()
	{
		if(m_lBM == null)
		{
			m_lBM = new rsqDefine_BM_Unit[POINT_SERVICED_NUM];
			
			m_lBM[0] = new rsqDefine_BM_Unit(
								"com.ixnolor.RSitem0099",		// iOS
								"900676778", // SKT
								"51200011192182", // KT
								"Q02D10305275", // LGT
								string.Empty, // Android
								string.Empty, // Android And Etc
								100, // Point 
								"1,000원", // Price
								"100음표를 구입합니다.", // Description
								false); // Event 
			m_lBM[1] = new rsqDefine_BM_Unit(
								"com.ixnolor.RSitem0299",		// iOS
								"900676779", // SKT
								"51200011192194", // KT
								"Q02D10305276", // LGT
								string.Empty, // Android
								string.Empty, // Android And Etc
								320, // Point 
								"3,000원", // Price
								"320음표를 구입합니다.", // Description
								false); // Event 
			m_lBM[2] = new rsqDefine_BM_Unit(
								"com.ixnolor.RSitem0499",		// iOS
								"900676780", // SKT
								"51200011192200", // KT
								"Q02D10305277", // LGT
								string.Empty, // Android
								string.Empty, // Android And Etc
								550, // Point 
								"5,000원", // Price
								"550음표를 구입합니다.", // Description
								false); // Event 
			// The point amount is written as a difference, 1920 - 720 = 1200, which matches the
			// amount in the description.
			m_lBM[3] = new rsqDefine_BM_Unit(
								"com.ixnolor.RSitem0999",		// iOS
								"900676781", // SKT
								"51200011192211", // KT
								"Q02D10305278", // LGT
								string.Empty, // Android
								string.Empty, // Android And Etc
								1920-720, // Point 
								"10,000원", // Price
								"1200음표를 구입합니다.", // Description
								false); // Event 
			// 3760 - 1260 evaluates to 2500 points, matching the description.
			m_lBM[4] = new rsqDefine_BM_Unit(
								"com.ixnolor.RSitem1499",		// iOS
								"900676782", // SKT
								"51200011192215", // KT
								"Q02D10305279", // LGT
								string.Empty, // Android
								string.Empty, // Android And Etc
								3760-1260, // Point 
								"20,000원", // Price
								"2500음표를 구입합니다.", // Description
								false); // Event 
			m_lBM[5] = new rsqDefine_BM_Unit(
								"com.ixnolor.RSitem1999",		// iOS
								"900676783", // SKT
								"51200011192220", // KT
								"Q02D10305280", // LGT
								string.Empty, // Android
								string.Empty, // Android And Etc
								7000, // Point 
								"50,000원", // Price
								"7000음표를 구입합니다.", // Description
								false); // Event 
			m_lBM[6] = new rsqDefine_BM_Unit(
								"com.ixnolor.RSitem2999",		// iOS
								"900676784", // SKT
								"51200011192224", // KT
								"Q02D10305281", // LGT
								string.Empty, // Android
								string.Empty, // Android And Etc
								10000, // Point 
								"70,000원", // Price
								"10000음표를 구입합니다.", // Description
								false ); // Event 
			// 1500 * 10 evaluates to 15000 points, matching the description.
			m_lBM[7] = new rsqDefine_BM_Unit(
								"com.ixnolor.RSitem4999",		// iOS
								"900676785", // SKT
								"51200011192227", // KT
								"Q02D10305282", // LGT
								string.Empty, // Android
								string.Empty, // Android And Etc
								1500*10, // Point 
								"100,000원", // Price
								"15000음표를 구입합니다.", // Description
								false ); // Event 
		}
	}
	
	/// <summary>
	/// Overwrites point, description and event flag on every catalog entry whose ID for any market
	/// equals PID; price and IDs stay. The loop does not stop at the first match, and since both
	/// remaining Android IDs are blank in all eight entries, an empty PID updates all of them,
	/// while a PID found nowhere changes nothing. Example: item 3's iOS ID with 1500 makes
	/// POINT_VALUE__ITEM_3 return 1500.
	/// </summary>
	public static void SetBM__Point(string PID, int Point, string Desc, bool IsEvent)
	{
	  if(m_lBM == null) InitBMList();
	  
	  for(int i = 0; i < m_lBM.Length; i++)
	  {
		if(m_lBM[i].IsPIDEqual(PID))
		{
		  m_lBM[i].SetBM(Point, Desc, IsEvent);
		}
	  }
	}


	/// <summary>
	/// Returns the catalog item's ID for the current market; iPoint must be 0 to 7 or the array
	/// index throws. PC and any unlisted market fall to the last Android ID, which InitBMList
	/// leaves empty, so those markets get an empty string.
	/// </summary>
	private static string GetPID_PerMarket(int iPoint)
	{
		if(m_lBM == null) InitBMList();

		switch(MARKET)
		{
			case TARGET_MARKET.iOS				: return m_lBM[iPoint].PID_iOS;
			case TARGET_MARKET.Android_SKT		: return m_lBM[iPoint].PID_SKT;
			case TARGET_MARKET.Android_KT		: return m_lBM[iPoint].PID_KT;
			case TARGET_MARKET.Android_LGT		: return m_lBM[iPoint].PID_LGT;
			case TARGET_MARKET.Android_Google	: return m_lBM[iPoint].PID_Google;
			case TARGET_MARKET.Android_Etc		: return m_lBM[iPoint].PID_Etc;
			default								: return m_lBM[iPoint].PID_Etc;
		}
	}

	/// <summary>
	/// Items 0 to 7 resolve through the catalog for the current market at each read.
	/// </summary>
	public static string POINT_PID_APP_STORE__ITEM_0 { get { return GetPID_PerMarket(0); } }
	public static string POINT_PID_APP_STORE__ITEM_1 { get { return GetPID_PerMarket(1); } }
	public static string POINT_PID_APP_STORE__ITEM_2 { get { return GetPID_PerMarket(2); } }
	public static string POINT_PID_APP_STORE__ITEM_3 { get { return GetPID_PerMarket(3); } }
	public static string POINT_PID_APP_STORE__ITEM_4 { get { return GetPID_PerMarket(4); } }
	public static string POINT_PID_APP_STORE__ITEM_5 { get { return GetPID_PerMarket(5); } }
	public static string POINT_PID_APP_STORE__ITEM_6 { get { return GetPID_PerMarket(6); } }
	public static string POINT_PID_APP_STORE__ITEM_7 { get { return GetPID_PerMarket(7); } }
	/// <summary>
	/// Items 8 and 9 are not in the catalog: their IDs are fixed per market, both items return
	/// identical strings, and every non-iOS market shares one value.
	/// </summary>
	public static string POINT_PID_APP_STORE__ITEM_8
	{ 
		get
		{
			switch(MARKET)
			{
				case TARGET_MARKET.iOS				: return "com.ixnolor.RSitem4999";
				case TARGET_MARKET.Android_SKT		: return "0900432918";
				case TARGET_MARKET.Android_KT		: return "0900432918";
				case TARGET_MARKET.Android_LGT		: return "0900432918";
				case TARGET_MARKET.Android_Google	: return "0900432918";
				case TARGET_MARKET.Android_Etc		: return "0900432918";
				default								: return "0900432918";
			}
		}
	}
	public static string POINT_PID_APP_STORE__ITEM_9
	{ 
		get
		{
			switch(MARKET)
			{
				case TARGET_MARKET.iOS				: return "com.ixnolor.RSitem4999";
				case TARGET_MARKET.Android_SKT		: return "0900432918";
				case TARGET_MARKET.Android_KT		: return "0900432918";
				case TARGET_MARKET.Android_LGT		: return "0900432918";
				case TARGET_MARKET.Android_Google	: return "0900432918";
				case TARGET_MARKET.Android_Etc		: return "0900432918";
				default								: return "0900432918";
			}
		}
	}
	
	/// <summary>
	/// Reads the display price straight from the catalog without looking at the market; iPoint must
	/// be 0 to 7.
	/// </summary>
	private static string GetPrice_PerMarket(int iPoint)
	{
		if(m_lBM == null) InitBMList();
		return m_lBM[iPoint].Price;
	}
	public static string POINT_PRICE__ITEM_0		{ get { return GetPrice_PerMarket(0); } }
	public static string POINT_PRICE__ITEM_1		{ get { return GetPrice_PerMarket(1); } }
	public static string POINT_PRICE__ITEM_2		{ get { return GetPrice_PerMarket(2); } }
	public static string POINT_PRICE__ITEM_3		{ get { return GetPrice_PerMarket(3); } }
	public static string POINT_PRICE__ITEM_4		{ get { return GetPrice_PerMarket(4); } }
	public static string POINT_PRICE__ITEM_5		{ get { return GetPrice_PerMarket(5); } }
	public static string POINT_PRICE__ITEM_6		{ get { return GetPrice_PerMarket(6); } }
	public static string POINT_PRICE__ITEM_7		{ get { return GetPrice_PerMarket(7); } }
	/// <summary>
	/// Items 8 and 9 have fixed prices: a dollar text on iOS and a won text on every other market.
	/// </summary>
	public static string POINT_PRICE__ITEM_8
	{ 
		get
		{
			switch(MARKET)
			{
				case TARGET_MARKET.iOS				: return "69.99$";
				case TARGET_MARKET.Android_SKT		: return "70000원";
				case TARGET_MARKET.Android_KT		: return "70000원";
				case TARGET_MARKET.Android_LGT		: return "70000원";
				case TARGET_MARKET.Android_Google	: return "70000원";
				case TARGET_MARKET.Android_Etc		: return "70000원";
				default								: return "70000원";
			}
		}
	}
	public static string POINT_PRICE__ITEM_9
	{ 
		get
		{
			switch(MARKET)
			{
				case TARGET_MARKET.iOS				: return "99.99$";
				case TARGET_MARKET.Android_SKT		: return "100000원";
				case TARGET_MARKET.Android_KT		: return "100000원";
				case TARGET_MARKET.Android_LGT		: return "100000원";
				case TARGET_MARKET.Android_Google	: return "100000원";
				case TARGET_MARKET.Android_Etc		: return "100000원";
				default								: return "100000원";
			}
		}
	}
	
	/// <summary>
	/// Reads the catalog point amount, which reflects any override made by SetBM__Point; iPoint
	/// must be 0 to 7.
	/// </summary>
	private static int GetPoint_PerMarket(int iPoint)
	{
		if(m_lBM == null) InitBMList();
		return m_lBM[iPoint].Point;
	}
	public static int POINT_VALUE__ITEM_0	{ get { return GetPoint_PerMarket(0); } }
	public static int POINT_VALUE__ITEM_1	{ get { return GetPoint_PerMarket(1); } }
	public static int POINT_VALUE__ITEM_2	{ get { return GetPoint_PerMarket(2); } }
	public static int POINT_VALUE__ITEM_3	{ get { return GetPoint_PerMarket(3); } }
	public static int POINT_VALUE__ITEM_4	{ get { return GetPoint_PerMarket(4); } }
	public static int POINT_VALUE__ITEM_5	{ get { return GetPoint_PerMarket(5); } }
	public static int POINT_VALUE__ITEM_6	{ get { return GetPoint_PerMarket(6); } }
	public static int POINT_VALUE__ITEM_7	{ get { return GetPoint_PerMarket(7); } }
	/// <summary>
	/// Fixed amounts, 140000 for item 8 and 200000 for item 9, identical in every market.
	/// </summary>
	public static int POINT_VALUE__ITEM_8
	{ 
		get
		{
			switch(MARKET)
			{
				case TARGET_MARKET.iOS				: return 140000;
				case TARGET_MARKET.Android_SKT		: return 140000;
				case TARGET_MARKET.Android_KT		: return 140000;
				case TARGET_MARKET.Android_LGT		: return 140000;
				case TARGET_MARKET.Android_Google	: return 140000;
				case TARGET_MARKET.Android_Etc		: return 140000;
				default								: return 140000;
			}
		}
	}
	public static int POINT_VALUE__ITEM_9
	{ 
		get
		{
			switch(MARKET)
			{
				case TARGET_MARKET.iOS				: return 200000;
				case TARGET_MARKET.Android_SKT		: return 200000;
				case TARGET_MARKET.Android_KT		: return 200000;
				case TARGET_MARKET.Android_LGT		: return 200000;
				case TARGET_MARKET.Android_Google	: return 200000;
				case TARGET_MARKET.Android_Etc		: return 200000;
				default								: return 200000;
			}
		}
	}

	
	/// <summary>
	/// Tells whether a shop item index is offered in the current market: iOS, two carrier markets
	/// and the last Android market accept 0 to 7, the two remaining Android markets only 0 to 5,
	/// and PC or any unlisted market returns false. Items 8 and 9 are never reported as offered;
	/// index 6, for example, is true on iOS but false on the markets capped at 5.
	/// </summary>
	public static bool IsPointServiced(int iPoint)
	{
		switch(MARKET)
		{
			case TARGET_MARKET.iOS				: { if(iPoint >= 0 && iPoint <= 7) return true; else return false; }
			case TARGET_MARKET.Android_SKT		: { if(iPoint >= 0 && iPoint <= 7) return true; else return false; }
			case TARGET_MARKET.Android_KT		: { if(iPoint >= 0 && iPoint <= 7) return true; else return false; }
			case TARGET_MARKET.Android_LGT		: { if(iPoint >= 0 && iPoint <= 5) return true; else return false; }
			case TARGET_MARKET.Android_Google	: { if(iPoint >= 0 && iPoint <= 5) return true; else return false; }
			case TARGET_MARKET.Android_Etc		: { if(iPoint >= 0 && iPoint <= 7) return true; else return false; }
			default								: return false;
		}		
	}

	
	/// <summary>
	/// Maps a shop slot to a point item index one to one for 0 to 9 and returns -1 for anything
	/// else, so a caller can test the result before passing it to the GetPoint__ methods.
	/// </summary>
	public static int GetPoint__Index(int iShop)
	{
		switch(iShop)
		{
			case 0		:	return 0; 
			case 1		:	return 1;
			case 2		:	return 2; 
			case 3		:	return 3; 
			case 4		:	return 4; 
			case 5		:	return 5; 
			case 6		:	return 6; 
			case 7		:	return 7; 
			case 8		:	return 8; 
			case 9		:	return 9; 
			default		:	return -1;
		}		
	}

	/// <summary>
	/// Dispatches 0 to 9 to the matching value property, reaching the catalog for 0 to 7 and the
	/// fixed amounts for 8 and 9; any other index yields -1 instead of throwing.
	/// </summary>
	public static int GetPoint__Value(int iPoint)
	{
		switch(iPoint)
		{
			case 0	:	return POINT_VALUE__ITEM_0;
			case 1	:	return POINT_VALUE__ITEM_1;
			case 2	:	return POINT_VALUE__ITEM_2;
			case 3	:	return POINT_VALUE__ITEM_3;
			case 4	:	return POINT_VALUE__ITEM_4;
			case 5	:	return POINT_VALUE__ITEM_5;
			case 6	:	return POINT_VALUE__ITEM_6;
			case 7	:	return POINT_VALUE__ITEM_7;
			case 8	:	return POINT_VALUE__ITEM_8;
			case 9	:	return POINT_VALUE__ITEM_9;
			default	:	return -1;
		}		
	}
	
	/// <summary>
	/// Reads the event flag straight from the catalog with no range switch, so unlike
	/// GetPoint__Value it accepts only 0 to 7, because items 8 and 9 have no catalog entry.
	/// </summary>
	public static bool IsPoint_Event(int iPoint)
	{
		if(m_lBM == null) InitBMList();
		
		return m_lBM[iPoint].IsEvent;
	}
	
	
	/// <summary>
	/// Same dispatch as GetPoint__Value but for display prices; indexes outside 0 to 9 give an
	/// empty string.
	/// </summary>
	public static string GetPoint__Price(int iPoint)
	{
		switch(iPoint)
		{
			case 0	:	return POINT_PRICE__ITEM_0;
			case 1	:	return POINT_PRICE__ITEM_1;
			case 2	:	return POINT_PRICE__ITEM_2;
			case 3	:	return POINT_PRICE__ITEM_3;
			case 4	:	return POINT_PRICE__ITEM_4;
			case 5	:	return POINT_PRICE__ITEM_5;
			case 6	:	return POINT_PRICE__ITEM_6;
			case 7	:	return POINT_PRICE__ITEM_7;
			case 8	:	return POINT_PRICE__ITEM_8;
			case 9	:	return POINT_PRICE__ITEM_9;
			default	:	return string.Empty;
		}		
	}

	/// <summary>
	/// Same dispatch for market IDs; outside 0 to 9 gives an empty string, which catalog items also
	/// return on markets whose ID is blank, so an empty result alone does not tell the two cases
	/// apart.
	/// </summary>
	public static string GetPoint__PID(int iPoint)
	{
		switch(iPoint)
		{
			case 0	:	return POINT_PID_APP_STORE__ITEM_0;
			case 1	:	return POINT_PID_APP_STORE__ITEM_1;
			case 2	:	return POINT_PID_APP_STORE__ITEM_2;
			case 3	:	return POINT_PID_APP_STORE__ITEM_3;
			case 4	:	return POINT_PID_APP_STORE__ITEM_4;
			case 5	:	return POINT_PID_APP_STORE__ITEM_5;
			case 6	:	return POINT_PID_APP_STORE__ITEM_6;
			case 7	:	return POINT_PID_APP_STORE__ITEM_7;
			case 8	:	return POINT_PID_APP_STORE__ITEM_8;
			case 9	:	return POINT_PID_APP_STORE__ITEM_9;
			default	:	return string.Empty;
		}		
	}
	
	

	#endregion
	
	
	#region [GAME CODE]
	/// <summary>
	/// Game code for the current market; PC and any market value without its own case get
	/// "DefaultCode".
	/// </summary>
	public static string GAME_CODE
	{
		get
		{
			switch(MARKET)
			{
				case TARGET_MARKET.iOS				: return "M004A230";
				case TARGET_MARKET.Android_SKT		: return "M004A100";
				case TARGET_MARKET.Android_KT		: return "M004A_KT";
				case TARGET_MARKET.Android_LGT		: return "M004A_LGT";
				case TARGET_MARKET.Android_Google	: return "M004A_GOOGLE";
				case TARGET_MARKET.Android_Etc		: return "M004A_ETC";
				default								: return "DefaultCode";
			}
		}
	}
	
	public static string GAME_NAME
	{
		get
		{
			return "리듬스퀘어";
		}
	}
	#endregion
	
	#region [USER TYPE] : PLAYER_AUTH_TYPE / PLAYER_GENDER (rsqEnum) under the names scnSplash uses
	/// <summary>
	/// Exposes PLAYER_AUTH_TYPE.NONE under the nested name PLAYER_TYPE.NONE; as a const it is
	/// compiled into each caller.
	/// </summary>
	public static class PLAYER_TYPE
	{
		public const PLAYER_AUTH_TYPE NONE = PLAYER_AUTH_TYPE.NONE;
	}
	
	/// <summary>
	/// Wraps a PLAYER_GENDER under the name GENDER_TYPE: wrapping needs an explicit cast,
	/// unwrapping is implicit, and a default GENDER_TYPE holds the enum's zero value.
	/// </summary>
	public struct GENDER_TYPE
	{
		private PLAYER_GENDER m_gender;
		public static explicit operator GENDER_TYPE(PLAYER_GENDER gender) { GENDER_TYPE g; g.m_gender = gender; return g; }
		public static implicit operator PLAYER_GENDER(GENDER_TYPE g) { return g.m_gender; }
	}
	#endregion
}

/// <summary>
/// One catalog entry holding an item ID per market, a point amount, display price, description and
/// event flag. The constructor assigns every field, replacing the initializers; afterwards SetBM
/// changes the point amount, description and event flag while the IDs and price keep their
/// constructed values.
/// </summary>
public class rsqDefine_BM_Unit
{
	public string PID_iOS = string.Empty;
	public string PID_SKT = string.Empty;
	public string PID_KT = string.Empty;
	public string PID_LGT = string.Empty;
	public string PID_Google = string.Empty;
	public string PID_Etc = string.Empty;
	public int Point;
	public string Price = "원";
	public string Description = string.Empty;
	public bool IsEvent;
	
	
	public rsqDefine_BM_Unit(string _PID_iOS, string _PID_SKT, string _PID_KT, string _PID_LGT, string _PID_Google, string _PID_Etc, int _Point, string _Price, string _Description, bool _IsEvent)
	{
		PID_iOS = _PID_iOS;
		PID_SKT = _PID_SKT;
		PID_KT = _PID_KT;
		PID_LGT = _PID_LGT;
		PID_Google = _PID_Google;
		PID_Etc = _PID_Etc;
		
		Point = _Point;
		Price = _Price;
		Description = _Description;
		IsEvent = _IsEvent;
	}
	
	public void SetBM(int _Point, string _Desc, bool _IsEvent)
	{
		Point = _Point;
		Description = _Desc;
		IsEvent = _IsEvent;
	}
	
	/// <summary>
	/// Compares PID with each market's ID using ordinal, case-sensitive string equality and returns
	/// at the first hit, so an entry matches when any market uses that ID; an empty PID matches any
	/// entry with a blank ID.
	/// </summary>
	public bool IsPIDEqual(string PID)
	{
		if(PID == PID_iOS)			return true;
		if(PID == PID_SKT)			return true;
		if(PID == PID_KT)			return true;
		if(PID == PID_LGT)			return true;
		if(PID == PID_Google)		return true;
		if(PID == PID_Etc)			return true;
		
		return false;
	}
}

/// <summary>
/// A timed on/off flag: it starts off with creation time 0, SetCreateTime stores a caller-supplied
/// time that CREATE_TIME reports, and ON, OFF and Toggle change the flag that IsOn reads.
/// </summary>
public class rsqEvent
{
	protected float m_tCreate;
	protected bool m_bON;
	
	public rsqEvent()
	{
		m_tCreate = 0;
		m_bON = false;
	}
	public void SetCreateTime(float time)
	{
		m_tCreate = time;
	}
	public float CREATE_TIME
	{
		get { return m_tCreate; }
	}
	public void ON()
	{
		m_bON = true;
	}
	public void OFF()
	{
		m_bON = false;
	}
	public void Toggle()
	{
		m_bON = !m_bON;
	}
	public bool IsOn()
	{
		return m_bON;
	}
	
}

/// <summary>
/// Base for event-driven controllers whose subclasses override the empty hooks for initializing,
/// setting parameters, starting and ending an event.
/// </summary>
public class rsqEventableController : rsqBasicObject
{
	protected System.Collections.Generic.List<rsqEventableController> m_lChildEventableObj;

	public bool destroyAutomatically;
	
	/// <summary>
	/// The child list must exist before Initialize runs, since a subclass's Initialize may use it;
	/// swapping these two lines would leave it null during that call.
	/// </summary>
	protected override void BasicInitialize()
	{
		m_lChildEventableObj = new System.Collections.Generic.List<rsqEventableController>();
		
		Initialize();
	}

	protected virtual void Initialize()
	{
		// Override This
	}
	
	protected virtual void StartEvent()
	{
		// Override This
	}
	
	/// <summary>
	/// The default does nothing; the three ints and three floats carry meaning only in a subclass
	/// override.
	/// </summary>
	protected virtual void SetEventParam(int iParam1, int iParam2, int iParam3, float fParam1, float fParam2, float fParam3)
	{
		// Override This
	}
	
	protected virtual void EndEvent()
	{
		// Override This
	}
}
