/*
 * Shows a bar whose length tracks the remaining boost time reported by rsqGameData.I, read as a
 * fraction with 1.0 as full. Show and Hide maintain a visibility flag that gates the per-frame
 * update, so the bar is rescaled only while shown and hides itself once the time drops below 0.01.
 */
using UnityEngine;

public class rsqGameUIBoostRemainTime : rsqUnity
{
    public rsqMeshController boostRemainTimeBar;
    
    public Vector3 boostRemainTimeBarMaxScale = new Vector3(20.0f,1.0f, 1.0f);
    public Vector3 boostRemainTimeBarMinScale = new Vector3(1.0f,1.0f, 1.0f);

    private bool m_bBoostVisible = false;

    protected override void Initialize()
    {
        boostRemainTimeBar.Hide();

        AddState((int)STATE.ST_READY, new STATE_FUNC(st_ready));
        AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));

        SetStartState((int)STATE.ST_READY);
    }

    void st_ready()
    {
        boostRemainTimeBar.Hide();
        
        ChangeObjState((int)STATE.ST_LIVE);
    }

    void st_live()
    {
        if(m_bBoostVisible)
        {
            // Below 0.01 the bar hides itself, and the live state then does nothing until Show is
            // called again.
            if(rsqGameData.I.GetPlay_BoostRemainedTime() < 0.01f)
            {
                Hide();
            }
            else
            {
                boostRemainTimeBar.SetScale(rsqFunc.Interpolation(boostRemainTimeBarMinScale, boostRemainTimeBarMaxScale, rsqGameData.I.GetPlay_BoostRemainedTime(), 1.0f));
            }
        }
    }

    /// <summary>
    /// Always resets the bar to full length, even when it is already visible.
    /// </summary>
    public void Show()
    {
        if(!m_bBoostVisible)
        {
            boostRemainTimeBar.enabled = true;
            boostRemainTimeBar.Show();

            m_bBoostVisible = true;
        }
        
        boostRemainTimeBar.SetScale(boostRemainTimeBarMaxScale);
    }

    public void Hide()
    {
        if(m_bBoostVisible)
        {
            m_bBoostVisible = false;
            boostRemainTimeBar.Hide();
        }
    }

    public bool IsVisible()
    {
        return m_bBoostVisible;
    }

    /// <summary>
    /// Lets a caller sync the bar right after Show, which would otherwise leave it at full length
    /// until the next live frame.
    /// </summary>
    public void AdaptBoostTimeManually()
    {
        boostRemainTimeBar.SetScale(rsqFunc.Interpolation(boostRemainTimeBarMinScale, boostRemainTimeBarMaxScale, rsqGameData.I.GetPlay_BoostRemainedTime(), 1.0f));
    }

    enum STATE
    {
        ST_READY,
        ST_LIVE,
    }
}
