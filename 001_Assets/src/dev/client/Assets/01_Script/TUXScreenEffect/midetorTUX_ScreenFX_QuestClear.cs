/// <summary>
/// Plays a quest-clear banner: a background, a clear mark and a reward text appear with staggered
/// fades and scales, hold, then fade out together. Event_QuestClear is registered with
/// midetorApplication.I.TUX on the first state call. It fills in the reward text, remembers whether
/// the player levelled up and starts LIVE_IN. LIVE_IN runs three tracks indexed by ANI_TYPE, each
/// with its own offset and length; LIVE holds for timeLiveTotal and LIVE_OUT fades everything over
/// timeLiveOut. Afterwards it resets the quest event lists, raises the level-up event if one is
/// flagged, and returns to READY, which disables the component until the next clear.
/// </summary>
public class midetorTUX_ScreenFX_QuestClear : midetorUnity
{
	public midetorMeshController meshBG;
	public midetorMeshController meshClearMark;

	public midetor3DTextController questText_Info;

	public midetorParticleGroupController particleQuestClear;

	public float timeMeshBG_Offset;
	public float timeMeshBG_Length = 0.5f;
	public float timeMeshClearMark_Offset = 0.1f;
	public float timeMeshClearMark_Length = 0.3f;
	public float timeClearInfo_Offset = 0.6f;
	public float timeClearInfo_Length = 0.5f;
	public float timeLiveTotal = 2f;
	public float timeLiveOut = 0.5f;

	// Scale BG
	public UnityEngine.Vector3[] scaleBG = new UnityEngine.Vector3[2];

	// Scale ClearMark
	public UnityEngine.Vector3[] scaleClearMark = new UnityEngine.Vector3[2];

	/// <summary>
	/// Per-track arrays indexed by ANI_TYPE. m_tItp holds each track's progress from 0 to 1, which
	/// the drawing code passes to Interpolation_Acc with a length of 1.
	/// </summary>
	bool[] m_bAni_LiveIn = new bool[(int)ANI_TYPE.NUM];
	float[] m_tAni_LiveIn = new float[(int)ANI_TYPE.NUM];

	float[] m_tItp = new float[(int)ANI_TYPE.NUM];
	float[] m_tAni_LiveIn_Offset = new float[(int)ANI_TYPE.NUM];
	float[] m_tAni_LiveIn_Length = new float[(int)ANI_TYPE.NUM];

	float m_tLive = 0f;
	float m_tLiveOut = 0f;

	bool m_bLevelUP = false;

	enum ANI_TYPE
	{
		BG = 0,
		QUEST_CLEAR,
		INFO,

		NUM,
	}

	enum STATE
	{
		ST_HIDE = 0,
		ST_READY,
		ST_LIVE_IN,
		ST_LIVE,
		ST_LIVE_OUT,
	}



	protected override void Initialize()
	{
		AddState( (int)STATE.ST_HIDE, new STATE_FUNC( st_hide ) );
		AddState( (int)STATE.ST_READY, new STATE_FUNC( st_ready ) );
		AddState( (int)STATE.ST_LIVE_IN, new STATE_FUNC( st_live_in ) );
		AddState( (int)STATE.ST_LIVE, new STATE_FUNC( st_live ) );
		AddState( (int)STATE.ST_LIVE_OUT, new STATE_FUNC( st_live_out ) );

		SetStartState( (int)STATE.ST_HIDE );
	}

	void st_hide()
	{
		if( m_bFirstFrame )
		{
			midetorApplication.I.TUX.SetFunc_QuestClear( Event_QuestClear );

			meshBG.Hide();
			meshClearMark.Hide();
			questText_Info.Hide();

			// The raised render queues set the draw order: background first, then the info text,
			// then the clear mark on top.
			meshBG.m_mat.renderQueue += 117;
			meshClearMark.m_mat.renderQueue += 119;
			questText_Info.m_mat.renderQueue += 118;

			m_tAni_LiveIn_Offset[(int)ANI_TYPE.BG] = timeMeshBG_Offset;
			m_tAni_LiveIn_Offset[(int)ANI_TYPE.QUEST_CLEAR] = timeMeshClearMark_Offset;
			m_tAni_LiveIn_Offset[(int)ANI_TYPE.INFO] = timeClearInfo_Offset;

			m_tAni_LiveIn_Length[(int)ANI_TYPE.BG] = timeMeshBG_Length;
			m_tAni_LiveIn_Length[(int)ANI_TYPE.QUEST_CLEAR] = timeMeshClearMark_Length;
			m_tAni_LiveIn_Length[(int)ANI_TYPE.INFO] = timeClearInfo_Length;

			ChangeObjState( (int)STATE.ST_READY );
		}
	}

	void st_ready()
	{
		if( m_bFirstFrame )
		{
			meshBG.Hide();
			meshClearMark.Hide();
			questText_Info.Hide();

			base.enabled = false;
		}
	}

	void st_live_in()
	{
		if( m_bFirstFrame )
		{
			for( int i = 0 ; i < (int)ANI_TYPE.NUM ; ++i )
			{
				m_bAni_LiveIn[i] = true;
				m_tAni_LiveIn[i] = 0f;
			}

			meshBG.Show();
			meshClearMark.Show();
			questText_Info.Show();

			meshBG.SetAlpha( 0f );
			meshClearMark.SetAlpha( 0f );
			questText_Info.SetAlpha( 0f );

			meshBG.SetAlpha( 0f );
			meshBG.SetScale( scaleBG[0] );
			meshClearMark.SetScale( scaleClearMark[0] );
		}


		bool bComplete = true;
		for( int i = 0 ; i < (int)ANI_TYPE.NUM ; ++i )
		{
			if( m_bAni_LiveIn[i] == true )
			{
				bComplete = false;

				m_tAni_LiveIn[i] += UnityEngine.Time.deltaTime;
				// Each track waits for its offset and then progresses over its length. With the
				// defaults the background (offset 0) finishes at 0.5 s, the clear mark at 0.1 +
				// 0.3 = 0.4 s and the info text at 0.6 + 0.5 = 1.1 s.
				if( m_tAni_LiveIn[i] < m_tAni_LiveIn_Offset[i] )
				{
					m_tItp[i] = 0f;
				}
				else if( m_tAni_LiveIn[i] < m_tAni_LiveIn_Offset[i] + m_tAni_LiveIn_Length[i] )
				{
					m_tItp[i] = midetorFunc.Interpolation( 0f, 1f , m_tAni_LiveIn[i] - m_tAni_LiveIn_Offset[i] , m_tAni_LiveIn_Length[i] );
				}
				else
				{
					m_tItp[i] = 1f;
					
					// A track that finishes on this frame was still counted as running above, so
					// the switch to LIVE comes one frame after the last track ends.
					m_bAni_LiveIn[i] = false;

					// QUEST_CLEAR 로고
					if( i == (int)ANI_TYPE.QUEST_CLEAR )
					{
						// The sound and particles fire once, on the frame the clear mark reaches
						// full size.
						midetorSoundManager.I.MENU_FX.PlayFX( FX_RESOURCE.FX_BANG );

						particleQuestClear.Emit();
					}
				}
			}
			else
			{
				m_tItp[i] = 1f;
			}
		}

		// BG
		meshBG.SetAlpha( midetorFunc.Interpolation_Acc( 0f , 1f , m_tItp[(int)ANI_TYPE.BG] , 1f , -1 ) );
		meshBG.SetScale( midetorFunc.Interpolation_Acc( scaleBG[0] , scaleBG[1] , m_tItp[(int)ANI_TYPE.BG] , 1f , -1 ) );

		// Clear MARK
		meshClearMark.SetAlpha( midetorFunc.Interpolation_Acc( 0f , 1f , m_tItp[(int)ANI_TYPE.QUEST_CLEAR] , 1f , 1 ) );
		meshClearMark.SetScale( midetorFunc.Interpolation_Acc( scaleClearMark[0] , scaleClearMark[1] , m_tItp[(int)ANI_TYPE.QUEST_CLEAR] , 1f , 1 ) );

		// Quest Info
		questText_Info.SetAlpha( midetorFunc.Interpolation_Acc( 0f , 1f , m_tItp[(int)ANI_TYPE.INFO] , 1f , -1 ) );
		

		// LIVE_IN 애니개 끝났으면 LIVE 만들기
		if( bComplete == true )
		{
			ChangeObjState( (int)STATE.ST_LIVE );
		}
	}

	void st_live()
	{
		if( m_bFirstFrame )
		{
			m_tLive = 0f;
		}

		m_tLive += UnityEngine.Time.deltaTime;

		if( m_tLive > timeLiveTotal )
		{
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
	}

	void st_live_out()
	{
		if( m_bFirstFrame )
		{
			m_tLiveOut = 0f;
		}

		m_tLiveOut += UnityEngine.Time.deltaTime;

		if( m_tLiveOut > timeLiveOut )
		{
			meshBG.Hide();
			meshClearMark.Hide();
			questText_Info.Hide();

			// This runs only after the banner is hidden, so the next quest events and any level-up
			// follow the fade-out.
			midetorQuestList.I.InitEvent_List();
			midetorQuestList.I.InitEvent_Notice();

			// 레벨이 업 됬을 경우 
			if( m_bLevelUP == true )
			{
				// The unlock lookup uses the saved level as read at this moment.
				midetorApplication.I.TUX.Event_LevelUp( midetorQuestList.I.GetUnlockMusic( midetorFileSaveData.I.Get_Level() ) );
			}

			ChangeObjState( (int)STATE.ST_READY );
		}
		else
		{
			float alpha = midetorFunc.Interpolation_Acc( 1f , 0f , m_tLiveOut , timeLiveOut , 1 );

			meshBG.SetAlpha( alpha );
			meshClearMark.SetAlpha( alpha );
			questText_Info.SetAlpha( alpha );
		}
	}

	public void Event_QuestClear( midetorQuestUnit clearedQuest, bool isLevelUp )
	{
		if( clearedQuest == null )
		{
			return;
		}

		m_bLevelUP = isLevelUp;

		// For example, 100 cubic and 50 exp give "100 큐빅 / 50 경험치 획득"; with only exp the separator
		// is skipped, and with neither reward the text is set empty below.
		string questClearInfoMsg = string.Empty;
		bool bExistReward = false;
		if( clearedQuest.REWARD_CUBIC > 0 )
		{
			bExistReward = true;
			questClearInfoMsg = clearedQuest.REWARD_CUBIC + " 큐빅" ;
		}
		if( clearedQuest.REWARD_EXP > 0 )
		{
			bExistReward = true;
			if( clearedQuest.REWARD_CUBIC > 0 )
			{
				questClearInfoMsg += " / ";
			}
			questClearInfoMsg += clearedQuest.REWARD_EXP + " 경험치" ;
		}
		questClearInfoMsg +=  " 획득";

		if( bExistReward == true )
		{
			questText_Info.SetText( questClearInfoMsg );
		}
		else
		{
			questText_Info.SetText( string.Empty );
		}

		

		// Turns back on the component that READY disabled, then switches to LIVE_IN from whatever
		// state is current.
		base.enabled = true;

		ChangeObjState( (int)STATE.ST_LIVE_IN );
	}
}
