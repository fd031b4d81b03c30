/*
 * Tracks up to five fingers across frames by matching Unity's raw touches to five persistent
 * shadow slots. Each tracked slot's latest Touch is then fed into the rsqTouch at the same index.
 * The class also answers hit queries against colliders, screen areas, circles, boxes and GUI
 * controls. Update must run once per frame before any query. It clears every slot's link, links
 * each raw touch to the nearest tracked slot or a free one, and lets unlinked slots fade out. Then
 * it finalises every rsqTouch. In editor mode several queries also accept the left mouse button,
 * and those that return a touch report the first rsqTouch.
 */
using UnityEngine;
using System.Collections.Generic;

public class rsqInput
{
    // Singleton
    static rsqInput m_instance = new rsqInput();
    static readonly object padlock = new object();
    private rsqInput() 
    {
        // Both arrays hold five slots, and the rsqTouch at index i is always fed by shadow slot i.
        m_pTouch = new rsqTouch[5];
        m_lArea = new List<rsqTouchData>();
        // Initialize
        for (int i = 0; i < 5; ++i)
        {
            m_pTouch[i] = new rsqTouch( i );
            m_pTouch[i].InitState();
        }

        m_n = m_pTouch.Length;

        for (int i = 0; i < 5; ++i)
        {
            m_lTouchData_Android[i] = new rsqInputShadow_Android(i);
        }

        // Starting value for each nearest-slot search in Update; a slot is chosen only if its
        // distance is below it.
        m_MIN_LinkedLength_Org = 4096.0f;
    }

    public static rsqInput I
    {
        get { 
            // 이렇게 lock으로 감싸 놓으면 Thread에 대한 동기화 보장 가능
            // 그러나 Overhead가 매우 크다.
            lock (padlock) {
                return m_instance;
            }
        }
    }

    // member varible
    private rsqTouch[] m_pTouch;
    /// <summary>
    /// Number of slots still tracked after the last Update, including slots fading out with no
    /// finger this frame.
    /// </summary>
    private int m_nTouch;

    rsqInputShadow_Android[] m_lTouchData_Android = new rsqInputShadow_Android[5];

    /// <summary>
    /// Areas registered by AddTouchData and emptied by ClearTouchData.
    /// </summary>
    private List<rsqTouchData> m_lArea;

    private float m_min_linkedLength;
    private float m_MIN_LinkedLength_Org;
    private int m_iMinLinkedTouch;

    /// <summary>
    /// Loop counters kept as fields; m_n is the slot count of five set in the constructor.
    /// </summary>
    private int m_i;
    private int m_n;
    private int m_t;

    public void Update()
    {
        m_nTouch = 0;

        m_i = 0;
        while( m_i < m_n )
        {
            // Clearing every link first means each slot accepts at most one raw touch this frame.
            m_pTouch[m_i].ReadyToUpdate();
            m_lTouchData_Android[m_i].ReadyToUpdate();

            ++m_i;
        }

        // With one finger down and no slot but the first tracked, the finger goes straight into
        // slot 0 without a distance test. A fast single-finger move therefore keeps index 0 even
        // past the one-third-screen window.
        if (Input.touchCount == 1 && IsOnlyFirstSlotTracked())
        {
            m_lTouchData_Android[0].ForceAdpateTouch(Input.touches[0], 0);
        }
        else if (Input.touchCount > 0)
        {
            m_t = 0;
            while (m_t < Input.touches.Length)
            {
                // PreCheckContinuedTouch returns -2 for slots that are untracked, already linked
                // or outside the window, and the greater-than -1 test skips those. Example: a slot
                // at (100, 100) and a touch at (130, 90) give 30 + 10 = 40.
                m_min_linkedLength = m_MIN_LinkedLength_Org;
                m_iMinLinkedTouch = -1;

                for (int i = 0; i < 5; ++i)
                {
                    float fLinkedLength = m_lTouchData_Android[i].PreCheckContinuedTouch(Input.touches[m_t]);
                    if (fLinkedLength > -1.0f && fLinkedLength < m_min_linkedLength)
                    {
                        m_iMinLinkedTouch = i;
                        m_min_linkedLength = fLinkedLength;
                    }
                }
                // No tracked slot is near, so the touch starts in the first free slot; when all
                // five are busy, this touch is not tracked this frame.
                if (m_iMinLinkedTouch == -1)
                {
                    for (int i = 0; i < 5; ++i)
                    {
                        if (false == m_lTouchData_Android[i].m_bContinuedTouch)
                        {
                            m_lTouchData_Android[i].RegistNewTouch(Input.touches[m_t], m_t);
                            break;
                        }
                    }
                }
                else
                {
                    // CheckContinuedTouch repeats the window test PreCheck already passed, then
                    // links the slot and refreshes its position.
                    m_lTouchData_Android[m_iMinLinkedTouch].CheckContinuedTouch(Input.touches[m_t], m_t);
                }

                ++m_t;
            }
        }

        m_i = 0;
        while( m_i < m_n )
        {
            // EndUpdate runs before the check below, so a slot whose fade ran out this frame is no
            // longer fed or counted.
            m_lTouchData_Android[m_i].EndUpdate();

            // A slot fading without a finger still passes its last Touch to rsqTouch until its
            // weight runs out.
            if (m_lTouchData_Android[m_i].m_bContinuedTouch)
            {
                m_pTouch[m_i].Update( m_lTouchData_Android[m_i].m_curTouch );

                ++m_nTouch;
            }

            ++m_i;
        }

        m_i = 0;
        while( m_i < m_n )
        {
            m_pTouch[m_i].EndUpdate();

            ++m_i;
        }
    }

    private bool IsOnlyFirstSlotTracked()
    {
        // Starts at index 1, so this also returns true when nothing is tracked at all.
        for (int i = 1; i < 5; ++i)
        {
            if (m_lTouchData_Android[i].m_bContinuedTouch)
                return false;
        }
        return true;
    }

    //: get the number of touching.
    public int GetTouchCount()
    {
        // More than five raw touches reports the cap of five. Otherwise it reports the tracked
        // count from Update, which can differ from Input.touchCount while slots fade.
        if (Input.touchCount > 5)
            return 5;
        else
            return m_nTouch;
    }

    //: ith touch
    public rsqTouch GetTouch( int iTouch )
    {
        return m_pTouch[iTouch];
    }

    public bool IsTouchActive(int iTouch)
    {
        // Indices of five or more return false instead of reading past the array.
        if (iTouch < 5)
            return m_pTouch[iTouch].IsActive();
        else
            return false;
    }

    /// <summary>
    /// Resets every rsqTouch and recomputes each slot's matching window from the current resolution
    /// height, so the window follows a resolution change.
    /// </summary>
    public void InitTouch()
    {
        for (int i = 0; i < 5; ++i)
        {
            m_pTouch[i].ForceInitState();
        }

        m_i = 0;
        while (m_i < m_n)
        {
            m_lTouchData_Android[m_i].ResetMultiTouchSetting();

            ++m_i;
        }
    }

    public bool IsBackKeyPressed()
    {
        return Input.GetKeyDown(KeyCode.Escape);
    }

    public bool IsTouchCollider(Collider targetCollider, TouchPhase touchPhase)
    {
        // In editor mode the left mouse button is tested: down matches Began, held matches
        // Stationary and released matches Ended. Any other phase returns false.
        if (rsqApplication.I.IsEditorMode())
        {
            if ((Input.GetMouseButtonDown(0) && touchPhase == TouchPhase.Began) ||
                (Input.GetMouseButton(0) && touchPhase == TouchPhase.Stationary) ||
                (Input.GetMouseButtonUp(0) && touchPhase == TouchPhase.Ended))
            {
                if (rsqFunc.IsRayHit(Input.mousePosition, targetCollider))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
        else
        {
            if (Input.touchCount > 0)
            {
                // On device the five rsqTouch objects are asked in slot order, and the first hit
                // returns true.
                foreach (rsqTouch touch in m_pTouch)
                {
                    if (touch.IsHit(targetCollider, touchPhase))
                        return true;
                }
            }

            return false;
        }
    }

    public bool IsTouchCollider(Collider targetCollider, TOUCH_STATE touchState)
    {
        if( rsqApplication.I.IsEditorMode() )
        {
            if ((Input.GetMouseButtonDown(0) && touchState == TOUCH_STATE.BEGIN) ||
                (Input.GetMouseButton(0) && touchState == TOUCH_STATE.PRESS) ||
                (Input.GetMouseButtonUp(0) && touchState == TOUCH_STATE.UP) )
            {
                // Checks every collider the mouse ray hits, not only the nearest, so the target
                // counts even when another collider lies in front of it.
                RaycastHit[] hitInfoArray = rsqFunc.GetRayHitColliders( Input.mousePosition );
                foreach( RaycastHit hitInfo in hitInfoArray )
                {
                    if(hitInfo.collider == targetCollider)
                        return true;
                }

                return false;
            }
            else
                return false;
            
        }
        else
        {
            if( Input.touchCount > 0 )
            {
                foreach (rsqTouch touch in m_pTouch)
                {
                    if (touch.IsHit(targetCollider, touchState))
                        return true;
                }
            }

            return false;
        }
    }

    public rsqTouch GetTouchHitting(Collider targetCollider, TOUCH_STATE touchState)
    {
        // There is no editor branch here, so the mouse never produces a result.
        if (Input.touchCount > 0)
        {
            foreach (rsqTouch touch in m_pTouch)
            {
                if (touch.IsHit(targetCollider, touchState))
                    return touch;
            }
        }

        return null;
    }

    //: Query aabb or circle is "current touche"(first, begin)?
    public bool IsTouch_InScreen(int areaID, TOUCH_STATE touchState)
    {
        if (rsqApplication.I.IsEditorMode())
        {
            // Editor mode tests the mouse position against the area ID through rsqTouchAreas.
            if ((Input.GetMouseButtonDown(0) && touchState == TOUCH_STATE.BEGIN) ||
                (Input.GetMouseButton(0) && touchState == TOUCH_STATE.PRESS ) ||
                (Input.GetMouseButtonUp(0) && touchState == TOUCH_STATE.UP ) )
                    return rsqTouchAreas.I.IsTouch( Input.mousePosition, areaID );
            else
                return false;
        }
        else
        {
            if( Input.touchCount > 0 )
            {
                foreach (rsqTouch touch in m_pTouch)
                {
                    if (touch.IsHit_InScreen(areaID, touchState))
                        return true;
                }
            }

            return false;
        }
    }

    //: Query aabb or circle is "current touche"(first, begin)?
    public rsqTouch GetTouch_InScreen( int areaID )
    {
        // Unlike IsTouch_InScreen, no touch state is given and the mouse is not considered.
        if( Input.touchCount > 0 )
        {
            foreach (rsqTouch touch in m_pTouch)
            {
                if (touch.IsHit_InScreen(areaID))
                    return touch;
            }
        }

        return null;
    }

    //: Check if there are that given touch is flipping
    //: return zero-> No flip
    //: return minus-> Left flip
    //: return plus-> Right flip
    public int GetTouchFlip( Collider targetCollider )
    {
        // A flip is a touch in UP or PRESS state over the collider whose GetTouchTime is under 0.2
        // and GetTouchLength is over 2.0. The first such touch in slot order decides the direction
        // from its angle.
        foreach (rsqTouch touch in m_pTouch)
        {
            if (touch.CURRENT_STATE == TOUCH_STATE.UP ||
                touch.CURRENT_STATE == TOUCH_STATE.PRESS)
            {
                if ( touch.IsHit( targetCollider ) && 
                    touch.GetTouchTime() < 0.2f &&
                    touch.GetTouchLength() > 2.0f )
                {
                    return rsqFunc.CheckFlipDirection( touch.GetTouchAngle() );
                }
            }
        }

        return 0;
    }

    public int GetTouchFlip_InScreen( int areaID )
    {
        // Same flip test as GetTouchFlip, but against a screen area ID instead of a collider.
        foreach (rsqTouch touch in m_pTouch)
        {
            if (touch.CURRENT_STATE == TOUCH_STATE.UP ||
                touch.CURRENT_STATE == TOUCH_STATE.PRESS)
            {
                if ( touch.IsHit_InScreen(areaID) &&
                    touch.GetTouchTime() < 0.2f &&
                    touch.GetTouchLength() > 2.0f)
                {
                    return rsqFunc.CheckFlipDirection( touch.GetTouchAngle() );
                }
            }
        }

        return 0;
    }

    public rsqTouch IsHit_InScreen(Vector3 posScreen, float areaRadius)
    {
        if( Input.touchCount > 0)
        {
            foreach (rsqTouch touch in m_pTouch)
            {
                // Touches in state NUM__ACTIVED_STATE are skipped; the first remaining touch
                // strictly inside the radius is returned.
                if (touch.CURRENT_STATE != TOUCH_STATE.NUM__ACTIVED_STATE)
                {
                    float ff = Vector2.Distance(touch.CURRENT_POS, new Vector2(posScreen.x, posScreen.y));
                    if (ff < areaRadius)
                    {
                        return touch;
                    }
                }
            }
        }

        // Also reached when touches exist but none hit, so in editor mode the mouse can still
        // match.
        if (rsqApplication.I.IsEditorMode())
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            {
                Vector2 att;
                att.x = Input.mousePosition.x - posScreen.x;
                att.y = Input.mousePosition.y - posScreen.y;

                // The per-axis test rejects far positions before the exact distance is computed; a
                // hit returns the first rsqTouch.
                if (Mathf.Abs(att.x) < areaRadius && Mathf.Abs(att.y) < areaRadius)
                {
                    float ff = Vector2.Distance( Input.mousePosition, new Vector2(posScreen.x, posScreen.y));
                    if (ff < areaRadius)
                    {
                        return m_pTouch[0];
                    }
                }
            }
        }

        return null;
    }

    public void ClearTouchData()
    {
        m_lArea.Clear();
    }

    public void AddTouchData( rsqTouchData touchData )
    {
        m_lArea.Add( touchData );
    }

    public rsqTouch IsHit_InScreen( rsqTouchData touchData )
    {
        if (Input.touchCount > 0)
        {
            // Box hits use strict bounds. With center x 100 and half width 20, x must lie strictly
            // between 80 and 120, so a touch exactly on an edge misses.
            if( touchData.m_type == rsqTouchData.E_TouchType.E_TT__AABB )
            {
                foreach (rsqTouch touch in m_pTouch)
                {
                    if (touch.CURRENT_STATE != TOUCH_STATE.NUM__ACTIVED_STATE)
                    {
                        if (touch.CURRENT_POS.x > touchData.m_posCenter.x - touchData.m_aabbWidth_Half)
                        {
                            if (touch.CURRENT_POS.x < touchData.m_posCenter.x + touchData.m_aabbWidth_Half)
                            {
                                if (touch.CURRENT_POS.y > touchData.m_posCenter.y - touchData.m_aabbHeight_Half)
                                {
                                    if (touch.CURRENT_POS.y < touchData.m_posCenter.y + touchData.m_aabbHeight_Half)
                                    {
                                        return touch;
                                    }

                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Any type other than AABB is tested as a circle of m_circleRadius around
                // m_posCenter.
                foreach (rsqTouch touch in m_pTouch)
                {
                    if (touch.CURRENT_STATE != TOUCH_STATE.NUM__ACTIVED_STATE)
                    {
                        float ff = Vector2.Distance(touch.CURRENT_POS, new Vector2(touchData.m_posCenter.x, touchData.m_posCenter.y));
                        if (ff < touchData.m_circleRadius)
                        {
                            return touch;
                        }
                    }
                }
            }
        }

        if (rsqApplication.I.IsEditorMode())
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            {
                // The mouse position goes through the same box or circle test as the touches, and
                // a hit reports the first rsqTouch.
                Vector2 curPos = Vector2.zero;
                curPos.x = Input.mousePosition.x;
                curPos.y = Input.mousePosition.y;

                if (touchData.m_type == rsqTouchData.E_TouchType.E_TT__AABB)
                {
                    if (curPos.x > touchData.m_posCenter.x - touchData.m_aabbWidth_Half && curPos.x < touchData.m_posCenter.x + touchData.m_aabbWidth_Half &&
                        curPos.y > touchData.m_posCenter.y - touchData.m_aabbHeight_Half && curPos.y < touchData.m_posCenter.y + touchData.m_aabbHeight_Half)
                    {
                        return m_pTouch[0];
                    }
                }
                else
                {
                    float ff = Vector2.Distance(curPos, new Vector2(touchData.m_posCenter.x, touchData.m_posCenter.y));
                    if (ff < touchData.m_circleRadius)
                    {
                        return m_pTouch[0];
                    }
                }
            }
        }

        return null;
    }

    public rsqTouch IsHit_InScreen(rsqTouchData touchData, rsqTouch prevTouch )
    {
        // Prefers the touch that hit before, so an area stays with the same finger while another
        // touch is also inside. prevTouch is tested against the box bounds whatever the area type;
        // if it misses, the normal search runs.
        if (prevTouch != null)
        {
            if (prevTouch.CURRENT_STATE != TOUCH_STATE.NUM__ACTIVED_STATE)
            {
                if (prevTouch.CURRENT_POS.x > touchData.m_posCenter.x - touchData.m_aabbWidth_Half)
                {
                    if (prevTouch.CURRENT_POS.x < touchData.m_posCenter.x + touchData.m_aabbWidth_Half)
                    {
                        if (prevTouch.CURRENT_POS.y > touchData.m_posCenter.y - touchData.m_aabbHeight_Half)
                        {
                            if (prevTouch.CURRENT_POS.y < touchData.m_posCenter.y + touchData.m_aabbHeight_Half)
                            {
                                return prevTouch;
                            }

                        }
                    }
                }
            }
        }

        return IsHit_InScreen( touchData );
    }

    public rsqTouch IsHit_InGUI(rsqGUIBaseController baseGUI)
    {
        if (Input.touchCount > 0)
        {
            foreach (rsqTouch touch in m_pTouch)
            {
                if (touch.CURRENT_STATE != TOUCH_STATE.NUM__ACTIVED_STATE)
                {
                    // The GUI controller decides the hit from the touch's current screen position.
                    if (baseGUI.IsTouch( touch.CURRENT_POS ))
                    {
                        return touch;
                    }
                }
            }
        }

        if (rsqApplication.I.IsEditorMode())
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            {
                Vector2 curPos = Vector2.zero;
                curPos.x = Input.mousePosition.x;
                curPos.y = Input.mousePosition.y;

                if (baseGUI.IsTouch(curPos))
                {
                    return m_pTouch[0];
                }
            }
        }

        return null;
    }

    private TOUCH_STATE m_stTouch_Mouse = TOUCH_STATE.NUM__ACTIVED_STATE;
}

/// <summary>
/// Remembers one finger between frames: its last position, whether it is still tracked, which raw
/// touch index linked to it this frame, and a weight that keeps it alive briefly without a matching
/// touch.
/// </summary>
public class rsqInputShadow_Android
{
    public bool m_bContinuedTouch;

    public int m_iTouch = -1;
    public int m_iLinkedTouch = -1;
    private Vector2 m_pos = Vector2.zero;

    public Touch m_curTouch;

    private float m_limitLength = 0.0f;
    private float m_persistanceWeight = 1.0f;

    public rsqInputShadow_Android( int iTouch )
    {
        m_iTouch = iTouch;
        m_iLinkedTouch = -1;
        m_pos = Vector2.zero;
        // A raw touch can continue this slot only within a third of the screen height on each
        // axis; for example, a height of 1080 gives a 360 pixel window.
        m_limitLength = rsqDefine.SCREEN_HEIGHT / 3.0f;
        m_persistanceWeight = 1.0f;
    }

    public void ResetMultiTouchSetting()
    {
        m_limitLength = (rsqApplication.I.CurrentResolution_Height) / 3.0f;
    }

    public void ReadyToUpdate()
    {
        // -1 marks the slot as free to link this frame.
        m_iLinkedTouch = -1;
    }

    public float PreCheckContinuedTouch(Touch touch)
    {
        // Only tracked slots not yet linked this frame are candidates. The result is the Manhattan
        // distance, and -2 means the slot is not a candidate.
        if (m_bContinuedTouch && m_iLinkedTouch == -1)
        {
            if (Mathf.Abs(m_pos.x - touch.position.x) < m_limitLength)
            {
                if (Mathf.Abs(m_pos.y - touch.position.y) < m_limitLength)
                {
                    return Mathf.Abs(m_pos.x - touch.position.x) + Mathf.Abs(m_pos.y - touch.position.y);
                }
            }
        }

        return -2.0f;
    }

    public bool CheckContinuedTouch(Touch touch, int index)
    {
        if (m_bContinuedTouch )
        {
            if (Mathf.Abs(m_pos.x - touch.position.x) < m_limitLength)
            {
                if (Mathf.Abs(m_pos.y - touch.position.y) < m_limitLength)
                {
                    // Linking resets the fade weight to 0.3; the linked-this-frame state is not
                    // tested here.
                    m_bContinuedTouch = true;
                    m_pos = touch.position;
                    m_iLinkedTouch = index;
                    m_curTouch = touch;
                    m_persistanceWeight = 0.3f;

                    return true;
                }
            }
        }

        return false;
    }

    public void ForceAdpateTouch(Touch touch, int index)
    {
        // Links with no distance test; Update uses this for the single-finger case.
        m_bContinuedTouch = true;
        m_pos = touch.position;
        m_iLinkedTouch = index;
        m_curTouch = touch;
        m_persistanceWeight = 0.3f;
    }

    public void RegistNewTouch( Touch touch, int index )
    {
        // Gives the same state as ForceAdpateTouch, starting tracking for a touch that no slot
        // matched.
        m_bContinuedTouch = true;
        m_pos = touch.position;
        m_iLinkedTouch = index;
        m_curTouch = touch;
        m_persistanceWeight = 0.3f;
    }

    public void EndUpdate()
    {
        // An unlinked tracked slot loses deltaTime from its weight each frame. Starting from 0.3,
        // it is dropped after about 0.3 seconds, and its position is cleared.
        if (m_iLinkedTouch == -1 && m_bContinuedTouch)
        {
            m_persistanceWeight -= Time.deltaTime;
            if (m_persistanceWeight < 0.0f)
            {
                m_pos = Vector2.zero;
                m_bContinuedTouch = false;
            }
        }
    }
}
