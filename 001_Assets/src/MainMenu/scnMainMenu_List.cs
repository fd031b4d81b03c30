/*
 * Runs the main menu as a wrap-around carousel of five buttons on the rsqSlidable slide state
 * machine. UpdateCursor maps the current index into five display slots, two on each side of the
 * centre. SetAdaptSlide places each slot's button between neighbouring tag positions by the
 * fraction of the slide and blends the background between neighbouring menu colours. In the live
 * state a drag, the arrows or the centre button move or select, but only while mainMenuMaster is
 * in ST_GAME_START. A selection locks the master and enters ST_EVENT_MOVING, and st_live_out
 * changes level by m_iSelectedMenu.
 */
using System;
using UnityEngine;

public class scnMainMenu_List : rsqSlidable {

	private enum LIST_CURSOR {
		PREV2	= 0,
		PREV1,
		CUR,
		NEXT1,
		NEXT2,
		NUM,
	}
	
	public enum MAIN_MENU_BUTTON {
		PLAY	= 0,
		MULTI_PLAY,
		MY_SPACE,
		SHOP,
		OPTION,
		NUM,
	}
	
	private enum TOUCH_AREA {
		BTN_PREV	= 0,
		BTN_CUR,
		BTN_NEXT,
		ARROW_PREV,
		ARROW_NEXT,
		NUM,
	}
	
	
	public scnMainMenu_Master			mainMenuMaster;
	public rsqMainBGManager				bgManager;
	
	/// <summary>
	/// All three arrays are indexed by MAIN_MENU_BUTTON; menuColor holds each button's background
	/// colour.
	/// </summary>
	public rsqUIButtonController[]		menuButtons	= new rsqUIButtonController[(int)MAIN_MENU_BUTTON.NUM];
	public rsqTagController[]			tags		= new rsqTagController[(int)MAIN_MENU_BUTTON.NUM];
	public Color[]						menuColor	= new Color[(int)MAIN_MENU_BUTTON.NUM];
	public rsqUIButtonController		arrowLeft;
	public rsqUIButtonController		arrowRight;
	public rsqUIButtonController		centerBtn;
	public int							startIndex;
	public rsqMenuScenarioManager		screenOutEffect_Play;
	public rsqGUIBaseController			infoText;
	
	/// <summary>
	/// touchSense and recoveryTime are passed to the base in Initialize_Slide.
	/// </summary>
	public float						touchSense					= 1.0f;	
	public float						recoveryTime				= 0.2f;
	
	
	public rsqSoundController			sound_Play;
	public rsqSoundController			sound_Multi_Play;
	public rsqSoundController			sound_MySpace;
	public rsqSoundController			sound_MusicShop;
	public rsqSoundController			sound_Option;
	public rsqSoundController			sound_IntoMenu;
	
	//---------------------------------------------------------------------------
	private int[]						m_lIndex					= new int[(int)MAIN_MENU_BUTTON.NUM];
	private bool						m_bStartAnimationEnd;
	private int							m_iSelectedMenu;
	
	
	/// <summary>
	/// Starts as OPTION, so the OPTION voice does not play when the menu first settles on it; any
	/// other first button plays its sound.
	/// </summary>
	private MAIN_MENU_BUTTON			m_iBtn_InLivePrev			= MAIN_MENU_BUTTON.OPTION;	// 초기값
	private MAIN_MENU_BUTTON			m_iBtn_InLive;	
	
	//---------------------------------------------------------------------------
	private bool						m_bAutoIndexingByCursorBtn;
		
	
	//---------------------------------------------------------------------------
	protected override void Initialize_Slide() {
		SetNumItems((int)MAIN_MENU_BUTTON.NUM);
		SetTouchSense(touchSense);
		// Sets the first cursor from startIndex, but st_live_in later resets it to 0.
		SetInitCursor(startIndex);
		SetAutoMoveTime(recoveryTime);
		
		ChangeObjState((int)STATE.ST_START_ANIMATION);
	}
	
	//---------------------------------------------------------------------------
	protected override void SetAdaptSlide() {
		try {
			// Slot visibility and on/off state are refreshed only when the index changes; the
			// positions and colour below are updated on every call.
			if( IsIndexChange() ) {
				UpdateCursor();
				for( int i = 0; i < menuButtons.Length; i++ ) {
					if( IsShowButton(i) == false ) {
						menuButtons[i].Hide();
					} else {
						if( GetObjState() == (int)STATE.ST_AUTO_MOVING || 
							GetObjState() == (int)STATE.ST_AUTO_INDEX_MOVING || 
							GetObjState() == (int)STATE.ST_TOUCHING ) {
							menuButtons[i].Off();
						} else {
							menuButtons[i].Off();
						}
						menuButtons[i].Show();
					}
				}

				// The centre button turns on only while idle. During touching or automatic moves,
				// every shown button stays off.
				if( GetObjState() == (int)STATE.ST_IDLE ) {
					menuButtons[m_lIndex[(int)LIST_CURSOR.CUR]].On();
					menuButtons[m_lIndex[(int)LIST_CURSOR.CUR]].Show();					
				}
				
				AdaptIndexChange();
			}

			int buttonPrev2		= m_lIndex[(int)LIST_CURSOR.PREV2];
			int buttonPrev1		= m_lIndex[(int)LIST_CURSOR.PREV1];
			int buttonCur		= m_lIndex[(int)LIST_CURSOR.CUR];
			int buttonNext1		= m_lIndex[(int)LIST_CURSOR.NEXT1];
			int buttonNext2		= m_lIndex[(int)LIST_CURSOR.NEXT2];
			
			float tITP			= 0.0f;
			// tITP is 1 at the resting cursor and moves toward 0 over one step. Past the cursor,
			// for example interpolated 2.25 with current 2, tITP = 1 - 0.25 = 0.75, and each slot
			// uses its tag and the next lower one, with PREV2 pinned at tag 0.
			if( IsSubCursorOver() ) {				
				tITP				= GetInterpolatedCursor() - GetCurrentIndex();
				tITP				= 1.0f - tITP;
				SetButtonSetting(buttonPrev2,	0, 0, tITP);
				SetButtonSetting(buttonPrev1,	0, 1, tITP);
				SetButtonSetting(buttonCur,		1, 2, tITP);
				SetButtonSetting(buttonNext1,	2, 3, tITP);
				SetButtonSetting(buttonNext2,	3, 4, tITP);
			
				// Blends the background between the next button's colour and the current one's by
				// the same tITP.
				bgManager.SetBGColor(rsqFunc.Interpolation(menuColor[buttonNext1],	menuColor[buttonCur], 	tITP, 1));
			}
			else {
				// Below the cursor, for example interpolated 1.75 with current 2, tITP = 1 - 0.75
				// = 0.25, and slots use their tag and the next higher one, with NEXT2 pinned at
				// tag 4.
				tITP				= GetInterpolatedCursor() - (GetCurrentIndex() - 1);
				tITP				= 1.0f - tITP;
				SetButtonSetting(buttonPrev2,	0, 1, tITP);
				SetButtonSetting(buttonPrev1,	1, 2, tITP);
				SetButtonSetting(buttonCur,		2, 3, tITP);
				SetButtonSetting(buttonNext1,	3, 4, tITP);
				SetButtonSetting(buttonNext2,	4, 4, tITP);
			
				bgManager.SetBGColor(rsqFunc.Interpolation(menuColor[buttonCur], 	menuColor[buttonPrev1],	tITP, 1));
			}			
			
		} catch( Exception ) {
		}
	}
	
	private void UpdateCursor() {
		// Any negative index becomes numButton-1 and any index at or past numButton becomes 0.
		// Neighbours are then derived with the same wrap: with five buttons and CUR = 0, PREV1 =
		// 4, PREV2 = 3, NEXT1 = 1 and NEXT2 = 2.
		m_lIndex[(int)LIST_CURSOR.CUR]	= GetCurrentIndex();																							// Cur
		int	numButton					= GetNumItem();
		if( m_lIndex[(int)LIST_CURSOR.CUR] < 0 ) {
			m_lIndex[(int)LIST_CURSOR.CUR]	= numButton - 1;
		} else if( m_lIndex[(int)LIST_CURSOR.CUR] >= numButton ) {
			m_lIndex[(int)LIST_CURSOR.CUR]	= 0;
		}
		
		m_lIndex[(int)LIST_CURSOR.PREV1]	= m_lIndex[(int)LIST_CURSOR.CUR]	- 1;													// Prev1
		if( m_lIndex[(int)LIST_CURSOR.PREV1] < 0 ) {
			m_lIndex[(int)LIST_CURSOR.PREV1]	= numButton - 1;
		}
		
		m_lIndex[(int)LIST_CURSOR.PREV2]	= m_lIndex[(int)LIST_CURSOR.PREV1]	- 1;													// Prev2
		if( m_lIndex[(int)LIST_CURSOR.PREV2] < 0 ) {
			m_lIndex[(int)LIST_CURSOR.PREV2]	= numButton - 1;
		}
		
		m_lIndex[(int)LIST_CURSOR.NEXT1]	= m_lIndex[(int)LIST_CURSOR.CUR]	+ 1;													// Next1
		if( m_lIndex[(int)LIST_CURSOR.NEXT1] >= numButton ) {
			m_lIndex[(int)LIST_CURSOR.NEXT1]	= 0;
		}
		
		m_lIndex[(int)LIST_CURSOR.NEXT2]	= m_lIndex[(int)LIST_CURSOR.NEXT1]	+ 1;													// Next2
		if( m_lIndex[(int)LIST_CURSOR.NEXT2] >= numButton ) {
			m_lIndex[(int)LIST_CURSOR.NEXT2]	= 0;
		}
		
		 // The bottom info text follows the centre button through string-table keys.
		 switch( m_lIndex[(int)LIST_CURSOR.CUR] ) {
			case (int)MAIN_MENU_BUTTON.PLAY:
				infoText.SetText(rsqStringTable.I.GetText("메인메뉴_하단_플레이"));
				break;
			case (int)MAIN_MENU_BUTTON.MULTI_PLAY:
				infoText.SetText(rsqStringTable.I.GetText("메인메뉴_하단_멀티플레이"));
				break;
			case (int)MAIN_MENU_BUTTON.MY_SPACE:
				infoText.SetText(rsqStringTable.I.GetText("메인메뉴_하단_마이스페이스"));
				break;
			case (int)MAIN_MENU_BUTTON.SHOP:
				infoText.SetText(rsqStringTable.I.GetText("메인메뉴_하단_샵"));
				break;
			case (int)MAIN_MENU_BUTTON.OPTION:				
				infoText.SetText(rsqStringTable.I.GetText("메인메뉴_하단_옵션"));
				break;
		}	
	}
	
	//---------------------------------------------------------------------------
	private bool IsShowButton(int cursor) {
		
		// True when the button index sits in any of the five slots.
		for( int i = 0; i < (int)LIST_CURSOR.NUM; i++ ) {
			if( cursor == m_lIndex[i] ) {
				return true;
			}
		}
		
		return false;
	}
	
	//---------------------------------------------------------------------------
	private void SetButtonSetting(int iBtn, int iTag_A, int iTag_B, float tITP) {
		// Button indexes outside 0..NUM-1 are ignored.
		if( iBtn > -1 && iBtn < (int)MAIN_MENU_BUTTON.NUM ) {
			menuButtons[iBtn].SetPos(GetITPLPos(iTag_A, iTag_B, tITP));

		}
		
	}
	
	
	//---------------------------------------------------------------------------
	private Vector3 GetITPLPos(int iTag_A, int iTag_B, float tITP) {
		// Interpolates between the two tags' world positions with length 1, so tITP is used
		// directly as the fraction.
		return rsqFunc.Interpolation(tags[iTag_A].m_transform.position, tags[iTag_B].m_transform.position, tITP, 1);
	}
		
	//---------------------------------------------------------------------------
	public rsqUIButtonController GetButton(MAIN_MENU_BUTTON cursor) {
		return menuButtons[m_lIndex[(int)cursor]];
	}
	
	//---------------------------------------------------------------------------
	
	protected override void st_live_in() {
		
		base.st_live_in();
		
		if( m_bFirstFrame ){
			arrowLeft.Off();
			arrowRight.Off();
			
			// Set on the first frame, so the check below passes at once: the cursor is reset to 0
			// and the list goes idle in that same frame.
			m_bStartAnimationEnd			= true;
		}
		
		if( m_bStartAnimationEnd == true ) {
			SetInitCursor(0);
			MoveToCursor(0);
			ChangeObjState((int)STATE.ST_IDLE);
		}
	}

	//---------------------------------------------------------------------------
	protected override void	st_live() {		
		base.st_live();
		
		if( m_bFirstFrame ){
			// Arrow moves set this flag, which blocks touch slides in the touching and auto-moving
			// states; it is cleared each time live is entered.
			m_bAutoIndexingByCursorBtn	= false;
			
			UpdateCursor();
			
			// Every button is set off first, and only the centre one is turned on below; buttons
			// outside the five slots are also hidden.
			for( int i = 0; i < menuButtons.Length; i++ ) {
				if( IsShowButton(i) == false ) {
					menuButtons[i].Off();
					menuButtons[i].Hide();
				} else {
					menuButtons[i].Off();
					menuButtons[i].Show();
				}
			}
			
			arrowLeft.InitTouchState();
			arrowRight.InitTouchState();
			
			m_iBtn_InLive				= (MAIN_MENU_BUTTON)m_lIndex[(int)LIST_CURSOR.CUR];
			
			// The voice plays only when the centre button differs from the last one announced, so
			// returning to live on the same button stays silent.
			if( m_iBtn_InLive != m_iBtn_InLivePrev){
				switch( m_lIndex[(int)LIST_CURSOR.CUR] ) {
					case (int)MAIN_MENU_BUTTON.PLAY:
						sound_Play.Play();
						break;
					case (int)MAIN_MENU_BUTTON.MULTI_PLAY:
						sound_Multi_Play.Play();
						break;
					case (int)MAIN_MENU_BUTTON.MY_SPACE:
						sound_MySpace.Play();
						break;
					case (int)MAIN_MENU_BUTTON.SHOP:
						sound_MusicShop.Play();
						break;
					case (int)MAIN_MENU_BUTTON.OPTION:
						sound_Option.Play();
						break;
					default:
						break;
				}
				m_iBtn_InLivePrev = m_iBtn_InLive;

			}
			
			menuButtons[m_lIndex[(int)LIST_CURSOR.CUR]].Show();
			menuButtons[m_lIndex[(int)LIST_CURSOR.CUR]].On();
		}

		bool bTouching					= false;
		
		// A press dragged more than 30 units across starts a slide. x is negated, so the list
		// slides opposite to raw screen x, unlike the camera.
		if( rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS ) {
			if( Mathf.Abs(rsqInput.I.GetTouch(0).GetSlideVector().x) > 30.0f && mainMenuMaster.GetObjState() == (int)scnMainMenu_Master.STATE.ST_GAME_START) {
				bTouching								= true;			
				StartSlide(-rsqInput.I.GetTouch(0).CURRENT_POS.x);						
			}
		}
		
		if( !bTouching && mainMenuMaster.GetObjState() == (int)scnMainMenu_Master.STATE.ST_GAME_START) {			
			// Releasing the centre button selects the current slot, and resetting its touch state
			// makes sure that release is used only once.
			if( centerBtn.GetButtonTouchState() == TOUCH_STATE.UP ) {
				m_iSelectedMenu										= m_lIndex[(int)LIST_CURSOR.CUR];
				centerBtn.InitTouchState();
				
				
				// Multi play stays in this scene and is handed to mainMenuMaster; every other
				// choice locks the master and starts ST_EVENT_MOVING.
				if( m_lIndex[(int)LIST_CURSOR.CUR] != (int)MAIN_MENU_BUTTON.MULTI_PLAY) {
					mainMenuMaster.SetLock();

					ChangeObjState((int)STATE.ST_EVENT_MOVING);
				}
				else {
					mainMenuMaster.MoveToMultiPlayMenu();
					sound_IntoMenu.Play();
				}
				
			} else if( arrowLeft.GetButtonTouchState() == TOUCH_STATE.DOWN ) {
				arrowLeft.InitTouchState();
				// The arrows step the cursor by one and mark the move as button-driven.
				MoveToCursor(GetCurrentIndex() - 1);
				m_bAutoIndexingByCursorBtn					= true;
				
				
			} else if( arrowRight.GetButtonTouchState() == TOUCH_STATE.DOWN ) {
				arrowRight.InitTouchState();
				MoveToCursor(GetCurrentIndex() + 1);
				m_bAutoIndexingByCursorBtn					= true;
			}
		}
		
		// Editor-only arrow keys step the cursor without the master-state check.
		if( rsqApplication.I.IsEditorMode() ) {
			if( Input.GetKeyDown(KeyCode.RightArrow) ) {
				MoveToCursor(GetCurrentIndex() + 1);
			}
			else if( Input.GetKeyDown(KeyCode.LeftArrow) ) {
				MoveToCursor(GetCurrentIndex() - 1);
			}
		}
	}
	
	//---------------------------------------------------------------------------
	protected override void st_touching() {
		base.st_touching();
		
		bool bTouching	= false;
		
		// When the move came from an arrow, touch data is ignored and the slide is ended at once
		// with the negated horizontal velocity.
		if( rsqInput.I.GetTouchCount() > 0 && !m_bAutoIndexingByCursorBtn) {
			if( rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN || 
					rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.PRESS ) {
				SetTouchData(-rsqInput.I.GetTouch(0).CURRENT_POS.x);
				bTouching	= true;
			}
		}
		
		if( !bTouching ) {
			EndSlide(-rsqInput.I.GetTouch(0).GetSlideVelocityVector().x);
		}
	}

	//---------------------------------------------------------------------------
	protected override void st_auto_moving() {
		base.st_auto_moving();

		if( rsqInput.I.GetTouchCount() > 0 && !m_bAutoIndexingByCursorBtn) {
			// Only a fresh DOWN interrupts an automatic move, restarting the slide from where the
			// finger went down.
			if( rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN ) {
				StartSlide(-rsqInput.I.GetTouch(0).DOWN_POS.x);
			}
		}
	}
	
	//---------------------------------------------------------------------------
	protected override void st_auto_index_moving() {
		base.st_auto_index_moving();
		
		if( rsqInput.I.GetTouchCount() > 0 && !m_bAutoIndexingByCursorBtn) {
			if( rsqInput.I.GetTouch(0).CURRENT_STATE == TOUCH_STATE.DOWN ) {
				StartSlide(-rsqInput.I.GetTouch(0).DOWN_POS.x);
			}
		}
	}
	
	//---------------------------------------------------------------------------
	protected override void st_live_out() {
		base.st_live_out();
		
		if( m_bFirstFrame ) {
			sound_IntoMenu.Play();
		}
		
		// Runs on every frame of live-out. MULTI_PLAY has no case, because st_live routes that
		// choice to mainMenuMaster instead.
		switch( m_iSelectedMenu ) {
		case (int)MAIN_MENU_BUTTON.PLAY:
			rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__SELECT_DIFFICULTY);
			break;
		case (int)MAIN_MENU_BUTTON.MY_SPACE:
			rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__MY_SPACE__RECORD);
			break;
		case (int)MAIN_MENU_BUTTON.SHOP:
			rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__SHOP__POINT);
			break;
		case (int)MAIN_MENU_BUTTON.OPTION:
			rsqApplication.I.ChangeAppState(this, rsqDefine.LEVEL__OPTION);
			break;
		default:
			break;
		}
	}	
}
