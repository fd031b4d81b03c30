/*
 * Drives the create-room popup through a state machine registered in Initialize. ST_READY fills in
 * a default title and falls through to ST_HIDE. From there, On() fades the popup into ST_LIVE,
 * where taps on the title or password box hand input to the on-screen keyboard in an edit state
 * that returns to ST_LIVE when done. OK is accepted only for a title longer than three characters;
 * otherwise ST_ERROR shows a native info popup and waits for it to close. OK and Cancel set flags
 * that the owner polls through IsSelected, IsResultOK, GetTitle and GetPassword, and Off() fades
 * the popup back to ST_HIDE.
 */
using UnityEngine;

public class scnOnlineMainMenuUnit_CreateRoom : rsqUnity
{
	/// <summary>
	/// Each value is cast to int and registered with its handler in Initialize; the base class
	/// calls the handler of the current state.
	/// </summary>
	private enum	STATE
	{
		ST_READY,
		ST_HIDE,
		ST_LIVE_IN,
		ST_LIVE,
		ST_EDIT_TITLE,
		ST_EDIT_PASSWORD,
		ST_LIVE_OUT,
		ST_ERROR,
	}
	
	private enum	ERROR_TYPE
	{
		TITLE_TOO_SHORT,
	}
	
	public rsqMainBGManager	bgManager;
	public Color			color_BG;
	
	/// <summary>
	/// Seconds used by both the fade-in of ST_LIVE_IN and the fade-out of ST_LIVE_OUT.
	/// </summary>
	public float			timeEnterGroupInOut = 0.7f;
	
	
	public rsqGUIBaseController	popupBG;
	
	public rsqGUI_Button 	btn_TBox_Title;
	public rsqGUI_Button 	btn_TBox_PW;
	
	public rsqGUIBaseController	str_TBox_Title;
	public rsqGUIBaseController	str_TBox_PW;
	
	public rsqGUI_Button 	buttonOK;
	public rsqGUI_Button 	buttonCancel;
	
	
	/// <summary>
	/// Elapsed seconds of the running fade, reset on the first frame of each fade state.
	/// </summary>
	private float	m_tAni;
	
	private string	m_strTitle;
	private string	m_strPW;
	
	private bool	m_bLock;
	/// <summary>
	/// m_bSelected becomes true once OK (with a valid title) or Cancel is pressed, and m_bResultOK
	/// says which one; both are cleared on every entry to ST_LIVE.
	/// </summary>
	private bool	m_bSelected;
	private bool	m_bResultOK;
	
	
	private ERROR_TYPE	m_errorType;
	
	protected override void Initialize()
	{
		btn_TBox_Title.InitButtonTouchStatus();
		btn_TBox_PW.InitButtonTouchStatus();
		
		buttonOK.InitButtonTouchStatus();
		buttonCancel.InitButtonTouchStatus();
		
		m_strTitle = string.Empty;
		m_strPW = string.Empty;
		
		// The start state is ST_READY, so the default title is prepared before the popup is first
		// shown.
		AddState( (int) STATE.ST_READY, 			new STATE_FUNC(st_ready) );
		AddState( (int) STATE.ST_HIDE, 				new STATE_FUNC(st_hide) );
		AddState( (int) STATE.ST_LIVE_IN, 			new STATE_FUNC(st_live_in) );
		AddState( (int) STATE.ST_LIVE, 				new STATE_FUNC(st_live) );
		AddState( (int) STATE.ST_EDIT_TITLE, 		new STATE_FUNC(st_edit_title) );
		AddState( (int) STATE.ST_EDIT_PASSWORD, 	new STATE_FUNC(st_edit_password) );
		AddState( (int) STATE.ST_LIVE_OUT, 			new STATE_FUNC(st_live_out) );
		AddState( (int) STATE.ST_ERROR, 			new STATE_FUNC(st_error) );
		SetStartState( (int) STATE.ST_READY );
	}
	
	private void st_ready()
	{
		// Runs without a first-frame check and leaves for ST_HIDE at once; the title defaults to
		// the saved nickname plus a fixed suffix and the password to empty.
		m_tAni = 0.0f;
		HideAll();
		
		// 기본모드
		m_strTitle 	= rsqFileSaveData.I.USER_NICK + "'s RhythmSquare";
		m_strPW		= string.Empty;
		
		str_TBox_Title.SetText( m_strTitle );
		str_TBox_PW.SetText( m_strPW );
		
		ChangeObjState( (int) STATE.ST_HIDE );
	}
	
	
	private void st_hide()
	{
		if( m_bFirstFrame )
		{
			HideAll();
		}
	}
	
	private void st_live_in()
	{
		if( m_bFirstFrame )
		{
			ShowAll();
			SetAlpha( 0.0f );
			m_tAni = 0.0f;
		}
		
		// Example: with the default 0.7 s at 60 fps, about 42 frames of interpolated alpha pass
		// before alpha is forced to 1 and ST_LIVE begins.
		m_tAni += Time.deltaTime;
		if( m_tAni < timeEnterGroupInOut )
		{
			SetAlpha( rsqFunc.Interpolation_Acc( 0.0f, 1.0f, m_tAni, timeEnterGroupInOut ) );
		}
		else
		{
			SetAlpha( 1.0f );
			
			// The background colour change is started only once the popup is fully opaque.
			bgManager.SetBGColorDelayed( color_BG, 0.8f ); 
			
			ChangeObjState( (int) STATE.ST_LIVE );
		}
	}
	
	private void st_live()
	{
		// Also runs when returning from editing or from the error popup, so all four buttons are
		// reset to drop any stale release and the selection flags start clear. The branches below
		// handle at most one button per frame, in the order title, password, OK, Cancel.
		if( m_bFirstFrame )
		{
			ShowAll();
			
			btn_TBox_PW.InitButtonTouchStatus();
			btn_TBox_Title.InitButtonTouchStatus();
			buttonOK.InitButtonTouchStatus();
			buttonCancel.InitButtonTouchStatus();
			
			m_bLock = false;
			m_bSelected = false;
			m_bResultOK = false;
			
			rsqKeyboard.I.Close();
		}
		else if( btn_TBox_Title.IsButtonStatusUp() )
		{
			btn_TBox_Title.InitButtonTouchStatus();
			
			ChangeObjState( (int) STATE.ST_EDIT_TITLE );
		}
		else if( btn_TBox_PW.IsButtonStatusUp() )
		{
			btn_TBox_PW.InitButtonTouchStatus();
			
			ChangeObjState( (int) STATE.ST_EDIT_PASSWORD );
		}
		else if( buttonOK.IsButtonStatusUp() )
		{
			buttonOK.InitButtonTouchStatus();
			
			// Counts UTF-16 characters: "abc" is rejected and "abcd" accepted, matching the
			// minimum of four characters stated in the error message.
			if( m_strTitle.Length > 3 )
			{
				m_bSelected = true;
				m_bResultOK = true;
				
				// The popup stays in ST_LIVE; closing it is left to the owner, which reads the
				// flags and calls Off.
				Lock();
			}
			else
			{
				m_errorType = ERROR_TYPE.TITLE_TOO_SHORT;
				ChangeObjState( (int) STATE.ST_ERROR );
			}	
		}
		else if( buttonCancel.IsButtonStatusUp() )
		{
			buttonCancel.InitButtonTouchStatus();

			m_bSelected = true;
			m_bResultOK = false;
			
			Lock();
		}
	}

	private void st_edit_title()
	{
		if( m_bFirstFrame )
		{
			// The keyboard is opened with the current title, so editing continues from the
			// existing text.
			rsqKeyboard.I.Open_BasicSingleLine( m_strTitle, KEYBOARD_TYPE.Default );
		}
		else
		{
			rsqKeyboard.I.Update();
			// The keyboard text is trimmed every frame with a limit of 12, so characters typed
			// past the limit are dropped; the cursor is appended only for display and never
			// stored.
			m_strTitle = rsqFunc.GetSubStringLengthBasedKorean( rsqKeyboard.I.TEXT, 12 );
			
			str_TBox_Title.SetText(  m_strTitle + rsqKeyboard.I.CURSOR );				
			
			if( rsqKeyboard.I.isDone )
			{
				str_TBox_Title.SetText( m_strTitle );
				
				ChangeObjState( (int) STATE.ST_LIVE );
			}
		}
	}
	
	private void st_edit_password()
	{		
		if( m_bFirstFrame )
		{
			rsqKeyboard.I.Open_Password( m_strPW );
		}
		else
		{
			rsqKeyboard.I.Update();
			m_strPW = rsqKeyboard.I.TEXT;
			// The password is capped at 8 characters, so "123456789" is stored as "12345678".
			if( m_strPW.Length > 8 )
			{
				m_strPW = m_strPW.Substring( 0, 8 );
			}
			
			// The box shows one asterisk per stored character and never the password itself.
			string showPW = string.Empty;
			for( int i=0; i<m_strPW.Length; ++i )
			{
				showPW += "*";
			}
		
			str_TBox_PW.SetText( showPW + rsqKeyboard.I.CURSOR );
			
			if( rsqKeyboard.I.isDone )
			{
				str_TBox_PW.SetText( showPW );
				ChangeObjState( (int) STATE.ST_LIVE );
			}
		}
	}
	
	private void st_live_out()
	{
		if( m_bFirstFrame )
		{
			ShowAll();
			SetAlpha( 1.0f );
			m_tAni = 0.0f;
		}
		
		m_tAni += Time.deltaTime;
		if( m_tAni < timeEnterGroupInOut )
		{
			SetAlpha( rsqFunc.Interpolation_Acc( 1.0f, 0.0f, m_tAni, timeEnterGroupInOut ) );
		}
		else
		{
			SetAlpha( 0.0f );
			HideAll();
			
			ChangeObjState( (int) STATE.ST_HIDE );
		}
	}
	
	private void st_error()
	{
		// Only TITLE_TOO_SHORT has text; the later frames wait until the native popup no longer
		// reports PROCESSING, then return to ST_LIVE.
		if( m_bFirstFrame )
		{
			string title = string.Empty;
			string msg = string.Empty;
			switch( m_errorType )
			{
			case ERROR_TYPE.TITLE_TOO_SHORT:
				title 	= "방 제목 설정";
				msg		= "방 제목은 최소 4글자 이상이 되어야 합니다.";
				break;
			}
			
			rsqApplication.I.NATIVE.Create_Popup_Info( title, msg, rsqStringTable.I.GetText( "공통_확인" ) );
		}
		else
		{
			if( rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING )
				ChangeObjState( (int) STATE.ST_LIVE );
		}
	}
	
	public void	On()
	{
		// Calls from any other state are ignored; accepting ST_LIVE_OUT lets a fade-out be
		// reversed into a fade-in.
		if( GetObjState() == (int) STATE.ST_HIDE || GetObjState() == (int) STATE.ST_LIVE_OUT )
		{
			ChangeObjState( (int) STATE.ST_LIVE_IN );
		}
	}
	
	public void Off()
	{
		// ST_ERROR, ST_READY and ST_HIDE are not listed, so Off() does nothing while the error
		// popup is open.
		if( GetObjState() == (int) STATE.ST_LIVE 
		 || GetObjState() == (int) STATE.ST_LIVE_IN
		 || GetObjState() == (int) STATE.ST_EDIT_PASSWORD
		 || GetObjState() == (int) STATE.ST_EDIT_TITLE )
		{
			ChangeObjState( (int) STATE.ST_LIVE_OUT );
		}
	}
	
	
	private void HideAll()
	{
		popupBG.Hide();
		
		btn_TBox_Title.Hide( false );
		btn_TBox_PW.Hide( false );	
		
		str_TBox_Title.Hide();
		str_TBox_PW.Hide();
		
		buttonOK.Hide( true );
		buttonCancel.Hide( true );
	}
	private void ShowAll()
	{
		popupBG.Show();
		
		btn_TBox_Title.Unlock();
		btn_TBox_PW.Unlock();
		 
		str_TBox_Title.Show();
		str_TBox_PW.Show();
		
		buttonOK.Show();
		buttonCancel.Show();
	}
	
	/// <summary>
	/// The background image and both text boxes take the given alpha.
	/// </summary>
	private void SetAlpha( float alpha )
	{
		popupBG.SetImageAlpha( alpha );
		
		str_TBox_Title.SetTextAlpha( alpha );
		str_TBox_PW.SetTextAlpha( alpha );
		
		buttonOK.Hide( false );
		buttonCancel.Hide( false );
	}

	
	public void Lock()
	{
		m_bLock = true;
	}
	
	/// <summary>
	/// Clears the selection but leaves m_bResultOK as it was.
	/// </summary>
	public void Unlock()
	{
		m_bLock = false;
		m_bSelected = false;
	}

	public bool	IsSelected()
	{
		return m_bSelected;
	}

	public bool IsResultOK()
	{
		return m_bResultOK;
	}	
	
	public string GetTitle()
	{
		return m_strTitle;
	}

	public string GetPassword()
	{
		return m_strPW;
	}
}
