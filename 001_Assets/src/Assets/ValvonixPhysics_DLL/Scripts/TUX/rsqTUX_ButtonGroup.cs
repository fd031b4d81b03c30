using UnityEngine;
using LitJson;
using System;

public class rsqTUX_ButtonGroup : rsqTUX_GroupBase
{
    // 버튼 갱신 타입
    public TUX_BUTTON_CHANGE_TYPE buttonChangeType = TUX_BUTTON_CHANGE_TYPE.BY_MESH;

    // 버튼 Object
    public rsqTUX_ObjectBase button_Normal = null;
    public rsqTUX_ObjectBase button_Touch = null;
    public rsqTUX_ObjectBase button_Active = null;
    public Color color_Normal = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color color_Touch = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color color_Active = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public bool isColorAdaptToTintColorParameter = false;
    public bool isGlobalMenuColor = false;
    public bool isLockWhenLoaded = false;

    // 버튼 성격
    public TUX_BUTTN_TYPE buttonType = TUX_BUTTN_TYPE.AUTO;

    // 라디오 버튼인 경우 반응을 보일 버튼들
    public rsqTUX_ButtonGroup[] otherExclusiveButton = null;

    // 버튼의 터치 범위
    public TOUCH_AREA_TYPE touchAreaType = TOUCH_AREA_TYPE.HEIGHT;
    public Vector2 touchAreaSize = Vector2.zero;

    // 버튼의 사운드
    public FX_RESOURCE soundFX = FX_RESOURCE.FX_SELECT;

    // 버튼 인덱스 : 리스트 내에서 사용
    public int buttonIndex;

    // 기본 상태 변수
    public bool m_bOn = false;
    private bool m_bTouch = false;
    protected rsqTouchData m_touchAreaData = null;

    // 버튼 입력 처리
    protected bool m_bTouchDownValid = false;
    private Vector2 m_touchPos = Vector2.zero;

    protected override void InitUI()
    {
        if (isLockWhenLoaded)
            LockUI();

        // 버튼의 영역 설정
        if (touchAreaType == TOUCH_AREA_TYPE.HEIGHT)
            m_touchAreaData = new rsqTouchData(transform.position, buttonIndex, touchAreaSize.x * rsqDefine.SCREEN_HEIGHT * 0.01f, touchAreaSize.y * rsqDefine.SCREEN_HEIGHT * 0.01f);
        else
            m_touchAreaData = new rsqTouchData(transform.position, buttonIndex, touchAreaSize.x * rsqDefine.SCREEN_HEIGHT * 0.5f * 0.01f);
        
        Off();

        isProcessingUI = true;
    }

    protected override void InitProcessUI()
    {
        try
        {
            if (m_touchAreaData == null)
                InitUI();
            else
                m_touchAreaData.SetWorldPosition(m_transform.position);
        }
        catch (Exception e)
        {

        }
    }

    protected override void ProcessUI()
    {
        rsqTouch touch = rsqInput.I.IsHit_InScreen(m_touchAreaData);

        // 터치가 되는 상황일 때
        if (touch != null)
        {
            // 최초 터치인 경우
            if (touch.CURRENT_STATE == TOUCH_STATE.DOWN)
            {
                m_bTouchDownValid = true;
                m_stTouch = TOUCH_STATE.DOWN;
                m_touchPos = touch.CURRENT_POS;

                switch (buttonType)
                {
                    case TUX_BUTTN_TYPE.AUTO:
                        Touching();
                        if (m_event != null)
                            m_event(this, TOUCH_STATE.DOWN, m_savedData);
                        break;

                    case TUX_BUTTN_TYPE.TOGGLE:
                        Touching();
                        break;

                    case TUX_BUTTN_TYPE.RADIO:
                        Touching();
                        break;
                }
            }
            // 이전 터치에 이어 계속 터치중인 상황일 때
            else if (m_bTouchDownValid)
            {
                if (touch.CURRENT_STATE == TOUCH_STATE.PRESS)
                {
                    m_bTouchDownValid = true;
                    m_stTouch = TOUCH_STATE.PRESS;
                    m_touchPos = touch.CURRENT_POS;
                }
                else if (touch.CURRENT_STATE == TOUCH_STATE.UP)
                {
                    m_bTouchDownValid = false;
                    m_stTouch = TOUCH_STATE.UP;
                    m_touchPos = touch.CURRENT_POS;

                    switch (buttonType)
                    {
                        case TUX_BUTTN_TYPE.AUTO:
                            Off();
                            break;

                        case TUX_BUTTN_TYPE.TOGGLE:
                            if (m_bOn)
                                Off();
                            else
                                On();
                            break;

                        case TUX_BUTTN_TYPE.RADIO:
                            On();
                            break;
                    }

                    if (m_event != null)
                        m_event(this, TOUCH_STATE.UP, m_savedData);

                    if (soundFX != FX_RESOURCE.NONE)
                        rsqSoundManager.I.PlayFX(soundFX);
                }
                else
                {
                    m_bTouchDownValid = false;
                    m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;
                    CancelButtonInput();
                }
            }
            // 이전 터치에 이어 계속 터치중인 상황이 아닌 경우.
            else
            {
                m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;
                CancelButtonInput();
            }
        }
        // 터치가 발생하지 않는 상황일 때
        else
        {
            // 이전까지 버튼 터치를 하던 상황인 경우 -> 터치가 해제됨
            if (m_bTouchDownValid)
            {
                m_bTouchDownValid = false;
                m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;
            }
            // 이전 터치에 관계없는 경우 -> 연장선이 없다 생각하고 터치가 목적이 아님으로 판단
            else
            {
                m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;
            }

            CancelButtonInput();
        }
    }

    private void CancelButtonInput()
    {
        switch (buttonType)
        {
            case TUX_BUTTN_TYPE.AUTO:
                Off();
                break;

            case TUX_BUTTN_TYPE.TOGGLE:
                if (m_bOn)
                    On();
                else
                    Off();
                break;

            case TUX_BUTTN_TYPE.RADIO:
                if (m_bOn)
                    On();
                else
                    Off();
                break;
        }
    }

    protected override void BeforeSoftAni()
    {
        base.BeforeSoftAni();
        LockUI();
    }

    protected override void AfterSoftAni()
    {
        base.AfterSoftAni();
        InitTouchState();
        UnlockRender();
        UnlockUI();
        m_touchAreaData.SetWorldPosition(m_transform.position);
    }

    public void Touching()
    {
        m_bTouch = true;
        if (m_bVisible)
        {
            switch (buttonChangeType)
            {
                case TUX_BUTTON_CHANGE_TYPE.BY_MESH:
                    if (button_Normal != null)
                        button_Normal.Hide_RenderUnlock();
                    if (button_Touch != null)
                        button_Touch.Show_RenderUnlock(true);
                    if (button_Active != null)
                        button_Active.Hide_RenderUnlock();
                    break;

                case TUX_BUTTON_CHANGE_TYPE.BY_COLOR:
                    if (button_Normal != null)
                    {
                        button_Normal.Show_RenderUnlock(true);

                        if (isColorAdaptToTintColorParameter)
                            button_Normal.SetTintColor(color_Touch);
                        else
                            button_Normal.SetColor(color_Touch);
                    }
                    break;
            }
        }
    }

    public bool IsTouch
    {
        get { return m_bTouch; }
    }

	public void On()
	{
        m_bOn = true;
        m_bTouch = false;
		
        if (m_bVisible)
        {
        	switch (buttonChangeType)
			{
				case TUX_BUTTON_CHANGE_TYPE.BY_MESH:
					if (button_Normal != null)
						button_Normal.Hide_RenderUnlock();
					if (button_Touch != null)
						button_Touch.Hide_RenderUnlock();
					if (button_Active != null)
						button_Active.Show_RenderUnlock(true);
					break;
					
				case TUX_BUTTON_CHANGE_TYPE.BY_COLOR:
					if (button_Normal != null)
					{
						button_Normal.Show_RenderUnlock(true);
                        if (isColorAdaptToTintColorParameter)
                            button_Normal.SetTintColor(color_Active);
                        else
                            button_Normal.SetColor(color_Active);						
					}
					break;
			}
		}
		
		// 라디오 버튼인 경우 다른 따른 버튼을 사유화(?)
		if (buttonType == TUX_BUTTN_TYPE.RADIO && otherExclusiveButton != null)
		{
			for (int i = 0; i < otherExclusiveButton.Length; i++)
            {
            	if (!otherExclusiveButton[i].IsTouch)
					otherExclusiveButton[i].Off();
                else
                    otherExclusiveButton[i].Off_OnlyFlag();
			}
		}
	}

    // 다른 버튼은 바뀌었으니 눌림이 일반이다.
    public void Off_OnlyFlag()
    {
        m_bOn = false;
    }

	public void Off()
	{
        m_bOn = false;
        m_bTouch = false;
		
        if (m_bVisible)
        {
        	switch (buttonChangeType)
			{
				case TUX_BUTTON_CHANGE_TYPE.BY_MESH:
					if (button_Normal != null)
						button_Normal.Show_RenderUnlock(true);
					if (button_Touch != null)
						button_Touch.Hide_RenderUnlock();
					if (button_Active != null)
						button_Active.Hide_RenderUnlock();
					break;
					
				case TUX_BUTTON_CHANGE_TYPE.BY_COLOR:
					if (button_Normal != null)
					{
                        button_Normal.Show_RenderUnlock(true);
                        if (isColorAdaptToTintColorParameter)
                            button_Normal.SetTintColor(color_Normal);
                        else
                            button_Normal.SetColor(color_Normal);
					}
					break;
			}
		}
	}
	
	public void InitTouchState()
	{
		m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;
	}
    
    public bool IsOn()
    {
        return m_bOn;
    }
    
    public TOUCH_STATE GetButtonTouchState()
    {
    	return m_stTouch;
    }

    public Vector2 TOUCH_POS
    {
        get { return m_touchPos; }
    }
	
    public override void Hide()
	{
        UnlockRender();

        base.Hide();
        InitTouchState();
	}
	
	public override void Show()
	{
        Show(true);
        m_bVisible = true;
	}
	
	public override void Show(bool bForce)
	{
        if (m_lObject != null)
        {
            rsqTUX_ObjectBase showObject = null;
            if (buttonChangeType == TUX_BUTTON_CHANGE_TYPE.BY_MESH)
            {
                switch (buttonType)
                {
                    case TUX_BUTTN_TYPE.AUTO:
                        showObject = button_Normal;
                        break;
                    case TUX_BUTTN_TYPE.TOGGLE:
                        if (m_bOn)
                            showObject = button_Active;
                        else
                            showObject = button_Normal;
                        break;
                    case TUX_BUTTN_TYPE.RADIO:
                        if (m_bOn)
                            showObject = button_Active;
                        else
                            showObject = button_Normal;
                        break;
                }
            }
            else
                showObject = button_Normal;


            for (int i = 0; i < m_lObject.Count; i++)
            {
                if (m_lObject[i] != showObject)
                    m_lObject[i].Hide_RenderUnlock();
                else
                    m_lObject[i].Show_RenderUnlock(bForce);
            }
        }

        if (m_lGroup != null)
        {
            for (int i = 0; i < m_lGroup.Count; i++)
            {
                m_lGroup[i].Show();
            }
        }
		
		InitTouchState();
        m_bVisible = true;

        if (m_touchAreaData != null)
            m_touchAreaData.SetWorldPosition(m_transform.position);
        else
            InitUI();
	}

    public override void LockUI()
    {
        base.LockUI();
        InitTouchState();
        if (buttonType == TUX_BUTTN_TYPE.AUTO)
            Off();
        else
        {
            if (m_bOn)
                On();
            else
                Off();
        }
    }

    public override void UnlockUI()
    {
        base.UnlockUI();
        InitTouchState();
        if (buttonType == TUX_BUTTN_TYPE.AUTO)
            Off();
        else
        {
            if (!m_bTouch)
            {
                if (m_bOn)
                    On();
                else
                    Off();
            }
            else
                Touching();
        }

        // 보정
        SetTouchAreaPosition();
    }

    public override void ReportGlobalColorEvent()
    {
        if (isGlobalMenuColor)
        {
            rsqApplication.I.TUX.AddGlobalColorEvent(new TUX_CALLBACK(Event_GlobalColorChange));
        }
        base.ReportGlobalColorEvent();
    }

    public void Event_GlobalColorChange(params object[] param)
    {
        if (buttonChangeType == TUX_BUTTON_CHANGE_TYPE.BY_COLOR)
        {
            if (button_Normal != null)
            {
                if (buttonType == TUX_BUTTN_TYPE.AUTO)
                {
                    color_Normal = rsqApplication.I.TUX.GLOBAL_COLOR.buttonAuto__Normal;
                    color_Touch = rsqApplication.I.TUX.GLOBAL_COLOR.buttonAuto__Touch;
                }
                else
                {
                    color_Normal = rsqApplication.I.TUX.GLOBAL_COLOR.buttonToggle__Off;
                    color_Touch = rsqApplication.I.TUX.GLOBAL_COLOR.buttonToggle__Touch;
                    color_Active = rsqApplication.I.TUX.GLOBAL_COLOR.buttonToggle__On;
                }

                // colorparam
                if (isColorAdaptToTintColorParameter)
                {
                    if (m_bOn)
                    {
                        button_Normal.SetTintColor(color_Active);
                    }
                    else
                    {
                        button_Normal.SetTintColor(color_Normal);
                    }
                }
                else
                {
                    if (m_bOn)
                    {
                        button_Normal.SetColor(color_Active);
                    }
                    else
                    {
                        button_Normal.SetColor(color_Normal);
                    }
                }
            }
        }
        else
        {
            color_Normal = rsqApplication.I.TUX.GLOBAL_COLOR.buttonAuto__Normal;
            color_Touch = rsqApplication.I.TUX.GLOBAL_COLOR.buttonAuto__Touch;
            color_Active = rsqApplication.I.TUX.GLOBAL_COLOR.buttonToggle__On;

            if (isColorAdaptToTintColorParameter)
            {
                if (button_Normal != null)
                {
                    button_Normal.SetTintColor(color_Normal);
                }
                if (button_Touch != null)
                {
                    button_Touch.SetTintColor(color_Touch);
                }
                if (button_Active != null)
                {
                    button_Active.SetTintColor(color_Active);
                }
            }
            else
            {
                if (button_Normal != null)
                {
                    button_Normal.SetColor(color_Normal);
                }
                if (button_Touch != null)
                {
                    button_Touch.SetColor(color_Touch);
                }
                if (button_Active != null)
                {
                    button_Active.SetColor(color_Active);
                }

            }
        }
    }
    public void SetTouchAreaPosition()
    {
        if (m_touchAreaData != null)
            m_touchAreaData.SetWorldPosition(m_transform.position);
        else
            InitUI();
    }

    public override void SnapToScreen()
    {
        base.SnapToScreen();
        SetTouchAreaPosition();
    }

#if (UNITY_EDITOR)
    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "TUX_Button_Non.png", true);
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.DrawIcon(transform.position, "TUX_Button_Sel.png", true);
    }
#endif

    void OnApplicationPause(bool pause)
    {
        if (pause && GetObjState() == (int)TUX_OBJ_STATE.LIVE)
        {
        }
    }
}
