/*
 * Plays a level-up overlay: a background mesh, a level-up mark and, when a song is unlocked, an
 * album image with two texts, each faded along its own timeline. After the one-time setup in
 * ST_HIDE, which also registers Event_LevelUp with the TUX layer, the component parks in ST_READY,
 * disabled. Event_LevelUp fills the unlock visuals, picks how many tracks run, enables the
 * component and enters ST_LIVE_IN. ST_LIVE_IN advances each track's offset, ramp-up, hold and
 * fade-out every frame, plays the bang sound and particles once, and moves to ST_LIVE_OUT when
 * every track is done. ST_LIVE_OUT hides everything and returns to ST_READY.
 */
using UnityEngine;
using System.Collections.Generic;

public class rsqTUX_ScreenFX_LevelUP : rsqUnity {

	/// <summary>
	/// The order matters: NUM - 1 runs only BG and LEVEL_UP, so UNLOCK must stay last.
	/// </summary>
	private enum ANI_TYPE {
		BG,
		LEVEL_UP,
		UNLOCK,
		NUM,
	};

	private enum STATE {
		ST_HIDE,
		ST_READY,
		ST_LIVE_IN,
		ST_LIVE_OUT,
	};

	public rsqMeshController meshBG;
	public rsqMeshController meshLevelUpMark;
	public rsqMeshController unlockAlbum;
	public rsq3DTextController unlockText_Title;
	public rsq3DTextController unlockText_Info;

	//! 이펙트
	public rsqParticleGroupController particleLevelUp;

	/// <summary>
	/// Each track has a start offset, a ramp-up length, a full-value hold and a fade-out length.
	/// These are copied into the per-track arrays in ST_HIDE.
	/// </summary>
	public float timeMeshBG_Offset;
	public float timeMeshBG_Length = 0.5f;
	public float timeMeshBG_Live = 0.5f;
	public float timeMeshBG_Live_IfUnlock = 0.5f;
	public float timeMeshBG_Hide = 0.5f;

	public float timeMeshLevelUpMark_Offset = 0.1f;
	public float timeMeshLevelUpMark_Length = 0.3f;
	public float timeMeshLevelUpMark_Live = 0.3f;
	public float timeMeshLevelUpMark_Hide = 0.3f;

	public float timeUnlock_Offset = 0.6f;
	public float timeUnlock_Length = 0.5f;
	public float timeUnlock_Live = 0.5f;
	public float timeUnlock_Hide = 0.5f;


	public float timeLiveTotal = 2.0f;
	public float timeLiveOut = 0.5f;
	private float m_tLive = 0.0f;
	private float m_tLiveOut = 0.0f;

	public Vector3[] scaleBG = new Vector3[2];
	public Vector3[] scaleLevelUpMark = new Vector3[2];

	public Color color_Text_UnlockEasy;
	public Color color_Text_UnlockNormal;
	public Color color_Text_UnlockHard;
	public Color color_Text_UnlockAll;

	//! 내부 처리를 위한 변수
	bool[] m_bAni_LiveIn = new bool[(int)ANI_TYPE.NUM];
	/// <summary>
	/// m_tAni_LiveIn holds each track's elapsed time, and m_tItp holds its current 0 to 1 value for
	/// this frame.
	/// </summary>
	float[] m_tAni_LiveIn = new float[(int)ANI_TYPE.NUM];
	float[] m_tItp = new float[ (int)ANI_TYPE.NUM ];

	float[] m_tAni_LiveIn_Offset = new float[ (int)ANI_TYPE.NUM ];
	float[] m_tAni_LiveIn_Length = new float[ (int)ANI_TYPE.NUM ];
	float[] m_tAni_LiveIn_Live = new float[ (int)ANI_TYPE.NUM ];
	float[] m_tAni_LiveIn_Hide = new float[ (int)ANI_TYPE.NUM ];

	bool m_bUnlockedMusic = false;
	bool m_bBang = false;

	/// <summary>
	/// Number of tracks to run: 3 with an unlocked song, 2 without. Set by Event_LevelUp.
	/// </summary>
	int m_nAni;


	public Texture2D[] UnlockedImage = new Texture2D[4];
	/// <summary>
	/// Album textures are keyed by reward song ID. Any Reward_MID outside these four keys makes the
	/// indexer in Event_LevelUp throw.
	/// </summary>
	Dictionary< string, Texture2D > m_lUnlockAlbum = new Dictionary<string, Texture2D>();


	protected override void Initialize (){
		m_lUnlockAlbum.Add( "E001", UnlockedImage[0] );
		m_lUnlockAlbum.Add( "E002", UnlockedImage[1] );
		m_lUnlockAlbum.Add( "E003", UnlockedImage[2] );
		m_lUnlockAlbum.Add( "E004", UnlockedImage[3] );


		AddState ((int)STATE.ST_HIDE,						new STATE_FUNC(st_hide));
		AddState ((int)STATE.ST_READY,						new STATE_FUNC(st_ready));
		AddState ((int)STATE.ST_LIVE_IN,					new STATE_FUNC(st_live_in));
		AddState ((int)STATE.ST_LIVE_OUT,					new STATE_FUNC(st_live_out));
		SetStartState((int)STATE.ST_HIDE);

	}

	private void st_hide (){
		if( m_bFirstFrame ){
			// ST_HIDE is the start state and is left at once, so this setup and the render-queue
			// increments run a single time.
			rsqApplication.I.TUX.SetFunc_LevelUP( Event_LevelUp );
			meshBG.Hide ();
			meshLevelUpMark.Hide ();
			unlockAlbum.Hide ();
			unlockText_Info.Hide ();
			unlockText_Title.Hide ();

			// The offsets order the layers: the background at +127, the unlock album and texts at
			// +128, and the level-up mark at +129 on top.
			meshBG.m_mat.renderQueue += 127;
			meshLevelUpMark.m_mat.renderQueue += 129;

			unlockAlbum.m_mat.renderQueue += 128;
			unlockText_Info.m_mat.renderQueue += 128;
			unlockText_Title.m_mat.renderQueue += 128;

			// Timings are copied here from the public fields, so later edits to those fields are
			// not picked up. The exception is the BG hold time, which Event_LevelUp sets again on
			// every call.
			m_tAni_LiveIn_Offset [(int)ANI_TYPE.BG] = timeMeshBG_Offset;
			m_tAni_LiveIn_Offset [(int)ANI_TYPE.LEVEL_UP] = timeMeshLevelUpMark_Offset;
			m_tAni_LiveIn_Offset [(int)ANI_TYPE.UNLOCK] = timeUnlock_Offset;

			m_tAni_LiveIn_Length [(int)ANI_TYPE.BG] = timeMeshBG_Length;
			m_tAni_LiveIn_Length [(int)ANI_TYPE.LEVEL_UP] = timeMeshLevelUpMark_Length;
			m_tAni_LiveIn_Length [(int)ANI_TYPE.UNLOCK] = timeUnlock_Length;

			m_tAni_LiveIn_Live [(int)ANI_TYPE.BG] = timeMeshBG_Live;
			m_tAni_LiveIn_Live [(int)ANI_TYPE.LEVEL_UP] = timeMeshLevelUpMark_Live;
			m_tAni_LiveIn_Live [(int)ANI_TYPE.UNLOCK] = timeUnlock_Live;

			m_tAni_LiveIn_Hide [(int)ANI_TYPE.BG] = timeMeshBG_Hide;
			m_tAni_LiveIn_Hide [(int)ANI_TYPE.LEVEL_UP] = timeMeshLevelUpMark_Hide;
			m_tAni_LiveIn_Hide [(int)ANI_TYPE.UNLOCK] = timeUnlock_Hide;

			ChangeObjState ( (int)STATE.ST_READY );
		}
	}

	private void st_ready (){
		if( m_bFirstFrame ){
			meshBG.Hide ();
			meshLevelUpMark.Hide ();
			unlockAlbum.Hide ();
			unlockText_Info.Hide ();
			unlockText_Title.Hide ();

			// The disabled component gets no further updates until Event_LevelUp re-enables it.
			enabled = false;
		}
	}

	private void st_live_in (){
		//! 입장 처리
		if( m_bFirstFrame ){
			for( int i=0; i<(int)ANI_TYPE.NUM; i++ ){
				m_bAni_LiveIn[i] = false;
				m_tAni_LiveIn[i] = 0.0f;
			}


			// Only the first m_nAni tracks start. Without an unlock, the UNLOCK track stays off
			// and its value stays 0.
			for (int i=0; i<m_nAni; i++) {
				m_bAni_LiveIn[i] = true;
			}

			meshBG.Show ();
			meshLevelUpMark.Show ();
			if( m_bUnlockedMusic ){
				unlockAlbum.Show ();
				unlockText_Info.Show ();
				unlockText_Title.Show ();
			}
			else{
				unlockAlbum.Hide ();
				unlockText_Info.Hide ();
				unlockText_Title.Hide ();
			}

			meshBG.SetAlpha (0.0f);
			meshLevelUpMark.SetAlpha (0.0f);
			if( m_bUnlockedMusic ){
				unlockAlbum.SetAlpha (0.0f);
				unlockText_Info.SetAlpha (0.0f);
				unlockText_Title.SetAlpha (0.0f);
			}

			meshBG.SetAlpha (0.0f);
			meshBG.SetScale (scaleBG[0]);
			meshLevelUpMark.SetScale (scaleLevelUpMark[0]);
		}

		//! 계산.
		bool bFinish = true;
		for (int i=0; i<m_nAni; i++) {
			if (m_bAni_LiveIn [i]) {
				bFinish = false;

				m_tAni_LiveIn [i] += Time.deltaTime;
				// With the default timings, BG ramps from 0 to 0.5 s, holds until 1.0 s and fades
				// by 1.5 s. LEVEL_UP ramps from 0.1 to 0.4 s, holds until 0.7 s and ends at 1.0 s.
				// UNLOCK ramps from 0.6 to 1.1 s, holds until 1.6 s and ends at 2.1 s.
				if (m_tAni_LiveIn [i] < m_tAni_LiveIn_Offset [i]) {
					m_tItp [i] = 0.0f;
				}
				else if (m_tAni_LiveIn [i] < m_tAni_LiveIn_Offset [i] + m_tAni_LiveIn_Length [i]) {
					m_tItp [i] = rsqFunc.Interpolation (0.0f, 1.0f, m_tAni_LiveIn [i] - m_tAni_LiveIn_Offset [i], m_tAni_LiveIn_Length [i]);
				}
				else if (m_tAni_LiveIn [i] < m_tAni_LiveIn_Offset [i] + m_tAni_LiveIn_Length [i] + m_tAni_LiveIn_Live [i]) {
					m_tItp [i] = 1.0f;

					// The bang plays on the first frame the level-up mark reaches its hold phase.
					// m_bBang keeps it to once per level-up.
					if( m_bBang == false && i == (int)ANI_TYPE.LEVEL_UP ){
						m_bBang = true;
						rsqSoundManager.I.MENU_FX.PlayFX( FX_RESOURCE.FX_BANG );
						particleLevelUp.Emit();
					}
				}
				else if (m_tAni_LiveIn [i] < m_tAni_LiveIn_Offset [i] + m_tAni_LiveIn_Length [i] + m_tAni_LiveIn_Live [i] + m_tAni_LiveIn_Hide [i]) {
					m_tItp [i] = rsqFunc.Interpolation (1.0f, 0.0f,
						m_tAni_LiveIn [i] - (m_tAni_LiveIn_Offset [i] + m_tAni_LiveIn_Length [i] + m_tAni_LiveIn_Live [i]), m_tAni_LiveIn_Hide [i] );
				}
				else {
					m_tItp [i] = 0.0f;
					m_bAni_LiveIn[i] = false;
				}
			}
			else {
				m_tItp [i] = 0.0f;
			}
		}

		meshBG.SetAlpha ( rsqFunc.Interpolation_Acc( 0.0f, 1.0f, m_tItp[(int)ANI_TYPE.BG], 1.0f, -1.0f ) );
		meshBG.SetScale ( rsqFunc.Interpolation_Acc( scaleBG[0], scaleBG[1], m_tItp[(int)ANI_TYPE.BG], 1.0f, -1.0f ) );

		meshLevelUpMark.SetAlpha ( rsqFunc.Interpolation_Acc( 0.0f, 1.0f, m_tItp[(int)ANI_TYPE.LEVEL_UP], 1.0f, 1.0f ) );
		meshLevelUpMark.SetScale ( rsqFunc.Interpolation_Acc( scaleLevelUpMark[0], scaleLevelUpMark[1], m_tItp[(int)ANI_TYPE.LEVEL_UP], 1.0f, 1.0f ) );

		if( m_bUnlockedMusic ){
			unlockAlbum.SetAlpha ( rsqFunc.Interpolation_Acc( 0.0f, 1.0f, m_tItp[(int)ANI_TYPE.UNLOCK], 1.0f, -1.0f ) );
			unlockText_Info.SetAlpha ( rsqFunc.Interpolation_Acc( 0.0f, 1.0f, m_tItp[(int)ANI_TYPE.UNLOCK], 1.0f, -1.0f ) );
			unlockText_Title.SetAlpha ( rsqFunc.Interpolation_Acc( 0.0f, 1.0f, m_tItp[(int)ANI_TYPE.UNLOCK], 1.0f, -1.0f ) );
		}

		// bFinish is true only when no track was still active at the start of this frame, so the
		// exit happens one frame after the last track ends.
		if (bFinish) {
			ChangeObjState ( (int)STATE.ST_LIVE_OUT );
		}
	}

	private void st_live_out (){
		if( m_bFirstFrame ){
			m_tLiveOut = 0.0f;

			meshBG.Hide ();
			meshLevelUpMark.Hide ();
			unlockAlbum.Hide ();
			unlockText_Info.Hide ();
			unlockText_Title.Hide ();
			// The hide and the return to ST_READY happen on the same first frame.
			ChangeObjState ( (int)STATE.ST_READY );
		}
	}

	public void Event_LevelUp( rsqUnlockedMusicData unlockedMusic ){
		m_bUnlockedMusic = false;
		if( unlockedMusic != null ){
			rsqFileMusicUnit unit = rsqFileMusicPack.I.GetMusicUnit( unlockedMusic.Reward_MID );
			if( unit != null ){
				m_bUnlockedMusic = true;
				// A null unlockedMusic or an unknown song unit leaves m_bUnlockedMusic false, and
				// the overlay plays without the unlock part.
				unlockAlbum.SetTexture( m_lUnlockAlbum[ unlockedMusic.Reward_MID ] );
				unlockText_Info.SetText( "잠금이 해제되었습니다" );

				if( unlockedMusic.Reward_AllDiff ){
					unlockText_Title.SetText( unit.m_title + " (모든 난이도)" );
					unlockText_Title.SetColor( color_Text_UnlockAll );
				}
				else{
					switch( unlockedMusic.Reward_SpecDiff ){
					case BMS_DIFFICULTY.EASY:
						unlockText_Title.SetText( unit.m_title + " (Easy)" );
						unlockText_Title.SetColor( color_Text_UnlockEasy );
						break;
					case BMS_DIFFICULTY.NORMAL:
						unlockText_Title.SetText( unit.m_title + " (Normal)" );
						unlockText_Title.SetColor( color_Text_UnlockNormal );
						break;
					case BMS_DIFFICULTY.HARD:
						unlockText_Title.SetText( unit.m_title + " (Hard)" );
						unlockText_Title.SetColor( color_Text_UnlockHard );
						break;
					}
				}
			}
		}


		// With an unlock, the background holds for timeMeshBG_Live_IfUnlock instead of
		// timeMeshBG_Live, so it can stay visible while the unlock track plays.
		if (m_bUnlockedMusic) {
			m_nAni = (int)ANI_TYPE.NUM;
			m_tAni_LiveIn_Live [(int)ANI_TYPE.BG] = timeMeshBG_Live_IfUnlock;
		}
		else {
			m_nAni = (int)ANI_TYPE.NUM - 1;
			m_tAni_LiveIn_Live [(int)ANI_TYPE.BG] = timeMeshBG_Live;
		}

		m_bBang = false;
		enabled = true;
		ChangeObjState ( (int)STATE.ST_LIVE_IN );
	}
}
