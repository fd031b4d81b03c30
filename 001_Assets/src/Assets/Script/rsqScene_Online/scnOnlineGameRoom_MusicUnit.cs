/*
 * One row of the song list. It holds a song reference, a rank number and a difficulty index, and
 * shows the title, singer, rank, an alternating bar background and one level icon. The list calls
 * SetMusicUnit or SetInitMusic, then ShowComponent or HideAllComponent, and polls IsSelect.
 * Releasing the main button while a song is set raises the selection flag, and locking clears it.
 * ST_LIVE_IN runs once to set the text truncation lengths and hide everything, then ST_LIVE polls
 * the button.
 */
using UnityEngine;

public class scnOnlineGameRoom_MusicUnit : rsqUnity
{
    /// <summary>
    /// Ten level icons: level 1..10 maps to index 0..9, and ShowComponent shows just one of them.
    /// </summary>
    public rsqGUIBaseController[] icon_Level = new rsqGUIBaseController[10];
    public rsqGUIBaseController title;
    public rsqGUI_Button titleBtn;
    public rsqGUIBaseController singer;
    public rsqGUI_Button button_Main;
    public rsqGUIBaseController bar_BG_Odd;
    public rsqGUIBaseController bar_BG_Even;
    public rsqGUIBaseController mark_TopRank;
    public rsqGUIBaseController text_TopRank;

    /// <summary>
    /// Row position, subtracted from the text length limits. For example, on HD row 2 allows 18
    /// title units and 19 singer units.
    /// </summary>
    public int listIndex;

    /// <summary>
    /// Set in st_live when the main button is released while a song is set. InitSelect, LockButton
    /// and st_live_in clear it.
    /// </summary>
    private bool m_bTouch;
    private rsqFileMusicUnit m_pMusicUnit;
    /// <summary>
    /// Rank number shown in the row; its parity picks the odd or even bar background.
    /// </summary>
    private int m_iList;
    /// <summary>
    /// Index into the song's m_difficulty levels, taken from the difficulty passed to SetMusicUnit.
    /// </summary>
    private int m_iDiff;

    private bool m_bVisible;
    private int m_strMaxLength_Title;
    private int m_strMaxLength_Singer;
    private enum STATE
    {
        ST_LIVE_IN,
        ST_LIVE,
    }

    protected override void Initialize()
    {

        m_bTouch = false;
        m_pMusicUnit = null;

        AddState((int)STATE.ST_LIVE_IN, st_live_in);
        AddState((int)STATE.ST_LIVE, st_live);

        SetStartState((int)STATE.ST_LIVE_IN);
    }

    void st_live_in()
    {
        m_bTouch = false;
        if (rsqDefine.IS_HD_RESOLUTION)
        {
            m_strMaxLength_Title = 20 - listIndex;
            m_strMaxLength_Singer = 21 - listIndex;
        }
        else
        {
            m_strMaxLength_Title = 17 - listIndex;
            m_strMaxLength_Singer = 20 - listIndex;
        }

        HideAllComponent(true);
        ChangeObjState((int)STATE.ST_LIVE);
    }

    void st_live()
    {
        if (button_Main.IsButtonStatusUp())
        {
            button_Main.InitButtonTouchStatus();
            if (m_pMusicUnit != null)
                m_bTouch = true;
        }
    }

    public void SetInitMusic() { m_pMusicUnit = null; }
    /// <summary>
    /// Only stores the values; ShowComponent has to be called for the row to display them.
    /// </summary>
    public void SetMusicUnit(rsqFileMusicUnit pMusicUnit, int topRank, BMS_DIFFICULTY difficulty)
    {
        m_pMusicUnit = pMusicUnit;
        m_iDiff = (int)difficulty;
        m_iList = topRank;
    }

    /// <summary>
    /// bLock is passed only to the main button's Hide. The row is marked not visible, so
    /// UnlockIfVisible skips it.
    /// </summary>
    public void HideAllComponent(bool bLock)
    {
        title.Hide();
        singer.Hide();
        button_Main.Hide(bLock);
        mark_TopRank.Hide();
        text_TopRank.Hide();
        bar_BG_Odd.Hide();
        bar_BG_Even.Hide();
        foreach (rsqGUIBaseController icon in icon_Level)
        {
            icon.Hide();
        }
        m_bVisible = false;
    }

    /// <summary>
    /// Does nothing without a song. Even ranks show the even bar (rank 4 uses bar_BG_Even) and odd
    /// ranks the odd bar. The level is clamped to 1..10, so a level of 0 shows icon 0 and 12 shows
    /// icon 9.
    /// </summary>
    public void ShowComponent()
    {
        if (m_pMusicUnit != null)
        {
            m_bVisible = true;

            title.Show();
            title.SetText(rsqFunc.GetSubStringLengthBasedKorean(m_pMusicUnit.m_title, m_strMaxLength_Title));

            singer.Show();
            singer.SetText(rsqFunc.GetSubStringLengthBasedKorean(m_pMusicUnit.m_singer, m_strMaxLength_Singer));

            mark_TopRank.Show();
            text_TopRank.Show();
            text_TopRank.SetText("" + m_iList);

            button_Main.Show();
            button_Main.Hide(false);

            if (m_iList % 2 == 0)
            {
                bar_BG_Even.Show();
                bar_BG_Odd.Hide();
            }
            else
            {
                bar_BG_Odd.Show();
                bar_BG_Even.Hide();
            }

            title.SetTextColor(new Color(1f, .8117647f, .1764706f, 1f));
            titleBtn.SetTextColor_Normal(new Color(1f, .8117647f, .1764706f, 1f));
            titleBtn.SetTextColor_Press(new Color(1f, 1f, 0f, 1f));
            titleBtn.SetTextColor_Selected(new Color(1f, .9411765f, .078431375f, 1f));

            foreach (rsqGUIBaseController icon in icon_Level)
            {
                icon.Hide();
            }
            int difficultyLevel = m_pMusicUnit.m_difficulty[m_iDiff];
            if (difficultyLevel > 10) { difficultyLevel = 10; }
            else if (difficultyLevel < 1) { difficultyLevel = 1; }
            icon_Level[difficultyLevel - 1].Show();
        }
    }

    #region ÅëÇÕ ¿ÜºÎÀÎÅÍÆäÀÌ½º ÇÔ¼ö
    public bool IsSelect() { return m_bTouch; }
    /// <summary>
    /// Clears the selection flag and turns the main button off.
    /// </summary>
    public void InitSelect() { m_bTouch = false; button_Main.Off(); }
    public rsqFileMusicUnit GetMusicUnit() { return m_pMusicUnit; }

    public bool IsVisible() { return m_bVisible; }

    #region ³ëÆ® Á¸ÀçÇÏÁö ¾Ê´Â Á¾Ã¸·ù µé¿¡ ´ëÇÑ Lock/Unlcok
    /// <summary>
    /// Locking also clears the flag, so a row locked mid-drag cannot report a tap.
    /// </summary>
    public void LockButton() { button_Main.Lock(); m_bTouch = false; }
    public void UnlockButton() { button_Main.Unlock(); }
    #endregion ³ëÆ® Á¸ÀçÇÏÁö ¾Ê´Â Á¾Ã¸·ù µé¿¡ ´ëÇÑ Lock/Unlcok
    #endregion ÅëÇÕ ¿ÜºÎÀÎÅÍÆäÀÌ½º ÇÔ¼ö
}
