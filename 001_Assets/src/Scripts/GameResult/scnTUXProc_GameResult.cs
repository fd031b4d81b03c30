/*****************************************************************
*	심각한 버그가 없다면, InitializeProcState() 함수에서 모든 State 들의 배치가 끝난다.
*	ProcBase 의 UpdateBeyondState() 를 override 하는 경우 State 의 Tick() 들이 처리된 이후에 처리될 업데이트를 부여할 수 있다. Post-Tick 같은 개념.
*	
*	//////////////////////////////////////////////////////////////
*
*	각 state 의 시작에 if ( m_bFirstFrame ) { } 모셔오고 시작.
*
*	state 가 시작할 때 최초로 실행되는 부분에 m_bFirstFrame 이 사용되기 때문에 사용하면 안된다.
*
************************************************************************/

using UnityEngine;

/******************************************************
* #1. 클래스 정의
******************************************************/

public class scnTUXProc_GameResult : rsqTUX_ProcBase
{
	/******************************************************
	* #1. 멤버 정의
	******************************************************/

	private enum STATE : int
	{
		/// <summary>
		/// The states run in the order listed: each intro state hands off to the next, and
		/// ReturnEvent_List (== ST_LIVE) and UpdateServerData (&gt;= ST_LIVE) compare against these
		/// integer values, so ST_LIVE must stay after every animation state and before ST_LIVE_OUT.
		/// </summary>
		ST_READY = 0,
		ST_ANI_LIVE_IN,
		ST_ANI_ENTER_PANELS,
		ST_ANI_PRINT_CURRENT_RECORD,
		ST_ANI_ALL_COMBO_BONUS,
		ST_ANI_ADDED_SCORE,
		ST_LIVE,
		ST_LIVE_OUT,
	}


	/// <summary>
	/// Indexes the two-element tag arrays tagPos_NewRecordAni and tagPos_AllComboAni: PREV is where
	/// their soft animation starts and LIVE where it comes to rest, and NUM equals the array
	/// length.
	/// </summary>
	private enum TAG_POS : int
	{
		PREV = 0,
		LIVE,
		NUM,
	}


	/********
	* Const
	*/

	private Color colorHide = new Color ( 1, 1, 1, 0 );
	/// <summary>
	/// colorHide and colorShow are the start and end tints passed to every StartSoftAni here, so
	/// panels and marks fade from transparent white to opaque white while they move.
	/// </summary>
	private Color colorShow = new Color ( 1, 1, 1, 1 );



	/********
	* 유니티 배치 변수
	*/



	public rsqMeshController cuttonMesh;
	public rsqTUX_GroupBase categoryGroup;

	public rsqMeshController rankMesh__SSS;
	public rsqMeshController rankMesh__SS;
	public rsqMeshController rankMesh__S;
	public rsqMeshController rankMesh__A;
	public rsqMeshController rankMesh__B;
	public rsqMeshController rankMesh__C;
	public rsqMeshController rankMesh__F;

	public rsqParticleGroupController rankParticle__SSS;
	public rsqParticleGroupController rankParticle__SS;
	public rsqParticleGroupController rankParticle__S;
	public rsqParticleGroupController rankParticle__A;
	public rsqParticleGroupController rankParticle__B;
	public rsqParticleGroupController rankParticle__C;
	public rsqParticleGroupController rankParticle__F;


	public rsqMeshController BG_Mesh_SSS_to_S;
	public rsqMeshController BG_Mesh_A_to_C;
	public rsqMeshController BG_Mesh_F;

	//편의상 접근 위해서.
	public Color colorBG_Highlight = new Color ( 1, 1, 1, 1 );
	/// <summary>
	/// Once ST_LIVE begins, the kept background mesh fades from colorBG_Highlight to colorBG_Live
	/// over timeBGHighLight seconds, with accBGhighlight as the acceleration value of the
	/// interpolation.
	/// </summary>
	public Color colorBG_Live = new Color ( 0.25f, 0.25f, 0.25f, 1 );


	public float timeBGHighLight = 1.0f;

	public float accBGhighlight;


	/// <summary>
	/// Indexed by the difficulty value read in ReadyResult; only the entry equal to m_iDiff stays
	/// shown.
	/// </summary>
	public rsqTUX_GroupBase[] difficultyGroup = new rsqTUX_GroupBase[3];


	public rsqTUX_GroupBase musicInfo_AlbumGroup;
	public rsqTUX_Graphic musicInfo_AlbumImage;

	public rsqTUX_GroupBase musicInfo_TextGroup;
	public rsqTUX_Text musicInfo_Text_Title;
	public rsqTUX_Text musicInfo_Text_Singer;


	//스킨을 사용하여 말단 개체들의 위치, 크기 등이 조절될 때를 대비해서 Tag 를 사용하자.

	public rsqTagController[] cameraAniPos = new rsqTagController[2];
	/// <summary>
	/// Length in seconds of the camera move from cameraAniPos[0] to cameraAniPos[1] in
	/// st_ani_live_in.
	/// </summary>
	public float timeAni_CameraIntro = 0.7f;


	public UnityEngine.Transform cameraTransform;


	public rsqTUX_Graphic	titleResult;

	/********
	* 패널 등장 애니
	*/

	public rsqTUX_NormalGroup[] rightPanelGroup = new rsqTUX_NormalGroup[3];

	/// <summary>
	/// Panel idx slides from tagPos_RightPanel_Prev[idx] to tagPos_RightPanel_Next[idx] over
	/// timeAni_RightPanel[idx] with acceleration accAni_RightPanel[idx]; all four arrays are walked
	/// with idx 0 to 2, so each needs three entries.
	/// </summary>
	public rsqTUX_Tag[] tagPos_RightPanel_Prev = new rsqTUX_Tag[3];
	public rsqTUX_Tag[] tagPos_RightPanel_Next = new rsqTUX_Tag[3];

	public float[] timeAni_RightPanel = new float[3];
	public float[] accAni_RightPanel = new float[3];



	public rsqTUX_NumberGroup scoreNumber;
	public rsqTUX_NumberGroup comboNumber;
	public rsqTUX_NumberGroup hitNumber_Excellent;
	public rsqTUX_NumberGroup hitNumber_Great;
	public rsqTUX_NumberGroup hitNumber_FastSlow;
	public rsqTUX_NumberGroup hitNumber_Miss;
	public rsqTUX_NumberGroup comboRate_Int;
	public rsqTUX_NumberGroup comboRate_Float;
	public rsqTUX_Graphic comboRate_Gauge;

	/// <summary>
	/// One gauge value per rank value 0 to 6, seven entries in all; ReadyResult indexes it directly
	/// with m_rank and m_rank - 1 to turn the hit rate into a gauge fill.
	/// </summary>
	public float[] ComboRateGaugeStep = new float[7];

	public rsqTUX_NormalGroup newRecordGroup;

	public rsqTUX_Tag[] tagPos_NewRecordAni = new rsqTUX_Tag[2];

	public rsqTUX_NormalGroup allComboBonusGroup;

	public rsqTUX_Tag[] tagPos_AllComboAni = new rsqTUX_Tag[2];

	public rsqParticleGroupController particle_NewRecordEffect;

	public rsqParticleGroupController particle_AllComboEffect;

	/********
	* 델타 애니
	*/
	
	public rsqTUX_NormalGroup deltaMarkGroup;

	public rsqTUX_Graphic deltaMark_Score_UP;
	public rsqTUX_Graphic deltaMark_Score_DOWN;

	public rsqTUX_Graphic deltaMark_Combo_UP;
	public rsqTUX_Graphic deltaMark_Combo_DOWN;


	/********
	* 피니쉬 버튼
	*/

	public rsqTUX_ButtonGroup buttonRetry;


	/// <summary>
	/// timeAni_NewAllMark is the slide-in length shared by the new-record and all-combo marks, and
	/// timeAni_NewRecord_CoolTime is the wait after StartNewRecord before the new-record mark
	/// appears; Step1 to Step4 set how long the panel, record, all-combo and bonus-score states
	/// last.
	/// </summary>
	public float timeAni_NewAllMark = 0.7f;
	public float timeAni_NewRecord_CoolTime = 0.7f;
	public float timeAni_Step1 = 1.5f;
	public float timeAni_Step2 = 1.0f;
	public float timeAni_Step3 = 0.4f;
	public float timeAni_Step4 = 1.0f;
	public float timeAni_Step5 = 1.0f;
	public float timeAni_Step6 = 1.0f;



	/********
	* 랭크
	*/

	private rsqMeshController m_curRankMesh;


	/********
	* 그래프
	*/

	public rsqTUX_GroupBase leftGroup_Rank_Graph;

	public rsqTUX_GraphGroup graph_Judgement;

	public rsqTUX_Line graph_Line;


	/********
	* 기타 버튼
	*/
	
	public rsqTUX_ButtonGroup buttonBack;


	/********
	* 머리 버튼, 뉴스티커
	*/
	public rsqTUX_Proc_MainToolBar mainToolBar;
	public rsqTUX_Text curRankingText;


	//FX
	public AudioSource voice_Clear;
	public AudioSource voice_NewRecord;

	//////////////////////////////////////////////////////////////
	// 내부 변수 정의
	//////////////////////////////////////////////////////////////

	private int m_nMiss;
	private int m_nFast_Slow;
	private int m_nGreat;
	private int m_nExcellent;
	private int m_nTotal;
	/// <summary>
	/// Balanced hit rate in percent, numBalanceHit * 100 / m_nTotal, or 0 when there were no hits;
	/// e.g. 45 balanced hits out of 50 gives 90.0.
	/// </summary>
	private float m_nTotalRate;

	private PLAY_RANK m_rank;

	private bool m_bAllCombo;
	private bool m_bAllCombo_Prev;

	private PLAY_RANK m_rank_Prev;
	
	private int m_nPlay_Prev;


	private int m_iDiff;

	/// <summary>
	/// Stored best combo and score, with the score's A, B and C parts, from before this play; they
	/// are the start values of the count-up and the baseline for the delta marks and the new-record
	/// check.
	/// </summary>
	private int m_exist_maxCombo;
	private int m_exist_maxScore;
	private int m_exist_maxScore_A;
	private int m_exist_maxScore_B;
	private int m_exist_maxScore_C;

	/// <summary>
	/// This play's score and its parts; on an all-combo they include m_allcomboBonus, while
	/// m_curScore_BeforeAllcomboBonus keeps the plain play score so the bonus can be counted up in
	/// its own state.
	/// </summary>
	private int m_curScore;
	private int m_curScore_A;
	private int m_curScore_B;
	private int m_curScore_C;
	
	private int m_curCombo;
	
	private int m_curScore_BeforeAllcomboBonus;
	private int m_allcomboBonus;

	
	/// <summary>
	/// The one background mesh kept for this rank; it stays null when ReadyResult finds no music
	/// unit, which is why UpdateBGEffectAnimation checks it.
	/// </summary>
	private rsqMeshController m_BG_Mesh;
	


	private bool m_bAni_ComboRate;
	private float m_tAni_ComboRate;
	private float m_tAni_ComboRate_Length = 2.0f;


	private bool m_bAni_NewRecord;
	private float m_tAni_NewRecord;

	private bool m_bAni_BG;
	private float m_tAni_BG;


	

	/// <summary>
	/// m_deltaMark_Score_Delta and m_deltaMark_Combo_Delta hold -1, 0 or +1 for the mark now shown,
	/// 0 meaning none; m_tAni_DeltaMark loops over m_tAni_DeltaMark_Length seconds to pulse their
	/// alpha.
	/// </summary>
	private bool m_bDeltaMarkAni;
	private int m_deltaMark_Score_Delta;
	private int m_deltaMark_Combo_Delta;
	private float m_tAni_DeltaMark;
	private float m_tAni_DeltaMark_Length = 1;


	/// <summary>
	/// m_bAni_RankGroup runs the one-time turn from graph to rank, m_bAni_RankGroup_Complete then
	/// enables the endless spin, and m_bAni_EffectRankParticle makes the rank particles and sound
	/// fire only once.
	/// </summary>
	private bool m_bAni_RankGroup;
	private bool m_bAni_RankGroup_Complete;
	private float m_tAni_RankGroup;
	private bool m_bAni_EffectRankParticle;


	private bool m_bRankGroupRotate_Touching;
	/// <summary>
	/// Current Euler angle of leftGroup_Rank_Graph, with y kept in 0 to 360 by
	/// SetRotateGraphRankGroup; at y 180 the graph faces front and at 330 the rank mesh does.
	/// </summary>
	private Vector3 m_angleRankGroup;
	private Vector3 m_angleLeftGroup_Graph = new Vector3 ( 0, 180, 0 );
	private Vector3 m_angleLeftGroup_Rank = new Vector3 ( 0, 330, 0 );
	public float timeAni_RotateRankGroup = 0.7f;
	/// <summary>
	/// Added per second once the turn has ended, so by default the group spins 30 degrees a second
	/// and passes rank, graph and rank again every 12 seconds.
	/// </summary>
	public Vector3 vel_RotateRankGroup = new Vector3 ( 0, 30, 0 );


	/// <summary>
	/// Gauge fill computed in ReadyResult; st_ani_print_current_record animates the shader's
	/// _GaugePercent from 0 up to this value.
	/// </summary>
	private float m_comboRateGaugeMax;


	/// <summary>
	/// Chosen by rank in ReadyResult only on an all-combo; st_ani_all_combo_bonus, the only user,
	/// is entered only when m_bAllCombo is set.
	/// </summary>
	private rsqTUX_Graphic m_allComboBonusGraphic;


	private float m_tAni_Length = 1.0f;

	/// <summary>
	/// Differences between the save-data values after SetPlayData and the snapshot m_expPrev,
	/// m_cubicPrev and m_notePrev taken at the start of ReadyResult; st_live reports them, and
	/// UpdateServerData overwrites m_dCubic with the amount the server returns.
	/// </summary>
	private int m_dExp;
	private int m_dCubic;
	private int m_dNote;

	private bool m_bLevelUp;

	private int m_expPrev;
	private int m_cubicPrev;
	private int m_notePrev;

	/// <summary>
	/// Set only on the non-guest path of ReadyResult, so it stays empty for guest users;
	/// UpdateServerData puts it in its notice.
	/// </summary>
	private string m_musicTitle = string.Empty;

	//////////////////////////////////////////////////////////////
	// override 함수 정의
	//////////////////////////////////////////////////////////////

	protected override void InitializeProcState ()
	{
		// The menu BGM stops when the states are built; st_ready starts the result BGM on its
		// first frame.
		rsqSoundManager.I.SetMenuBgmStop();
		


		AddState ( (int)STATE.ST_READY,	new STATE_FUNC ( st_ready ) );
		
		AddState ( (int)STATE.ST_ANI_LIVE_IN, new STATE_FUNC ( st_ani_live_in ) );
		
		AddState ( (int)STATE.ST_ANI_ENTER_PANELS, new STATE_FUNC ( st_ani_enter_panels ) );
		
		AddState ( (int)STATE.ST_ANI_PRINT_CURRENT_RECORD, new STATE_FUNC ( st_ani_print_current_record ) );
		
		AddState ( (int)STATE.ST_ANI_ALL_COMBO_BONUS, new STATE_FUNC ( st_ani_all_combo_bonus ) );
		
		AddState ( (int)STATE.ST_ANI_ADDED_SCORE, new STATE_FUNC ( st_ani_added_score ) );
		
		AddState ( (int)STATE.ST_LIVE, new STATE_FUNC ( st_live ) );

		AddState ( (int)STATE.ST_LIVE_OUT, new STATE_FUNC ( st_live_out ) );


		// ST_READY only starts the BGM and hides the main group and never leaves by itself;
		// StartLiveInAni or StartDirect moves the object on.
		SetStartState ( (int)STATE.ST_READY );

		// Both voice clips play once per Play call, at the FX volume read here.
		voice_Clear.loop = false;
		voice_Clear.volume = rsqFileSystem.I.GetFXVolume ();
		
		voice_NewRecord.loop = false;
		voice_NewRecord.volume = rsqFileSystem.I.GetFXVolume ();
	}

	/// <summary>
	/// Callback handed to rsqFileAlbumImagePack.GetAlbum in ReadyResult; it ignores loadKey and
	/// puts the delivered texture on the same AlbumImage child that got GetAlbum's return value.
	/// </summary>
	private void UpdateMusicThumb ( Texture2D texture, object loadKey )
	{
		rsqTUX_Graphic graphicThumb = (rsqTUX_Graphic) musicInfo_AlbumGroup.GetChildTUXObject ( "AlbumImage" );
		graphicThumb.SetTexture ( texture );
	}

	/******************************************************
	* 하위 함수 정의
	******************************************************/
	
	private void ReadyResult ()
	{
		//////////////////////////////////////////////////////////////
		// 초기변수들 이 때 초기화.
		//////////////////////////////////////////////////////////////

		try
		{
			// ReadyResult runs once from StartLiveInAni before the intro; it turns the finished
			// play into stored records, rank, gauge and display values, then puts the widgets into
			// their pre-animation state.
			rsqResource.I.Close ();

			rsqFileMusicUnit curUnit = rsqFileMusicPack.I.GetMusicUnit ( rsqGameData.I.GetMusicID () );
			
			// Snapshot taken before anything is saved, so the differences after SetPlayData give
			// this play's gains.
			m_expPrev = (int) rsqFileSaveData.I.Get_EXP ();
			m_cubicPrev = rsqFileSaveData.I.USER_CUBIC;
			m_notePrev = rsqFileSaveData.I.USER_NOTE;

			rsqResource.I.UnloadUnUsed();

			if ( curUnit != null )
			{
				m_nMiss = rsqGameData.I.GetPlay_NumHitResult ( HIT_RESULT.MISS );
				// FAST and SLOW are counted together, so the four counts add up to m_nTotal.
				m_nFast_Slow = rsqGameData.I.GetPlay_NumHitResult ( HIT_RESULT.SLOW ) + rsqGameData.I.GetPlay_NumHitResult ( HIT_RESULT.FAST );
				m_nGreat = rsqGameData.I.GetPlay_NumHitResult ( HIT_RESULT.GREAT );
				m_nExcellent = rsqGameData.I.GetPlay_NumHitResult ( HIT_RESULT.EXCELLENT );

				m_nTotal = m_nExcellent + m_nGreat + m_nFast_Slow + m_nMiss;
				// Zero misses counts as all-combo, and that includes a play with no hits at all.
				if ( m_nMiss == 0 )
				{
					m_bAllCombo = true;
				}
				
				m_iDiff = (int) rsqGameData.I.GetCurrentBMSDifficulty ();

				// m_iDiff indexes the unit's per-difficulty arrays and is matched against the
				// difficultyGroup indices below.
				m_exist_maxCombo = curUnit.m_maxCombo[m_iDiff];
				
				m_exist_maxScore = curUnit.m_maxScore[m_iDiff];
				m_exist_maxScore_A = curUnit.m_maxScore_A[m_iDiff];
				m_exist_maxScore_B = curUnit.m_maxScore_B[m_iDiff];
				m_exist_maxScore_C = curUnit.m_maxScore_C[m_iDiff];
				
				// Read before the all-combo bonus is added further down.
				m_curScore_BeforeAllcomboBonus = rsqGameData.I.GetPlay_Score ();
				
				m_curScore = rsqGameData.I.GetPlay_Score ();
				m_curScore_A = rsqGameData.I.GetPlay_Score_A ();
				m_curScore_B = rsqGameData.I.GetPlay_Score_B ();
				m_curScore_C = rsqGameData.I.GetPlay_Score_C ();
				
				m_curCombo = rsqGameData.I.GetPlay_MaxCombo ();

				// The balanced hit count from rsqFunc drives both the displayed rate and the rank.
				float numBalanceHit = rsqFunc.GetBalancedTotalHit ( m_nExcellent, m_nGreat, m_nFast_Slow, m_nMiss );

				if ( m_nTotal == 0 )
				{
					m_nTotalRate = 0;
				}

				else
				{
					m_nTotalRate = (float) ( numBalanceHit * 100 ) / (float) ( m_nTotal );
				}


				m_rank = rsqFunc.GetPlayRank ( m_nTotal, m_nExcellent, numBalanceHit );


				m_bAllCombo_Prev = curUnit.m_bAllCombo[m_iDiff];

				m_rank_Prev = curUnit.m_bestRank[m_iDiff];
				
				m_nPlay_Prev = curUnit.m_nPlay[m_iDiff];
				


				// Rank value 0 is the top rank, which ShowRankMesh maps to rankMesh__SSS; with no
				// rank above it there is no border to interpolate toward, so its fill is fixed at
				// ComboRateGaugeStep[0].
				if ( m_rank == 0 )
				{
					m_comboRateGaugeMax = ComboRateGaugeStep[0];
				}

				else
				{
					float prevRank_BorderPercent = ( rsqFunc.GetPlayRankGoal_Percent ( (PLAY_RANK ) ( (int ) m_rank - 1 ) ) );
					float thisRank_BorderPercent = ( rsqFunc.GetPlayRankGoal_Percent ( m_rank ) );

					float prevRank_GaugeBorderPercent = ComboRateGaugeStep[(int)m_rank - 1];
					float thisRank_GaugeBorderPercent = ComboRateGaugeStep[(int)m_rank];

					// Linear map of m_nTotalRate from between this rank's percent border and the
					// next better rank's border onto the matching gauge steps. E.g. with borders
					// 95 and 90, gauge steps 0.8 and 0.6 and a rate of 92: (0.8 - 0.6) * (92 - 90)
					// / (95 - 90) + 0.6 = 0.68.
					m_comboRateGaugeMax = ( ( ( prevRank_GaugeBorderPercent - ( thisRank_GaugeBorderPercent ) ) * ( m_nTotalRate - thisRank_BorderPercent ) ) / ( prevRank_BorderPercent - thisRank_BorderPercent ) ) + thisRank_GaugeBorderPercent;
				}

				// Rank 0, SS and S use BG_Mesh_SSS_to_S, A and B use BG_Mesh_A_to_C, and any other
				// rank uses BG_Mesh_F; the two unused background controllers are hidden and
				// destroyed, so later code touches only m_BG_Mesh.
				if ( (int) m_rank == 0 || m_rank == PLAY_RANK.SS || m_rank == PLAY_RANK.S )
				{
					m_BG_Mesh = BG_Mesh_SSS_to_S;
					BG_Mesh_A_to_C.Hide ();
					GameObject.Destroy ( BG_Mesh_A_to_C );
					BG_Mesh_F.Hide ();
					GameObject.Destroy ( BG_Mesh_F );
				}
				
				
				else if ( m_rank == PLAY_RANK.A || m_rank == PLAY_RANK.B )
				{
					m_BG_Mesh = BG_Mesh_A_to_C;
					BG_Mesh_F.Hide ();
					GameObject.Destroy ( BG_Mesh_F );
					BG_Mesh_SSS_to_S.Hide ();
					GameObject.Destroy ( BG_Mesh_SSS_to_S );
				}
				
				
				else
				{
					m_BG_Mesh = BG_Mesh_F;
					BG_Mesh_SSS_to_S.Hide ();
					GameObject.Destroy ( BG_Mesh_SSS_to_S );
					BG_Mesh_A_to_C.Hide ();
					GameObject.Destroy ( BG_Mesh_A_to_C );
				}
				
				m_BG_Mesh.Show ();
				
				
				// The gauge starts empty; st_ani_print_current_record fills it to
				// m_comboRateGaugeMax.
				comboRate_Gauge.SetShaderFloat ( "_GaugePercent", 0 );


				if ( m_bAllCombo )
				{
					// The bonus goes into the total and into the C part, and the parts are then
					// renormalized.
					m_allcomboBonus = rsqFunc.GetAllComboBonus ( m_rank );

					m_curScore += m_allcomboBonus;
					m_curScore_C += m_allcomboBonus;

					// Carry step: once C passes 467, B and C are recombined as B * 467 + C, any
					// amount over 2365 moves into A as whole multiples of 2365, and the rest is
					// split back into B and C. E.g. B = 2 and C = 500 give 934 + 500 = 1434, which
					// is not over 2365, so B = 1434 / 467 = 3 and C = 33.
					if ( m_curScore_C > 467 )
					{
						int temp = m_curScore_B * 467 + m_curScore_C;
						
						if ( temp > 2365 )
						{
							m_curScore_A += temp / 2365;
							temp %= 2365;
						}

						m_curScore_B = temp / 467;
						m_curScore_C = temp % 467;
					}
				}
				
				
				// The record is written with the bonus-inclusive score and parts, and
				// rsqGameData's highest score gets the same score and combo.
				rsqFileMusicPack.I.UpdateMusicPlayRecord ( curUnit, (BMS_DIFFICULTY) m_iDiff, 1, m_curScore, m_curScore_A, m_curScore_B, m_curScore_C, m_curCombo, m_nMiss == 0, true, m_rank );
				
				rsqGameData.I.UpdateHighestScore ( m_curScore, m_curCombo );
				
				
				if ( m_curCombo >= 1000 )
				{
					rsqFileSaveData.I.SetRecord_Over100Combo ();
				}
				
				
				
				if ( m_nMiss >= 30 )
				{
					rsqFileSaveData.I.SetRecord_30Miss ();
				}
				
				if ( rsqGameData.I.GetPlay_BoostValue () == BOOST_VALUE.USE_X5 )
				{
					rsqFileSaveData.I.SetRecord_EndWithBoostX5 ();
				}
				
				if ( rsqGameData.I.GetNumBoostUse ( 2 ) > 0 &&
					 rsqGameData.I.GetNumBoostUse ( 3 ) > 0 &&
				     rsqGameData.I.GetNumBoostUse ( 4 ) > 0 &&
				     rsqGameData.I.GetNumBoostUse ( 5 ) > 0 )
				{
					rsqFileSaveData.I.SetRecord_EndWithAllBoost ();
				}
	
				
				
				
				
				rsqGameData.I.SetMusicDownloadComplete ();
				rsqFileSkinPack.I.UpdatePlayRecord ( rsqGameData.I.GetSID () );
				
				
				// SetPlayData returns whether this play raised the level; st_live raises the
				// level-up event from this flag.
				m_bLevelUp = rsqFileSaveData.I.SetPlayData ( true, m_rank, rsqGameData.I.GetPlay_TotalCombo(), m_curScore, rsqGameData.I.GetCurrentBMSDifficulty (), curUnit.m_MID, m_nTotalRate );
				

				m_dExp = (int) rsqFileSaveData.I.Get_EXP () - m_expPrev;
				m_dCubic = rsqFileSaveData.I.USER_CUBIC - m_cubicPrev;
				m_dNote = rsqFileSaveData.I.USER_NOTE - m_notePrev;

				// Accuracy is sent as the percent times 100, e.g. a rate of 92.5 becomes 9250;
				// rank 0 always sends 10000.
				int newAcc = 10000;
				if ( (int)m_rank != 0 )
				{
					newAcc = (int)( m_nTotalRate * 100 );
				}
				// Guest users skip the server report and the notice.
				if ( !rsqFileSaveData.I.IS_GUEST_USER )
				{
					// Sends the better of the stored best and this play's score, each with its own
					// A, B and C parts; UpdateServerData is the reply callback.
					int gameCenterScore = m_exist_maxScore;
					int gameCenterScore_A = m_exist_maxScore_A;
					int gameCenterScore_B = m_exist_maxScore_B;
					int gameCenterScore_C = m_exist_maxScore_C;
					if ( m_curScore > m_exist_maxScore )
					{
						gameCenterScore = m_curScore;
						gameCenterScore_A = m_curScore_A;
						gameCenterScore_B = m_curScore_B;
						gameCenterScore_C = m_curScore_C;
					}

					m_musicTitle = curUnit.m_title;
					rsqApplication.I.NATIVE.SendPlayResult( curUnit.m_MID_PerDiff[m_iDiff], gameCenterScore, gameCenterScore_A, gameCenterScore_B, gameCenterScore_C, newAcc, rsqFileSaveData.I.Get_Level (), UpdateServerData );

					// Label for the notice text; any difficulty other than NORMAL or HARD is
					// labelled EASY.
					string str_Diff = "EASY";
					if ( rsqGameData.I.GetCurrentBMSDifficulty () == BMS_DIFFICULTY.NORMAL )
					{
						str_Diff = "NORMAL";
					}
					else if ( rsqGameData.I.GetCurrentBMSDifficulty () == BMS_DIFFICULTY.HARD )
					{
						str_Diff = "HARD";
					}
					// A notice goes out only for a rank-0 result whose score and parts pass
					// rsqFunc.Score_IsValidScore.
					if ( rsqFunc.Score_IsValidScore( m_curScore, m_curScore_A, m_curScore_B, m_curScore_C ) && (int)m_rank == 0 )
					{
						rsqApplication.I.CLIENT.NoticeMyRecord ( rsqFileSaveData.I.USER_NICK + "님께서 [" + curUnit.m_title + "] (" + str_Diff + ")에서 SSS를 기록하셨습니다!", rsqFileSaveData.I.USER_NICK, 1 );
					}
				}

				rsqFileSaveData.I.Save ();

				rsqFileMusicPack.I.Save ();

				//슬롯선택시 등등에 정보 갱신이 원활하도록 강제 저장.
				


				rankMesh__SSS.Hide ();
				// All rank meshes start hidden; ShowRankMesh reveals only the one for m_rank when
				// ST_LIVE begins.
				rankMesh__SS.Hide ();
				rankMesh__S.Hide ();
				rankMesh__A.Hide ();
				rankMesh__B.Hide ();
				rankMesh__C.Hide ();
				rankMesh__F.Hide ();

				//자켓 그룹 보인 후 이미지 로드.
				
				musicInfo_AlbumGroup.UnlockRender ();
				musicInfo_AlbumGroup.Show ( true );
				musicInfo_AlbumGroup.LockRender ();

				// Only the played difficulty's group is shown and locked again; the others are
				// hidden and left unlocked.
				for ( int idx = 0; idx < difficultyGroup.Length; idx++ )
				{
					if ( idx == m_iDiff )
					{
						difficultyGroup[idx].UnlockRender ();
						difficultyGroup[idx].Show ( true );
						difficultyGroup[idx].LockRender ();
					}

					else
					{
						difficultyGroup[idx].UnlockRender ();
						difficultyGroup[idx].Hide ( true );
					}
				}

				musicInfo_TextGroup.UnlockRender ();

				( (rsqTUX_Text ) musicInfo_TextGroup.GetChildTUXObject ( "MusicInfoText_Title" ) ).SetText ( curUnit.m_title );
				( (rsqTUX_Text ) musicInfo_TextGroup.GetChildTUXObject ( "MusicInfoText_Singer" ) ).SetText ( curUnit.m_singer );


				musicInfo_TextGroup.Show ( true );
				musicInfo_TextGroup.LockRender ();
				
				rsqTUX_Graphic graphicThumb = (rsqTUX_Graphic) musicInfo_AlbumGroup.GetChildTUXObject ( "AlbumImage" );
				graphicThumb.SetTexture ( rsqFileAlbumImagePack.I.GetAlbum( curUnit, UpdateMusicThumb, null ) );


				// Below 50 hits the list is padded to 50 entries with 100 and hits weigh 100, 30,
				// 5, 5 and 0; from 50 hits up there is one entry per hit, weighing 100, 50, 20, 20
				// and 0. E.g. 10 hits fill entries 0 to 9 from the results and the other 40 with
				// 100.
				int[] play_resultList;
				
				if ( rsqGameData.I.GetPlay_HitResultsData ().Count < 50 )
				{
					play_resultList = new int[50];
					
					for ( int idx = 0; idx < play_resultList.Length; idx++ )
					{
						if ( idx < rsqGameData.I.GetPlay_HitResultsData ().Count )
						{
							switch ( rsqGameData.I.GetPlay_HitResultsData ()[idx] )
							{
								case HIT_RESULT.EXCELLENT : play_resultList[idx] = 100; break;
								case HIT_RESULT.GREAT : play_resultList[idx] = 30; break;
								case HIT_RESULT.FAST : play_resultList[idx] = 5; break;
								case HIT_RESULT.SLOW : play_resultList[idx] = 5; break;
								case HIT_RESULT.MISS : play_resultList[idx] = 0; break;
								default : play_resultList[idx] = 0; break;
							}
						}
						
						else
						{
							play_resultList[idx] = 100;
						}
					}
				}
				
				else
				{
					play_resultList = new int[rsqGameData.I.GetPlay_HitResultsData ().Count];
					
					for ( int idx = 0; idx < play_resultList.Length; idx++ )
					{
						switch ( rsqGameData.I.GetPlay_HitResultsData ()[idx] )
						{
							case HIT_RESULT.EXCELLENT : play_resultList[idx] = 100; break;
							case HIT_RESULT.GREAT : play_resultList[idx] = 50; break;
							case HIT_RESULT.FAST : play_resultList[idx] = 20; break;
							case HIT_RESULT.SLOW : play_resultList[idx] = 20; break;
							case HIT_RESULT.MISS : play_resultList[idx] = 0; break;
							default : play_resultList[idx] = 0; break;
						}
					}
				}

				// The left group starts at y 180, the graph side, and the line gauge and the title
				// line start at 0 until their animations run.
				SetRotateGraphRankGroup ( m_angleLeftGroup_Graph );
				graph_Judgement.SetData ( play_resultList, 0, 100, false );
				graph_Line.SetShaderFloat ( "_GaugePercent", 0 );
				titleResult.Show_RenderUnlock ( true );
				titleResult.SetShaderFloat ( "_LineStart", 0.0f );
				titleResult.LockRender ();
				
				// Each right panel is hidden, its BG child shown, made transparent and placed at
				// tagPos_RightPanel_Prev[0]; st_ani_enter_panels later slides panel idx from
				// tagPos_RightPanel_Prev[idx].
				for ( int idx = 0; idx < 3; idx++ )
				{
					rightPanelGroup[idx].UnlockRender ();
					rightPanelGroup[idx].Hide (); // 색을 갈아엎으니까.
					rightPanelGroup[idx].GetChildTUXObject( "BG" ).Show ( true );
					rightPanelGroup[idx].SetAlpha ( 0, true );
					rightPanelGroup[idx].SetPos ( tagPos_RightPanel_Prev[0] );
				}

				// Score and combo start at the stored best values and count toward this play's
				// values, while hit counts and the rate start at 0.
				scoreNumber.SetNumber ( m_exist_maxScore, true );
				scoreNumber.UnlockRender ();
				scoreNumber.Show ( true );

				comboNumber.SetNumber ( m_exist_maxCombo, true );
				comboNumber.UnlockRender ();
				comboNumber.Show ( true );

				hitNumber_Excellent.SetNumber ( 0, true );
				hitNumber_Great.SetNumber ( 0, true );
				hitNumber_FastSlow.SetNumber ( 0, true );
				hitNumber_Miss.SetNumber ( 0, true );
				hitNumber_Excellent.UnlockRender ();
				hitNumber_Excellent.Show ( true );
				hitNumber_Great.UnlockRender ();
				hitNumber_Great.Show ( true );
				hitNumber_FastSlow.UnlockRender ();
				hitNumber_FastSlow.Show ( true );
				hitNumber_Miss.UnlockRender ();
				hitNumber_Miss.Show ( true );

				comboRate_Int.SetNumber ( 0, true );
				comboRate_Int.UnlockRender ();
				comboRate_Int.Show ( true );
				comboRate_Float.SetNumber ( 0, true );
				comboRate_Float.UnlockRender ();
				comboRate_Float.Show ( true );
				
				for ( int idx = 0; idx < 3; idx++ )
				{
					rightPanelGroup[idx].LockRender ();
				}

				// Panel 2 is unlocked again and hidden after all three were locked.
				rightPanelGroup[2].UnlockRender ();
				rightPanelGroup[2].Hide ( true );
	
				// Picks the bonus graphic named for the rank; a rank matching none of these cases
				// leaves the name empty.
				if ( m_bAllCombo )
				{
					string strObjName = string.Empty;

					switch ( m_rank )
					{
					
					case PLAY_RANK.SSS : strObjName = "AllComboBonus_SSS"; break;
					case PLAY_RANK.SS : strObjName = "AllComboBonus_SS"; break;
					case PLAY_RANK.S : strObjName = "AllComboBonus_S"; break;
					case PLAY_RANK.A : strObjName = "AllComboBonus_A"; break;
					case PLAY_RANK.B : strObjName = "AllComboBonus_B"; break;
					case PLAY_RANK.C : strObjName = "AllComboBonus_C"; break;
					case PLAY_RANK.F : strObjName = "AllComboBonus_F"; break;
					}
					m_allComboBonusGraphic = (rsqTUX_Graphic) allComboBonusGroup.GetChildTUXObject ( strObjName );
				}
				
				buttonRetry.SetEventCall ( ButtonEvent_Retry );

				// Using any of boost types 2 to 5 at least once passes special quest 4, while the
				// all-boost record above needs all four.
				if ( rsqGameData.I.GetNumBoostUse ( 2 ) + rsqGameData.I.GetNumBoostUse ( 3 ) + rsqGameData.I.GetNumBoostUse ( 4 ) + rsqGameData.I.GetNumBoostUse ( 5 ) > 0 )
				{
					rsqFileSaveData.I.SetQuestPassed_Special ( 4 );
				}
			}

			else
			{
				// With no music unit for the current ID nothing is computed, and the object is
				// sent to ST_LIVE_OUT, whose state function does nothing.
				ChangeObjState ( (int) STATE.ST_LIVE_OUT );
			}
		}

		catch ( System.Exception )
		{
		}
	}

	private void st_ready ()
	{
		if ( m_bFirstFrame )
		{
			// The result BGM starts while the main group stays hidden until st_ani_live_in shows
			// it.
			rsqSoundManager.I.SetMenuBgmPlay ( SOUND_RESOURCE.BGM_RESULT );
			m_mainGroup.UnlockRender ();
			m_mainGroup.Hide ( true );
		}
	}

	private void st_ani_live_in ()
	{
		if ( m_bFirstFrame )
		{
			// The play's BMS BGM and downloaded resources are released on entry to the intro.
			rsqGameData.I.ClearBGM_BMS ();
			
			rsqResource.I.ClearAllDownloadResources ();
			
			m_mainGroup.UnlockRender ();
			m_mainGroup.Show ();
			m_mainGroup.SetRelativeAlpha ( 1.0f );

			// Each animation state resets m_tAni, m_tAni_Length and m_accAni on its first frame,
			// and they drive its timed branch.
			m_tAni = 0;
			m_tAni_Length = timeAni_CameraIntro;
			m_accAni = -1.0f;


			cuttonMesh.Hide ();
			
			
			//대부분의 오브젝트는 이전 장면에서 메모리에 남아있는 상태일텐데 그냥 널을 배치하자.
			MonoBehaviour.DestroyImmediate ( cuttonMesh.gameObject );

			// The camera first jumps to cameraAniPos[0] in world space, then each frame moves by
			// the offset from its current position to the interpolated point, and it is placed on
			// cameraAniPos[1] before ST_ANI_ENTER_PANELS.
			cameraTransform.Translate ( cameraAniPos[0].GetPosition () - cameraTransform.transform.position, Space.World );

			// The back button and the toolbar's home event both go through ReturnEvent_List, which
			// acts only in ST_LIVE.
			buttonBack.SetEventCall ( ButtonEvent_List );	
			
			mainToolBar.SetEvent_ReturnHome ( ReturnEvent_List );

			categoryGroup.UnlockRender ();
			categoryGroup.Show ( true );
			categoryGroup.SetRelativeAlpha ( 1.0f );
		}
		m_tAni += Time.deltaTime;
		
		if ( m_tAni < m_tAni_Length )
		{
			cameraTransform.Translate ( rsqFunc.Interpolation_Acc ( cameraAniPos[0].GetPosition (), cameraAniPos[1].GetPosition (), m_tAni, m_tAni_Length, m_accAni ) - cameraTransform.transform.position );
		}
		
		else
		{
			cameraTransform.Translate ( cameraAniPos[1].GetPosition () - cameraTransform.transform.position );
			
			ChangeObjState ( (int) STATE.ST_ANI_ENTER_PANELS );
		}
	}

	private void st_ani_enter_panels ()
	{
		if ( m_bFirstFrame )
		{
			voice_Clear.Play ();
			m_tAni = 0;
			m_tAni_Length = timeAni_Step1;
			m_accAni = 1.0f;

			
			for ( int idx = 0; idx < 3; idx++ )
			{
				// All three panels start their own soft animations at once, each with its own
				// length and acceleration; the state itself only waits timeAni_Step1 while the
				// title line runs.
				rightPanelGroup[idx].StartSoftAni ( tagPos_RightPanel_Prev[idx], tagPos_RightPanel_Next[idx], colorHide, colorShow, timeAni_RightPanel[idx], accAni_RightPanel[idx] );
				rightPanelGroup[idx].SetElasticSoftAni ();
			}
			
			titleResult.Show ( true );
		}
		m_tAni += Time.deltaTime;
		
		if ( m_tAni < m_tAni_Length )
		{
			// The title shader's _LineStart runs from 0 to 0.99 over timeAni_Step1 and is set to
			// exactly 0.99 at the end.
			titleResult.SetShaderFloat ( "_LineStart", rsqFunc.Interpolation_Acc ( 0.0f, 0.99f, m_tAni, m_tAni_Length, 1.0f ) );
		}
		
		else
		{
			titleResult.SetShaderFloat ( "_LineStart", 0.99f );
			
			ChangeObjState ( (int) STATE.ST_ANI_PRINT_CURRENT_RECORD );
		}
		
	}

	private void st_ani_print_current_record ()
	{
		if ( m_bFirstFrame )
		{
			rsqSoundManager.I.PlayFX(FX_RESOURCE.FX_SCORE_UP);
			
			m_tAni = 0;
			m_tAni_Length = timeAni_Step2;
			m_accAni = 0;

			scoreNumber.UnlockRender ();
			comboNumber.UnlockRender ();
			
			scoreNumber.Show ( true );
			comboNumber.Show ( true );

			hitNumber_Excellent.UnlockRender ();
			hitNumber_Excellent.Show ( true );
			hitNumber_Great.UnlockRender ();
			hitNumber_Great.Show ( true );
			hitNumber_FastSlow.UnlockRender ();
			hitNumber_FastSlow.Show ( true );
			hitNumber_Miss.UnlockRender ();
			hitNumber_Miss.Show ( true );

			comboRate_Int.SetNumber ( 0, true );
			comboRate_Float.SetNumber ( 0, true );
			comboRate_Gauge.SetShaderFloat ( "_GaugePercent", 0 );

			graph_Judgement.UnlockRender ();
			graph_Judgement.Show ( true );
			graph_Line.SetShaderFloat ( "_GaugePercent", 0 );
		}
		m_tAni += Time.deltaTime;
		
		if ( m_tAni < m_tAni_Length )
		{
			// The score counts up only to the pre-bonus score; the bonus is counted in
			// st_ani_added_score.
			scoreNumber.SetNumber ( (int) ( rsqFunc.Interpolation_Acc ( m_exist_maxScore, m_curScore_BeforeAllcomboBonus, m_tAni, m_tAni_Length, -1.0f ) ), false );
			comboNumber.SetNumber ( (int) ( rsqFunc.Interpolation_Acc ( m_exist_maxCombo, m_curCombo, m_tAni, m_tAni_Length, -1.0f ) ), false );



			comboRate_Gauge.SetShaderFloat ( "_GaugePercent", rsqFunc.Interpolation_Acc ( 0, m_comboRateGaugeMax, m_tAni, m_tAni_Length, -1.0f ) );

			// Hit counts use rsqFunc.Interpolation with no acceleration value, while score, combo,
			// gauge and rate use Interpolation_Acc with -1.
			hitNumber_Excellent.SetNumber ( (int) ( rsqFunc.Interpolation( 0.0f, m_nExcellent, m_tAni, m_tAni_Length ) ), false );
			hitNumber_Great.SetNumber ( (int) ( rsqFunc.Interpolation( 0.0f, m_nGreat, m_tAni, m_tAni_Length ) ), false );
			hitNumber_FastSlow.SetNumber ( (int) ( rsqFunc.Interpolation( 0.0f, m_nFast_Slow, m_tAni, m_tAni_Length ) ), false );
			hitNumber_Miss.SetNumber ( (int) ( rsqFunc.Interpolation( 0.0f, m_nMiss, m_tAni, m_tAni_Length ) ), false );
			
			
			float tempNumTotalRate = rsqFunc.Interpolation_Acc ( 0.0f, m_nTotalRate, m_tAni, m_tAni_Length, -1.0f );

			int iTotalRate = (int) ( tempNumTotalRate );
			// Splits the rate into its whole part and first decimal digit; e.g. 92.37 gives 92 and
			// (int)923.7 % 10 = 3.
			int fTotalRate = (int) ( tempNumTotalRate * 10 ) % 10;
			
			comboRate_Int.SetNumber ( iTotalRate, false );
			comboRate_Float.SetNumber ( fTotalRate, false );

			// The judgement graph's line is revealed in step with the elapsed time, as a 0 to 1
			// fraction.
			graph_Line.SetShaderFloat ( "_GaugePercent", m_tAni / m_tAni_Length );
		}
		
		else
		{
			
			// Final values are set exactly, so a partial last frame leaves no rounding behind.
			scoreNumber.SetNumber ( m_curScore_BeforeAllcomboBonus, true );
			comboNumber.SetNumber ( m_curCombo, true );
			comboRate_Gauge.SetShaderFloat ( "_GaugePercent", m_comboRateGaugeMax );
			
			hitNumber_Excellent.SetNumber ( m_nExcellent, true );
			hitNumber_Great.SetNumber ( m_nGreat, true );
			hitNumber_FastSlow.SetNumber ( m_nFast_Slow, true );
			hitNumber_Miss.SetNumber ( m_nMiss, true );
			
			// The first comparison uses the pre-bonus score; st_ani_added_score repeats it with
			// the bonus-inclusive score, which can flip the score mark.
			StartDelataMark ( m_curScore_BeforeAllcomboBonus - m_exist_maxScore, m_curCombo - m_exist_maxCombo );
			
			// Every hit Excellent shows exactly 100.0; this also holds with no hits at all, since
			// both counts are then 0.
			if ( m_nTotal == m_nExcellent )
			{
				comboRate_Int.SetNumber ( 100, false );
				comboRate_Float.SetNumber ( 0, false );
			}
			
			else
			{
				int iTotalRate = (int) ( m_nTotalRate );
				int fTotalRate = (int) ( m_nTotalRate * 10 ) % 10;
				
				
				comboRate_Int.SetNumber ( iTotalRate, false );
				comboRate_Float.SetNumber ( fTotalRate, false );
			}

			graph_Line.SetShaderFloat ( "_GaugePercent", 1 );
			
			// Only all-combo plays go through the two bonus states; others go straight to ST_LIVE.
			if ( m_bAllCombo )
			{
				ChangeObjState ( (int) STATE.ST_ANI_ALL_COMBO_BONUS );
			}
			
			else
			{
				ChangeObjState ( (int) STATE.ST_LIVE );
			}
		}
	}

	private void st_ani_all_combo_bonus ()
	{
		if ( m_bFirstFrame )
		{
			m_tAni = 0;
			m_tAni_Length = timeAni_Step3;
			m_accAni = -1.0f;

			allComboBonusGroup.UnlockRender ();
			// The group is hidden and made transparent, only the rank's bonus graphic is shown,
			// and the group then slides from PREV to LIVE over timeAni_NewAllMark; the state
			// itself waits only timeAni_Step3, apart from the slide length.
			allComboBonusGroup.Hide ();

			//context 바꾸면서 개체들이 바뀔경우를 처리 못 해서 걍 참조 받아오자.
			m_allComboBonusGraphic.Show ( true );
			
			allComboBonusGroup.SetAlpha ( 0, true );
			allComboBonusGroup.LockRender ();
			
			allComboBonusGroup.StartSoftAni ( tagPos_AllComboAni[(int)TAG_POS.PREV], tagPos_AllComboAni[(int)TAG_POS.LIVE], colorHide, colorShow, timeAni_NewAllMark, -1.0f );

			particle_AllComboEffect.Emit ();
		}
		m_tAni += Time.deltaTime;
		
		if ( m_tAni < m_tAni_Length )
		{
			//nothing...
		}
		
		else
		{
			ChangeObjState ( (int) STATE.ST_ANI_ADDED_SCORE );
		}
	}

	private void st_ani_added_score ()
	{
		if ( m_bFirstFrame )
		{
			m_tAni = 0;
			m_tAni_Length = timeAni_Step4;
			m_accAni = -1.0f;
		}
		m_tAni += Time.deltaTime;
		
		if ( m_tAni < m_tAni_Length )
		{
			// The score counts from the pre-bonus value to the bonus-inclusive one.
			scoreNumber.SetNumber ( (int) rsqFunc.Interpolation_Acc ( m_curScore_BeforeAllcomboBonus, m_curScore, m_tAni, m_tAni_Length, -1.0f ), false );
		}
		
		else
		{
			// E.g. a best of 1000 and a pre-bonus score of 950 showed the down mark; with a 100
			// bonus the score is 1050, so StartDelataMark hides the down mark and shows the up
			// mark.
			StartDelataMark ( m_curScore - m_exist_maxScore, m_curCombo - m_exist_maxCombo );
			
			scoreNumber.SetNumber ( m_curScore, true );
			
			ChangeObjState ( (int) STATE.ST_LIVE );
		}
	}

	private void st_live ()
	{
		if ( m_bFirstFrame )
		{
			m_bAniComplete = true;

			if ( m_bLevelUp )
			{
				// The level-up event gets the music that rsqQuestList unlocks at the new level.
				rsqApplication.I.TUX.Event_LevelUp ( rsqQuestList.I.GetUnlockMusic ( rsqFileSaveData.I.Get_Level () ) );
			}

			ShowRankMesh ();

			// Reports the gains from ReadyResult; if UpdateServerData has already run, m_dCubic
			// holds the server's amount.
			rsqApplication.I.TUX.Event_UserInfoUpdate ( m_dExp, m_dCubic, m_dNote );

			// New record only when the bonus-inclusive score beats the stored best; the mark
			// appears after timeAni_NewRecord_CoolTime through UpdateNewRecordAni.
			if ( m_curScore > m_exist_maxScore )
			{
				StartNewRecord ();
			}

			StartBGEffect ();

			// The retry and back buttons become usable only now.
			buttonRetry.UnlockUI ();
			buttonBack.UnlockUI ();

		}
	}

	private void st_live_out ()
	{
		
	}


	/******************************************************
	* EventCall (버튼 이벤트 처리)
	******************************************************/

	public void ButtonEvent_Retry ( params object[] param )
	{
		// param[1] carries the touch state as an int; only the release (UP) acts.
		TOUCH_STATE state = (TOUCH_STATE) (int ) param[1];

		if ( state == TOUCH_STATE.UP )
		{
			// Play data is reset before the app switches back to the main game level and the TUX
			// preset is reset.
			rsqGameData.I.InitPlayData ();
			
			rsqFileMusicPack.I.SetPlayToggle ();
			
			
			rsqSoundManager.I.SetMenuBgmStop ();


			rsqApplication.I.ChangeAppState ( this, rsqDefine.LEVEL__MAIN_GAME );
			rsqApplication.I.TUX.ChangeTUX_OnlyMoveType ( TUX_MENU_MOVE_TOWARD.BACKWARD );
			rsqApplication.I.TUX.SetTUXPresetReset ();
		}
	}

	/******************************************************
	* EventCall (버튼 이벤트 처리)
	******************************************************/

	public void ButtonEvent_List ( params object[] param )
	{
		TOUCH_STATE state = (TOUCH_STATE) (int ) param[1];

		if ( state == TOUCH_STATE.UP )
		{
			ReturnEvent_List ();
		}
	}

	public void ReturnEvent_List ()
	{
		// Ignored during the intro states, so the result screen can be left this way only in
		// ST_LIVE.
		if ( GetObjState () == (int) STATE.ST_LIVE )
		{
			rsqApplication.I.ChangeAppState ( this, "scnTUX_Main" );
			rsqApplication.I.TUX.ChangeTUX_OnlyMoveType ( TUX_MENU_MOVE_TOWARD.BACKWARD );
		}
	}

	//////////////////////////////////////////////////////////////
	// 기타
	//////////////////////////////////////////////////////////////
	
	private void ObjectsRenderSetting ()
	{
		//화법을 설명하려는게 아니면 이거 쓰지마.
		
	}

	//////////////////////////////////////////////////////////////
	// 재정의 함수 정의(ProcBase)
	//////////////////////////////////////////////////////////////

	//다른 스테이트들의 업데이트 이후에 이 값이 호출이 되기를 원하면. 이걸 쓰자.
	protected override void UpdateBeyondState ()
	{
		// Runs after the state's tick every frame, so these timers advance whatever the state;
		// each does nothing until its Start method or flag turns it on.
		base.UpdateBeyondState ();
		
		UpdateNewRecordAni ();
		
		UpdateDeltaMark ();
		
		UpdateBGEffectAnimation ();
		
		UpdateRankGroupAnimation ();
		UpdateRankGroupAnimation_LoopOrTouch ();
	}

	//////////////////////////////////////////////////////////////
	// 하위 함수 정의(UpdateBeyondState)
	//////////////////////////////////////////////////////////////
	
	private void StartNewRecord ()
	{
		// Arms the new-record timer; the voice plays at once, but the mark waits for
		// timeAni_NewRecord_CoolTime.
		m_bAni_NewRecord = true;
		m_tAni_NewRecord = 0;

		voice_NewRecord.Play ();
	}
	
	private void UpdateNewRecordAni ()
	{
		if ( m_bAni_NewRecord )
		{
			m_tAni_NewRecord += Time.deltaTime;

			// Fires once: the flag is cleared, the group is made visible but transparent and
			// slides from PREV to LIVE while the particle effect emits.
			if ( m_tAni_NewRecord > timeAni_NewRecord_CoolTime )
			{
				m_bAni_NewRecord = false;

				newRecordGroup.UnlockRender ();
				newRecordGroup.Show ( true );
				newRecordGroup.SetAlpha ( 0, true );
				newRecordGroup.LockRender ();
				
				newRecordGroup.StartSoftAni ( tagPos_NewRecordAni[(int)TAG_POS.PREV], tagPos_NewRecordAni[(int)TAG_POS.LIVE], colorHide, colorShow, timeAni_NewAllMark, -1.0f );

				particle_NewRecordEffect.Emit ();
			}
		}
	}
	
	private void StartDelataMark ( int curScore_Sub_Exist, int curCombo_Sub_Exist )
	{
		// The pulse timer starts only on the first call; later calls keep the running phase.
		if ( !m_bDeltaMarkAni )
		{
			m_bDeltaMarkAni = true;
			m_tAni_DeltaMark = 0;
		}
		
		// Both differences are reduced to their sign, -1, 0 or +1.
		if ( curScore_Sub_Exist > 0 )
		{
			curScore_Sub_Exist = 1;
		}
		
		else if ( curScore_Sub_Exist < 0 )
		{
			curScore_Sub_Exist = -1;
		}
		

		if ( curCombo_Sub_Exist > 0 )
		{
			curCombo_Sub_Exist = 1;
		}
		
		else if ( curCombo_Sub_Exist < 0 )
		{
			curCombo_Sub_Exist = -1;
		}
		

		// Marks change only when the sign changes: the old mark is hidden and the new one shown,
		// and a sign of 0 hides the old mark and shows none.
		if ( m_deltaMark_Score_Delta != curScore_Sub_Exist )
		{
			if ( m_deltaMark_Score_Delta == -1)
			{
				deltaMark_Score_DOWN.UnlockRender ();
				deltaMark_Score_DOWN.Hide ( true );
			}
			
			else if ( m_deltaMark_Score_Delta == 1 )
			{
				deltaMark_Score_UP.UnlockRender ();
				deltaMark_Score_UP.Hide ( true );
			}
			
			
			if ( curScore_Sub_Exist == -1 )
			{
				deltaMark_Score_DOWN.UnlockRender ();
				deltaMark_Score_DOWN.Show ( true );
			}
			
			else if ( curScore_Sub_Exist == 1 )
			{
				deltaMark_Score_UP.UnlockRender ();
				deltaMark_Score_UP.Show ( true );
			}
		
			
			m_deltaMark_Score_Delta = curScore_Sub_Exist;
		}
		
		
		
		if ( m_deltaMark_Combo_Delta != curCombo_Sub_Exist )
		{
			if ( m_deltaMark_Combo_Delta == -1)
			{
				deltaMark_Combo_DOWN.UnlockRender ();
				deltaMark_Combo_DOWN.Hide ( true );
			}
			
			else if ( m_deltaMark_Combo_Delta == 1 )
			{
				deltaMark_Combo_UP.UnlockRender ();
				deltaMark_Combo_UP.Hide ( true );
			}
			
			
			if ( curCombo_Sub_Exist == -1 )
			{
				deltaMark_Combo_DOWN.UnlockRender ();
				deltaMark_Combo_DOWN.Show ( true );
			}
			
			else if ( curCombo_Sub_Exist == 1 )
			{
				deltaMark_Combo_UP.UnlockRender ();
				deltaMark_Combo_UP.Show ( true );
			}
			
			
			m_deltaMark_Combo_Delta = curCombo_Sub_Exist;
		}
	}

	private void UpdateDeltaMark ()
	{
		if ( m_bDeltaMarkAni )
		{
			m_tAni_DeltaMark += Time.deltaTime;
			
			if ( m_tAni_DeltaMark > m_tAni_DeltaMark_Length )
			{
				// Wraps the timer back by one period so the pulse loops.
				m_tAni_DeltaMark -= m_tAni_DeltaMark_Length;
			}
			
			
			// The sine of an angle that rsqFunc.Interpolation takes from 0 to 2π across the period
			// is shifted from -1..1 into 0..1 for alpha, so a sine of -1 gives 0 and 1 gives 1.
			float curProg = Mathf.Sin( rsqFunc.Interpolation( 0, Mathf.PI * 2, m_tAni_DeltaMark, m_tAni_DeltaMark_Length ) );
			
			curProg = ( curProg + 1 ) * 0.5f;
			
			
			if ( m_deltaMark_Score_Delta == 1 )
			{
				deltaMark_Score_UP.SetAlpha ( curProg );
				
			}
			
			else if ( m_deltaMark_Score_Delta == -1 )
			{
				deltaMark_Score_DOWN.SetAlpha ( curProg );
			}
			
			
			if ( m_deltaMark_Combo_Delta == 1 )
			{
				deltaMark_Combo_UP.SetAlpha ( curProg );
			}
			
			else if ( m_deltaMark_Combo_Delta == -1 )
			{
				deltaMark_Combo_DOWN.SetAlpha ( curProg );
			}
		}
	}

	private void StartBGEffect ()
	{
		m_bAni_BG = true;
		m_tAni_BG = 0;
	}

	private void UpdateBGEffectAnimation ()
	{
		// Runs only after StartBGEffect and only with a kept background mesh, and ends by setting
		// colorBG_Live exactly.
		if ( m_bAni_BG && ( m_BG_Mesh != null ) )
		{
			m_tAni_BG += Time.deltaTime;

			if ( m_tAni_BG < timeBGHighLight )
			{
				m_BG_Mesh.SetTintColor ( rsqFunc.Interpolation_Acc ( colorBG_Highlight, colorBG_Live, m_tAni_BG, timeBGHighLight, accBGhighlight ) );
			
			}
			
			else
			{
				m_bAni_BG = false;
				m_BG_Mesh.SetTintColor ( colorBG_Live );
				
			}
		}
	}

	private void SetRotateGraphRankGroup ( Vector3 angle )
	{
		// Stores the angle and rotates the group, then normalizes y into 0..360 for the band test;
		// x and z are kept as passed.
		m_angleRankGroup = angle;
		leftGroup_Rank_Graph.m_transform.rotation = Quaternion.Euler ( angle );

		float curAngle = angle.y;
		
		while ( curAngle < 0 ) curAngle += 360;
		while ( curAngle > 360 ) curAngle -= 360;
		
		
		m_angleRankGroup.y = curAngle;
		
		
		// Bands by y: below 80 the rank mesh shows fully, from 80 to 90 it fades out, from 90 to
		// 100 the graph fades in, from 100 to 260 the graph shows fully, from 260 to 270 it fades
		// out, from 270 to 280 the rank mesh fades in, and from 280 up it shows fully. E.g. 180
		// shows only the graph and 330 only the rank.
		if ( curAngle < 80 )
		{
			if ( m_curRankMesh != null )
			{
				m_curRankMesh.SetAlpha ( 1.0f );
				m_curRankMesh.Show ();
			}
			graph_Judgement.SetRelativeAlpha ( 0 );
		}

		else if ( curAngle < 90 )
		{
			if ( m_curRankMesh != null )
			{
				// curAngle - 80 runs from 0 to 10 across this band, the span passed as 10; the
				// other fading bands work the same way.
				m_curRankMesh.SetAlpha ( rsqFunc.Interpolation ( 1.0f, 0.0f, curAngle - 80, 10 ) );
				m_curRankMesh.Show ();
			}
			graph_Judgement.SetRelativeAlpha ( 0 );
		}
		
		else if ( curAngle < 100 )
		{
			if ( m_curRankMesh != null )
			{
				m_curRankMesh.SetAlpha ( 0 );
				m_curRankMesh.Hide ();
			}
			graph_Judgement.SetRelativeAlpha ( rsqFunc.Interpolation ( 0.0f, 1.0f, curAngle - 90, 10 ) );
		}
		
		else if ( curAngle < 260 )
		{
			if ( m_curRankMesh != null )
			{
				m_curRankMesh.SetAlpha ( 0 );
				m_curRankMesh.Hide ();
			}
			graph_Judgement.SetRelativeAlpha ( 1 );
		}
		
		else if ( curAngle < 270 )
		{
			if ( m_curRankMesh != null )
			{
				m_curRankMesh.SetAlpha ( 0 );
				m_curRankMesh.Hide ();
			}
			graph_Judgement.SetRelativeAlpha ( rsqFunc.Interpolation ( 1.0f, 0.0f, curAngle - 260, 10 ) );
		}
		
		else if ( curAngle < 280 )
		{
			if ( m_curRankMesh != null )
			{
				m_curRankMesh.SetAlpha ( rsqFunc.Interpolation ( 0.0f, 1.0f, curAngle - 270, 10 ) );
				m_curRankMesh.Show ();
			}
			graph_Judgement.SetRelativeAlpha ( 0 );
		}
		
		else
		{
			if ( m_curRankMesh != null )
			{
				m_curRankMesh.SetAlpha ( 1.0f );
				m_curRankMesh.Show ();
			}
			graph_Judgement.SetRelativeAlpha ( 0 );
		}
	}
	
	private void ShowRankMesh ()
	{
		// Acts only before the first turn has finished, so later calls do nothing.
		if ( !m_bAni_RankGroup_Complete )
		{
			// Rank values 0 to 6 map to the SSS, SS, S, A, B, C and F meshes;
			// StartRankParticleEffect uses the same order.
			switch ( (int) m_rank )
			{
				
			case 0 :
				{
					m_curRankMesh = rankMesh__SSS;
					break;
				}

			case 1 :
				{
					m_curRankMesh = rankMesh__SS;
					break;
				}

			case 2 :
				{
					m_curRankMesh = rankMesh__S;
					break;
				}

			case 3 :
				{
					m_curRankMesh = rankMesh__A;
					break;
				}

			case 4 :
				{
					m_curRankMesh = rankMesh__B;
					break;
				}

			case 5 :
				{
					m_curRankMesh = rankMesh__C;
					break;
				}

			case 6 :
				{
					m_curRankMesh = rankMesh__F;
					break;
				}				
			}
			
			// Shown at alpha 0; SetRotateGraphRankGroup sets its alpha from the angle as the turn
			// goes on.
			m_curRankMesh.Show ();
			m_curRankMesh.SetAlpha ( 0 );
			
			m_tAni_RankGroup = 0;
			m_bAni_RankGroup = true;
		}
	}

	private void UpdateRankGroupAnimation ()
	{
		if ( m_bAni_RankGroup )
		{
			m_tAni_RankGroup += Time.deltaTime;
			
			if ( m_tAni_RankGroup < timeAni_RotateRankGroup )
			{
				// Turns from m_angleLeftGroup_Graph (y 180) to m_angleLeftGroup_Rank (y 330) over
				// timeAni_RotateRankGroup.
				Vector3 temp = rsqFunc.Interpolation_Acc ( m_angleLeftGroup_Graph, m_angleLeftGroup_Rank, m_tAni_RankGroup, timeAni_RotateRankGroup, -1.0f );

				SetRotateGraphRankGroup ( temp );

				// Particles fire once past half of the turn; the end branch fires them when no
				// frame landed in the second half.
				if ( !m_bAni_EffectRankParticle && m_tAni_RankGroup > timeAni_RotateRankGroup * 0.5f )
				{
					StartRankParticleEffect ();
				}
			}
			
			else
			{
				// Snaps to the exact end angle and hands over to the endless spin through
				// m_bAni_RankGroup_Complete.
				SetRotateGraphRankGroup  ( m_angleLeftGroup_Rank );
				
				m_bAni_RankGroup = false;
				m_bAni_RankGroup_Complete = true;

				if ( !m_bAni_EffectRankParticle )
				{
					StartRankParticleEffect ();
				}
			}
		}
	}

	private void UpdateRankGroupAnimation_LoopOrTouch ()
	{
		if ( m_bAni_RankGroup_Complete )
		{
			if ( !m_bRankGroupRotate_Touching )
			{
				// After the turn the angle grows by vel_RotateRankGroup per second;
				// SetRotateGraphRankGroup stores the normalized y back, so the value stays
				// bounded.
				m_angleRankGroup += vel_RotateRankGroup * Time.deltaTime;
			}
			
			else
			{
				//터치할 때 인터랙션.
			}
			
			SetRotateGraphRankGroup ( m_angleRankGroup );

		}	
	}

	private void StartRankParticleEffect ()
	{
		if ( !m_bAni_EffectRankParticle )
		{
			m_bAni_EffectRankParticle = true;

			rsqSoundManager.I.PlayFX(FX_RESOURCE.FX_BANG);
			
			switch ( (int) m_rank )
			{
				
			case 0 :
				{
					rankParticle__SSS.Emit ();
					break;
				}
				
			case 1 :
				{
					rankParticle__SS.Emit ();
					break;
				}
				
			case 2 :
				{
					rankParticle__S.Emit ();
					break;
				}
				
			case 3 :
				{
					rankParticle__A.Emit ();
					break;
				}
				
			case 4 :
				{
					rankParticle__B.Emit ();
					break;
				}
				
			case 5 :
				{
					rankParticle__C.Emit ();
					break;
				}
				
			case 6 :
				{
					rankParticle__F.Emit ();
					break;
				}
			}
		}
	}
	
	public override void StartLiveInAni ()
	{
		// Everything is computed through ReadyResult before the camera intro starts; StartDirect
		// jumps to ST_LIVE without ReadyResult or the intro states.
		m_bAniComplete = false;
		
		ReadyResult ();
		
		ChangeObjState ( (int) STATE.ST_ANI_LIVE_IN );
	}

	public override void StartLiveOutAni ()
	{
		m_bAniComplete = false;
	}

	public override void StartDirect ()
	{
		ChangeObjState ( (int) STATE.ST_LIVE );
	}

	/// <summary>
	/// Reply to SendPlayResult: plusCubic is added to the saved cubic count and becomes m_dCubic;
	/// if ST_LIVE has started it is reported now, otherwise st_live reports it with the other
	/// gains.
	/// </summary>
	public void UpdateServerData ( int curRanking, int plusCubic )
	{
		rsqFileSaveData.I.SetServerCubic ( rsqFileSaveData.I.USER_CUBIC + plusCubic );
		m_dCubic = plusCubic;
		if ( GetObjState () >= (int) STATE.ST_LIVE )
		{
			rsqApplication.I.TUX.Event_UserInfoUpdate ( 0, m_dCubic, 0 );
		}

		// A ranking of 0 or below shows nothing; ranks 1 to 50 also send a notice when this play
		// beat the stored best score.
		if ( curRanking > 0 )
		{
			curRankingText.UnlockRender ();
			curRankingText.Show ( true );
			curRankingText.SetText ( curRanking + " 위" );

			if ( curRanking <= 50 )
			{
				string str_Diff = "EASY";
				if ( rsqGameData.I.GetCurrentBMSDifficulty () == BMS_DIFFICULTY.NORMAL )
				{
					str_Diff = "NORMAL";
				}
				else if ( rsqGameData.I.GetCurrentBMSDifficulty () == BMS_DIFFICULTY.HARD )
				{
					str_Diff = "HARD";
				}
				if ( m_curScore > m_exist_maxScore )
				{
				rsqApplication.I.CLIENT.NoticeMyRecord ( rsqFileSaveData.I.USER_NICK + "님께서 [" + m_musicTitle + "] (" + str_Diff + ")로 " + curRanking + "위에 등극하셨습니다!", rsqFileSaveData.I.USER_NICK, 1 );
				}
			}
		}
	}
}
