/*
 * Runs the boot sequence as a chain of states. Each state issues one native or loader request on
 * its first frame and polls for the result on later frames. The sequence sets up keys, files and
 * string tables, checks localization and the device id, logs in through the native FenretoS
 * auto-login with retries, checks test-build expiry and the network, then starts the first load.
 * Every failure goes to ST_NOT_VALID_VERSION, which picks a popup from the error flags set earlier
 * and quits once the popup returns. Success moves on to the logo level.
 */
using System;
using UnityEngine;
using LitJson;

public class scnSplash_Master : rsqUnity {
	
	private enum STATE {
		ST_LIVE					= 0,
		ST_CHECK_DEVICE_LOCALIZATION,
		ST_CHECK_DEVICE_ID,
		ST_CONNECT_FENRETO_S,
		ST_CHECK_VALID_VER,
		
		ST_NOT_VALID_VERSION,
		ST_LIVE_WAIT_FIRSTLOAD,

		ST_LIVE_OUT,
	}	
	
	public Transform					verText;
	public TextMesh						infoText;
	
	/// <summary> 넷마블S 재접속 시도 횟수 </summary>
	private int							m_countNetS;
	/// <summary> 넷마블S 에러 발생 여부 </summary>
	private bool						m_bFenretoS_Error;
	/// <summary>
	/// Set when today's date is past the build's limit date; it is read only together with the
	/// test-build flags.
	/// </summary>
	private bool						m_bDateLimitError;
	/// <summary>
	/// Set when the first load fails and the serviced app version is not "v100". It selects the
	/// update popup and opens the market page before quitting.
	/// </summary>
	private bool						m_bVerMissMatch;
	
	//---------------------------------------------------------------------------
	protected override void Initialize() {
		AddState((int)STATE.ST_LIVE, 						new STATE_FUNC(st_live));
		AddState((int)STATE.ST_CHECK_DEVICE_LOCALIZATION, 	new STATE_FUNC(st_check_device_localization));
		AddState((int)STATE.ST_CHECK_DEVICE_ID, 			new STATE_FUNC(st_check_device_id));
		AddState((int)STATE.ST_CONNECT_FENRETO_S, 		new STATE_FUNC(st_connect_fenreto_s));
		AddState((int)STATE.ST_CHECK_VALID_VER, 			new STATE_FUNC(st_check_valid_ver));
		AddState((int)STATE.ST_NOT_VALID_VERSION, 			new STATE_FUNC(st_not_valid_version));
		AddState((int)STATE.ST_LIVE_WAIT_FIRSTLOAD, 		new STATE_FUNC(st_live_wait_firstload));
		AddState((int)STATE.ST_LIVE_OUT, 					new STATE_FUNC(st_live_out));
				
		SetStartState((int)STATE.ST_LIVE);
	}

	//---------------------------------------------------------------------------
	private void st_live() {		
		if (m_bFirstFrame) {
			//---setting--------------
			infoText.text			= "넷마블S 접속 및 게임 데이터 설정 중입니다.";			
			// Converts 95% of screen width and 10% of screen height to world space, but keeps the
			// original y and z, so only the version text's x is moved.
			Vector3 newPos			= rsqFunc.ScreenPosToWorldPos(new Vector2(0.95f * rsqDefine.SCREEN_WIDTH, 0.1f * rsqDefine.SCREEN_HEIGHT), verText.position.z);
			newPos.y				= verText.position.y;
			newPos.z				= verText.position.z;
			verText.position		= newPos;
			
			//---game setting---------
			rsqSecurity.I.MakeKey_Public();
			rsqFileSystem.I.Load();
			rsqFileSystem.I.Save();
			rsqStringTable.I.LoadTable();
			rsqFileProfileImage.I.PreLoadCheck();
			rsqDefine.InitBMList();
			
			// Adds a device-specific hint to the status text; the same check runs again after the
			// device id check.
			if( rsqFileSystem.I.IsOptimusPhone() == true ) {
				infoText.text			= "넷마블S 접속 및 게임 데이터 설정 중입니다.\nLG Optimus의 화면 비율 체크 기능이 켜져있으면 문제가 생길 수 있습니다.";				
			}
			else if( rsqFileSystem.I.GetNumCPUCore() == 1 ) {
				infoText.text			= "넷마블S 접속 및 게임 데이터 설정 중입니다.\n게임이 느릴 경우 효과음을 끄고 해보시길 바랍니다.";						
			}
			
			ChangeObjState((int)STATE.ST_CHECK_DEVICE_LOCALIZATION);
		}
	}
	
	//---------------------------------------------------------------------------
	private void st_check_device_localization() {
		if( m_bFirstFrame ) {
			rsqApplication.I.NATIVE.CheckLocalization();
		}
		else {
			// Any status other than LOADING, including failure, moves on, so a localization
			// failure does not stop the boot.
			if( rsqApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING ) {
				ChangeObjState((int)STATE.ST_CHECK_DEVICE_ID);
			}
		}
	}
	
	//---------------------------------------------------------------------------
	private void st_check_device_id() {
		if( m_bFirstFrame ) {
			rsqApplication.I.NATIVE.CheckDeviceIDorPhoneNumber();
		}
		else {
			if( rsqApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING ) {
				if( rsqFileSystem.I.IsOptimusPhone() == true ) {
					infoText.text			= "넷마블S 접속 및 게임 데이터 설정 중입니다.\nLG Optimus의 화면 비율 체크 기능이 켜져있으면 문제가 생길 수 있습니다.";				
				}
				else if( rsqFileSystem.I.GetNumCPUCore() == 1) {
					infoText.text			= "넷마블S 접속 및 게임 데이터 설정 중입니다.\n게임이 느릴 경우 효과음을 끄고 해보시길 바랍니다.";	
				}
				else {
					infoText.text			= "넷마블S 접속 및 게임 데이터 설정 중입니다.";	
				}
				ChangeObjState((int)STATE.ST_CONNECT_FENRETO_S);
			}
		}
	}
	
	//---------------------------------------------------------------------------
	private void st_connect_fenreto_s() {		
		if (m_bFirstFrame) {			
			m_bFenretoS_Error = false;
			
			// Save data is loaded on every entry to this state, including each retry.
			rsqFileSaveData.I.Load();			
			
			rsqApplication.I.NATIVE.FenretoS_AutoLogin();
		}
		else {
			if( rsqApplication.I.NATIVE.GetLoadingStatus() != LOAD_PROCESS_STATUS.LOADING ) {
				if( rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL ) {
					// Each failed login increments the counter. Failures 1 to 5 re-enter this
					// state to retry, and the sixth sets m_bFenretoS_Error and goes to the error
					// state. The counter is never reset here, so it counts failures across the
					// whole splash.
					m_countNetS++;					
					if( m_countNetS > 5 ) {
						// 게임 종료 - 확인을 하면 종료
						m_bFenretoS_Error = true;
						ChangeObjState((int)STATE.ST_NOT_VALID_VERSION);
					}
					else {
						// join을 다시 실행					
						ChangeObjState((int)STATE.ST_CONNECT_FENRETO_S);						
					}			
				}
				else {
					// On success the native login fields are copied into the save data, which is
					// then marked authenticated and saved before the music pack data is loaded.
					rsqFileSaveData.I.SetUserData(rsqApplication.I.NATIVE.FenretoS_FenretoID,
													rsqApplication.I.NATIVE.FenretoS_NickName,
													rsqApplication.I.NATIVE.FenretoS_InstantID,
													rsqApplication.I.NATIVE.FenretoS_PlayerType,
													rsqApplication.I.NATIVE.FenretoS_BirthDate,
													(rsqDefine.GENDER_TYPE)rsqApplication.I.NATIVE.FenretoS_Gender,
													rsqApplication.I.NATIVE.FenretoS_ImagePath);
					rsqFileSaveData.I.SetAuthenticatedUser();
					rsqFileSaveData.I.Save();
					rsqFileMusicPack.I.Load(false);
					
					// A login that returns player type NONE is treated like a login failure.
					if( rsqFileSaveData.I.USER_PLAYER_TYPE == rsqDefine.PLAYER_TYPE.NONE) {
						m_bFenretoS_Error = true;
						
						ChangeObjState((int)STATE.ST_NOT_VALID_VERSION);
					}
					else {
						ChangeObjState((int)STATE.ST_CHECK_VALID_VER);
					}
				}
			}
		}
	}
	
	//---------------------------------------------------------------------------
	private void st_check_valid_ver() {		
		if( m_bFirstFrame ) {
			// Only test builds check expiry and the network; other builds go straight to the first
			// load.
			if( rsqDefine.IS_FGT_VER || rsqDefine.IS_FGT_VER2 || rsqDefine.IS_CBT_VER1 ) {
				System.DateTime timeNow 		= System.DateTime.Now;
				int dateYear					= timeNow.Year;
				int dateMonth					= timeNow.Month;
				int dateDay						= timeNow.Day;
				int dateYMD						= 0;			// 현재 시간
				int currentDateYMD				= 0;			// 현재 시간
				int validYMD					= 0;			// 기간 만료 시간
				
				// Packs the date as YYYYMMDD so that plain integer comparison orders dates: month
				// 3, day 7 of year Y gives Y*10000 + 307.
				dateYMD							= (dateYear * 100 + dateMonth) * 100 + dateDay;
				
				validYMD						= (rsqDefine.FGT_LIMIT_DATE__YEAR * 100 + rsqDefine.FGT_LIMIT_DATE__MONTH) * 100 + rsqDefine.FGT_LIMIT_DATE__DAY;
				currentDateYMD					= dateYMD;				
				if( currentDateYMD > validYMD ) {
					// error
					m_bDateLimitError			= true;
					ChangeObjState((int)STATE.ST_NOT_VALID_VERSION);
				}
				else {
					// Network 연결? 에 실패한다면 종료
					rsqApplication.I.NATIVE.ConnectNetwork();
					// Connection is requested and checked in the same frame. When it is not
					// connected, no flag is set, so the error state shows the network popup.
					if( rsqApplication.I.NATIVE.IsNetworkConnected() == false ) {
						ChangeObjState((int)STATE.ST_NOT_VALID_VERSION);		
					}
					else {
						ChangeObjState((int)STATE.ST_LIVE_WAIT_FIRSTLOAD);
					}
				}
			}
			else {
				ChangeObjState((int)STATE.ST_LIVE_WAIT_FIRSTLOAD);
			}
		}
	}
	
	//---------------------------------------------------------------------------
	private void st_not_valid_version() {
		if( m_bFirstFrame ) {
			// Popup priority is the date limit first, then the login error, then the version
			// mismatch, and otherwise the network error.
			if( m_bDateLimitError && (rsqDefine.IS_FGT_VER || rsqDefine.IS_FGT_VER2 || rsqDefine.IS_CBT_VER1) ) {
				rsqApplication.I.NATIVE.Create_Popup_Info("FGT 종료", 
															"리듬스퀘어 테스트 기간이 종료되었습니다.\n참가해 주셔서 감사드립니다.", "종료");
			} 
			else if( m_bFenretoS_Error ) {
				rsqApplication.I.NATIVE.Create_Popup_Info("넷마블S 에러",
															"넷마블S에 접속할 수 없습니다.\n게임을 종료합니다.",
															"종료");
			}
			else if( m_bVerMissMatch ) {
				rsqApplication.I.NATIVE.Create_Popup_Info("버전 에러",
															"최신 버전의 업데이트가 발견되었습니다.\n업데이트해주시길 바랍니다.",
															"종료 및 업데이트");
			}
			else {
				rsqApplication.I.NATIVE.Create_Popup_Info("네트워크 접속 에러", 
															"네트워크에 접속되지 않았습니다.\n게임을 종료합니다.",
															"종료");	
			}
		}
		else {
			// Waits until the popup returns anything but PROCESSING. Whatever the answer, the app
			// quits, after opening the market page in the version-mismatch case.
			if( rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING ) {
				if(m_bVerMissMatch){
					rsqApplication.I.NATIVE.OpenMarketPage();	
				}
				
				Application.Quit(); //앱 종료
			}
		}
	}
	
	//---------------------------------------------------------------------------
	private void st_live_wait_firstload() {
		if (m_bFirstFrame) {
			// This state only waits: the loader calls OnFirstLoadAuthEvent, and that callback
			// makes the state change.
			rsqApplication.I.FIRST_LOAD.StartLoad(OnFirstLoadAuthEvent);
		}
	}
	public void	OnFirstLoadAuthEvent(bool bSuccess) {
		if( bSuccess ) {
			ChangeObjState((int)STATE.ST_LIVE_OUT);	
		}
		else {
			// On failure, a serviced version other than "v100" counts as a version mismatch;
			// otherwise the network popup is shown.
			if("v100" != rsqFileSystem.I.GetServicedAppVer()){
				m_bVerMissMatch = true;
			}
			ChangeObjState((int)STATE.ST_NOT_VALID_VERSION);
		}		
	}

	//---------------------------------------------------------------------------
	private void st_live_out() {
		if (m_bFirstFrame) {
		}
		else {			
			// Requests the logo level on every frame of this state after its first.
			rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__LOGO);
		}
	}
}
