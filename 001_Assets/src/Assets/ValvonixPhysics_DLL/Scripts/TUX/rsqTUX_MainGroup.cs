using UnityEngine;
using System.Collections.Generic;

public class rsqTUX_MainGroup : rsqTUX_GroupBase
{
    public TUX_QUEUE_TYPE tuxQueueType = TUX_QUEUE_TYPE.MAIN;
	public TUX_MAIN_COMPONENT TUX_ComponentType;

	public rsqTUX_GroupBase[] m_lGroupAll = null;
	public rsqTUX_ObjectBase[] m_lObjectAll = null;
	public rsqTUX_SlideListAddOn[] m_lListAll = null;
    public rsqTUX_Tag[] m_lTagAll = null;

    // 메인 그룹 연출 프로세서
	private rsqTUX_ProcBase m_process = null;
	
	// 홈 매니저
	private rsqTUX_Manager m_manager = null;

    // Play List Automatic
    public bool isLiveAutomatically = true;
    private bool m_bSleepInLateUpdate = false;
    private bool m_bSnapToScreenAlready = false;
	
	// main group의 노티를 받을 메인 버튼에 전달할 이벤트
	private List<TUX_CALLBACK> m_lMainGroupEvent = new List<TUX_CALLBACK>();
    private List<TUX_CALLBACK> m_lMainGroupEvent_Start = new List<TUX_CALLBACK>();
    private List<TUX_CALLBACK_BOOL_RET> m_lMainGroupEvent_RequestStart = new List<TUX_CALLBACK_BOOL_RET>();

    // Override the funcion of State Machine 
    protected override void st_ready()
    {
        base.st_ready();
        
        if (m_bFirstFrame)
        {
            // TUX 매니저에 연결
            if (rsqApplication.I.TUX != null && TUX_ComponentType != default(TUX_MAIN_COMPONENT))
            {
                rsqApplication.I.TUX.SetTUXComponent(this, TUX_ComponentType);
            }

            // Alpha Trans == 0
            SetRelativeAlpha(0);

            // render unlock
            UnlockRender();

            // hide
            Hide(true);

            // is mainGroup
            isMainGroup = true;

            // this is MainGroup : MainLock--> True
            SetMainLock(true);

            if (!m_bStartUI)
                ChangeObjState((int)TUX_OBJ_STATE.SLEEP);
            else
                WakeGroup();
        }
    }

    protected override void st_live_in__data_load()
    {
        // 첫 프레임이면 데이터 로드
        if (m_bFirstFrame)
        {
            // 등장 UI 프로세서に 기본 회전 각도 초기화 요청
            m_process.InitBasicAngle();

            if (m_lListAll != null)
            {
                for (int i = 0; i < m_lListAll.Length; i++)
                {
                    m_lListAll[i].ReloadFromMainGroup();
                }
            }

            // 처음 시작하는 프레임에 데이터가 존재하는 경우 기존 데이터 삭제
            m_process.ReadyProcData();

            // render unlock
            UnlockRender();

            // hide
            Hide(true);
        }
        // 아닌경우, 화면에서 모든 오브젝트, 그룹이 로드 완료인지 판단.
        else
        {
            bool isAllLoadComplete = true;

            for (int i = 0; i < m_lListAll.Length; i++)
            {
                if (!m_lListAll[i].IsLoadComplete())
                {
                    isAllLoadComplete = false;
                    break;
                }
            }

            // 화면이 모든 데이터가 준비되었으면
            if (isAllLoadComplete)
            {
                if (!m_bSnapToScreenAlready)
                {
                    for (int i = 0; i < m_lGroupAll.Length; i++)
                    {
                        m_lGroupAll[i].SnapToScreen();
                    }
                    for (int i = 0; i < m_lTagAll.Length; i++)
                    {
                        m_lTagAll[i].SnapToScreen();
                    }

                    m_bSnapToScreenAlready = true;
                }

                // 등장 연출 상태로 변경
                ChangeObjState((int)TUX_OBJ_STATE.LIVE_IN__ANI);
            }
        }
    }

    protected override void st_live_in__ani()
    {
        if (m_bFirstFrame)
        {
            // 등장 연출 시작
            m_process.StartLiveInAni();			
		}
        else
        { 
            // 등장에 대한 연출이 끝나면
            if (m_process.IsAniComplete())
            {
                for (int i = 0; i < m_lMainGroupEvent_Start.Count; i++)
                    m_lMainGroupEvent_Start[i]();

                // 메인 락을 컨트롤을 풀기
                SetMainLock(false);

                // 락을 풀어 가시성을 되찾게
                UnlockUI();

                //리스트 연출 시작.
                for (int i = 0; i < m_lListAll.Length; i++)
                {
                    if (m_process.IsAutoStartAvailableList(m_lListAll[i]))
                    {
                        m_lListAll[i].StartAddOn();
                    }
                    else
                        m_lListAll[i].LockSlide(true);
                }

                ChangeObjState((int)TUX_OBJ_STATE.LIVE);
            }
        }
    }
	
	protected override void st_live()
	{
		base.st_live();

		// 현재 굳 활성화 명단에 있지 않다면 이전 오브젝트 Query 비우기
		if (!rsqApplication.I.TUX.IsVliadPreset(TUX_ComponentType))
		{
			// 현재 탭에 남아있는 오브젝트의 사용 방지;;
			EndUI();
		}
	}
	
	protected override void st_live_out__ani()
	{
		if (m_bFirstFrame)
		{
			// 노출
            UnlockRender();

			// 효과음
			rsqSoundManager.I.PlayFX(FX_RESOURCE.FX_MOVE_MENU);

			// 연출 시작
			m_process.StartLiveOutAni();
			
			// main group의 동작을 금지
            SetMainLock(true);

			// ui 조작 금지시킴
            LockUI();
		}
		else
		{
			// 끝나면
			if (m_process.IsAniComplete())
			{
				// 비노출
                UnlockRender();
                Hide(true);

				// 비활성 조절
				SleepMainGroup_Late();

				// 현재 상태 WAIT로 갱신
                ChangeObjState((int)TUX_OBJ_STATE.WAIT);
			}
		}
	}
	
	protected override void st_wait()
	{
		if (m_bFirstFrame)
		{
			SleepMainGroup_Late();
		}

        if (m_bStartUI)
        {
            WakeGroup();
            SnapToScreen();
            ChangeObjState((int)TUX_OBJ_STATE.READY);
        }
	}

    protected override void UpdateBeyondState()
    {
        base.UpdateBeyondState();
        if (m_bSleepInLateUpdate)
        {
            m_bSleepInLateUpdate = false;
            SleepGroup();
        }
    }
	
    protected override void InitGroupBase()
	{
        base.InitGroupBase();

        // TUX 잠금 설정 (mainGroup은 하위 TUX가 갯수가 정해지지 않음으로..)
        LinkChildTUX();

        // 참조하는 Transfomr이 없다면 자기 자신으로
        AssignTransform_Force();
        if (m_transform == null)
            m_transform = transform;

        // 등장 UI 프로세서 참조
        m_process = m_transform.GetComponent<rsqTUX_ProcBase>();
        m_process.SetTUXManager(m_manager);
        m_process.InitProc();
		
		// 자식 TUX에 렌더큐 설정
		switch (tuxQueueType)
		{
			case TUX_QUEUE_TYPE.MAIN:
				AddRenderQueue((int)TUX_QUEUE_DISTANCE.MAIN);
				break;
				
			case TUX_QUEUE_TYPE.POPUP_1:
				AddRenderQueue((int)TUX_QUEUE_DISTANCE.POPUP_1);
				break;
				
			case TUX_QUEUE_TYPE.POPUP_2:
				AddRenderQueue((int)TUX_QUEUE_DISTANCE.POPUP_2);
				break;
				
			case TUX_QUEUE_TYPE.FLOAT_TOP:
				AddRenderQueue((int)TUX_QUEUE_DISTANCE.FLOAT_TOP);
				break;

            case TUX_QUEUE_TYPE.FLOAT_BOTTOM:
                AddRenderQueue((int)TUX_QUEUE_DISTANCE.FLOAT_BOTTOM);
                break;
		}
		
		// MAIN GROUP 확인
		isMainGroup = true;
	}

    protected override void InitProcessUI()
    {
        if (m_process != null)
            m_process.ReadyToUpdate();

        // RelativeAlpha 1.0f으로 셋
        SetRelativeAlpha(1.0f);
    }
	
	public override void ReportGlobalColorEvent()
	{
		base.ReportGlobalColorEvent();
		rsqApplication.I.TUX.AddGlobalColorEvent(new TUX_CALLBACK(m_process.Event_GlobalColorChange));
	}
	
	public void ResumeProcessor()
    {
        m_process.ResumeProcData();
    }

	public void SetTUXManager(rsqTUX_Manager TUXManager)
	{
		m_manager = TUXManager;
	}
	
	// 메인 그룹의 노티를 받을 메인 버튼에 전송할 콜백 함수.
	public void AddMainGroupCallBack(TUX_CALLBACK eventFunc)
	{
		m_lMainGroupEvent.Add(eventFunc);
	}

    // 메인 그룹의 노티를 받을 메인 버튼에 전송할 콜백 함수.
    public void AddMainGroupStartCallBack(TUX_CALLBACK event_Func)
    {
        m_lMainGroupEvent_Start.Add(event_Func);
    }

    // 메인 그룹의 노티를 받을 메인 버튼에 전송할 콜백 함수.
    public void AddMainGroupRequestStarCallBack(TUX_CALLBACK_BOOL_RET event_Func)
    {
        m_lMainGroupEvent_RequestStart.Add(event_Func);
    }
	
	public override void LockUI()
	{
		base.LockUI();
		for (int i = 0; i < m_lMainGroupEvent.Count; i++)
			m_lMainGroupEvent[i](TUX_MAIN_GROUP_EVENT.LOCK);
	}
	
	public override void UnlockUI()
	{
		base.UnlockUI();
		for (int i = 0; i < m_lMainGroupEvent.Count; i++)
			m_lMainGroupEvent[i](TUX_MAIN_GROUP_EVENT.UNLOCK);
	}
	
	public void SleepMainGroup_Late()
    {
        m_bSleepInLateUpdate = true;
	}
	
    // 하위 TUX 링크 (기본 상태에 추가 확인)
    public void LinkChildTUX_FromMain()
    {
        m_lGroupAll = null;
        m_lObjectAll = null;
        m_lListAll = null;
        m_lTagAll = null;
        LinkChildTUX();

        List<rsqTUX_GroupBase> lAllGroup = GetTUX_AllGroups();
        List<rsqTUX_ObjectBase> lAllObject = GetTUX_AllObjects();
        List<rsqTUX_SlideListAddOn> lAllList = GetTUX_AllLists();
        List<rsqTUX_Tag> lAllTag = GetTUX_AllTags();
        
        m_lGroupAll = new rsqTUX_GroupBase[lAllGroup.Count];
        m_lObjectAll = new rsqTUX_ObjectBase[lAllObject.Count];
        m_lListAll = new rsqTUX_SlideListAddOn[lAllList.Count];
        m_lTagAll = new rsqTUX_Tag[lAllTag.Count];
        for (int i = 0; i < lAllGroup.Count; i++)
        {
            m_lGroupAll[i] = lAllGroup[i];

            rsqTUX_ButtonGroup btnGroup = lAllGroup[i].transform.GetComponent<rsqTUX_ButtonGroup>();
            if (btnGroup != null)
                btnGroup.isProcessingUI = true;
        }
        for (int i = 0; i < lAllObject.Count; i++)
        {
            m_lObjectAll[i] = lAllObject[i];
        }
        for (int i = 0; i < lAllList.Count; i++)
        {
            m_lListAll[i] = lAllList[i];
        }
        for (int i = 0; i < lAllTag.Count; i++)
        {
            m_lTagAll[i] = lAllTag[i];
        }
    }

    // 현재 화면의 UI 처리 시작
    public void StartUI()
    {
        try
        {
            m_bStartUI = true;
            m_bSleepInLateUpdate = false;
            WakeGroup();
            SnapToScreen();
            ChangeObjState((int)TUX_OBJ_STATE.READY);
        }
        catch (System.Exception e)
        {

        }
    }


    // 현재 화면의 UI 처리 종료
    public void EndUI()
    {
        for (int i = 0; i < m_lListAll.Length; i++)
        {
            m_lListAll[i].LockSlide();
        }
        LockUI();
        ChangeObjState((int)TUX_OBJ_STATE.LIVE_OUT__ANI);
    }
    
    public void SetMessage(int param)
    {
        m_process.SetMessage(param);
    }

#if (UNITY_EDITOR)
	void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "TUX_MainGroup_Non.png", true);
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.DrawIcon(transform.position, "TUX_MainGroup_Sel.png", true);
    }
#endif
}
