/*
 * Shows the result screen after a failed play. Initialize hides both the Korean and the English
 * panel and button sets, then copies one of them into the m_ fields according to the saved
 * localization; all later code goes through those fields. On its first frame, st_live closes
 * resources, plays the fail sound and BGM, shows the score and max combo, and in NORMAL mode
 * records an F-ranked play before saving. It also picks a random background color and tile scale.
 * Later frames wait for select-music, Escape or retry, and st_live_out loads the scene stored in
 * m_nextSceneState.
 */
using UnityEngine;

public class scnGameFail_Master : midetorUnity
{
	private enum STATE
	{
		ST_LIVE,
		ST_LIVE_OUT
	}

	private enum NEXT_SCENE_STATE
	{
		RETRY,
		SELECT_MUSIC
	}
	
	// 한글버전.
	public midetorGUIBaseController bg_Lower = null;
	public midetorGUI_Button btn_SelectMusic = null;
	public midetorGUI_Button btn_Retry = null;

	// 영문버전.
	public midetorGUIBaseController bg_Lower_Eng = null;
	public midetorGUI_Button btn_SelectMusic_Eng = null;
	public midetorGUI_Button btn_Retry_Eng = null;
	
	public midetorGUIBaseController textLastScore = null;
	public midetorGUIBaseController textLastCombo = null;
	public midetorGUIBaseController textTitle = null;
	
	/// <summary>
	/// These point to the localized set chosen in Initialize; any localization other than KOREA, US
	/// included, gets the English set.
	/// </summary>
	private midetorGUIBaseController m_bg_Lower = null;
	private midetorGUI_Button m_btn_SelectMusic = null;
	private midetorGUI_Button m_btn_Retry = null;
	
	public midetorSoundController soundFailScene = null;

	public Renderer bgRenderer = null;
	public midetorMainBGManager bgManager = null;
	
	public Color[] colorBG;

	public Vector2 bgTileMin, bgTileMax;
	
	/// <summary>
	/// Defaults to SELECT_MUSIC and is set just before each move to ST_LIVE_OUT, which reads it to
	/// choose the next scene.
	/// </summary>
	private NEXT_SCENE_STATE m_nextSceneState = NEXT_SCENE_STATE.SELECT_MUSIC;
	
	protected override void Initialize()
	{
		textTitle.SetText(""+midetorGameData.I.GetMusicTitle());

		AddState( (int)STATE.ST_LIVE, new STATE_FUNC( this.st_live ) );
		AddState( (int)STATE.ST_LIVE_OUT, new STATE_FUNC( this.st_live_out ) );
		
		bg_Lower.Hide();
		btn_SelectMusic.Hide(true);
		btn_Retry.Hide(true);
		
		bg_Lower_Eng.Hide();
		btn_SelectMusic_Eng.Hide(true);
		btn_Retry_Eng.Hide(true);
		
		switch ( midetorFileSystem.I.GetLocalization() )
		{
		case LOCALIZATION_TYPE.KOREA:
			{
				m_bg_Lower = bg_Lower;
				m_btn_SelectMusic = btn_SelectMusic;
				m_btn_Retry = btn_Retry;
			}
			break;

		case LOCALIZATION_TYPE.US:
		default:
			{
				m_bg_Lower = bg_Lower_Eng;
				m_btn_SelectMusic = btn_SelectMusic_Eng;
				m_btn_Retry = btn_Retry_Eng;
			}
			break;
		}
		
		m_bg_Lower.Show();
		m_btn_SelectMusic.Show();
		m_btn_SelectMusic.Off(true);
		m_btn_Retry.Show();
		m_btn_Retry.Off(true);

		SetStartState( (int)STATE.ST_LIVE );
	}
	
	private void st_live()
	{
		if ( m_bFirstFrame == true )
		{
			midetorResource.I.Close();

			soundFailScene.Play();
			
			m_btn_SelectMusic.Show();
			m_btn_SelectMusic.Off(true);
			m_btn_Retry.Show();
			m_btn_Retry.Off(true);
			
			midetorGameData.I.SetMusicDownloadComplete();
			
			midetorSoundManager.I.SetMenuBgmPlay( SOUND_RESOURCE.BGM_FAIL );
			
			textLastScore.SetText( "" + midetorGameData.I.GetPlay_Score() );
			textLastCombo.SetText( "" + midetorGameData.I.GetPlay_MaxCombo() );
			
			midetorFileMusicPack.I.Save();
			
			if ( midetorGameData.I.GetGameMode() == GAME_MODE.NORMAL )
			{
				// 플레이 기록 갱신.
				midetorFileSkinPack.I.UpdatePlayRecord( midetorGameData.I.GetSID() );
				// 플레이 기록(e) 갱신.

				// Last Play Record 업데이트.
				midetorFileSaveData.I.SetPlayData( false, PLAY_RANK.F, midetorGameData.I.GetPlay_TotalCombo(), midetorGameData.I.GetPlay_Score(), midetorGameData.I.GetCurrentBMSDifficulty(), midetorGameData.I.GetMusicID(), 0f );

				// 연습곡 진도체크.
				midetorFileMusicUnit music = midetorFileMusicPack.I.GetMusicUnit(midetorGameData.I.GetMusicID() );
				// Records this play for the music and its current difficulty, with the score parts
				// A, B and C, the max combo, both flags false and rank F; the pack is then saved a
				// second time.
				midetorFileMusicPack.I.UpdateMusicPlayRecord( music, midetorGameData.I.GetCurrentBMSDifficulty(), 1,
				                                         midetorGameData.I.GetPlay_Score(),
				                                         midetorGameData.I.GetPlay_Score_A(),
				                                         midetorGameData.I.GetPlay_Score_B(),
				                                         midetorGameData.I.GetPlay_Score_C(),
				                                         midetorGameData.I.GetPlay_MaxCombo(),
				                                         false, false, PLAY_RANK.F
				                                         );
				
				midetorFileMusicPack.I.Save();
			}

			btn_SelectMusic.InitButtonTouchStatus();
			btn_Retry.InitButtonTouchStatus();
			
			// Random.Range with int arguments excludes the upper bound, so iRand runs from 0 to
			// Length-1. colorBG needs at least one entry, or the index is out of range.
			int iRand = UnityEngine.Random.Range( 0, colorBG.Length );
			bgManager.SetBGColor( colorBG[iRand] );
			
			// Adding 0.5 to the float range and truncating to int gives whole tile counts.
			// Example: min 1 and max 3 draw from 1 to 3.5, which gives 1, 2 or 3, and 3 comes only
			// from the band 3.0 to 3.5.
			Vector2 pattern = new Vector2((int)UnityEngine.Random.Range(bgTileMin.x, bgTileMax.x + 0.5f),(int)UnityEngine.Random.Range(bgTileMin.y, bgTileMax.y + 0.5f));
			// sharedMaterial changes the material shared by every renderer that uses it, not a
			// per-object copy.
			bgRenderer.sharedMaterial.SetTextureScale("_MainTex", pattern );

		}
		else
		{
			// The two checks are separate ifs, so both can fire in one frame, and retry, checked
			// second, wins. Outside NORMAL mode a press is only cleared.
			if ( m_btn_SelectMusic.IsButtonStatusUp() == true || Input.GetKeyDown( KeyCode.Escape ) == true )
			{
				m_btn_SelectMusic.InitButtonTouchStatus();
				
				if ( midetorGameData.I.GetGameMode() == GAME_MODE.NORMAL )
				{
					m_nextSceneState = NEXT_SCENE_STATE.SELECT_MUSIC;
					ChangeObjState( (int)STATE.ST_LIVE_OUT );
				}
			}
			
			if ( m_btn_Retry.IsButtonStatusUp() == true )
			{
				m_btn_Retry.InitButtonTouchStatus();
				
				if ( midetorGameData.I.GetGameMode() == GAME_MODE.NORMAL )
				{
					m_nextSceneState = NEXT_SCENE_STATE.RETRY;
					ChangeObjState( (int)STATE.ST_LIVE_OUT );
				}
			}
		}
	}
	
	private void st_live_out()
	{
		if ( m_nextSceneState == NEXT_SCENE_STATE.SELECT_MUSIC )
		{
			if ( midetorGameData.I.GetGameMode() == GAME_MODE.NORMAL )
			{
				midetorApplication.I.ChangeAppState( this, "scnTUX_Main" );
			}
			else
			{
				midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__MULTI_SELECT_MUSIC );
			}
		}
		else if (m_nextSceneState == NEXT_SCENE_STATE.RETRY)
		{
			midetorApplication.I.ChangeAppState( this, midetorDefine.LEVEL__GAME_LOADING );
		}
	}

	/// <summary>
	/// On an app pause, the pause path is sent the select-music level.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if ( pause )
		{
			midetorApplication.I.ChangeAppState_ToPauseState( this, midetorDefine.LEVEL__SELECT_MUSIC );
		}
	}
}
