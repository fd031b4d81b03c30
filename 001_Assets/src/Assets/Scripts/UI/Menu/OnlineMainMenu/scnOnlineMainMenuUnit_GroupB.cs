/*
 * Drives the online main menu's right-side panel of three entry buttons (quick start, create room,
 * room list), its gamer card, and per-button highlight bars through a small state machine.
 * st_ready sets up the first selection and hides everything. On and Off then start timed slide-in
 * and slide-out transitions between the In and Out tag positions. While live, each frame advances
 * the per-button scale, colour, bar-slide and bar-pulse animations and reads the three buttons.
 * The first tap on a button selects it; a second tap on the selected button sets the flag that
 * IsSelected reports, until Unlock clears it.
 */
using UnityEngine;

public class scnOnlineMainMenuUnit_GroupB : rsqUnity
{
	/// <summary>
	/// Each value indexes every per-button array in this class, so inspector arrays must follow
	/// this order; NUM is the button count (3) and also serves as the "nothing chosen yet" value of
	/// m_curBtn.
	/// </summary>
	public enum ONLINE_ENTER_TYPE
	{
		QUICK_START,
		CREATE_ROOM,
		ROOM_LIST,
		
		NUM,
	}

	/// <summary>
	/// Registered in Initialize; On and Off only allow the transitions they check, and st_ready
	/// moves straight to ST_LIVE_HIDE.
	/// </summary>
	private enum STATE
	{
		ST_READY,
		ST_LIVE_HIDE,
		ST_LIVE_IN,
		ST_LIVE,
		ST_LIVE_OUT,
	}

	[SerializeField] public rsqSceneSystem sceneSystem;
	[SerializeField] public scnOnlineMainMenu_Master mainMenu;
	[SerializeField] public rsqMainBGManager bgManager;

	[SerializeField] public rsqGamerCard gamerCard;
	[SerializeField] public rsqGUITagController tagPos_GamerCard_In, tagPos_GamerCard_Out;

	/// <summary>
	/// Per-button arrays sized NUM and indexed by ONLINE_ENTER_TYPE; colorSelected gives each
	/// button its own highlight colour, while colorNormal is shared.
	/// </summary>
	[SerializeField] public rsqMeshController[] nextMenuText = new rsqMeshController[(int)ONLINE_ENTER_TYPE.NUM];
	[SerializeField] public Color colorNormal;
	[SerializeField] public Color[] colorSelected = new Color[(int)ONLINE_ENTER_TYPE.NUM];
	
	[SerializeField] public rsqUIButtonController buttonQuickStart;
	[SerializeField] public rsqUIButtonController buttonCreateRoom;
	[SerializeField] public rsqUIButtonController buttonRoomList;

	[SerializeField] public Transform[] nextMenuTextGroup = new Transform[(int)ONLINE_ENTER_TYPE.NUM];
	[SerializeField] public Transform[] nextMenuBarGroup = new Transform[(int)ONLINE_ENTER_TYPE.NUM];
	[SerializeField] public rsqMeshController[] nextMenuBar = new rsqMeshController[(int)ONLINE_ENTER_TYPE.NUM];

	[SerializeField] public rsqTagController[] tagTextGroup = new rsqTagController[(int)ONLINE_ENTER_TYPE.NUM];
	[SerializeField] public rsqTagController[] tagBarOut = new rsqTagController[(int)ONLINE_ENTER_TYPE.NUM];
	/// <summary>
	/// Fractions of rsqDefine.SCREEN_WIDTH used in InitTagAndSceneObject: 0.95 places the text tags
	/// just inside the right edge, and 1.30 puts the bar's out position beyond it.
	/// </summary>
	[SerializeField] public float tagTextScreenPosX = 0.95f;
	[SerializeField] public float tagBarOutScreenPosX = 1.30f;

	[SerializeField] public Transform menuParticleGroup;
	[SerializeField] public Transform groupRightSide;
	[SerializeField] public rsqTagController tagPos_RightSide_In;
	[SerializeField] public rsqTagController tagPos_RightSide_Out;

	/// <summary>
	/// Targets and acceleration arguments for the text scale tween; the selected button grows to
	/// scaleSelected over textScaleTimeIn, and the others shrink to scaleNonSelected over
	/// textScaleTimeOut.
	/// </summary>
	[SerializeField] public float scaleSelected = 1.0f;
	[SerializeField] public float scaleNonSelected = 0.8f;
	[SerializeField] public float scaleAccSelecting = -1.0f;
	[SerializeField] public float scaleAccNonSelecting = 1.0f;
	[SerializeField] public float textScaleTimeIn = 0.5f;
	[SerializeField] public float textScaleTimeOut = 0.3f;
	[SerializeField] public float barMoveInTime = 0.7f;
	[SerializeField] public float barMoveOutTime = 0.4f;
	/// <summary>
	/// Period in seconds of the sine pulse that SetBarAlphaAnimation applies to visible bars; the
	/// pulse swings between barAlphaLiveMin and barAlphaLiveMax.
	/// </summary>
	[SerializeField] public float barLiveHighlightTime = 1.2f;
	[SerializeField] public float barAlphaLiveMax = 1.0f;
	[SerializeField] public float barAlphaLiveMin = 0.7f;
	[SerializeField] public float barAccIn = -1.0f;
	[SerializeField] public float barAccOut = 1.0f;
	[SerializeField] public Color[] colorBG = new Color[(int)ONLINE_ENTER_TYPE.NUM];
	[SerializeField] public rsqParticleGroupController[] particleBG_Selected = new rsqParticleGroupController[(int)ONLINE_ENTER_TYPE.NUM];
	[SerializeField] public rsqParticleGroupController[] particleButtonSelect = new rsqParticleGroupController[(int)ONLINE_ENTER_TYPE.NUM];

	/// <summary>
	/// Starts at NUM so that the first SetEnterType call always differs from it and runs its setup.
	/// </summary>
	ONLINE_ENTER_TYPE m_curBtn = ONLINE_ENTER_TYPE.NUM;

	/// <summary>
	/// m_itpGroup_Cur is the panel's blend between the In tag (0) and the Out tag (1); object alpha
	/// is 1 minus it, and m_tMoveGroup counts seconds of the current transition.
	/// </summary>
	[SerializeField] public float timeMoveGroupInOut = 0.7f;
	float m_tMoveGroup;
	float m_itpGroup_Cur;
	float m_itpGroup_Prev;
	float m_itpGroup_Next;

	/// <summary>
	/// Per-button text tween state: a running flag, the elapsed time and duration, the
	/// acceleration, and previous, target and current scale and colour.
	/// </summary>
	bool[] m_bTBtn_Ani = new bool[(int)ONLINE_ENTER_TYPE.NUM];
	float[] m_tTBtn = new float[(int)ONLINE_ENTER_TYPE.NUM];
	float[] m_tTBtn_Length = new float[(int)ONLINE_ENTER_TYPE.NUM];
	float[] m_accTBtn = new float[(int)ONLINE_ENTER_TYPE.NUM];
	float[] m_TBtn_PrevScale = new float[(int)ONLINE_ENTER_TYPE.NUM];
	float[] m_TBtn_NextScale = new float[(int)ONLINE_ENTER_TYPE.NUM];
	Vector3[] m_TBtn_CurScale = new Vector3[(int)ONLINE_ENTER_TYPE.NUM];
	Color[] m_TBtn_PrevColor = new Color[(int)ONLINE_ENTER_TYPE.NUM];
	Color[] m_TBtn_NextColor = new Color[(int)ONLINE_ENTER_TYPE.NUM];
	Color[] m_TBtn_CurColor = new Color[(int)ONLINE_ENTER_TYPE.NUM];

	/// <summary>
	/// Per-button bar tween state, plus m_tBarHighlight, the phase of the alpha pulse, and
	/// m_bar_HighlightParam, its current multiplier.
	/// </summary>
	bool[] m_bBar_Ani = new bool[(int)ONLINE_ENTER_TYPE.NUM];
	bool[] m_bBar_HideAfterAni = new bool[(int)ONLINE_ENTER_TYPE.NUM];
	float[] m_tBarMove = new float[(int)ONLINE_ENTER_TYPE.NUM];
	float[] m_tBarMove_Length = new float[(int)ONLINE_ENTER_TYPE.NUM];
	float[] m_tBarHighlight = new float[(int)ONLINE_ENTER_TYPE.NUM];
	float[] m_accBarMove = new float[(int)ONLINE_ENTER_TYPE.NUM];
	Vector3[] m_bar_PrevPos = new Vector3[(int)ONLINE_ENTER_TYPE.NUM];
	Vector3[] m_bar_NextPos = new Vector3[(int)ONLINE_ENTER_TYPE.NUM];
	Vector3[] m_bar_CurPos = new Vector3[(int)ONLINE_ENTER_TYPE.NUM];
	float[] m_bar_PrevAlpha = new float[(int)ONLINE_ENTER_TYPE.NUM];
	float[] m_bar_NextAlpha = new float[(int)ONLINE_ENTER_TYPE.NUM];
	float[] m_bar_CurAlpha = new float[(int)ONLINE_ENTER_TYPE.NUM];
	float[] m_bar_HighlightParam = new float[(int)ONLINE_ENTER_TYPE.NUM];
	
	/// <summary>
	/// m_bSelected records a confirmed choice for the owner to poll; while m_bLock is set, st_live
	/// ignores button releases but keeps animating.
	/// </summary>
	bool m_bSelected = false;
	bool m_bLock = false;

	/// <summary>
	/// Registers the state handlers, resets the three buttons, places the tags and scene objects,
	/// then starts in ST_READY.
	/// </summary>
	protected override void Initialize()
	{
		AddState((int)STATE.ST_READY, st_ready);
		AddState((int)STATE.ST_LIVE_HIDE, st_live_hide);
		AddState((int)STATE.ST_LIVE_IN, st_live_in);
		AddState((int)STATE.ST_LIVE, st_live);
		AddState((int)STATE.ST_LIVE_OUT, st_live_out);

		buttonQuickStart.InitTouchState();
		buttonCreateRoom.InitTouchState();
		buttonRoomList.InitTouchState();

		InitTagAndSceneObject();
		
		SetStartState((int)STATE.ST_READY);
	}

	/// <summary>
	/// Runs once: it chooses quick start, fills the gamer card from saved data, and snaps every
	/// button to its target look before hiding everything.
	/// </summary>
	void st_ready()
	{
		// Marks the panel fully out, so the first st_live_in slides from the Out tag.
		m_itpGroup_Cur = 1.0f;
		// Because m_curBtn is still NUM, this call sets up the scale, colour and bar targets that
		// the loop below copies.
		SetEnterType(ONLINE_ENTER_TYPE.QUICK_START);

		gamerCard.LoadUserData( rsqFileSaveData.I.USER_ID, 
								rsqFileSaveData.I.USER_NICK,
								0,
								rsqFileSaveData.I.GetOnline_VP(),
								rsqFileSaveData.I.GetOnline_GamerCard(),
								rsqFileSaveData.I.GetUserProfile().IMAGE,
								false );

		// Copies each target into the previous and current slots and applies it, so any later
		// tween that is still flagged starts and ends at the same value and causes no visible
		// jump.
		for( int i=0; i<(int)ONLINE_ENTER_TYPE.NUM; ++i )
		{
			m_TBtn_PrevScale[i] = m_TBtn_NextScale[i];
			m_TBtn_CurScale[i].x = m_TBtn_NextScale[i];
			m_TBtn_CurScale[i].y = m_TBtn_NextScale[i];
			m_TBtn_CurScale[i].z = m_TBtn_NextScale[i];
			nextMenuTextGroup[i].localScale = m_TBtn_CurScale[i];

			m_TBtn_PrevColor[i] = m_TBtn_NextColor[i];
			m_TBtn_CurColor[i] = m_TBtn_PrevColor[i];
			nextMenuText[i].SetColor( m_TBtn_CurColor[i] );

			m_bar_CurAlpha[i] = 0.0f;
			m_bar_CurPos[i] = tagBarOut[i].GetPosition();

			m_bar_PrevPos[i] = m_bar_NextPos[i];
			m_bar_CurAlpha[i] = 0.0f;
			m_bar_PrevAlpha[i] = m_bar_CurAlpha[i];
			
			nextMenuBarGroup[i].transform.Translate( m_bar_CurPos[i] - nextMenuBarGroup[i].transform.position, Space.World );
			nextMenuBar[i].SetAlpha( m_bar_CurAlpha[i] );

			
		}

		// Leaves the panel hidden until On is called; ST_LIVE_HIDE keeps it parked at the Out
		// positions.
		HideAll();
		ChangeObjState( (int)STATE.ST_LIVE_HIDE );
	}

	/// <summary>
	/// On its first frame it hides the objects and moves the right-side group and the gamer card to
	/// their Out tags; later frames do nothing.
	/// </summary>
	void st_live_hide()
	{
		if( m_bFirstFrame == true )
		{
			HideAll();
			m_itpGroup_Cur = 1.0f;
			groupRightSide.Translate( tagPos_RightSide_Out.GetPosition() - groupRightSide.position, Space.World );
			gamerCard.Move( tagPos_GamerCard_Out );
		}
	}

	/// <summary>
	/// Slides the panel in over timeMoveGroupInOut seconds by driving m_itpGroup_Cur from its
	/// current value toward 0, fading the objects in as it goes, then switches to ST_LIVE.
	/// </summary>
	void st_live_in()
	{
		if( m_bFirstFrame == true )
		{
			m_itpGroup_Prev = m_itpGroup_Cur;
			m_itpGroup_Next = 0.0f;

			m_tMoveGroup = 0.0f;

			Show_ActiveObject();
			// Starts at alpha 0 so the objects that were just shown fade in, not pop in.
			SetAlpha_ActiveObject(0);
		}
		else
		{
			m_tMoveGroup += Time.deltaTime;
			// Once the time is past the duration, the else branch snaps to the exact In position
			// and alpha 1, so no interpolation overshoot is left behind.
			if( m_tMoveGroup < timeMoveGroupInOut )
			{
				m_itpGroup_Cur = rsqFunc.Interpolation_Acc(	m_itpGroup_Prev, m_itpGroup_Next,
															m_tMoveGroup, timeMoveGroupInOut,
															-1.0f );

				Vector3 pos = rsqFunc.Interpolation( tagPos_RightSide_In.GetPosition(), tagPos_RightSide_Out.GetPosition(), m_itpGroup_Cur, 1.0f );
				groupRightSide.Translate( pos - groupRightSide.position, Space.World );

				gamerCard.Move( tagPos_GamerCard_In, tagPos_GamerCard_Out, m_itpGroup_Cur );

				// Example: halfway, with m_itpGroup_Cur at 0.5, the text, gamer card and selected
				// bar all sit at alpha 0.5.
				SetAlpha_ActiveObject( 1.0f - m_itpGroup_Cur );
			}
			else
			{
				// Final frame: place the panel exactly on the In tag, whatever the last
				// interpolated value was.
				groupRightSide.Translate( tagPos_RightSide_In.GetPosition() - groupRightSide.position, Space.World );
				gamerCard.Move( tagPos_GamerCard_In );

				SetAlpha_ActiveObject( 1.0f );
				ChangeObjState( (int)STATE.ST_LIVE );
			}
		}
	}

	/// <summary>
	/// Interactive state: on entry it re-projects the touch areas for the panel's In position and
	/// clears the selection; each frame it animates and handles at most one released button.
	/// </summary>
	void st_live()
	{
		if( m_bFirstFrame == true )
		{
			buttonQuickStart.SetProjectTouchArea();
			buttonCreateRoom.SetProjectTouchArea();
			buttonRoomList.SetProjectTouchArea();
			buttonQuickStart.InitTouchState();
			buttonCreateRoom.InitTouchState();
			buttonRoomList.InitTouchState();

			// Clears any confirmation left from an earlier visit, so IsSelected only reports taps
			// made in this stay.
			m_bSelected = false;
		}

		
		// Animations run even while locked, so a selection change started before Lock still
		// finishes.
		Update_TextButtonAnimation();
		// The else-if chain means that if several buttons release in one frame, only the first is
		// handled, in the order quick start, create room, room list.
		if( m_bLock == false )
		{
			// The touch state is reset before it is acted on, so one release triggers one action.
			if( buttonQuickStart.GetButtonTouchState() == TOUCH_STATE.UP )
			{
				buttonQuickStart.InitTouchState();

				// A second tap on the selected button confirms it; a tap on another button only
				// moves the selection.
				if( m_curBtn == ONLINE_ENTER_TYPE.QUICK_START )
				{
					particleButtonSelect[(int)m_curBtn].Emit();
					m_bSelected = true;
				}
				else
				{
					SetEnterType( ONLINE_ENTER_TYPE.QUICK_START );
				}
			}
			else if( buttonCreateRoom.GetButtonTouchState() == TOUCH_STATE.UP )
			{
				buttonCreateRoom.InitTouchState();

				if( m_curBtn == ONLINE_ENTER_TYPE.CREATE_ROOM )
				{
					particleButtonSelect[(int)m_curBtn].Emit();
					m_bSelected = true;
				}
				else
				{
					SetEnterType( ONLINE_ENTER_TYPE.CREATE_ROOM );
				}
			}
			else if( buttonRoomList.GetButtonTouchState() == TOUCH_STATE.UP )
			{
				buttonRoomList.InitTouchState();

				if( m_curBtn == ONLINE_ENTER_TYPE.ROOM_LIST )
				{
					particleButtonSelect[(int)m_curBtn].Emit();
					m_bSelected = true;
				}
				else
				{
					SetEnterType( ONLINE_ENTER_TYPE.ROOM_LIST );
				}
			}
		}
	}

	/// <summary>
	/// Mirror of st_live_in: it drives m_itpGroup_Cur toward 1 over timeMoveGroupInOut with the
	/// opposite acceleration sign, fading out, then parks the panel at the Out tags in
	/// ST_LIVE_HIDE.
	/// </summary>
	void st_live_out()
	{
		if( m_bFirstFrame == true )
		{
			m_itpGroup_Prev = m_itpGroup_Cur;
			m_itpGroup_Next = 1.0f;

			m_tMoveGroup = 0.0f;

			Show_ActiveObject();
			SetAlpha_ActiveObject(1);
		}
		else
		{
			m_tMoveGroup += Time.deltaTime;
			if( m_tMoveGroup < timeMoveGroupInOut )
			{
				m_itpGroup_Cur = rsqFunc.Interpolation_Acc(	m_itpGroup_Prev, m_itpGroup_Next,
															m_tMoveGroup, timeMoveGroupInOut,
															 1.0f );

				Vector3 pos = rsqFunc.Interpolation( tagPos_RightSide_In.GetPosition(), tagPos_RightSide_Out.GetPosition(), m_itpGroup_Cur, 1.0f );
				groupRightSide.Translate( pos - groupRightSide.position, Space.World );

				gamerCard.Move( tagPos_GamerCard_In, tagPos_GamerCard_Out, m_itpGroup_Cur );

				SetAlpha_ActiveObject( 1.0f - m_itpGroup_Cur );
				
			}
			else
			{
				groupRightSide.Translate( tagPos_RightSide_Out.GetPosition() - groupRightSide.position, Space.World );
				gamerCard.Move( tagPos_GamerCard_Out );


				SetAlpha_ActiveObject( 0 );
				ChangeObjState( (int)STATE.ST_LIVE_HIDE );
			}
		}
	}

	/// <summary>
	/// Re-enables input and also clears the confirmed selection, so the owner sees no stale
	/// IsSelected result.
	/// </summary>
	public void Unlock()
	{
		m_bLock = false;
		m_bSelected = false;
	}

	/// <summary>
	/// Stops st_live from reacting to buttons; m_bSelected is left as it is.
	/// </summary>
	public void Lock()
	{
		m_bLock = true;
	}

	/// <summary>
	/// True after the selected button was tapped again in st_live, until Unlock or the next entry
	/// into st_live.
	/// </summary>
	public bool IsSelected()
	{
		return m_bSelected;
	}
	
	/// <summary>
	/// Returns the current selection whether or not it was confirmed; it is NUM only before
	/// st_ready has run.
	/// </summary>
	public ONLINE_ENTER_TYPE GetSelectedEnterType()
	{
		return m_curBtn;
	}

	/// <summary>
	/// Converts screen positions into world positions and stores them in the tag objects, then
	/// moves the groups, text and bars to those tags, so the layout follows the screen size.
	/// </summary>
	void InitTagAndSceneObject()
	{
		Vector3 tmpPos;

		// The In position is the right screen edge at half height; the Out position uses 1.3 times
		// the width, which places it beyond the edge.
		tmpPos = rsqFunc.ScreenPosToWorldPos( new Vector2( rsqDefine.SCREEN_WIDTH, 0.5f * rsqDefine.SCREEN_HEIGHT), tagPos_RightSide_In.GetPosition().z );
		Vector3 rightSideIn_Pos = tmpPos;

		tmpPos = rsqFunc.ScreenPosToWorldPos( new Vector2( 1.3f * rsqDefine.SCREEN_WIDTH, 0.5f * rsqDefine.SCREEN_HEIGHT ), tagPos_RightSide_Out.GetPosition().z );
		Vector3 rightSideOut_Pos = tmpPos;
		// Restores the tags' own depth after the screen-to-world conversion.
		rightSideIn_Pos.z = tagPos_RightSide_In.GetPosition().z;
		rightSideOut_Pos.z = tagPos_RightSide_Out.GetPosition().z;
		
		tagPos_RightSide_In.SetPos( rightSideIn_Pos );
		tagPos_RightSide_Out.SetPos( rightSideOut_Pos );

		groupRightSide.transform.Translate( tagPos_RightSide_In.GetPosition() - groupRightSide.position, Space.World );

		// Only the depth of element 0 is used for the conversion; each tag then takes just the
		// computed x and keeps its own y and z.
		tmpPos = rsqFunc.ScreenPosToWorldPos( new Vector2( tagTextScreenPosX * rsqDefine.SCREEN_WIDTH, 0.5f * rsqDefine.SCREEN_HEIGHT ), tagTextGroup[0].GetPosition().z );
		Vector3 tagTextPos = tmpPos;

		tmpPos = rsqFunc.ScreenPosToWorldPos( new Vector2( tagBarOutScreenPosX * rsqDefine.SCREEN_WIDTH, 0.5f * rsqDefine.SCREEN_HEIGHT ), tagBarOut[0].GetPosition().z );
		Vector3 tagBarOutPos = tmpPos;

		// The buttons stay stacked vertically because only x is changed.
		for( int i=0; i<tagTextGroup.Length; ++i )
		{
			tagTextGroup[i].transform.Translate(new Vector3(tagTextPos.x, tagTextGroup[i].transform.position.y, tagTextGroup[i].transform.position.z) - tagTextGroup[i].transform.position, Space.World );

			tagBarOut[i].transform.Translate( new Vector3( tagBarOutPos.x, tagBarOut[i].transform.position.y, tagBarOut[i].transform.position.z) - tagBarOut[i].transform.position, Space.World );
		}

		// Texts start at full scale and visible; bars start at their Out tag, hidden, with alpha
		// 0.
		for( int i=0; i<tagTextGroup.Length; ++i )
		{
			nextMenuTextGroup[i].transform.position = tagTextGroup[i].GetPosition();
			nextMenuTextGroup[i].localScale = Vector3.one;
			nextMenuText[i].enabled = true;
			nextMenuText[i].Show();


			nextMenuBarGroup[i].transform.Translate( tagBarOut[i].GetPosition() - nextMenuBarGroup[i].transform.position, Space.World );
			nextMenuBar[i].Hide();

			m_bar_CurAlpha[i] = 0.0f;
			m_bar_CurPos[i] = tagBarOut[i].GetPosition();
		}

		// Touch areas are projected after the group has moved to the In tag, so they match where
		// the buttons sit when live.
		buttonQuickStart.SetProjectTouchArea();
		buttonCreateRoom.SetProjectTouchArea();
		buttonRoomList.SetProjectTouchArea();

		for( int i=0; i<m_tBarHighlight.Length; ++i )
		{
			m_tBarHighlight[i] = 0.0f;
		}

		
		// Horizontally aligns the particle group with the right screen edge and keeps its own
		// height and depth.
		Vector3 groupPos = rsqFunc.ScreenPosToWorldPos( new Vector2( rsqDefine.SCREEN_WIDTH, 0.5f * rsqDefine.SCREEN_HEIGHT ), menuParticleGroup.position.z);
		groupPos.y = menuParticleGroup.position.y;
		groupPos.z = menuParticleGroup.position.z;

		menuParticleGroup.Translate( groupPos - menuParticleGroup.position, Space.World );
	}

	
	/// <summary>
	/// Does nothing if the type is already current; otherwise it starts the button and bar tweens,
	/// fades the background to that button's colour after a delay, and emits only that button's
	/// background particles.
	/// </summary>
	void SetEnterType(ONLINE_ENTER_TYPE btnType)
	{
		if( m_curBtn != btnType )
		{
			m_curBtn = btnType;

			SetTextButtonActive(m_curBtn);
			// The 0.7 here is a fixed argument and is separate from timeMoveGroupInOut.
			bgManager.SetBGColorDelayed( colorBG[(int)m_curBtn], 0.7f );

			// Exactly one particle group is emitting afterwards, and all the others are stopped.
			for( int i=0; i<particleBG_Selected.Length; ++i )
			{
				if( i == (int)btnType )
				{
					particleBG_Selected[i].Emit();
				}
				else
				{
					particleBG_Selected[i].Stop();
				}
			}
		}
	}

	/// <summary>
	/// Restarts the tween for every button from its current scale and colour. Only the chosen
	/// button's bar is moved and faded in; the others' bars are moved out only if visible. Then one
	/// frame is applied at time 0.
	/// </summary>
	void SetTextButtonActive(ONLINE_ENTER_TYPE btnType)
	{
		for( int i=0; i<(int)ONLINE_ENTER_TYPE.NUM; ++i )
		{
			m_tTBtn[i] = 0.0f;
			m_bTBtn_Ani[i] = true;

			if(i ==(int)btnType)
			{
				// ScaleUp
				m_tTBtn_Length[i] = textScaleTimeIn;
				// The scale tween starts from the x component, because all three axes are kept
				// equal.
				m_accTBtn[i] = scaleAccSelecting;

				m_TBtn_PrevScale[i] = m_TBtn_CurScale[i].x;
				m_TBtn_NextScale[i] = scaleSelected;

				m_TBtn_PrevColor[i] = m_TBtn_CurColor[i];
				m_TBtn_NextColor[i] = colorSelected[i];


				// TitleMove On
				if( nextMenuBar[i].IsVisible() == false )
				{
					// A hidden bar restarts from its Out tag at alpha 0; a bar that is still
					// visible, for example mid slide-out, reverses from where it is.
					m_bar_CurAlpha[i] = 0.0f;
					m_bar_CurPos[i] = tagBarOut[i].GetPosition();
					nextMenuBar[i].enabled = true;
					nextMenuBar[i].Show();
				}

				m_bBar_Ani[i] = true;
				m_bBar_HideAfterAni[i] = false;

				m_tBarMove[i] = 0.0f;
				m_tBarMove_Length[i] = barMoveInTime;

				// The bar slides onto the text's tag position, so it sits behind the selected
				// label.
				m_bar_PrevPos[i] = m_bar_CurPos[i];
				m_bar_NextPos[i] = tagTextGroup[i].GetPosition();

				m_bar_PrevAlpha[i] = m_bar_CurAlpha[i];
				m_bar_NextAlpha[i] = 1.0f;

				m_accBarMove[i] = barAccIn;
			}
			else
			{
				// ScaleDown
				m_tTBtn_Length[i] = textScaleTimeOut;
				m_accTBtn[i] = scaleAccNonSelecting;

				m_TBtn_PrevScale[i] = m_TBtn_CurScale[i].x;
				m_TBtn_NextScale[i] = scaleNonSelected;

				m_TBtn_PrevColor[i] = m_TBtn_CurColor[i];
				m_TBtn_NextColor[i] = colorNormal;

				// TitleMove Off
				if( nextMenuBar[i].IsVisible() == true )
				{
					// Only bars that are visible slide out; m_bBar_HideAfterAni makes
					// Update_TextButtonAnimation hide the bar once it arrives.
					m_bBar_Ani[i] = true;
					m_bBar_HideAfterAni[i] = true;
					m_tBarMove[i] = 0.0f;
					m_tBarMove_Length[i] = barMoveOutTime;

					m_bar_PrevPos[i] = m_bar_CurPos[i];
					m_bar_NextPos[i] = tagBarOut[i].GetPosition();

					m_bar_PrevAlpha[i] = m_bar_CurAlpha[i];
					m_bar_NextAlpha[i] = 0.0f;

					m_accBarMove[i] = barAccOut;
				}
			}
		}
		// Applies the values for time 0 right away, so the first frame already matches the new
		// tween start.
		SetTextButtonAnimation();
		SetBarAnimation();
		SetBarAlphaAnimation();
	}

	/// <summary>
	/// Applies the current text scale and colour for every button whose tween is running.
	/// </summary>
	void SetTextButtonAnimation()
	{
		for( int i=0; i<(int)ONLINE_ENTER_TYPE.NUM; ++i )
		{
			if( m_bTBtn_Ani[i] == true )
			{
				float param = rsqFunc.Interpolation_Acc( m_TBtn_PrevScale[i], m_TBtn_NextScale[i], m_tTBtn[i], m_tTBtn_Length[i], m_accTBtn[i] );

				m_TBtn_CurScale[i].x = param;
				m_TBtn_CurScale[i].y = param;
				m_TBtn_CurScale[i].z = param;

				nextMenuTextGroup[i].localScale = m_TBtn_CurScale[i];


				m_TBtn_CurColor[i] = rsqFunc.Interpolation_Acc( m_TBtn_PrevColor[i], m_TBtn_NextColor[i], m_tTBtn[i], m_tTBtn_Length[i], m_accTBtn[i] );
				nextMenuText[i].SetColor( m_TBtn_CurColor[i] );
			}
		}
	}



	/// <summary>
	/// Single-button form, called each frame by Update_TextButtonAnimation while that button's
	/// timer is under its length.
	/// </summary>
	void SetTextButtonAnimation(int i)
	{
		if( m_bTBtn_Ani[i] == true )
		{
			float param = rsqFunc.Interpolation_Acc( m_TBtn_PrevScale[i], m_TBtn_NextScale[i], m_tTBtn[i], m_tTBtn_Length[i], m_accTBtn[i] );

			m_TBtn_CurScale[i].x = param;
			m_TBtn_CurScale[i].y = param;
			m_TBtn_CurScale[i].z = param;

			nextMenuTextGroup[i].localScale = m_TBtn_CurScale[i];


			m_TBtn_CurColor[i] = rsqFunc.Interpolation_Acc( m_TBtn_PrevColor[i], m_TBtn_NextColor[i], m_tTBtn[i], m_tTBtn_Length[i], m_accTBtn[i] );
			nextMenuText[i].SetColor( m_TBtn_CurColor[i] );
		}
	}

	/// <summary>
	/// Moves each animating bar to its interpolated position and stores its interpolated alpha;
	/// SetBarAlphaAnimation shows that alpha.
	/// </summary>
	void SetBarAnimation()
	{
		for( int i=0; i<(int)ONLINE_ENTER_TYPE.NUM; ++i )
		{
			if( m_bBar_Ani[i] == true )
			{
				m_bar_CurPos[i] = rsqFunc.Interpolation_Acc( m_bar_PrevPos[i], m_bar_NextPos[i], m_tBarMove[i], m_tBarMove_Length[i], m_accBarMove[i] );

				// Alpha uses plain interpolation while position uses the acceleration argument, so
				// fade and slide follow different curves over the same duration.
				m_bar_CurAlpha[i] = rsqFunc.Interpolation( m_bar_PrevAlpha[i], m_bar_NextAlpha[i], m_tBarMove[i], m_tBarMove_Length[i] );

				nextMenuBarGroup[i].transform.Translate( m_bar_CurPos[i] - nextMenuBarGroup[i].transform.position, Space.World );
			}
		}
	}

	/// <summary>
	/// Single-button form of SetBarAnimation, used per frame from Update_TextButtonAnimation.
	/// </summary>
	void SetBarAnimation(int i)
	{
		if( m_bBar_Ani[i] == true )
		{
			m_bar_CurPos[i] = rsqFunc.Interpolation_Acc( m_bar_PrevPos[i], m_bar_NextPos[i], m_tBarMove[i], m_tBarMove_Length[i], m_accBarMove[i] );

			m_bar_CurAlpha[i] = rsqFunc.Interpolation( m_bar_PrevAlpha[i], m_bar_NextAlpha[i], m_tBarMove[i], m_tBarMove_Length[i] );
			
			nextMenuBarGroup[i].transform.Translate( m_bar_CurPos[i] - nextMenuBarGroup[i].transform.position, Space.World );
		}
	}

	/// <summary>
	/// Multiplies each visible bar's tween alpha by a sine pulse centred between the min and max
	/// alpha.
	/// </summary>
	void SetBarAlphaAnimation()
	{
		for( int i=0; i<(int)ONLINE_ENTER_TYPE.NUM; ++i )
		{
			if( nextMenuBar[i].IsVisible() == true )
			{
				float param = Mathf.Sin(m_tBarHighlight[i] * 2.0f * Mathf.PI / barLiveHighlightTime );
				// With max 1.0, min 0.7 and period 1.2: the centre is 0.85 and the amplitude 0.15,
				// so the pulse is 1.0 at t=0.3 and 0.7 at t=0.9.
				m_bar_HighlightParam[i] = (barAlphaLiveMax - barAlphaLiveMin) * 0.5f * param + (barAlphaLiveMax + barAlphaLiveMin) * 0.5f;

				nextMenuBar[i].SetAlpha( m_bar_CurAlpha[i] * m_bar_HighlightParam[i] );
			}
		}
	}

	/// <summary>
	/// Per-frame driver called from st_live: it advances the text, pulse and bar timers for each
	/// button, snaps finished tweens to their targets, then refreshes the bar alphas.
	/// </summary>
	void Update_TextButtonAnimation()
	{
		for( int i=0; i<(int)ONLINE_ENTER_TYPE.NUM; ++i )
		{
			
			if( m_bTBtn_Ani[i] == true )
			{
				m_tTBtn[i] += Time.deltaTime;
				if( m_tTBtn[i] < m_tTBtn_Length[i] )
				{
					SetTextButtonAnimation(i);
				}
				else
				{
					// On completion the exact target is applied, since the last in-range frame
					// stops short of it.
					m_tTBtn[i] = 0.0f;
					m_bTBtn_Ani[i] = false;

					m_TBtn_CurScale[i].x = m_TBtn_NextScale[i];
					m_TBtn_CurScale[i].y = m_TBtn_NextScale[i];
					m_TBtn_CurScale[i].z = m_TBtn_NextScale[i];
					nextMenuTextGroup[i].localScale = m_TBtn_CurScale[i];

					m_TBtn_CurColor[i] = m_TBtn_NextColor[i];
					nextMenuText[i].SetColor(m_TBtn_CurColor[i]);
				}
			}

			// Wrapping by subtracting the period keeps the phase; for example, 1.25 seconds
			// becomes 0.05.
			if( nextMenuBar[i].IsVisible() == true )
			{
				m_tBarHighlight[i] += Time.deltaTime;
				if( m_tBarHighlight[i] > barLiveHighlightTime )
				{
					m_tBarHighlight[i] -= barLiveHighlightTime;
				}
			}

			if( m_bBar_Ani[i] == true )
			{
				m_tBarMove[i] += Time.deltaTime;
				if( m_tBarMove[i] < m_tBarMove_Length[i] )
				{
					SetBarAnimation(i);
				}
				else
				{
					// The final position and alpha are set exactly, and a bar that was sliding out
					// is hidden only after it arrives.
					m_bBar_Ani[i] = false;

					m_bar_CurPos[i] = m_bar_NextPos[i];
					m_bar_CurAlpha[i] = m_bar_NextAlpha[i];

					nextMenuBarGroup[i].transform.Translate( m_bar_CurPos[i] - nextMenuBarGroup[i].transform.position, Space.World );
					
					if( m_bBar_HideAfterAni[i] == true )
					{
						nextMenuBar[i].Hide();
					}
					
				}
			}
		}

		SetBarAlphaAnimation();
	}



	/// <summary>
	/// Starts the slide-in from ready, hidden, or mid slide-out; calls in ST_LIVE_IN or ST_LIVE are
	/// ignored.
	/// </summary>
	public void On()
	{
		if( GetObjState() == (int)STATE.ST_READY || GetObjState() == (int)STATE.ST_LIVE_HIDE || GetObjState() == (int)STATE.ST_LIVE_OUT )
		{
			ChangeObjState( (int)STATE.ST_LIVE_IN );
		}
	}

	/// <summary>
	/// Starts the slide-out only from live or mid slide-in; otherwise it does nothing.
	/// </summary>
	public void Off()
	{
		if( GetObjState() == (int)STATE.ST_LIVE || GetObjState() == (int)STATE.ST_LIVE_IN )
		{
			ChangeObjState( (int)STATE.ST_LIVE_OUT );
		}
	}

	/// <summary>
	/// Hides every text, every bar and the gamer card.
	/// </summary>
	void HideAll()
	{
		for( int i=0; i<(int)ONLINE_ENTER_TYPE.NUM; ++i )
		{
			nextMenuText[i].Hide();
			nextMenuBar[i].Hide();
		}

		gamerCard.Hide();
	}


	/// <summary>
	/// Shows only the selected button's bar, so m_curBtn must already be a real type, which
	/// st_ready ensures.
	/// </summary>
	void Show_ActiveObject()
	{
		for( int i=0; i<(int)ONLINE_ENTER_TYPE.NUM; ++i )
		{
			nextMenuText[i].Show();
		}

		gamerCard.Show();
		nextMenuBar[(int)m_curBtn].Show();
	}

	/// <summary>
	/// Sets the selected bar's raw alpha directly; SetBarAlphaAnimation overwrites it again in
	/// st_live.
	/// </summary>
	void SetAlpha_ActiveObject(float alpha)
	{
		for( int i=0; i<(int)ONLINE_ENTER_TYPE.NUM; ++i )
		{
			nextMenuText[i].SetAlpha( alpha );
		}

		gamerCard.SetAlpha( alpha );
		nextMenuBar[(int)m_curBtn].SetAlpha( alpha );
	}

	/// <summary>
	/// True only in ST_LIVE, the state that reads button input.
	/// </summary>
	public bool IsLiveState()
	{
		return GetObjState() == (int)STATE.ST_LIVE;
	}
}
