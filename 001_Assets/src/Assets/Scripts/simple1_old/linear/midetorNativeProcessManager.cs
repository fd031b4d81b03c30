// midetorNativeProcessManager (rsqApplication.I.NATIVE): the game's bridge to the device toolkits (popups, views, device info, sign-in, store, Game Center, licence) and to the web game server (through rsqNetworkManager).
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Kept as one instance across scenes and driven by polling. A caller starts a request, then reads
/// GetLoadingStatus or GetReturnType until the result leaves LOADING or PROCESSING. Server requests
/// finish through callbacks from netManager. Device requests finish when CheckNativeEvents finds
/// the named event in NativeEventData. CheckNativeEvents runs every frame and before each status
/// read.
/// </summary>
public class midetorNativeProcessManager : MonoBehaviour
{
	/// <summary>
	/// Chooses how CheckNativeEvents maps the zero-based button index of the "AlertView" event to a
	/// NATIVE_RETURN_TYPE.
	/// </summary>
	private enum POPUP_TYPE
	{
		INFO,				// 버튼 1개			: POPUP_END
		YES_NO,				// 버튼 2개			: POPUP_YES / POPUP_NO
		BTN2_NO,			// 버튼 3개			: POPUP_BTN1 / POPUP_BTN2 / POPUP_NO
	}

	public rsqNetworkManager	netManager;							// 웹 서버 통신 (비어 있으면 Start에서 만든다)
	public string				gameLauncherURL	= string.Empty;		// 게임런쳐 웹뷰 주소 (비어 있으면 열지 않는다)

	// popup
	private NATIVE_RETURN_TYPE	m_returnType		= NATIVE_RETURN_TYPE.NONE;
	private POPUP_TYPE			m_popupType			= POPUP_TYPE.INFO;

	// loading (요청 하나씩 : 새 요청이 이전 요청의 결과를 덮는다)
	private LOAD_PROCESS_STATUS	m_loadingStatus		= LOAD_PROCESS_STATUS.NONE;
	/// <summary>
	/// StartLoading increments this number, and each callback keeps the number it was given.
	/// EndLoading drops any result whose number no longer matches, so the newest request wins.
	/// Example: request A gets 4 and request B gets 5; when A's response arrives, 4 != 5 and it is
	/// ignored.
	/// </summary>
	private int					m_iLoading			= 0;				// 현재 요청 번호
	/// <summary>
	/// Not empty only while the current request waits for a device event. StopAllNetworkProcess
	/// leaves such a request running.
	/// </summary>
	private string				m_waitEvent			= string.Empty;		// 현재 요청이 기다리는 네이티브 이벤트
	private bool				m_bWaitLoginPage	= false;
	/// <summary>
	/// Set to the batch size before the first send and counted down by EndWaitPacket. The batch
	/// ends at zero.
	/// </summary>
	private int					m_nWaitPacket		= 0;				// 여러 패킷 요청의 남은 응답 수
	/// <summary>
	/// Any failed response in a batch sets this, which turns the final EndLoading into FAIL.
	/// </summary>
	private bool				m_bWaitPacketFail	= false;

	// IAP
	private LOAD_PROCESS_STATUS	m_loadingStatus_IAP	= LOAD_PROCESS_STATUS.NONE;
	/// <summary>
	/// Holds the loading number of the purchase in progress. EndIAP ignores callbacks that carry
	/// another number. If a later StartLoading runs, the EndLoading inside EndIAP is also ignored,
	/// but m_loadingStatus_IAP is still updated.
	/// </summary>
	private int					m_iIAP				= 0;				// IAP가 시작된 요청 번호
	/// <summary>
	/// Gates the handling of "IAP_PurchaseResult", so a result event is read only after the server
	/// has opened an order.
	/// </summary>
	private bool				m_bWaitAppStore		= false;
	private bool				m_bPurchaseCompleteInAppStore = false;
	private string				m_iapPID			= string.Empty;
	private int					m_iapPoint			= 0;
	/// <summary>
	/// Order number from the server's START reply. It keys the purchase log and is sent back in the
	/// END request.
	/// </summary>
	private int					m_iapOrderNum		= 0;
	private string				m_netErrorReason	= string.Empty;

	// etc
	private bool				m_bNetworkConnected	= false;
	/// <summary>
	/// Set by every call that opens a device view. Cleared when a popup answer, a waited event,
	/// "PageCancel", a purchase result or HideAllView/HideProgressPopup arrives.
	/// </summary>
	private bool				m_bOverlayView		= false;			// 네이티브 뷰(팝업, 웹뷰, 인디케이터..)가 떠 있는가
	private bool				m_bGameCenterConnecting = false;
	/// <summary>
	/// Makes the missing-toolkit warning appear once per instance instead of on every call.
	/// </summary>
	private bool				m_bNoToolkitLogged	= false;
	private List<string>		m_lRewardedEventCodes = new List<string>();
	/// <summary>
	/// Download status keyed by rsqFunc.GetFileName_OnlyName of the requested file. A file that was
	/// never requested has no entry, which GetDirectDownloadStatus reports as NONE.
	/// </summary>
	private Dictionary<string, LOAD_PROCESS_STATUS> m_lDirectDownload = new Dictionary<string, LOAD_PROCESS_STATUS>();
	/// <summary>
	/// Image coroutines are created when queued but started one per frame in Update.
	/// </summary>
	private Queue<IEnumerator>	m_lImageProcess		= new Queue<IEnumerator>();
	/// <summary>
	/// A one-slot cache for LoadProfilePicture; m_profilePictureID names the player whose picture
	/// it holds.
	/// </summary>
	private Texture2D			m_profilePicture	= null;
	private string				m_profilePictureID	= string.Empty;

	/// <summary>
	/// The first instance registers itself with midetorApplication and survives scene loads. A
	/// later copy whose registration slot is already taken destroys its own GameObject.
	/// </summary>
	void Awake()
	{
		if( midetorApplication.I.NATIVE == null )
		{
			DontDestroyOnLoad( transform.gameObject );
			midetorApplication.I.SetNativeProcessManager( this );
			// The toolkit binding is set up only by the instance that registers.
			AndroidToolkitBinding.Init();
		}
		else if( midetorApplication.I.NATIVE != this )
		{
			Destroy( transform.gameObject );
		}
	}

	void Start()
	{
		// A netManager assigned in the inspector is kept; otherwise one is created on its own
		// GameObject.
		if( netManager == null )
		{
			GameObject netObject = new GameObject( "rsqNetworkManager" );
			netManager = netObject.AddComponent<rsqNetworkManager>();
		}
	}

	void Update()
	{
		// Polled every frame so native results are taken in even when no caller is querying
		// status.
		CheckNativeEvents();

		// 이미지 로드는 하나씩
		if( m_lImageProcess.Count > 0 && !rsqResource.I.IsProcessingImageFile )
		{
			rsqResource.I.SetImageProcess();
			StartCoroutine( m_lImageProcess.Dequeue() );
		}
	}

	//---------------------------------------------------------------------------
	// 상태
	//---------------------------------------------------------------------------
	public NATIVE_RETURN_TYPE GetReturnType()
	{
		// Reading events first lets a caller see a button answer in the same frame it arrived.
		CheckNativeEvents();
		return m_returnType;
	}

	public LOAD_PROCESS_STATUS GetLoadingStatus()
	{
		CheckNativeEvents();
		return m_loadingStatus;
	}

	public LOAD_PROCESS_STATUS GetLoadingStatus_IAP()
	{
		CheckNativeEvents();
		return m_loadingStatus_IAP;
	}

	public bool IsOverlayViewVisible()
	{
		return m_bOverlayView;
	}

	public string GetNetErrorReason()
	{
		return m_netErrorReason;
	}

	/// <summary>
	/// Resets the wait fields of the previous request but not m_netErrorReason. Returns the new
	/// request number that callbacks must pass to EndLoading.
	/// </summary>
	private int StartLoading()
	{
		m_loadingStatus = LOAD_PROCESS_STATUS.LOADING;
		m_waitEvent = string.Empty;
		m_bWaitLoginPage = false;
		return ++m_iLoading;
	}

	private void EndLoading( int iLoading, bool bSuccess )
	{
		// A stale number leaves both the status and m_waitEvent of the newer request untouched.
		if( iLoading != m_iLoading ) return;		// 이미 다른 요청이 시작됨
		m_waitEvent = string.Empty;
		m_loadingStatus = bSuccess ? LOAD_PROCESS_STATUS.COMPLETE : LOAD_PROCESS_STATUS.FAIL;
	}

	// 네이티브 응답(NativeEventData)을 기다리는 요청
	private void WaitNativeEvent( string eventName )
	{
		// Clearing first stops an event left over from an earlier call from finishing this request
		// at once. m_waitEvent is set after StartLoading because StartLoading empties it.
		NativeEventData.I.ClearEvent( eventName );
		StartLoading();
		m_waitEvent = eventName;
	}

	// 네이티브 툴킷이 남긴 이벤트를 읽어 상태에 반영
	private void CheckNativeEvents()
	{
		// Four independent checks: popup answer, waited request, web view close, purchase result,
		// then the Game Center connection. Each event is cleared as soon as it is read, so it is
		// handled only once.
		NativeEventData events = NativeEventData.I;

		// 팝업 버튼 (iButton : 팝업에 넘긴 버튼 순서, 0부터)
		if( m_returnType == NATIVE_RETURN_TYPE.PROCESSING && events.IsEventOccur( "AlertView" ) )
		{
			// Read before the event is cleared, because ClearEvent drops its values.
			int iButton = events.GetEvent( "AlertView" ).GetEventValue_Int( "iButton" );
			events.ClearEvent( "AlertView" );
			m_bOverlayView = false;

			switch( m_popupType )
			{
			case POPUP_TYPE.INFO:		m_returnType = NATIVE_RETURN_TYPE.POPUP_END; break;
			// Button 0 is yes; any other index is no.
			case POPUP_TYPE.YES_NO:		m_returnType = ( iButton == 0 ) ? NATIVE_RETURN_TYPE.POPUP_YES : NATIVE_RETURN_TYPE.POPUP_NO; break;
			default:
				// Three-button popup: index 0 gives BTN1, 1 gives BTN2, and 2 or any other index
				// gives NO.
				if( iButton == 0 )		m_returnType = NATIVE_RETURN_TYPE.POPUP_BTN1;
				else if( iButton == 1 )	m_returnType = NATIVE_RETURN_TYPE.POPUP_BTN2;
				else					m_returnType = NATIVE_RETURN_TYPE.POPUP_NO;
				break;
			}
		}

		// 네이티브 응답을 기다리는 요청
		if( m_loadingStatus == LOAD_PROCESS_STATUS.LOADING && m_waitEvent.Length > 0 && events.IsEventOccur( m_waitEvent ) )
		{
			string eventName = m_waitEvent;
			// Read before the event is cleared; the device events below override it.
			bool bSuccess = events.GetEvent( eventName ).GetEventValue_Bool( "bResult" );
			events.ClearEvent( eventName );

			if( eventName == "DeviceName" || eventName == "DeviceID" )
			{
				// For the device name and ID, the arrival of the event is the success, whatever
				// bResult says.
				bSuccess = true;					// 응답 자체가 결과 (값은 AndroidToolkitManager가 이미 저장)
			}
			else if( eventName == "ProfilePicture" )
			{
				m_bOverlayView = false;
				// Emptying the cached ID makes the next LoadProfilePicture read the new file
				// instead of returning the old texture.
				if( bSuccess ) m_profilePictureID = string.Empty;		// 새 사진
			}
			else if( eventName == "Netmarble" )
			{
				m_bOverlayView = false;
				// Only a login started by CreateLoginPage_WithWebView marks and saves the user as
				// authenticated; auto login does not.
				if( bSuccess && m_bWaitLoginPage )
				{
					rsqFileSaveData.I.SetAuthenticatedUser();
					rsqFileSaveData.I.Save();
				}
			}
			// Passes the current number, so this completion is never treated as stale.
			EndLoading( m_iLoading, bSuccess );
		}

		// 웹뷰 닫힘
		if( events.IsEventOccur( "PageCancel" ) )
		{
			// A web view close is taken in whether or not any request is waiting.
			events.ClearEvent( "PageCancel" );
			m_bOverlayView = false;
		}

		// 앱스토어 결제 결과
		if( m_bWaitAppStore && events.IsEventOccur( "IAP_PurchaseResult" ) )
		{
			NativeEvent_Unit result = events.GetEvent( "IAP_PurchaseResult" );
			bool bPaid = result.GetEventValue_Bool( "bResult" );
			string receipt = result.GetEventValue_String( "strReceipt" );
			events.ClearEvent( "IAP_PurchaseResult" );
			m_bWaitAppStore = false;
			m_bOverlayView = false;

			if( bPaid )
			{
				// The receipt and success flag are saved to the purchase log before END is sent.
				// An order that is paid but not confirmed by the server therefore stays in the
				// log, where IAP_Recovery_PointError looks for it.
				m_bPurchaseCompleteInAppStore = true;
				rsqFilePurchaseLog.I.SetReceipt( m_iapOrderNum.ToString(), receipt );
				rsqFilePurchaseLog.I.SetSuccessPurchaseInIAP( m_iapOrderNum.ToString() );
				rsqFilePurchaseLog.I.Save();
				RequestIAP_End( m_iIAP );
			}
			else
			{
				// A declined or failed store payment ends the purchase with the store error, and
				// no END request is sent.
				EndIAP( m_iIAP, false, rsqDefine.NET_ERROR_MSG__IAP_NOT_CONNECT_TO_APPSTORE );
			}
		}

		// 게임센터 접속 결과
		if( m_bGameCenterConnecting && events.IsEventOccur( "GameCenter_Connected" ) )
		{
			// A failed connection only clears the connecting flag, so the next
			// GameCenterConnectAndUpload tries again.
			bool bConnected = events.GetEvent( "GameCenter_Connected" ).GetEventValue_Bool( "bResult" );
			events.ClearEvent( "GameCenter_Connected" );
			m_bGameCenterConnecting = false;
			if( bConnected )
			{
				rsqFileSystem.I.SetGameCenterAuthticated( true );
				rsqFileSystem.I.Save();
				// Achievements held back while unauthenticated are uploaded once the connection
				// succeeds.
				rsqFileAchievement.I.Flush();
			}
		}
	}

	//---------------------------------------------------------------------------
	// 팝업 / 뷰 (AndroidToolkitBinding)
	//---------------------------------------------------------------------------
	private bool IsToolkitReady()
	{
		// When there is no activity, each caller has already changed its own state. A request that
		// waits for a device event then stays LOADING, because no event will come.
		if( AndroidToolkitBinding.activity != null ) return true;

		if( !m_bNoToolkitLogged )
		{
			m_bNoToolkitLogged = true;
			Debug.LogWarning( "midetorNativeProcessManager : no Android toolkit activity, native calls are not sent." );
		}
		return false;
	}

	private void ShowPopup( POPUP_TYPE popupType )
	{
		// Drops an answer left from an earlier popup so it cannot close this one.
		NativeEventData.I.ClearEvent( "AlertView" );
		m_popupType = popupType;
		m_returnType = NATIVE_RETURN_TYPE.PROCESSING;
		m_bOverlayView = true;
	}

	public void Create_Popup_Info( string title, string message, string btn )
	{
		ShowPopup( POPUP_TYPE.INFO );
		if( IsToolkitReady() ) AndroidToolkitBinding.PrintAlertPopup( title, message, btn );
	}

	public void Create_Popup_Yes_No( string title, string message, string btnYes, string btnNo )
	{
		ShowPopup( POPUP_TYPE.YES_NO );
		if( IsToolkitReady() ) AndroidToolkitBinding.PrintAlertPopup( title, message, btnYes, btnNo );
	}

	public void Create_Popup_2Btn_No( string title, string message, string btn1, string btn2, string btnNo )
	{
		ShowPopup( POPUP_TYPE.BTN2_NO );
		// The second and cancel buttons go in the array, so their indexes become 1 and 2.
		if( IsToolkitReady() ) AndroidToolkitBinding.PrintAlertPopup( title, message, btn1, new string[] { btn2, btnNo } );
	}

	// 떠 있는 네이티브 뷰를 모두 닫는다 (답 없이 닫힌 팝업은 NONE)
	public void HideAllView()
	{
		// A popup closed this way reports NONE instead of an answer.
		if( m_returnType == NATIVE_RETURN_TYPE.PROCESSING ) m_returnType = NATIVE_RETURN_TYPE.NONE;
		m_bOverlayView = false;
		if( IsToolkitReady() ) AndroidToolkitBinding.DeactivateUI();
	}

	public void ShowLoadingIndicator()
	{
		m_bOverlayView = true;
		if( IsToolkitReady() ) AndroidToolkitBinding.Loading_ShowIndicator();
	}

	public void ShowProgressPopup()
	{
		m_bOverlayView = true;
		if( IsToolkitReady() ) AndroidToolkitBinding.Show_ProgressPopup();
	}

	public void HideProgressPopup()
	{
		m_bOverlayView = false;
		if( IsToolkitReady() ) AndroidToolkitBinding.Hide_ProgressPopup();
	}

	public void WebView_Notice()
	{
		m_bOverlayView = true;
		// Without netManager there is no notice address, so nothing opens, though the overlay flag
		// is still set.
		if( IsToolkitReady() && netManager != null ) AndroidToolkitBinding.Web_LoadView( netManager.NOTICE_URL );
	}

	// 게임런쳐 (웹뷰로 유저 일수 카운트) : 웹뷰를 띄우고 바로 끝난다.
	public void WebView_GameLauncher()
	{
		// Completes at once with success, even when the address is empty or the toolkit is
		// missing. Callers only need the view to have been launched.
		int iLoading = StartLoading();
		if( gameLauncherURL.Length > 0 && IsToolkitReady() )
		{
			m_bOverlayView = true;
			AndroidToolkitBinding.Web_LoadView( gameLauncherURL );
		}
		EndLoading( iLoading, true );
	}

	public void OpenMarketPage()
	{
		if( IsToolkitReady() ) AndroidToolkitBinding.OpenMarketPage();
	}

	//---------------------------------------------------------------------------
	// 기기 정보 / 라이선스
	//---------------------------------------------------------------------------
	// 라이선스(ARM) 확인은 기기에 맡긴다 : 결과에 대한 처리도 기기 쪽에서 한다.
	public void CheckDRM()
	{
		// Starts no request and changes no state here.
		if( IsToolkitReady() ) AndroidToolkitBinding.CheckARM();
	}

	// 결과 : AndroidToolkitManager.RespondModelName -> "DeviceName"
	public void CheckDeviceName()
	{
		WaitNativeEvent( "DeviceName" );
		if( IsToolkitReady() ) AndroidToolkitBinding.RequestModelName();
	}

	// 결과 : AndroidToolkitManager.RespondModelID -> "DeviceID"
	public void CheckDeviceIDorPhoneNumber()
	{
		WaitNativeEvent( "DeviceID" );
		if( IsToolkitReady() ) AndroidToolkitBinding.RequestDeviceID();
	}

	// 기기 언어 (iOS 툴킷이 "DeviceLocale"을 남겼으면 그것, 아니면 시스템 언어)
	public void CheckLocalization()
	{
		int iLoading = StartLoading();

		// Defaults from the system language. A "DeviceLocale" event overrides it: localeCode 0
		// gives KOREA, and any other code, for example 1, gives US. The event is consumed here.
		LOCALIZATION_TYPE localization = ( Application.systemLanguage == SystemLanguage.Korean ) ? LOCALIZATION_TYPE.KOREA : LOCALIZATION_TYPE.US;
		if( NativeEventData.I.IsEventOccur( "DeviceLocale" ) )
		{
			localization = ( NativeEventData.I.GetEvent( "DeviceLocale" ).GetEventValue_Int( "localeCode" ) == 0 ) ? LOCALIZATION_TYPE.KOREA : LOCALIZATION_TYPE.US;
			NativeEventData.I.ClearEvent( "DeviceLocale" );
		}
		rsqFileSystem.I.SetSystemLocalization( localization );

		EndLoading( iLoading, true );
	}

	//---------------------------------------------------------------------------
	// 넷마블S (FenretoS) 로그인
	//---------------------------------------------------------------------------
	public string			FenretoS_FenretoID		{ get { return AndroidToolkitBinding.NetmarbleS_NetmarbleID; } }
	/// <summary>
	/// Read straight from the binding, so the values are meaningful after a sign-in event has
	/// arrived.
	/// </summary>
	public string			FenretoS_NickName		{ get { return AndroidToolkitBinding.NetmarbleS_NickName; } }
	public string			FenretoS_InstantID		{ get { return AndroidToolkitBinding.NetmarbleS_InstantID; } }
	public PLAYER_AUTH_TYPE	FenretoS_PlayerType		{ get { return AndroidToolkitBinding.NetmarbleS_PlayerType; } }
	public string			FenretoS_BirthDate		{ get { return AndroidToolkitBinding.NetmarbleS_BirthDate; } }
	public PLAYER_GENDER	FenretoS_Gender			{ get { return AndroidToolkitBinding.NetmarbleS_Gender; } }
	public string			FenretoS_ImagePath		{ get { return AndroidToolkitBinding.NetmarbleS_ImagePath; } }

	// 결과 : AndroidToolkitManager.NetS_* -> "Netmarble"
	public void FenretoS_AutoLogin()
	{
		// StartLoading has left m_bWaitLoginPage false, so a successful auto login does not set
		// the authenticated user.
		WaitNativeEvent( "Netmarble" );
		m_bOverlayView = true;
		if( IsToolkitReady() ) AndroidToolkitBinding.NetmarbleS_AutoLogin();
	}

	/// <summary>
	/// Starts no request, so any sign-in event this screen produces is not waited for here.
	/// </summary>
	public void FenretoS_OpenDashBoardOrLogin()
	{
		m_bOverlayView = true;
		if( IsToolkitReady() ) AndroidToolkitBinding.NetmarbleS_OpenDashboardOrLogin();
	}

	/// <summary>
	/// Same call under a second name.
	/// </summary>
	public void NetmarbleS_OpenDashBoardOrLogin()
	{
		FenretoS_OpenDashBoardOrLogin();
	}

	// 로그인 페이지 = 넷마블S 로그인 (가입도 같은 화면). 성공하면 인증 유저.
	public void CreateLoginPage_WithWebView( bool bJoin )
	{
		WaitNativeEvent( "Netmarble" );
		// Must follow WaitNativeEvent, whose StartLoading resets this flag.
		m_bWaitLoginPage = true;
		m_bOverlayView = true;
		if( IsToolkitReady() ) AndroidToolkitBinding.NetmarbleS_OpenDashboardOrLogin();
	}

	// 유저가 바뀌었으면 멀티 서버(브루터)에 다시 등록한다.
	public void RequestReJoin()
	{
		AnyClient client = midetorApplication.I.CLIENT;
		// Re-registers only when a client exists and is connected to the server, and only when its
		// nickname no longer matches the saved one.
		if( client == null ) return;
		if( client.GetBrouterConnectedStatus() != NET_CONNECT_STATUS_TO_BROUTER.CONNECTED ) return;
		if( client.m_playerNickName == rsqFileSaveData.I.USER_NICK ) return;

		client.ReConnectToAnyBrouter( false );
	}

	//---------------------------------------------------------------------------
	// 프로필 사진 (파일 : 문서 폴더의 rsqFunc.GetProfileFileName(유저ID))
	//---------------------------------------------------------------------------
	// 결과 : AndroidToolkitManager.ProfilePicture_* -> "ProfilePicture"
	public void TakeProfilePicture( string userID, bool bFromCamera )
	{
		WaitNativeEvent( "ProfilePicture" );
		m_bOverlayView = true;
		// Saves the photo under the same file name that LoadProfilePicture reads.
		if( IsToolkitReady() ) AndroidToolkitBinding.ProfilePicture( rsqFunc.GetProfileFileName( userID ), bFromCamera );
	}

	// bSaveAfterLoad : 읽은 사진을 기억해 두고 다음에 다시 읽지 않는다.
	public Texture2D LoadProfilePicture( string playerID, bool bSaveAfterLoad )
	{
		// Null, empty or "none" means the player has no picture.
		if( playerID == null || playerID.Length == 0 || playerID == "none" ) return null;
		// Returns the cached texture only for the player it was cached for.
		if( m_profilePicture != null && m_profilePictureID == playerID ) return m_profilePicture;

		Texture2D picture = null;
		try
		{
			string path = midetorApplication.I.DocumentPath + "/" + rsqFunc.GetProfileFileName( playerID );
			if( File.Exists( path ) )
			{
				// 2x2 is a placeholder size; LoadImage replaces it with the decoded image size.
				picture = new Texture2D( 2, 2 );
				picture.LoadImage( File.ReadAllBytes( path ) );
			}
		}
		catch( Exception )
		{
			// A failed read or decode gives null, the same as a missing file.
			picture = null;
		}

		// Only a successful load replaces the cached picture, so one slot holds the latest player.
		if( bSaveAfterLoad && picture != null )
		{
			m_profilePicture = picture;
			m_profilePictureID = playerID;
		}
		return picture;
	}

	// rsqResource.LoadImage : 이미지 로드는 차례로 (Update)
	public void AddImageProcess( string fileName, int resSrcType, string expansion, bool bFromFirstInternal,
		rsqResource.FUNC_RESOURCE__ADJUST_IMAGE func, int width, int height, object loadKey )
	{
		// The coroutine is built now with these arguments but runs when Update reaches it in the
		// queue.
		m_lImageProcess.Enqueue( rsqResource.I.Crt_LoadImage( fileName, resSrcType, expansion, bFromFirstInternal, func, width, height, loadKey ) );
	}

	//---------------------------------------------------------------------------
	// 게임센터 (NativeToolkitBinding, iOS)
	//---------------------------------------------------------------------------
	public void GameCenterConnectAndUpload()
	{
		// Does nothing at all, not even the achievement check, where native code is unavailable.
		if( !NativeToolkitBinding.IsNativeCodeAvailable() ) return;

		if( rsqFileSystem.I.IsGameCenterAuthenticated() )
		{
			rsqFileAchievement.I.Flush();
		}
		else if( !m_bGameCenterConnecting )
		{
			NativeEventData.I.ClearEvent( "GameCenter_Connected" );
			m_bGameCenterConnecting = true;
			NativeToolkitBinding.GameCenter_Authenticate();		// 접속되면 업로드 (CheckNativeEvents)
		}
		// Runs on every call after the connect or upload step.
		rsqFileAchievement.I.CheckAllNewAchievement();
	}

	//---------------------------------------------------------------------------
	// 네트워크 (rsqNetworkManager)
	//---------------------------------------------------------------------------
	public void ConnectNetwork()
	{
		// A snapshot: IsNetworkConnected returns this value until ConnectNetwork is called again.
		m_bNetworkConnected = ( netManager != null && netManager.IsNetworkAvailable() );
	}

	public bool IsNetworkConnected()
	{
		return m_bNetworkConnected;
	}

	// 결과는 func로 (실패하면 null)
	public void BackgroundNetworking( rsqPacket sendPacket, NETWORK_PACKET_TYPE packetType, FUNC_BACKGROUND_WEB_CONNECTION func )
	{
		// Starts no loading request; the outcome reaches only func, with null when queuing throws.
		try
		{
			netManager.Add_Request( packetType, sendPacket, func );
		}
		catch( Exception )
		{
			if( func != null ) func( null );
		}
	}

	public void StopAllNetworkProcess()
	{
		if( netManager != null ) netManager.StopAllNetworkProcess();

		// 진행 중이던 요청은 버린다
		if( m_loadingStatus == LOAD_PROCESS_STATUS.LOADING && m_waitEvent.Length == 0 )
		{
			++m_iLoading;
			m_loadingStatus = LOAD_PROCESS_STATUS.NONE;
		}
		// Keys are collected first because removing from the dictionary inside the foreach would
		// throw. Downloads that completed or failed keep their status.
		List<string> lStopped = new List<string>();
		foreach( KeyValuePair<string, LOAD_PROCESS_STATUS> pair in m_lDirectDownload )
		{
			if( pair.Value == LOAD_PROCESS_STATUS.LOADING ) lStopped.Add( pair.Key );
		}
		for( int i = 0; i < lStopped.Count; ++i ) m_lDirectDownload.Remove( lStopped[i] );
	}

	private static bool IsRetSuccess( object ret )
	{
		// Compares the text form, so it works for ret or msg fields of any type; null is failure.
		return ret != null && ret.ToString() == rsqPacketRET.SUCCESS;
	}

	// 패킷을 만들어 보낸다 : 만들거나 보내다 실패하면 funcFail
	private void Send( Action funcCreate, FUNC_BACKGROUND_WEB_CONNECTION funcRecv, Action funcFail )
	{
		try
		{
			funcCreate();
			netManager.ConnectAndSend( funcRecv );
		}
		catch( Exception )
		{
			if( funcFail != null ) funcFail();
		}
	}

	// 서버 접속 및 서비스 버전 확인
	public void RequestConnectAndVerCheck()
	{
		int iLoading = StartLoading();
		Send( () => netManager.CreatePacket__CONNECT_AND_VER_CHECK(), delegate( rsqPacket recvPacket ) {
			rsqPacket_recv_CONNECT_AND_VER_CHECK recv = recvPacket as rsqPacket_recv_CONNECT_AND_VER_CHECK;
			// Success needs a SUCCESS code and a version string.
			bool bSuccess = ( recv != null && IsRetSuccess( recv.ret ) && recv.version != null );
			if( bSuccess ) rsqFileSystem.I.SetServicedAppVer( recv.version );
			EndLoading( iLoading, bSuccess );
		}, () => EndLoading( iLoading, false ) );
	}

	// 기기 ID 로그인 : 처음 보는 유저면 가입(USER_REGIST)까지
	public void RequestAutoLogin()
	{
		int iLoading = StartLoading();
		Send( () => netManager.CreatePacket__USER_LOGIN(), delegate( rsqPacket recvPacket ) {
			rsqPacket_recv_USER_LOGIN recv = recvPacket as rsqPacket_recv_USER_LOGIN;
			if( recv != null && recv.ret == rsqPacketRET.LOGIN_NEW_USER )
			{
				// A new user chains registration under the same number, so the request stays
				// LOADING until registration answers.
				RequestUserRegist( iLoading );
			}
			else
			{
				// Only an existing-user reply counts as success; a null reply or any other code
				// fails.
				EndLoading( iLoading, recv != null && recv.ret == rsqPacketRET.LOGIN_OLD_USER );
			}
		}, () => EndLoading( iLoading, false ) );
	}

	private void RequestUserRegist( int iLoading )
	{
		// Registers with the user fields already saved in rsqFileSaveData.
		Send( () => netManager.CreatePacket__USER_REGIST( rsqFileSaveData.I.USER_ID, rsqFileSaveData.I.USER_NICK, rsqFileSaveData.I.USER_IMAGE_PATH, rsqFileSaveData.I.USER_INSTANT_ID ), delegate( rsqPacket recvPacket ) {
			rsqPacket_recv_USER_REGIST recv = recvPacket as rsqPacket_recv_USER_REGIST;
			EndLoading( iLoading, recv != null && IsRetSuccess( recv.ret ) );
		}, () => EndLoading( iLoading, false ) );
	}

	// 곡 리스트를 받아 곡 팩에 반영
	public void UpdateMusicList()
	{
		int iLoading = StartLoading();
		Send( () => netManager.CreatePacket__DOWN_MUSICLIST( 0 ), delegate( rsqPacket recvPacket ) {
			rsqPacket_recv_DOWN_MUSICLIST recv = recvPacket as rsqPacket_recv_DOWN_MUSICLIST;
			bool bSuccess = false;
			try
			{
				if( recv != null && recv.usersonglist != null )
				{
					// Songs are recorded as owned by the user ID when authenticated, otherwise by
					// "ALL".
					string ownUserID = rsqFileSaveData.I.IsAuthenticatedUser() ? rsqFileSaveData.I.USER_ID : "ALL";
					foreach( rsqSubPacket_recv_DOWN_MUSICLIST_Unit song in recv.usersonglist )
					{
						rsqFileMusicUnit music = new rsqFileMusicUnit();
						music.AddMusicData_FromServer( song.mid, song.mode1_mdid, song.mode2_mdid, song.mode3_mdid, song.song_name, song.singer, ownUserID,
							song.song_type, song.order, song.mode1_difficulty, song.mode2_difficulty, song.mode3_difficulty, song.file_name,
							song.full_price, song.full_cubic, song.mode1_price, song.mode2_price, song.mode3_price, song.mode1_cubic, song.mode2_cubic, song.mode3_cubic,
							song.download, song.download, song.download, song.mode1_get_type, song.mode2_get_type, song.mode3_get_type, 0, 0, 0 );
						rsqFileMusicPack.I.UpdateMusicUnit( music );
					}
					// Saved once after every song is merged. An exception fails the request,
					// though units merged before it remain updated in rsqFileMusicPack.
					rsqFileMusicPack.I.Save();
					bSuccess = true;
				}
			}
			catch( Exception )
			{
				bSuccess = false;
			}
			EndLoading( iLoading, bSuccess );
		}, () => EndLoading( iLoading, false ) );
	}

	// 음표/큐빅
	public void UpdateUserPoint()
	{
		int iLoading = StartLoading();
		Send( () => netManager.CreatePacket__GET_USER_POINT(), delegate( rsqPacket recvPacket ) {
			rsqPacket_recv_GET_USER_POINT recv = recvPacket as rsqPacket_recv_GET_USER_POINT;
			if( recv != null )
			{
				// Taken before the update so the UI gets the difference. Example: 10 cubic before
				// and a server value of 15 gives +5. Negative server values are clamped to 0.
				int prevCubic = rsqFileSaveData.I.USER_CUBIC;
				int prevNote = rsqFileSaveData.I.USER_NOTE;
				rsqFileSaveData.I.SetServerCubic( Math.Max( 0, recv.cubic ) );
				rsqFileSaveData.I.SetServerNote( Math.Max( 0, recv.point ) );
				rsqFileSaveData.I.Save();
				if( midetorApplication.I.TUX != null )
					midetorApplication.I.TUX.Event_UserInfoUpdate( 0, rsqFileSaveData.I.USER_CUBIC - prevCubic, rsqFileSaveData.I.USER_NOTE - prevNote );
			}
			// Any reply counts as success; there is no ret check.
			EndLoading( iLoading, recv != null );
		}, () => EndLoading( iLoading, false ) );
	}

	// 곡 구입 (음표/큐빅)
	public void RequestBuyMusic( string contentID, int buyType )
	{
		int iLoading = StartLoading();
		// Cleared so a reason from an earlier request is not shown. A null reply sets the connect
		// error and a non-success code sets connect-but-fail.
		m_netErrorReason = string.Empty;
		Send( () => netManager.CreatePacket__BUY_CONTENT_WITH_POINT( contentID, buyType ), delegate( rsqPacket recvPacket ) {
			rsqPacket_recv_BUY_CONTENT_WITH_POINT recv = recvPacket as rsqPacket_recv_BUY_CONTENT_WITH_POINT;
			if( recv == null )							m_netErrorReason = rsqDefine.NET_ERROR_MSG__CONNECT_ERROR;
			else if( !IsRetSuccess( recv.ret ) )		m_netErrorReason = rsqDefine.NET_ERROR_MSG__CONNECT_BUT_FAIL;
			EndLoading( iLoading, recv != null && IsRetSuccess( recv.ret ) );
		}, delegate() { m_netErrorReason = rsqDefine.NET_ERROR_MSG__CONNECT_ERROR; EndLoading( iLoading, false ); } );
	}

	// 싱글 플레이 결과 등록 : 결과(순위, 받은 큐빅)는 func로
	public void SendPlayResult( string MDID, int score, int scoreA, int scoreB, int scoreC, int accuracy, int level, FUNC_SINGLEMODE_RESULT_NETUPDATE func )
	{
		// Starts no loading request. A null reply or null func reports nothing. A ranking that
		// does not parse is passed as 0.
		Send( () => netManager.CreatePacket__SINGLE_RESULT( MDID, score, scoreA, scoreB, scoreC, accuracy, level ), delegate( rsqPacket recvPacket ) {
			rsqPacket_recv_SINGLE_RESULT recv = recvPacket as rsqPacket_recv_SINGLE_RESULT;
			if( recv == null || func == null ) return;
			int ranking = 0;
			int.TryParse( recv.ranking, out ranking );
			func( ranking, recv.pluscubic );
		}, null );
	}

	public void SendNewsFeed( NEWS_FEED_EVENT eventType, PLAY_RANK rank, string title, string singer, string difficulty, int score )
	{
		// Fire and forget, with no receive or fail handler.
		Send( () => netManager.CreatePacket__NEWS_FEED( eventType, rank, title, singer, difficulty, score ), null, null );
	}

	public void RequestPlayReward( REWARD_TYPE rewardType )
	{
		int iLoading = StartLoading();
		Send( () => netManager.CreatePacket__PLAY_REWARD( rewardType ), delegate( rsqPacket recvPacket ) {
			rsqPacket_recv_PLAY_REWARD recv = recvPacket as rsqPacket_recv_PLAY_REWARD;
			// This reply carries its code in msg instead of ret.
			EndLoading( iLoading, recv != null && IsRetSuccess( recv.msg ) );
		}, () => EndLoading( iLoading, false ) );
	}

	// 이벤트 리스트를 받아 이벤트 데이터에 반영
	public void RequestDownloadEventList()
	{
		int iLoading = StartLoading();
		Send( () => netManager.CreatePacket__DOWN_EVENT_LIST(), delegate( rsqPacket recvPacket ) {
			rsqPacket_recv_DOWN_EVENT_LIST recv = recvPacket as rsqPacket_recv_DOWN_EVENT_LIST;
			if( recv != null && recv.eventlist != null )
			{
				foreach( rsqSubPacket_recv_DOWN_EVENT_LIST_Unit unit in recv.eventlist )
				{
					// Each event is updated, then RemoveNoServicedEvent runs and the data is saved
					// once.
					rsqFileEventData.I.UpdateEvent( unit.event_code, unit.event_desc, unit.reward_point );
				}
				rsqFileEventData.I.RemoveNoServicedEvent();
				rsqFileEventData.I.Save();
			}
			// An event list is required; an empty list still counts as success.
			EndLoading( iLoading, recv != null && recv.eventlist != null );
		}, () => EndLoading( iLoading, false ) );
	}

	// 달성한 이벤트의 보상 요청 : 요청할 것이 없으면 false
	public bool ProcessAndRequestEventReward()
	{
		// Cleared at every call, so GetRewaredEventCodes lists only this batch's successes.
		m_lRewardedEventCodes.Clear();

		List<string> lEventCodes = rsqFileEventData.I.GetProcessedEventCodes();
		// Returns false without starting a request, so the loading status is unchanged.
		if( lEventCodes == null || lEventCodes.Count == 0 ) return false;

		int iLoading = StartLoading();
		// Set before the loop because a failed Send calls its fail handler at once and counts down
		// inside the loop.
		m_nWaitPacket = lEventCodes.Count;
		m_bWaitPacketFail = false;
		for( int i = 0; i < lEventCodes.Count; ++i )
		{
			// A copy per iteration, so each closure keeps its own code instead of the shared loop
			// index.
			string eventCode = lEventCodes[i];
			Send( () => netManager.CreatePacket__EVENT_REWARD( eventCode ), delegate( rsqPacket recvPacket ) {
				rsqPacket_recv_EVENT_REWARD recv = recvPacket as rsqPacket_recv_EVENT_REWARD;
				if( recv != null && IsRetSuccess( recv.msg ) )
				{
					rsqFileEventData.I.SetEventComplete( eventCode );
					m_lRewardedEventCodes.Add( eventCode );
				}
				else
				{
					m_bWaitPacketFail = true;
				}
				// Each reply counts down; the data is saved once, when the last reply arrives.
				EndWaitPacket( iLoading, delegate() { rsqFileEventData.I.Save(); } );
			}, delegate() { m_bWaitPacketFail = true; EndWaitPacket( iLoading, delegate() { rsqFileEventData.I.Save(); } ); } );
		}
		return true;
	}

	public List<string> GetRewaredEventCodes()
	{
		return m_lRewardedEventCodes;
	}

	// 여러 패킷 요청 : 마지막 응답에서 끝낸다
	private void EndWaitPacket( int iLoading, Action funcAllDone )
	{
		// A batch from an older request is ignored. Example: 3 codes with one failure counts 3 to
		// 2 to 1 to 0; at 0 funcAllDone runs and the request ends FAIL.
		if( iLoading != m_iLoading ) return;
		if( --m_nWaitPacket > 0 ) return;

		if( funcAllDone != null ) funcAllDone();
		EndLoading( iLoading, !m_bWaitPacketFail );
	}

	//---------------------------------------------------------------------------
	// 인앱 결제 : 서버 주문(START) -> 앱스토어 결제 -> 서버 확인(END)
	//---------------------------------------------------------------------------
	public void IAP_Purchase_Point( string PID, string price, int point )
	{
		// The loading number doubles as the purchase number, so both status fields follow the same
		// request.
		int iLoading = StartLoading();
		m_iIAP = iLoading;
		m_loadingStatus_IAP = LOAD_PROCESS_STATUS.LOADING;
		m_bPurchaseCompleteInAppStore = false;
		m_bWaitAppStore = false;
		m_netErrorReason = string.Empty;
		m_iapPID = PID;
		m_iapPoint = point;

		Send( () => netManager.CreatePacket__IAP_POINT__START( point, PID, price ), delegate( rsqPacket recvPacket ) {
			rsqPacket_recv_IAP_POINT__START recv = recvPacket as rsqPacket_recv_IAP_POINT__START;
			// A reply for an older purchase is ignored.
			if( iLoading != m_iIAP ) return;
			if( recv == null || !IsRetSuccess( recv.ret ) )
			{
				EndIAP( iLoading, false, ( recv == null ) ? rsqDefine.NET_ERROR_MSG__IAP_NOT_CONNECT_TO_SERVER : rsqDefine.NET_ERROR_MSG__CONNECT_BUT_FAIL );
				return;
			}

			m_iapOrderNum = recv.order_num;
			// The order is logged with an empty receipt before the store is asked. The receipt is
			// added when the payment result arrives.
			rsqFilePurchaseLog.I.AddLog( m_iapPID, m_iapOrderNum.ToString(), string.Empty );
			rsqFilePurchaseLog.I.Save();

			// 결과 : AndroidToolkitManager.IAP_PurchaseResult -> "IAP_PurchaseResult"
			NativeEventData.I.ClearEvent( "IAP_PurchaseResult" );
			m_bWaitAppStore = true;
			m_bOverlayView = true;
			// Without the toolkit, m_bWaitAppStore stays true and no payment result arrives.
			if( IsToolkitReady() ) AndroidToolkitBinding.IAP_PurchaseProductWithProductID( m_iapPID, m_iapPoint.ToString(), m_iapOrderNum.ToString() );
		}, () => EndIAP( iLoading, false, rsqDefine.NET_ERROR_MSG__CONNECT_ERROR ) );
	}

	private void RequestIAP_End( int iLoading )
	{
		// Copied so that a purchase started later, which overwrites the fields, cannot change this
		// END request.
		int orderNum = m_iapOrderNum;
		int point = m_iapPoint;
		Send( () => netManager.CreatePacket__IAP_POINT__END( orderNum, true ), delegate( rsqPacket recvPacket ) {
			rsqPacket_recv_IAP_POINT__END recv = recvPacket as rsqPacket_recv_IAP_POINT__END;
			bool bSuccess = ( recv != null && IsRetSuccess( recv.ret ) );
			if( bSuccess )
			{
				rsqFilePurchaseLog.I.SetAdaptedToServer( orderNum.ToString() );
				rsqFilePurchaseLog.I.Save();
				// On confirmation, the bought points are added to the local note count.
				rsqFileSaveData.I.SetServerNote( rsqFileSaveData.I.USER_NOTE + point );
				rsqFileSaveData.I.Save();
			}
			EndIAP( iLoading, bSuccess, bSuccess ? string.Empty : rsqDefine.NET_ERROR_MSG__IAP_NOT_CONNECT_TO_SERVER_AFTER_IAP );
		}, () => EndIAP( iLoading, false, rsqDefine.NET_ERROR_MSG__IAP_NOT_CONNECT_TO_SERVER_AFTER_IAP ) );
	}

	private void EndIAP( int iLoading, bool bSuccess, string errorReason )
	{
		if( iLoading != m_iIAP ) return;
		// Error reason is always overwritten, with empty on success.
		m_bWaitAppStore = false;
		m_netErrorReason = errorReason;
		m_loadingStatus_IAP = bSuccess ? LOAD_PROCESS_STATUS.COMPLETE : LOAD_PROCESS_STATUS.FAIL;
		EndLoading( iLoading, bSuccess );
	}

	public bool IsPurchaseCompleteInAppStore()
	{
		return m_bPurchaseCompleteInAppStore;
	}

	// 앱스토어 결제는 되었지만 서버에 반영되지 않은 주문을 다시 보낸다.
	public void IAP_Recovery_PointError()
	{
		// Shares the batch counters with ProcessAndRequestEventReward, so the two must not run at
		// once.
		int iLoading = StartLoading();

		List<string> lOrder = new List<string>();
		for( int i = 0; i < rsqFilePurchaseLog.I.GetNumLog(); ++i )
		{
			rsqFilePurchaseLogUnit log = rsqFilePurchaseLog.I.GetLogUnit( i );
			// Picks orders paid in the store but not confirmed by the server.
			if( log != null && log.m_bSuccessPurchase && !log.m_bAdaptedServer ) lOrder.Add( log.m_purchaseIDX );
		}
		if( lOrder.Count == 0 )
		{
			// With nothing to resend, it completes at once with success.
			EndLoading( iLoading, true );
			return;
		}

		m_nWaitPacket = lOrder.Count;
		m_bWaitPacketFail = false;
		for( int i = 0; i < lOrder.Count; ++i )
		{
			string orderIDX = lOrder[i];
			// An order index that does not parse makes int.Parse throw inside funcCreate, which
			// Send turns into the fail path.
			Send( () => netManager.CreatePacket__IAP_POINT__END( int.Parse( orderIDX ), true ), delegate( rsqPacket recvPacket ) {
				rsqPacket_recv_IAP_POINT__END recv = recvPacket as rsqPacket_recv_IAP_POINT__END;
				if( recv != null && IsRetSuccess( recv.ret ) )	rsqFilePurchaseLog.I.SetAdaptedToServer( orderIDX );
				else											m_bWaitPacketFail = true;
				// Completed entries are cleared and the log saved once, after the last reply.
				EndWaitPacket( iLoading, delegate() { rsqFilePurchaseLog.I.ClearCompletedLog(); rsqFilePurchaseLog.I.Save(); } );
			}, delegate() { m_bWaitPacketFail = true; EndWaitPacket( iLoading, delegate() { rsqFilePurchaseLog.I.ClearCompletedLog(); rsqFilePurchaseLog.I.Save(); } ); } );
		}
	}

	//---------------------------------------------------------------------------
	// 파일 다운로드
	//---------------------------------------------------------------------------
	// 곡 파일 : 서버에 파일 이름을 물어 받는다 (이미 있으면 바로 완료). 확장자는 점 없이 넘긴다 (rsqFunc.GetFileExpansion)
	public void StartDownload_MusicFile( string MID )
	{
		int iLoading = StartLoading();
		Send( () => netManager.CreatePacket__REQUEST_MUSIC_DOWNLOAD( MID ), delegate( rsqPacket recvPacket ) {
			rsqPacket_recv_REQUEST_MUSIC_DOWNLOAD recv = recvPacket as rsqPacket_recv_REQUEST_MUSIC_DOWNLOAD;
			if( recv == null || !IsRetSuccess( recv.ret ) || recv.filenamelist == null || recv.filenamelist.Length == 0 )
			{
				EndLoading( iLoading, false );
				return;
			}

			// Defaults to the first entry, then takes the last entry whose mid matches. Example:
			// with entries for mid 7 then mid 3, MID 3 picks the second and MID 9 falls back to
			// the first.
			string fileName = recv.filenamelist[0].file_name;
			for( int i = 0; i < recv.filenamelist.Length; ++i )
			{
				if( recv.filenamelist[i].mid == MID ) fileName = recv.filenamelist[i].file_name;
			}

			// A bundle already in the documents folder ends the request without downloading.
			if( rsqResource.I.IsFileExistInDocumentsFolder( fileName, "unity3d" ) )
			{
				EndLoading( iLoading, true );
				return;
			}
			// The request ends when the download callback reports whether an object arrived.
			ForceDownloadFromBasicURL( fileName, "unity3d", FILE_DOWNLOAD_TYPE.ASSETBUNDLE,
				delegate( object downloadedObject, string downloadedFileName ) { EndLoading( iLoading, downloadedObject != null ); } );
		}, () => EndLoading( iLoading, false ) );
	}

	// 기본 파일 주소(rsqNetworkManager.FILE_URL)에서 받기 (이미 받은 파일은 받지 않는다 : rsqNetworkManager)
	public void ForceDownloadFromBasicURL( string fileName, string fileExp, FILE_DOWNLOAD_TYPE fileType, FUNC_BACKGROUND_DOWNLOAD func )
	{
		// An existing file is marked COMPLETE and returns without calling func. Callers should
		// read GetDirectDownloadStatus instead of relying on func.
		string key = rsqFunc.GetFileName_OnlyName( fileName );
		if( rsqResource.I.IsFileExistInDocumentsFolder( fileName, fileExp ) )
		{
			m_lDirectDownload[key] = LOAD_PROCESS_STATUS.COMPLETE;
			return;
		}
		m_lDirectDownload[key] = LOAD_PROCESS_STATUS.LOADING;
		try
		{
			netManager.AddDownloadRequest( fileName, fileExp, fileType, WrapDownload( key, func ) );
		}
		catch( Exception )
		{
			// A queuing exception marks FAIL and calls func with a null object and the key.
			m_lDirectDownload[key] = LOAD_PROCESS_STATUS.FAIL;
			if( func != null ) func( null, key );
		}
	}

	// 전체 주소에서 받기
	public void DirectDownloadFromTotalURL( string fileName, string fileExp, FILE_DOWNLOAD_TYPE fileType, string totalURL, FUNC_BACKGROUND_DOWNLOAD func )
	{
		// Same rules as ForceDownloadFromBasicURL, but fetched from the given full address.
		string key = rsqFunc.GetFileName_OnlyName( fileName );
		if( rsqResource.I.IsFileExistInDocumentsFolder( fileName, fileExp ) )
		{
			m_lDirectDownload[key] = LOAD_PROCESS_STATUS.COMPLETE;
			return;
		}
		m_lDirectDownload[key] = LOAD_PROCESS_STATUS.LOADING;
		try
		{
			netManager.AddDownloadRequest( fileName, fileExp, fileType, totalURL, WrapDownload( key, func ) );
		}
		catch( Exception )
		{
			m_lDirectDownload[key] = LOAD_PROCESS_STATUS.FAIL;
			if( func != null ) func( null, key );
		}
	}

	private FUNC_BACKGROUND_DOWNLOAD WrapDownload( string key, FUNC_BACKGROUND_DOWNLOAD func )
	{
		return delegate( object downloadedObject, string downloadedFileName ) {
			// The status is updated before func runs, so func already sees the final state.
			m_lDirectDownload[key] = ( downloadedObject != null ) ? LOAD_PROCESS_STATUS.COMPLETE : LOAD_PROCESS_STATUS.FAIL;
			if( func != null ) func( downloadedObject, downloadedFileName );
		};
	}

	// 요청한 적 없는 파일은 NONE (시작 안 됨)
	public LOAD_PROCESS_STATUS GetDirectDownloadStatus( string fileName )
	{
		LOAD_PROCESS_STATUS status;
		// Looks up by name only, matching the key the download calls stored.
		if( m_lDirectDownload.TryGetValue( rsqFunc.GetFileName_OnlyName( fileName ), out status ) ) return status;
		return LOAD_PROCESS_STATUS.NONE;
	}

	// 다운로드 진행률 (0 ~ 100)
	public float GetProcessPercent( string fileName )
	{
		if( netManager == null ) return 0.0f;
		// The fraction is scaled to a percentage: 0.25 becomes 25. It is 0 when there is no
		// netManager.
		return netManager.GetDownloadProgress( fileName ) * 100.0f;
	}
}
