/*
 * A row in the song-select list that shows a song's title, singer, list number, price or best
 * rank, and level icon, and that reports taps and long presses on its main button. The first state
 * sets the title and singer cut-off lengths from listIndex, hides everything, and moves to the
 * live state, which checks the button each frame. Callers give the row a song with SetMusicUnit
 * and then call ShowComponent to draw it. They read the result with IsSelect and IsLongPress, and
 * clear it with InitSelect or LockButton.
 */
using UnityEngine;

public class scnSelectMusic_Unit : midetorUnity {
	
	private enum STATE {
		ST_LIVE_IN,
		ST_LIVE,
	};
	
	/// <summary>
	/// Each rank has a plain icon and an all-combo icon, plus BLANK for no rank; NUM sets the size
	/// of icon_Rank.
	/// </summary>
	private enum SELECT_MUSIC_RANK_ICON {
		SSS_ALL,
		SSS,
		SS_ALL,
		SS,
		S_ALL,
		S,
		A_ALL,
		A,
		B_ALL,
		B,
		C_ALL,
		C,
		F_ALL,
		F,
		BLANK,
		NUM
	}
	
	// Variables
	bool m_bTouch = false;
	private midetorFileMusicUnit m_pMusicUnit;
	private int m_iList;
	private int m_iDiff;
	
	private bool m_bVisible;
	
	public midetorGUIBaseController title;
	public midetorGUI_Button titleBtn;
	public midetorGUIBaseController singer;
	public midetorGUIBaseController priceText;
	public midetorGUIBaseController priceIcon;
	public midetorGUI_Button button_Main;
	public midetorGUIBaseController bar_BG_Odd;
	public midetorGUIBaseController bar_BG_Even;
	public midetorGUIBaseController mark_TopRank;
	public midetorGUIBaseController text_TopRank;
	
	public midetorGUIBaseController[] icon_Level = new midetorGUIBaseController[10];
	public midetorGUIBaseController[] icon_Rank = new midetorGUIBaseController[(int)SELECT_MUSIC_RANK_ICON.NUM];
	
	public int listIndex;
	
	protected override void Initialize() {
		m_bTouch = false;
		m_pMusicUnit = null;
		m_bButtonPressLong = false;
		m_tButtonPress = 0.0f;
		AddState ((int)STATE.ST_LIVE_IN, st_live_in);
		AddState ((int)STATE.ST_LIVE, st_live);
		SetStartState ((int)STATE.ST_LIVE_IN);
	}
	
	// ST_LIVE_IN
	void st_live_in() {
		m_bTouch = false;
		m_bButtonPressLong = false;
		m_tButtonPress = 0.0f;
		
		// Lower rows get shorter text limits. For example, at listIndex 2 an HD screen allows 15
		// title characters and 16 singer characters, and a non-HD screen allows 12 and 16.
		if(midetorDefine.IS_HD_RESOLUTION) {
			m_strMaxLength_Title = 17 - listIndex;	
			m_strMaxLength_Singer = 18 - listIndex;
		} else {
			m_strMaxLength_Title = 14 - listIndex;
			m_strMaxLength_Singer = 18 - listIndex;
		}
		
		// Passes true to lock the button while it is hidden; ShowComponent later unhides it
		// without a lock.
		HideAllComponent(true);
		
		ChangeObjState ((int)STATE.ST_LIVE);
	}
	
	// ST_LIVE
	void st_live() {
		// The hold timer restarts each time the live state is entered.
		if(m_bFirstFrame) {
			m_tButtonPress = 0.0f;
			m_bButtonPressLong = false;
		}
		
		// A release or double-tap release counts as a selection; the button status is cleared at
		// once so that the tap is reported only once, and any long press is cancelled.
		if(button_Main.GetButtonTouchStatus() == BUTTON_TOUCH_STATUS.TOUCH_UP || button_Main.GetButtonTouchStatus() == BUTTON_TOUCH_STATUS.TOUCH_TWICE_UP) {
			button_Main.InitButtonTouchStatus();
			m_bTouch = true;
			m_bButtonPressLong = false;
		}
		
		// Once a long press is flagged, timing stops until InitSelect, LockButton or a new entry
		// into the state resets it.
		if(!m_bButtonPressLong) {
			if(button_Main.GetButtonTouchStatus() != BUTTON_TOUCH_STATUS.UNTOUCH) {
				m_tButtonPress += Time.deltaTime;
				// Any status other than UNTOUCH adds this frame's time; crossing 3 s flags a long
				// press, and letting go sooner sets the timer back to 0.
				if(m_tButtonPress > m_tButtonPress_Length) {
					m_bButtonPressLong = true;
				}
			} else {
				m_tButtonPress = 0.0f;
			}
		}
	}
	
	/// <summary>
	/// Hold time in seconds before a press counts as long.
	/// </summary>
	private float m_tButtonPress_Length = 3.0f;
	private bool m_bButtonPressLong;
	private float m_tButtonPress;
	private int m_strMaxLength_Title;
	private int m_strMaxLength_Singer;
		
	// Set Function
	public void SetInitMusic() {
		m_pMusicUnit = null;
	}
	
	/// <summary>
	/// Only stores the values; nothing changes on screen until ShowComponent.
	/// </summary>
	public void SetMusicUnit ( midetorFileMusicUnit pMusicUnit, int topRank, BMS_DIFFICULTY difficulty ) {
		m_pMusicUnit = pMusicUnit;
		m_iDiff = (int)difficulty;
		m_iList = topRank;
	}
	
	// Hide
	public void HideAllComponent(bool bLock) {
		title.Hide();
		singer.Hide();
		priceText.Hide();
		priceIcon.Hide();
		button_Main.Hide(bLock);
		
		mark_TopRank.Hide();
		text_TopRank.Hide();
		
		bar_BG_Odd.Hide();
		bar_BG_Even.Hide();
		
		foreach(midetorGUIBaseController level in icon_Level) {
			level.Hide();	
		}
		
		foreach(midetorGUIBaseController rank in icon_Rank) {
			rank.Hide();	
		}
		m_bVisible = false;
	}
	
	public void ShowComponent() {
		// With no song set (after SetInitMusic), the row stays hidden and m_bVisible stays false.
		if(m_pMusicUnit != null) {
			m_bVisible = true;
			
			title.Show();
			// Cuts the text to the limits set in st_live_in.
			title.SetText(midetorFunc.GetSubStringLengthBasedKorean(m_pMusicUnit.m_title, m_strMaxLength_Title));
			singer.Show();
			singer.SetText(midetorFunc.GetSubStringLengthBasedKorean(m_pMusicUnit.m_singer, m_strMaxLength_Singer));
			
			mark_TopRank.Show();
			text_TopRank.Show();
			text_TopRank.SetText(""+m_iList);
			
			button_Main.Hide(false);
			// The row number's parity picks the background; for example, 3 shows the odd bar.
			if((m_iList % 2) == 0) {
				bar_BG_Even.Show();
				bar_BG_Odd.Hide();
			} else {
				bar_BG_Odd.Show();
				bar_BG_Even.Hide();
			}
			
			
			foreach(midetorGUIBaseController rank in icon_Rank) {
				rank.Hide();	
			}

			// Non-embedded songs bought with points show the price in white; all other songs show
			// a gold title and their best rank instead.
			if(m_pMusicUnit.m_purchaseWay[m_iDiff] == PURCHASE_WAY.point && m_pMusicUnit.m_bEmbed == false) {
				title.SetTextColor(new Color(1,1,1,1));
				titleBtn.SetTextColor_Normal(new Color(1,1,1,1));
				titleBtn.SetTextColor_Press(new Color(0,1,1,1));
				titleBtn.SetTextColor_Selected(new Color(0, 0.78431372f, 1,1));
				priceText.Show();
				priceIcon.Show();
				// A point price of 0 or less shows the word Free instead of a number.
				if(m_pMusicUnit.m_pricePoint_PerDiff[m_iDiff] > 0) {
					priceText.SetText(""+m_pMusicUnit.m_pricePoint_PerDiff[m_iDiff]);
				} else {
					priceText.SetText("Free");
				}
				
			} else {
				title.SetTextColor(new Color(1f, 0.8117647f, 0.1764706f, 1f));
				titleBtn.SetTextColor_Normal(new Color(1f, 0.8117647f, 0.1764706f, 1f));
				titleBtn.SetTextColor_Press(new Color(1,1,0,1));
				titleBtn.SetTextColor_Selected(new Color(1f, 0.94117647f, 0.07843137f,1));
				priceIcon.Hide();
				priceText.Hide();
				// Charts that have never been played, and ranks other than SSS through F, both
				// show the BLANK icon.
				if(m_pMusicUnit.m_nPlay[m_iDiff] > 0) {
					switch(m_pMusicUnit.m_bestRank[m_iDiff]) {
					case PLAY_RANK.SSS:
						if(m_pMusicUnit.m_bAllCombo[m_iDiff] == true) {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.SSS_ALL].Show();
						} else {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.SSS].Show();
						}
						break;
					case PLAY_RANK.SS:
						if(m_pMusicUnit.m_bAllCombo[m_iDiff] == true) {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.SS_ALL].Show();
						} else {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.SS].Show();
						}
						break;
					case PLAY_RANK.S:
						if(m_pMusicUnit.m_bAllCombo[m_iDiff] == true) {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.S_ALL].Show();
						} else {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.S].Show();
						}
						break;
					case PLAY_RANK.A:
						if(m_pMusicUnit.m_bAllCombo[m_iDiff] == true) {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.A_ALL].Show();
						} else {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.A].Show();
						}
						break;
					case PLAY_RANK.B:
						if(m_pMusicUnit.m_bAllCombo[m_iDiff] == true) {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.B_ALL].Show();
						} else {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.B].Show();
						}
						break;
					case PLAY_RANK.C:
						if(m_pMusicUnit.m_bAllCombo[m_iDiff] == true) {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.C_ALL].Show();
						} else {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.C].Show();
						}
						break;
					case PLAY_RANK.F:
						if(m_pMusicUnit.m_bAllCombo[m_iDiff] == true) {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.F_ALL].Show();
						} else {
							icon_Rank[(int)SELECT_MUSIC_RANK_ICON.F].Show();
						}
						break;	
					default:
						icon_Rank[(int)SELECT_MUSIC_RANK_ICON.BLANK].Show();
						break;
					}
				} else {
					icon_Rank[(int)SELECT_MUSIC_RANK_ICON.BLANK].Show();
				}
			}
			foreach(midetorGUIBaseController level in icon_Level) {
				level.Hide();	
			}
			// The level is clamped to 1–10 to index the ten icons. For example, 0 shows
			// icon_Level[0] and 12 shows icon_Level[9].
			int levelIndex = m_pMusicUnit.m_difficulty[m_iDiff];
			if(levelIndex > 10) {
				levelIndex = 10;
			} else if(levelIndex < 1) {
				levelIndex = 1;
			}
			
			icon_Level[levelIndex - 1].Show();
		}
	}
	
	
	// Get Function
	public bool IsSelect() {
		return m_bTouch;
	}
	
	public bool IsLongPress() {
		return m_bButtonPressLong;	
	}
 	
	/// <summary>
	/// Clears a handled tap or long press and resets the button so the next touch is counted fresh.
	/// </summary>
	public void InitSelect() {
		m_bTouch = false;
		button_Main.Off();
		m_bButtonPressLong = false;
		m_tButtonPress = 0.0f;
	}
	
	public midetorFileMusicUnit GetMusicUnit() {
		return m_pMusicUnit;
	}
	
	public bool IsVisible() {
		return m_bVisible;
	}
	
	public void SettingGUI() {
		
	}
	
	/// <summary>
	/// Also drops any pending tap and hold progress, so nothing stale is reported after
	/// UnlockButton.
	/// </summary>
	public void LockButton() {
		button_Main.Lock();	
		m_bTouch = false;
		m_bButtonPressLong = false;
		m_tButtonPress = 0.0f;
	}
	
	public void UnlockButton() {
		button_Main.Unlock();	
	}
}
