using UnityEngine;

/// <summary>
/// 마스터에 배치된 게임 오브젝트에 대한 참조
/// </summary>

public class rsqGameMapping : rsqUnity
{
	enum STATE
	{
		ST_LIVE,
		ST_LIVE_OUT,
	}


	/// <summary>
	/// 0. GameObject
	/// </summary>

	public GameObject BGGroup;

	public GameObject StaticGroup;
	public GameObject PauseGroup;
	public GameObject PauseBG;
	public GameObject PauseButton_Resume;
	public GameObject PauseButton_Restart;
	public GameObject PauseButton_SelectMusic;

	public GameObject EventGroup;

	public GameObject PlayGroup;
	public GameObject PlayCamera;

	public GameObject CubePosGroup;
	public GameObject Base6KeyGroup;
	public GameObject Base6Key_Pos1;
	public GameObject Base6Key_Pos2;
	public GameObject Base6Key_Pos3;
	public GameObject Base6Key_Pos5;
	public GameObject Base6Key_Pos6;
	public GameObject Base6Key_Pos7;

	public GameObject Base8KeyGroup;
	public GameObject Base8Key_Pos1;
	public GameObject Base8Key_Pos2;
	public GameObject Base8Key_Pos3;
	public GameObject Base8Key_Pos4;
	public GameObject Base8Key_Pos5;
	public GameObject Base8Key_Pos6;
	public GameObject Base8Key_Pos7;
	public GameObject Base8Key_Pos8;

	public GameObject[] PlayCube = new GameObject[8];

	public GameObject CubeGroup;
	
	public GameObject SoundGroup;
	public GameObject MainBGM;
	public GameObject FXCommonGroup;
	public GameObject FXBooster;
	public GameObject FXGroup;
	public GameObject[] FX_KeyTone_Normal = new GameObject[2];
	public GameObject[] FX_KeyTone_Flip = new GameObject[2];

	public GameObject UIGroup;
	public GameObject ComboNumber;
	public GameObject ScoreNumber;

	public GameObject ScoreNumber_Online;

	public GameObject SingleModeUIGroup;
	public GameObject SingleModeUI_HPGroup;

	public GameObject OnlineModeUIGroup;


	public GameObject MainFrameGroup;
	public GameObject MainFrame_LeftHP;
	public GameObject MainFrame_RightBoost;	
	public GameObject MainFrame_Center;
	
	public GameObject CuttonPageGroup;
	public GameObject Cutton_SceneLoading;
	public GameObject Cutton_Count3;
	public GameObject Cutton_Count2;
	public GameObject Cutton_Count1;
	public GameObject Cutton_Count0;
	
	public GameObject Cutton_GameClear;
	public GameObject Cutton_GameOver_BG_Upper;
	public GameObject Cutton_GameOver_BG_Lower;
	public GameObject Cutton_GameOver_Text_Upper;
	public GameObject Cutton_GameOver_Text_Lower;


	public GameObject HitParticleGroup;
	public GameObject HitParticle_Left;
	public GameObject HitParticle_Right;

	public GameObject HitResultGroup;
	public GameObject HitResultManager;
	public GameObject HitResultEffect_Excellent;
	public GameObject HitResultEffect_Great;
	public GameObject HitResultEffect_Fast;
	public GameObject HitResultEffect_Slow;
	public GameObject HitResultEffect_Miss;





	public GameObject UIObjectGroup;

	public GameObject PreLoadedGroup;

	public GameObject NoteGroup;

	public GameObject[] NoteRender_Normal = new GameObject[2];

	public GameObject[] NoteRender_FlipUP = new GameObject[1];
	public GameObject[] NoteRender_FlipRIGHT = new GameObject[1];
	public GameObject[] NoteRender_FlipDOWN = new GameObject[1];
	public GameObject[] NoteRender_FlipLEFT = new GameObject[1];

	public GameObject[] NoteRender_Long_LEFT = new GameObject[3];

	public GameObject[] NoteRender_Long_RIGHT = new GameObject[3];

	public GameObject[] NoteRender_ConnectLine = new GameObject[10];
	public rsqSquareRenderLine[] u_pNoteRender_ConnectLine = new rsqSquareRenderLine[10];
	
	public GameObject[] NoteRender_Pos_6Key = new GameObject[7];
	public rsqTagController[] u_pNoteRender_LinePos_6Key = new rsqTagController[7];

	public GameObject[] NoteRender_Pos_8Key = new GameObject[10];
	public rsqTagController[] u_pNoteRender_LinePos_8Key = new rsqTagController[10];

	public GameObject HitEffectRenderer;



	
	public GameObject SystemGroup;

	public GameObject GameSystem;
	public GameObject InputSystem;
	public GameObject NoteSystem;
	public GameObject SceneSystem;
	public GameObject SystemManager;












	/// <summary>
	/// 1. rsqSquareRenderable
	/// </summary>

	public rsqSquareNoteNormal u_noteNormal;
	public rsqSquareNoteNormal u_noteNormal_Heal;
	public rsqSquareNoteNormal u_noteNormal_Climax;

	public rsqSquareNoteFlip u_noteFlipUP;
	public rsqSquareNoteFlip u_noteFlipRIGHT;
	public rsqSquareNoteFlip u_noteFlipDOWN;
	public rsqSquareNoteFlip u_noteFlipLEFT;

	public rsqSquareNoteLong u_noteLong;



	//
	// 온라인 대전을 위한 Scene 색상 변경 연출용 변수
	//

	public Color netVS_Color_Winning;
	public Color netVS_Color_Losing;

	public float netVS_FogDistance_Lose_Near;
	public float netVS_FogDistance_Lose_Far;
	public float netVS_FogDistance_Win_Near;
	public float netVS_FogDistance_Win_Far;






	/// <summary>
	/// 2. rsqSoundController
	/// </summary>
	
	public rsqSoundController u_mainBGM;
	
	public rsqSoundController u_boostFX;

	public rsqSoundController u_boostUpFX;

	public rsqSoundController[] u_keyFX;
	
	public rsqSoundController u_countDownFX_321;
	public rsqSoundController u_countDownFX_Start;









	/// <summary>
	/// 3. rsq3DNumberController
	/// </summary>
	
	public rsq3DNumberController u_comboNumber;
	
	public rsq3DNumberController u_scoreNumber;

	public rsq3DNumberController u_scoreNumber_Online;

	/// <summary>
	/// 4. rsqGameUIGaugeManager
	/// </summary>

	public rsqGameUIGaugeManager u_boostUIManager;


	/// <summary>
	/// 5. rsqMeshController
	/// </summary>

	public rsqMeshController u_cutton_SceneLoading;
	public rsqMeshController u_cutton_Count3;
	public rsqMeshController u_cutton_Count2;
	public rsqMeshController u_cutton_Count1;
	public rsqMeshController u_cutton_Count0;
	
	public rsqMeshController u_cutton_GameClear;
	public rsqMeshController u_cutton_GameOver_BG_Upper;
	public rsqMeshController u_cutton_GameOver_BG_Lower;
	public rsqMeshController u_cutton_GameOver_Text_Upper;
	public rsqMeshController u_cutton_GameOver_Text_Lower;

	public rsqMeshGroupController u_cutton_GameOverGroup_Upper;
	public rsqMeshGroupController u_cutton_GameOverGroup_Lower;

	public rsqTagController u_cuttonTag_GameOver_Upper_Prev;
	public rsqTagController u_cuttonTag_GameOver_Upper_Next;
	public rsqTagController u_cuttonTag_GameOver_Lower_Prev;
	public rsqTagController u_cuttonTag_GameOver_Lower_Next;


	public rsqUIButtonController u_gameoverButton_Retry;
	public rsqUIButtonController u_gameoverButton_List;

	public rsqTagController u_cuttonPos_6Key;
	public rsqTagController u_cuttonPos_8Key;


	/// <summary>
	/// b. Hit Particle
	/// </summary>

	public rsqParticleGroupController u_hitParticle_Left;
	public rsqParticleGroupController u_hitParticle_Right;


	public rsqMeshController u_boostTimeCountDownMesh;


	/// <summary>
	/// HitResult Platform
	/// </summary>

	public rsqGameUIHitResultGroup u_hitResultManager;

	public Transform u_hitResultPos_6Key;
	public Transform u_hitResultPos_8Key;




	/// <summary>
	/// ComboMultiply FX Platform
	/// </summary>

	public rsqMeshController u_comboMultiplyMesh_X2;
	public rsqMeshController u_comboMultiplyMesh_X3;
	public rsqMeshController u_comboMultiplyMesh_X4;
	public rsqMeshController u_comboMultiplyMesh_X5;

	public Transform u_comboMultiplyPos_6Key;
	public Transform u_comboMultiplyPos_8Key;








	/// <summary>
	/// 6. rsqGameCamera
	/// </summary>

	public rsqGameCamera u_camera;

	public	Transform			u_lightTransform;








	/// <summary>
	/// 7. Pause UI & Button
	/// </summary>
	public rsqMeshController u_pauseBGMesh;

	public rsqUIButtonController u_pauseButton_Resume;
	public rsqUIButtonController u_pauseButton_Restart;
	public rsqUIButtonController u_pauseButton_SelectMusic;




	/// <summary>
	/// 8. Base Grid Position
	/// </summary>

	public rsqTagController[] u_gameSquarePos_6Key = new rsqTagController[6];
	
	public rsqTagController[] u_gameSquarePos_8Key = new rsqTagController[8];







	public rsqGameSquare[] u_gameSquare = new rsqGameSquare[8];
	
	public Color squareColor_TimeLine				= new Color(1f, 1f, 1f, 0.1f);

	public	Color	squareColor_NormalNote_Create		= new Color(1f, 1f, 1f, 0.3f);
	public	Color	squareColor_FlipNote_Create			= new Color(1f, 1f, 0.3f, 0.3f);
	public	Color	squareColor_LongNote_Create			= new Color(0.3f, 0.3f, 1f, 0.3f);
	
	public	Color	squareColor_Hit_Excellent			= new Color(1f, 1f, 0f, 0.4f);
	public	Color	squareColor_Hit_Great				= new Color(1f, 1f, 1f, 0.3f);
	public	Color	squareColor_Hit_Fast_Slow			= new Color(0.5f, 0.8f, 1f, 0.2f);
	public	Color	squareColor_Hit_Miss				= new Color(0.8f, 0f, 0f, 0.4f);
	public	Color	squareColor_Hit_None				= new Color(0.5f, 0.5f, 0.8f, 0.3f);

	public	Color	squareColor_Boost_Changable_X2		= new Color(0.2f, 1f, 0.2f, 0.5f);	
	public	Color	squareColor_Boost_Changable_X3		= new Color(0.2f, 0.9f, 0.4f, 0.6f);
	public	Color	squareColor_Boost_Changable_X4		= new Color(0.2f, 0.8f, 0.6f, 0.7f);
	public	Color	squareColor_Boost_Changable_X5		= new Color(0.2f, 0.7f, 0.8f, 0.8f);

	public	Color	squareColor_Boost_Use_X2			= new Color(0.5f, 1f, 0.6f, 0.7f);	
	public	Color	squareColor_Boost_Use_X3			= new Color(0.5f, 0.9f, 0.7f, 0.7f);
	public	Color	squareColor_Boost_Use_X4			= new Color(0.5f, 0.8f, 0.9f, 0.7f);
	public	Color	squareColor_Boost_Use_X5			= new Color(0.5f, 0.7f, 1f, 0.8f);
	
	public	Color[]	squareColor_ContinuedFlip			= new Color[3];

	public Color[] musicFlowColor					= new Color[8]; 




	/// <summary>
	/// Auto Boost
	/// </summary>
	
	public Color[] boostColor						= new Color[4];




	/// <summary>
	/// 9-1. GameStart Camera Setup
	/// </summary>
	
	public	Color		color_fogColor_SceneStart			= Color.black;
	public	Color		color_fogColor_GameStart			= Color.black;
	public	float		length_fogStartDistance_SceneStart, length_fogEndDistance_SceneStart, length_fogStartDistance_GameStart = 20f, length_fogEndDistance_GameStart = 50f;




	/// <summary>
	/// 9-2. GameEnd Camera Setup
	/// </summary>
	public	Color		color_fogColor_GameEnd				= Color.white;
	public	float		length_fogStartDistance_GameEnd, length_fogEndDistance_GameEnd = 15f;




	/// <summary>
	/// MainCube Light Param
	/// </summary>
	
	public	Light		light_mainLight;

	public	Color		color_MainCubeLight_Ready, color_MainCubeLight_Count3, color_MainCubeLight_Count2, color_MainCubeLight_Count1;
	public	Color[] color_MainCubeLight_X1 = new Color[8], color_MainCubeLight_X2 = new Color[8], color_MainCubeLight_X3 = new Color[8], color_MainCubeLight_X4 = new Color[8], color_MainCubeLight_X5 = new Color[8];

	protected override void Initialize()
	{
		AddState( (int)STATE.ST_LIVE,				new STATE_FUNC(st_live)				);
		AddState( (int)STATE.ST_LIVE_OUT,			new STATE_FUNC(st_live_out)			);

		SetStartState( (int)STATE.ST_LIVE );
	}

	void st_live()
	{
		
	}
	
	void st_live_out()
	{
		
	}
}
