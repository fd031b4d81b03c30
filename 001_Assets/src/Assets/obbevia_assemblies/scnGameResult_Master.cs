/*
 * Runs the result screen shown after a song as a frame-by-frame state machine that Initialize
 * registers and starts at ST_LIVE_IN. The entry state reads the hit counts, score and best combo
 * from midetorGameData. It then works out a rank and an experience amount, writes the play record
 * to the music, skin and save-data stores, and fills the count-up step tables. The next states
 * slide the panels in, reveal the hit counts one per tick, count the score and combo up, and show
 * the rank; when a stored best is beaten, they also count that best up to the new value. Those
 * states start the Clear/Fail and new-record mark slides by setting flags, and UpdateBeyondState
 * carries the slides out. ST_LIVE waits for the save or exit button, and ST_LIVE_OUT switches to
 * the song-selection or main-menu level.
 */
using UnityEngine;

public class scnGameResult_Master :midetorUnity {

	public GUIText			resultText						;
	
	public midetorSceneSystem	sceneSystem						;
	
	public midetorNetworkManager netManager;
	public midetorUIButtonController saveButton;
	public midetorUIButtonController exitButton;
	
	public midetorAnimationController	rankMesh__SSS;
	public midetorAnimationController	rankMesh__SS;
	public midetorAnimationController	rankMesh__S;
	public midetorAnimationController	rankMesh__A;
	public midetorAnimationController	rankMesh__B;
	public midetorAnimationController	rankMesh__C;
	public midetorAnimationController	rankMesh__F;
	
	public midetorParticleGroupController	rankParticle__SSS;
	public midetorParticleGroupController	rankParticle__SS;
	public midetorParticleGroupController	rankParticle__S;
	public midetorParticleGroupController	rankParticle__A;
	public midetorParticleGroupController	rankParticle__B;
	public midetorParticleGroupController	rankParticle__C;
	public midetorParticleGroupController	rankParticle__F;
	
	public midetor3DTextController	resultText_MaxScore				; // 기존 최고 점수.
	public midetor3DTextController	resultText_MaxCombo				; // 기존 최고 콤보수.
	
	public midetor3DTextController	resultText_Score				; // 현재 게임의 점수.
	public midetor3DTextController	resultText_Combo				; // 현재 게임의 가장 높았던 콤보수.
	
	public midetor3DTextController	resultText_Hit_Excellent		; // 히트 결과에 따른 출력 Excellent
	public midetor3DTextController	resultText_Hit_Great			; // 히트 결과에 따른 출력 Great
	public midetor3DTextController	resultText_Hit_Fast				; // 히트 결과에 따른 출력 Fast
	public midetor3DTextController	resultText_Hit_Slow				; // 히트 결과에 따른 출력 Slow
	public midetor3DTextController	resultText_Hit_Miss				; // 히트 결과에 따른 출력 Miss

	public midetorGroupController	plane_LT						;
	public midetorGroupController	plane_RT						;
	public midetorGroupController	plane_LB						;
	public midetorGroupController	plane_RB						;
	public midetorGroupController	plane_Center_Large				;
	public midetorGroupController	plane_Center_Small				;
	
	public float				planeAnimationTimeLength			= 0.5f;
	public float				planeAnimationAcceleration			= -1.0f;
	
	public midetorTagController		planePos_LT_Start				;
	public midetorTagController		planePos_LT_End					;
	public midetorTagController		planePos_RT_Start				;
	public midetorTagController		planePos_RT_End					;
	public midetorTagController		planePos_LB_Start				;
	public midetorTagController		planePos_LB_End					;
	public midetorTagController		planePos_RB_Start				;
	public midetorTagController		planePos_RB_End					;
	public midetorTagController		planePos_Center_Large_Start		;
	public midetorTagController		planePos_Center_Large_End		;
	public midetorTagController		planePos_Center_Small_Start		;
	public midetorTagController		planePos_Center_Small_End		;
	
	public midetorParticleController	effectParticle_HighScore	;
	public midetorParticleController	effectParticle_HighCombo	;
	
	/// <summary>
	/// Tick index shared by the three count-up states; each one resets it on its first frame, so it
	/// carries nothing from one state to the next.
	/// </summary>
	int							m_iResultAni					; // Score 및 Combo의 수치를 서서히 올리기 위해서 사용한 각종 변인.
	/// <summary>
	/// Intermediate values for the count-ups: entry i holds (i+1)/21 of the range, and a 21st tick
	/// shows the exact final value instead of an entry.
	/// </summary>
	int[]						m_iScoreStep					= new int[20];
	int[]						m_iComboStep					= new int[20];
	/// <summary>
	/// Time since the last tick. It is reset to zero rather than reduced by the step length, so at
	/// most one tick happens per frame and leftover time is dropped.
	/// </summary>
	float						m_ctResultAniStep;
	float						m_tResultAniStepLength;
	public midetorMeshController	markClear						; // CLEAR 마크 구현을 위한 인스턴스
	public midetorTagController		clearMarkPos_Start				;
	public midetorTagController		clearMarkPos_End				;
	public midetorMeshController	markFail						; // FAIL 마크 구현을 위한 인스턴스
	public midetorTagController		failMarkPos_Start				;
	public midetorTagController		failMarkPos_End					;
	public midetorMeshController	markNewScore					;
	public midetorTagController		newScoreMarkPos_Start			;
	public midetorTagController		newScoreMarkPos_End				;
	public midetorMeshController	markNewCombo					;
	public midetorTagController		newComboMarkPos_Start			;
	public midetorTagController		newComboMarkPos_End				;
	public midetorSubTextureAnimationController	allComboMark		;
	public midetorParticleGroupController	allComboParticle		;
	
	/// <summary>
	/// Slide durations in seconds and the acceleration values passed to Interpolation_Acc for the
	/// Clear/Fail, new-score and new-combo marks.
	/// </summary>
	float						m_tClearFailMark_Length			= 1.0f;
	float						m_accClearFailMark				= -1.0f;
	float						m_tNewScore_Length				= 0.8f;
	float						m_accNewScore					= -1.0f;
	float						m_tNewCombo_Length				= 0.8f;
	float						m_accNewCombo					= -1.0f;
	
	int							m_currentDifficulty;
	/// <summary>
	/// Stored best combo and score for this song and difficulty. They are read before
	/// UpdateMusicPlayRecord runs, so they hold the records from before this play, and the
	/// new-record check in st_print_rank compares against them.
	/// </summary>
	int							m_exist_maxCombo;
	int							m_exist_maxScore;
	int							m_curScore;
	int							m_curCombo;
	
	/// <summary>
	/// Set in st_print_rank when the matching record was beaten; they decide which best texts
	/// st_print_update_prev_record counts up.
	/// </summary>
	bool						m_bUpdate_Combo					;
	bool						m_bUpdate_Score					;
	
	int							m_nMiss							;
	int							m_nSlow							;
	int							m_nFast							;
	int							m_nGreat						;
	int							m_nExcellent					;
	int							m_nTotal						;
	
	PLAY_RANK					m_rank							;
	float						m_tPlaneAnimation;
	
	bool						m_bClearMark_Ani				= false;
	bool						m_bFailMark_Ani					= false;
	float						m_tClearFailMark				;

	bool						m_bNewScore_Ani					= false;
	float						m_tNewScore						;

	bool						m_bNewCombo_Ani					= false;
	float						m_tNewCombo						;
	
	//경험치 관련
	int							m_addedEXP						;
	/// <summary>
	/// When false, st_live_in shows the label "Free" instead of the bar, and st_print_rank skips
	/// the bar animation and moves straight on to the marks.
	/// </summary>
	bool						m_bExpAni						;
	int							m_prevExp						;
	int							m_nextExp						;
	/// <summary>
	/// Denominator for the experience percentages; a value equal to it is shown as exactly "100.0%"
	/// without the division.
	/// </summary>
	int							m_maxExp						= 1000;
	float						m_tExpAni						;
	float						m_tExpAniLength					= 0.5f;
	float						m_accExpAniLength				= 0.7f;

	//모두맞추기 관련
	bool						m_bAllCombo						;

	public midetorMeshController	musicInfoGroup					;
	public midetorTagController		musicInfoPos_Start				;
	public midetorTagController		musicInfoPos_End				;
	public midetor3DTextController	musicInfo_Title					;
	public midetor3DTextController	musicInfo_Singer				;
	public midetor3DTextController	musicInfo_ExpPercent			;
	public midetorGameUIGaugeChargable	musicInfo_ExpBar			;
	public float					musicInfo_ExpBar_MinRatio		= 0.1f	;
	public float					musicInfo_ExpBar_MaxRatio		= 0.9f	;
	
	
	/// <summary>
	/// Flow is LIVE_IN, PLANE_OCCUR, PRINT_HIT_COUNT, PRINT_CURRENT_RECORD, PRINT_RANK, then
	/// PRINT_UPDATE_PREV_RECORD only when a record was beaten, then LIVE and LIVE_OUT.
	/// </summary>
	enum STATE
	{
		ST_LIVE_IN = 0,
		ST_PLANE_OCCUR = 1,
		ST_PRINT_HIT_COUNT = 2,
		ST_PRINT_CURRENT_RECORD = 3,
		ST_PRINT_RANK	= 4,
		ST_PRINT_UPDATE_PREV_RECORD = 5,
		ST_P_SEND_EXP = 6,
		ST_P_MSG = 7,
		ST_LIVE = 8,
		ST_LIVE_OUT = 9,
	}
	
	enum NEXT_STATE
	{
		SAVE = 0,
		MAIN_MENU = 1,
	}
	
	/// <summary>
	/// Stays at its default SAVE unless st_live sees the exit button, so reaching ST_LIVE_OUT
	/// straight from st_live_in also saves and goes to song selection.
	/// </summary>
	NEXT_STATE				m_exitState;

	string					m_strMsg	= string.Empty;
	
	

	protected override void Initialize()
	{
		AddState( (int)STATE.ST_LIVE_IN, new STATE_FUNC(st_live_in));
		AddState( (int)STATE.ST_PLANE_OCCUR, new STATE_FUNC(st_plane_occur));
		AddState( (int)STATE.ST_PRINT_HIT_COUNT, new STATE_FUNC(st_print_hit_count));
		AddState( (int)STATE.ST_PRINT_CURRENT_RECORD, new STATE_FUNC(st_print_current_record));
		AddState( (int)STATE.ST_PRINT_RANK, new STATE_FUNC(st_print_rank));
		AddState( (int)STATE.ST_PRINT_UPDATE_PREV_RECORD, new STATE_FUNC(st_print_update_prev_record));
		AddState( (int)STATE.ST_P_SEND_EXP, new STATE_FUNC(st_p_send_exp));
		AddState( (int)STATE.ST_P_MSG, new STATE_FUNC(st_p_msg));
		AddState( (int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState( (int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));
		
		SetStartState( (int)STATE.ST_LIVE_IN);		
	}
	
	void st_live_in()
	{
		// If the song just played cannot be found, nothing is collected or saved and the screen
		// goes straight to ST_LIVE_OUT.
		midetorFileMusicUnit musicUnit	= midetorFileMusicPack.I.GetMusicUnit( midetorGameData.I.GetMusicID());		

		midetorResource.I.UnloadUnUsed();				
		
		if( null != musicUnit)
		{
			// 출력 전에 현재 기록을수집.
			m_nMiss = midetorGameData.I.GetPlay_NumHitResult(HIT_RESULT.MISS);
			m_nSlow = midetorGameData.I.GetPlay_NumHitResult(HIT_RESULT.SLOW);
			m_nFast = midetorGameData.I.GetPlay_NumHitResult(HIT_RESULT.FAST);
			m_nGreat = midetorGameData.I.GetPlay_NumHitResult(HIT_RESULT.GREAT);
			m_nExcellent = midetorGameData.I.GetPlay_NumHitResult(HIT_RESULT.EXCELLENT);

			// Total of judged notes. It is the base for every rank threshold below.
			m_nTotal = m_nExcellent + m_nGreat + m_nFast + m_nSlow + m_nMiss;
			
			// No misses counts as an all-combo; the flag is acted on only when st_live starts.
			if( m_nMiss == 0) m_bAllCombo = true;

			allComboMark.Hide();
			
			// Counts start as hidden "0" texts; st_print_hit_count fills in and reveals them one
			// per tick.
			resultText_Hit_Excellent.SetText( "0");
			resultText_Hit_Great.SetText( "0");
			resultText_Hit_Fast.SetText( "0");
			resultText_Hit_Slow.SetText( "0");
			resultText_Hit_Miss.SetText( "0");
			
			resultText_Hit_Excellent.Hide();
			resultText_Hit_Great.Hide();
			resultText_Hit_Fast.Hide();
			resultText_Hit_Slow.Hide();
			resultText_Hit_Miss.Hide();
			
			m_currentDifficulty = (int)midetorGameData.I.GetCurrentBMSDifficulty();
			m_exist_maxCombo = musicUnit.m_maxCombo[ m_currentDifficulty];
			m_exist_maxScore = musicUnit.m_maxScore[ m_currentDifficulty];
						
			resultText_MaxCombo.SetText( ""+m_exist_maxCombo);
			resultText_MaxScore.SetText( ""+m_exist_maxScore);

		
			// Weighted hits for the rank: Excellent counts 1, Great 0.8, Fast and Slow 0.5 each,
			// Miss 0.
			float		weight_Excellent		= m_nExcellent * 1f;
			float		weight_Great			= m_nGreat * 0.8f;
			float		weight_Fast				= m_nFast * 0.5f;
			float		weight_Slow				= m_nSlow * 0.5f;
			float		weight_Miss				= m_nMiss * 0f;
			float		sum2					= weight_Excellent + weight_Great + weight_Fast + weight_Slow + weight_Miss;

			// 등급
			if( m_nTotal == m_nExcellent)
			{
				m_rank = PLAY_RANK.SSS;
			}
			else if( sum2 >= m_nTotal * 0.92f)
			{
				m_rank = PLAY_RANK.SS;				
			}
			else if( sum2 >= m_nTotal * 0.88f)
			{
				m_rank = PLAY_RANK.S;				
			}
			else if( sum2 >= m_nTotal * 0.80f)
			{
				m_rank = PLAY_RANK.A;
			}
			else if( sum2 >= m_nTotal * 0.70f)
			{
				m_rank = PLAY_RANK.B;
			}
			else if( sum2 >= m_nTotal * 0.6f)
			{
				m_rank = PLAY_RANK.C;
			}
			else
			{
				m_rank = PLAY_RANK.F;
			}
			
			
			resultText_MaxCombo.Show();
			resultText_MaxScore.Show();
			
			resultText_Score.SetText( "0");
			resultText_Combo.SetText( "0");
			
			resultText_Score.Show();
			resultText_Combo.Show();
			
			m_curScore = midetorGameData.I.GetPlay_Score();
			m_curCombo = midetorGameData.I.GetPlay_MaxCombo();
						
			// The tables multiply before dividing so small values keep precision. For a score of
			// 2100 the entries are 100, 200, … 2000, and st_print_current_record then shows 2100
			// on its 21st tick.
			int	score_step	= m_curScore / 21;
			int	combo_step	= m_curCombo / 21;
			for(int i=0;i<20;++i)
			{
				m_iScoreStep[i]	= (m_curScore)  * ( i + 1) / 21;
				m_iComboStep[i]	= (m_curCombo)  * ( i + 1) / 21;
			}


			// 곡파일에 대하여 Max점수 및 Max콤보 갱신, 실패시도횟수, 완주시도횟수, Rank갱신
			midetorFileMusicPack.I.UpdateMusicPlayRecord( musicUnit, 
			                                         (BMS_DIFFICULTY)m_currentDifficulty, 
			                                         1,
			                                         m_curScore, 0, 0, 0, 
			                                         m_curCombo,
			                                         0 == m_nMiss,
			                                         midetorGameData.I.GetPlay_IsClear(), m_rank);
			
			// The music pack is written to storage at once, whereas the player save data is
			// written only in st_live_out on the save path.
			midetorFileMusicPack.I.Save();
			
			// 스킨에 대하여
			midetorFileSkinPack.I.UpdatePlayRecord( midetorGameData.I.GetSID());
			
			// Player에 대하여
			midetorFileSaveData.I.SetPlayData( true, m_rank, midetorGameData.I.GetPlay_TotalCombo(), 
			                              midetorGameData.I.GetPlay_Score(), midetorGameData.I.GetCurrentBMSDifficulty(),musicUnit.m_MID, 0f);

			// Panels are parked at their start tags here so the first frame of ST_PLANE_OCCUR does
			// not show them at their scene positions.
			plane_LT.SetPos(planePos_LT_Start.GetPosition());
			plane_RT.SetPos(planePos_RT_Start.GetPosition());
			plane_LB.SetPos(planePos_LB_Start.GetPosition());
			plane_RB.SetPos(planePos_RB_Start.GetPosition());
			plane_Center_Large.SetPos(planePos_Center_Large_Start.GetPosition());
			plane_Center_Small.SetPos(planePos_Center_Small_Start.GetPosition());
			m_tPlaneAnimation = 0f;
			
			
			// Experience is a difficulty base (EASY 1, NORMAL 6, HARD 10, any other 0), plus a
			// rank bonus, plus a combo bonus. For example, HARD at rank S with a 350 combo gives
			// 10 + 20 + 13 = 43.
			m_addedEXP = 0;
			
			switch( midetorGameData.I.GetCurrentBMSDifficulty())
			{
			case BMS_DIFFICULTY.EASY:		m_addedEXP = 1;		break;
			case BMS_DIFFICULTY.NORMAL:		m_addedEXP = 6;		break;
			case BMS_DIFFICULTY.HARD:		m_addedEXP = 10;	break;
			}
			
			switch( m_rank)
			{
			case PLAY_RANK.SSS:				 m_addedEXP += 26;	break;
			case PLAY_RANK.SS:				 m_addedEXP += 23;	break;
			case PLAY_RANK.S:				 m_addedEXP += 20;  break;						
			case PLAY_RANK.A:				 m_addedEXP += 17;  break;
			case PLAY_RANK.B:				 m_addedEXP += 14;	break;
			case PLAY_RANK.C:				 m_addedEXP += 11;	break;
			case PLAY_RANK.F:				 m_addedEXP += 8;	break;
			}
			
			// Combos under 100 add no bonus; each later band up to 599 adds more, and 600 or more
			// adds 30.
			if( 		  m_curCombo < 100)		m_addedEXP = m_addedEXP;
			else if( m_curCombo < 200)		m_addedEXP += 4;
			else if( m_curCombo < 300)		m_addedEXP += 8;
			else if( m_curCombo < 400)		m_addedEXP += 13;
			else if( m_curCombo < 500)		m_addedEXP += 18;
			else if( m_curCombo < 600)		m_addedEXP += 24;
			else 										m_addedEXP  += 30;

			
			musicInfoGroup.Show();
			musicInfo_Title.Show();
			musicInfo_Singer.Show();
			
			musicInfoGroup.SetPos( musicInfoPos_Start.GetPosition());
			musicInfo_Title.SetText( musicUnit.m_title);
			musicInfo_Singer.SetText( musicUnit.m_singer);
			
			
			// Shows the experience value held before this play. The bar animation toward m_nextExp
			// happens later, in st_print_rank.
			if( ! m_bExpAni)
			{
				musicInfo_ExpBar.Hide();
				musicInfo_ExpPercent.Show();
				musicInfo_ExpPercent.SetText( "Free");				
			}
			else
			{
				musicInfo_ExpBar.Show();
				musicInfo_ExpPercent.Show();
				
				if( m_prevExp == m_maxExp)
				{
					musicInfo_ExpBar.SetGaugePercent(100);
					musicInfo_ExpPercent.SetText( "100.0" + "%");
				}
				else
				{
					// Percent text is truncated to one decimal: 125 of 1000 gives t = 12.5, which
					// prints "12.5%".
					float		t	= 0;
					
					t			= ( m_prevExp * 100.0f) / m_maxExp;
					
					
					musicInfo_ExpBar.SetGaugePercent( t);
					
					musicInfo_ExpPercent.SetText( (int)t + "." + (int)(t * 10) % 10 + "%");										
				}
			}
			
			ChangeObjState((int)STATE.ST_PLANE_OCCUR);
		}
		else
		{
			ChangeObjState( (int)STATE.ST_LIVE_OUT);
		}
	}

	void st_plane_occur()
	{
		// Restarting the clock on entry keeps time spent in earlier states from counting toward
		// the slide.
		if( m_bFirstFrame)
		{
			m_tPlaneAnimation = 0f;
		}
			
		m_tPlaneAnimation += Time.deltaTime;
		
		// Once the duration has passed, the panels snap to their end tags, because the last
		// interpolated frame lands short of the end.
		if( m_tPlaneAnimation > planeAnimationTimeLength)
		{
			plane_LT.SetPos(planePos_LT_End.GetPosition());
			plane_RT.SetPos(planePos_RT_End.GetPosition());
			plane_LB.SetPos(planePos_LB_End.GetPosition());
			plane_RB.SetPos(planePos_RB_End.GetPosition());
			plane_Center_Large.SetPos(planePos_Center_Large_End.GetPosition());
			plane_Center_Small.SetPos(planePos_Center_Small_End.GetPosition());		
			musicInfoGroup.SetPos( musicInfoPos_End.GetPosition());
			
			ChangeObjState((int)STATE.ST_PRINT_HIT_COUNT);
		}
		else
		{
			plane_LT.SetPos(midetorFunc.Interpolation_Acc( planePos_LT_Start.GetPosition(), planePos_LT_End.GetPosition(), m_tPlaneAnimation, planeAnimationTimeLength, planeAnimationAcceleration));
			plane_RT.SetPos(midetorFunc.Interpolation_Acc( planePos_RT_Start.GetPosition(), planePos_RT_End.GetPosition(), m_tPlaneAnimation, planeAnimationTimeLength, planeAnimationAcceleration));
			plane_LB.SetPos(midetorFunc.Interpolation_Acc( planePos_LB_Start.GetPosition(), planePos_LB_End.GetPosition(), m_tPlaneAnimation, planeAnimationTimeLength, planeAnimationAcceleration));
			plane_RB.SetPos(midetorFunc.Interpolation_Acc( planePos_RB_Start.GetPosition(), planePos_RB_End.GetPosition(), m_tPlaneAnimation, planeAnimationTimeLength, planeAnimationAcceleration));
			plane_Center_Large.SetPos(midetorFunc.Interpolation_Acc( planePos_Center_Large_Start.GetPosition(), planePos_Center_Large_End.GetPosition(), m_tPlaneAnimation, planeAnimationTimeLength, planeAnimationAcceleration));
			plane_Center_Small.SetPos(midetorFunc.Interpolation_Acc( planePos_Center_Small_Start.GetPosition(), planePos_Center_Small_End.GetPosition(), m_tPlaneAnimation, planeAnimationTimeLength, planeAnimationAcceleration));	
			// The music info group uses a fixed -1 acceleration, so changing
			// planeAnimationAcceleration in the inspector does not affect it.
			musicInfoGroup.SetPos(midetorFunc.Interpolation_Acc( musicInfoPos_Start.GetPosition(), musicInfoPos_End.GetPosition(), m_tPlaneAnimation, planeAnimationTimeLength, -1f));
		}
	}

	void st_print_hit_count()
	{
		if( m_bFirstFrame)
		{
			m_iResultAni = 0;
			m_ctResultAniStep = 0;
			m_tResultAniStepLength = 0.05f;
		}

		m_ctResultAniStep += Time.deltaTime;
		
		// Every 0.05 s the next count is revealed in the order Excellent, Great, Fast, Slow, Miss;
		// tick 5 only changes state, which adds one more pause before the score count-up.
		if( m_ctResultAniStep > m_tResultAniStepLength)
		{
			m_ctResultAniStep = 0f;
			switch( m_iResultAni)
			{
			case 0:						
						resultText_Hit_Excellent.SetText( "" + m_nExcellent);						
						resultText_Hit_Excellent.Show();
			break;

			case 1:						
						resultText_Hit_Great.SetText( "" + m_nGreat);
						resultText_Hit_Great.Show();
			break;

			case 2:						
						resultText_Hit_Fast.SetText( "" + m_nFast);
						resultText_Hit_Fast.Show();
			break;

			case 3:						
						resultText_Hit_Slow.SetText( "" + m_nSlow);
						resultText_Hit_Slow.Show();
			break;

			case 4:						
						resultText_Hit_Miss.SetText( "" + m_nMiss);
						resultText_Hit_Miss.Show();
			break;

			case 5:			
				ChangeObjState((int)STATE.ST_PRINT_CURRENT_RECORD);
			break;
			

			}
			
			++m_iResultAni;
		}
	}

	void st_print_current_record()
	{
		
		if( m_bFirstFrame)
		{
			m_iResultAni = 0;
			m_ctResultAniStep = 0;
			m_tResultAniStepLength = 0.04f;
		}
		
		m_ctResultAniStep += Time.deltaTime;
		
		if( m_ctResultAniStep > m_tResultAniStepLength)
		{
			m_ctResultAniStep = 0f;

			// Ticks 0–19 show the table entries, and tick 20 shows the exact values, so the last
			// value shown never suffers from the rounding in the tables.
			if( m_iResultAni < 20)
			{
				resultText_Score.SetText( "" + m_iScoreStep[ m_iResultAni]);
				resultText_Combo.SetText( "" + m_iComboStep[ m_iResultAni]);

			}
			else
			{
				// Re-reads the game data. st_live calls InitPlayData only after this and the other
				// reads in earlier states.
				resultText_Score.SetText( "" + midetorGameData.I.GetPlay_Score());
				resultText_Combo.SetText( "" + midetorGameData.I.GetPlay_MaxCombo());
				
				ChangeObjState((int)STATE.ST_PRINT_RANK);
				
			}
			
			++m_iResultAni;
		}
	}
	
	void st_print_rank()
	{
		if( m_bFirstFrame)
		{
			// On the first frame only, the mesh animation and particles for the computed rank are
			// started once; the other six ranks stay untouched.
			switch( (int)m_rank)
			{
			case (int)PLAY_RANK.SSS:
				rankMesh__SSS.Show();
				rankMesh__SSS.Play();
				rankParticle__SSS.Emit();
			break;
			
			case (int)PLAY_RANK.SS:
				rankMesh__SS.Show();
				rankMesh__SS.Play();
				rankParticle__SS.Emit();
			break;
			
			case (int)PLAY_RANK.S:
				rankMesh__S.Show();
				rankMesh__S.Play();
				rankParticle__S.Emit();
			break;
			
			case (int)PLAY_RANK.A:
				rankMesh__A.Show();
				rankMesh__A.Play();						
				rankParticle__A.Emit();
			break;
			
			case (int)PLAY_RANK.B:
				rankMesh__B.Show();
				rankMesh__B.Play();
				rankParticle__B.Emit();
			break;
			
			case (int)PLAY_RANK.C:
				rankMesh__C.Show();
				rankMesh__C.Play();
				rankParticle__C.Emit();
			break;
			
			case (int)PLAY_RANK.F:
				rankMesh__F.Show();
				rankMesh__F.Play();
				rankParticle__F.Emit();
			break;
			}

			
			m_tExpAni = 0;
		}
		
		bool		bTo_UPDATE_PREV_RECORD	= false;
		
		// While m_tExpAni is below m_tExpAniLength, the bar moves from m_prevExp toward m_nextExp
		// as a percentage of m_maxExp, with the same one-decimal text format as st_live_in.
		if( m_bExpAni)
		{
			m_tExpAni += Time.deltaTime;
			
			if( m_tExpAni < m_tExpAniLength)
			{
				float		t	= midetorFunc.Interpolation_Acc( m_prevExp, m_nextExp, m_tExpAni, m_tExpAniLength, m_accExpAniLength);
				
				
				float		x	= t * 100.0f / m_maxExp;
				
				musicInfo_ExpBar.SetGaugePercent( x);
				
				musicInfo_ExpPercent.SetText( (int)x + "." + (int)(x * 10) % 10 + "%");
			}
			else
			{			
				// On the frame the animation ends, the bar is set exactly to the final value and
				// the code falls through to the marks on the same frame.
				if( m_nextExp == m_maxExp)
				{
					musicInfo_ExpBar.SetGaugePercent(100);
					musicInfo_ExpPercent.SetText( "100.0" + "%");
				}
				else
				{
					float		t	= 0;
					
					t			= ( m_nextExp * 100.0f) / m_maxExp;			
					
					
					musicInfo_ExpBar.SetGaugePercent( t);
					
					musicInfo_ExpPercent.SetText( (int)t + "." + (int)(t * 10) % 10 + "%");										
				}
								
				bTo_UPDATE_PREV_RECORD = true;				
			}
		}
		else
		{
			bTo_UPDATE_PREV_RECORD = true;						
		}
		
		// Exactly one of the Clear and Fail marks is placed at its start tag and flagged;
		// UpdateBeyondState then slides it, and it keeps moving after this state hands over.
		if( bTo_UPDATE_PREV_RECORD)
		{
			if( midetorGameData.I.GetPlay_IsClear())
			{
				markClear.enabled = true;
				markClear.Show();
				markClear.SetPos( clearMarkPos_Start.GetPosition());
				m_bClearMark_Ani = true;
			}
			else
			{
				markFail.enabled = true;
				markFail.Show();
				markFail.SetPos( failMarkPos_Start.GetPosition());
				m_bFailMark_Ani = true;
			}
			
			m_tClearFailMark = 0;
			
			// Either or both records may be beaten. Each one sets only its own flag, so the next
			// state counts up just those texts.
			if( m_curScore > m_exist_maxScore || m_curCombo > m_exist_maxCombo)
			{							
				if( m_curScore > m_exist_maxScore)
				{
					m_bUpdate_Score = true;
				}
				
				if( m_curCombo > m_exist_maxCombo)
				{
					m_bUpdate_Combo = true;
				}			
				
				ChangeObjState((int)STATE.ST_PRINT_UPDATE_PREV_RECORD);
			}
			else
			{
				ChangeObjState((int)STATE.ST_LIVE);	
			}
			
		}
	}
	
	void st_print_update_prev_record()
	{
		if( m_bFirstFrame)
		{

			// The tables are rebuilt to run from the old best to the new value. For an old best of
			// 1000 and a new score of 3100, the entries are 1100, 1200, … 3000, and tick 20 shows
			// 3100.
			if( m_bUpdate_Score)
			{
				// Max 갱신될 Score를 서서 출력함.			
				int 	t	= (m_curScore - m_exist_maxScore) / 21;
								
				for(int i=0;i<20;++i)
				{
					m_iScoreStep[i]	= (m_curScore - m_exist_maxScore)  * ( i + 1) / 21 + m_exist_maxScore;
				}
			}
			
			if( m_bUpdate_Combo)
			{
				// Max 갱신될 Combo를 서서 출력함.			
				int		t	= (m_curCombo - m_exist_maxCombo) / 21;
								
				for(int i=0;i<20;++i)
				{
					m_iComboStep[i]	= (m_curCombo - m_exist_maxCombo)  * ( i + 1) / 21 + m_exist_maxCombo;
				}
			}
			
			m_iResultAni = 0;
			m_ctResultAniStep = 0;
			m_tResultAniStepLength = 0.03f;
		}

		m_ctResultAniStep += Time.deltaTime;
		
		if( m_ctResultAniStep > m_tResultAniStepLength)
		{
			m_ctResultAniStep = 0f;

			// The new-score mark starts at tick 5 and the new-combo mark at tick 7, so the two
			// effects are staggered while the numbers are still counting.
			if( m_iResultAni == 5 && m_bUpdate_Score)
			{
				effectParticle_HighScore.Emit();	
				
				markNewScore.enabled = true;
				markNewScore.Show();				
				markNewScore.SetPos( newScoreMarkPos_Start.GetPosition());
				
				m_bNewScore_Ani = true;
				m_tNewScore = 0;
			}

			if( m_iResultAni == 7 && m_bUpdate_Combo)
			{
				effectParticle_HighCombo.Emit();

				markNewCombo.enabled = true;
				markNewCombo.Show();
				markNewCombo.SetPos( newComboMarkPos_Start.GetPosition());
				
				m_bNewCombo_Ani = true;
				m_tNewCombo = 0;
			}
			
			
			// Only the flagged texts change; a best that was not beaten keeps the value set in
			// st_live_in.
			if( m_iResultAni < 20)
			{
				if( m_bUpdate_Score)	resultText_MaxScore.SetText( "" + m_iScoreStep[ m_iResultAni]);
				if( m_bUpdate_Combo)	resultText_MaxCombo.SetText( "" + m_iComboStep[ m_iResultAni]);
				
			}
			else
			{
				if( m_bUpdate_Score)	resultText_MaxScore.SetText( "" + midetorGameData.I.GetPlay_Score());
				if( m_bUpdate_Combo)	resultText_MaxCombo.SetText( "" + midetorGameData.I.GetPlay_MaxCombo());

				
				ChangeObjState((int)STATE.ST_LIVE);
			}
			
			++m_iResultAni;
		}
	}	
	
	
	void st_p_send_exp()
	{
	}
	
	void st_p_msg()
	{
	}
	
	void st_live()
	{
		if( m_bFirstFrame)
		{
			// Play data is reset once on entering, after every earlier state has finished reading
			// the results from it.
			midetorGameData.I.InitPlayData();
			
			
			if( m_bAllCombo)
			{
				allComboMark.Play();
				allComboMark.Show();
				allComboParticle.Emit();
			}						
		}

		// The save button is checked first, so if both buttons report UP on the same frame, saving
		// wins.
		if( saveButton.GetButtonTouchState() == TOUCH_STATE.UP)
		{
			m_exitState = NEXT_STATE.SAVE;			
			ChangeObjState((int)STATE.ST_LIVE_OUT);			
		}						
		else
		if( exitButton.GetButtonTouchState() == TOUCH_STATE.UP)
		{
			m_exitState = NEXT_STATE.MAIN_MENU;			
			ChangeObjState((int)STATE.ST_LIVE_OUT);			
		}						
	}
	
	void st_live_out()
	{
		// The main-menu exit leaves without writing the player save data; any other exit state
		// saves it and goes to song selection.
		switch( m_exitState)
		{
		case NEXT_STATE.MAIN_MENU:
			midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__MAIN_MENU);			
			break;
			
		default:
			midetorFileSaveData.I.Save();
			
			midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__SELECT_MUSIC);
			break;
		}
	}
	
	/// <summary>
	/// Each mark slide is driven by its own flag and timer, so it can run to its end whatever state
	/// is current; it snaps to its end tag once its duration has passed and then clears its flag.
	/// </summary>
	protected override void UpdateBeyondState()
	{
		// Clear and Fail share one timer, which is safe because st_print_rank flags only one of
		// them.
		if(m_bClearMark_Ani || m_bFailMark_Ani)
		{
			m_tClearFailMark += Time.deltaTime;
			
			if(m_tClearFailMark < m_tClearFailMark_Length)
			{
				if(m_bClearMark_Ani)
				{
					markClear.SetPos( midetorFunc.Interpolation_Acc(  clearMarkPos_Start.GetPosition(), clearMarkPos_End.GetPosition(),
					                                            m_tClearFailMark, m_tClearFailMark_Length, m_accClearFailMark));
				}
				else
				{
					markFail.SetPos( midetorFunc.Interpolation_Acc(  failMarkPos_Start.GetPosition(), failMarkPos_End.GetPosition(),
					                                           m_tClearFailMark, m_tClearFailMark_Length, m_accClearFailMark));
				}
			}
			else
			{
				if(m_bClearMark_Ani)
				{
					markClear.SetPos( clearMarkPos_End.GetPosition() );
					m_bClearMark_Ani = false;
				}
				else
				{
					markFail.SetPos( failMarkPos_End.GetPosition());
					m_bFailMark_Ani = false;
				}
			}
		}
		
		if( m_bNewScore_Ani)
		{
			m_tNewScore += Time.deltaTime;
			
			if( m_tNewScore < m_tNewScore_Length)
			{
				markNewScore.SetPos( midetorFunc.Interpolation_Acc( newScoreMarkPos_Start.GetPosition(), newScoreMarkPos_End.GetPosition(),
				                                                m_tNewScore, m_tNewScore_Length, m_accNewScore));
			}
			else
			{
				markNewScore.SetPos( newScoreMarkPos_End.GetPosition());
				m_bNewScore_Ani = false;
			}
		}
		
		if( m_bNewCombo_Ani)
		{
			m_tNewCombo += Time.deltaTime;
			
			if( m_tNewCombo < m_tNewCombo_Length)
			{
				markNewCombo.SetPos( midetorFunc.Interpolation_Acc( newComboMarkPos_Start.GetPosition(), newComboMarkPos_End.GetPosition(),
				                                                m_tNewCombo, m_tNewCombo_Length, m_accNewCombo));
			}
			else
			{
				markNewCombo.SetPos( newComboMarkPos_End.GetPosition());
				m_bNewCombo_Ani = false;
			}
		}
	}

}
