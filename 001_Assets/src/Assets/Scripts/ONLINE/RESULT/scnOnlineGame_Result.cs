/*
 * Animates one player's result card through five steps that the owner starts in order with
 * SetStep_1 to SetStep_5. The steps are a staggered slide-in with score and combo counting up, an
 * all-combo bonus phase, a quick fade-out, a fade back in, and an exp bar, level and rank reveal
 * ending in ST_LIVE. Each step times itself with m_tAni and raises m_bEndCurrentState when done,
 * which the owner polls through IsStateEnd before starting the next step. UpdateBeyondState runs
 * the looping level-up colour pulse and the rank mark animations outside the step states, driven
 * by flags that step 5 sets.
 */
using UnityEngine;

public class scnOnlineGameResult_UserUnit : rsqUnity
{
	public enum STATE
	{
		ST_READY,
		ST_STEP1__LIVE_IN,
		ST_STEP2__ALLCOMBO,
		ST_STEP3__HIDE,
		ST_STEP4__SHOW,
		ST_STEP5__EXP_RANK,
		ST_LIVE,
	};
	
	public Color	color_LevelNormal = Color.white;
	public Color	color_LevelUp = Color.yellow;
	public Color	color_LevelUp_Ani2 = Color.yellow;
	public Color	color_ScoreNormal = Color.white;
	public Color	color_ScoreAllcombo = Color.yellow;
	public Color	color_ComboNormal = Color.white;
	public Color	color_ComboAllcombo = Color.yellow;
	
	private string	m_strAllComboBonus = string.Empty;
	
	public rsqGUIBaseController		body_Layout;
	public rsqGUIBaseController		img_BG;
	public rsqGUIBaseController		img_GamerPic;
	/// <summary>
	/// Indexed by m_rank, so m_rank must be 0 to 3; index 0 also gets the looping first-place
	/// pulse.
	/// </summary>
	public rsqGUIBaseController[]	img_rank = new rsqGUIBaseController[4];
	public rsqGUIBaseController		img_ExpBar;
	public rsqGUIBaseController		img_ExpBG;
	public rsqGUIBaseController		text_Nick;
	public rsqGUIBaseController		text_Level;
	public rsqGUIBaseController		text_Score;
	public rsqGUIBaseController		text_Combo;
	
	public rsqGUITagController		tagPos_Start;
	public rsqGUITagController		tagPos_End;
	
	public rsqGUIBaseController		markAllcombo;
	
	/// <summary>
	/// The slide-in lasts 2 s overall, and each card's start is delayed by listIndex times
	/// m_tAni_Step1_Offset_Unit.
	/// </summary>
	private float					m_tAni_Step1_Length = 2.0f;
	private float					m_tAni_Step1_Offset_Unit = 0.2f;
    private float                   m_tAni_Step2_Length = 2.0f;
    private float                   m_tAni_Step3_Length = 0.2f;
    private float                   m_tAni_Step4_Length = 0.4f;
    private float                   m_tAni_Step5_Length = 1.0f;
	private float					m_tAni_LevelUP_Length = 1.7f;
	private float					m_tAni_FirstRank_Length = 1.0f;
	private float					m_tAni_RankInto_Length = 0.8f;
	

	public int						listIndex;
	
	private bool					m_bLive;
    private int                     m_score_Before;
    private int                     m_score_After;
    private int                     m_allcomboBonus;
    private int                     m_combo;
    private bool                    m_bAllcombo;
    private int                     m_rank;
    private int                     m_exp_Before;
    private int                     m_exp_After;
    private float                   m_expRatio_Before;
    private float                   m_expRatio_After;
    private int                     m_level_Before;
    private int                     m_level_After;
    private int                     m_level_UpDelta;

    private float                   m_tAni;
    /// <summary>
    /// m_bEndCurrentState is what IsStateEnd reports. m_bLockEndState is set by every SetStep call
    /// and cleared on the step's first frame, so a step can only report its end while its own
    /// handler is running.
    /// </summary>
    private bool                    m_bEndCurrentState;
    private bool                    m_bLockEndState;

    private float                   m_tAni_Step1_Offset_In;
    private float                   m_tAni_Step1_Offset_Out;

    private bool 					m_bAni_LevelUp;
    private bool					m_bAni_FirstRank;
	private bool					m_bAni_RankInto;
	
	private float					m_tAni_LevelUP;
	private float					m_tAni_FirstRank;
	private float					m_tAni_RankInto;
	private float					m_tAni_RankInto_Offset_In;
	private float					m_tAni_RankInto_Offset_Out;
	
	private Vector2					m_scale_RankMark;
	
	
	
	protected override void Initialize()
	{
		m_bLive				= false;
		m_score_Before		= 0;
		m_score_After		= 0;
		m_allcomboBonus		= 0;
		m_combo				= 0;
		m_bAllcombo			= false;
		m_rank				= 0;
		m_exp_Before		= 0;
		m_exp_After			= 0;
		m_level_Before		= 1;
		m_level_After		= 1;
		
		m_strAllComboBonus = string.Empty;	
		
		// In plus out is always 3 × 0.2 = 0.6 s, so every card animates over the same 1.4 s
		// window. For example, listIndex 0 runs from 0 to 1.4 s and listIndex 3 from 0.6 to 2.0 s.
		m_tAni_Step1_Offset_In = (float) listIndex * m_tAni_Step1_Offset_Unit;
		m_tAni_Step1_Offset_Out = (float) ( 3 - listIndex ) * m_tAni_Step1_Offset_Unit;
		
		
		AddState( 	(int) STATE.ST_READY, 		    new STATE_FUNC(st_ready) 			);
		AddState( 	(int) STATE.ST_STEP1__LIVE_IN, 	new STATE_FUNC(st_step1__live_in) 	);
		AddState( 	(int) STATE.ST_STEP2__ALLCOMBO,	new STATE_FUNC(st_step2__allcombo) 	);
		AddState( 	(int) STATE.ST_STEP3__HIDE, 	new STATE_FUNC(st_step3__hide) 		);
		AddState( 	(int) STATE.ST_STEP4__SHOW, 	new STATE_FUNC(st_step4__show) 		);
		AddState( 	(int) STATE.ST_STEP5__EXP_RANK, new STATE_FUNC(st_step5__exp_rank) 	);
		AddState( 	(int) STATE.ST_LIVE, 			new STATE_FUNC(st_live) 			);

		SetStartState((int)	STATE.ST_READY	);
	}
	
	private void st_ready()
	{
		if( m_bFirstFrame )
		{
			m_bLockEndState = false;
			Hide();
		}
	}
	
	private void st_step1__live_in()
	{
		if( m_bFirstFrame )
		{
			m_tAni = 0.0f;
			m_bEndCurrentState = false;
			m_bLockEndState = false;
			
			// The card starts linked to the start tag and is interpolated toward the end tag
			// below.
			img_BG.SetLinkTag( tagPos_Start );
			
			img_BG.Show();
			img_GamerPic.Show();
			img_ExpBar.Show();
			img_ExpBG.Show();
			text_Nick.Show();
			text_Level.Show();
			text_Score.Show();
			text_Combo.Show();
			
			text_Score.SetText("0" );
			text_Combo.SetText("0" );
		}
		
		if( !m_bEndCurrentState )
		{
			m_tAni += Time.deltaTime;
			
			if( m_tAni < m_tAni_Step1_Length )
			{
				// timeCur is shifted by this card's delay and clamped to the 0 to 1.4 s window, so
				// position, alpha and the counters all stay at their start before the delay and at
				// their end after it.
				float timeCur = m_tAni - m_tAni_Step1_Offset_In;
				float timeMax = m_tAni_Step1_Length - (m_tAni_Step1_Offset_In + m_tAni_Step1_Offset_Out );
				
				if( timeCur < 0.0f )
					timeCur = 0.0f;
				else if( timeCur > timeMax )
					timeCur = timeMax;
				
				img_BG.SetITP( tagPos_Start, tagPos_End, rsqFunc.Interpolation_Acc( 0.0f, 1.0f,  timeCur, timeMax ) ); 
				img_BG.MoveUI_TopDown();	
				
				SetAlpha( timeCur/timeMax );
				
				// The score counts up only to m_score_Before; the all-combo bonus is added in step
				// 2.
				text_Score.SetText( "" + (int) rsqFunc.Interpolation( 0.0f, (float) m_score_Before, timeCur, timeMax ) );
				text_Combo.SetText( "" + (int) rsqFunc.Interpolation( 0.0f, (float) m_combo, timeCur, timeMax ) );
			}
			else
			{
				// After 2 s the interpolation is dropped, the card is pinned to the end tag and
				// the exact values are written every frame until the next step.
				if( !m_bLockEndState )
				{
					m_bEndCurrentState = true;
				}
				
				img_BG.DisableITP();
				img_BG.SetLinkTag( tagPos_End );
				SetAlpha( 1.0f );
				
				text_Score.SetText( "" + m_score_Before );
				text_Combo.SetText( "" + m_combo );
			}
		}
	}

	private void st_step2__allcombo()
	{
		if( m_bFirstFrame )
		{
			m_tAni = 0.0f;
			m_bEndCurrentState = false;
			m_bLockEndState = false;
			
			// Without all-combo the step reports its end on the first frame and changes nothing.
			if( !m_bAllcombo )
			{
				m_bEndCurrentState = true;
			}
			else
			{
				markAllcombo.Show();
				markAllcombo.SetImageAlpha( 0.0f );				
			}
		}
		if( !m_bEndCurrentState )
		{
			m_tAni += Time.deltaTime;
			
			if( m_tAni < m_tAni_Step2_Length )
			{
				// The 2 s are split 20/60/20. The first 0.4 s turn the combo colour and fade in
				// the mark, the next 1.2 s count the score from its before to its after value
				// while its colour shifts, and the last 0.4 s hold the final values.
				float curTime = 0.0f;
				float maxTime = 1.0f;
				
				// c1 : 올콤보 색상후 숫자 증가
				if( m_tAni < m_tAni_Step2_Length*0.2f )
				{
					curTime = m_tAni;
					maxTime = m_tAni_Step2_Length*0.2f;
					
					text_Combo.SetTextColor( rsqFunc.Interpolation( color_ComboNormal, color_ComboAllcombo, curTime, maxTime ) );
					markAllcombo.SetImageAlpha( curTime/maxTime );
				}
				else if( m_tAni < m_tAni_Step2_Length*0.8f )
				{
					curTime = m_tAni - m_tAni_Step2_Length*0.2f;
					maxTime = m_tAni_Step2_Length*0.6f;
					
					text_Combo.SetTextColor( color_ComboAllcombo );
					
					text_Score.SetText( ""+(int) rsqFunc.Interpolation( (float)m_score_Before, (float)m_score_After, curTime, maxTime ) );
					text_Score.SetTextColor( rsqFunc.Interpolation( color_ScoreNormal, color_ScoreAllcombo, curTime, maxTime ) );
					
					markAllcombo.SetImageAlpha( 1.0f );
				}
				else
				{
					curTime = m_tAni - m_tAni_Step2_Length*0.8f;
					maxTime = m_tAni_Step2_Length*0.2f;
					
					text_Score.SetText( ""+m_score_After );
					text_Score.SetTextColor( color_ScoreAllcombo );				
					
					markAllcombo.SetImageAlpha( 1.0f );
				}
			}
			else
			{
				if( !m_bLockEndState )
				{
					m_bEndCurrentState = true;
				}
				
				text_Combo.SetText( ""+m_combo );
				text_Combo.SetTextColor( color_ComboAllcombo );			

				text_Score.SetText( ""+m_score_After );
				text_Score.SetTextColor( color_ScoreAllcombo );
				markAllcombo.SetImageAlpha( 1.0f );
			}
		}
		
	}

	private void st_step3__hide()
	{
		if( m_bFirstFrame )
		{
			m_tAni = 0.0f;
			m_bEndCurrentState = false;
			m_bLockEndState = false;
			
			SetAlpha(1.0f);
		}
		
		if( !m_bEndCurrentState )
		{
			m_tAni += Time.deltaTime;
			
			if( m_tAni < m_tAni_Step3_Length )
			{
				// Alpha falls linearly from 1 to 0 over 0.2 s, and the card is hidden once that
				// time has passed.
				SetAlpha( 1.0f - m_tAni/m_tAni_Step3_Length );
			}
			else
			{
				if( !m_bLockEndState )
				{
					m_bEndCurrentState = true;
				}
				
				Hide();
			}
		}	
	}
	
	private void st_step4__show()
	{
		if( m_bFirstFrame )
		{
			m_tAni = 0.0f;
			m_bEndCurrentState = false;
			m_bLockEndState = false;
			
            img_BG.Show();
            img_GamerPic.Show();

            img_ExpBar.Show();
            img_ExpBG.Show();
            text_Level.Show();
            
            text_Score.Show();
			text_Combo.Show();
			
			// The shown parts start transparent and reach full alpha after 0.4 s.
			SetAlpha(0.0f);
		}
		
		
		if( !m_bEndCurrentState )
		{
			m_tAni += Time.deltaTime;
			
			if( m_tAni < m_tAni_Step4_Length )
			{
				SetAlpha( m_tAni/m_tAni_Step4_Length );
			}
			else
			{
				if( !m_bLockEndState )
				{
					m_bEndCurrentState = true;
				}
				
                SetAlpha(1.0f);
			}
		}
	}

	private void st_step5__exp_rank()
	{
		if( m_bFirstFrame )
		{
			m_tAni = 0.0f;
			m_bEndCurrentState = false;
			m_bLockEndState = false;
			// Starts the rank mark animation in UpdateBeyondState; the chosen mark begins
			// invisible at m_scale_RankMark.
			m_bAni_RankInto = true;
			
			img_rank[m_rank].Show();
			img_rank[m_rank].SetImageAlpha( 0.0f );
			img_rank[m_rank].SetScale( m_scale_RankMark );
		}
		
		if( !m_bEndCurrentState )
		{
			m_tAni += Time.deltaTime;
			
			if( m_tAni < m_tAni_Step5_Length )
			{
                // With no level change the bar scale moves directly from the before ratio to the
                // after ratio.
                if (m_level_UpDelta == 0)
                {
                    img_ExpBar.SetScale( new Vector2( rsqFunc.Interpolation_Acc( m_expRatio_Before, m_expRatio_After, m_tAni, m_tAni_Step5_Length ), 1.0f ) );
				}
				else
				{
					// The bar is interpolated over levels, and the whole part gives the levels
					// gained so far. Example: before 0.6, one level up and after 0.3 give a target
					// of 1.3; at 1.05 the bar shows 0.05, the level text shows before plus one,
					// and the level pulse starts.
					float scale = (float) m_level_UpDelta + m_expRatio_After;
					float scale2 = rsqFunc.Interpolation_Acc( m_expRatio_Before, scale, m_tAni, m_tAni_Step5_Length );
					
					int levelDelta = (int) scale2;
					scale2 -= levelDelta;
					
					img_ExpBar.SetScale( new Vector2( scale2, 1.0f ) );
					
					if( levelDelta > 0 )
					{
						m_bAni_LevelUp = true;
						text_Level.SetText( ""+(m_level_Before + levelDelta) );
					}
                    
				}
			}
			else
			{
                if (!m_bLockEndState)
                {
                    m_bEndCurrentState = true;
                }


				// The exact final values are written and the state moves to ST_LIVE even while the
				// end is locked.
				img_ExpBar.SetScale( new Vector2( m_expRatio_After, 1.0f ) );
				text_Level.SetText( ""+m_level_After );

				ChangeObjState((int) STATE.ST_LIVE );
			}
		}
	}
	
	
	private void st_live()
	{
		
	}
	
	
	
	/// <summary>
	/// Runs every frame whatever the state, so the pulses keep looping after ST_LIVE.
	/// </summary>
	protected override void UpdateBeyondState()
	{
		base.UpdateBeyondState();
		
		if( m_bAni_LevelUp )
		{
			m_tAni_LevelUP += Time.deltaTime;
			
			if( m_tAni_LevelUP > m_tAni_LevelUP_Length )
				m_tAni_LevelUP -= m_tAni_LevelUP_Length;
			
			// The time wraps every 1.7 s, so ff2 runs from 1 to -1 and back to 1 in each cycle,
			// and it is used as the colour interpolation parameter.
			float ff2 = Mathf.Cos( m_tAni_LevelUP * Mathf.PI * 2.0f / m_tAni_LevelUP_Length );
			
			text_Level.SetTextColor( rsqFunc.Interpolation( color_LevelUp, color_LevelUp_Ani2, ff2, 1.0f ) );
		}
		
		if( m_bAni_RankInto )
		{
			m_tAni_RankInto += Time.deltaTime;
			
			if( m_tAni_RankInto < m_tAni_RankInto_Length )
			{
				// Same clamped window as step 1: the mark scales from m_scale_RankMark to one and
				// fades in over 0.8 s minus the two offsets.
				float timeCur = m_tAni_RankInto - m_tAni_RankInto_Offset_In;
				float timeMax = m_tAni_RankInto_Length - (m_tAni_RankInto_Offset_In + m_tAni_RankInto_Offset_Out );
				
				if( timeCur < 0.0f )
					timeCur = 0.0f;
				else if( timeCur > timeMax )
					timeCur = timeMax;
				
				img_rank[m_rank].SetScale( (Vector2) rsqFunc.Interpolation_Acc( (Vector3) m_scale_RankMark, (Vector3) Vector2.one, timeCur, timeMax ) );
				img_rank[m_rank].SetImageAlpha( timeCur/timeMax );
			}
			else
			{
				img_rank[m_rank].SetOriginalScale();
				img_rank[m_rank].SetImageAlpha( 1.0f );
				
				m_bAni_RankInto = false;
				
				// Only first place goes on to the looping pulse.
				if( m_rank == 0 )
					m_bAni_FirstRank = true;
			}
		}
        
		if( m_bAni_FirstRank )
		{
			m_tAni_FirstRank += Time.deltaTime;
			
			if( m_tAni_FirstRank > m_tAni_FirstRank_Length )
				m_tAni_FirstRank -= m_tAni_FirstRank_Length;
			
			float ff = Mathf.Cos( m_tAni_FirstRank * Mathf.PI * 2.0f / m_tAni_FirstRank_Length );
			float ff2 = Mathf.Cos( m_tAni_FirstRank * Mathf.PI * 2.0f / m_tAni_FirstRank_Length );
			
			// Example over the 1 s cycle: alpha runs from 1.0 to 0.4 at half a cycle and back,
			// while scale runs from 1.0 to 1.2 and back.
			ff = ff*0.3f + 0.7f;
			ff2 = -ff2* 0.1f + 1.1f;
			
			img_rank[0].SetImageAlpha( ff );
			img_rank[0].SetScale( new Vector2( ff2, ff2 ) );
		}
	}
	
	public void Hide()
	{
		img_BG.Hide();
		img_GamerPic.Hide();
		for( int i=0; i<img_rank.Length; i++ )
		{
			img_rank[i].Hide();
		}
		img_ExpBar.Hide();
		img_ExpBG.Hide();
		text_Nick.Hide();
		text_Level.Hide();
		text_Score.Hide();
		text_Combo.Hide();
		
		markAllcombo.Hide();
	}
	
	/// <summary>
	/// text_Nick and markAllcombo are not touched and keep their own alpha.
	/// </summary>
	private void SetAlpha( float alpha )
	{
		img_BG.SetImageAlpha( alpha );
		img_GamerPic.SetImageAlpha( alpha );
		for( int i=0; i<img_rank.Length; i++ )
		{
			img_rank[i].SetImageAlpha( alpha );
		}
		img_ExpBar.SetImageAlpha( alpha );
		img_ExpBG.SetImageAlpha( alpha );
		text_Level.SetTextAlpha( alpha );
		text_Score.SetTextAlpha( alpha );
		text_Combo.SetTextAlpha( alpha );
	}
	
	/// <summary>
	/// All five SetStep methods follow this pattern: clearing the end flag and locking it keeps
	/// IsStateEnd false from the call until the new step finishes.
	/// </summary>
	public void SetStep_1_LiveIn()
	{
		m_bEndCurrentState = false;
		m_bLockEndState = true;
		
		ChangeObjState( (int) STATE.ST_STEP1__LIVE_IN );
	}
	
	public void SetStep_2_AllComboCheck()
	{
		m_bEndCurrentState = false;
		m_bLockEndState = true;
		
		ChangeObjState( (int) STATE.ST_STEP2__ALLCOMBO );
	}
	
	public void SetStep_3_Hide()
	{
		m_bEndCurrentState = false;
		m_bLockEndState = true;
		
		ChangeObjState( (int) STATE.ST_STEP3__HIDE );		
	}
	
	public void SetStep_4_Show()
	{
		m_bEndCurrentState = false;
		m_bLockEndState = true;
		
		ChangeObjState( (int) STATE.ST_STEP4__SHOW );		
	}	
	
	public void SetStep_5_Exp_Rank()
	{
		m_bEndCurrentState = false;
		m_bLockEndState = true;
		
		ChangeObjState( (int) STATE.ST_STEP5__EXP_RANK );		
	}

	public bool IsLive()
	{
		return m_bLive;
	}
	
	public bool IsStateEnd()
	{
		return m_bEndCurrentState;
	}
	
    	
}
