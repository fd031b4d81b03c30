using UnityEngine;

//////////////////////////////////////////////////////////////////////////
//
//	클래스명: rsqEffect / FunctionUnity
//	용도: 이펙트를 사용하기 위한 클래스이다.
//		'시작 -> 대기 -> 끝' 과 같은 이펙트 구성을 쉽게 만든다.
//
//////////////////////////////////////////////////////////////////////////

public class rsqEffect : rsqUnity
{
    protected Renderer m_renderer;

    /* 이펙트가 끝나면 혼자 파괴된다.(풀링을 도와준다.) */
    public bool destroyAfterEffect = false;

    /* 처음에 미리 숨기고 시작한다. */
    public bool hideFirst = false;

    /* 현재 보여졌는지 아닌지 판단 */
    private bool m_bVisible = false;

    /* 업데이트 가능 사용 여부 */
    private bool m_bUpdatePlay = false;

    /* 자동으로 Start() 실행(인스펙터 Open) */
    public bool automaticallyStart = true;

    /* 이펙트 상태 */
    protected enum STATE
    {
        ST_HIDE, ST_LIVE_IN, ST_LIVE, ST_LIVE_OUT
    }

    /* 이펙트 초기화 함수 */
    protected override void Initialize()
    {
        // Enum keys 0 to 3 cannot collide with the 200 and 300 states already added by
        // UnityInitialize. AddState throws on a duplicate key.
        AddState((int)STATE.ST_HIDE, st_hide);			// 숨기기
        AddState((int)STATE.ST_LIVE, st_live);    		// 둥둥
        AddState((int)STATE.ST_LIVE_IN, st_live_in);	// 입장
        AddState((int)STATE.ST_LIVE_OUT, st_live_out);	// 퇴장

        // automaticallyStart is checked after hideFirst. When both are set, the renderer ends up
        // enabled.
        m_bVisible = transform.renderer.enabled; // 현재 상태 받아오기
        if (hideFirst)
        {
            transform.renderer.enabled = false;
            m_bVisible = false;
        }

        if (m_transform == null) m_transform = transform;
        m_renderer = m_transform.renderer;

        if (automaticallyStart)
        {
            m_bVisible = true;
            m_renderer.enabled = true;
            SetStartState((int)STATE.ST_LIVE_IN);
        }
        else
        {
            SetStartState((int)STATE.ST_HIDE);
        }

        // 이펙트는 상시 캐싱 업뎃
        isCoUpdate = true;
        // Setting isCoUpdate inside Initialize lets BasicInitialize start the coroutine and
        // disable the component. States then advance once per second rather than every frame.
        timeCoUpdate = 1.0f;

        // 업데이트 가능
        m_bUpdatePlay = true;
    }

    /* st_hide 상태에 따른 업데이트 */
    protected virtual void st_hide()
    {
        // m_bFirstFrame is true only on the first tick after entering a state, so the renderer is
        // switched off once per entry.
        if (m_bFirstFrame)
        {
            if (m_transform == null) m_transform = transform;
            if (m_renderer == null) m_renderer = m_transform.renderer;
            m_renderer.enabled = false;
        }
    }

    protected virtual void st_live_in()
    {
        // Entrance finishes at once. The switch to ST_LIVE is applied at the end of this tick, so
        // subclasses override this to add a real entrance.
        ChangeObjState((int)STATE.ST_LIVE);
    }

    protected virtual void st_live()
    {

    }

    protected virtual void st_live_out()
    {
        if (m_bFirstFrame)
        {
            if (m_transform == null) m_transform = transform;
            if (m_renderer == null) m_renderer = m_transform.renderer;
            m_renderer.enabled = false;
        }

        // The state change is requested on the first tick, so this runs once per exit. Without
        // destroyAfterEffect the object returns to ST_HIDE for reuse.
        if (destroyAfterEffect) DestroyMySelf();
        else ChangeObjState((int)STATE.ST_HIDE);
    }

    /* 이펙트 시작 - ST_LIVE_IN */
    public void StartEffect() // Visible 관련 초기화
    {
        if (m_transform == null) m_transform = transform;
        if (m_renderer == null) m_renderer = m_transform.renderer;

        m_renderer.enabled = true;
        m_bVisible = true;
        // The change applies at the end of the next tick. Until then the old state keeps running
        // with the renderer already visible.
        ChangeObjState((int)STATE.ST_LIVE_IN);
    }

    /* 이펙트 종료 - ST_LIVE_OUT */
    public void StopEffect()
    {
        ChangeObjState((int)STATE.ST_LIVE_OUT);
    }

    /* 보여짐 */
    public void ShowOnly()
    {
        if (m_transform == null) m_transform = transform;
        if (m_renderer == null) m_renderer = m_transform.renderer;

        m_renderer.enabled = true;
        m_bVisible = true;
    }

    /* 숨기기 */
    public void Hide()
    {
        if (m_transform == null) m_transform = transform;
        if (m_renderer == null) m_renderer = m_transform.renderer;

        m_renderer.enabled = false;
        m_bVisible = false;
        // Unlike HideOnly, this also moves to ST_HIDE, so any live state stops.
        ChangeObjState((int)STATE.ST_HIDE);
    }

    /* 숨기기(상태 유지) */
    public void HideOnly()
    {
        if (m_transform == null) m_transform = transform;
        if (m_renderer == null) m_renderer = m_transform.renderer;

        m_renderer.enabled = false;
        m_bVisible = false;
    }

    /* 이펙트 업데이트 가능 */
    public void ResumeEffectUpdate()
    {
        ResumeUpdate();
    }

    /* 이펙트 업데이트 정지 */
    public void StopEffectUpdate()
    {
        PauseUpdate();
    }

    /* 입장 시간 세팅 */
    public virtual void SetEnteranceTime(float tEnterance)
    {
    }

    /* 총 시간 세팅 */
    public virtual void SetLifeTime(float tTotalLife)
    {
    }

    /* 임팩트 시간 세팅 */
    public virtual void SetImpactTime(float tImpact)
    {
    }

    /* 보이기 여부 */
    public bool IsShow()
    {
        return m_bVisible;
    }
}
