/*
 * Runs the title screen and start menu as a chain of states registered with the rsqUnity base. The
 * chain goes through a short curtained wait, an HD or SD main background choice, a timed intro
 * that reveals the title meshes, a touch prompt, a fade to three start buttons and a camera move
 * into the menu. Each state does its setup in its m_bFirstFrame block and calls ChangeObjState
 * when its timer or input says it is done. Timers add up Time.deltaTime and become 0..1 ratios for
 * rsqFunc interpolation, while UpdateBeyondState advances the circle and light effects outside the
 * state functions.
 */
using UnityEngine;

public class scnTUX_Main_Master : rsqUnity
{
	/// <summary>
	/// Seconds st_ready waits, with the curtain fully opaque, before moving on to ST_LIVE_IN.
	/// </summary>
	public float		timeReady = 0.5f;
	
	// ETC Object
	public rsqTUX_BGBase		bg_main_HD;
	public rsqTUX_BGBase		bg_main_SD;
	public rsqMeshController	cuttonMesh;
	
	/// <summary>
	/// Time spent in st_ready; zeroed in its m_bFirstFrame block.
	/// </summary>
	float 						m_tReady;
	/// <summary>
	/// Whichever of bg_main_HD or bg_main_SD survives st_live_in; the other is destroyed there, and
	/// this one is exposed through TUX_BG.
	/// </summary>
	rsqTUX_BGBase				m_mainBG;
	
	// LIVEIN ANI PARAMETER
	public float		timeLiveIN;
	public Transform 	cameraTransform;
	public rsqTagController	pos_Camera_IN;
	public rsqTagController	pos_Camera_LIVE;
	/// <summary>
	/// Elapsed time of the camera move in st_live_into_live; it is zeroed only in st_live_in, not
	/// when st_live_into_live starts.
	/// </summary>
	float				m_tCameraAni;
	/// <summary>
	/// Curtain fade state: elapsed time, fade length (reset per path, 0.1 s in the title intro),
	/// whether the fade is running and whether it has finished.
	/// </summary>
	float				m_tCuttonHideAni;
	float				m_tCuttonHideAni_Length = 0.4f;
	bool				m_bCuttonHideAni;
	bool				m_bCuttonHideAni_Complete;
	
	// TITLE ETC OBJECT
	const int			TITLE__CUBE		= 0;
	const int			TITLE__RHYTHM	= 1;
	const int			TITLE__SQUARE	= 2;
	const int			TITLE__BG		= 3;
	public rsqMeshController 	Title__BG;
	public rsqMeshController 	Title__Obj_Cube;
	public rsqMeshController 	Title__Obj_Rhythm;
	public rsqMeshController 	Title__Obj_Square;
	public rsqMeshController[]	Ani_Into_CubeLine = new rsqMeshController[3];
	public rsqMeshController	Ani_Into_LightEffect;
	public rsqMeshController	Ani_Into_Square_Text;
	public rsqMeshController	Ani_Into_Square_Line;
	public rsqParticleController Ani_Particle_Line;
	public rsqMeshController[]	Ani_Into_BGCircle = new rsqMeshController[3];
	public rsqParticleController Ani_Particle_Bang;
	/// <summary>
	/// Four corner points the line particle travels between in order 0, 1, 2, 3 and back to 0
	/// during the intro's cube line stage.
	/// </summary>
	public Transform[]			Ani_Into_CubeParticlePos = new Transform[4];
	
	// TITLE ANI
	bool[]				m_bTitleAni = new bool[4];
	bool[]				m_bTitleAni_Complete = new bool[4];
	float[]				m_tTitleAni = new float[4];
	float[]				m_tTitleAni_Length = new float[4];
	float[]				m_accTitleAni = new float[4];
	
	
	// START TITLE
	public rsqMeshController_Light	TitleText__TouchScreen;
	
	// START MENU
	public rsqUIButtonController	StartButton__Single;
	public rsqUIButtonController	StartButton__Multi;
	public rsqUIButtonController	StartButton__Tutorial;
	/// <summary>
	/// Fade from title text to start buttons; the length is set again to 0.4 s each time that state
	/// starts.
	/// </summary>
	float							m_tAniIntoStartBtn;
	float							m_tAniIntoStartBtn_Length = 0.4f;
	
	// SWITCH ANI
	float				m_tAni_Into;
	float				m_tAni_Into_Length;
	bool				m_bAni_Into;
	/// <summary>
	/// Keeps Ani_Particle_Bang to a single Emit per scene, since two branches of the intro can
	/// reach it.
	/// </summary>
	bool				m_bParticle_Cube;
	
	/// <summary>
	/// Background circle effect, run by UpdateBeyondState; the Complete flag keeps it from being
	/// started a second time.
	/// </summary>
	bool				m_bAni_Into_Circle;
	float				m_tAni_Into_Circle;
	float				m_tAni_Into_Circle_Length = 1.8f;
	bool				m_bAni_Into_Circle_Complete;
	
	/// <summary>
	/// Light sweep effect, run by UpdateBeyondState and started once when the intro ends; the
	/// Complete flag blocks any restart.
	/// </summary>
	bool				m_bAni_Into_Light;
	bool				m_bAni_Into_Light_Complete;
	float				m_tAni_Into_Light;
	float				m_tAni_Into_Light_Length = 3.0f;
	
	// io
	float				m_tWaitInStartMenu;
	float				m_tWaitInStartMenu_Length = 60.0f;
	
	enum STATE
	{
		ST_READY,
		
		ST_LIVE_IN,
		ST_LIVE_IN_TITLE,
		ST_LIVE_TITLE,
		ST_LIVE_INTO_START_BUTTON,
		ST_LIVE_START_BUTTON,
		ST_LIVE_INTO_LIVE,
		
		ST_LIVE,
		ST_LIVE_OUT,
	}
	
	/// <summary>
	/// Maps each STATE value to its handler; ST_READY is the entry state.
	/// </summary>
	protected override void Initialize()
	{
		AddState( (int)STATE.ST_READY,					new STATE_FUNC(st_ready) );
		
		AddState( (int)STATE.ST_LIVE_IN,				new STATE_FUNC(st_live_in) );
		AddState( (int)STATE.ST_LIVE_IN_TITLE,			new STATE_FUNC(st_live_in_title) );
		AddState( (int)STATE.ST_LIVE_TITLE,				new STATE_FUNC(st_live_title) );
		AddState( (int)STATE.ST_LIVE_INTO_START_BUTTON,	new STATE_FUNC(st_live_into_start_button) );
		AddState( (int)STATE.ST_LIVE_START_BUTTON,		new STATE_FUNC(st_live_start_button) );
		AddState( (int)STATE.ST_LIVE_INTO_LIVE,			new STATE_FUNC(st_live_into_live) );
		
		AddState( (int)STATE.ST_LIVE,					new STATE_FUNC(st_live) );
		AddState( (int)STATE.ST_LIVE_OUT,				new STATE_FUNC(st_live_out) );
		
		SetStartState( (int)STATE.ST_READY );
	}
	
	/// <summary>
	/// Shows the curtain at full alpha and hides every title object and start button, with touch
	/// disabled, so nothing shows until the intro runs.
	/// </summary>
	void st_ready()
	{
		if( m_bFirstFrame )
		{
			// Sets loading mode and 30 FPS on the application before anything else happens.
			rsqApplication.I.SetForLoading();
			rsqApplication.I.SetFPS_30();
			
			// 커튼 켬
			if( cuttonMesh != null )
			{
				cuttonMesh.Show();
				cuttonMesh.SetAlpha(1.0f);
			}
			
			m_tReady = 0.0f;
			
			// 인게임 Object 다 끔
			Title__BG.Hide();
			Title__Obj_Cube.Hide();
			Title__Obj_Rhythm.Hide();
			Title__Obj_Square.Hide();
			
			StartButton__Single.SetTouchDisable();
			StartButton__Single.Hide();
			StartButton__Multi.SetTouchDisable();
			StartButton__Multi.Hide();
			StartButton__Tutorial.SetTouchDisable();
			StartButton__Tutorial.Hide();
			
			TitleText__TouchScreen.Hide();
		}
		
		// Advances from the first frame on; with timeReady 0.5 the change happens on the first
		// frame whose total passes 0.5 s.
		m_tReady += Time.deltaTime;
		
		if( m_tReady > timeReady )
		{
			ChangeObjState( (int)STATE.ST_LIVE_IN );
		}
	}
	
	/// <summary>
	/// One-frame state: picks the background, then branches on the direction of the previous menu
	/// move.
	/// </summary>
	void st_live_in()
	{
		if( m_bFirstFrame )
		{
			// HD background only when the resolution is HD and quality is HIGH or HIGHEST; any
			// other case keeps SD, and the unused one is destroyed.
			if( rsqDefine.IS_HD_RESOLUTION && ( rsqFileSystem.I.GetGameQuality() == GAME_QUALITY_OPT.HIGH || rsqFileSystem.I.GetGameQuality() == GAME_QUALITY_OPT.HIGHEST ) )
			{
				if( bg_main_SD != null )
					bg_main_SD.DestroyMySelf();
				
				m_mainBG = bg_main_HD;
			}
			else
			{
				if( bg_main_HD != null )
					bg_main_HD.DestroyMySelf();
				
				m_mainBG = bg_main_SD;
			}
			
			// The chosen background is registered with the TUX manager, then set to black with its
			// objects hidden; st_live shows them again.
			rsqApplication.I.TUX.SetMainBG( m_mainBG );
			
			m_mainBG.ChangeColor( Color.black, 0.0f, TUX_GLOBAL__COLOR_TYPE.DEFAULT );
			m_mainBG.HideAllObjects();
			
			m_tCameraAni = 0.0f;
			m_bCuttonHideAni = true;
			m_tCuttonHideAni = 0.0f;
			
			// Returning backward skips the whole title sequence: the camera snaps to the live
			// position, the curtain is destroyed and the state jumps straight to ST_LIVE.
			if( rsqApplication.I.TUX.GetPrevMenuMoveType() == TUX_MENU_MOVE_TOWARD.BACKWARD )
			{
				// Translating by target minus current position in world space places the camera
				// exactly on the target; the same idiom is used for every camera move here.
				cameraTransform.Translate( pos_Camera_LIVE.GetPosition() - cameraTransform.position, Space.World );
				
				if( cuttonMesh != null )
				{
					cuttonMesh.Hide();
					GameObject.DestroyImmediate( cuttonMesh.gameObject );
				}
				
				m_tCuttonHideAni_Length = 0.3f;
				ChangeObjState( (int)STATE.ST_LIVE );
			}
			else
			{
				ChangeObjState( (int)STATE.ST_LIVE_IN_TITLE );
			}
		}
	}
	
	/// <summary>
	/// First frame arms the curtain fade and the 1.7 s intro and shows the intro meshes at zero
	/// alpha. Later frames advance both, and the state leaves only when both are finished.
	/// </summary>
	void st_live_in_title()
	{
		if( m_bFirstFrame )
		{
			// Opening BGM starts here and is stopped before any exit to the opening level or the
			// tutorial.
			rsqSoundManager.I.SetMenuBgmPlay( SOUND_RESOURCE.BGM_OPENING );
			
			// CUTT ANI 세팅
			m_tCuttonHideAni = 0.0f;
			m_bCuttonHideAni = true;
			m_bCuttonHideAni_Complete = false;
			m_tCuttonHideAni_Length = 0.1f;
			
			// TITLE ANI 세팅
			m_bTitleAni[ TITLE__CUBE ] = true;
			m_bTitleAni[ TITLE__RHYTHM ] = true;
			m_bTitleAni[ TITLE__SQUARE ] = true;
			m_bTitleAni[ TITLE__BG ] = true;
			
			m_bTitleAni_Complete[ TITLE__CUBE ] = true;
			m_bTitleAni_Complete[ TITLE__RHYTHM ] = true;
			m_bTitleAni_Complete[ TITLE__SQUARE ] = true;
			m_bTitleAni_Complete[ TITLE__BG ] = true;
			
			m_tTitleAni[ TITLE__CUBE ] = 0.0f;
			m_tTitleAni[ TITLE__RHYTHM ] = 0.0f;
			m_tTitleAni[ TITLE__SQUARE ] = 0.0f;
			m_tTitleAni[ TITLE__BG ] = 0.0f;
			
			m_tTitleAni_Length[ TITLE__CUBE ] = 0.3f;
			m_tTitleAni_Length[ TITLE__RHYTHM ] = 0.4f;
			m_tTitleAni_Length[ TITLE__SQUARE ] = 0.5f;
			m_tTitleAni_Length[ TITLE__BG ] = 0.1f;
			
			m_accTitleAni[ TITLE__CUBE ] = -1.0f;
			m_accTitleAni[ TITLE__RHYTHM ] = 1.0f;
			m_accTitleAni[ TITLE__SQUARE ] = 1.0f;
			m_accTitleAni[ TITLE__BG ] = -1.0f;
			
			Title__BG.Show();
			Title__BG.SetAlpha(1.0f);
			Title__BG.SetColor( new Color( 0.0f, 0.0f, 0.0f, 1.0f ) );
			Title__Obj_Cube.Show();
			Title__Obj_Cube.SetAlpha(0.0f);
			Title__Obj_Rhythm.Show();
			Title__Obj_Rhythm.SetAlpha(0.0f);
			Title__Obj_Square.Show();
			Title__Obj_Square.SetAlpha(0.0f);
			
			// INTO ANI
			m_bAni_Into = true;
			m_tAni_Into = 0.0f;
			m_tAni_Into_Length = 1.7f;
			
			for( int i = 0; i < Ani_Into_CubeLine.Length; ++i )
			{
				Ani_Into_CubeLine[i].Show();
				Ani_Into_CubeLine[i].SetAlpha(0.0f);
			}
			
			for( int i = 0; i < Ani_Into_BGCircle.Length; ++i )
			{
				Ani_Into_BGCircle[i].Show();
				Ani_Into_BGCircle[i].SetAlpha(0.0f);
			}
			
			Ani_Into_LightEffect.Show();
			Ani_Into_LightEffect.SetAlpha(0.0f);
			Ani_Into_Square_Text.Show();
			Ani_Into_Square_Text.SetAlpha(0.0f);
			Ani_Into_Square_Line.Show();
			Ani_Into_Square_Line.SetAlpha(0.0f);
		}
		else
		{
			// CUTTON ANI
			if( m_bCuttonHideAni )
			{
				m_tCuttonHideAni += Time.deltaTime;
				
				if( m_tCuttonHideAni < m_tCuttonHideAni_Length )
				{
					// Fades the curtain from 1 to 0 over m_tCuttonHideAni_Length; once past it,
					// the curtain is hidden and destroyed and the Complete flag is set.
					cuttonMesh.SetAlpha( rsqFunc.Interpolation_Acc( 1.0f, 0.0f, m_tCuttonHideAni, m_tCuttonHideAni_Length, -1.0f ) );
				}
				else
				{
					m_bCuttonHideAni_Complete = true;
					m_bCuttonHideAni = false;
					
					if( cuttonMesh != null )
					{
						cuttonMesh.Hide();
					}
					
					GameObject.DestroyImmediate( cuttonMesh.gameObject );
				}
			}
			
			// 인트로 애니
			if( m_bAni_Into )
			{
				m_tAni_Into += Time.deltaTime;
				float	tValue = 0.0f;
	
				// On the frame that passes the length, the intro is marked done and its time
				// clamped to the length; the final poses are then set by the block that runs when
				// the curtain is also complete.
				if( m_tAni_Into > m_tAni_Into_Length )
				{
					m_bAni_Into = false;
					m_tAni_Into = m_tAni_Into_Length;
				}
				
				// 큐브 라인
				if( m_tAni_Into > m_tAni_Into_Length * 0.0f && m_tAni_Into < m_tAni_Into_Length * 0.7f )
				{
					// Ratio across the cube line window; at 0.595 s it is 0.595 / 1.19 = 0.5.
					tValue = ( m_tAni_Into - m_tAni_Into_Length * 0.0f ) / ( m_tAni_Into_Length * 0.7f );
					
					for( int i = 0; i < Ani_Into_CubeLine.Length; ++i )
					{
						// ALPHA
						if( tValue < 0.9f )
						{
							Ani_Into_CubeLine[i].SetAlpha(1.0f);
						}
						else
						{
							Ani_Into_CubeLine[i].SetAlpha( rsqFunc.Interpolation( 1.0f, 0.0f, tValue-0.9f, 0.1f ) );
						}
						
						// LINE
						Ani_Into_CubeLine[i].SetFloat( rsqFunc.Interpolation( 0.0f, 1.0f, tValue, 1.0f ), "_LineValue" );
					}
					
					// The particle is emitted every frame of this window while its position walks
					// the four corners, a quarter of tValue per edge.
					Ani_Particle_Line.Emit();
					
					// Example: tValue 0.6 falls in the third branch, 0.1 into a 0.25 edge, so the
					// particle sits 40% of the way from corner 2 to corner 3.
					if( tValue < 0.25f )
					{
						Ani_Particle_Line.m_transform.position = rsqFunc.Interpolation( Ani_Into_CubeParticlePos[0].transform.position, Ani_Into_CubeParticlePos[1].transform.position, tValue, 0.25f );
					}
					else if( tValue < 0.50f )
					{
						Ani_Particle_Line.m_transform.position = rsqFunc.Interpolation( Ani_Into_CubeParticlePos[1].transform.position, Ani_Into_CubeParticlePos[2].transform.position, tValue-0.25f, 0.25f );
					}
					else if( tValue < 0.75f )
					{
						Ani_Particle_Line.m_transform.position = rsqFunc.Interpolation( Ani_Into_CubeParticlePos[2].transform.position, Ani_Into_CubeParticlePos[3].transform.position, tValue-0.50f, 0.25f );
					}
					else
					{
						Ani_Particle_Line.m_transform.position = rsqFunc.Interpolation( Ani_Into_CubeParticlePos[3].transform.position, Ani_Into_CubeParticlePos[0].transform.position, tValue-0.75f, 0.25f );
					}
				}
				else if( m_tAni_Into > m_tAni_Into_Length * 0.7f )
				{
					for( int i = 0; i < Ani_Into_CubeLine.Length; ++i )
					{
						Ani_Into_CubeLine[i].SetAlpha(0.0f);
					}
					Ani_Particle_Line.Stop();
				}
				
				// 타이틀 Rhythm
				if( m_tAni_Into > m_tAni_Into_Length * 0.0f && m_tAni_Into < m_tAni_Into_Length * 0.5f )
				{
					tValue = ( m_tAni_Into - m_tAni_Into_Length * 0.0f ) / ( m_tAni_Into_Length * 0.5f );
					
					Title__Obj_Rhythm.SetAlpha( 1.0f );
					Title__Obj_Rhythm.SetFloat( rsqFunc.Interpolation( 0.0f, 1.0f, tValue, 1.0f ), "_LineStart" );
				}
				else if( m_tAni_Into > m_tAni_Into_Length * 0.5f )
				{
					Title__Obj_Rhythm.SetAlpha( 1.0f );
					Title__Obj_Rhythm.SetFloat( 1.0f, "_LineStart" );
				}
				
				// SQUARE LINE
				if( m_tAni_Into > m_tAni_Into_Length * 0.3f && m_tAni_Into < m_tAni_Into_Length * 0.5f )
				{
					tValue = ( m_tAni_Into - m_tAni_Into_Length * 0.3f ) / ( m_tAni_Into_Length * 0.3f );
					
					// ALPHA
					if( tValue < 0.7f )
					{
						Ani_Into_Square_Line.SetAlpha(1.0f);
					}
					else
					{
						Ani_Into_Square_Line.SetAlpha( rsqFunc.Interpolation( 1.0f, 0.0f, tValue-0.7f, 0.3f ) );
					}
					
					// LINE
					Ani_Into_Square_Line.SetFloat( rsqFunc.Interpolation( 0.0f, 1.0f, tValue, 1.0f ), "_LineValue" );
				}
				else if( m_tAni_Into > m_tAni_Into_Length * 0.6f )
				{
					Ani_Into_Square_Line.SetAlpha( 0.0f );
				}
				
				// SQUARE TEXT
				if( m_tAni_Into > m_tAni_Into_Length * 0.4f && m_tAni_Into < m_tAni_Into_Length * 1.0f )
				{
					// Ratio across the square text window: (t - 0.68) / 1.02, so 0.5 at 1.19 s.
					tValue = ( m_tAni_Into - m_tAni_Into_Length * 0.4f ) / ( m_tAni_Into_Length * 0.6f );
					
					// ALPHA
					if( tValue < 0.4f )
						Ani_Into_Square_Text.SetAlpha( rsqFunc.Interpolation( 0.0f, 1.0f, tValue, 0.4f ) );
					else if( tValue < 0.8f )
						Ani_Into_Square_Text.SetAlpha( 1.0f );
					else
						Ani_Into_Square_Text.SetAlpha( rsqFunc.Interpolation( 1.0f, 0.0f, tValue-0.8f, 0.2f ) );
						
					
					// SCALE
					if( tValue < 0.7f )
					{
						Ani_Into_Square_Text.SetScale( rsqFunc.Interpolation_Acc( new Vector3( 71.04283f, 14.153061f, 2.134701f ), new Vector3( 30.67071f, 6.110184f, 1.198075f ), tValue, 0.7f, -1.0f ) );
					}
					else
					{
						Ani_Into_Square_Text.SetScale(new Vector3( 30.67071f, 6.110184f, 1.198075f ) );
					}
					
					// CUBE와 SQUARE
					if( tValue < 0.3f )
					{
						Title__Obj_Square.SetAlpha( rsqFunc.Interpolation( 0.0f, 0.6f, tValue, 0.3f ) );
					}
					else if( tValue < 0.7f )
					{
						Title__Obj_Square.SetAlpha( rsqFunc.Interpolation( 0.6f, 1.0f, tValue-0.3f, 0.4f ) );
					}
					else
					{
						Title__Obj_Square.SetAlpha( 1.0f );
						
						Title__Obj_Cube.SetColor( rsqFunc.Interpolation_Acc( new Color( 1.0f, 1.0f, 1.0f, 1.0f ), new Color( 0.5f, 0.5f, 0.5f, 1.0f ), tValue-0.5f, 0.5f, 1.0f ) );
						Title__Obj_Cube.SetAlpha( 1.0f );
						
						if( !m_bParticle_Cube )
						{
							m_bParticle_Cube = true;
							Ani_Particle_Bang.Emit();
						}
						
						// Circle ANI
						if( !m_bAni_Into_Circle && !m_bAni_Into_Circle_Complete )
						{
							m_bAni_Into_Circle = true;
							m_tAni_Into_Circle = 0.0f;
						}
					}
				}
				else if( m_tAni_Into > m_tAni_Into_Length * 1.0f )
				{
					Ani_Into_Square_Text.SetAlpha(0.0f);
					Title__Obj_Square.SetAlpha(1.0f);
					Title__Obj_Cube.SetColor( new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
					Title__Obj_Cube.SetAlpha(1.0f);
					
					if( !m_bParticle_Cube )
					{
						m_bParticle_Cube = true;
						Ani_Particle_Bang.Emit();
					}
					
					// Circle ANI
					if( !m_bAni_Into_Circle && !m_bAni_Into_Circle_Complete )
					{
						m_bAni_Into_Circle = true;
						m_tAni_Into_Circle = 0.0f;
					}
				}
				
				// BG
				if( m_tAni_Into > m_tAni_Into_Length * 0.1f && m_tAni_Into < m_tAni_Into_Length * 1.0f )
				{
					// Ratio across the BG window, 0.17 s to 1.7 s: BG shrinks toward its resting
					// scale and goes from black to mid grey.
					tValue = ( m_tAni_Into - m_tAni_Into_Length * 0.1f ) / ( m_tAni_Into_Length * 0.9f );
					
					Title__BG.SetScale( rsqFunc.Interpolation_Acc( new Vector3( 179.967f, 114.94f, 1.0f ), new Vector3( 67.45971f, 43.08465f, 1.0f ), tValue, 1.0f, -1.0f ) );
					Title__BG.SetColor( rsqFunc.Interpolation( new Color( 0.0f, 0.0f, 0.0f, 1.0f ), new Color( 0.5f, 0.5f, 0.5f, 1.0f ), tValue, 1.0f ) );
				}
				else if( m_tAni_Into > m_tAni_Into_Length * 1.0f )
				{
					Title__BG.SetScale( new Vector3( 67.45971f, 43.08465f, 1.0f ) );
					Title__BG.SetColor( new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
					
				}
			}
			
			// Leaves for ST_LIVE_TITLE only when the curtain fade and the intro are both finished.
			// It first hides the intro helpers and sets every title object to its final pose, so
			// the result does not depend on which windows the frames landed in.
			if( m_bCuttonHideAni_Complete && !m_bAni_Into )
			{
				// 인트로 애니 초기화
				for( int i = 0; i < Ani_Into_CubeLine.Length; ++i )
				{
					Ani_Into_CubeLine[i].Hide();
				}
				
				Ani_Into_Square_Text.Hide();
				Ani_Into_Square_Line.Hide();
				
				// 원래 자리로 셋팅
				Title__Obj_Cube.SetColor( new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
				Title__Obj_Cube.SetAlpha(1.0f);
				
				Title__Obj_Rhythm.SetAlpha(1.0f);
				
				Title__Obj_Square.SetAlpha(1.0f);
				
				Title__BG.SetScale( new Vector3( 67.45971f, 43.08465f, 1.0f ) );
				Title__BG.SetColor( new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
				
				Ani_Particle_Line.Stop();
				
				// ANIMATION Light ANI
				if( !m_bAni_Into_Light && !m_bAni_Into_Light_Complete )
				{
					m_bAni_Into_Light = true;
					m_tAni_Into_Light = 0.0f;
				}
				
				// ANIMATION Circle ANI
				if( !m_bAni_Into_Circle && !m_bAni_Into_Circle_Complete )
				{
					m_bAni_Into_Circle = true;
					m_tAni_Into_Circle = 0.0f;
				}
				
				ChangeObjState( (int)STATE.ST_LIVE_TITLE );
			}
		}
	}
	
	/// <summary>
	/// Waits for a touch to move on to the start buttons. With no touch, the back key or 60 s of
	/// idle stops the menu BGM and changes the app state to the opening level.
	/// </summary>
	void st_live_title()
	{
		if( m_bFirstFrame )
		{
			TitleText__TouchScreen.Show();
			
			// Touch input is reset on entry so a touch still held from earlier does not skip the
			// prompt at once.
			rsqInput.I.InitTouch();
			
			m_tWaitInStartMenu = 0.0f;
		}
		
		if( rsqInput.I.GetTouchCount() > 0 )
		{
			TitleText__TouchScreen.Hide();
			// Disabling the component as well as hiding it keeps the touch-prompt text from
			// updating further.
			TitleText__TouchScreen.enabled = false;
			ChangeObjState( (int)STATE.ST_LIVE_INTO_START_BUTTON );
		}
		else
		{
			m_tWaitInStartMenu += Time.deltaTime;
			
			if( rsqInput.I.IsBackKeyPressed() || 
				m_tWaitInStartMenu > m_tWaitInStartMenu_Length )
			{
				rsqSoundManager.I.SetMenuBgmStop();	// 앱 종료시 불꺼짐 방지
				
				rsqApplication.I.ChangeAppState( this, rsqDefine.LEVEL__OPENING );
			} 
		}
	}
	
	/// <summary>
	/// Crossfades over 0.4 s: the rhythm and square titles fade out while the three buttons fade
	/// in. Example: at 0.1 s the ratio is 0.25, so the titles sit at alpha 0.75 and the buttons at
	/// 0.25.
	/// </summary>
	void st_live_into_start_button()
	{
		if( m_bFirstFrame )
		{
			m_tAniIntoStartBtn = 0.0f;
			m_tAniIntoStartBtn_Length = 0.4f;
			
			StartButton__Single.Show();
			StartButton__Single.SetAlpha(0.0f);
			StartButton__Multi.Show();
			StartButton__Multi.SetAlpha(0.0f);
			StartButton__Tutorial.Show();
			StartButton__Tutorial.SetAlpha(0.0f);
		}
		
		m_tAniIntoStartBtn += Time.deltaTime;
		
		if( m_tAniIntoStartBtn < m_tAniIntoStartBtn_Length )
		{
			float	tRatio = m_tAniIntoStartBtn / m_tAniIntoStartBtn_Length;
			
			Title__Obj_Rhythm.SetAlpha( 1.0f - tRatio );
			Title__Obj_Square.SetAlpha( 1.0f - tRatio );
			
			StartButton__Single.SetAlpha( tRatio );
			StartButton__Multi.SetAlpha( tRatio );
			StartButton__Tutorial.SetAlpha( tRatio );
		}
		else
		{
			// At the end the faded titles are hidden and the buttons set fully opaque before touch
			// is enabled in the next state.
			Title__Obj_Rhythm.Hide();
			Title__Obj_Square.Hide();
			
			StartButton__Single.SetAlpha( 1.0f );
			StartButton__Multi.SetAlpha( 1.0f );
			StartButton__Tutorial.SetAlpha( 1.0f );
			
			ChangeObjState( (int)STATE.ST_LIVE_START_BUTTON );
		}
	}
	
	/// <summary>
	/// Buttons become touchable only here, after their fade-in. Single, Multi and Tutorial are
	/// checked in that order, so only the first one released in a frame is handled.
	/// </summary>
	void st_live_start_button()
	{
		if( m_bFirstFrame )
		{
			StartButton__Single.InitTouchState();
			StartButton__Single.SetTouchEnable();
			StartButton__Multi.InitTouchState();
			StartButton__Multi.SetTouchEnable();
			StartButton__Tutorial.InitTouchState();
			StartButton__Tutorial.SetTouchEnable();
			
			
			
			// Idle timer restarts, so the 60 s limit counts from when the buttons appear, not from
			// the title prompt.
			m_tWaitInStartMenu = 0.0f;
		}
		
		// Single and Multi both record a forward move and the main home to open, then hand off to
		// the camera move; st_live reads that home to choose the menu.
		if( StartButton__Single.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			StartButton__Single.InitTouchState();
			rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.FORWARD );
			rsqApplication.I.TUX.SetFirstMainHome( rsqTUX_Manager.TUX_MAIN_HOME.SINGLE );
			
			ChangeObjState( (int)STATE.ST_LIVE_INTO_LIVE );
		}
		else if( StartButton__Multi.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			StartButton__Multi.InitTouchState();
			rsqApplication.I.TUX.ChangeTUX_OnlyMoveType( TUX_MENU_MOVE_TOWARD.FORWARD );
			rsqApplication.I.TUX.SetFirstMainHome( rsqTUX_Manager.TUX_MAIN_HOME.ONLINE );
			
			ChangeObjState( (int)STATE.ST_LIVE_INTO_LIVE );
		}
		else if( StartButton__Tutorial.GetButtonTouchState() == TOUCH_STATE.UP )
		{
			// Tutorial skips the menu: it sets NORMAL difficulty and the tutorial song data, stops
			// the menu BGM, clears album images and sets single play in tutorial mode. It saves
			// that the tutorial was viewed, then loads the tutorial scene directly.
			StartButton__Tutorial.InitTouchState();
			
			rsqGameData.I.SetCurrentBMSDifficulty( BMS_DIFFICULTY.NORMAL );
			
			rsqGameData.I.SetGameMusicData( "Tutorial", "Tutorial_rMP3", "Tutorial_rNORMAL", "TUTORIAL", 
						1, 1, 0, 0, 1,
						"리듬스퀘어 튜토리얼", "Tutorial Artist", rsqFileSystem.I.GetServicedAppVer(), SONG_CATEGORY.OST, 0, false );
			
			
			rsqSoundManager.I.SetMenuBgmStop();	// 게임 진입이니 MenuBgm을 정지 시키자.
			rsqFileAlbumImagePack.I.ClearAll();
			rsqGameData.I.SetGameMode( GAME_MODE.SINGLIE_PLAY );
			rsqGameData.I.SetTutorialMode(true); // 튜토리얼 모드 Set
			rsqFileSaveData.I.SetViewTutorial();
			rsqFileSaveData.I.Save();
			
			rsqApplication.I.ChangeAppState( this, "scnGameTutorial" );
		}
		else
		{
			m_tWaitInStartMenu += Time.deltaTime;
			
			if( rsqInput.I.IsBackKeyPressed() || 
				m_tWaitInStartMenu > m_tWaitInStartMenu_Length )
			{
				rsqSoundManager.I.SetMenuBgmStop();	// 앱 종료시 불꺼짐 방지
				rsqApplication.I.ChangeAppState( this, rsqDefine.LEVEL__OPENING );
			} 
		}
	}
	
	/// <summary>
	/// Moves the camera from pos_Camera_IN to pos_Camera_LIVE over timeLiveIN seconds while the
	/// cube, buttons and title BG fade out, then snaps to the end position and enters ST_LIVE.
	/// </summary>
	void st_live_into_live()
	{
		if( m_bFirstFrame )
		{
			m_tCuttonHideAni_Length = 0.5f;
			
			// Snaps the camera to the start position and disables the buttons so no second choice
			// is taken during the move.
			cameraTransform.Translate( pos_Camera_IN.GetPosition() - cameraTransform.position, Space.World );
			
			StartButton__Single.SetTouchDisable();
			StartButton__Multi.SetTouchDisable();
			StartButton__Tutorial.SetTouchDisable();
		}
		
		m_tCameraAni += Time.deltaTime;
		
		// A timeLiveIN of zero or less goes straight to the final branch on the first frame.
		if( m_tCameraAni < timeLiveIN )
		{
			float	tRatio;
			
			tRatio = m_tCameraAni / timeLiveIN;
			
			// Each frame moves the camera onto the interpolated point between the two tag
			// positions at ratio tRatio.
			cameraTransform.Translate( rsqFunc.Interpolation_Acc( pos_Camera_IN.GetPosition(), pos_Camera_LIVE.GetPosition(), tRatio, 1.0f, -1.0f ) - cameraTransform.position, Space.World );
			
			Title__Obj_Cube.SetAlpha( rsqFunc.Interpolation_Acc( 1.0f, 0.0f, tRatio, 1.0f, 1.0f ) );
			
			StartButton__Single.SetAlpha( rsqFunc.Interpolation_Acc( 1.0f, 0.0f, tRatio, 1.0f, -1.0f ) );
			StartButton__Multi.SetAlpha( rsqFunc.Interpolation_Acc( 1.0f, 0.0f, tRatio, 1.0f, -1.0f ) );
			StartButton__Tutorial.SetAlpha( rsqFunc.Interpolation_Acc( 1.0f, 0.0f, tRatio, 1.0f, -1.0f ) );
			
			// Title BG alpha falls linearly with the ratio, reaching 0 when the move ends.
			Title__BG.SetAlpha( 1.0f-tRatio );
		}
		else
		{
			cameraTransform.Translate( pos_Camera_LIVE.GetPosition() - cameraTransform.position, Space.World );
			Title__Obj_Cube.Hide();
			StartButton__Single.Hide();
			StartButton__Multi.Hide();
			StartButton__Tutorial.Hide();
			
			ChangeObjState( (int)STATE.ST_LIVE );
		}
	}
	
	/// <summary>
	/// Starts menu BGM, shows the main background's objects and asks the TUX manager to open the
	/// menu for the previous main home; later frames do nothing.
	/// </summary>
	void st_live()
	{
		if( m_bFirstFrame )
		{
			rsqSoundManager.I.PlayMenuBGM();
			
			m_mainBG.ShowAllObjects();
			
			switch( rsqApplication.I.TUX.GetPrevMainHome() )
			{
				case rsqTUX_Manager.TUX_MAIN_HOME.SINGLE:
					TUX_GLOBAL__COLOR_TYPE	tColor = TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE;
					
					// SINGLE picks the song list color from the last played difficulty: EASY
					// rookie, NORMAL senior, HARD master; any other value keeps the rookie
					// default.
					switch( rsqFileSaveData.I.GetLastPlayedDifficulty() )
					{
						case BMS_DIFFICULTY.EASY :
							tColor = TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__ROOKIE;
							break;
						case BMS_DIFFICULTY.NORMAL :
							tColor = TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__SENIOR;
							break;
						case BMS_DIFFICULTY.HARD :
							tColor = TUX_GLOBAL__COLOR_TYPE.SELECT_MUSIC__MASTER;
							break;
					}
					
					rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.SONG_LIST, TUX_MENU_MOVE_TOWARD.FORWARD, tColor );
					break;
				case rsqTUX_Manager.TUX_MAIN_HOME.ONLINE:
					rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.MULTI_ROOMLIST, TUX_MENU_MOVE_TOWARD.FORWARD, TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST );
					break;
				// A lobby home goes back to the chat room only while a dedicated connection is up;
				// otherwise it falls back to the room list. Home values not listed open no menu.
				case rsqTUX_Manager.TUX_MAIN_HOME.ONLINE_LOBBY:
					if( rsqApplication.I.CLIENT.IsConnected( NET_CONNECT_TYPE.DEDICATED ) )
					{
						rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.MULTI_CHAT_ROOM, TUX_MENU_MOVE_TOWARD.FORWARD, TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM );
					}
					else
					{
						rsqApplication.I.TUX.ChangeTUX_Async( TUX_MENU_PRESET.MULTI_ROOMLIST, TUX_MENU_MOVE_TOWARD.FORWARD, TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM_LIST );
					}
							
					break;
			}
		}
	}
	
	void st_live_out()
	{
	}
	
	
	/// <summary>
	/// Exposes the surviving main background; it is null until st_live_in has run.
	/// </summary>
	public rsqTUX_BGBase TUX_BG
	{
		get { return m_mainBG; }
	}
	
	/// <summary>
	/// Advances the circle and light effects that st_live_in_title starts. Each runs until its
	/// length elapses, then hides its meshes and sets its Complete flag.
	/// </summary>
	protected override void UpdateBeyondState()
	{
		// Circle ANI
		if( m_bAni_Into_Circle )
		{
			m_tAni_Into_Circle += Time.deltaTime;
			
			if( m_tAni_Into_Circle < m_tAni_Into_Circle_Length )
			{
				// Circle timeline of 1.8 s: color shifts through the whole run, scale goes 30 to
				// 120 in the first 30% and 120 to 150 after. Alpha fades in over 10%, holds to 60%
				// and fades out. Example: at 0.9 s the ratio is 0.5, 0.2 into the 0.7 span for
				// scale.
				float	tRatio = m_tAni_Into_Circle / m_tAni_Into_Circle_Length; 
				
				for( int i = 0; i < Ani_Into_BGCircle.Length; ++i )
				{
					Ani_Into_BGCircle[i].SetColor( rsqFunc.Interpolation( new Color( 0.0f, 0.1f, 1.0f, 1.0f ), new Color( 0.0f, 0.3f, 1.0f, 1.0f ), tRatio, 1.0f ) );
					
					if( tRatio < 0.3f  )
					{
						Ani_Into_BGCircle[i].SetScale( rsqFunc.Interpolation_Acc( 30.0f, 120.0f, tRatio, 0.3f, 1.0f ) );
					}
					else
					{
						Ani_Into_BGCircle[i].SetScale( rsqFunc.Interpolation_Acc( 120.0f, 150.0f, tRatio-0.3f, 0.7f, -1.0f ) );
					}
					
					if( tRatio < 0.1f )
					{
						Ani_Into_BGCircle[i].SetAlpha( rsqFunc.Interpolation_Acc( 0f, 1.0f, tRatio, 0.1f, 1.0f ) );
					}
					else if( tRatio < 0.6f )
					{
						Ani_Into_BGCircle[i].SetAlpha( 1.0f );
					}
					else
					{
						Ani_Into_BGCircle[i].SetAlpha( rsqFunc.Interpolation_Acc( 1.0f, 0f, tRatio-0.6f, 0.4f, -1.0f ) );
					}
				}
			}
			else
			{
				m_bAni_Into_Circle = false;
				m_bAni_Into_Circle_Complete = true;
				
				for( int i = 0; i < Ani_Into_BGCircle.Length; ++i )
				{
					Ani_Into_BGCircle[i].SetAlpha( 0.0f );
					Ani_Into_BGCircle[i].Hide();
				}
			}
		}
		
		// Light ANI
		if( m_bAni_Into_Light )
		{
			m_tAni_Into_Light += Time.deltaTime;
			
			// Light sweep of 3.0 s stays idle for its first 20% (0.6 s), then runs over the
			// remaining 2.4 s; at 1.56 s the ratio is 0.4, where the fade-in ends.
			if( m_tAni_Into_Light > m_tAni_Into_Light_Length * 0.2f &&
				m_tAni_Into_Light < m_tAni_Into_Light_Length )
			{
				float	tRatio = ( m_tAni_Into_Light - m_tAni_Into_Light_Length * 0.2f ) / ( m_tAni_Into_Light_Length * 0.8f );
				
				if( tRatio < 0.4f )
				{
					Ani_Into_LightEffect.SetAlpha( rsqFunc.Interpolation_Acc( 0.0f, 1.0f, tRatio, 0.4f, -1.0f ) );
				}
				else if( tRatio < 0.8f )
				{
					Ani_Into_LightEffect.SetAlpha( 1.0f );
				}
				else
				{
					Ani_Into_LightEffect.SetAlpha( rsqFunc.Interpolation_Acc( 1.0f, 0.0f, tRatio-0.8f, 0.2f, 1.0f ) );
				}
				
				// Sweeps the light's z angle from -40 to 40 degrees across the active part.
				Ani_Into_LightEffect.SetAngle( rsqFunc.Interpolation_Acc( new Vector3( 0.0f, -180.0f, -40.0f ), new Vector3( 0.0f, -180.0f, 40.0f ), tRatio, 1.0f, -1.0f ) );
			}
			else if( m_tAni_Into_Light > m_tAni_Into_Light_Length )
			{
				Ani_Into_LightEffect.SetAlpha( 0.0f );
				Ani_Into_LightEffect.Hide();
				
				m_bAni_Into_Light = false;
				m_bAni_Into_Light_Complete = true;
			}
		}
	}
	
	void OnApplicationPause(bool pause)
	{
	}
}
