/*
 * Shows a player's saved play statistics on two switchable tabs: one with text totals, and one
 * with per-rank counts and an animated bar graph. It leaves for another screen when a navigation
 * button is released. Four state functions are registered with the base class. The entry state
 * saves data, fills every text field and precomputes bar heights into m_graphLength, then hands
 * over to the information tab. The two tab states share the same button handling and swap which
 * widgets are visible. The exit state saves again and picks its destination from m_nextLevel,
 * which the tab states set just before switching to it.
 */
using UnityEngine;

public class scnMySpaceMaster_Record : midetorUnity
{
	public midetorSceneSystem sceneSystem;

	public midetorUIButtonController buttonBack;
	public midetorUIButtonController buttonPoint;
	public midetorUIButtonController buttonRecord;
	public midetorUIButtonController buttonReplay;
	public midetorUIButtonController buttonMySkin;
	
	public midetorUIButtonController buttonTabInfo;
	public midetorUIButtonController buttonTabCombo;
	
	public midetor3DTextController record_TotalPlayTime;
	public midetor3DTextController record_TotalNumPlay;
	public midetor3DTextController record_TotalNumClear;
	public midetor3DTextController record_TotalNumGameOver;
	
	public midetor3DTextController record_TotalHighScore;
	public midetor3DTextController record_TotalHighMaxCombo;
	
	public midetor3DTextController record_TotalMusic;
	public midetor3DTextController record_TotalSkin;
	
	public midetor3DTextController record_MostScoredMusic;
	public midetor3DTextController record_MostPlayedMusic;
	public midetor3DTextController record_MostPlayedSkin;
	
	// Combo + Graph
	public midetor3DTextController record_Rank_SSS_Text;
	public midetor3DTextController record_Rank_SS_Text;
	public midetor3DTextController record_Rank_S_Text;
	public midetor3DTextController record_Rank_A_Text;
	public midetor3DTextController record_Rank_B_Text;
	public midetor3DTextController record_Rank_C_Text;
	public midetor3DTextController record_Rank_F_Text;
	public midetor3DTextController record_Rank_SSS;
	public midetor3DTextController record_Rank_SS;
	public midetor3DTextController record_Rank_S;
	public midetor3DTextController record_Rank_A;
	public midetor3DTextController record_Rank_B;
	public midetor3DTextController record_Rank_C;
	public midetor3DTextController record_Rank_F;
	
	public midetorMeshGroupController record_Rank_Graph_SSS;
	public midetorMeshGroupController record_Rank_Graph_SS;
	public midetorMeshGroupController record_Rank_Graph_S;
	public midetorMeshGroupController record_Rank_Graph_A;
	public midetorMeshGroupController record_Rank_Graph_B;
	public midetorMeshGroupController record_Rank_Graph_C;
	public midetorMeshGroupController record_Rank_Graph_F;
	/// <summary>
	/// Height, in local Y scale units, given to the bar of the most frequent rank; every other bar
	/// is scaled relative to it. Being public, it can be tuned per scene instance.
	/// </summary>
	public float maxGraphLength = 5.0f;
	/// <summary>
	/// m_tGraph is the elapsed time of the current bar animation, and m_tGraphLength is its
	/// duration. Both are in the same seconds that Time.deltaTime reports, so the bars take one
	/// second to grow.
	/// </summary>
	private float m_tGraph = 0.0f, m_tGraphLength = 1.0f;
	/// <summary>
	/// Target bar heights computed once on entry, indexed in rank order SSS, SS, S, A, B, C, F to
	/// match the seven graph fields.
	/// </summary>
	private float[] m_graphLength = new float[7];
	
	private enum STATE { ST_LIVE_IN=0, ST_LIVE_INFORMATION, ST_LIVE_COMBO_GRAPH, ST_LIVE_OUT };
	
	private enum LEVEL_NEXT { MAIN_MENU, MY_SPACE_RECORD, MY_SPACE_REPLAY, MY_SPACE_MYSKIN };
	/// <summary>
	/// Destination chosen by a button press in a tab state; st_live_out reads it, so it must be
	/// written before switching to ST_LIVE_OUT.
	/// </summary>
	private LEVEL_NEXT m_nextLevel;
	
	/// <summary>
	/// Maps each STATE value to its handler and makes the entry state run first; the enum values
	/// are cast to int because the base class keys states by integer.
	/// </summary>
	protected override void Initialize()
	{
		AddState( (int)STATE.ST_LIVE_IN, new STATE_FUNC(st_live_in) );
		AddState( (int)STATE.ST_LIVE_INFORMATION, new STATE_FUNC(st_live_information) );
		AddState( (int)STATE.ST_LIVE_COMBO_GRAPH, new STATE_FUNC(st_live_combo_graph) );
		AddState( (int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out) );
		SetStartState( (int)STATE.ST_LIVE_IN );
	}
	
	/// <summary>
	/// Entry state that does all one-off setup and immediately moves on, so it runs its body only
	/// once per visit to this screen.
	/// </summary>
	private void st_live_in()
	{
		buttonBack.Off();
		buttonPoint.Off();
		// Concatenating with an empty string turns the stored value into display text for the
		// button.
		buttonPoint.SetText("" + midetorFileSaveData.I.USER_NOTE );
		buttonRecord.On();
		buttonReplay.Off();
		buttonMySkin.Off();
		
		buttonBack.Show();
		buttonPoint.Show();
		buttonRecord.Show();
		buttonReplay.Show();
		buttonMySkin.Show();
		
		// The save happens before any statistic is read below.
		midetorFileSaveData.I.Save();
		
		record_TotalPlayTime.SetText("Play TIme : " + midetorFileSaveData.I.PLAY_REC__PLAY_TIME);
		record_TotalNumPlay.SetText("Play Count : " + midetorFileSaveData.I.PLAY_NUM_TOTAL_PLAY);
		record_TotalNumClear.SetText("Cleared : " + midetorFileSaveData.I.PLAY_NUM_TOTAL_CLEAR);
		record_TotalNumGameOver.SetText("Failed : " + midetorFileSaveData.I.PLAY_NUM_TOTAL_GAME_OVER);
		
		record_Rank_SSS.SetText("" + midetorFileSaveData.I.PLAY_NUM_RANK__SSS);
		record_Rank_SS.SetText("" + midetorFileSaveData.I.PLAY_NUM_RANK__SS);
		record_Rank_S.SetText("" + midetorFileSaveData.I.PLAY_NUM_RANK__S);
		record_Rank_A.SetText("" + midetorFileSaveData.I.PLAY_NUM_RANK__A);
		record_Rank_B.SetText("" + midetorFileSaveData.I.PLAY_NUM_RANK__B);
		record_Rank_C.SetText("" + midetorFileSaveData.I.PLAY_NUM_RANK__C);
		record_Rank_F.SetText("" + midetorFileSaveData.I.PLAY_NUM_RANK__F);
		
		record_TotalHighScore.SetText("Total Highest Score : " + midetorFileMusicPack.I.GetTotalHighScore());
		record_TotalHighMaxCombo.SetText("Total Highest Combo : " + midetorFileMusicPack.I.GetTotalHighCombo());
		
		midetorFileMusicUnit scored_music = midetorFileMusicPack.I.GetMostScoredMusic();
		midetorFileMusicUnit played_music = midetorFileMusicPack.I.GetMostPlayedMusic();
		midetorFileSkinUnit played_skin = midetorFileSkinPack.I.GetMostPlayedSkin();
		
		// With no qualifying music or skin, the label is still shown but with nothing after the
		// colon.
		if( scored_music != null )
			record_MostScoredMusic.SetText("Best Scored Music : " + scored_music.m_title);
		else
			record_MostScoredMusic.SetText("Best Scored Music : ");
		
		if( played_music != null )
			record_MostPlayedMusic.SetText("Most Played Music : " + played_music.m_title);
		else
			record_MostPlayedMusic.SetText("Most Played Music : ");
		
		if( played_skin != null )
			record_MostPlayedSkin.SetText("Most Played Skin : " + played_skin.m_skinName);
		else
			record_MostPlayedSkin.SetText("Most Played Skin : ");
		
		record_TotalMusic.SetText("Owned Music : " + midetorFileMusicPack.I.GetNumOwnedMusic());
		record_TotalSkin.SetText("Owned Skin : " + midetorFileSkinPack.I.GetNumOwnedSkin());
		
		// Graph Length
		int[] rank_count = new int[7]{ midetorFileSaveData.I.PLAY_NUM_RANK__SSS, midetorFileSaveData.I.PLAY_NUM_RANK__SS,
			midetorFileSaveData.I.PLAY_NUM_RANK__S, midetorFileSaveData.I.PLAY_NUM_RANK__A,
			midetorFileSaveData.I.PLAY_NUM_RANK__B, midetorFileSaveData.I.PLAY_NUM_RANK__C,
			midetorFileSaveData.I.PLAY_NUM_RANK__F};
		
		// Finds the largest rank count and its index. Starting from index 0 with a strict
		// greater-than means a tie keeps the earliest rank, e.g. counts SSS 3 and A 3 pick index
		// 0.
		int max_count = rank_count[0];
		int max_count_num = 0;
		for( int i=0; i<7; i++ )
		{
			if( rank_count[i] > max_count )
			{
				max_count = rank_count[i];
				max_count_num = i;
			}
		}
		
		// When every count is zero there is nothing to scale against, so all bars stay flat and
		// the division below is never reached with a zero divisor.
		if( max_count == 0 )
		{
			for( int i=0; i<7; i++ )
				m_graphLength[i] = 0.0f;
		}
		else
		{
			// The int count times the float maxGraphLength gives float division. For example, with
			// counts {2, 4, 0, 0, 0, 0, 1} and maxGraphLength 5, the maximum is 4 at index 1. The
			// heights become 2.5, 5, 0, 0, 0, 0 and 1.25.
			for( int i=0; i<7; i++ )
				m_graphLength[i] = rank_count[i] * maxGraphLength / max_count;
			
			// Pins the tallest bar to exactly maxGraphLength, independent of float rounding in the
			// formula above.
			m_graphLength[max_count_num] = maxGraphLength;
		}
		
		// Setup is complete, so control passes straight to the information tab.
		ChangeObjState( (int)STATE.ST_LIVE_INFORMATION );
	}
	
	private void st_live_information()
	{
		// Widget visibility is set only on the state's first frame; later calls only poll the
		// buttons. The tab highlight and the show/hide sets here are the exact mirror of
		// st_live_combo_graph.
		if( m_bFirstFrame )
		{
			buttonTabInfo.On();
			buttonTabCombo.Off();
			
			record_TotalPlayTime.Show();
			record_TotalNumPlay.Show();
			record_TotalNumClear.Show();
			record_TotalNumGameOver.Show();
			
			record_TotalHighScore.Show();
			record_TotalHighMaxCombo.Show();
			
			record_TotalMusic.Show();
			record_TotalSkin.Show();
			
			record_MostScoredMusic.Show();
			record_MostPlayedMusic.Show();
			record_MostPlayedSkin.Show();

			record_Rank_SSS.Hide();
			record_Rank_SS.Hide();
			record_Rank_S.Hide();
			record_Rank_A.Hide();
			record_Rank_B.Hide();
			record_Rank_C.Hide();
			record_Rank_F.Hide();
			
			record_Rank_SSS_Text.Hide();
			record_Rank_SS_Text.Hide();
			record_Rank_S_Text.Hide();
			record_Rank_A_Text.Hide();
			record_Rank_B_Text.Hide();
			record_Rank_C_Text.Hide();
			record_Rank_F_Text.Hide();
			
			record_Rank_Graph_SSS.Hide();
			record_Rank_Graph_SS.Hide();
			record_Rank_Graph_S.Hide();
			record_Rank_Graph_A.Hide();
			record_Rank_Graph_B.Hide();
			record_Rank_Graph_C.Hide();
			record_Rank_Graph_F.Hide();
		}
		
		// The else-if chain handles at most one released button per call, with Back taking
		// priority over My Skin, Replay and the two tabs. Each handled button has its touch state
		// reset so that the same release is not processed again.
		if( this.buttonBack.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			this.buttonBack.InitTouchState();
			this.m_nextLevel = LEVEL_NEXT.MAIN_MENU;
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
		else if( this.buttonMySkin.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			this.buttonMySkin.InitTouchState();
			this.m_nextLevel = LEVEL_NEXT.MY_SPACE_MYSKIN;
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
		else if( this.buttonReplay.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			this.buttonReplay.InitTouchState();
			this.buttonReplay.Off();
		}
		else if( this.buttonTabInfo.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			this.buttonTabInfo.InitTouchState();
			ChangeObjState( (int)STATE.ST_LIVE_INFORMATION );
		}
		else if( this.buttonTabCombo.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			this.buttonTabCombo.InitTouchState();
			ChangeObjState( (int)STATE.ST_LIVE_COMBO_GRAPH );
		}
	}
	
	/// <summary>
	/// Combo tab state: shows the rank counts and bars, then grows each bar from zero to its
	/// m_graphLength height over m_tGraphLength.
	/// </summary>
	private void st_live_combo_graph()
	{
		if( m_bFirstFrame )
		{
			buttonTabInfo.Off();
			buttonTabCombo.On();
			
			record_TotalPlayTime.Hide();
			record_TotalNumPlay.Hide();
			record_TotalNumClear.Hide();
			record_TotalNumGameOver.Hide();
			
			record_TotalHighScore.Hide();
			record_TotalHighMaxCombo.Hide();
			
			record_TotalMusic.Hide();
			record_TotalSkin.Hide();
			
			record_MostScoredMusic.Hide();
			record_MostPlayedMusic.Hide();
			record_MostPlayedSkin.Hide();

			record_Rank_SSS.Show();
			record_Rank_SS.Show();
			record_Rank_S.Show();
			record_Rank_A.Show();
			record_Rank_B.Show();
			record_Rank_C.Show();
			record_Rank_F.Show();
			
			record_Rank_SSS_Text.Show();
			record_Rank_SS_Text.Show();
			record_Rank_S_Text.Show();
			record_Rank_A_Text.Show();
			record_Rank_B_Text.Show();
			record_Rank_C_Text.Show();
			record_Rank_F_Text.Show();
			
			record_Rank_Graph_SSS.Show();
			record_Rank_Graph_SS.Show();
			record_Rank_Graph_S.Show();
			record_Rank_Graph_A.Show();
			record_Rank_Graph_B.Show();
			record_Rank_Graph_C.Show();
			record_Rank_Graph_F.Show();
			
			// Restarting the timer and flattening every bar to a Y scale of zero makes the growth
			// animation replay each time this first-frame block runs. X and Z scales are kept as
			// they were.
			m_tGraph = 0.0f;
			record_Rank_Graph_SSS.m_transform.localScale =
				new Vector3( record_Rank_Graph_SSS.m_transform.localScale.x, 0.0f, record_Rank_Graph_SSS.m_transform.localScale.z );
			record_Rank_Graph_SS.m_transform.localScale =
				new Vector3( record_Rank_Graph_SS.m_transform.localScale.x, 0.0f, record_Rank_Graph_SS.m_transform.localScale.z );
			record_Rank_Graph_S.m_transform.localScale =
				new Vector3( record_Rank_Graph_S.m_transform.localScale.x, 0.0f, record_Rank_Graph_S.m_transform.localScale.z );
			record_Rank_Graph_A.m_transform.localScale =
				new Vector3( record_Rank_Graph_A.m_transform.localScale.x, 0.0f, record_Rank_Graph_A.m_transform.localScale.z );
			record_Rank_Graph_B.m_transform.localScale =
				new Vector3( record_Rank_Graph_B.m_transform.localScale.x, 0.0f, record_Rank_Graph_B.m_transform.localScale.z );
			record_Rank_Graph_C.m_transform.localScale =
				new Vector3( record_Rank_Graph_C.m_transform.localScale.x, 0.0f, record_Rank_Graph_C.m_transform.localScale.z );
			record_Rank_Graph_F.m_transform.localScale =
				new Vector3( record_Rank_Graph_F.m_transform.localScale.x, 0.0f, record_Rank_Graph_F.m_transform.localScale.z );
		}
		
		// Once the elapsed time reaches the duration, this whole block is skipped and the bars
		// keep their last written scale.
		if( m_tGraph < m_tGraphLength )
		{
			m_tGraph += Time.deltaTime;
			float[] now_length = new float[7];
			
			// Time is checked again after adding the frame's delta, so the frame that crosses the
			// duration takes the else branch instead of interpolating past the end.
			if( m_tGraph < m_tGraphLength )
			{
				for( int i=0; i<7; i++ )
				{
					// Each bar's height comes from midetorFunc.Interpolation_Acc, given a start of
					// 0, the target height, the elapsed time, the duration and a fixed -1
					// argument.
					now_length[i] = midetorFunc.Interpolation_Acc( 0.0f, m_graphLength[i], m_tGraph, m_tGraphLength, -1.0f );
				}
				
				record_Rank_Graph_SSS.m_transform.localScale =
					new Vector3( record_Rank_Graph_SSS.m_transform.localScale.x, now_length[0], record_Rank_Graph_SSS.m_transform.localScale.z );
				record_Rank_Graph_SS.m_transform.localScale =
					new Vector3( record_Rank_Graph_SS.m_transform.localScale.x, now_length[1], record_Rank_Graph_SS.m_transform.localScale.z );
				record_Rank_Graph_S.m_transform.localScale =
					new Vector3( record_Rank_Graph_S.m_transform.localScale.x, now_length[2], record_Rank_Graph_S.m_transform.localScale.z );
				record_Rank_Graph_A.m_transform.localScale =
					new Vector3( record_Rank_Graph_A.m_transform.localScale.x, now_length[3], record_Rank_Graph_A.m_transform.localScale.z );
				record_Rank_Graph_B.m_transform.localScale =
					new Vector3( record_Rank_Graph_B.m_transform.localScale.x, now_length[4], record_Rank_Graph_B.m_transform.localScale.z );
				record_Rank_Graph_C.m_transform.localScale =
					new Vector3( record_Rank_Graph_C.m_transform.localScale.x, now_length[5], record_Rank_Graph_C.m_transform.localScale.z );
				record_Rank_Graph_F.m_transform.localScale =
					new Vector3( record_Rank_Graph_F.m_transform.localScale.x, now_length[6], record_Rank_Graph_F.m_transform.localScale.z );
			}
			else
			{
				// Final frame: heights are set to the exact targets, so the bars end precisely at
				// m_graphLength whatever the last frame's delta was. For example, with a duration
				// of 1.0, elapsed time 0.98 and a delta of 0.05, the elapsed time becomes 1.03, so
				// this branch runs and no value beyond the target is written.
				record_Rank_Graph_SSS.m_transform.localScale =
					new Vector3( record_Rank_Graph_SSS.m_transform.localScale.x, m_graphLength[0], record_Rank_Graph_SSS.m_transform.localScale.z );
				record_Rank_Graph_SS.m_transform.localScale =
					new Vector3( record_Rank_Graph_SS.m_transform.localScale.x, m_graphLength[1], record_Rank_Graph_SS.m_transform.localScale.z );
				record_Rank_Graph_S.m_transform.localScale =
					new Vector3( record_Rank_Graph_S.m_transform.localScale.x, m_graphLength[2], record_Rank_Graph_S.m_transform.localScale.z );
				record_Rank_Graph_A.m_transform.localScale =
					new Vector3( record_Rank_Graph_A.m_transform.localScale.x, m_graphLength[3], record_Rank_Graph_A.m_transform.localScale.z );
				record_Rank_Graph_B.m_transform.localScale =
					new Vector3( record_Rank_Graph_B.m_transform.localScale.x, m_graphLength[4], record_Rank_Graph_B.m_transform.localScale.z );
				record_Rank_Graph_C.m_transform.localScale =
					new Vector3( record_Rank_Graph_C.m_transform.localScale.x, m_graphLength[5], record_Rank_Graph_C.m_transform.localScale.z );
				record_Rank_Graph_F.m_transform.localScale =
					new Vector3( record_Rank_Graph_F.m_transform.localScale.x, m_graphLength[6], record_Rank_Graph_F.m_transform.localScale.z );
			}
			
		}
		
		// Same button handling as the information tab, so navigation behaves identically whichever
		// tab is open.
		if( this.buttonBack.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			this.buttonBack.InitTouchState();
			this.m_nextLevel = LEVEL_NEXT.MAIN_MENU;
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
		else if( this.buttonMySkin.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			this.buttonMySkin.InitTouchState();
			this.m_nextLevel = LEVEL_NEXT.MY_SPACE_MYSKIN;
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
		else if( this.buttonReplay.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			this.buttonReplay.InitTouchState();
			this.buttonReplay.Off();
		}
		else if( this.buttonTabInfo.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			this.buttonTabInfo.InitTouchState();
			ChangeObjState( (int)STATE.ST_LIVE_INFORMATION );
		}
		else if( this.buttonTabCombo.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			this.buttonTabCombo.InitTouchState();
			ChangeObjState( (int)STATE.ST_LIVE_COMBO_GRAPH );
		}
	}
	
	/// <summary>
	/// Exit state: saves once more, then asks the application to change to the screen recorded in
	/// m_nextLevel.
	/// </summary>
	private void st_live_out()
	{
		midetorFileSaveData.I.Save();
		
		switch( m_nextLevel )
		{
		case LEVEL_NEXT.MAIN_MENU:
			midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__MAIN_MENU);
			break;
		// No application state change is requested for this value.
		case LEVEL_NEXT.MY_SPACE_RECORD:
			break;
		case LEVEL_NEXT.MY_SPACE_REPLAY:
			midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__MY_SPACE__REPLAY);
			break;
		case LEVEL_NEXT.MY_SPACE_MYSKIN:
			midetorApplication.I.ChangeAppState(this, midetorDefine.LEVEL__MY_SPACE__SKIN);
			break;
		}
	}
}
