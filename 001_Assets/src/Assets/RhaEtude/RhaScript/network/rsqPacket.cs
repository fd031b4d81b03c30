/*
 * Payload classes for each client–server request and response, paired as send and recv classes per
 * operation. Each send class fills its fields in its constructor. Most take the user ID from
 * rsqFileSaveData.I and the device ID, country and carrier from rsqApplication.I, and some derive
 * a market number from rsqDefine.MARKET. Recv classes have only public fields and a parameterless
 * constructor, so whatever code receives the response fills their values. The Unit classes are the
 * element types of the arrays inside recv classes. rsqPacketRET holds the string codes that the
 * ret fields are compared with.
 */
using UnityEngine;

//Body 가 없으면 null
public class rsqPacket_send_FILE_NIO : rsqPacket
{
	public rsqPacket_send_FILE_NIO(){}
}
//Body 가 없으면 null
public class rsqPacket_recv_FILE_NIO : rsqPacket
{
	public rsqPacket_recv_FILE_NIO(){}
}
public static class rsqPacketRET
{
	/// <summary>
	/// Codes are strings because the ret fields are strings, so compare them as strings. SUCCESS
	/// and LOGIN_NEW_USER are both "0", so the meaning of "0" depends on which response it came in.
	/// </summary>
	public static string SUCCESS			= "0";
	public static string FAIL				= "-1";
	public static string DB_ERROR			= "-99";

	public static string LOGIN_OLD_USER		= "1";
	public static string LOGIN_NEW_USER		= "0";
}

public class rsqPacket_send_CONNECT_AND_VER_CHECK : rsqPacket
{
	public string unique_id;
	public int market_type;

	/// <summary>
	/// The market number is SKT 0, LGT 1, KT 2, iOS 3, Google 4, Etc 5, and 6 for any other market.
	/// The register packet uses the same table, so both must change together.
	/// </summary>
	public rsqPacket_send_CONNECT_AND_VER_CHECK()
	{
		unique_id = rsqApplication.I.DeviceID;

		switch( rsqDefine.MARKET )
		{
		case TARGET_MARKET.Android_SKT:
			market_type = 0;
			break;
		case TARGET_MARKET.Android_LGT:
			market_type = 1;
			break;
		case TARGET_MARKET.Android_KT:
			market_type = 2;
			break;
		case TARGET_MARKET.iOS:
			market_type = 3;
			break;
		case TARGET_MARKET.Android_Google:
			market_type = 4;
			break;
		case TARGET_MARKET.Android_Etc:
			market_type = 5;
			break;
		default:
			market_type = 6;
			break;
		}
	}
}
//Body 가 없으면 null
public class rsqPacket_recv_CONNECT_AND_VER_CHECK : rsqPacket
{
	public string ret;
	public string version;

	public rsqPacket_recv_CONNECT_AND_VER_CHECK(){}
}

//자동 로그인 기기 ID
public class rsqPacket_send_USER_LOGIN : rsqPacket
{
	public string			user_id;		// Facebook ID or Web ID
	public string			device_id;

	public rsqPacket_send_USER_LOGIN()
	{
		// The parameterless form sends the saved user ID; the device ID always comes from the
		// application.
		user_id = rsqFileSaveData.I.USER_ID;
		device_id = rsqApplication.I.DeviceID;
	}

	/// <summary>
	/// The ID passed in replaces the saved user ID. Only the ID and the device ID are stored.
	/// </summary>
	public rsqPacket_send_USER_LOGIN(string ID, string PW)
	{
		user_id = ID;
		device_id = rsqApplication.I.DeviceID;
	}
}
//Body 가 없으면 null
public class rsqPacket_recv_USER_LOGIN : rsqPacket
{
	public string	ret;			// Web 을 통한 로그인일 경우에는 true, 기기 ID를 통한 자동 로그인일 경우에는 false
	public string	baseURL;	// Web 을 통한 로그인일 경우에는 null, 기기 ID를 통한 자동 로그인일 경우에는 base URL
	public int		user_level;	// 클라이언트에서는 현재 사용하지 않음.

	public rsqPacket_recv_USER_LOGIN(){}
}

//Body 가 없으면 null
public class rsqPacket_send_USER_REGIST : rsqPacket
{
	public string			user_id;	// 기기 고유 ID : 모바일 전화 번호를 사용하지 않는다.
	public string			device_id;	// 기기 ID
	public int				user_type;	// 0:일반유저,1:SNS유저 - false :일반유저,true:SNS유저
	public string			nick_name;	// NickName
	public string			os;			// 운영체제
	public string			deviceType;	// 기기종류
	public string			userImage;	// image file name
	public string			country_code; // 국가코드
	public int				app_version; // client version
	public int				market_type;
	public string			service_type;

	public string 			instanceID;

	public rsqPacket_send_USER_REGIST(
		  string ID
		, string Nick
		, string UserImagePath
		, string InstanceID
		)
	{
		user_id			= ID;
		device_id		= rsqApplication.I.DeviceID;
		// This constructor always registers with user_type 0.
		user_type		= 0;
		nick_name		= Nick;

		instanceID		= InstanceID;

		os 				= SystemInfo.operatingSystem;		// 운영체제
		deviceType		= SystemInfo.deviceModel;			// 기기종류
		userImage		= UserImagePath;
		country_code	= rsqApplication.I.CountryCode;
		app_version		= rsqFileSystem.I.GetClientAppVer_Int();

		switch( rsqDefine.MARKET )
		{
		case TARGET_MARKET.Android_SKT:
			market_type = 0;
			break;
		case TARGET_MARKET.Android_LGT:
			market_type = 1;
			break;
		case TARGET_MARKET.Android_KT:
			market_type = 2;
			break;
		case TARGET_MARKET.iOS:
			market_type = 3;
			break;
		case TARGET_MARKET.Android_Google:
			market_type = 4;
			break;
		case TARGET_MARKET.Android_Etc:
			market_type = 5;
			break;
		default:
			market_type = 6;
			break;
		}

		service_type	= rsqApplication.I.CarrierName;

		// Fields are cut to fixed maximum lengths: country code 5, carrier 10, os 30 and device
		// model 30. A 42-character model string is sent as its first 30 characters. These checks
		// read Length directly, so a null value would throw a NullReferenceException here.
		if (country_code.Length > 5)
		{
			country_code = country_code.Substring(0, 5);
		}
		if (service_type.Length > 10)
		{
			service_type = service_type.Substring(0, 10);
		}
		if (os.Length > 30)
		{
			os = os.Substring(0, 30);
		}
		if (deviceType.Length > 30)
		{
			deviceType = deviceType.Substring(0, 30);
		}	
	}
}
public class rsqPacket_recv_USER_REGIST : rsqPacket
{
	public string ret;
	public string nick;

	public rsqPacket_recv_USER_REGIST(){}

//	다른 패킷에서는 정상처리된 Id가 여기서는 NULL로 나오기때문에 nick 인자 추가.
//	user_id 는 서버에서 변경하여 내려주고 있음.
//	클라에서는 null처리
}

// 사용자 스코어 등록. (note :rsqProtocol.cs Refer)
public class rsqPacket_send_SINGLE_RESULT : rsqPacket
{
	public string				user_id;
	public string 				MDID;
	public int					score;
	public int					accuracy;
	public int					scoreA;
	public int					scoreB;
	public int					scoreC;
	public int					user_level;

	/// <summary>
	/// The argument order differs from the field order: accuracy comes after the three sub-scores,
	/// and the level comes last.
	/// </summary>
	public rsqPacket_send_SINGLE_RESULT(string mdid, int playScore, int _scoreA, int _scoreB, int _scoreC, int playAccuracy, int _Level)
	{
		user_id		= rsqFileSaveData.I.USER_ID;
		MDID		= mdid;
		score		= playScore;
		accuracy	= playAccuracy;

		scoreA		= _scoreA;
		scoreB		= _scoreB;
		scoreC		= _scoreC;

		user_level	= _Level;
	}
}
public class rsqPacket_recv_SINGLE_RESULT : rsqPacket
{
	public int uidx;
	public int pluscubic;	
	public string ranking;

	public rsqPacket_recv_SINGLE_RESULT(){}
}

// 사용자 베리타입 검색
public class rsqPacket_send_GET_USER_POINT : rsqPacket
{
	public string user_id;

	public rsqPacket_send_GET_USER_POINT()
	{
		user_id = rsqFileSaveData.I.USER_ID;
	}
}
public class rsqPacket_recv_GET_USER_POINT : rsqPacket
{
	public int	point;
	public int	cubic;

	public rsqPacket_recv_GET_USER_POINT(){}
}

// 다운로드 곡 리스트
public class rsqPacket_send_DOWN_MUSICLIST : rsqPacket
{
	public int order;
	public string user_id;

	/// <summary>
	/// startIndex is sent as order, the position from which the list is requested.
	/// </summary>
	public rsqPacket_send_DOWN_MUSICLIST(int startIndex)
	{
		order = startIndex;

		// Users who are not authenticated send the literal "none" instead of an ID.
		if( rsqFileSaveData.I.IsAuthenticatedUser() )
		{
			user_id = rsqFileSaveData.I.USER_ID;
		}
		else
		{
			user_id = "none";
		}
	}
}
/// <summary>
/// One downloadable song. Each of its three modes has its own mdid, difficulty, price, cubic and
/// get_type.
/// </summary>
public class rsqSubPacket_recv_DOWN_MUSICLIST_Unit
{
	public string			mid;
	public string			song_name;
	public string			singer;
	public int				song_type;
	public int				order;
	public int				full_price;
	public int				full_cubic;
	public string			file_name;
	public string			mode1_mdid;
	public int				mode1_difficulty;
	public int				mode1_price;
	public int				mode1_cubic;
	public int				mode1_get_type;
	public string			mode2_mdid;
	public int				mode2_difficulty;
	public int				mode2_price;
	public int				mode2_cubic;
	public int				mode2_get_type;
	public string			mode3_mdid;
	public int				mode3_difficulty;
	public int				mode3_price;
	public int				mode3_cubic;
	public int				mode3_get_type;
	public int				download;
}
public class rsqPacket_recv_DOWN_MUSICLIST : rsqPacket
{
	public rsqSubPacket_recv_DOWN_MUSICLIST_Unit[] usersonglist;
	public string ret;

	public rsqPacket_recv_DOWN_MUSICLIST(){}
}

// 포인트 샵 - 아이템 구매 1단계
public class rsqPacket_send_IAP_POINT__START : rsqPacket	// 아이템 또는 포인트를 구매
{
	public string			user_id;		// USER ID
	public string 			pid;			// point IDX - 포인트 인덱스
	public int				point;			// 포인트 갯수
	public int 				price;			// point price - 포인트 최종 가격

	public rsqPacket_send_IAP_POINT__START(int _point, string _pid, string _price)	// 아이템 또는 포인트를 구매
	{
		point		= _point;
		pid			= _pid;

		// The price string loses "$", "원" and commas before int.Parse, so "1,200원" becomes 1200.
		// Anything else left in it, such as a decimal point in "$0.99", makes int.Parse throw a
		// FormatException.
		string temp_price = _price;
		temp_price = temp_price.Replace("$", string.Empty);
		temp_price = temp_price.Replace("원", string.Empty);
		temp_price = temp_price.Replace(",", string.Empty);
		price		= int.Parse(temp_price);

		user_id	= rsqFileSaveData.I.USER_ID;
	}
}
public class rsqPacket_recv_IAP_POINT__START : rsqPacket
{
	public string 	ret;
	public int	 	order_num;

	public rsqPacket_recv_IAP_POINT__START(){}
}

public class rsqPacket_send_IAP_POINT__END : rsqPacket	// 아이템 또는 포인트 구매
{
	public int 			order_num;		// order serial num
	public string		user_id;		// USER ID

	public rsqPacket_send_IAP_POINT__END(int _order_num, bool bSuccess)
	{
		// Only the order number from the START response and the user ID go into this packet.
		order_num	= _order_num;
		user_id	= rsqFileSaveData.I.USER_ID;
	}
}
public class rsqPacket_recv_IAP_POINT__END : rsqPacket
{
	public string ret;

	public rsqPacket_recv_IAP_POINT__END(){}
}

// 아이폰 영수증 보내는 2단계
public class rsqPacket_send_IAP_POINT__END_IOS_RECEIPT : rsqPacket	// 아이템 또는 포인트를 구매
{
	public string		user_id;		// USER ID
	public string 		pid;			// point IDX - 포인트 인덱스
	public string 		receipt;

	/// <summary>
	/// Sends the given product ID and receipt text with the saved user ID.
	/// </summary>
	public rsqPacket_send_IAP_POINT__END_IOS_RECEIPT(string _pid, string _receipt)
	{
		user_id	= rsqFileSaveData.I.USER_ID;
		pid		= _pid;
		receipt	= _receipt;
	}
}
public class rsqPacket_recv_IAP_POINT__END_IOS_RECEIPT : rsqPacket
{
	public string		msg;

	public rsqPacket_recv_IAP_POINT__END_IOS_RECEIPT(){}
}

// 곡 다운로드 요청
public class rsqPacket_send_REQUEST_MUSIC_DOWNLOAD : rsqPacket
{
	public string mid;

	/// <summary>
	/// Only the song ID is sent; the user is not identified in this request.
	/// </summary>
	public rsqPacket_send_REQUEST_MUSIC_DOWNLOAD(string _mid)
	{
		mid = _mid;
	}
}
public class rsqPacket_recv_REQUEST_MUSIC_DOWNLOAD_Unit
{
	public string 		mid;
	public string		file_name;
}
public class rsqPacket_recv_REQUEST_MUSIC_DOWNLOAD : rsqPacket
{
	public string ret;
	public rsqPacket_recv_REQUEST_MUSIC_DOWNLOAD_Unit[] filenamelist;

	public rsqPacket_recv_REQUEST_MUSIC_DOWNLOAD(){}
}

// 큐빅으로 곡/스테이지 구매
public class rsqPacket_send_BUY_CONTENT_WITH_POINT : rsqPacket
{
	public string user_id;
	public string content_id;
	public int buy_type;

	/// <summary>
	/// The content ID and buy type are passed through unchanged and joined with the saved user ID.
	/// </summary>
	public rsqPacket_send_BUY_CONTENT_WITH_POINT(string MID_SID, int _buy_type)
	{
		user_id     = rsqFileSaveData.I.USER_ID;
		content_id          = MID_SID;
		buy_type            = _buy_type;
	}
}
public class rsqPacket_recv_BUY_CONTENT_WITH_POINT : rsqPacket
{
	/// <summary>
	/// Both fields are typed object, so a reader must convert them before using them as numbers or
	/// strings.
	/// </summary>
	public object order_num; // big int 64 bit
	public object ret;

	public rsqPacket_recv_BUY_CONTENT_WITH_POINT(){}
}

public class rsqPacket_send_NEWS_FEED : rsqPacket
{
	public string gamecode;
	public string gamename;
	public string col_name;
	public string user_id;
	public string data_type;
	public string grade;
	public string song_name;
	public string singer;
	public string user_name;
	public string difficulty;
	public string score;
	
	/// <summary>
	/// Game code, game name, the "newsfeed" collection name and the saved user ID and nickname are
	/// fixed parts of every feed entry. The event, rank and score are converted to strings below.
	/// </summary>
	public rsqPacket_send_NEWS_FEED(NEWS_FEED_EVENT eventType, PLAY_RANK rank, string musicTitle, string musicSinger, string curDifficulty, int curScore)
	{
		gamecode	= rsqDefine.GAME_CODE;
		gamename	= rsqDefine.GAME_NAME;
		col_name	= "newsfeed";
		user_id		= rsqFileSaveData.I.USER_ID;
		user_name	= rsqFileSaveData.I.USER_NICK;
		// "1" is the fallback, so an event with no case below is sent as "1".
		data_type	= "1";
		
		switch(eventType)
		{
		case NEWS_FEED_EVENT.FIRST_PLAY__FM:		data_type = "1";	break;
		case NEWS_FEED_EVENT.OVER_A_LEVEL__FG:		data_type = "2";	break;
		case NEWS_FEED_EVENT.ALL_COMBO__FM:			data_type = "3";	break;
		case NEWS_FEED_EVENT.SSS_GRADE__ET:			data_type = "4";	break;
		case NEWS_FEED_EVENT.UPDATE_RECORD__WITH_HIGH_SCORE:	data_type = "5";	break;
		}
		
		// "F" is the fallback for any rank with no case below.
		grade = "F";
		switch(rank)
		{
		case PLAY_RANK.SSS:	grade = "SSS";	break;
		case PLAY_RANK.SS:	grade = "SS";	break;
		case PLAY_RANK.S:	grade = "S";	break;
		case PLAY_RANK.A:	grade = "A";	break;
		case PLAY_RANK.B:	grade = "B";	break;
		case PLAY_RANK.C:	grade = "C";	break;
		case PLAY_RANK.F:	grade = "F";	break;
		}
		
		song_name	= musicTitle;
		singer		= musicSinger;
		difficulty	= curDifficulty;
		// Concatenating with an empty string turns the score into text, so 98765 is sent as
		// "98765".
		score		= "" + curScore;
	}
}
public class rsqPacket_recv_NEWS_FEED : rsqPacket
{
	public rsqPacket_recv_NEWS_FEED(){}
}

public class rsqPacket_send_PLAY_REWARD : rsqPacket
{
	public string user_id;
	public string type;
	public string count;

	/// <summary>
	/// A mystery box sends type "1" with count "1". NOTE_1 and NOTE_5 both send type "2", with
	/// count "1" or "5". Any other reward type leaves type and count null.
	/// </summary>
	public rsqPacket_send_PLAY_REWARD(REWARD_TYPE rewardType)
	{
		user_id		= rsqFileSaveData.I.USER_ID;
		

		switch(rewardType)
		{
		case REWARD_TYPE.MYSTERY_BOX:
			type = "1";
			count = "1";
			break;
		case REWARD_TYPE.NOTE_1:
			type = "2";
			count = "1";
			break;
		case REWARD_TYPE.NOTE_5:
			type = "2";
			count = "5";
			break;
		}
	}
}
public class rsqPacket_recv_PLAY_REWARD : rsqPacket
{
	public string msg;

	public rsqPacket_recv_PLAY_REWARD(){}
}

public class rsqPacket_send_DOWN_EVENT_LIST : rsqPacket
{
	public rsqPacket_send_DOWN_EVENT_LIST(){}
}
public class rsqSubPacket_recv_DOWN_EVENT_LIST_Unit
{
	public string event_code;
	public int	  reward_point;
	public string event_desc;
}
public class rsqPacket_recv_DOWN_EVENT_LIST : rsqPacket
{
	public rsqSubPacket_recv_DOWN_EVENT_LIST_Unit[] eventlist;
	public string msg;

	public rsqPacket_recv_DOWN_EVENT_LIST(){}
}

public class rsqPacket_send_EVENT_REWARD : rsqPacket
{
	public string user_id;
	public string event_code;

	/// <summary>
	/// Sends the chosen event code with the saved user ID.
	/// </summary>
	public rsqPacket_send_EVENT_REWARD(string eventCode)
	{
		user_id = rsqFileSaveData.I.USER_ID;
		event_code = eventCode;
	}
}
public class rsqPacket_recv_EVENT_REWARD : rsqPacket
{
	public string msg;

	public rsqPacket_recv_EVENT_REWARD(){}
}

// 싱글 플레이 - 내 순위 찾기
public class rsqPacket_send_RANKING__FIND_ME_SINGLE : rsqPacket
{
	public string				user_id;

	public rsqPacket_send_RANKING__FIND_ME_SINGLE(bool bFindMe)
	{
		// Passing false sends "0" in place of the user ID.
		if( bFindMe )	user_id = rsqFileSaveData.I.USER_ID;
		else			user_id	= "0";
	}
}
public class rsqPacket_recv_RANKING__FIND_ME_SINGLE_Unit
{
	public string				ranking;
	public int					uidx;
	public string				nick_name;
	public string				user_id;
	public int 					totalScore;
	public int 					songCount;
}
public class rsqPacket_recv_RANKING__FIND_ME_SINGLE : rsqPacket
{
	public string ret;
	public rsqPacket_recv_RANKING__FIND_ME_SINGLE_Unit[] rankinglist;
	
	public rsqPacket_recv_RANKING__FIND_ME_SINGLE(){}
}

//	싱글 랭킹 기능
public class rsqPacket_send_RANKING__TOTAL_SINGLE : rsqPacket
{
	public int					mdidx;
	public int					start_ranking;
	public int					view_range;

	public rsqPacket_send_RANKING__TOTAL_SINGLE(int iStart, int Size)
	{
		// mdidx is always sent as 0; only the start rank and the page size vary.
		mdidx			= 0;
		start_ranking	= iStart;
		view_range		= Size;
	}
}
public class rsqPacket_recv_RANKING__TOTAL_SINGLE_Unit
{
	public string				ranking;
	public string				user_id;
	public string				nick_name;
}
public class rsqPacket_recv_RANKING__TOTAL_SINGLE : rsqPacket
{
	public string							ret;
	public rsqPacket_recv_RANKING__TOTAL_SINGLE_Unit[]	totalranklist;

	public rsqPacket_recv_RANKING__TOTAL_SINGLE(){}
}

// 멀티 플레이 - Ranking
public class rsqPacket_send_RANKING__TOTAL_MULTI : rsqPacket
{
	public string				user_id;

	public rsqPacket_send_RANKING__TOTAL_MULTI(bool bTotalRank)
	{
		// The meaning is the reverse of FIND_ME_SINGLE: true sends "0", and false sends the saved
		// user ID.
		if( bTotalRank )	user_id	= "0";
		else				user_id = rsqFileSaveData.I.USER_ID;
	}
}
public class rsqPacket_recv_RANKING__TOTAL_MULTI_Unit
{
	public string				ranking;
	public int					UIDX;
	public string				victorypoint;
	public int					multiplay_cnt;
	public string				nick_name;
	public string				user_id;
}
public class rsqPacket_recv_RANKING__TOTAL_MULTI : rsqPacket
{
	public string ret;
	public rsqPacket_recv_RANKING__TOTAL_MULTI_Unit[] multirankinglist;

	public rsqPacket_recv_RANKING__TOTAL_MULTI(){}
}

// 곡별랭킹 기능
public class rsqPacket_send_RANKING__PER_MUSIC : rsqPacket
{
	public string 				mdid;

	public rsqPacket_send_RANKING__PER_MUSIC(string MDID)
	{
		// Only the chart ID is sent; the _MY variant adds the user ID.
		mdid 		= MDID;
	}
}
public class rsqPacket_recv_RANKING__PER_MUSIC_Unit
{
	public int					uidx;
	public string				user_id;
	public string				nick_name;
	public int					score;
	/// <summary>
	/// The type is object, so the value's type is not fixed; convert it before doing arithmetic
	/// with it.
	/// </summary>
	public object				accuracy;
}
public class rsqPacket_recv_RANKING__PER_MUSIC : rsqPacket
{
	public string ret;
	public rsqPacket_recv_RANKING__PER_MUSIC_Unit[] ranklist;

	public rsqPacket_recv_RANKING__PER_MUSIC(){}
}

// 곡별랭킹 기능 MY
public class rsqPacket_send_RANKING__PER_MUSIC_MY : rsqPacket
{
	public string 				mdid;
	public string				user_id;

	public rsqPacket_send_RANKING__PER_MUSIC_MY(string MDID)
	{
		mdid 		= MDID;
		user_id		= rsqFileSaveData.I.USER_ID;
	}
}
public class rsqPacket_recv_RANKING__PER_MUSIC_MY_Unit
{
	public int					uidx;
	public string				user_id;
	public string				nick_name;
	public int					score;
	public object				accuracy;
	public string				ranking;
}
public class rsqPacket_recv_RANKING__PER_MUSIC_MY : rsqPacket
{
	public string ret;
	public rsqPacket_recv_RANKING__PER_MUSIC_MY_Unit[] ranklist;

	public rsqPacket_recv_RANKING__PER_MUSIC_MY(){}
}

// 공지사항 리스드 다운 요청 패킷
public class rsqPacket_send_NOTICE_PAGE_URL : rsqPacket
{
	public string user_id;

	public rsqPacket_send_NOTICE_PAGE_URL() 
	{
		// Unauthenticated users send "none". The chosen ID is then written to the Unity log.
		if( rsqFileSaveData.I.IS_AUTH_USER == true ) user_id = rsqFileSaveData.I.USER_ID;
		else user_id = "none";
		
		Debug.Log("rsqPacket_send_NOTICE_PAGE_URL [user_id : " + user_id + "]" );
	}
}
public class rsqPacket_recv_NOTICE_PAGE_URL_Unit
{
	public string user_id;
	public string point;
	public string regtime;
	public string message;
}
public class rsqPacket_recv_NOTICE_PAGE_URL : rsqPacket
{		
	public string ret;
	public rsqPacket_recv_NOTICE_PAGE_URL_Unit[] noticelist;
	
	public rsqPacket_recv_NOTICE_PAGE_URL(){}
}

// 퀘스트 리스트
public class rsqPacket_send_QUEST_LIST : rsqPacket
{
	public rsqPacket_send_QUEST_LIST()
	{
	}
}
public class rsqPacket_recv_QUEST_LIST_Unit
{
	public string				quCODE;
	public int					questType;
	public string				questName;
	public string				questMDID;
	public string				rewardEXP;
	public int					rewardCubic;
	public string				rewardMDID;
	public int					needLevel;
	public string				questDesc;
}
public class rsqPacket_recv_QUEST_LIST : rsqPacket
{
	public string 							ret;
	public rsqPacket_recv_QUEST_LIST_Unit[]	questlist;

	public rsqPacket_recv_QUEST_LIST(){}
}

// 퀘스트 클리어
public class rsqPacket_send_QUEST_CLEAR : rsqPacket
{
	public string user_id;
	public string quCODE;

	public rsqPacket_send_QUEST_CLEAR(string questCODE)
	{
		// Sends the quest code with the saved user ID.
		quCODE = questCODE;
		user_id = rsqFileSaveData.I.USER_ID;
	}
}
public class rsqPacket_recv_QUEST_CLEAR_Unit
{
	public int					ret;				// 1 : 성공, -1 : 실패

	public int					uidx;
	public string				user_id;
	public int					now_point;			// 리워드 지급후 용사님의 보유 리듬포인트
	public int					now_cubic;			// 리워드 지급후 용사님의 보유 큐빅
	public int					rewardEXP;			// 용사님께 지금된 Exp
	public int					rewardCubic;		// 용사님께 지금된 Cubic
	public string				rewardMDID;			// 용사님께 지급된 MDID
}
public class rsqPacket_recv_QUEST_CLEAR : rsqPacket
{
	/// <summary>
	/// The response holds a single result object, not an array.
	/// </summary>
	public rsqPacket_recv_QUEST_CLEAR_Unit	questlist;

	public rsqPacket_recv_QUEST_CLEAR(){}
}

// 서버점검 리스트
public class rsqPacket_send_SERVER_MANAGEMENT : rsqPacket
{
	public rsqPacket_send_SERVER_MANAGEMENT()
	{
	}
}
public class rsqPacket_recv_SERVER_MANAGEMENT : rsqPacket
{
	public string				ret;				// 서버 정상 작동
	public string				msg;
	
	public rsqPacket_recv_SERVER_MANAGEMENT(){}
}

// 포인트 샵 보유 포인트 상품
public class rsqPacket_send_POINT_SHOP_LIST : rsqPacket
{
	public int market_type;

	public rsqPacket_send_POINT_SHOP_LIST(TARGET_MARKET market)
	{
		// This table differs from the one used for connect and register: Google and Etc map to 0,
		// the same as SKT. iOS and any other market have no case, so market_type keeps the int
		// default of 0. As a result, only KT (2) and LGT (1) send a non-zero value.
		switch( market )
		{
		case TARGET_MARKET.Android_SKT:
			market_type = 0;
			break;
		case TARGET_MARKET.Android_KT:
			market_type = 2;
			break;
		case TARGET_MARKET.Android_LGT:
			market_type = 1;
			break;
		case TARGET_MARKET.Android_Google:
			market_type = 0;
			break;
		case TARGET_MARKET.Android_Etc:
			market_type = 0;
			break;
		}
	}
}
public class rsqPacket_recv_POINT_SHOP_LIST_Unit
{
	public string				pid;
	public int					point;
	public string 				desc;
	public int					market_type;
	public int					eventYN;
}
public class rsqPacket_recv_POINT_SHOP_LIST : rsqPacket
{
	public string ret;
	public rsqPacket_recv_POINT_SHOP_LIST_Unit[] pidlist;
	
	public rsqPacket_recv_POINT_SHOP_LIST(){}
}
