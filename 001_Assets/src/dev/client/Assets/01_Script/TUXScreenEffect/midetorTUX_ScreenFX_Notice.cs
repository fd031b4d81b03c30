/// <summary>
/// Shows queued notices as a banner that slides in horizontally, displays each message of a notice
/// in turn, and slides back out. On its first state call it registers UpdateNotice with
/// midetorApplication.I.TUX and then waits in READY. UpdateNotice and the end of a slide-out both
/// call CheckNextNotice, which takes the oldest notice from midetorNoticeList and starts LIVE_IN
/// only if that notice has at least one message. LIVE shows each message for time_PerText, and
/// CHANGE_TEXT swaps to the next message with a 0.3 s fade of the text. LIVE_OUT then either chains
/// straight into the next notice or hides the banner.
/// </summary>
public class midetorTUX_ScreenFX_Notice : midetorUnity
{
	public midetorMeshController meshBG;
	public midetor3DTextController noticeText;

	public UnityEngine.Color color_UserNotice;
	public UnityEngine.Color color_NormalNotice;
	public UnityEngine.Color color_AlertNotice;

	public UnityEngine.Vector2 screenPos_IN;
	public UnityEngine.Vector2 screenPos_OUT;

	public UnityEngine.Transform[] pos_Slide;

	public float time_PerText = 3f;
	public float time_LiveIn = 0.5f;
	public float time_LiveOut = 0.5f;

	bool m_bAni = false;
	float m_tAni = 0f;
	float m_tAni_Length = 0.5f;

	bool m_bChangeTextComplete = false;
	int m_iMsg = 0;
	int m_nMsg = 0;

	midetorNoticeUnit m_nextNotice;

	UnityEngine.Vector3 m_pos_IN;
	UnityEngine.Vector3 m_pos_OUT;
	UnityEngine.Vector3 m_pos_Cur;

	enum STATE
	{
		ST_HIDE = 0,
		ST_READY,
		ST_LIVE_IN,
		ST_LIVE,
		ST_CHANGE_TEXT,
		ST_LIVE_OUT,
	}

	protected override void Initialize()
	{
		AddState( (int)STATE.ST_HIDE, new STATE_FUNC( st_hide ) );
		AddState( (int)STATE.ST_READY, new STATE_FUNC( st_ready ) );
		AddState( (int)STATE.ST_LIVE_IN, new STATE_FUNC( st_live_in ) );
		AddState( (int)STATE.ST_LIVE, new STATE_FUNC( st_live ) );
		AddState( (int)STATE.ST_CHANGE_TEXT, new STATE_FUNC( st_change_text ) );
		AddState( (int)STATE.ST_LIVE_OUT, new STATE_FUNC( st_live_out ) );

		SetStartState( (int)STATE.ST_HIDE );
	}

	void st_hide()
	{
		if( m_bFirstFrame )
		{
			midetorApplication.I.TUX.SetFunc_NoticeMsg( UpdateNotice );
			meshBG.Hide();
			noticeText.Hide();

			// Raises both render queues so the banner draws late, with the text two steps above
			// the background so it draws on top.
			meshBG.m_mat.renderQueue += 132;
			noticeText.m_mat.renderQueue += 134;
			ChangeObjState( (int)STATE.ST_READY );
		}
	}

	void st_ready()
	{
		if( m_bFirstFrame )
		{
			meshBG.Hide();
			noticeText.Hide();
		}
	}

	void st_live_in()
	{
		if( m_bFirstFrame )
		{
			// screenPos values are fractions of the screen, so x = 0.5 maps to half of
			// SCREEN_WIDTH. Only the resulting x is used; y and z stay at the banner's own.
			m_pos_IN = midetorFunc.ScreenPosToWorldPos( new UnityEngine.Vector2( screenPos_IN.x * midetorDefine.SCREEN_WIDTH , screenPos_IN.y * midetorDefine.SCREEN_HEIGHT ) , m_transform.position.z );
			m_pos_IN.y = m_transform.position.y;// 높이는 유지 한다
			m_pos_IN.z = m_transform.position.z;// Z는 유지 한다
			// The later states read these slide points from pos_Slide, not from the m_pos fields.
			pos_Slide[0].position = m_pos_IN;

			m_pos_OUT = midetorFunc.ScreenPosToWorldPos( new UnityEngine.Vector2( screenPos_OUT.x * midetorDefine.SCREEN_WIDTH , screenPos_OUT.y * midetorDefine.SCREEN_HEIGHT ) , m_transform.position.z );
			m_pos_OUT.y = m_transform.position.y;// 높이는 유지 한다
			m_pos_OUT.z = m_transform.position.z;// Z는 유지 한다
			pos_Slide[1].position = m_pos_OUT;

			// The banner starts at the out point, so the slide-in runs from OUT to IN while both
			// parts fade from 0 to 1.
			m_transform.Translate( pos_Slide[1].position - m_transform.position , UnityEngine.Space.World );
			meshBG.Show();
			meshBG.SetAlpha( 0f );

			noticeText.Show();
			SetMsgText();
			noticeText.SetAlpha( 0f );

			m_tAni = 0f;
			m_tAni_Length = time_LiveIn;
		}
		else
		{
			m_tAni += UnityEngine.Time.deltaTime;
			if( m_tAni < m_tAni_Length )
			{
				m_pos_Cur = midetorFunc.Interpolation_Acc( pos_Slide[1].position , pos_Slide[0].position , m_tAni , m_tAni_Length , -1f );

				float mesh_A = midetorFunc.Interpolation_Acc( 0f , 1f , m_tAni , m_tAni_Length , -1 );

				m_transform.Translate( m_pos_Cur - m_transform.position , UnityEngine.Space.World );
				meshBG.SetAlpha( mesh_A );

				noticeText.SetAlpha( mesh_A );
			}
			else
			{
				m_transform.Translate( pos_Slide[0].position - m_transform.position , UnityEngine.Space.World );
				meshBG.SetAlpha( 1f );

				noticeText.SetAlpha( 1f );

				ChangeObjState( (int)STATE.ST_LIVE );
			}
		}
	}

	void st_live()
	{
		if( m_bFirstFrame )
		{
			m_tAni = 0f;
			m_tAni_Length = time_PerText;
		}
		else
		{
			m_tAni += UnityEngine.Time.deltaTime;
			if( m_tAni > m_tAni_Length )
			{
				// With three messages, indices 0 and 1 lead to CHANGE_TEXT and index 2 leads to
				// LIVE_OUT. Each message gets a fresh time_PerText because LIVE is entered again.
				if( m_iMsg >= m_nMsg - 1 )
				{
					ChangeObjState( (int)STATE.ST_LIVE_OUT );
				}
				else
				{
					ChangeObjState( (int)STATE.ST_CHANGE_TEXT );
				}
			}
		}
	}

	void st_change_text()
	{
		if( m_bFirstFrame )
		{
			m_tAni = 0f;
			m_tAni_Length = 0.3f;
			m_bChangeTextComplete = false;

			// The index advances on entry, so the text set in the second half is the next message.
			++m_iMsg;
		}
		else
		{
			m_tAni += UnityEngine.Time.deltaTime;

			// The first half fades the old text to 0 and the second half fades the new text in;
			// the background keeps full alpha throughout.
			if( m_tAni < m_tAni_Length * 0.5f )
			{
				float mesh_A = midetorFunc.Interpolation( 1f , 0f , m_tAni , m_tAni_Length * 0.5f );

				noticeText.SetAlpha( mesh_A );
			}
			else if( m_tAni < m_tAni_Length )
			{
				if( m_bChangeTextComplete == false )
				{
					SetMsgText();
				}

				float mesh_A = midetorFunc.Interpolation( 0f , 1f , m_tAni - ( m_tAni_Length * 0.5f ) , m_tAni_Length * 0.5f );

				noticeText.SetAlpha( mesh_A );
			}
			else
			{
				if( m_bChangeTextComplete == false )
				{
					SetMsgText();
				}

				noticeText.SetAlpha( 1f );

				ChangeObjState( (int)STATE.ST_LIVE );
			}
		}
	}

	void st_live_out()
	{
		if( m_bFirstFrame )
		{
			m_tAni = 0f;
			m_tAni_Length = time_LiveOut;
		}
		else
		{
			m_tAni += UnityEngine.Time.deltaTime;
			if( m_tAni < m_tAni_Length )
			{
				m_pos_Cur = midetorFunc.Interpolation_Acc( pos_Slide[0].position , pos_Slide[1].position , m_tAni , m_tAni_Length , 1f );

				float mesh_A = midetorFunc.Interpolation( 1f , 0f , m_tAni , m_tAni_Length );

				m_transform.Translate( m_pos_Cur - m_transform.position , UnityEngine.Space.World );
				meshBG.SetAlpha( mesh_A );

				noticeText.SetAlpha( mesh_A );
			}
			else
			{
				m_transform.Translate( pos_Slide[1].position - m_transform.position , UnityEngine.Space.World );
				meshBG.SetAlpha( 0f );

				noticeText.SetAlpha( 0f );

				// When another notice is waiting, CheckNextNotice switches straight back to
				// LIVE_IN and the banner slides in again without being hidden.
				if( CheckNextNotice() == false )
				{
					meshBG.Hide();
					noticeText.Hide();

					ChangeObjState( (int)STATE.ST_READY );
				}
			}
		}
	}

	void UpdateNotice()
	{
		// Notices that arrive while one is on screen are not taken here; they are picked up at the
		// end of LIVE_OUT.
		if( GetObjState() == (int)STATE.ST_READY )
		{
			CheckNextNotice();
		}
	}

	bool CheckNextNotice()
	{
		// Cleared first so that an empty list leaves no earlier notice for SetMsgText to show.
		m_nextNotice = null;

		midetorNoticeUnit _notice = midetorNoticeList.I.GetOldestNotice();
		if( _notice != null )
		{
			m_nextNotice = _notice;

			if( m_nextNotice.m_nMsg > 0 )
			{
				m_iMsg = 0;

				m_nMsg = m_nextNotice.m_nMsg;

				base.enabled = true;

				ChangeObjState( (int)STATE.ST_LIVE_IN );

				return true;
			}
		}

		return false;
	}

	void SetMsgText()
	{
		if( m_nextNotice != null )
		{
			// Indexing relies on m_iMsg staying below the notice's m_nMsg, which st_live keeps by
			// leaving for LIVE_OUT at the last index.
			noticeText.SetText( m_nextNotice.m_pMsg[m_iMsg]);

			// Level 1 or lower uses the user color, level 2 the normal color, and anything above 2
			// the alert color.
			if( m_nextNotice.m_level <= 1 )
			{
				noticeText.SetColor( color_UserNotice );
			}
			else if( m_nextNotice.m_level == 2 )
			{
				noticeText.SetColor( color_NormalNotice );
			}
			else
			{
				noticeText.SetColor( color_AlertNotice );
			}
		}
	}
}
