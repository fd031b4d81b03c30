/*
 * Declares the enumerations, constants and callback delegate types that the game's scripts share,
 * covering asset loading, player profiles, note judging, boost, sound effects, Bluetooth and
 * server packet kinds, and room networking. Unless a value is written, members number from 0 in
 * declaration order, so a member's number depends on its position, and a NUM member marks the end
 * of a counted range (PLAYER_AVATAR.NUM is 2). Many enums end with alias members that reuse an
 * earlier value, so the two names are one value at runtime. One static class converts button touch
 * states to TOUCH_STATE and lets the two be compared with == and !=. UnityEngine is imported for
 * the Texture2D parameters of the delegates.
 */
using UnityEngine;

public enum LOAD_RESULT_PROGRESS
{
    Success,
    InProgress, 
    Failure
}

public enum FILE_DOWNLOAD_TYPE
{
    NONE,
    TEXTURE,
    ASSETBUNDLE
}

/// <summary>
/// NOT_START is declared after FAIL but takes NONE's value 0, so it does not extend the numbering
/// and a zeroed field reads as both NONE and NOT_START; the same holds for every alias placed at
/// the end of the enums below.
/// </summary>
public enum LOAD_PROCESS_STATUS
{
    NONE,
    LOADING,
    COMPLETE,
    FAIL,

    // the same values under the names other files use
    NOT_START = NONE,
}

public enum PLAYER_AVATAR
{
    N_0_BASIC_MAN,
    N_1_BASIC_FEMALE,
    NUM
}

public enum PLAYER_GENDER
{
    UNKNOWN,
    MAN,
    WOMAN,
    ETC,

    // the same values under the names other files use
    EMPTY = UNKNOWN,
}

public enum PLAYER_AUTH_TYPE
{
    NONE,
    SIMPLE_ID, 
    NETMARBLE_ID,
    GUEST,

    // the same values under the names other files use
    EMPTY = NONE,
}

public enum KEYBOARD_TYPE
{
    Default,
    ASCIICapable,
    NumbersAndPunctuation,
    URL,
    NumberPad,
    PhonePad,
    NamePhonePad,
    EmailAddress
}

/// <summary>
/// OVER_0, NONE_0_PRINT and ONLY_CIPHER_PRINT all hold 0 and ALSO_0_PRINT is 1, so code cannot tell
/// the three zero names apart, and a switch may list only one of them as a case.
/// </summary>
public enum NUM_PRINT_TYPE
{
    OVER_0,
    ALSO_0_PRINT,
    ALL_CIPHER_PRINT,

    // the same values under the names other files use
    NONE_0_PRINT = OVER_0,
    ONLY_CIPHER_PRINT = OVER_0,
}

public enum NUM_CHANGE_EFFECT
{
    NONE,
    TOTAL_CHANGE,
    CIPHER_CHANGE
}

public enum NUM_ALIGN_TYPE
{
    LEFT,
    CENTER,
    RIGHT    
}

public enum MUSIC_SORT_WAY
{
    ALL,
    FREE_ONLY, 
    PAID_ONLY,

    CLASSIC_ONLY,
    POP_ONLY,
    OST_ONLY,

    ORDER_INC,
    ORDER_DEC,
    POPULAR_INC,
    POPULAR_DEC,
    THEME,

    LEVEL_INC,
    LEVEL_DEC
}

/// <summary>
/// NUM is 8, the count of the list categories before it.
/// </summary>
public enum MUSIC_SORT_IN_LIST
{
    NEW,
    MY_SONG,
    CLASSIC,
    K_POP,
    OST,
    THEME_1,
    THEME_2, 
    THEME_3,
    NUM,
}

/// <summary>
/// NUM is 6 because it counts NONE as well, so N_0_BIGINNER_TEST is 1 rather than 0.
/// </summary>
public enum GAMER_CARD_TYPE
{
    NONE,
    N_0_BIGINNER_TEST,
    N_1_BIGINNER_ROUND,
    N_2_BIGINNER_TEST2,
    N_3_BIGINNER_TEST3,

    B_0_BASIC_WHITE,
    NUM
}

public enum CONTENT_SELL_TYPE
{
    FREE,
    PAID,
    NUM
}

/// <summary>
/// SIX and BEGINNER come after NUM but reuse EASY's 0, and MAX reuses NUM's 3, so a loop bounded by
/// NUM or MAX still visits only EASY, NORMAL and HARD.
/// </summary>
public enum BMS_DIFFICULTY
{
    EASY,
    NORMAL,
    HARD,
    NUM,

    // the same values under the names other files use
    MAX = NUM,
    SIX = EASY,        // PLAY_DIFFICULTY: easy is played on 6 keys
    BEGINNER = EASY,   // TUX_MODE
}

/// <summary>
/// NUM__BMS_DATA_TYPE is 13, one past MAIN_DATA at 12.
/// </summary>
public enum BMS_DATA_TYPE
{
    PLAYER,
    GENRE,
    TITLE,
    ARTIST,
    BPM,
    PLAYLEVEL,
    RANK,
    TOTAL,
    STAGEFILE,
    WAV_LIST,
    BMP_LIST,
    DYNAMIC_BPM_LIST,
    MAIN_DATA,

    NUM__BMS_DATA_TYPE
}

public enum GAME_QUALITY_OPT
{
    LOW,
    MID,
    HIGH,
    HIGHEST
}

public enum NOTE_TYPE
{
    NONE,
    EVENT,
    NORMAL_NOTE,
    FLIP_NOTE,
    LONG_NOTE,
    TIMELINE,
    DOUBLE_1P_NOTE,
    DOUBLE_2P_NOTE,
}

/// <summary>
/// The same names hold other numbers than in NOTE_TYPE: NORMAL_NOTE is 0 here but 2 there, so
/// converting between the two enums by cast changes the meaning.
/// </summary>
public enum NOTE_TYPE__FOR_HIT_CHECK
{
    NORMAL_NOTE,
    FLIP_NOTE,
    LONG_NOTE_HEAD,
    LONG_NOTE_BODY
}

/// <summary>
/// NONE is set to -1 so the five results take 0 to 4 and NUM is 5; a zeroed field therefore reads
/// as EXCELLENT, not NONE. FAST_WORST is 2 and SLOW_WORST is 3.
/// </summary>
public enum HIT_RESULT
{
    NONE = -1,

    EXCELLENT,       
    GREAT, 
    FAST,
    SLOW,
    MISS,

    NUM,

    // the same values under the names other files use
    FAST_WORST = FAST,
    SLOW_WORST = SLOW,
}

public enum HIT_EFFECT_TYPE
{
    NONE,

    EXCELLENT,
    NORMAL,
    MISS,
    LONG_END,
    EXCELLENT_FLIP,
    NORMAL_FLIP
}

public enum HIT_SOUND_TYPE
{
    NONE,

    NORMAL_EXCELLENT,
    NORMAL_NORMAL,
    FLIP_EXCELLENT,
    FLIP_NORMAL,
    LONG_START
}

public enum NAVI_NOTE_TYPE
{
    NORMAL,
    FLIP_UP,
    FLIP_DOWN,
    FLIP_LEFT,
    FLIP_RIGHT,
    DRAG
}

public enum NAVI_NOTE_STATE
{
    LIVE_IN,
    LIVE,
    LIVE_OUT
}

/// <summary>
/// Every name except ONLINE_PLAY is 0, so a test such as mode == GAME_MODE.STORY is true for any
/// single-play value and false only for ONLINE_PLAY (1).
/// </summary>
public enum GAME_MODE
{
    SINGLIE_PLAY,
    ONLINE_PLAY,

    // single play under the names other files use (the game has two modes: single and online)
    SINGLE_PLAY = SINGLIE_PLAY,
    SINGLE = SINGLIE_PLAY,
    NORMAL = SINGLIE_PLAY,
    PLAY_BMS = SINGLIE_PLAY,
    STORY = SINGLIE_PLAY,
    Normal = SINGLIE_PLAY,    // rsqGameMode
}

public enum GAME_EVENT_TYPE__STATIC
{
    COMBO_BONUS,
    PHASE,
    HP,

    NUM__STATIC_EVENT_TYPE
}

public enum GAME_DIFFICULTY
{
    EASY,
    NORMAL,
    HARD,

    NUM__GAME_DIFFICULTY
}

public enum NOTE_EVENT_TYPE
{
    NONE,
    EFFECT_PARTICLE,
    EFFECT_BG,
    HP_CHARGE,
    CLIMAX,
}

public enum NOTE_HIT_STATE
{
    BEFORE_HIT,
    HIT_START,
    HIT_COMPLETE,
    HIT_FAIL,
    HIT_COMPLETE_AND_WAIT,

    // the same values under the names other files use
    HIT_NONE = BEFORE_HIT,
}

/// <summary>
/// NONE takes 0, so STEPn equals n and NUM is 6.
/// </summary>
public enum COMBO_BONUS_STEP
{
    NONE,
    STEP1,
    STEP2,
    STEP3,
    STEP4,
    STEP5,

    NUM
}

public enum HP_STATUS
{
    NORMAL,
    LESS_50,
    LESS_10
}

/// <summary>
/// Charge levels take 0 to 4 and use levels 5 to 8, with no USE_X1; NONE is the same 0 as
/// CHARGE_X1, so a zeroed boost value counts as charging at X1.
/// </summary>
public enum BOOST_VALUE
{
    CHARGE_X1,
    CHARGE_X2,
    CHARGE_X3,
    CHARGE_X4,
    CHARGE_X5,

    USE_X2,
    USE_X3,
    USE_X4,
    USE_X5,

    // the same values under the names other files use
    NONE = CHARGE_X1,
}

/// <summary>
/// NONE takes 0, so each CHARGE_IN_USING_Xn equals n: CHARGE_IN_USING_X3 is 3, whereas
/// BOOST_VALUE.CHARGE_X3 is 2.
/// </summary>
public enum BOOST_VALUE_SUB
{
    NONE,

    CHARGE_IN_USING_X1,
    CHARGE_IN_USING_X2,
    CHARGE_IN_USING_X3,
    CHARGE_IN_USING_X4,
    CHARGE_IN_USING_X5
}

public enum BOOST_GAUGE_STATUS
{
    CHARGING,
    USE,

    // the same values under the names other files use
    STATUS_CHARGING = CHARGING,
}

public enum CUBE_LIGHT_EVENT
{
    READY,
    COUNT3,
    COUNT2,
    COUNT1,
    BOOST__X1,
    BOOST__X2,
    BOOST__X3,
    BOOST__X4,
    BOOST__X5,
}

/// <summary>
/// NUM is 10. Same-named members differ from the 6-key enum below: LINE_45 is 3 here and 2 there,
/// so mapping between them must go by name, not by number.
/// </summary>
public enum CUBE_CONNECT_LINE_TYPE
{
    LINE_01,
    LINE_12,
    LINE_23,
    LINE_45,
    LINE_56,
    LINE_67,
    LINE_04,
    LINE_15,
    LINE_26,
    LINE_37,
    NUM
}

public enum CUBE_CONNECT_LINE_TYPE_6KEY
{
    LINE_01,
    LINE_12,
    LINE_45,
    LINE_56,
    LINE_04,
    LINE_15,
    LINE_26,
    NUM
}

public enum BOOST_SENSIBILITY
{
    SENSITIVE,
    NORMAL,
    AUTO
}

// 곡 재생 상태
public enum BGM_PLAY_STATE
{
    PLAY,
    STOP,
    PAUSE
}

/// <summary>
/// The sixteen effects take 0 to 15 and NUM is 16; NONE is 17 and the two trailing members are 18
/// and 19, so all three lie past NUM and outside any range bounded by it.
/// </summary>
public enum FX_RESOURCE
{
    FX_BANG,
    FX_BAR,
    FX_CHAT,
    FX_COME_IN,
    FX_COME_OUT,
    FX_CUBE_A,
    FX_MOVE_MENU,
    FX_SELECT,
    FX_SPIN_SONG,
    FX_SCORE_UP,
    FX_VOICE_1_SINGLE_PLAY,
    FX_VOICE_2_MULTI_PLAY,
    FX_VOICE_3_GAME_OVER,
    FX_VOICE_4_CLEAR,
    FX_CUBE_B,
    FX_CUBE_C,
    NUM,

    NONE,

    // range that rsqMenuFXController lets finish before another effect; no effect of this game lies in it
    WEAPON_FIRE,
    GAME_MAIN_SAVELOAD_INIT,
}

public enum BGM_PRIORITY
{
    VERY_IMPORTANT,
    IMPORTANT,
    DEFAULT,
    IGNORABLE,
    VERY_IGNORABLE,
}

public enum BUTTON_TOUCH_STATUS
{
    OFF,
    TOUCH,
    TOUCH_UP,
    TOUCH_TWICE,
    TOUCH_TWICE_UP,

    // the same values under the names other files use
    UNTOUCH = OFF,
}

// some screens compare rsqGUI_Button.GetButtonTouchStatus() with TOUCH_STATE (NONE = not touched)
public static class BUTTON_TOUCH_STATUS_COMPARE
{
    /// <summary>
    /// The extension block adds static operators to BUTTON_TOUCH_STATUS, so status ==
    /// TOUCH_STATE.DOWN compiles; it compares the converted state, not the raw numbers of the two
    /// enums. C# requires == and != to be declared as a pair.
    /// </summary>
    extension(BUTTON_TOUCH_STATUS)
    {
        public static bool operator ==(BUTTON_TOUCH_STATUS status, TOUCH_STATE state) { return ToTouchState(status) == state; }
        public static bool operator !=(BUTTON_TOUCH_STATUS status, TOUCH_STATE state) { return ToTouchState(status) != state; }
    }

    /// <summary>
    /// TOUCH and TOUCH_TWICE become DOWN, TOUCH_UP and TOUCH_TWICE_UP become UP, and OFF, UNTOUCH
    /// or any number outside the declared members falls to NONE. Example: TOUCH_TWICE_UP ==
    /// TOUCH_STATE.UP is true, and OFF != TOUCH_STATE.DOWN is true.
    /// </summary>
    public static TOUCH_STATE ToTouchState(BUTTON_TOUCH_STATUS status)
    {
        switch (status)
        {
            case BUTTON_TOUCH_STATUS.TOUCH:
            case BUTTON_TOUCH_STATUS.TOUCH_TWICE:       return TOUCH_STATE.DOWN;
            case BUTTON_TOUCH_STATUS.TOUCH_UP:
            case BUTTON_TOUCH_STATUS.TOUCH_TWICE_UP:    return TOUCH_STATE.UP;
            default:                                    return TOUCH_STATE.NONE;
        }
    }
}

/// <summary>
/// The four aliases all equal KOREA (0), so KOREA and US (1) are the only distinct values.
/// </summary>
public enum LOCALIZATION_TYPE
{
    KOREA,
    US,

    // the same values under the names other files use
    KOR = KOREA,
    KR = KOREA,
    LAN_KO = KOREA,
    KOREAN = KOREA,
}

public enum CREATING_AREA
{
    TOP_LEFT,
    TOP_RIGHT,
    BOTTOM_LEFT,
    BOTTOM_RIGHT,

    // the same values under the names other files use
    AREA_1 = TOP_LEFT,
    AREA_2 = TOP_RIGHT,
    AREA_3 = BOTTOM_LEFT,
    AREA_4 = BOTTOM_RIGHT,
}

public enum NETWORK_STATUS
{
    ON_LINE__3G,
    ON_LINE__LAN,
    OFF_LINE
}

public enum NATIVE_RETURN_TYPE
{
    NONE,
    PROCESSING,

    POPUP_END,
    POPUP_YES,
    POPUP_NO,

    POPUP_BTN1,
    POPUP_BTN2
}

public enum NETWORK_ENCODING_METHOD
{
    NONE,
    UTF8,
    UNICODE
}

/// <summary>
/// Values follow declaration order, so inserting a member renumbers every later one. NUM is 43: the
/// four names shared with BLUETOOTH_DATA_TYPE_ACC plus the 39 shared with BLUETOOTH_DATA_TYPE_VIO.
/// </summary>
public enum BLUETOOTH_PACKET_TYPE
{
    NORMAL_STRING,
    MUSIC_LIST,
    SELECT_MUSIC,
    USER_NICKNAME,

    SHARED_TIME,
    HOST_CODE,
    DELAY_TIME,
    NUM_MUSIC,

    CONNECT_TEST_CUR_TIME,
    CONNECT_TEST_RESULT,

    STATE_MOVE,

    READY_TO_PLAY,
    FAIL_TO_PLAY,

    GAME_SCORE,
    GAME_DATA,
    GAME_READY_START_FROM_HOST,
    GAME_READY_START_FROM_GUEST,

    PING_CHECK__HOST_TO_GUEST,
    PING_CHECK__GUEST_TO_HOST,
    CURRENT_PING,

    // JOIN_ROOM
    ROOM_SET__MODE,
    ROOM_SET__ROLE,
    ROOM_SET__DIFF,
    ROOM_SET__READY,

    ROOM_SET__MODE_CHECK,
    ROOM_SET__ROLE_CHECK,
    ROOM_SET__DIFF_CHECK,
    ROOM_SET__ALL_CHECK,

    RETURN_SETTING_MENU, 

    VS_RESULT__SCORE,
    VS_RESULT__COMBO,
    VS_RESULT__NUM_HIT,
    VS_RESULT__MOVE_STATE,

    DB_HIT_DATA,
    DB_CURRENT_SCORE_DATA,

    DB_BOOST_TIME_ONLY,
    DB_USE_BOOST_GUEST_TO_HOST,
    DB_USE_BOOST_HOST_TO_GUEST,

    DB_GAME_OVER,
    DB_SCORE_SYNC__REQUEST,
    DB_SCORE_SYNC__RESULT,

    MULTI_GAME_START,
    GAME_OVER__MOVE_STATE,

    NUM
}

/// <summary>
/// Repeats the names from SHARED_TIME onward but numbers them from 0, so SHARED_TIME is 0 here and
/// 4 in BLUETOOTH_PACKET_TYPE; the gap equals BLUETOOTH_DATA_TYPE_ACC.NUM, so converting by number
/// needs an offset of 4.
/// </summary>
public enum BLUETOOTH_DATA_TYPE_VIO
{
    SHARED_TIME,
    HOST_CODE,
    DELAY_TIME,
    NUM_MUSIC,

    CONNECT_TEST_CUR_TIME,
    CONNECT_TEST_RESULT,

    STATE_MOVE,

    READY_TO_PLAY,
    FAIL_TO_PLAY,

    GAME_SCORE,
    GAME_DATA,
    GAME_READY_START_FROM_HOST,
    GAME_READY_START_FROM_GUEST,

    PING_CHECK__HOST_TO_GUEST,
    PING_CHECK__GUEST_TO_HOST,
    CURRENT_PING,

    // JOIN_ROOM
    ROOM_SET__MODE,
    ROOM_SET__ROLE,
    ROOM_SET__DIFF,
    ROOM_SET__READY,

    ROOM_SET__MODE_CHECK,
    ROOM_SET__ROLE_CHECK,
    ROOM_SET__DIFF_CHECK,
    ROOM_SET__ALL_CHECK,

    RETURN_SETTING_MENU,

    VS_RESULT__SCORE,
    VS_RESULT__COMBO,
    VS_RESULT__NUM_HIT,
    VS_RESULT__MOVE_STATE,

    DB_HIT_DATA,
    DB_CURRENT_SCORE_DATA,

    DB_BOOST_TIME_ONLY,
    DB_USE_BOOST_GUEST_TO_HOST,
    DB_USE_BOOST_HOST_TO_GUEST,

    DB_GAME_OVER,
    DB_SCORE_SYNC__REQUEST,
    DB_SCORE_SYNC__RESULT,

    MULTI_GAME_START,
    GAME_OVER__MOVE_STATE,

    NUM
}

/// <summary>
/// The four names hold the same numbers 0 to 3 as in BLUETOOTH_PACKET_TYPE, so a cast between the
/// two keeps the name for values below NUM.
/// </summary>
public enum BLUETOOTH_DATA_TYPE_ACC
{
    NORMAL_STRING,
    MUSIC_LIST,
    SELECT_MUSIC,
    USER_NICKNAME,

    NUM
}

public enum MULTI_BASIC_EVENT
{
    REFRESH_PLAYER, 
    QUIT_FROM_GAME_ROOM,    
    REFRESH_PROFILE_IMAGE,

    NUM
}

public enum MULTI_EVENT_STRING
{
    NORMAL_EVENT,
}

public enum NETWORK_RESPONSE_TYPE
{
    RESPONSED,
    CONNECT_BUT_NOT_RECEIVE,
    NETWORK_ERROR,
    DB_JSON_ERROR,

    WAIT
}

public enum NETWORK_RECV_RESULT
{
    WAIT,
    RECEIVE_COMPLETE,
    NETWORK_ERROR,
    DB_ERROR
}

/// <summary>
/// NONE is appended as 4, so a zeroed field starts as WAIT rather than NONE.
/// </summary>
public enum NETWORK_CONNECTED_TYPE
{
    WAIT,
    CONNECT,
    CONNECT_FAIL,
    DISCONNECT,

    // before the first connection
    NONE,
}

/// <summary>
/// NONE is appended as 27, after POINT_SHOP_LIST at 26, so a zeroed field reads as
/// CONNECT_AND_VER_CHECK, not NONE.
/// </summary>
public enum NETWORK_PACKET_TYPE
{
    CONNECT_AND_VER_CHECK,
    USER_LOGIN,
    USER_REGIST,
    GET_USER_POINT,
    DOWN_MUSICLIST_AUTH,
    DOWN_MUSICLIST_NONE_AUTH,
    IAP_POINT__START,
    IAP_POINT__END,
    IAP_POINT__END_IOS_RECEIPT,
    REQUEST_MUSIC_DOWNLOAD,
    MUSIC_DOWNLOAD,
    SINGLE_RESULT,
    BUY_CONTENT_WITH_POINT,
    NEWS_FEED,
    PLAY_REWARD,
    DOWN_EVENT_LIST,
    EVENT_REWARD,

    RANKING__FIND_ME_SINGLE,
    RANKING__TOTAL_SINGLE,
    RANKING__TOTAL_MULTI,
    RANKING__PER_MUSIC,
    RANKING__PER_MUSIC_MY,

    QUEST_LIST,
    QUEST_CLEAR,

    NOTICE_PAGE_URL,

    SERVER_MANAGEMENT,

    POINT_SHOP_LIST,

    // no packet yet
    NONE,
}

public enum NEWS_FEED_EVENT
{
    FIRST_PLAY__FM,   // First Music
    OVER_A_LEVEL__FG,  // Like Grade (e.g. A -> SS or S -> SSS)
    ALL_COMBO__FM,
    SSS_GRADE__ET,
    UPDATE_RECORD__WITH_HIGH_SCORE
}

/// <summary>
/// These are const fields, so their values are copied into every assembly that uses them at compile
/// time, and changing one takes effect only in code that is recompiled.
/// </summary>
public static class AnyDefines
{
    public const int THREAD_DELAY = 100;

    public const int MAX_ROOM_IN_BROUTER = 1000;         // 이 단말에서 최대로 생성 가능한 방개수
    public const int MAX_ROOM_IN_DEDICATED = 100;        // 한 전용서버의 최대 방 개수
    public const int MAX_DEDICATED = 64;                 // 전용서버 개수

    public const int DID_START = 600;
    public const int DEDI_PW_REGIST_TO_BROUTER = 0;      // placeholder

    public const int TIME_BROUTER_SYNC = 5000;    // 5초마다 싱크
    public const int BROUTER_MAX_ENDPOINT = 50000;

    public const int MAX_USER_IN_BROUTER = 50000;
    public const int UID_START = 30000;            // 브루터에 접속하면 이 값부터 할당
}

public enum ANY_ROOM_STATUS {
    HIDE,
    WAIT,
    PLAY,

    // the same values under the names other files use
    NONE = HIDE,
};

/// <summary>
/// Apart from the explicit 0 on the first member, each command takes the next number in declaration
/// order, so inserting or moving a member renumbers every later command; NUM is the count of
/// commands.
/// </summary>
public enum CMD : int
{
    REQ__A_A__None = 0,

    REQ__D_B__Regist,
    ANS__D_B__Regist,

    REQ__C_B__Regist,
    ANS__C_B__Regist,

    REQ__C_B__GetRoomList,
    ANS__C_B__GetRoomList,

    REQ__B_D__SyncRoomList,
    ANS__B_D__SyncRoomList,

    REQ__C_B__CreateRoom,
    REQ__B_D__CreateRoom,
    ANS__B_D__CreateRoom,
    ANS__C_B__CreateRoom,

    REQ__C_B__JoinRoom,
    REQ__B_D__JoinRoom,
    ANS__B_D__JoinRoom,
    BRC__C_B__JoinRoom,

    REQ__C_D__QuitRoom,   // 유저는 방에서 나감
    ANS__C_D__QuitRoom,
    REQ__C_D__KickPlayer,
    REQ__D_C__KickedByHost,

    REQ__D_B__RemoveRoom,
    ANS__D_B__RemoveRoom,

    // 방 정보 바꾸기
    REQ__C_D__ChangeRoomData,   // 방정보 바꾸기 요청
    REQ__D_B__ChangeRoomData,
    BRC__D_C__ChangeRoomData,

    // Chatting
    REQ__C_D__Chat,   // 채팅 요청
    BRC__D_C__Chat,   // 모두에게 보냄

    // Ready in Lobby
    REQ__C_D__ReadyInLobby,
    BRC__D_C__AllPlayerReadyInLobby,

    // Ready in Game
    REQ__C_D__ReadyInGame,
    BRC__D_C__StartGame,

    // Game Player Change
    REQ__C_D__GamePlayerDataChange,
    BRC__D_C__GamePlayerDataChange,

    REQ__C_D__GamePlayerScoreUpdate,
    BRC__D_C__GamePlayerScoreUpdate,

    REQ__C_D__GamePlayerEnd,
    BRC__D_C__GameAllPlayerEnd,

    BRC__B_C__NoticeConnectedUser,

    REQ__C_B__NoticeMessage,
    BRC__B_C__NoticeMessage,

    REQ__C_B__Survive,
    REQ__C_D__Survive,

    NUM
}

/// <summary>
/// NUM (4) is a count of the four socket kinds, not a socket; the socket callbacks below receive
/// one of the other values.
/// </summary>
public enum ANY_SOCKET_TYPE
{
    BROUTER_TCP,
    BROUTER_UDP,
    DEDICATED_TCP,
    DEDICATED_UDP,
    NUM
}

/// <summary>
/// DISCONNECT is the same 0 as NOT_CONNECTED, so a zeroed status reads as disconnected.
/// </summary>
public enum NET_CONNECT_STATUS_TO_BROUTER
{
    NOT_CONNECTED,
    CONNECTING,
    CONNECTED,

    // the same values under the names other files use
    DISCONNECT = NOT_CONNECTED,
}

public enum ANY_NET_RESULT
{
    NONE,
    PROCESS,
    SUCCESS,
    FAIL
}

public enum NET_CONNECT_TYPE
{
    BROUTER,
    DEDICATED,
    NUM
}

public delegate void CALLBACK_ANY_SOCKET(ANY_SOCKET_TYPE type);
public delegate void CALLBACK_ANY_SOCKET_RECV(ANY_SOCKET_TYPE type, byte[] recv);

/// <summary>
/// These delegate types fix only callback signatures; any method with matching parameters can be
/// assigned, and handlers combined with += are invoked in the order they were added.
/// </summary>
public delegate void FUNC_BACKGROUND_DOWNLOAD(object downloadedObject, string fileName);
public delegate void FUNC_BACKGROUND_WEB_CONNECTION(rsqPacket recvPacket);
public delegate void FUNC_CLIENT_EVENT_INT(int sender, int param);
public delegate void FUNC_CLIENT_EVENT_STRING(int sender, string param);
public delegate void FUNC_EVENT_LEVEL_UP(rsqUnlockedMusicData unlockedMusic);
public delegate void FUNC_EVENT_NOTICE_MSG();
public delegate void FUNC_EVENT_QUEST_CLEAR(rsqQuestUnit clearedQuest, bool isLevelUp);
public delegate void FUNC_EVENT_USER_INFO_UPDATE(int dExp, int dCubic, int dNote);
public delegate void FUNC_GAME_PANEL_EVENT(int eventValue, float tArrive);
public delegate void FUNC_GET_PROFILE_IMAGE(Texture2D profileImage, int iProfile, object loadKey);
public delegate void FUNC_PACKET_EVENT(AnyBasePacket packet);
public delegate void FUNC_REFRESH_USER_INFO();
public delegate void FUNC_SINGLEMODE_RESULT_NETUPDATE(int curRanking, int plusCubic);
public delegate void FUNC_UPDATE_ALBUM_IMAGE_AFTER_DOWNLOAD(Texture2D texture, object loadKey);
public delegate void FUNC_WAIT_FIRST_LOAD(bool bSuccess);
