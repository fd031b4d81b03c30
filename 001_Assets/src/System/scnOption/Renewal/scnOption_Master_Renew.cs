/*
 * Runs the renewed options screen. Initialize shows the saved shake sensitivity and language, then
 * registers three states starting at ST_LIVE_IN, which sets up the buttons, the point count and
 * the scroll bars, then moves on. st_live polls every control each frame. BGM and FX drags map the
 * touch x between two marker objects to a volume from 0 to 100 and move the scroll bars, while
 * toggles flip the vibrate flag and the language in midetorFileSystem. m_curBtn, compared against
 * m_prevBtn, decides when the tip text changes. Back, Escape or the shop button set m_nextScene,
 * and st_live_out saves and loads that scene.
 */
using UnityEngine;

public class scnOption_Master_Renew : midetorUnity
{
	private enum STATE
	{
		ST_LIVE_IN,
		ST_LIVE,
		ST_LIVE_OUT
	};
	
	private enum CURSOR_BTN
	{
		NONE,
		BGM_VOLUME,
		FX_VOLUME,
		VIBRATE,
		EFFECT,
		BOOST_SENSE_DEC,
		BOOST_SENSE_INC,
		LANGUAGE,
		GAME_CLICK_SOUND,
	};
	
	private enum NEXT_STATE
	{
		MAIN_MENU,
		SHOP,
	};

	public midetorGUI_Button buttonBack = null;
	public midetorGUI_Button buttonShop = null;
	public midetorGUIBaseController textMyPoint = null;
	
	public midetorGUI_Button draggedButton_BGM = null;
	public midetorGUI_Button draggedButton_FX = null;
	public midetorGUI_Button toggleButton_Vibrate = null;
	public midetorGUI_Button toggleButton_Effect = null;
	
	public midetorGUIBaseController scrollBar_BGM = null;
	public midetorGUIBaseController scrollBar_FX = null;
	
	public midetorGUIBaseController pos_ScrollBar_BGM_Start = null;
	public midetorGUIBaseController pos_ScrollBar_BGM_End = null;
	
	public midetorGUIBaseController pos_ScrollBar_FX_Start = null;
	public midetorGUIBaseController pos_ScrollBar_FX_End = null;
	
	public midetorGUITagController scrollTag_BGM_Start = null;
	public midetorGUITagController scrollTag_BGM_End = null;
	
	public midetorGUITagController scrollTag_FX_Start = null;
	public midetorGUITagController scrollTag_FX_End = null;
	
	public midetorGUI_Button boostSenseBtn_Dec = null;
	public midetorGUI_Button boostSenseBtn_Inc = null;
	public midetorGUIBaseController textBoostSense = null;
	
	public midetorGUI_Button languageBtn_Dec = null;
	public midetorGUI_Button languageBtn_Inc = null;
	public midetorGUIBaseController textLanguage = null;
	
	public midetorGUIBaseController bg_korean = null;
	public midetorGUIBaseController bg_english = null;
	
	public midetorGUIBaseController textTip = null;
	
	public midetorSoundController fx = null;
	
	public midetorGUI_Button buttonTouchSound = null;
	
	/// <summary>
	/// m_curBtn is the control active now and m_prevBtn the one whose tip is showing. A tip is
	/// rewritten only when the two differ, and NONE brings back the default tip.
	/// </summary>
	private CURSOR_BTN m_curBtn = CURSOR_BTN.NONE;
	private CURSOR_BTN m_prevBtn = CURSOR_BTN.NONE;
	
	private NEXT_STATE m_nextScene = NEXT_STATE.MAIN_MENU;
	private int m_iBGM_Prev	= -2;
	private int	m_iFX_Prev = -2;
	
	protected override void Initialize()
	{
		// The saved sensitivity is truncated to int and mapped to one of seven labels, from -3 to
		// 3; any other value leaves textBoostSense unchanged.
		switch( ( int )midetorFileSystem.I.GetBoostSenseValue() )
		{
		case -3:
			textBoostSense.SetText( midetorStringTable.I.GetText( "옵션_항목_흔들기_매우강하게" ) );
			break;
		case -2:
			textBoostSense.SetText( midetorStringTable.I.GetText( "옵션_항목_흔들기_강하게" ) );
			break;
		case -1:
			textBoostSense.SetText( midetorStringTable.I.GetText( "옵션_항목_흔들기_조금강하게" ) );
			break;
		case 0:
			textBoostSense.SetText( midetorStringTable.I.GetText( "옵션_항목_흔들기_기본" ) );
			break;
		case 1:
			textBoostSense.SetText( midetorStringTable.I.GetText( "옵션_항목_흔들기_조금약하게" ) );
			break;
		case 2:
			textBoostSense.SetText( midetorStringTable.I.GetText( "옵션_항목_흔들기_약하게" ) );
			break;
		case 3:
			textBoostSense.SetText( midetorStringTable.I.GetText( "옵션_항목_흔들기_매우약하게" ) );
			break;
		}
		
		// Any localization other than KOREA shows English. The language toggle in st_live repeats
		// the same pairing of label and background.
		switch( midetorFileSystem.I.GetLocalization() )
		{
		case LOCALIZATION_TYPE.KOREA:
			{
				textLanguage.SetText( "한국어" );
				bg_korean.Show();
				bg_english.Hide();
			}
			break;

		case LOCALIZATION_TYPE.US:
		default:
			{
				textLanguage.SetText( "English" );
				bg_korean.Hide();
				bg_english.Show();
			}
			break;
		}
		
		SetModalOption( true );
		AddState( (int)STATE.ST_LIVE_IN, new STATE_FUNC( this.st_live_in ) );
		AddState( (int)STATE.ST_LIVE, new STATE_FUNC( this.st_live ) );
		AddState( (int)STATE.ST_LIVE_OUT, new STATE_FUNC( this.st_live_out ) );
		
		SetStartState( (int)STATE.ST_LIVE_IN );
	}
	
	/* =============================================================
	| state.
	 ==============================================================*/
	private void st_live_in()
	{
		if ( m_bFirstFrame )
		{
			buttonBack.Off( true );
			buttonShop.Off( true );
			
			textMyPoint.SetText( "" + midetorFileSaveData.I.USER_NOTE );
			
			draggedButton_BGM.Hide( false );
			draggedButton_FX.Hide( false );
			
			InitOptionPage();	
			
			textTip.SetText( midetorStringTable.I.GetText( "옵션_하단설명_기본" ) );
		}

		// ChangeObjState is called on the first pass, so this state does its setup and hands over
		// at once.
		ChangeObjState( (int)STATE.ST_LIVE );
	}
	
	private void st_live()
	{
		// BGM 드래그 버튼 처리.
		if ( draggedButton_BGM.GetButtonTouchStatus() == BUTTON_TOUCH_STATUS.TOUCH )
		{
			Vector2 v = draggedButton_BGM.GetTouchPos();
			
			float startPos = pos_ScrollBar_BGM_Start.transform.position.x * midetorDefine.SCREEN_WIDTH;
			float endPos = pos_ScrollBar_BGM_End.transform.position.x * midetorDefine.SCREEN_WIDTH;
			
			if ( v.x <= startPos )
			{
				midetorFileSystem.I.SetBGMVolume( 0 );
			}
			else if ( v.x >= endPos )
			{
				midetorFileSystem.I.SetBGMVolume( 100 );
			}
			else
			{
				// Between the markers, the offset and the span go to Interpolation. Example: start
				// 100, end 500 and a touch at 300 pass 200 of 400.
				float distance = endPos - startPos;
				float touchedDistance = v.x - startPos;
				
				midetorFileSystem.I.SetBGMVolume( midetorFunc.Interpolation( 0, 100, touchedDistance, distance ) );
			}
			
			// Only BGM refreshes the sound manager during the drag; the FX branch just stores its
			// value.
			midetorSoundManager.I.RefreshVolume();
			AdaptBGMScrollUnit();
			
			m_curBtn = CURSOR_BTN.BGM_VOLUME;
			
			// The tip is set once, when the cursor enters BGM, not on every frame of the drag.
			if ( m_curBtn != m_prevBtn )
			{
				textTip.SetText( midetorStringTable.I.GetText( "옵션_하단설명_배경음" ) );
				m_prevBtn = m_curBtn;
			}
		}
		else
		{
			if ( m_curBtn == CURSOR_BTN.BGM_VOLUME )
			{
				m_curBtn = CURSOR_BTN.NONE;
			}
		}
		
		// FX 드래그 버튼 처리.
		if ( draggedButton_FX.GetButtonTouchStatus() == BUTTON_TOUCH_STATUS.TOUCH )
		{
			Vector2 v = draggedButton_FX.GetTouchPos();
			
			float startPos = pos_ScrollBar_FX_Start.transform.position.x * midetorDefine.SCREEN_WIDTH;
			float endPos = pos_ScrollBar_FX_End.transform.position.x * midetorDefine.SCREEN_WIDTH;
			
			if ( v.x <= startPos )
			{
				midetorFileSystem.I.SetFXVolume( 0 );
			}
			else if ( v.x >= endPos )
			{
				midetorFileSystem.I.SetFXVolume( 100 );
			}
			else
			{
				
				float distance = endPos - startPos;
				float touchedDistance = v.x - startPos;
				
				midetorFileSystem.I.SetFXVolume( midetorFunc.Interpolation( 0, 100, touchedDistance, distance ) );
			}
			
			AdaptFXScrollUnit();
			
			m_curBtn = CURSOR_BTN.FX_VOLUME;
			
			if ( m_curBtn != m_prevBtn )
			{
				textTip.SetText( midetorStringTable.I.GetText( "옵션_하단설명_효과음" ) );
				m_prevBtn = m_curBtn;
			}
		}
		else
		{
			if ( m_curBtn == CURSOR_BTN.FX_VOLUME )
			{
				m_curBtn = CURSOR_BTN.NONE;
			}
		}
		
		// 터치 아웃되면 초기화.
		if ( midetorInput.I.GetTouchCount() == 0 )
		{
			#region 터치아웃에 대한 처리를 한번에 하기 위해서 굉장히 romantic한 코드.
			draggedButton_BGM.InitButtonTouchStatus();
			draggedButton_FX.InitButtonTouchStatus();
			
			if ( m_curBtn == CURSOR_BTN.BGM_VOLUME ||  m_curBtn == CURSOR_BTN.FX_VOLUME )
			{
				m_curBtn = CURSOR_BTN.NONE;
			}
			#endregion
		}
		
		if ( draggedButton_BGM.IsButtonStatusUp() )
		{
			draggedButton_BGM.InitButtonTouchStatus();
			m_curBtn = CURSOR_BTN.NONE;
		}
		
		// fx plays once each time the FX slider is released; releasing BGM plays nothing.
		if ( draggedButton_FX.IsButtonStatusUp() )
		{
			draggedButton_FX.InitButtonTouchStatus();
			fx.Play();
			m_curBtn = CURSOR_BTN.NONE;
		}
		
		// 진동 토글버튼 체크.
		if ( toggleButton_Vibrate.IsButtonStatusUp() )
		{
			toggleButton_Vibrate.InitButtonTouchStatus();
				
			// The toggle reads the stored flag, not the button, and then inverts it: the button is
			// shown when vibrate is on and hidden when it is off.
			if ( midetorFileSystem.I.IsVibrate_WithoutOpt() == true )
			{
				toggleButton_Vibrate.Hide( false );	
				midetorFileSystem.I.SetVibrate( false );
			}
			else
			{
				toggleButton_Vibrate.Show();
				midetorFileSystem.I.SetVibrate( true );
			}
			
			m_curBtn = CURSOR_BTN.VIBRATE;
			
			if ( m_curBtn != m_prevBtn )
			{
				textTip.SetText( midetorStringTable.I.GetText( "옵션_하단설명_진동" ) );
				m_prevBtn = m_curBtn;
			}
		}
			
		// 이펙트 토글버튼 체크.
		if ( toggleButton_Effect.IsButtonStatusUp() )
		{
			// The effect toggle only clears its status and updates the tip.
			toggleButton_Effect.InitButtonTouchStatus();

			m_curBtn = CURSOR_BTN.EFFECT;
			
			if ( m_curBtn != m_prevBtn )
			{
				textTip.SetText( midetorStringTable.I.GetText( "옵션_하단설명_이펙트" ) );
				m_prevBtn = m_curBtn;
			}
		}
		
		// 구간흔들기 감도 체크.
		if ( boostSenseBtn_Dec.IsButtonStatusUp() )
		{
			boostSenseBtn_Dec.InitButtonTouchStatus();
			
			m_curBtn = CURSOR_BTN.BOOST_SENSE_DEC;
			
			m_prevBtn = m_curBtn;
		}
		if ( boostSenseBtn_Inc.IsButtonStatusUp() )
		{
			boostSenseBtn_Inc.InitButtonTouchStatus();
			
			m_curBtn = CURSOR_BTN.BOOST_SENSE_INC;
		}
		
		// 언어설정 체크
		if ( languageBtn_Dec.IsButtonStatusUp() || languageBtn_Inc.IsButtonStatusUp())
		{
			languageBtn_Dec.InitButtonTouchStatus();
			languageBtn_Inc.InitButtonTouchStatus();

			m_curBtn = CURSOR_BTN.LANGUAGE;
			
			if ( midetorFileSystem.I.GetLocalization() == LOCALIZATION_TYPE.KOREA )
			{
				midetorFileSystem.I.SetLocalization( LOCALIZATION_TYPE.US );
				textLanguage.SetText( "English" );
				bg_korean.Hide();
				bg_english.Show();
			}
			else
			{
				midetorFileSystem.I.SetLocalization( LOCALIZATION_TYPE.KOREA );
				textLanguage.SetText( "한국어" );
				bg_korean.Show();
				bg_english.Hide();
			}
			
			textTip.SetText( midetorStringTable.I.GetText( "옵션_하단설명_언어" ) );
			m_prevBtn = m_curBtn;
		}
		
		// 게임 클릭음 체크.
		if ( buttonTouchSound.IsButtonStatusUp() )
		{
			buttonTouchSound.InitButtonTouchStatus();
			m_curBtn = CURSOR_BTN.GAME_CLICK_SOUND;
			
			if ( m_curBtn != m_prevBtn )
			{
				textTip.SetText( midetorStringTable.I.GetText( "옵션_하단설명_클릭음" ) );
				m_prevBtn = m_curBtn;
			}
		}

		// Runs after every control has been checked, so a NONE cursor brings back the default tip
		// once, for example after a slider is released.
		if ( m_curBtn == CURSOR_BTN.NONE )
		{
			if ( m_curBtn != m_prevBtn )
			{
				textTip.SetText( midetorStringTable.I.GetText( "옵션_하단설명_기본" ) );
				m_prevBtn = m_curBtn;
			}
		}
		
		// Back or Escape wins over shop when both happen in the same frame.
		if ( buttonBack.IsButtonStatusUp() == true || Input.GetKeyDown( KeyCode.Escape ) == true )
		{
			m_nextScene = NEXT_STATE.MAIN_MENU;
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
		else if ( buttonShop.IsButtonStatusUp() == true )
		{
			m_nextScene = NEXT_STATE.SHOP;
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
	}

	private void st_live_out()
	{
		// Save runs before the scene change, so the changes made here, the language included, are
		// written out first.
		midetorFileSystem.I.Save();
		
		if ( m_nextScene == NEXT_STATE.MAIN_MENU )
		{
			midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__MAIN_MENU );
		}
		else if ( m_nextScene == NEXT_STATE.SHOP )
		{
			midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__SHOP__POINT );
		}
	}

	/* =============================================================
	| etc.
	 ==============================================================*/
	
	private void InitOptionPage()
	{
		// Sets both scroll bars and both toggles from the stored values; a visible toggle means on
		// and a hidden one means off.
		AdaptBGMScrollUnit();
		AdaptFXScrollUnit();
		
		if ( midetorFileSystem.I.IsVibrate_WithoutOpt() == true )
		{
			toggleButton_Vibrate.Show();
			toggleButton_Vibrate.On( false );
		}
		else
		{
			toggleButton_Vibrate.Hide( false );
			toggleButton_Vibrate.Off( true );
		}
		
		if ( midetorFileSystem.I.IsEffect_WithoutOpt() == true )
		{
			toggleButton_Effect.Show();
			toggleButton_Effect.On( false );
		}
		else
		{
			toggleButton_Effect.Hide( false );
			toggleButton_Effect.Off( true );
		}
		
		// 게임 클릭음 버튼은 초기화만.
		buttonTouchSound.InitButtonTouchStatus();
	}
	
	private void AdaptBGMScrollUnit()
	{
		// Dividing by 100.0f keeps the fraction, so 75 becomes 0.75. SetITP uses it between the
		// two tags, and MoveUI_TopDown then places the bar.
		scrollBar_BGM.SetITP( scrollTag_BGM_Start, scrollTag_BGM_End, midetorFileSystem.I.GetBGMVolume_Percent() / 100.0f );
		scrollBar_BGM.MoveUI_TopDown();
	}
	
	private void AdaptFXScrollUnit()
	{
		scrollBar_FX.SetITP( scrollTag_FX_Start, scrollTag_FX_End, midetorFileSystem.I.GetFXVolume_Percent() / 100.0f );
		scrollBar_FX.MoveUI_TopDown();
	}
}
