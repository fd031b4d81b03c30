/*
 * Shows the post-song result screen through states registered in Initialize. st_live_in reads the
 * finished play, computes counts, rate, rank and any all-combo bonus, saves records and rewards,
 * and prepares the reward tier and news feed. Later states reveal the hit counts, count score and
 * combo up from the old best, add the bonus when there was no miss, then wait for buttons until
 * st_live_out saves and loads the next scene. UpdateBeyondState runs beside this chain, animating
 * the marks and the unlock text and stepping a separate reward and news-feed state machine.
 * Per-state setup sits in blocks guarded by m_bFirstFrame.
 */
using UnityEngine;

/// <summary>
/// Uses AddState, SetStartState, ChangeObjState, m_bFirstFrame and UpdateBeyondState from rsqUnity
/// throughout; none of them are defined in this class.
/// </summary>
public class scnGameResult_Master_Renew : rsqUnity
{
	// 메인 매니저
	public rsqSceneSystem	sceneSystem;
	public rsqMainBGManager	bgManager;
	public rsqGUI_Button	buttonBack;
	public rsqGUI_Button	buttonShop;
	public rsqGUI_Button	buttonRetry;
	public rsqGUI_Button	buttonRetry_Eng;
	public rsqGUIBaseController	bgRetry;
	public rsqGUIBaseController	bgRetry_Eng;
	
	// 상단 정보들
	// 포인트
	public rsqGUIBaseController	text_MyPoint;
	// 기존 기록
	public rsqShinyChangeEffectController	rankMesh__SSS;
	public rsqShinyChangeEffectController	rankMesh__SS;
	public rsqShinyChangeEffectController	rankMesh__S;
	public rsqShinyChangeEffectController	rankMesh__A;
	public rsqShinyChangeEffectController	rankMesh__B;
	public rsqShinyChangeEffectController	rankMesh__C;
	public rsqShinyChangeEffectController	rankMesh__F;
	public rsqParticleGroupController		rankParticle__SSS;
	public rsqParticleGroupController		rankParticle__SS;
	public rsqParticleGroupController		rankParticle__S;
	public rsqParticleGroupController		rankParticle__A;
	public rsqParticleGroupController		rankParticle__B;
	public rsqParticleGroupController		rankParticle__C;
	public rsqParticleGroupController		rankParticle__F;
	public rsqMeshController	rankCircleMesh;
	/// <summary>
	/// Circle colours for each rank, which ShowRankMesh applies to the large and small circles; the
	/// _Normal pair below is used until it runs.
	/// </summary>
	public Color				colorRankMesh_Circle_SSS;
	public Color				colorRankMesh_Circle_SS;
	public Color				colorRankMesh_Circle_S;
	public Color				colorRankMesh_Circle_A;
	public Color				colorRankMesh_Circle_B;
	public Color				colorRankMesh_Circle_C;
	public Color				colorRankMesh_Circle_F;
	public rsqMeshController	rankCircleMesh_Small;	// 포인트 데코레이션
	public Color				colorRankMesh_Circle_SSS_Small;
	public Color				colorRankMesh_Circle_SS_Small;
	public Color				colorRankMesh_Circle_S_Small;
	public Color				colorRankMesh_Circle_A_Small;
	public Color				colorRankMesh_Circle_B_Small;
	public Color				colorRankMesh_Circle_C_Small;
	public Color				colorRankMesh_Circle_F_Small;
	
	// 색
	public Color	colorRankMesh_Circle_Normal = Color.white;
	public Color	colorRankMesh_Circle_Normal_Small = Color.white;
	public Color	colorBG_SSS;
	public Color	colorBG_SS;
	public Color	colorBG_S;
	public Color	colorBG_A;
	public Color	colorBG_B;
	public Color	colorBG_C;
	public Color	colorBG_F;
	public Color	colorBG_Normal = Color.white;
	/// <summary>
	/// Record text colours: grey for the old best, then over, under or same for the final value,
	/// chosen by comparing against the old best.
	/// </summary>
	public Color	colorPrevRecord = Color.gray;
	public Color	colorCurRecord_Over = Color.yellow;
	public Color	colorCurRecord_Under = Color.red;
	public Color	colorCurRecord_Same = Color.red;
	public Color	colorTextHit = Color.white;
	public Color	colorComboRate = Color.white;
	public Color	colorAllcomboBonus_Start = Color.yellow;
	public Color	colorAllcomboBonus_End = Color.yellow;
	
	// 텍스트
	public rsqGUIBaseController	textScore;
	public rsqGUIBaseController	textCombo;
	public rsqGUIBaseController	textHit_Excellent;
	public rsqGUIBaseController	textHit_Great;
	public rsqGUIBaseController	textHit_FastNSlow;
	public rsqGUIBaseController	textHit_Miss;
	// --- //
	
		// 좌측 플레이 정보들
		public rsqGUIBaseController	info_MusicTitle;
		public rsqGUIBaseController	info_MusicSinger;
		/// <summary>
		/// Ten level icons; st_live_in shows only the icon at index level minus one, so level 3
		/// lights slot 2 and a level outside 1 to 10 lights none.
		/// </summary>
		public rsqGUIBaseController[]	info_MusicLevel = new rsqGUIBaseController[10];
		public rsqGUIBaseController	mark_AllCombo;
		public rsqGUIBaseController	mark_NewRecord;		// UI
		
		// 우측
		public rsqGUIBaseController	textHit_TotalRate;
		public rsqGUIBaseController	mark_ScoreUp;
		public rsqGUIBaseController	mark_ScoreDown;
		public rsqGUIBaseController	mark_ComboUp;
		public rsqGUIBaseController	mark_ComboDown;
		public rsqGUIBaseController	text_AllComboBonus;
	
	// 결과 화면 사운드 // 상단
	public rsqSoundController	sound_NewRecord;
	public rsqSoundController	sound_MarkEffectSound_Good;
	public rsqSoundController	sound_MarkEffectSound_Bad;
	// 결과 화면 사운드 // 좌측
	public rsqSoundController	sound_Clear;
	public rsqSoundController	sound_RateUp;
	
	// 언락..
	public rsqGUIBaseController	text_UnlockNewLevel;
	public Color				color_UnlockText = Color.white;
	public Color				color_UnlockText_Hide = Color.white;
	
	// 리워드 등급, 메쉬
	public rsqMeshController	rewardMesh_Note1;
	public rsqMeshController	rewardMesh_Note5;
	public rsqMeshController	rewardMesh_MBox;
	public Transform			rewardGroup; // 리워드 메쉬 그룹
	// 리워드 흘러오는 위치
	public rsqTagController		rewardPos_Start;
	public rsqTagController		rewardPos_End;
	public rsqTagController		rewardPos_Button;
	// 리워드 버튼 - 박스 받기(수령) 버튼
	public rsqUIButtonController	buttonReward_MBox;
	// ... //
	
	private int		m_iResultAni;
	
	/// <summary>
	/// Fields named m_ct accumulate Time.deltaTime and are compared with the matching m_t length;
	/// m_iResultAni counts reveal ticks and is reset by each reveal state on entry.
	/// </summary>
	private float	m_ctResultAniStep;
	private float	m_tResultAniStepLength;
	private float	m_ctResultAniRate;
	private float	m_tResultAniRateLength;
	private float	m_ctResultAniAllComboBonus;
	private float	m_tResultAniAllComboBonus_Length;
	
	/// <summary>
	/// Set when any score or combo up/down mark is showing; UpdateBeyondState then pulses the alpha
	/// of each mark whose flag below is true.
	/// </summary>
	private bool	m_bDeltaMarkAni;
	private bool	m_bScoreDeltaMark_UP;
	private bool	m_bScoreDeltaMark_DOWN;
	private bool	m_bComboDeltaMark_UP;
	private bool	m_bComboDeltaMark_DOWN;
	/// <summary>
	/// Period in seconds of one full fade-out and fade-in cycle of the up/down marks.
	/// </summary>
	private float	m_tDeltaMarkLength = 1.0f;
	private float	m_tDeltaMark;
	
	private bool	m_bAllComboMarkAni;
	private float	m_tAllComboMarkAni;
	/// <summary>
	/// Fade-in time for the all-combo mark, which is pinned at alpha 1 once this is reached.
	/// </summary>
	private float	m_tAllComboMarkAni_Length = 0.7f;
	private bool	m_bNewRecordMarkAni;
	private float	m_tNewRecordMarkAni;
	/// <summary>
	/// Fade-in time for the new-record mark, handled the same way as the all-combo mark.
	/// </summary>
	private float	m_tNewRecordMarkAni_Length = 0.7f;
	
	/// <summary>
	/// Twenty intermediate values for the score and combo count-up, filled in st_live_in from the
	/// old best toward the pre-bonus current value; the exact value is shown as the final tick
	/// instead of being stored here.
	/// </summary>
	private int[]	m_iScoreStep = new int[20];
	private int[]	m_iComboStep = new int[20];
	
		// 이전 DiffLv
		private int	m_iDiff;
		
		// 기존 곡이력 : Combo, Score
		private int	m_exist_maxCombo;
		private int	m_exist_maxScore;
		private int	m_exist_maxScore_A;
		private int	m_exist_maxScore_B;
		private int	m_exist_maxScore_C;
		
		// 현재 성적 : Combo, Score
		private int	m_curScore;
		private int	m_curScore_A;
		private int	m_curScore_B;
		private int	m_curScore_C;
		private int	m_curCombo;
		/// <summary>
		/// Score as played, kept so the count-up and the up/down comparison in
		/// st_print_current_record ignore the bonus; st_all_combo_bonus then animates from this
		/// value to m_curScore.
		/// </summary>
		private int	m_curScore_BeforeAllcomboBonus;
		
	// 결과 상세 정보
	private int	m_nMiss;
	private int	m_nFast_Slow;
	private int	m_nGreat;
	private int	m_nExcellent;
	
	private int	m_nTotal;
	/// <summary>
	/// Achievement percentage, 0 when there were no judged notes.
	/// </summary>
	private float	m_nTotalRate;
	
	private PLAY_RANK	m_rank;
	
	private Color	m_colorScore_Prev;
	private Color	m_colorScore_Next;
	private Color	m_colorScore_Cur;
	
	private Color	m_colorCombo_Prev;
	private Color	m_colorCombo_Next;
	private Color	m_colorCombo_Cur;
	
	/// <summary>
	/// True when the play had no misses; this routes st_print_current_record through the bonus
	/// state.
	/// </summary>
	private bool	m_bAllCombo;
	
	private bool	m_bLastParticle;
	// ... //
	
	// 올콤보 Bonus Score
	private int	m_allcomboBonus;
	
	// 재도전 Button, 배경
	private rsqGUI_Button			m_btn_Retry;
	/// <summary>
	/// Point at the Korean or English retry button and background chosen in Initialize, so the rest
	/// of the code handles a single pair.
	/// </summary>
	private rsqGUIBaseController	m_bg_Retry;
	
	// 언락 암시
	private bool	m_bUnlockNextLevel;
	private bool	m_bAni_UnlockLevel;
	private float	m_tAni_UnlockLevel;
	/// <summary>
	/// Overwritten with 2 seconds by ShowUnlockMessage before the fade starts.
	/// </summary>
	private float	m_tAniLength_UnlockLevel = 5f;
	private Color	m_color_UnlockLevel;
	
	// 뉴스피드들..
	private bool				m_bNewsFeed;
	private NEWS_FEED_EVENT		m_newsFeedEvent;
	private string				m_newsFeedEvent_Title;
	private string				m_newsFeedEvent_Singer;
	private string				m_newsFeedEvent_Difficulty;
	private PLAY_RANK			m_newsFeedEvent_Rank;
	private int					m_newsFeedEvent_Score;
	
	// 리워드 등급
	private REWARD_TYPE	m_rewardType;
	// ST 관리
	private ST_SUB__REWARD_NEWS_FEED	m_st_reward;
	// 리워드 흘러오는 애니
	private bool	m_bRewardAni;
	/// <summary>
	/// True only for the mystery-box tier, which enables the box button once the reward request
	/// completes.
	/// </summary>
	private bool	m_bRewardButtonEnable;
	private float	m_tRewardAni;
	private float	m_tRewardAni_Length = 1.5f;
	
	// 보상 호출결과
	private int		m_dExp;
	/// <summary>
	/// Changes in the EXP, cubic and note balances across saving this play, passed to the user-info
	/// update in st_live.
	/// </summary>
	private int		m_dCubic;
	private int		m_dNote;
	private bool	m_bLevelUP;
	
	// 결과화면 나갈때 다음 상태
	private EXIT_NEXT_STATE	m_exitState;
	
	/// <summary>
	/// Registers each state handler under its STATE value, prepares the retry button for the
	/// current localization and starts in ST_LIVE_IN.
	/// </summary>
	protected override void Initialize()
	{
		////////////////
		/// 상태 설정
		AddState	((int)STATE.ST_LIVE_IN, st_live_in);
		AddState	((int)STATE.ST_PRINT_HIT_COUNT, st_print_hit_count);
		AddState	((int)STATE.ST_PRINT_CURRENT_RECORD, st_print_current_record);
		AddState	((int)STATE.ST_ALL_COMBO_BONUS, st_all_combo_bonus);
		AddState	((int)STATE.ST_LIVE, st_live);
		AddState	((int)STATE.ST_LIVE_OUT, st_live_out);
		
		////////////////
		/// 재도전 버튼, 배경 초기화
		bgRetry.Hide();
		bgRetry_Eng.Hide();
		
		buttonRetry.Hide(true);
		buttonRetry_Eng.Hide(true);
		
		if( rsqFileSystem.I.GetLocalization() == GAME_LOCALIZATION_TYPE.KR )
		{
			m_btn_Retry = this.buttonRetry;
			m_bg_Retry = this.bgRetry;
		}
		else
		{
			m_btn_Retry = this.buttonRetry_Eng;
			m_bg_Retry  = this.bgRetry_Eng;
		}
		
		// Shown but switched off here; st_live_in switches it off again, and st_live reads its
		// touch status.
		m_bg_Retry.Show();
		m_btn_Retry.Show();
		m_btn_Retry.Off(true);
		
		////////////////
		/// Unlock Level Message 초기화
		text_UnlockNewLevel.Hide();
		
		////////////////
		/// 시작 상태 설정
		this.SetStartState((int)STATE.ST_LIVE_IN);
	}
	
	////////////////
	/// 상태 진행
	
	private void st_live_in()
	{
		rsqResource.I.Close();
		
		////////////////
		/// 현재 곡 정보
		rsqFileMusicUnit	musicUnit = rsqFileMusicPack.I.GetMusicUnit( rsqGameData.I.GetMusicID() );
		
		rsqResource.I.UnloadUnUsed();
		
		if( musicUnit != null )
		{
			// 보상 정보
			int	temp_User_EXP	= rsqFileSaveData.I.Get_EXP();
			int	temp_User_CUBE	= rsqFileSaveData.I.USER_CUBIC;
			int	temp_User_NOTE	= rsqFileSaveData.I.USER_NOTE;
			
			// 언락 체크용
			BMS_DIFFICULTY	temp_DIffLv_For_Unlock = BMS_DIFFICULTY.EASY;
			
			// Picks the difficulty whose unlock is checked: EASY maps to NORMAL, NORMAL to HARD,
			// and HARD to itself.
			switch( rsqGameData.I.GetCurrentBMSDifficulty() )
			{
			case BMS_DIFFICULTY.EASY:
				temp_DIffLv_For_Unlock	=	BMS_DIFFICULTY.NORMAL;
				break;
			case BMS_DIFFICULTY.NORMAL:
				temp_DIffLv_For_Unlock	=	BMS_DIFFICULTY.HARD;
				break;
			case BMS_DIFFICULTY.HARD:
				temp_DIffLv_For_Unlock	=	BMS_DIFFICULTY.HARD;
				break;
			}
			
			// 언락 체크용 : 지금 모드의 언락 여부
			bool	temp_bIsUnlockConditionMode	= rsqFileSaveData.I.IsUnlockCondition( temp_DIffLv_For_Unlock );
			
			////////////////
			/// 결과 분석
			m_nMiss		= rsqGameData.I.GetPlay_NumHitResult( HIT_RESULT.MISS );
			m_nFast_Slow= rsqGameData.I.GetPlay_NumHitResult( HIT_RESULT.SLOW ) + rsqGameData.I.GetPlay_NumHitResult( HIT_RESULT.FAST );
			m_nGreat	= rsqGameData.I.GetPlay_NumHitResult( HIT_RESULT.GREAT );
			m_nExcellent= rsqGameData.I.GetPlay_NumHitResult( HIT_RESULT.EXCELLENT );
			// Fast and slow hits are counted together; the total is the sum of all four
			// judgements, so a play with none gives 0.
			m_nTotal	= m_nExcellent + m_nGreat + m_nFast_Slow + m_nMiss;
			// No miss counts as an all combo, and that includes a play with no judgements at all.
			if( m_nMiss == 0 )
			{
				m_bAllCombo	= true;
			}
			
			// 기존 기록 - 난이도, 콤보, 점수
			m_iDiff				= (int)rsqGameData.I.GetCurrentBMSDifficulty();
			// The old bests for this difficulty are read before UpdateMusicPlayRecord is called
			// further down.
			m_exist_maxCombo	= musicUnit.m_maxCombo[m_iDiff];
			m_exist_maxScore	= musicUnit.m_maxScore[m_iDiff];
			m_exist_maxScore_A	= musicUnit.m_maxScore_A[m_iDiff];
			m_exist_maxScore_B	= musicUnit.m_maxScore_B[m_iDiff];
			m_exist_maxScore_C	= musicUnit.m_maxScore_C[m_iDiff];
			
			// 현재 결과 - 올콤보, 점수
			m_curScore_BeforeAllcomboBonus	= rsqGameData.I.GetPlay_Score();
			m_curScore			= rsqGameData.I.GetPlay_Score();
			m_curScore_A		= rsqGameData.I.GetPlay_Score_A();
			m_curScore_B		= rsqGameData.I.GetPlay_Score_B();
			m_curScore_C		= rsqGameData.I.GetPlay_Score_C();
			
			m_curCombo			= rsqGameData.I.GetPlay_MaxCombo();
			
			// Step 계산
			float	temp_stepValue = (m_curScore_BeforeAllcomboBonus - m_exist_maxScore) / 21.0f;
			float	temp_comboStepValue = (m_curCombo - m_exist_maxCombo) / 21.0f;
			for( int i = 0; i < 20; ++i )
			{
				// Step별 점수
				m_iScoreStep[i] = m_exist_maxScore + (int)( temp_stepValue * ( i + 1 ) );
				// Step별 콤보
				m_iComboStep[i] = m_exist_maxCombo + (int)( temp_comboStepValue * ( i + 1 ) );
			}
			
			// 달성률계산
			float hitValue	= rsqFunc.GetBalancedTotalHit( m_nExcellent, m_nGreat, m_nFast_Slow, m_nMiss );
			// Guards the division; otherwise the rate is the balanced hit value as a percentage of
			// all notes, so 450 out of 500 gives 90.0.
			if( m_nTotal == 0 )
			{
				m_nTotalRate = 0.0f;
			}
			else
			{
				m_nTotalRate	= ( hitValue * 100 ) / m_nTotal;
			}
			
			// 최종 등급
			m_rank	= rsqFunc.GetPlayRank( m_nTotal, m_nExcellent, hitValue );
				
			////////////////
			/// 결과 출력
			if( m_bAllCombo )
			{
				// The bonus depends on the rank just computed. It is added to m_curScore before
				// anything is saved, so records, high score and rewards all use the score that
				// includes the bonus.
				m_allcomboBonus				= rsqFunc.GetAllComboBonus( m_rank );
				text_AllComboBonus.SetText	( "All Combo Bonus  +" + m_allcomboBonus );
				
				m_curScore				+= m_allcomboBonus;		// 최종점수에 가산
			}
			
			////////////////
			/// 데이터 저장 - 이곳에서 최종점수가 들어감
			rsqFileMusicPack.I.UpdateMusicPlayRecord( musicUnit, (BMS_DIFFICULTY)m_iDiff, 1, m_curScore, 0, 0, 0, m_curCombo, (m_nMiss==0), true, m_rank );
			rsqGameData.I.UpdateHighestScore( m_curScore, m_curCombo );
			// Sets achievement-style flags for a max combo of at least 1000, 30 or more misses,
			// ending with boost x5, and having used each boost from x2 to x5 at least once.
			if( m_curCombo >= 1000 )
			{
				rsqFileSaveData.I.SetRecord_Over100Combo();
			}
			if( m_nMiss >= 30 )
			{
				rsqFileSaveData.I.SetRecord_30Miss();
			}
			
			// 불끝마
			if( rsqGameData.I.GetPlay_BoostValue() == BOOST_VALUE.USE_X5 )
			{
				rsqFileSaveData.I.SetRecord_EndWithBoostX5();
			}
			
			if( ( rsqGameData.I.GetNumBoostUse( (int)BOOST_VALUE.USE_X2 ) > 0 ) &&
				( rsqGameData.I.GetNumBoostUse( (int)BOOST_VALUE.USE_X3 ) > 0 ) &&
				( rsqGameData.I.GetNumBoostUse( (int)BOOST_VALUE.USE_X4 ) > 0 ) &&
				( rsqGameData.I.GetNumBoostUse( (int)BOOST_VALUE.USE_X5 ) > 0 ) )
			{
				rsqFileSaveData.I.SetRecord_EndWithAllBoost();
			}
			
			
			rsqGameData.I.SetMusicDownloadComplete();
			
			rsqFileMusicPack.I.Save();
			rsqFileSkinPack.I.UpdatePlayRecord( rsqGameData.I.GetSID() );
			
			// 보상
			m_bLevelUP= rsqFileSaveData.I.SetPlayData(
				true,
				m_rank,
				rsqGameData.I.GetPlay_TotalCombo(),
				m_curScore,
				rsqGameData.I.GetCurrentBMSDifficulty(),
				musicUnit.m_MID,
				0.0f
			);
			
			rsqFileSaveData.I.Save();
			// EXP, cubic and note were captured before SetPlayData and Save and are compared after
			// them, so these deltas hold only what this play earned.
			m_dExp	= rsqFileSaveData.I.Get_EXP()		- temp_User_EXP;
			m_dCubic= rsqFileSaveData.I.USER_CUBIC	- temp_User_CUBE;
			m_dNote	= rsqFileSaveData.I.USER_NOTE	- temp_User_NOTE;
			
			// 언락 암시 가동!
			if( temp_bIsUnlockConditionMode == false )
			{
				// The hint is raised only when the next difficulty was locked before this play and
				// unlocked after it, so replays on a level that is already open show nothing.
				if( rsqFileSaveData.I.IsUnlockCondition( temp_DIffLv_For_Unlock ) )
				{
					m_bUnlockNextLevel	= true;		// 다음 레벨 난이도가 열림
				}
			}
			
			////////////////
			/// 등급별 액션
				// 임시
				rankMesh__SSS.Hide();
				// All rank meshes start hidden; ShowRankMesh in st_live reveals the one for
				// m_rank.
				rankMesh__SS.Hide();
				rankMesh__S.Hide();
				rankMesh__A.Hide();
				rankMesh__B.Hide();
				rankMesh__C.Hide();
				rankMesh__F.Hide();
			// ... 임시
			
			////////////////
			/// 배경 색
			bgManager.SetBGColor( colorBG_Normal );
			// Neutral colours stay in place until st_live applies the colours for the rank.
			rankCircleMesh.SetColor( colorRankMesh_Circle_Normal );
			rankCircleMesh_Small.SetColor( colorRankMesh_Circle_Normal_Small );
			
			////////////////
			/// 기존 기록(기준) - Score, Combo
			textScore.Show		();
			// Score and combo first show the old bests in the previous-record colour, and the
			// count-up then replaces them.
			textScore.SetText( m_exist_maxScore.ToString() );
			textScore.SetTextColor( colorPrevRecord );
			
			textCombo.Show		();
			textCombo.SetText( m_exist_maxCombo.ToString() );
			textCombo.SetTextColor( colorPrevRecord );
			
			////////////////
			/// 결과 판정 - 올콤보, Excellent, Great, Fast&Slow, Miss
			mark_AllCombo.Hide();
			
			// Counts start at 0 and are revealed one per tick in st_print_hit_count.
			textHit_Excellent	.SetText( "0" );
			textHit_Excellent	.SetTextColor( colorTextHit );
			textHit_Great		.SetText( "0" );
			textHit_Great		.SetTextColor( colorTextHit );
			textHit_FastNSlow	.SetText( "0" );
			textHit_FastNSlow	.SetTextColor( colorTextHit );
			textHit_Miss		.SetText( "0" );
			textHit_Miss		.SetTextColor( colorTextHit );
			
			textHit_TotalRate	.SetText( "0.0" );
			textHit_TotalRate	.SetTextColor( colorComboRate );
			
			////////////////
			/// 곡 정보 - title, singer, level
			info_MusicTitle	.Show();
			// A title longer than 9 by the Korean-based length measure is cut to its first 9
			// characters plus two dots; the singer gets the same treatment.
			if( rsqFunc.GetTextLengthBasedKorean( musicUnit.m_title ) > 9 )
			{
				info_MusicTitle.SetText( musicUnit.m_title.Substring(0,9) + ".." );
			}
			else
			{
				info_MusicTitle.SetText( musicUnit.m_title );
			}
			
			info_MusicSinger.Show();
			if( rsqFunc.GetTextLengthBasedKorean( musicUnit.m_singer ) > 9 )
			{
				info_MusicSinger.SetText( musicUnit.m_singer.Substring(0,9) + ".." );
			}
			else
			{
				info_MusicSinger.SetText( musicUnit.m_singer );
			}
			
			for( int i = 0; i < info_MusicLevel.Length; ++i )
			{
				if( ( i + 1 ) == musicUnit.m_difficulty[m_iDiff] )
				{
					info_MusicLevel[i]	.Show();
				}
				else
				{
					info_MusicLevel[i]	.Hide();
				}
			}
			
			////////////////
			/// 각종 Mark 초기화
			mark_AllCombo	.Hide();
			mark_NewRecord	.Hide();
			mark_ScoreUp	.Hide();
			mark_ScoreDown	.Hide();
			mark_ComboUp	.Hide();
			mark_ComboDown	.Hide();
			
			text_AllComboBonus.Hide();
			
			////////////////
			buttonBack	.Off(true);
			m_btn_Retry	.Off(true);
			buttonShop	.Off(true);
			
			////////////////
			// 포인트 초기화
			text_MyPoint.SetText		( "" + rsqFileSaveData.I.USER_NOTE );
			
			////////////////
			// 보상 메쉬 등급 판정 및 준비
				// 리워드 도착 위치를 화면 좌측 끝으로 맞춤
				Vector3	temp_endPos	= rsqFunc.ScreenPosToWorldPos( new Vector2( 0.0f, 0.5f * rsqDefine.SCREEN_HEIGHT ), rewardPos_End.GetPosition().z );
				temp_endPos.y	= rewardPos_End.GetPosition().y;
				temp_endPos.z	= rewardPos_End.GetPosition().z;
				// The reward group is then moved to the end tag, the box button is placed at the
				// button tag, and the group is sent back to the start tag; from there
				// UpdateBeyondState slides it in once the reward request completes.
				rewardPos_End.transform.Translate( temp_endPos - rewardPos_End.GetPosition(), Space.World );
			
				// 리워드 메쉬 리셋
				rewardGroup.Translate( rewardPos_End.GetPosition()		- rewardGroup.position, Space.World );
				
				// 리워드 버튼 위치 설정
				buttonReward_MBox.SetPos( rewardPos_Button.GetPosition() );
				
				// 위치 원위치
				rewardGroup.Translate( rewardPos_Start.GetPosition()	- rewardGroup.position, Space.World );
				
				// 등급
				int	temp_rewardValue	= Random.Range( 0, 10000 );
				// Random.Range with ints returns 0 to 9999. The mystery box takes 60 percent (0 to
				// 5999), one note 30 percent (6000 to 8999) and five notes the last 10 percent.
				// Only the box tier enables its button.
				if( temp_rewardValue < 6000 )
				{
					rewardMesh_MBox.Show();
					m_rewardType	= REWARD_TYPE.MYSTERY_BOX;
					m_bRewardButtonEnable	= true;
				}
				else if( temp_rewardValue < 9000 )
				{
					m_rewardType	= REWARD_TYPE.NOTE_1;
					rewardMesh_Note1.Show();
				}
				else
				{
					m_rewardType	= REWARD_TYPE.NOTE_5;
					rewardMesh_Note5.Show();
				}
				
			// ... 보상 메쉬 등급 판정 및 준비
			
			////////////////
			/// 보상 등급 준비
			m_st_reward	= ST_SUB__REWARD_NEWS_FEED.ST_REWARD__READY;
			
			////////////////
			/// 뉴스 피드 이벤트 판별 및 등록
				// 이벤트 판단 : 첫곡, 레벨 상승, 올콤보, SSS 등급, 하이스코어
				bool	temp_bEvent_OverALevel	= false;
				// Candidate events are gathered first, and one of them is picked below by
				// priority.
				bool	temp_bEvent_FirstPlay	= false;
				bool	temp_bEvent_AllCombo	= false;
				bool	temp_bEvent_SSSRank		= false;
				bool	temp_bEvent_HighScore	= false;
			
				// 기록 저장 후의 플레이 횟수로 첫 플레이 판단
				if( ( musicUnit.m_nPlay[0] + musicUnit.m_nPlay[1] + musicUnit.m_nPlay[2] ) == 1 )
				{
					// The play counts over the three difficulties are read after the record
					// update, so a total of 1 means this was the first play of the song.
					temp_bEvent_FirstPlay	= true;
				}
			
				if( rsqFileSaveData.I.IsNewsFeedAvailable_Rank( m_rank ) )
				{
					temp_bEvent_OverALevel	= true;
				}
				
				if( ( m_bAllCombo ) &&
					( rsqFileSaveData.I.IsNewsFeedAvailable_AllCombo() ) )
				{
					temp_bEvent_AllCombo	= true;
				}
			
				if( m_rank == PLAY_RANK.SSS )
				{
					temp_bEvent_SSSRank		= true;
				}
				
				if( ( m_exist_maxScore < m_curScore ) &&
					( m_exist_maxScore != 0 ) )
				{
					// A high score counts only when an earlier best existed, so a first clear with
					// no earlier best is not a high-score event.
					temp_bEvent_HighScore	= true;
				}
				
				// 중첩 체크
				bool			temp_bOption_AllowNews	= false;
				// Priority runs SSS rank, then all combo, over-a-level rank, high score and first
				// play; each later check runs only when nothing has been chosen yet. The all-combo
				// and rank news-feed flags in the save data are updated only when their event is
				// the one chosen.
				NEWS_FEED_EVENT	temp_chosenEvent		= NEWS_FEED_EVENT.ALL_COMBO__FM;
			
				if( temp_bEvent_SSSRank )
				{
					temp_bOption_AllowNews	= true;
					temp_chosenEvent		= NEWS_FEED_EVENT.SSS_GRADE__ET;
				}
				
				if( ( temp_bEvent_AllCombo ) &&
					( temp_bOption_AllowNews == false ) )
				{
					temp_bOption_AllowNews	= true;
					temp_chosenEvent		= NEWS_FEED_EVENT.ALL_COMBO__FM;
					
					rsqFileSaveData.I.SetNewsFeedUpdate_AllCombo();
				}
				
				if( ( temp_bEvent_OverALevel ) &&
					( temp_bOption_AllowNews == false ) )
				{
					temp_bOption_AllowNews	= true;
					temp_chosenEvent		= NEWS_FEED_EVENT.OVER_A_LEVEL__FG;
					
					rsqFileSaveData.I.SetNewsFeedUpdate_Rank( m_rank );
				}
				
				if( ( temp_bEvent_HighScore ) &&
					( temp_bOption_AllowNews == false ) )
				{
					temp_bOption_AllowNews	= true;
					temp_chosenEvent		= NEWS_FEED_EVENT.UPDATE_RECORD__WITH_HIGH_SCORE;
				}
				
				if( ( temp_bEvent_FirstPlay ) &&
					( temp_bOption_AllowNews == false ) )
				{
					temp_bOption_AllowNews	= true;
					temp_chosenEvent		= NEWS_FEED_EVENT.FIRST_PLAY__FM;
				}
				
				// News-feed difficulty labels are ROOKIE for EASY, SENIOR for NORMAL and MASTER
				// for HARD; ROOKIE also covers any other value.
				string	temp_baseLevel = "ROOKIE";
				
				// 뉴스피드 제한 조건확인, 대응 레벨설정
				switch( rsqGameData.I.GetCurrentBMSDifficulty() )
				{
				case BMS_DIFFICULTY.EASY:	temp_baseLevel = "ROOKIE";	break;
				case BMS_DIFFICULTY.NORMAL:	temp_baseLevel = "SENIOR";	break;
				case BMS_DIFFICULTY.HARD:	temp_baseLevel = "MASTER";	break;
				}
				
				// 뉴스피드 준비
				m_bNewsFeed	= false;
				// Title, singer, rank and score are copied into fields here, so the send in
				// UpdateBeyondState does not have to read them again.
				if( ( temp_bOption_AllowNews ) &&
					( rsqFileSaveData.I.IsAuthenticatedUser() ) )
				{
					m_bNewsFeed					= true;
					
					// 이벤트
					m_newsFeedEvent				= temp_chosenEvent;
					
					// 속성설정
					m_newsFeedEvent_Rank		= m_rank;
					m_newsFeedEvent_Title		= musicUnit.m_title;
					m_newsFeedEvent_Singer		= musicUnit.m_singer;
					m_newsFeedEvent_Difficulty	= temp_baseLevel;
					m_newsFeedEvent_Score		= m_curScore;
				}
			// ... 뉴스 피드 이벤트 판별 및 등록
			
			ChangeObjState( (int)STATE.ST_PRINT_HIT_COUNT );
		}
		else
		{
			// Without a music unit nothing is saved. m_exitState still holds its default RETRY, so
			// st_live_out loads the game loading level.
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
	}
	
	/// <summary>
	/// Reveals one hit count every 0.06 s, in the order Excellent, Great, Fast and Slow, Miss,
	/// while the rate counts up from 0 over 1.2 s. It moves on once the rate time has passed and at
	/// least five ticks have elapsed.
	/// </summary>
	private	void st_print_hit_count()
	{
		if( m_bFirstFrame )
		{
			sound_RateUp.Play();
			
			m_iResultAni	= 0;
			m_ctResultAniStep	= 0.0f;
			m_tResultAniStepLength	= 0.06f;
			
			m_ctResultAniRate	= 0.0f;
			m_tResultAniRateLength	= 1.2f;
		}
		m_ctResultAniStep += Time.deltaTime;
		m_ctResultAniRate += Time.deltaTime;
		
		// 판단카운트
		if( m_ctResultAniStep > m_tResultAniStepLength )
		{
			m_ctResultAniStep	= 0.0f;
			
			++m_iResultAni;
			switch( m_iResultAni )
			{
			case 1:
				textHit_Excellent	.SetText( m_nExcellent.ToString() );
				break;
			case 2:
				textHit_Great		.SetText( m_nGreat.ToString() );
				break;
			case 3:
				textHit_FastNSlow	.SetText( m_nFast_Slow.ToString() );
				break;
			case 4:
				textHit_Miss		.SetText( m_nMiss.ToString() );
				break;
			}
		}
		
		// 달성률
		if( m_ctResultAniRate < m_tResultAniRateLength )
		{
			float	temp_temp_rate = rsqFunc.Interpolation_Acc( 0.0f, m_nTotalRate, m_ctResultAniRate, m_tResultAniRateLength, -1.0f );
			// Formats the rate with one truncated decimal: for 87.46 the whole part is 87 and
			// (int)874.6 % 10 is 4, which gives 87.4.
			textHit_TotalRate.SetText( ( (int) temp_temp_rate ) + "." + ( (int) ( temp_temp_rate * 10 ) ) % 10 );
		}
		else
		{
			// A play made only of Excellents shows exactly 100.0 once the count-up ends.
			if( m_nTotal == m_nExcellent )
			{
				textHit_TotalRate.SetText( "100.0" );
			}
			else
			{
				textHit_TotalRate.SetText( ( (int) m_nTotalRate ) + "." + ( (int) ( m_nTotalRate * 10 ) ) % 10 );
			}
		}
		
		// 상태 변경
		if( ( m_ctResultAniRate > m_tResultAniRateLength ) &&
			( m_iResultAni >= 5 ) )
		{
			sound_RateUp.Stop();
			sound_Clear.Play();
			// The all-combo mark starts transparent, and UpdateBeyondState fades it in over
			// m_tAllComboMarkAni_Length.
			if( m_bAllCombo )
			{
				m_bAllComboMarkAni	= true;
				mark_AllCombo.Show();
				mark_AllCombo.SetImageAlpha( 0.0f );
			}
			
			ChangeObjState( (int)STATE.ST_PRINT_CURRENT_RECORD );
		}
	}
	
	/// <summary>
	/// Compares the pre-bonus score and the max combo with the old bests to pick an end colour and
	/// an up or down mark. It then steps through the 20 precomputed values every 0.03 s, blending
	/// the text colour from the previous-record colour toward that end colour.
	/// </summary>
	private void st_print_current_record()
	{
		if( m_bFirstFrame )
		{
			m_iResultAni			= 0;
			m_ctResultAniStep		= 0.0f;
			m_tResultAniStepLength	= 0.03f;
			
			// 상대 색
			m_colorScore_Prev		= this.colorPrevRecord;
			m_colorCombo_Prev		= this.colorPrevRecord;
			
			// An equal value gets the same colour as the best but no mark.
			if( m_curScore_BeforeAllcomboBonus > m_exist_maxScore )
			{
				m_colorScore_Next	= colorCurRecord_Over;
				m_bScoreDeltaMark_UP= true;
				
				m_bDeltaMarkAni		= true;
				mark_ScoreUp.Show	();
				mark_ScoreUp.SetImageAlpha( 0.0f );
			}
			else if( m_curScore_BeforeAllcomboBonus == m_exist_maxScore )
			{
				m_colorScore_Next	= colorCurRecord_Same;
			}
			else
			{
				m_colorScore_Next	= colorCurRecord_Under;
				m_bScoreDeltaMark_DOWN	= true;
				
				m_bDeltaMarkAni		= true;
				mark_ScoreDown.Show	();
				mark_ScoreDown.SetImageAlpha( 0.0f );
			}
			
			if( m_curCombo > m_exist_maxCombo )
			{
				m_colorCombo_Next	= colorCurRecord_Over;
				m_bComboDeltaMark_UP= true;
				
				m_bDeltaMarkAni		= true;
				mark_ComboUp.Show	();
				mark_ComboUp.SetImageAlpha( 0.0f );
			}
			else if( m_curCombo == m_exist_maxCombo )
			{
				m_colorCombo_Next	= colorCurRecord_Same;
			}
			else
			{
				m_colorCombo_Next	= colorCurRecord_Under;
				m_bComboDeltaMark_DOWN	= true;
				
				m_bDeltaMarkAni		= true;
				mark_ComboDown.Show	();
				mark_ComboDown.SetImageAlpha( 0.0f );
			}
			
			////////////////
			/// 초기화
			textScore.SetText( m_iScoreStep[0] + "" );
			textCombo.SetText( m_iComboStep[0] + "" );
		}
		
		m_ctResultAniStep	+= Time.deltaTime;
		
		if( m_ctResultAniStep > m_tResultAniStepLength )
		{
			m_ctResultAniStep	= 0.0f;
			
			++m_iResultAni;
			
			// Ticks 1 to 19 show the stored steps. Tick 20 equals the array length and shows the
			// exact values, then moves on to the bonus state after an all combo, or straight to
			// ST_LIVE otherwise.
			if( m_iResultAni < m_iScoreStep.Length )
			{
				textScore.SetText( m_iScoreStep[m_iResultAni] + "" );
				textCombo.SetText( m_iComboStep[m_iResultAni] + "" );
				
				textScore.SetTextColor( rsqFunc.Interpolation( this.m_colorScore_Prev	, this.m_colorScore_Next	, m_iResultAni, m_iScoreStep.Length ) );
				textCombo.SetTextColor( rsqFunc.Interpolation( this.m_colorCombo_Prev	, this.m_colorCombo_Next	, m_iResultAni, m_iComboStep.Length ) );
			}
			else
			{
				textScore.SetText( m_curScore_BeforeAllcomboBonus + "" );
				textCombo.SetText( m_curCombo + "" );
				
				textScore.SetTextColor( this.m_colorScore_Next );
				textCombo.SetTextColor( this.m_colorCombo_Next );
				
				if( m_bAllCombo )
				{
					ChangeObjState( (int)STATE.ST_ALL_COMBO_BONUS );
				}
				else
				{
					ChangeObjState( (int)STATE.ST_LIVE );
				}
			}
		}
	}
	
	/// <summary>
	/// Runs only after an all combo and lasts 1.5 s. For the first 60 percent (0.9 s) the bonus
	/// text blends from Start to End; in the remaining 0.6 s it blends back while the score counts
	/// from the pre-bonus value to m_curScore and its colour moves to the new end colour.
	/// </summary>
	private void st_all_combo_bonus()
	{
		if( m_bFirstFrame )
		{
			m_ctResultAniAllComboBonus	= 0.0f;
			m_tResultAniAllComboBonus_Length	= 1.5f;
			
			text_AllComboBonus.Show();
			text_AllComboBonus.SetTextColor( new Color( 0, 0, 0, 0 ) );
			
			// 점수 색 다시한번 변경할 수 있음
			m_colorScore_Prev = this.m_colorScore_Next;
			if( m_curScore > m_exist_maxScore )
			{
				m_colorScore_Next = colorCurRecord_Over;
				
				if( !m_bScoreDeltaMark_UP )
				{
					m_bScoreDeltaMark_UP = true;
					
					m_bDeltaMarkAni = true;
					mark_ScoreUp.Show();
					mark_ScoreUp.SetImageAlpha( 0.0f );
					
					if( m_bScoreDeltaMark_DOWN )
					{
						mark_ScoreDown.Hide();
						m_bScoreDeltaMark_DOWN = false;
					}
				}
			}
			else if( m_curScore_BeforeAllcomboBonus == m_exist_maxScore )
			{
				m_colorScore_Next = colorCurRecord_Same;
			
				if( m_bScoreDeltaMark_UP )
				{
					mark_ScoreUp.Hide();
					m_bScoreDeltaMark_UP	= false;
				}
				
				if( m_bScoreDeltaMark_DOWN )
				{
					mark_ScoreDown.Hide();
					m_bScoreDeltaMark_DOWN	= false;
				}
			}
			else
			{
				m_colorScore_Next = colorCurRecord_Under;
				
				if( !m_bScoreDeltaMark_DOWN )
				{
					m_bScoreDeltaMark_DOWN = true;
					
					m_bDeltaMarkAni = true;
					mark_ScoreDown.Show();
					mark_ScoreDown.SetImageAlpha( 0.0f );
					
					if( m_bScoreDeltaMark_UP )
					{
						mark_ScoreUp.Hide();
						m_bScoreDeltaMark_UP = false;
					}
				}
			}
		}
		
		// 누적시간 갱신
		m_ctResultAniAllComboBonus += Time.deltaTime;
		
		// :: 연출재생
		if( m_ctResultAniAllComboBonus < m_tResultAniAllComboBonus_Length )
		{
			// 60% 텍스트 Blink > 연출 점수 올라감
			if( m_ctResultAniAllComboBonus < ( m_tResultAniAllComboBonus_Length * 0.6f ) )
			{
				float	temp_time = m_ctResultAniAllComboBonus;
				float	temp_length = ( m_tResultAniAllComboBonus_Length * 0.6f );
				
				text_AllComboBonus.SetTextColor( rsqFunc.Interpolation_Acc( this.colorAllcomboBonus_Start, this.colorAllcomboBonus_End, temp_time, temp_length, -1 ) );
			}

			else
			{

				// Time is rebased to the start of the last 40 percent, so both interpolations run
				// from 0 to 0.6 s.
				float	temp_time = m_ctResultAniAllComboBonus - ( m_tResultAniAllComboBonus_Length * 0.6f );
				float	temp_length = ( m_tResultAniAllComboBonus_Length * 0.4f );
				
				text_AllComboBonus.SetTextColor( rsqFunc.Interpolation_Acc( this.colorAllcomboBonus_End, this.colorAllcomboBonus_Start, temp_time, temp_length, 1 ) );
				
				textScore.SetText( (int) rsqFunc.Interpolation_Acc( (float) m_curScore_BeforeAllcomboBonus, (float) m_curScore, temp_time, temp_length, -1 ) + "" );
				textScore.SetTextColor( rsqFunc.Interpolation_Acc( m_colorScore_Prev, m_colorScore_Next, temp_time, temp_length, +1 ) );
			}
		}
		
		// :: 연출종료
		else
		{
			// Sets the exact final score, so the display ends on m_curScore whatever the length of
			// the last frame was.
			text_AllComboBonus.Hide();
			textScore.SetText( m_curScore + "" );
			textScore.SetTextColor( this.m_colorScore_Next );
			
			ChangeObjState( (int)STATE.ST_LIVE );
		}
	}
	
	/// <summary>
	/// On entry it shows the rank effects, reports the earned EXP, cubic and note, shows the
	/// new-record mark if the score with the bonus beats the old best, clears the play data,
	/// uploads to Game Center and shows the unlock hint. After that it polls the buttons.
	/// </summary>
	private void st_live()
	{
		if( m_bFirstFrame )
		{
			////////////////
			/// 종결별 액션 시작
			this.ShowRankMesh();
				
			// 보상 UI 업데이트
			rsqApplication.I.TUX.Event_UserInfoUpdate( m_dExp, m_dCubic, m_dNote );
			
			////////////////
			/// 신기록 표시
			if( m_curScore > m_exist_maxScore )
			{
				m_bNewRecordMarkAni	= true;
				mark_NewRecord.Show	();
				mark_NewRecord.SetImageAlpha( 0.0f );
				
				sound_NewRecord.Play();
			}
			
			/////////////////
			/// 게임 데이터 초기화
			rsqGameData.I.InitPlayData();
			
			// 게임센터 업로드
			rsqApplication.I.NATIVE.GameCenterConnectAndUpload();
			
			////////////////
			/// 언락 암시
			if( m_bUnlockNextLevel )
			{
				this.ShowUnlockMessage();
			}
		}
		
		////////////////
		/// 입력 처리
		if( buttonBack.IsButtonStatusUp() || Input.GetKeyDown( KeyCode.Escape ) )
		{
			// Back or Escape always leads to music selection, and the button's touch status is
			// reset before leaving.
			buttonBack.InitButtonTouchStatus();
			
			m_exitState = EXIT_NEXT_STATE.SELECT_MUSIC;
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
		// 재도전 버튼
		else if( m_btn_Retry.IsButtonStatusUp() )
		{
			m_btn_Retry.InitButtonTouchStatus();
			
			// Retry and shop act only in single mode; in other modes the touch status is reset and
			// the press is ignored.
			if( rsqGameData.I.GetGameMode() == GAME_MODE.SINGLE )
			{
				m_exitState = EXIT_NEXT_STATE.RETRY;
				ChangeObjState( (int)STATE.ST_LIVE_OUT );
			}
		}
		// 재화 상점 버튼
		else if( this.buttonShop.IsButtonStatusUp() )
		{
			buttonShop.InitButtonTouchStatus();
			
			if( rsqGameData.I.GetGameMode() == GAME_MODE.SINGLE )
			{
				m_exitState = EXIT_NEXT_STATE.SHOP;
				ChangeObjState( (int)STATE.ST_LIVE_OUT );
			}
		}
	}
	
	private void st_live_out()
	{
		// Saves once more on entry and asks the application for the scene that matches
		// m_exitState; music selection goes to the main scene in single mode and to the
		// multiplayer selection otherwise.
		if( m_bFirstFrame )
		{
			////////////////
			/// 호출결과 저장
			rsqFileSaveData.I.Save();
			
			switch( m_exitState )
			{
			case EXIT_NEXT_STATE.RETRY:
				rsqApplication.I.ChangeAppState( this, rsqDefine.LEVEL__GAME_LOADING );
				break;
			case EXIT_NEXT_STATE.SELECT_MUSIC:
				if( rsqGameData.I.GetGameMode() == GAME_MODE.SINGLE )
				{
					rsqApplication.I.ChangeAppState( this, "scnTUX_Main" );
				}
				else
				{
					rsqApplication.I.ChangeAppState( this, rsqDefine.LEVEL__MULTI_SELECT_MUSIC );
				}
				
				break;
			case EXIT_NEXT_STATE.SHOP:
				rsqApplication.I.ChangeAppState( this, rsqDefine.LEVEL__SHOP__POINT );
				break;
			}
		}
	}
	
	////////////////
	/// 언락 암시
	
	private void ShowUnlockMessage()
	{
		///////////////	
		/// 드러낼 난이도 문구 보여주고 시작할 것
		string	tempDiffLvText	= string.Empty;
		// Names the difficulty just unlocked, matching the mapping in st_live_in: EASY opens
		// SENIOR, while NORMAL and HARD both name MASTER.
		switch( rsqGameData.I.GetCurrentBMSDifficulty() )
		{
		case BMS_DIFFICULTY.EASY:
			tempDiffLvText = "SENIOR";
			break;
		case BMS_DIFFICULTY.NORMAL:
			tempDiffLvText = "MASTER";
			break;
		case BMS_DIFFICULTY.HARD:
			tempDiffLvText = "MASTER";
			break;
		}
		
		///////////////
		/// Message 위치, text 설정
		text_UnlockNewLevel.Show();
		// The label is put in front of a string-table text. The colour starts at the hidden
		// colour, and UpdateBeyondState fades it toward color_UnlockText.
		text_UnlockNewLevel.SetText( tempDiffLvText + rsqStringTable.I.GetText( "다음레벨언락_내용" ) );
		text_UnlockNewLevel.SetTextColor( color_UnlockText_Hide );
		
		///////////////
		/// 시간 설정(최초 진입부터 2초로 설정)
		m_bAni_UnlockLevel      = true;
		
		m_tAni_UnlockLevel      = 0;
		// Replaces the field's 5 second default, so the fade lasts 2 seconds.
		m_tAniLength_UnlockLevel= 2.0f;
		m_color_UnlockLevel		= color_UnlockText_Hide;
	}
	
	///////////////
	/// RankMesh를 통한 상대 달성도 파악
	private void ShowRankMesh()
	{
		// Shows the mesh and effect of the achieved rank, plus its particles for every rank except
		// SS, and tints both circles. The background colour is set after a delay that grows as the
		// rank drops: 0.2 s for SSS to S, then 0.4, 0.6, 0.8 and 1.0 s for A to F. Only F plays
		// the bad sound.
		switch( (int)m_rank )
		{
		case (int)PLAY_RANK.SSS:
			rankMesh__SSS.Show();
			rankMesh__SSS.StartEffect();
			rankParticle__SSS.Emit();
			
			rankCircleMesh.SetColor( this.colorRankMesh_Circle_SSS );
			rankCircleMesh_Small.SetColor( this.colorRankMesh_Circle_SSS_Small );
			
			bgManager.SetBGColorDelayed( colorBG_SSS, 0.2f );
			sound_MarkEffectSound_Good.Play();
			break;
		case (int)PLAY_RANK.SS:
			rankMesh__SS.Show();
			rankMesh__SS.StartEffect();
			
			rankCircleMesh.SetColor( this.colorRankMesh_Circle_SS );
			rankCircleMesh_Small.SetColor( this.colorRankMesh_Circle_SS_Small );
			
			bgManager.SetBGColorDelayed( colorBG_SS, 0.2f );
			sound_MarkEffectSound_Good.Play();
			break;
		case (int)PLAY_RANK.S:
			rankMesh__S.Show();
			rankMesh__S.StartEffect();
			rankParticle__S.Emit();
			
			rankCircleMesh.SetColor( this.colorRankMesh_Circle_S );
			rankCircleMesh_Small.SetColor( this.colorRankMesh_Circle_S_Small );
			
			bgManager.SetBGColorDelayed( colorBG_S, 0.2f );
			sound_MarkEffectSound_Good.Play();
			break;
		case (int)PLAY_RANK.A:
			rankMesh__A.Show();
			rankMesh__A.StartEffect();
			rankParticle__A.Emit();
			
			rankCircleMesh.SetColor( this.colorRankMesh_Circle_A );
			rankCircleMesh_Small.SetColor( this.colorRankMesh_Circle_A_Small );
			
			bgManager.SetBGColorDelayed( colorBG_A, 0.4f );
			sound_MarkEffectSound_Good.Play();
			break;
		case (int)PLAY_RANK.B:
			rankMesh__B.Show();
			rankMesh__B.StartEffect();
			rankParticle__B.Emit();
			
			rankCircleMesh.SetColor( this.colorRankMesh_Circle_B );
			rankCircleMesh_Small.SetColor( this.colorRankMesh_Circle_B_Small );
			
			bgManager.SetBGColorDelayed( colorBG_B, 0.6f );
			sound_MarkEffectSound_Good.Play();
			break;
		case (int)PLAY_RANK.C:
			rankMesh__C.Show();
			rankMesh__C.StartEffect();
			rankParticle__C.Emit();
			
			rankCircleMesh.SetColor( this.colorRankMesh_Circle_C );
			rankCircleMesh_Small.SetColor( this.colorRankMesh_Circle_C_Small );
			
			bgManager.SetBGColorDelayed( colorBG_C, 0.8f );
			sound_MarkEffectSound_Good.Play();
			break;
		case (int)PLAY_RANK.F:
			rankMesh__F.Show();
			rankMesh__F.StartEffect();
			rankParticle__F.Emit();
			
			rankCircleMesh.SetColor( this.colorRankMesh_Circle_F );
			rankCircleMesh_Small.SetColor( this.colorRankMesh_Circle_F_Small );
			
			bgManager.SetBGColorDelayed( colorBG_F, 1.0f );
			sound_MarkEffectSound_Bad.Play();
			break;
		}
	}
	
	protected override void UpdateBeyondState()
	{
		// Handles the animations that outlive the individual states, then steps the reward and
		// news-feed sub-state, then slides the reward group.
		base.UpdateBeyondState();
		
		/////////////////
		/// Delta 표시 Mark
		if( m_bDeltaMarkAni )
		{
			m_tDeltaMark		+= Time.deltaTime;
			if( m_tDeltaMark > m_tDeltaMarkLength )
			{
				// The time wraps by subtracting the period rather than resetting to zero, which
				// keeps the leftover time and holds the pulse in phase.
				m_tDeltaMark	-= m_tDeltaMarkLength;
			}
			
				float	temp_value	= Mathf.Sin( rsqFunc.Interpolation( 0, Mathf.PI * 2, m_tDeltaMark, m_tDeltaMarkLength ) );
			
				// Sin yields -1 to 1, and adding 1 then halving turns that into an alpha of 0 to
				// 1: a sine of 0 gives 0.5 and a sine of 1 gives full alpha.
				temp_value = ( temp_value + 1.0f ) * 0.5f;
				
				if( m_bScoreDeltaMark_UP )
				{
					mark_ScoreUp.SetImageAlpha( temp_value );
				}
				if( m_bScoreDeltaMark_DOWN )
				{
					mark_ScoreDown.SetImageAlpha( temp_value );
				}
				if( m_bComboDeltaMark_UP )
				{
					mark_ComboUp.SetImageAlpha( temp_value );
				}
				if( m_bComboDeltaMark_DOWN )
				{
					mark_ComboDown.SetImageAlpha( temp_value );
				}
		}
		
		//////////////////
		/// AllCombo Mark
		if( m_bAllComboMarkAni )
		{
			// The outer check stops updates once the length is reached, and the inner one pins the
			// alpha to 1 on the frame that crosses it; the new-record mark below works the same
			// way.
			if( m_tAllComboMarkAni < m_tAllComboMarkAni_Length )
			{
				m_tAllComboMarkAni += Time.deltaTime;
				
				if( m_tAllComboMarkAni < m_tAllComboMarkAni_Length )
				{
					mark_AllCombo.SetImageAlpha( rsqFunc.Interpolation( 0.0f, 1.0f, m_tAllComboMarkAni, m_tAllComboMarkAni_Length ) );
				}
				else
				{
					mark_AllCombo.SetImageAlpha( 1.0f );
				}
			}
		}
		
		//////////////////
		/// New Record Mark
		if( m_bNewRecordMarkAni )
		{
			if( m_tNewRecordMarkAni < m_tNewRecordMarkAni_Length )
			{
				m_tNewRecordMarkAni += Time.deltaTime;
			
				if( m_tNewRecordMarkAni < m_tNewRecordMarkAni_Length )
				{
					mark_NewRecord.SetImageAlpha( rsqFunc.Interpolation( 0.0f, 1.0f, m_tNewRecordMarkAni, m_tNewRecordMarkAni_Length ) );
				}
				else
				{
					mark_NewRecord.SetImageAlpha( 1.0f );
				}
			}
		}
		
		//////////////////
		/// Unlock Message
		if( m_bAni_UnlockLevel )
		{
			if( m_tAni_UnlockLevel < m_tAniLength_UnlockLevel )
			{
				////////////////
				/// 갱신
				m_tAni_UnlockLevel += Time.deltaTime;
				
				// When the fade ends the flag is cleared and the full unlock colour is set, so
				// later calls skip this block.
				if( m_tAni_UnlockLevel < m_tAniLength_UnlockLevel )
				{
					float	temp_tTime		= m_tAni_UnlockLevel;
					float	temp_tLength	= m_tAniLength_UnlockLevel;
					
					
					m_color_UnlockLevel		= rsqFunc.Interpolation_Acc( color_UnlockText_Hide, color_UnlockText, temp_tTime, temp_tLength, -1 );
					text_UnlockNewLevel.SetTextColor( m_color_UnlockLevel );
				}
				else
				{
					m_bAni_UnlockLevel		= false;
					text_UnlockNewLevel.SetTextColor( color_UnlockText );
				}
			}
		}
		
		///////////////////
		/// Reward 동작관리
		switch( m_st_reward )
		{
		case ST_SUB__REWARD_NEWS_FEED.ST_LIVE_IN:
			break;
			
			////////////////
		case ST_SUB__REWARD_NEWS_FEED.ST_REWARD__READY:		// 판정준비 - 요청
			// The request is sent only once, because the sub-state moves to WAIT straight after
			// it.
			rsqApplication.I.NATIVE.RequestPlayReward( m_rewardType );
			
			m_st_reward	= ST_SUB__REWARD_NEWS_FEED.ST_REWARD__WAIT;
			break;
			
		case ST_SUB__REWARD_NEWS_FEED.ST_REWARD__WAIT:		// 판정대기
			// Polls the native loading status. On COMPLETE it starts the reward slide and, for the
			// mystery-box tier, enables the box button; on FAIL it skips both. Either result moves
			// on to the news feed, and any other status keeps waiting.
			if( rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.COMPLETE )
			{
				m_bRewardAni = true;
				m_tRewardAni = 0;
				
				////////////////
				/// 박스리워드가 있으면, 버튼 터치 활성화
				if( m_bRewardButtonEnable )
				{
					this.buttonReward_MBox.InitTouchState();
				}
				
				m_st_reward	= ST_SUB__REWARD_NEWS_FEED.ST_NEW_FEED;
			}
			else if( rsqApplication.I.NATIVE.GetLoadingStatus() == LOAD_PROCESS_STATUS.FAIL )
			{
				m_st_reward	= ST_SUB__REWARD_NEWS_FEED.ST_NEW_FEED;
			}
			break;
			
			////////////////
		case ST_SUB__REWARD_NEWS_FEED.ST_NEW_FEED:		// 판정완료 - 뉴스피드
			if( m_bNewsFeed )
			{
				// Sends the event prepared in st_live_in only when one was chosen and allowed; the
				// sub-state then finishes either way.
				rsqApplication.I.NATIVE.SendNewsFeed( m_newsFeedEvent, m_newsFeedEvent_Rank, m_newsFeedEvent_Title, m_newsFeedEvent_Singer, m_newsFeedEvent_Difficulty, m_newsFeedEvent_Score );
			}
			
			m_st_reward	= ST_SUB__REWARD_NEWS_FEED.ST_COMPLETE;
			break;
			
			////////////////
		case ST_SUB__REWARD_NEWS_FEED.ST_COMPLETE:		// 보상 끝 - 아무 행위도 없음
			if( ( m_bRewardButtonEnable ) &&
				( buttonReward_MBox.GetButtonTouchState() == TOUCH_STATE.UP ) )
			{
			}
			break;
		}
		
		//////////////////
		// Reward 상황
		if( m_bRewardAni )
		{
			// Slides the reward group from the start tag to the end tag over 1.5 s by translating
			// it by the difference from its current position, then snaps it to the end tag and
			// stops.
			m_tRewardAni += Time.deltaTime;
			
			if( m_tRewardAni < m_tRewardAni_Length )
			{
				rewardGroup.Translate	( rsqFunc.Interpolation_Acc(rewardPos_Start.GetPosition(), rewardPos_End.GetPosition(), m_tRewardAni, m_tRewardAni_Length, -1 ) - rewardGroup.position, Space.World );
			}
			else
			{
				rewardGroup.Translate	( rewardPos_End.GetPosition() - rewardGroup.position, Space.World );
				m_bRewardAni = false;
			}	
		}
	}
	
	
	private void OnApplicationPause(bool pause)
	{
		// Unity calls this when the app pauses and resumes. On pause it leaves through the pause
		// state change to music selection for the current game mode; on resume nothing happens.
		if( pause )
		{
			if( rsqGameData.I.GetGameMode() == GAME_MODE.SINGLE )
			{
				rsqApplication.I.ChangeAppState_ToPauseState( this, rsqDefine.LEVEL__SELECT_MUSIC );
			}
			else
			{
				rsqApplication.I.ChangeAppState_ToPauseState( this, rsqDefine.LEVEL__MULTI_SELECT_MUSIC );
			}
		}
	}
	
	////////////////
	/// 시스템
	private enum EXIT_NEXT_STATE : int
	{
		/// <summary>
		/// RETRY is the default value of m_exitState until a button in st_live sets it.
		/// </summary>
		RETRY,
		SELECT_MUSIC,
		SHOP,
	};
	
	private enum STATE : int
	{
		/// <summary>
		/// Each value is registered to its handler in Initialize, and ST_LIVE_IN is the start
		/// state.
		/// </summary>
		ST_LIVE_IN,
		ST_PRINT_HIT_COUNT,
		ST_PRINT_CURRENT_RECORD,
		ST_ALL_COMBO_BONUS,
		ST_LIVE,
		ST_LIVE_OUT,
	};

	////////////////
	/// 보상 & 뉴스피드
	private enum ST_SUB__REWARD_NEWS_FEED : int
	{
		/// <summary>
		/// ST_LIVE_IN is the default and does nothing; st_live_in sets ST_REWARD__READY, and each
		/// later value is entered once, in order.
		/// </summary>
		ST_LIVE_IN,
		ST_REWARD__READY,
		ST_REWARD__WAIT,
		ST_NEW_FEED,
		ST_COMPLETE,
	};
}
