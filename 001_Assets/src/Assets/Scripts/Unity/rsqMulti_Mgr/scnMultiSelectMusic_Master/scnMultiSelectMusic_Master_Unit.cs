/*
 * Drives one row of a multiplayer music selection list. Initialize registers two states: the first
 * computes text truncation lengths from listIndex and hides every part, then hands over to a live
 * state that watches the main button for a release. Callers assign a song with SetMusicUnit, then
 * ShowComponent fills in the title, singer, rank number, a background bar chosen by rank parity,
 * and one level icon. A touch recorded in the live state is read through IsSelect, and InitSelect
 * or LockButton clear it.
 */
using UnityEngine;

public class scnMultiSelectMusicUnit : rsqUnity
{
	private enum STATE {
		ST_LIVE_IN,
		ST_LIVE
	}
	
	public rsqGUIBaseController title;
	public rsqGUI_Button titleBtn;
	public rsqGUIBaseController singer;
	public rsqGUI_Button button_Main;
	/// <summary>
	/// ShowComponent indexes this array with the clamped level minus one, so it needs ten non-null
	/// entries.
	/// </summary>
	public rsqGUIBaseController[] icon_Level = new rsqGUIBaseController[10];
	public rsqGUIBaseController bar_BG_Odd;
	public rsqGUIBaseController bar_BG_Even;
	public rsqGUIBaseController mark_TopRank;
	public rsqGUIBaseController text_TopRank;
	/// <summary>
	/// Subtracted from both truncation lengths, so rows with a higher index show shorter text.
	/// </summary>
	public int listIndex = 0;
	
	private	bool					m_bTouch = false;
	private	rsqFileMusicUnit		m_pMusicUnit = null;
	/// <summary>
	/// Rank number shown as text; its parity also picks the background bar.
	/// </summary>
	private	int						m_iList;
	private	int						m_iDiff;
	private	bool					m_bVisible;
	private int 					m_strMaxLength_Title = 0;
	private int 					m_strMaxLength_Singer = 0;
	
	
	//--------------------------------------------------------------------------------
	protected override void Initialize()
	{
		m_bTouch = false;
		m_pMusicUnit = null;
		
		AddState((int)STATE.ST_LIVE_IN,		new STATE_FUNC(st_live_in));
		AddState((int)STATE.ST_LIVE,			new STATE_FUNC(st_live));
			
		SetStartState((int)STATE.ST_LIVE_IN);
	}
	
	//--------------------------------------------------------------------------------
	// STATE FUNC
	//--------------------------------------------------------------------------------
	void st_live_in()
	{
		m_bTouch = false;
		if(rsqDefine.IS_HD_RESOLUTION)
		{
			// E.g. on HD with listIndex 2: title 15, singer 16; otherwise the title would be 12.
			m_strMaxLength_Title = 17 - listIndex;
			m_strMaxLength_Singer = 18 - listIndex;
		}
		else
		{
			m_strMaxLength_Title = 14 - listIndex;
			m_strMaxLength_Singer = 18 - listIndex;
		}

		// Passes true to the button's Hide here, while ShowComponent later passes false.
		HideAllComponent(true);
		
		ChangeObjState((int)STATE.ST_LIVE);
	}
	void st_live()
	{
		if((button_Main.GetButtonTouchStatus() == BUTTON_TOUCH_STATUS.TOUCH_UP ||
		  	button_Main.GetButtonTouchStatus() == BUTTON_TOUCH_STATUS.TOUCH_TWICE_UP))
		{
			// The flag stays set until InitSelect or LockButton clears it, and the button status
			// is reset after the release is recorded.
			m_bTouch = true;
			button_Main.InitButtonTouchStatus();
		}
	}
	
	//--------------------------------------------------------------------------------
	public void SetInitMusic()
	{
		// With no unit set, ShowComponent does nothing until SetMusicUnit is called again.
		m_pMusicUnit = null;
	}
	
	//--------------------------------------------------------------------------------
	public void SetMusicUnit(rsqFileMusicUnit pMusicUnit, int topRank, BMS_DIFFICULTY difficulty)
	{
		m_pMusicUnit = pMusicUnit;
		// Later used as an index into the song's m_difficulty array, so the enum value must fall
		// inside it.
		m_iDiff		 = (int) difficulty;
		m_iList		 = topRank;
	}
	
	//--------------------------------------------------------------------------------
	public void HideAllComponent( bool bLock )
	{
		title.Hide();
		singer.Hide();
		button_Main.Hide( bLock );
		mark_TopRank.Hide();
		text_TopRank.Hide();

		bar_BG_Odd.Hide();
		bar_BG_Even.Hide();
		
		for( int i=0; i < icon_Level.Length; i++ ){
			icon_Level[i].Hide();
		}
		
		m_bVisible = false;
	}
	
	//--------------------------------------------------------------------------------
	public void ShowComponent()
	{
		// With no music unit nothing is shown and m_bVisible keeps its previous value.
		if( m_pMusicUnit != null )
		{
			m_bVisible = true;
			title.Show();
			title.SetText( rsqFunc.GetSubStringLengthBasedKorean( m_pMusicUnit.m_title, m_strMaxLength_Title ) );
			singer.Show();
			singer.SetText( rsqFunc.GetSubStringLengthBasedKorean( m_pMusicUnit.m_singer, m_strMaxLength_Singer ) );
			
			mark_TopRank.Show();
			text_TopRank.Show();
			text_TopRank.SetText( "" + m_iList );
			
			button_Main.Hide( false );
			
			// E.g. rank 4 shows the even bar and rank 3 the odd bar; the other bar is hidden.
			if( m_iList % 2 == 0 ){
				bar_BG_Even.Show();
				bar_BG_Odd.Hide();
			}else{
				bar_BG_Odd.Show();
				bar_BG_Even.Hide();
			}
			
			title.SetTextColor((new Color(1.0f,0.8117647f,0.1764706f,1.0f)));
			titleBtn.SetTextColor_Normal((new Color(1.0f,0.8117647f,0.1764706f,1.0f)));
			titleBtn.SetTextColor_Press((new Color(1.0f,1.0f,0,1.0f)));
			titleBtn.SetTextColor_Selected((new Color(1.0f,0.9411765f,0.078431375f,1.0f)));
			
			for( int i=0; i < icon_Level.Length; i++ ){
				icon_Level[i].Hide();
			}
			
			int iLevel = m_pMusicUnit.m_difficulty[m_iDiff];
			// Clamped to 1..10 so the index stays 0..9: level 12 shows icon 9, level 0 shows icon
			// 0.
			if(iLevel > 10)
			{
				iLevel = 10;
			}
			else if(iLevel < 1)
			{
				iLevel = 1;
			}
			
			icon_Level[iLevel-1].Show();
		}
	}
	
	//--------------------------------------------------------------------------------
	public bool IsSelect()
	{
		return m_bTouch;
	}
	
	//--------------------------------------------------------------------------------
	public void InitSelect()
	{
		m_bTouch = false;
		button_Main.Off();
	}
	
	//--------------------------------------------------------------------------------
	public rsqFileMusicUnit GetMusicUnit()
	{
		return m_pMusicUnit;
	}
	
	public bool IsVisible()
	{
		return	m_bVisible;
	}
	
	public void LockButton()
	{
		button_Main.Lock();
		// Clears any pending touch, so a release recorded before the lock is not reported by
		// IsSelect.
		m_bTouch = false;
	}
	
	public void UnlockButton()
	{
		button_Main.Unlock();
	}
}
