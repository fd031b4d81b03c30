/*
 * Drives the first loading scene as a per-tick state machine. It waits for the native device
 * checks, loads the local save, purchase, skin, event and music files, then checks the network,
 * connects with a version check, logs in automatically and downloads the music and event lists.
 * Each handler registered in Initialize does its setup on the tick where the inherited
 * m_bFirstFrame is true and polls on later ticks, moving on with ChangeObjState. The network
 * states all read one shared progress value from rsqApplication.I.NATIVE.GetLoadingStatus, so each
 * state sends its own request before it polls. Authenticated users also upload purchase logs and
 * fetch points, and runs that finish end in ST_LIVE, which hands the app to the start level.
 */
using UnityEngine;

public class scnFirstNetwork_Master : rsqUnity {
	public GUIText textStatus;
	public rsqGUIBaseController textDebug;
	
	/// <summary>
	/// Set to true only when the player declines the network retry popup, just before the machine
	/// jumps straight to ST_LIVE.
	/// </summary>
	private bool m_bError;
	
	
	/**
	 * @enum
	 * @brief FSM 상태
	 */
	private enum STATE {
		/// <summary>
		/// Each value is cast to an int key and registered in Initialize; every handler names its
		/// next state explicitly, and the two popup states are reached only through failure or
		/// mismatch branches.
		/// </summary>
		ST_LIVE_IN,
		ST_DEVICE_CHECK,
		ST_FILE_LOAD__SAVE,
		ST_FILE_LOAD__MUSIC_LIST,
		ST_NET__CHECK_NETWORK,
		ST_NET__CHECK_NETWORK_POPUP_RETRY,
		ST_NET__CONNECT_AND_VER_CHECK,		// 버전체크 포함 (2012.12.17)
		ST_NET__CONNECT_AND_VER_CHECK_POPUP_UNMATCH_VER,
		ST_NET__AUTO_LOGIN,
		ST_NET__DOWNLOAD_MUSIC_LIST,
		ST_NET__DOWNLOAD_EVENT_LIST,	// 이벤트리스트 (2012.10.17)
		ST_NET__PURCHASE_LOG_UPLOAD,
		ST_NET__GET_USER_POINT,
		ST_NET_GAME_LAUNCHER,			// 게임런쳐 http로 유저 일수 카운트 (2013.01.30)
		ST_LIVE,
		ST_LIVE_OUT,
	}
	
	// 기본 오버라이딩
	protected override void Initialize(){
		// Shows the ready text as soon as the scene initializes, before the first state tick runs.
		textStatus.text = rsqStringTable.I.GetText("게임로딩_준비");
		
		AddState((int)STATE.ST_LIVE_IN, new STATE_FUNC(st_live_in));
		AddState((int)STATE.ST_DEVICE_CHECK, new STATE_FUNC(st_device_check));
		AddState((int)STATE.ST_FILE_LOAD__SAVE, new STATE_FUNC(st_file_load__save));
		AddState((int)STATE.ST_FILE_LOAD__MUSIC_LIST, new STATE_FUNC(st_file_load__music_list));
		AddState((int)STATE.ST_NET__CHECK_NETWORK, new STATE_FUNC(st_net__check_network));
		AddState((int)STATE.ST_NET__CHECK_NETWORK_POPUP_RETRY, new STATE_FUNC(st_net__check_network_popup_retry));
		AddState((int)STATE.ST_NET__CONNECT_AND_VER_CHECK, new STATE_FUNC(st_net__connect_and_ver_check));
		AddState((int)STATE.ST_NET__CONNECT_AND_VER_CHECK_POPUP_UNMATCH_VER, new STATE_FUNC(st_net__connect_and_ver_check_popup_unmatch_ver));
		AddState((int)STATE.ST_NET__AUTO_LOGIN, new STATE_FUNC(st_net__auto_login));
		AddState((int)STATE.ST_NET__DOWNLOAD_MUSIC_LIST, new STATE_FUNC(st_net__download_music_list));
		AddState((int)STATE.ST_NET__DOWNLOAD_EVENT_LIST, new STATE_FUNC(st_net__download_event_list));
		AddState((int)STATE.ST_NET__PURCHASE_LOG_UPLOAD, new STATE_FUNC(st_net__purchase_log_upload));
		AddState((int)STATE.ST_NET__GET_USER_POINT, new STATE_FUNC(st_net__get_user_point));
		AddState((int)STATE.ST_NET_GAME_LAUNCHER, new STATE_FUNC(st_net_game_launcher));
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));
		
		// Entry point of the chain; all sixteen STATE values are registered above, one handler
		// each.
		SetStartState((int)STATE.ST_LIVE_IN);
	}
	
	
	// FSM : STATE.ST_LIVE_IN
	private void st_live_in(){
		// The first tick only shows a placeholder device line; the real device name is written
		// once ST_DEVICE_CHECK sees COMPLETE.
		if(m_bFirstFrame){
			textStatus.text = rsqStringTable.I.GetText("게임로딩_준비");
			
			textDebug.SetText(
				"Device Name : ready" +
				"\r\nDevice ID : " + rsqApplication.I.DeviceID
			);
		}else{
			// ST_DEVICE_CHECK
			ChangeObjState((int)STATE.ST_DEVICE_CHECK);
		}
	}
	// FSM : STATE.ST_DEVICE_CHECK
	private void st_device_check(){
		if(m_bFirstFrame){
			// 디바이스 체크
			textStatus.text = rsqStringTable.I.GetText("게임로딩_준비");
			
			// Both native checks start on the same tick, and the poll below waits for the single
			// shared loading status rather than for each check separately.
			rsqApplication.I.NATIVE.CheckDRM();
			
			rsqApplication.I.NATIVE.CheckDeviceName();
		} else{
			// Only COMPLETE advances; FAIL or any other status keeps the machine here, polling
			// again on the next tick.
			if(rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE){
				// 체크 디바이스 네임
				textDebug.SetText(
					"Device Name : " + rsqFileSystem.I.GetDeviceName() +
					"\r\nDevice ID : " + rsqApplication.I.DeviceID
				);
				
				// ST_FILE_LOAD__SAVE
				ChangeObjState((int)STATE.ST_FILE_LOAD__SAVE);
			}
		}
	}
	// FSM : STATE.ST_FILE_LOAD__SAVE
	private void st_file_load__save(){
		if(m_bFirstFrame){
			// 파일(세이브) 로딩
			textStatus.text = rsqStringTable.I.GetText("게임로딩_세이브파일");
		} else{
			// These four loads all run in one tick, one tick after the save-file label was set,
			// and the music list state follows once they return.
			rsqFileSaveData.I.Load();
			rsqFilePurchaseLog.I.Load();
			rsqFileSkinPack.I.Load();
			rsqFileEventData.I.Load();
			
			// ST_FILE_LOAD__MUSIC_LIST
			ChangeObjState((int)STATE.ST_FILE_LOAD__MUSIC_LIST);
		}
	}
	// FSM : STATE.ST_FILE_LOAD__MUSIC_LIST
	private void st_file_load__music_list(){
		if(m_bFirstFrame){
			// 파일(곡리스트) 로딩
			textStatus.text = rsqStringTable.I.GetText("게임로딩_음악파일");
			// Load_Start runs once; afterwards Load_Process is called once per tick until
			// IsLoadComplete reports true.
			rsqFileMusicPack.I.Load_Start();
			
		} else{
			if(rsqFileMusicPack.I.IsLoadComplete() == false){
				rsqFileMusicPack.I.Load_Process();
				
			} else{
				// ST_NET__CHECK_NETWORK
				ChangeObjState((int)STATE.ST_NET__CHECK_NETWORK);
			}
		}
	}
	
	// FSM : STATE.ST_NET__CHECK_NETWORK
	private void st_net__check_network(){
		if(m_bFirstFrame){
			// 네트워크 체크
			textStatus.text = rsqStringTable.I.GetText("게임로딩_네트워크확인");
		} else{
			// ConnectNetwork is called on the first non-setup tick, and both branches below leave
			// this state on that same tick.
			rsqApplication.I.NATIVE.ConnectNetwork();
			
			// A failure opens the retry popup, whose Yes answer comes back here, so the two states
			// loop until the network connects or the player declines.
			if(rsqApplication.I.NATIVE.IsNetworkConnected()){
				ChangeObjState((int)STATE.ST_NET__CONNECT_AND_VER_CHECK);
				
			} else{
				// ST_NET__CHECK_NETWORK_POPUP_RETRY
				ChangeObjState((int)STATE.ST_NET__CHECK_NETWORK_POPUP_RETRY);
			}
		}
	}
	// FSM : STATE.ST_NET__CHECK_NETWORK_POPUP_RETRY
	private void st_net__check_network_popup_retry(){
		// The Yes/No popup is opened once; the player's answer is read on later ticks through
		// GetReturnType.
		if(m_bFirstFrame){
			// 경고 화면 - 재시도 버튼
			rsqApplication.I.NATIVE.Create_Popup_Yes_No(
				rsqStringTable.I.GetText("게임로딩_네트워크실패_제목"),
				rsqStringTable.I.GetText("게임로딩_네트워크실패_내용"),
				rsqStringTable.I.GetText("공통_재시도"),
				rsqStringTable.I.GetText("공통_취소")
			);
		} else{
			// PROCESSING means no answer yet; any other return type except POPUP_YES is treated
			// like the cancel button.
			if(rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING){
				if(rsqApplication.I.NATIVE.GetReturnType() == NATIVE_RETURN_TYPE.POPUP_YES){
					// ST_NET__CHECK_NETWORK
					ChangeObjState((int)STATE.ST_NET__CHECK_NETWORK);
				} else{
					// ST_LIVE
					
					m_bError = true;
					// Declining skips every server step, but ST_LIVE still runs, so the scene
					// still hands off to the start level.
					ChangeObjState((int)STATE.ST_LIVE);
				}
			}
		}
	}
	
	// Fsm : STATE.ST_NET__CONNECT_AND_VER_CHECK(2012.12.17)
	private void st_net__connect_and_ver_check(){	// 버전체크 포함
		// The request is sent once, but the status checks below have no else, so they also run on
		// this first tick.
		if(m_bFirstFrame){
			// 서버 접속 시도...(Auto-Login)
			textStatus.text = rsqStringTable.I.GetText("게임로딩_서버접속");
			// 서비스 버전 체크...(2012.11.22)
			rsqApplication.I.NATIVE.RequestConnectAndVerCheck();
		}
		
		// On COMPLETE the serviced version from rsqFileSystem is compared with "v100": a match
		// goes to auto login, a mismatch hides native views and opens the update popup. FAIL
		// reuses the network retry popup, so Yes there starts over from the network check.
		if(rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE){
			// 버전 맞치테 체크부분
			if("v100" == rsqFileSystem.I.GetServicedAppVer()){
				// ST_NET_AUTO_LOGIN
				ChangeObjState((int)STATE.ST_NET__AUTO_LOGIN);
			} else{
				// ST_NET__CONNECT_AND_VER_CHECK_POPUP_UNMATCH_VER
				rsqApplication.I.NATIVE.HideAllView();
				ChangeObjState((int)STATE.ST_NET__CONNECT_AND_VER_CHECK_POPUP_UNMATCH_VER);
			}
		} else if(rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL){
			// ST_NET__CHECK_NETWORK_POPUP_RETRY
			ChangeObjState((int)STATE.ST_NET__CHECK_NETWORK_POPUP_RETRY);
		}
	}
	// FSM : STATE.ST_NET__CONNECT_AND_VER_CHECK_POPUP_UNMATCH_VER(2012.12.17)
	private void st_net__connect_and_ver_check_popup_unmatch_ver(){
		// Shows a one-button info popup; once any answer arrives, the flow continues to
		// ST_NET__AUTO_LOGIN, the same state a matching version reaches.
		if(m_bFirstFrame){
			// 경고 화면 - 확인 버튼
			rsqApplication.I.NATIVE.Create_Popup_Info(
				rsqStringTable.I.GetText("게임로딩_업데이트확인_제목"),
				rsqStringTable.I.GetText("게임로딩_업데이트확인_내용"),
				rsqStringTable.I.GetText("공통_확인")
			);
		} else{
			if(rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING){
				// ST_NET__AUTO_LOGIN
				ChangeObjState((int)STATE.ST_NET__AUTO_LOGIN);
			}
		}
	}
	
	// FSM : STATE.ST_NET__AUTO_LOGIN
	private void st_net__auto_login(){
		
		if(m_bFirstFrame){
			// 계정 얻기
			textStatus.text = rsqStringTable.I.GetText("게임로딩_로그인");
			// COMPLETE and FAIL both lead to the music list download, so a failed login does not
			// stop loading; while the status is LOADING, the state keeps polling.
			rsqApplication.I.NATIVE.RequestAutoLogin();
			
		} else{
			if(rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE){
				// ST_NET__DOWNLOAD_MUSIC_LIST
				ChangeObjState((int)STATE.ST_NET__DOWNLOAD_MUSIC_LIST);
				
			} else if(rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL){
				// 2012.11.28 (로그인 실패 대체...곡리스트로 이동)
				ChangeObjState((int)STATE.ST_NET__DOWNLOAD_MUSIC_LIST);
			}
		}
	}
	// FSM : STATE.ST_NET__DOWNLOAD_MUSIC_LIST
	private void st_net__download_music_list(){
		if(m_bFirstFrame){
			// 다운로드 시작...
			textStatus.text = rsqStringTable.I.GetText("게임로딩_곡리스트");
			// Requested once; COMPLETE and FAIL both move on to the event list, and as with the
			// version check, the status is also read on the tick the request is sent.
			rsqApplication.I.NATIVE.UpdateMusicList();
		}
		
		if(rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE){
			// ST_NET__DOWNLOAD_EVENT_LIST
			ChangeObjState((int)STATE.ST_NET__DOWNLOAD_EVENT_LIST);
			
		} else if(rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL){
			// ST_NET__DOWNLOAD_EVENT_LIST
			ChangeObjState((int)STATE.ST_NET__DOWNLOAD_EVENT_LIST);
		}
	}
	// FSM : STATE.ST_NET__DOWNLOAD_EVENT_LIST(2012.10.17)
	private void st_net__download_event_list(){
		if(m_bFirstFrame){
			// The event list step shows the same status string as the music list step.
			textStatus.text = rsqStringTable.I.GetText("게임로딩_곡리스트");
			rsqApplication.I.NATIVE.RequestDownloadEventList();
		}
		
		// On COMPLETE, users the loaded save data marks as authenticated go through purchase log
		// upload and point lookup; other users, and any FAIL, go straight to the game launcher.
		if(rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE){
			// 인증 유저 상태시 구매로그 업로드 및 재화 조회
			if(rsqFileSaveData.I.IsAuthenticatedUser()){
				// ST_NET__PURCHASE_LOG_UPLOAD
				ChangeObjState((int)STATE.ST_NET__PURCHASE_LOG_UPLOAD);
			} else{
				// ST_NET_GAME_LAUNCHER
				ChangeObjState((int)STATE.ST_NET_GAME_LAUNCHER);
			}
			
		} else if(rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL){
			// ST_NET_GAME_LAUNCHER
			ChangeObjState((int)STATE.ST_NET_GAME_LAUNCHER);
		}
	}
	// FSM : STATE.ST_NET__PURCHASE_LOG_UPLOAD
	private void st_net__purchase_log_upload(){
		if(m_bFirstFrame){
			// 구매로그 업로드
			textStatus.text = rsqStringTable.I.GetText("게임로딩_포인트");
			// Unlike the earlier network states, this one and the next two advance on any status
			// except LOADING, so FAIL moves on the same way COMPLETE does.
			rsqApplication.I.NATIVE.IAP_Recovery_PointError();
		} else{
			// 서버로 보냈는 지 체크 후 진행 여부 결정...
			if(rsqApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING){
				// ST_NET__GET_USER_POINT
				ChangeObjState((int)STATE.ST_NET__GET_USER_POINT);
			}
		}
	}
	// FSM : STATE.ST_NET__GET_USER_POINT
	private void st_net__get_user_point(){
		if(m_bFirstFrame){
			// 유저 포인트 불러오기
			textStatus.text = rsqStringTable.I.GetText("게임로딩_포인트");
			// The point lookup always follows the purchase log step and leads to the game
			// launcher.
			rsqApplication.I.NATIVE.UpdateUserPoint();
		} else{
			// 서버로 보냈는 지 체크 후 진행 여부 결정...
			if(rsqApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING){
				// ST_NET_GAME_LAUNCHER
				ChangeObjState((int)STATE.ST_NET_GAME_LAUNCHER);
			}
		}
	}
	// FSM : STATE.ST_NET_GAME_LAUNCHER
	private void st_net_game_launcher(){
		if(m_bFirstFrame){
			// (WebView준비 및 http로 유저 일수 요청)
			textStatus.text = rsqStringTable.I.GetText("게임로딩_포인트");
			// Last network step; ST_LIVE follows as soon as the status leaves LOADING.
			rsqApplication.I.NATIVE.WebView_GameLauncher();
		} else{
			if(rsqApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING){
				// ST_LIVE
				ChangeObjState((int)STATE.ST_LIVE);
			}
		}
	}
	// FSM : STATE.ST_LIVE
	private void st_live() {
		// All of ST_LIVE's work happens on its first tick: it shows the done text and switches to
		// ST_LIVE_OUT at once.
		if(m_bFirstFrame) {
			textStatus.text = rsqStringTable.I.GetText("게임로딩_완료");
			
			// ST_LIVE_OUT
			ChangeObjState((int)STATE.ST_LIVE_OUT);
		}
	}
	// FSM : STATE.ST_LIVE_OUT
	private void st_live_out() {
		if(m_bFirstFrame){
			// Requests the change to rsqDefine.LEVEL__START once, on the first tick of the final
			// state; later ticks do nothing.
			rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__START);
		}
	}
	
	
	// 일시정지 처리
	void OnApplicationPause(bool pause) {
		if(pause){
		}
	}
}
