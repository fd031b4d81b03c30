/*
 * A game button that, on entering play, registers its collider with the shared touch-area registry
 * under its key and takes the material of its first rendered child. Timed color events added
 * through AddGameButtonEvent are advanced against the game clock, expired ones are dropped, and
 * the rest are blended into that material's color. It also stores static event values and plays
 * named animations.
 */
using UnityEngine;
using System.Collections.Generic;

public class midetorGameButton : midetorUnity
{
    enum FEEDBACK_STATE
    {
        IDLE,
        TOUCH,
        ROTATE_ACC,
        ROTATE_ITRL
    }

    public midetorGameTotalSystem gameBase = null;
    public int key = 0;

    Material m_material;

    List<midetorGameButtonColorEvent> m_lColorEvent;
    Color m_color;

    //for Feedback - Touch
    float m_orgScale;
    Quaternion m_orgRotation;
    Quaternion m_touchedRotation;

    Vector2 m_touchPos_Down;
    Vector2 m_touchPos_Cur;

    Color m_staticEventColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);      //For DIG
    float m_staticEventScale = 0.0f;        //For Shrink

    Quaternion m_rotation;
    Vector3 m_anglesCur;
    Vector3 m_anglesToward;

    Vector2 m_orgTouchPos_InScreen;

    protected override void Initialize()
    {
        AddState((byte)STATE.ST_LIVE_IN, new STATE_FUNC(_stateIn_live));
        AddState((byte)STATE.ST_LIVE, new STATE_FUNC(_state_live));
        AddState((byte)STATE.ST_LIVE_OUT, new STATE_FUNC(_stateOut_live));

        m_lColorEvent = new List<midetorGameButtonColorEvent>();
        m_color = new Color(0, 0, 0, 0);
        // Only the x component of the starting scale is kept as the reference scale.
        m_orgScale = m_transform.localScale.x;
        m_orgRotation = m_transform.rotation;
        m_touchedRotation = m_transform.rotation;

        SetStartState((byte)STATE.ST_LIVE_IN);

        //-------------------------------------------------------------------------
        m_anglesCur = new Vector3(0, 0, 0);              // Not equal to transform.rotation.eulerAngles.
        m_anglesToward = new Vector3(0, 0, 0);           //   They have separated degree to show real rotation.
        m_rotation = Quaternion.Euler(m_anglesCur);
    }

    private enum STATE
    {
        ST_LIVE_IN,
        ST_LIVE,
        ST_LIVE_OUT
    }

    private void _stateIn_live()
    {
        // Registers the button's position and collider with the touch registry, tagged with key,
        // before the live state begins.
        midetorTouchAreas.I.AddArea(m_transform.position, m_transform.collider, key, TOUCH_AREA_PROJECTION_TYPE.Back_Only);

        for (int i = 0; i < m_transform.GetChildCount(); i++)
        {
            // Takes the first child that has a renderer; if none does, m_material stays null.
            // Using .material gives this button its own material instance, so color changes don't
            // reach other objects sharing the asset.
            if (m_transform.GetChild(i).transform.renderer != null)
            {
                m_material = m_transform.GetChild(i).transform.renderer.material;
                break;
            }
        }

        ChangeObjState((byte)STATE.ST_LIVE);
    }

    private void _state_live()
    {
    }
    
    private void _stateOut_live()
    {
    }
    
    private void UpdateBoxColor()
    {
        float curTime = gameBase.SYS_GAME.GetCurrentTime();
        for (int i = 0; i < m_lColorEvent.Count; i++)
        {
            m_lColorEvent[i].Update(curTime);
            if (!m_lColorEvent[i].IsLive())
            {
                // Stepping i back after RemoveAt keeps the element that shifted into slot i from
                // being skipped.
                m_lColorEvent.RemoveAt(i);
                i--;
            }
        }

        m_color = new Color(0, 0, 0, 0);
        float brightRemain = 1.0f;
        if (m_lColorEvent.Count != 0)
        {
            foreach (midetorGameButtonColorEvent oEvent in m_lColorEvent)
            {
                // Earlier events weigh more, with weights of 1, 0.8, then 0.64, so two events give
                // first + 0.8 × second; the sum is not limited to 1.
                m_color += oEvent.GetColor() * brightRemain;
                brightRemain *= 0.8f;
            }
        }

        m_material.SetColor("_Color", m_color);
    }

    public void AddGameButtonEvent(float tStart, float tEnd, SQUARE_COLOR_EVENT_TYPE eventType)
    {
        // The list is created in Initialize, so adding events before Initialize throws.
        m_lColorEvent.Add(new midetorGameButtonColorEvent(tStart, tEnd, eventType, gameBase));
    }

    public void SetGameButtonTotalEvent(Color curColor, float scaleByOriginalScale)
    {
        m_staticEventColor = curColor;
        m_staticEventScale = scaleByOriginalScale;
    }

    public void SetAnimation(string aniName)
    {
        transform.animation.Play(aniName, AnimationPlayMode.Mix);
    }

    void UpdateRotating()
    {
    }

    void SetTouchFlip()
    {
    }
}
