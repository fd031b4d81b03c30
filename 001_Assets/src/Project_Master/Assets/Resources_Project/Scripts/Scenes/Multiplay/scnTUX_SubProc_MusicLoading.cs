using UnityEngine;
using System.Collections.Generic;
using LitJson;


public class scnTUX_SubProc_MusicLoading : rsqUnity
{
	private enum STATE
	{
		ST_READY,
		ST_LIVE_IN,
		ST_READY_TO_DOWNLOAD,
		ST_DOWNLOADING,
		ST_READY_TO_LOAD,
		ST_LOAD_SKIN,
		ST_ERROR,
		ST_RESULT,
	};
	
	public enum LOADING_SUB_STATUS
	{
		WAIT,
		REQUEST_DOWNLOADING,
		DOWNLOADING,
		SAVE_DOWNLOADED_FILE,
		LOADING,
		FINAL_LOADING,
		END,
	}
	
	public enum LOAD_RETURN_TYPE
	{
		LOADING,
		LOADING_COMPLETE,
		DOWNLOAD_NO_FILE,
		DOWNLOAD_FAIL,
		LOAD_FAIL__MUSIC,
		LOAD_FAIL__SKIN,
		POINT_PROCESS_FAIL,
	}
	
	
	
	
	
	
	
	private float m_tChangeTip_Length = 5.0f;

	// 로딩 초기화 관련
	
	private float 								m_tLoadingCount;
	private float 								m_tLoadingCount_Length;
	
	private Dictionary<string, rsqLoadingData>	m_lLoadingData;
	
	// 로딩 작업 진행 관련
	private int									m_prevLoadingStep;
	
	private bool								m_bNeedToDownloadProcess;
	
	private float								m_curProcess;
	
	
	private float								m_tChangeTip;
	
	private string								m_nextSceneName;
	private LOAD_RETURN_TYPE					m_loadingStatus;
	private LOADING_SUB_STATUS					m_loadingSubStatus;
	
	protected override void Initialize()
	{
		System.GC.AddMemoryPressure(rsqDefine.MEMORY_COLLETOR_SIZE);
		System.GC.Collect();
		
		m_lLoadingData = new Dictionary<string, rsqLoadingData>();
		
		SetModalOption(true);
		
		
		AddState((int)STATE.ST_READY, new STATE_FUNC(st_ready));
		AddState((int)STATE.ST_LIVE_IN, new STATE_FUNC(st_live_in));
		AddState((int)STATE.ST_READY_TO_DOWNLOAD, new STATE_FUNC(st_ready_to_download));	
		AddState((int)STATE.ST_DOWNLOADING, new STATE_FUNC(st_downloading));
		AddState((int)STATE.ST_READY_TO_LOAD, new STATE_FUNC(st_ready_to_load));
		AddState((int)STATE.ST_LOAD_SKIN, new STATE_FUNC(st_load_skin));
		AddState((int)STATE.ST_ERROR, new STATE_FUNC(st_error));
		AddState((int)STATE.ST_RESULT, new STATE_FUNC(st_result));
		
		//시작 상태
		SetStartState((int)STATE.ST_READY);
	}
	
	
	private void st_ready()
	{
		
	}
	
	
	private void st_live_in()
	{
		if(m_bFirstFrame == true)
		{
			m_lLoadingData.Clear();
			
			m_loadingStatus = LOAD_RETURN_TYPE.LOADING;
			
			m_curProcess = 0.0f;
			
			rsqGameData.I.InitPlayData();
			
			rsqGameData.I.ClearBGM_BMS();
			
			System.GC.AddMemoryPressure(rsqDefine.MEMORY_COLLETOR_SIZE);
			System.GC.Collect();
			
			m_loadingSubStatus = LOADING_SUB_STATUS.WAIT;
			
			//! 1. 이 음악이 다운로드 해야하는 음악인가?
			///////////////////////////////////////////////////////////////
			bool bDown = false;
			if(rsqDefine.IS_FGT_VER == false && rsqGameData.I.GetMusicResSrcType() != 1)
			{
				if(rsqResource.I.IsFileExistInDocumentsFolder(rsqGameData.I.GetFileNamePack()) == false)
				{
					bDown = true;
					m_bNeedToDownloadProcess = true;
				
				}
				// 음원당 Seed값으로 네이티브 프로세스를 통한 음원 다운로드 후 게임플레이 유지기능 구현에 따른 수정
				// 이미 해당 음원 존재하나 Seed값 변경된 음원에 한해 강제 다운로드 진행
				else
				{
					if(rsqResource.I.IsFileExistInDocumentsFolder(rsqGameData.I.GetFileNamePack()) == true)
					{
						if(rsqGameData.I.IsMusicNeedDownload() == true)
						{
							rsqResource.I.DeleteExistFileInDocumentsFolder(rsqGameData.I.GetFileNamePack());
							bDown = true;
							m_bNeedToDownloadProcess = true;
						}
					}
				}
				
			}
			///////////////////////////////////////////////////////////////
			
			// 2. 진짜 다운로드
			if(bDown)
			{
				ChangeObjState((int)STATE.ST_READY_TO_DOWNLOAD);
			}
			// 3. 로딩
			else
			{
				ChangeObjState((int)STATE.ST_READY_TO_LOAD);
			}
		
		}	
	}
	
	
	private void st_ready_to_download()
	{
		m_loadingSubStatus = LOADING_SUB_STATUS.REQUEST_DOWNLOADING;
#if !RSQ_NET_VERSION_COMPATIBLE	
		rsqResource.I.ClearAllDownloadResources();
#endif		
		SetLoadingMark(0, 0);
		
		
		ChangeObjState((int)STATE.ST_DOWNLOADING);
	}
	
	
	private void st_downloading()
	{
		if(m_bFirstFrame == true)
		{
			m_loadingSubStatus = LOADING_SUB_STATUS.DOWNLOADING;
			rsqApplication.I.NATIVE.StartDownload_MusicFile( rsqGameData.I.GetMusicID() );
		}
		
		
			if( rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE )
			{
				rsqFileSaveData.I.SetQuestPassed_Special(2);
				m_loadingSubStatus = LOADING_SUB_STATUS.SAVE_DOWNLOADED_FILE;
				SetLoadingMark(0, 100);
				ChangeObjState((int)STATE.ST_READY_TO_LOAD);
			}
			else if( rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL )
			{
				m_loadingSubStatus = LOADING_SUB_STATUS.WAIT;
				m_loadingStatus = LOAD_RETURN_TYPE.DOWNLOAD_FAIL;
				ChangeObjState((int)STATE.ST_RESULT);
			}
			else
			{
				SetLoadingMark(0, rsqApplication.I.NATIVE.GetProcessPercent(rsqGameData.I.GetFileNamePack()));
			}
	}
	
	
	private void st_ready_to_load()
	{
		m_loadingSubStatus = LOADING_SUB_STATUS.LOADING;
		
		ChangeObjState((int)STATE.ST_LOAD_SKIN);
	}
	
	
	private void st_load_skin()
	{
		if(m_bFirstFrame == true)
		{
			m_loadingSubStatus = LOADING_SUB_STATUS.FINAL_LOADING;
			
			
			
			// "매직스텝", "서터링스텝"는 embed 처리를 한다.
			rsqFileSkinUnit fsuTemp = rsqFileSkinPack.I.GetSkinUnit(0);
			rsqGameData.I.SetGameSkinData(fsuTemp.m_SID, fsuTemp.m_fileName, fsuTemp.GetSkinSceneName(), fsuTemp.m_bEmbed);
			
			if(rsqGameData.I.IsEmbededSkin() == false)
			{
				rsqGameData.I.ClearSkin();
				rsqGameData.I.SetWWW_Skin(WWW.LoadFromCacheOrDownload("file://" + rsqApplication.I.DocumentPath + "/" + fsuTemp.m_fileName + ".unity3d" ,6));
			}
			
		}
		
		
		if(rsqGameData.I.IsEmbededSkin() == true)
		{
			m_nextSceneName = rsqGameData.I.GetSkinSceneName();
			
			SetLoadingMark(100, 100);
			m_loadingSubStatus = LOADING_SUB_STATUS.END;
			m_loadingStatus = LOAD_RETURN_TYPE.LOADING_COMPLETE;
			
			ChangeObjState((int)STATE.ST_RESULT);
		}
		else if(rsqGameData.I.GetWWW_Skin() != null && rsqGameData.I.GetWWW_Skin().isDone)
		{
			if(rsqGameData.I.GetWWW_Skin().error == null)
			{
				rsqGameData.I.CompleteLoadSkin();
				
				m_nextSceneName = rsqGameData.I.GetSkinSceneName();
				
				SetLoadingMark(100, 100);
				m_loadingStatus = LOAD_RETURN_TYPE.LOADING_COMPLETE;
				
		  		ChangeObjState((int)STATE.ST_RESULT);
			}
			else
			{
				m_loadingStatus = LOAD_RETURN_TYPE.LOAD_FAIL__SKIN;
				ChangeObjState((int)STATE.ST_ERROR);
			}
		}
		else
		{}
		
		
		
	}
	
	
	private void st_error()
	{
		if(m_bFirstFrame == true)
		{
			if( m_loadingStatus == LOAD_RETURN_TYPE.LOAD_FAIL__MUSIC )
			{
				rsqFileMusicUnit mu = rsqFileMusicPack.I.GetMusicUnit(rsqGameData.I.GetMusicID());
				
				if(mu != null)
				{
					mu.SetPlayFailToggle();
					rsqFileMusicPack.I.Save();
				}
							
				rsqApplication.I.NATIVE.Create_Popup_Info(
					rsqStringTable.I.GetText("플레이로딩_에러_제목"),
					rsqStringTable.I.GetText("플레이로딩_에러_음악파일")
					,rsqStringTable.I.GetText("공통_확인")
				);
			}
			else if( m_loadingStatus == LOAD_RETURN_TYPE.LOAD_FAIL__SKIN )
			{
				rsqApplication.I.NATIVE.Create_Popup_Info(
					rsqStringTable.I.GetText("플레이로딩_에러_제목"),
					rsqStringTable.I.GetText("플레이로딩_에러_스킨파일")
					,rsqStringTable.I.GetText("공통_확인")
				);
			}
			else
			{
				rsqApplication.I.NATIVE.Create_Popup_Info(
					rsqStringTable.I.GetText("플레이로딩_에러_제목"),
					rsqStringTable.I.GetText("플레이로딩_에러_에러발생")
					,rsqStringTable.I.GetText("공통_확인")
				);
				m_loadingStatus = LOAD_RETURN_TYPE.LOAD_FAIL__MUSIC;
			}
		}
		
		
		
		if(rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING)
		{
			ChangeObjState((int)STATE.ST_RESULT);
		}
	}
	
	
	private void st_result()
	{
		if(m_bFirstFrame == true)
		{
			rsqApplication.I.NATIVE.HideAllView();
			
			ChangeObjState((int)STATE.ST_READY);
		}
	}
	
	public void StartLoading()
	{
		m_curProcess = 0;
		m_loadingStatus = LOAD_RETURN_TYPE.LOADING;
		m_loadingSubStatus = LOADING_SUB_STATUS.WAIT;
		
		
		ChangeObjState((int)STATE.ST_LIVE_IN);
	}
	
	public void StopLoading()
	{
		//진행중인 네이티브 프로세스 취소
		if(GetObjState() == (int)STATE.ST_DOWNLOADING)
		{
			rsqApplication.I.NATIVE.StopAllNetworkProcess();
			
			//다운로드 중이었다면 다운로드중인 파일 삭제
			//음원 다운로드 중이었다면 강제종료 후 진행중이던 파일 제거
			//음원당 Seed값으로 네이티브 프로세스를 통한 음원 다운로드 후 게임플레이 유지기능 구현에 따른 수정
			//패키지 파일 이름기준으로 제거로 수정함.
			rsqResource.I.DeleteExistFileInDocumentsFolder(rsqGameData.I.GetFileNamePack());
		}
		else
		{}
		
		ChangeObjState((int)STATE.ST_READY);
	}
	
	public LOADING_SUB_STATUS GetLoadingSubStatus()
	{
		return m_loadingSubStatus;
	}
	
	public LOAD_RETURN_TYPE GetLoadingReturnType()
	{
		return m_loadingStatus;
	}
	
	public string GetNextSceneName()
	{
		return m_nextSceneName;
	}
	
	public float GetLoadingPercent()
	{
		return m_curProcess * 0.01f;
	}
	
	private void SetLoadingMark(float processPercent, float downloadPercent)
	{
		float curPercent = processPercent;
		
		if(m_bNeedToDownloadProcess == true)
		{
			curPercent = ((processPercent * 0.3f) + (downloadPercent * 0.7f));
		}
		
		
		if(m_curProcess < curPercent)
			m_curProcess = curPercent;
	}
	
	private void StartLoadingProcess_ForFile()
	{
		m_tLoadingCount = 0.0f;
		m_tLoadingCount_Length = 3.0f;		// 3초동안 30%~80%. 최소 확보 시간.
	}
	
	private void CalculateLoading_ForFile()
	{
		if(m_tLoadingCount < m_tLoadingCount_Length)
		{
			m_tLoadingCount += Time.deltaTime;
			
			if(m_tLoadingCount < m_tLoadingCount_Length)
				SetLoadingMark(((m_tLoadingCount / m_tLoadingCount_Length) * 50.0f) + 30.0f, 100.0f);
			else
				SetLoadingMark(80.0f, 100.0f);
			
		}
	}
	
	
	
	protected override void UpdateBeyondState()
	{
		base.UpdateBeyondState();
		
		m_tChangeTip += Time.deltaTime;
		
		if(m_tChangeTip > m_tChangeTip_Length)
		{
		 	m_tChangeTip = 0.0f;
		}
		
	
	}
	
}
