using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////////////
//
//	클래스명: rsqUnity / FunctionUnity
//	용도: 유넷 공통 관리 객체
//
//////////////////////////////////////////////////////////////////////////

public class rsqUnity : rsqBasicObject
{
    // 코루틴 업데이트 사용 여부
    public bool isCoUpdate = false;
    // 코루틴 업데이트 일회성 여부
    public bool isCoUpdateOnce = false;
    // 코루틴 캐싱 시간
    public float timeCoUpdate = 1.0f;

    /* 상태 관련 */
    // 현재 상태
    public int m_curState;
    private int m_nextState = 0;        // 다음 상태
    private int m_prevState = 0;        // 이전에 했던 상태
    private bool m_bChangeState = false;   // 상태 체인지 갱신
    protected bool m_bFirstFrame = true;        // 첫번쨰 프레임 체크
    protected List<rsqUnity> m_lChildUnity; // 콜라이더에 등록된 자기 밑에있는 유니티(자기가 호출했으니 우선 업데이트)
    private Dictionary<int, STATE_FUNC> m_lStates = null; // 상태 Dic 담기
    private STATE_FUNC m_pCurState; // 현재 상태 함수
    private bool m_bRunUpdate = true; // 업데이트가 멈췄는지 아닌지
    private WaitForSeconds m_waitCrt; // 코루틴 캐싱
    protected bool m_bIgnoreModal = false; // 모달이 잡아먹는지 아닌지

    protected int m_iTouchArea_Down = -1;
    protected int m_iTouchArea_Cur = -1;
    protected TOUCH_STATE m_stTouch = TOUCH_STATE.NUM__ACTIVED_STATE;

    /* 초기화 함수 */
    protected override void BasicInitialize()
    {
        // Order matters here. UnityInitialize creates m_lStates, which AddState in Initialize
        // writes into, and Initialize may set isCoUpdate, which is read below.
        UnityInitialize();
        Initialize();

        // 코루틴 돌리기
        if (isCoUpdate)
        {
            // In coroutine mode the component is disabled, so Update and LateUpdate stop and every
            // tick comes from CrtUpdate.
            StartCoroutine(CrtStart());

            // 일반 업데이트 정지!
            enabled = false;
        }
    }

    /* 유니티 초기화 함수 */
    protected void UnityInitialize()
    {
        m_bChangeState = false;
        // 200 is st_end and 300 is st_cancel. Subclass state keys must not use these values.
        m_curState = 200; // 맨 처음엔 종료(INIT_END) 상태
        m_nextState = 0;
        m_prevState = 0;
        m_bFirstFrame = true;
        m_lStates = new Dictionary<int, STATE_FUNC>();
        m_lChildUnity = new List<rsqUnity>();
        useGUILayout = false;

        AddState(200, st_end);    // 종료 상태
        AddState(300, st_cancel); // 취소 상태
        m_pCurState = st_end;
    }

    /* 코루틴 시작 함수 */
    protected IEnumerator CrtStart()
    {
        // Built once from timeCoUpdate, so later changes to timeCoUpdate do not alter the
        // interval.
        m_waitCrt = new WaitForSeconds(timeCoUpdate); // 캐싱 해서 대기!

        while (true)
        {
            // While paused, the loop keeps waiting but skips the tick. With isCoUpdateOnce it
            // exits after the first wait, having ticked at most once.
            if (m_bRunUpdate) CrtUpdate();

            yield return m_waitCrt;

            // 만약 일회성 체크되있으면 탈출
            if (isCoUpdateOnce) break;
        }

        // This also cancels any pending CrtChangeObjState delays on this component.
        StopAllCoroutines();
    }

    /* 코루틴 업데이트 */
    private void CrtUpdate()
    {
        // The state function runs, then UpdateBeyondState, then any change requested during either
        // is applied. m_bFirstFrame is therefore true for exactly one tick of the new state.
        m_pCurState();
        UpdateBeyondState();

        // 만약 상태가 바꼈다면
        if (m_bChangeState)
        {
            m_prevState = m_curState;
            m_curState = m_nextState;
            m_bChangeState = false;
            m_bFirstFrame = true; // 첫번째 프레임 초기화
            // Throws KeyNotFoundException if the requested state was never added.
            m_pCurState = m_lStates[m_curState]; // 상태 불러오기
        }
        else if (m_bFirstFrame)
        {
            m_bFirstFrame = false;
        }
    }

    /* 업데이트 함수 */
    private void Update()
    {
        if (!isCoUpdate)
        {
            // In frame mode the state runs in Update and transitions apply in LateUpdate, so a
            // change takes effect from the next frame.
            m_pCurState();
        }
    }

    /* 레이트 업데이트 함수 */
    private void LateUpdate()
    {
        if (!isCoUpdate)
        {
            UpdateBeyondState();

            // 만약 상태가 바꼈다면
            if (m_bChangeState)
            {
                m_prevState = m_curState;
                m_curState = m_nextState;
                m_bChangeState = false;
                m_bFirstFrame = true; // 첫번째 프레임 초기화
                m_pCurState = m_lStates[m_curState]; // 상태 불러오기
            }
            else if (m_bFirstFrame)
            {
                m_bFirstFrame = false;
            }
        }
    }

    /* 유넷이 가진 객체의 초기화 함수 */
    protected virtual void Initialize()
    {

    }
    /* 객체 강제 업데이트 */
    public void ForceUpdate()
    {
        // In coroutine mode both calls do nothing, so ForceUpdate has no effect there.
        Update();
        LateUpdate();
    }

    /* 업데이트 정지 */
    public void PauseUpdate()
    {
        // In coroutine mode only this flag stops ticks. In frame mode disabling the component
        // stops them, because Update does not read m_bRunUpdate.
        m_bRunUpdate = false;

        if (!isCoUpdate)
            enabled = false;
    }

    /* 업데이트 재개 */
    public void ResumeUpdate()
    {
        m_bRunUpdate = true;

        if (!isCoUpdate)
            enabled = true;
    }

    /* 업데이트 이후 */
    protected virtual void UpdateBeyondState()
    {
    }

    /* 상태 추가 함수 */
    public void AddState(int state, STATE_FUNC stateFunc)
    {
        m_lStates.Add(state, stateFunc);
    }

    /* ChangeObjState(상태 변경 함수) */
    public void ChangeObjState(int _nextState)
    {
        m_nextState = _nextState;
        // Only the last request before a tick is applied. Requesting the current state re-enters
        // it and resets m_bFirstFrame.
        m_bChangeState = true;
    }

    /* ChangeObjState(상태 변경 함수): _delay초 뒤에 변경, _bReenter가 false면 지금 상태로는 바꾸지 않음 */
    public void ChangeObjState(int _nextState, float _delay, bool _bReenter)
    {
        // The re-entry check uses the state at request time, not the state when the delay ends.
        if (!_bReenter && _nextState == m_curState) return;

        if (_delay <= 0.0f) ChangeObjState(_nextState);
        else StartCoroutine(CrtChangeObjState(_nextState, _delay));
    }

    /* 지연된 상태 변경 */
    private IEnumerator CrtChangeObjState(int _nextState, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        // Several pending delays each apply when their own wait ends.
        ChangeObjState(_nextState);
    }

    /* 현재 객체의 상태값 반환 */
    public int GetObjState()
    {
        return m_curState;
    }

    /* 시작 상태 강제 설정! */
    public void SetStartState(int _startState)
    {
        // Takes effect immediately, drops any pending change and leaves m_prevState untouched.
        m_curState = _startState;
        m_bChangeState = false;
        m_bFirstFrame = true;
        m_pCurState = m_lStates[m_curState]; // 상태 불러오기
    }

    /* 종료 상태 */
    protected virtual void st_end()
    {

    }

    /* 취소 상태 */
    protected virtual void st_cancel()
    {

    }

    /* 유니티 가져오기 */
    public rsqUnity GetUnity(GameObject gameObject)
    {
        return gameObject.GetComponent<rsqUnity>();
    }

    /* 유니티 가져오기 */
    public rsqUnity GetUnity(Transform gameTransfrom)
    {
        return gameTransfrom.gameObject.GetComponent<rsqUnity>();
    }

    /* 자기 밑 자식 유니티 연결 */
    public void LinkUnityFromChildren()
    {
        // Only direct children are linked, not deeper descendants.
        m_lChildUnity.Clear();

        // Exceptions are swallowed, leaving the children found before the failure in the list.
        try
        {
            for (int i = 0; i < m_transform.childCount; i++)
            {
                if (m_transform.GetChild(i) != null)
                {
                    rsqUnity tmp = GetUnity(m_transform.GetChild(i));
                    if (tmp != null) m_lChildUnity.Add(tmp);
                }
            }
        }
        catch (System.Exception) { }
    }

    /* 자기 밑 자식 유니티 얻어오기 */
    public List<rsqUnity> GetUnityFromChildren()
    {
        return m_lChildUnity;
    }

    /* 유니티 로드 */
    public rsqUnity LoadUnity(Object preloadedObject)
    {
        // The cast throws if preloadedObject is not a GameObject. The result is null when the root
        // has no rsqUnity.
        GameObject spawnedObject = (GameObject)Instantiate(preloadedObject);
        return spawnedObject.GetComponent<rsqUnity>();
    }

    /* 유니티 로드 및 아펜드 */
    public rsqUnity LoadUnityAndAppend(Object preloadedObject)
    {
        GameObject spawnedObject = (GameObject)Instantiate(preloadedObject);
        Append(spawnedObject);
        return spawnedObject.GetComponent<rsqUnity>();
    }

    /* 유니티 로드 및 아펜드 */
    public rsqUnity LoadUnityAndAppend(Object preloadedObject, rsqUnity parentObject)
    {
        GameObject spawnedObject = (GameObject)Instantiate(preloadedObject);
        parentObject.Append(spawnedObject);
        return spawnedObject.GetComponent<rsqUnity>();
    }

    /* 모달 옵션 사용 */
    public void SetModalOption(bool isModal)
    {
        m_bIgnoreModal = isModal;
    }
}
