/*
 * Drives one touchable square in the game board: it reads touches on the square's screen area,
 * animates the square's body with tilt, flip, spin and push-in feedback, and tints it from timed
 * colour events. Each live frame runs touch detection, then drag measurement, then the two
 * feedback machines (rotation and hit-back position), then colour. Feedback changes requested
 * during a frame are deferred and applied at the end of that frame, so each handler can tell its
 * first frame by comparing against the previous state. Outside callers drive hits, flips and long
 * holds through the public SetHitBackFeedBack_*, SetFlipFeedBack_* and SetLongFeedBack methods,
 * and they read the touch and drag results back.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class rsqGameSquare : rsqUnity
{
	/// <summary>
	/// Object-level states registered in Initialize; READY moves to LIVE on its first frame, and
	/// LIVE_OUT destroys the object on its first frame.
	/// </summary>
	private enum STATE
	{
		ST_READY,
		ST_LIVE,
		ST_LOCK,
		ST_LIVE_OUT,
	}

	/// <summary>
	/// States of the rotation feedback: resting, tilting with the finger, playing a timed flip, or
	/// spinning while a long input is held.
	/// </summary>
	private enum FEEDBACK_STATE__FLIP
	{
		IDLE,
		TOUCH,
		FLIP_ROTATE,
		LONG_ROTATE,
	}

	/// <summary>
	/// States of the push-in feedback along z: resting, pressed by a touch, a single hit, a held
	/// long hit, and the elastic return to the origin.
	/// </summary>
	private enum FEEDBACK_STATE__HITBACK
	{
		IDLE,
		TOUCH,
		HIT,
		LONG_HIT,
		RECOVER,
	}

	public	rsqGameTotalSystem			gameBase;
	public	int							key;

	public	rsqMeshController			squareBody;

	/// <summary>
	/// Of these three scale fields, this file reads none; only m_scaleOrg and
	/// beatScaleParamRelative drive the body scale in SetBeatScale.
	/// </summary>
	public	float						scaleOriginal		= 1.0f;
	public	float						scaleTouch			= 1.2f;
	public	float						scaleHit			= 1.3f;

	/// <summary>
	/// Size is given in percent of rsqDefine.SCREEN_HEIGHT: for a SQUARE area both components are
	/// used as width and height, and for a CIRCLE area only x is used, as a diameter.
	/// </summary>
	public	Vector2						touchAreaSize;
	public	TOUCH_AREA_TYPE				touchAreaType;

	public	bool						isBodyColorEffect	= true;

	//Color Events
	private List<rsqGameButtonColorEvent>	m_lColorEvent;
	private Color							m_color;
	private Color							m_color_base;
	private float							m_scale_Org;
	private Color							m_color_GI;

	//FeedBack

	/////TouchFeedBack Params
	public float		touchFeedBackSense		= 1.0f;
	public float		touchFeedBackRotateMax	= 10.0f;

	/// <summary>
	/// Acceleration and duration arguments passed to rsqFunc.Interpolation_Acc for the timed flip
	/// in st_feedback_flip__FLIP_ROTATE.
	/// </summary>
	public float		flipRotateAcc			= -0.4f;
	public float		flipRotateTime			= 0.3f;

	public float		rotateRecoveryAcc		= 0.5f;
	public float		rotateRecoveryTime		= 0.3f;

	/// <summary>
	/// Target angle in degrees of a flip; its sign per direction is chosen in
	/// SetFlipFeedBack_Rotate.
	/// </summary>
	public float		rotateAngle				= 90.0f;
	/// <summary>
	/// When true, the touch tilt only follows a drag toward the direction given to
	/// SetFlipFeedBack_Hold; otherwise it follows whichever axis dominates the drag.
	/// </summary>
	public bool			isRotateOnlyCorrectInput= true;
	
	/////TouchHitBack Params
	public float		touchHitBack_Normal_Length		= 0.4f;
	public float		touchHitBack_Hit_Length			= 0.4f;
	public float		touchHitBack_Flip_Length		= 0.4f;
	/// <summary>
	/// Acceleration and total duration of the return to the origin; the duration is split in
	/// Initialize into an overshoot phase and a settle phase.
	/// </summary>
	public float		touchHitBack_RecoveryAcc		= 0.8f;
	public float		touchHitBack_RecoveryTime		= 0.15f;
	/// <summary>
	/// Fraction of the return time spent on the settle phase, and also the overshoot depth as a
	/// fraction of touchHitBack_Normal_Length; with 0.15 s and 0.2 the overshoot phase lasts 0.12 s
	/// and reaches 0.08 units behind the origin.
	/// </summary>
	public float		touchHitBack_ElasticRatio		= 0.2f;
	public float		touchHitBack_Long_Length		= 0.1f;


	/// <summary>
	/// Spin speed in degrees per second while a long input is held, and the duration of the eased
	/// return after release.
	/// </summary>
	public	float		rotateLongVelocity			= 360.0f;
	public	float		rotateLongRecoveryTime		= 0.4f;
	public	float		touchHitBack_InRotating		= 0.5f;
	/// <summary>
	/// Axis of the long spin, multiplied by m_angleLong to give Euler angles.
	/// </summary>
	Vector3				m_longCoordinates			= Vector3.forward;

	/////Square's Rotate
	private	float		m_rotate_Org;
	private	float		m_rotate_Cur;
	/// <summary>
	/// Distance in degrees from the current tilt to the nearest multiple of 90, in the range 0 to
	/// 45; it scales m_pos_RotationOffset so that a tilted body is pushed further along z.
	/// </summary>
	private	float		m_rotate_Cur_OnlyFlip;
	////
	

	////
	private	Vector3		m_pos_Org;
	private	Vector3		m_pos_HitBack_Normal;
	private	Vector3		m_pos_HitBack_Hit;
	private	Vector3		m_pos_HitBack_Flip;
	private	Vector3		m_pos_HitBack_Long;
	/// <summary>
	/// Overshoot target on the opposite side of the origin from the hit-back targets, used midway
	/// through st_feedback_hitback__RECOVER.
	/// </summary>
	private	Vector3		m_pos_HitBack_Elastic;
	private	Vector3		m_pos_HitBack_Last;
	private	Vector3		m_pos_Cur;

	/// <summary>
	/// Extra z offset at a 45-degree tilt; each hit-back position adds it times
	/// m_rotate_Cur_OnlyFlip / 45.
	/// </summary>
	private	Vector3		m_pos_RotationOffset;


	/// <summary>
	/// Chooses between the flip and the plain hit depth on the next HIT frame; it is cleared once
	/// used.
	/// </summary>
	private	bool		m_bHitBack_WithFlip			= false;

	private	float		m_tRotate;
	private	float		m_tHitBack;
	/// <summary>
	/// Time at which the recovery switches from the overshoot to the settle phase; it is computed
	/// once in Initialize, so later edits to the recovery fields do not change it.
	/// </summary>
	private	float		m_tHitBack_ElasticStep;

	private	bool					m_bHitBack;

	private	Vector3					m_flipRotate_Coord;
	private	float					m_flipRotate_To;
	private	float					m_flipRotate_From;

	private	bool					m_bFlipEnable				= false;
	/// <summary>
	/// Direction code 1 to 4; the tilt and drag code pairs 1 and 3 with the vertical axis and 2 and
	/// 4 with the horizontal axis.
	/// </summary>
	private	int						m_enabledFlipDirection;

	private	FEEDBACK_STATE__FLIP	m_stFeedBack_Flip;
	private	FEEDBACK_STATE__FLIP	m_stFeedBack_Flip_Prev;
	/// <summary>
	/// A change flag paired with a Next value: ChangeFeedback_Flip sets both, and st_live commits
	/// Next to the current state only at the end of the frame.
	/// </summary>
	private	bool					m_bStFeedBack_Flip_Change	= false;
	private	FEEDBACK_STATE__FLIP	m_stFeedBack_Flip_Next;

	private	FEEDBACK_STATE__HITBACK	m_stFeedBack_HitBack;
	private	FEEDBACK_STATE__HITBACK	m_stFeedBack_HitBack_Prev;
	private	bool					m_bStFeedBack_HitBack_Change= false;
	private	FEEDBACK_STATE__HITBACK	m_stFeedBack_HitBack_Next;

	private float					m_tLongRecovery;
	private	bool					m_bLongInput = false;
	private	bool					m_bLongInput_Prev = false;
	private	float					m_angleLong;
	private	float					m_angleLong_Next;
	private	float					m_angleLong_Prev;



	//Square_Touch
	private SQUARE_TOUCH_STATE		m_stTouch_Square;
	private SQUARE_TOUCH_STATE		m_stTouch_Square_Prev;
	private float					m_tTouchDown	= 0.0f;
	private float					m_tPlay			= 0.0f;
	private	rsqTouch				m_touch;
	private	Vector2					m_posTouchDown;
	private float					m_flipLength;
	/// <summary>
	/// Bounding box of the touch path since touch-down: x holds the smallest x, y the largest y, z
	/// the largest x and w the smallest y.
	/// </summary>
	private Vector4					m_rectMaxPressArea;
	/// <summary>
	/// Signed distances from the current touch to each edge of m_rectMaxPressArea, one per flip
	/// direction; GetDragLength and IsDragDirectionCorrect read them.
	/// </summary>
	private	Vector4					m_flipDragLength_AA;
	private	Vector4					m_flipDragLength_AA_Prev;
	private float					m_tTouch_Drag;
	private float					m_tTouch_Drag_Prev;
	/// <summary>
	/// Scales drag speed in screen units per second into extra drag length in
	/// GetDragLength_WithAcc.
	/// </summary>
	private	float					m_dragAccParam = 0.00125f;
	private rsqTouchData			m_touchData;

	//BeatSquare;

	private	Vector3					m_scaleOrg;
	private	float					m_prevTintRatio;

	public	float					beatScaleParamRelative = 1.1f;


	//////
	private		bool					m_bColorChange = true;
	private		float					m_prevTintIndex = -1.0f;


	private	rsqSquareRenderNormal[]		m_pSquareRender_Normal		= new rsqSquareRenderNormal[2];
	private	rsqSquareRenderNormal[]		m_pSquareRender_FlipUp		= new rsqSquareRenderNormal[1];
	private	rsqSquareRenderNormal[]		m_pSquareRender_FlipDown	= new rsqSquareRenderNormal[1];
	private	rsqSquareRenderNormal[]		m_pSquareRender_FlipLeft	= new rsqSquareRenderNormal[1];
	private	rsqSquareRenderNormal[]		m_pSquareRender_FlipRight	= new rsqSquareRenderNormal[1];
	private	rsqSquareRenderLong_Renew[]	m_pSquareRender_Long		= new rsqSquareRenderLong_Renew[3];

	////
	bool	m_bTintColorChange = false;



	bool	m_bMovedByExternalFuntion = false;


	rsqSquareEffect				m_pSquareEffect;

	private	Vector3					m_cubeMapRotate;
	private	Vector3					m_cubeMapRotateVel;









	/// <summary>
	/// Registers the four object states, resets the feedback and touch machines, builds the touch
	/// area from touchAreaSize, and starts in READY; squareBody must already be assigned because
	/// its scale is captured here.
	/// </summary>
	protected override void Initialize()
	{
		AddState((int)STATE.ST_READY,	new STATE_FUNC(this.st_ready));
		AddState((int)STATE.ST_LIVE,	new STATE_FUNC(this.st_live));
		AddState((int)STATE.ST_LOCK,	new STATE_FUNC(this.st_lock));
		AddState((int)STATE.ST_LIVE_OUT,	new STATE_FUNC(this.st_live_out));

		
		m_lColorEvent = new List<rsqGameButtonColorEvent>();
		m_color			= new Color(0.0f, 0.0f, 0.0f, 0.0f);
		m_color_base	= new Color(0.0f, 0.0f, 0.0f, 0.0f);

		m_stFeedBack_Flip = FEEDBACK_STATE__FLIP.IDLE;
		m_stFeedBack_HitBack = FEEDBACK_STATE__HITBACK.IDLE;
		m_stFeedBack_Flip_Prev = m_stFeedBack_Flip;
		m_stFeedBack_HitBack_Prev = m_stFeedBack_HitBack;

		//TouchInit
		m_stTouch_Square = SQUARE_TOUCH_STATE.IDLE;
		m_stTouch_Square_Prev = m_stTouch_Square;

		// m_touchData is assigned only for SQUARE and CIRCLE, and later code such as st_live and
		// SetPos calls into it; for example, a touchAreaSize.x of 20 gives a square 20% of the
		// screen height wide, or a circle of radius 10%.
		if (touchAreaType == TOUCH_AREA_TYPE.SQUARE)
		{
			m_touchData = new rsqTouchData
				(
					base.transform.position,
					this.key,
					touchAreaSize.x * rsqDefine.SCREEN_HEIGHT / 100.0f,
					touchAreaSize.y * rsqDefine.SCREEN_HEIGHT / 100.0f
				);
		}
		else if (touchAreaType == TOUCH_AREA_TYPE.CIRCLE)
		{
			m_touchData = new rsqTouchData
				(
					base.transform.position,
					this.key,
					touchAreaSize.x * rsqDefine.SCREEN_HEIGHT * 0.5f / 100.0f
				);
		}

		// Example: with a 0.15 s recovery time and a ratio of 0.2, the overshoot phase ends at
		// 0.12 s and the settle phase takes the remaining 0.03 s.
		m_tHitBack_ElasticStep = touchHitBack_RecoveryTime * (1.0f - touchHitBack_ElasticRatio);

		m_flipDragLength_AA		= Vector2.zero;
		m_rectMaxPressArea		= Vector4.zero;

		m_scaleOrg				= squareBody.GetScale();

		m_cubeMapRotate			= new Vector3(0, 0, 0);
		m_cubeMapRotateVel		= new Vector3(3, 5, 2);
		SetStartState((int)STATE.ST_READY);
	}

	private void st_ready()
	{
		if (m_bFirstFrame)
		{
			squareBody.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));

			ChangeObjState((int)STATE.ST_LIVE);
		}
	}

	/// <summary>
	/// Runs once per frame while live: it skips everything while the game is on hold, caches the
	/// play time, captures the rest and hit-back positions on the first frame, and then runs the
	/// touch, drag, feedback and colour steps in a fixed order.
	/// </summary>
	private void st_live()
	{
		//BPM GAME HOLD
		if (gameBase.IsGameHold() == true)
		{
			return;
		}
		//------------

		m_tPlay = gameBase.SYS_GAME.GetCurrentTime();
		if (m_bFirstFrame == true)
		{
			// Skipped when SetPos already placed the square, so positions set from outside are not
			// overwritten; in that case m_pos_RotationOffset is set only by SetScaleParam.
			if (m_bMovedByExternalFuntion == false)
			{	
				//초기 정보 계산
				m_pos_Org = m_transform.position;
				m_pos_HitBack_Normal = m_pos_Org;
				m_pos_HitBack_Normal.z += touchHitBack_Normal_Length;
				m_pos_HitBack_Hit = m_pos_Org;
				m_pos_HitBack_Hit.z += touchHitBack_Hit_Length;
				m_pos_HitBack_Flip = m_pos_Org;
				m_pos_HitBack_Flip.z += touchHitBack_Flip_Length;
				m_pos_HitBack_Elastic = m_pos_Org;
				m_pos_HitBack_Elastic.z -= touchHitBack_Normal_Length * touchHitBack_ElasticRatio;
				m_pos_HitBack_Long = m_pos_Org;
				m_pos_HitBack_Long.z += touchHitBack_Long_Length;
				m_pos_RotationOffset = new Vector3(0, 0, touchHitBack_InRotating);

				m_touchData.SetWorldPosition(m_transform.position);
			}
		}
		
		// Touch state must be updated before drag measurement, because CalculateDrag resets or
		// extends the drag data based on the new m_stTouch_Square.
		CalculateTouch();
		CalculateDrag();

		UpdateFeedback_Flip();
		UpdateFeedback_HitBack();

		// The previous states are stored before the pending changes are committed, so on the next
		// frame the new state differs from Prev and IsFirstFeedbackFrame_* returns true once.
		m_stFeedBack_Flip_Prev = m_stFeedBack_Flip;
		m_stFeedBack_HitBack_Prev = m_stFeedBack_HitBack;
		m_stTouch_Square_Prev = m_stTouch_Square;

		UpdateBoxColor();

		// Deferred commits: a change requested anywhere in this frame takes effect only now, and
		// if several requests were made, the last one wins.
		if (m_bStFeedBack_HitBack_Change == true)
		{
			m_stFeedBack_HitBack = m_stFeedBack_HitBack_Next;
			m_bStFeedBack_HitBack_Change = false;
		}

		if (m_bStFeedBack_Flip_Change == true)
		{
			m_stFeedBack_Flip = m_stFeedBack_Flip_Next;
			m_bStFeedBack_Flip_Change = false;
		}			
	}

	private void st_live_out()
	{
		if (m_bFirstFrame)
		{
			DestroyMySelf();
		}
	}

	private void st_lock()
	{
	}

	/// <summary>
	/// Hides the body and enters LOCK, whose handler does nothing; Show checks for LOCK, so a
	/// locked square stays hidden.
	/// </summary>
	public void SetLock()
	{
		squareBody.Hide();
		ChangeObjState((int)STATE.ST_LOCK);
	}

	/// <summary>
	/// Moves the square to a new world position and rebuilds every hit-back target and the
	/// touch-area position from it, then flags the move so the first live frame keeps these values.
	/// </summary>
	public void SetPos(Vector3 pos)
	{
		if (m_transform == null)
		{
			m_transform = transform;
		}
		// Translate moves by the difference from the current position; m_transform is filled in
		// first because this can run before the base class has set it.
		m_transform.Translate(pos - m_transform.position);

		m_pos_Org = m_transform.position;
		m_pos_HitBack_Normal = m_pos_Org;
		m_pos_HitBack_Normal.z += touchHitBack_Normal_Length;
		m_pos_HitBack_Hit = m_pos_Org;
		m_pos_HitBack_Hit.z += touchHitBack_Hit_Length;
		m_pos_HitBack_Flip = m_pos_Org;
		m_pos_HitBack_Flip.z += touchHitBack_Flip_Length;
		m_pos_HitBack_Elastic = m_pos_Org;
		m_pos_HitBack_Elastic.z -= touchHitBack_Normal_Length * touchHitBack_ElasticRatio;
		m_pos_HitBack_Long = m_pos_Org;
		m_pos_HitBack_Long.z += touchHitBack_Long_Length;

		m_touchData.SetWorldPosition(m_transform.position);

		m_bMovedByExternalFuntion = true;
	}

	/// <summary>
	/// Multiplies the current local scale, so repeated calls compound, and rescales every hit-back
	/// depth from m_pos_Org; m_pos_Org must already be set, for example with a scaleParam of 1.5
	/// the normal depth becomes 0.6 beyond it.
	/// </summary>
	public void SetScaleParam(float scaleParam)
	{
		Vector3 scaleVec = m_transform.localScale;
		m_transform.localScale = scaleVec * scaleParam;

		m_pos_HitBack_Normal = m_pos_Org;
		m_pos_HitBack_Normal.z += touchHitBack_Normal_Length * scaleParam;

		m_pos_HitBack_Hit = m_pos_Org;
		m_pos_HitBack_Hit.z += touchHitBack_Hit_Length * scaleParam;

		m_pos_HitBack_Flip = m_pos_Org;
		m_pos_HitBack_Flip.z += touchHitBack_Flip_Length * scaleParam;

		m_pos_HitBack_Elastic = m_pos_Org;
		m_pos_HitBack_Elastic.z -= touchHitBack_Normal_Length * touchHitBack_ElasticRatio * scaleParam;

		m_pos_HitBack_Long = m_pos_Org;
		m_pos_HitBack_Long.z += touchHitBack_Long_Length * scaleParam;

		m_pos_RotationOffset = new Vector3(0, 0, touchHitBack_InRotating * scaleParam);

		m_touchData.SetReScale(scaleParam);
	}

	/// <summary>
	/// Shows the body unless the square is locked.
	/// </summary>
	public void Show()
	{
		if (GetObjState() != (int)STATE.ST_LOCK)
		{
			squareBody.Show();
		}
	}

	public void Hide()
	{
		squareBody.Hide();
	}



	#region FEEDBACK_FUNCTIONS
	/// <summary>
	/// Resets the body rotation to identity every frame, so each flip state must write its rotation
	/// again each frame or the body rests flat.
	/// </summary>
	private void UpdateFeedback_Flip()
	{

		//공통 피드백
		squareBody.m_transform.localRotation = Quaternion.identity;
		//---

		switch (m_stFeedBack_Flip)
		{
			case FEEDBACK_STATE__FLIP.IDLE:
				st_feedback_flip__IDLE();
				break;

			case FEEDBACK_STATE__FLIP.TOUCH:
				st_feedback_flip__TOUCH();
				break;

			case FEEDBACK_STATE__FLIP.FLIP_ROTATE:
				st_feedback_flip__FLIP_ROTATE();
				break;

			case FEEDBACK_STATE__FLIP.LONG_ROTATE:
				st_feedback_flip__LONG_ROTATE();
				break;

			default:
				break;
		}
	}

	private void UpdateFeedback_HitBack()
	{
		switch (m_stFeedBack_HitBack)
		{
			case FEEDBACK_STATE__HITBACK.IDLE:
				st_feedback_hitback__IDLE();
				break;

			case FEEDBACK_STATE__HITBACK.TOUCH:
				st_feedback_hitback__TOUCH();
				break;

			case FEEDBACK_STATE__HITBACK.HIT:
				st_feedback_hitback__HIT();
				break;

			case FEEDBACK_STATE__HITBACK.RECOVER:
				st_feedback_hitback__RECOVER();
				break;

			case FEEDBACK_STATE__HITBACK.LONG_HIT:
				st_feedback_hitback__LONG_HIT();
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Only queues the change; see st_live for when it is committed.
	/// </summary>
	private	void	ChangeFeedback_Flip(FEEDBACK_STATE__FLIP nextFeedback)
	{
		m_stFeedBack_Flip_Next = nextFeedback;
		m_bStFeedBack_Flip_Change = true;
	}

	private	void	ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK nextFeedback)
	{
		m_stFeedBack_HitBack_Next = nextFeedback;
		m_bStFeedBack_HitBack_Change = true;
	}

	/// <summary>
	/// True on the frame a state was entered (it differs from last frame's) and also while a change
	/// out of it is pending, so a state being left in this frame still runs its entry code once.
	/// </summary>
	private	bool	IsFirstFeedbackFrame_HitBack()
	{
		return (m_stFeedBack_HitBack != m_stFeedBack_HitBack_Prev || m_bStFeedBack_HitBack_Change);
	}

	private	bool	IsFirstFeedbackFrame_Flip()
	{
		return (m_stFeedBack_Flip != m_stFeedBack_Flip_Prev || m_bStFeedBack_Flip_Change);
	}

	/// <summary>
	/// Runs its entry code once on entering IDLE: it disables the flip and zeroes the tilt, which
	/// makes m_rotate_Cur_OnlyFlip 0.
	/// </summary>
	private	void	st_feedback_flip__IDLE()
	{
		//Hold가 탈출된 경우이고
		//내 feedback에서 탈출된 경우에 대한 처리다.
		if (IsFirstFeedbackFrame_Flip())
		{
			m_bFlipEnable	= false;
			m_rotate_Cur = 0.0f;
			m_rotate_Cur_OnlyFlip = Mathf.Abs(m_rotate_Cur);
			m_rotate_Cur_OnlyFlip = (int)m_rotate_Cur_OnlyFlip % 90;

			if (m_rotate_Cur_OnlyFlip > 45.0f)
			{
				m_rotate_Cur_OnlyFlip = 90.0f - m_rotate_Cur_OnlyFlip;
			}

		}
		//---------------------------------------------------------------------
	}

	/// <summary>
	/// Tilts the body with the finger while a hold is active; it drops back to IDLE when there is
	/// no touch reference or the touch reports NUM__ACTIVED_STATE.
	/// </summary>
	private	void	st_feedback_flip__TOUCH()
	{
		if (m_touch == null)
		{
			ChangeFeedback_Flip(FEEDBACK_STATE__FLIP.IDLE);
			return;
		}

		if (m_touch.CURRENT_STATE == TOUCH_STATE.NUM__ACTIVED_STATE)
		{
			ChangeFeedback_Flip(FEEDBACK_STATE__FLIP.IDLE);
			return;
		}

		// m_flipLength is -1 on the touch-down frame and becomes the drag distance only in PRESS
		// or ROLL_OUT, so the first frame shows no tilt.
		if (m_flipLength > 0.0f)
		{
			// x is negated so that dragging right gives a negative angle about the up axis; both
			// components are converted to base-screen units and scaled by touchFeedBackSense.
			Vector2 vec = new Vector2(- (m_touch.CURRENT_POS.x - m_posTouchDown.x), m_touch.CURRENT_POS.y - m_posTouchDown.y);
			vec.x /= rsqDefine.CONVERT_TO_BASE_SCREEN__WIDTH;
			vec.y /= rsqDefine.CONVERT_TO_BASE_SCREEN__HEIGHT;
			vec *= touchFeedBackSense;
			float rotateFactor_x = Mathf.Abs(vec.x);
			float rotateFactor_y = Mathf.Abs(vec.y);


			if (isRotateOnlyCorrectInput == true)
			{
				// Directions 2 and 4 accept only a rightward or leftward drag, and 1 and 3 only an
				// upward or downward drag; this branch applies the raw angle without the
				// touchFeedBackRotateMax cap and leaves m_rotate_Cur unchanged.
				if ((m_enabledFlipDirection == 2 && vec.x < 0) || (m_enabledFlipDirection == 4 && vec.x > 0))
				{
					squareBody.m_transform.localRotation = Quaternion.Euler(Vector3.up * vec.x);
				}
				else if ((m_enabledFlipDirection == 1 && vec.y > 0) || (m_enabledFlipDirection == 3 && vec.y < 0))
				{
					squareBody.m_transform.localRotation = Quaternion.Euler(Vector3.right * vec.y);
				}
				else
				{
					squareBody.m_transform.localRotation = Quaternion.identity;
				}
			}
			else
			{
				// Free mode tilts about the dominant axis by the excess of the larger component
				// over the smaller, capped and keeping its sign; example vec (-15, 4) gives 11,
				// which is capped to -10 degrees about the up axis.
				if (rotateFactor_x > rotateFactor_y)
				{
					vec.y = 0.0f;

					float rotate = rotateFactor_x - rotateFactor_y;
					if (rotate > touchFeedBackRotateMax)	{rotate = touchFeedBackRotateMax;}

					if (vec.x < 0) {vec.x = -rotate;}
					else {vec.x = rotate;}


					m_rotate_Cur = vec.x;

					squareBody.m_transform.localRotation = Quaternion.Euler(Vector3.up * m_rotate_Cur);
				}
				else
				{
					vec.x = 0.0f;

					float rotate = rotateFactor_y - rotateFactor_x;
					if (rotate > touchFeedBackRotateMax)	{rotate = touchFeedBackRotateMax;}

					if (vec.y < 0) {vec.y = -rotate;}
					else {vec.y = rotate;}

					m_rotate_Cur = vec.y;

					squareBody.m_transform.localRotation = Quaternion.Euler(Vector3.right * m_rotate_Cur);
				}
			}
		}
		else
		{
			m_rotate_Cur = 0.0f;
			squareBody.m_transform.localRotation = Quaternion.identity;
		}

		// Example of the fold to 0..45: a tilt of -70 becomes 70, 70 % 90 is 70, and since that is
		// above 45 the result is 90 - 70 = 20.
		m_rotate_Cur_OnlyFlip = Mathf.Abs(m_rotate_Cur);
		m_rotate_Cur_OnlyFlip = (int)m_rotate_Cur_OnlyFlip % 90;

		if (m_rotate_Cur_OnlyFlip > 45.0f)
		{
			m_rotate_Cur_OnlyFlip = 90.0f - m_rotate_Cur_OnlyFlip;
		}
	}

	/// <summary>
	/// Plays a timed flip from m_flipRotate_From to m_flipRotate_To about m_flipRotate_Coord, then
	/// snaps flat and returns to IDLE; on entry it arms m_bHitBack so a following RECOVER animates.
	/// </summary>
	private	void	st_feedback_flip__FLIP_ROTATE()
	{
		Vector3	turnAngle;
		if (IsFirstFeedbackFrame_Flip())
		{
			m_bHitBack = true;
			m_tRotate = 0.0f;
		}

		// m_tRotate advances by the frame time only while under flipRotateTime, so the last eased
		// angle shown is the one just before the duration runs out.
		if (m_tRotate < flipRotateTime)
		{
			m_rotate_Cur = rsqFunc.Interpolation_Acc(m_flipRotate_From, m_flipRotate_To, m_tRotate, flipRotateTime, flipRotateAcc);
			turnAngle = m_flipRotate_Coord * m_rotate_Cur;
			squareBody.m_transform.localRotation = Quaternion.Euler(turnAngle);
			m_tRotate += Time.deltaTime;
		}
		else
		{
			m_rotate_Cur = 0.0f;
			squareBody.m_transform.localRotation = Quaternion.identity;

			ChangeFeedback_Flip(FEEDBACK_STATE__FLIP.IDLE);
		}

		m_rotate_Cur_OnlyFlip = Mathf.Abs(m_rotate_Cur);
		m_rotate_Cur_OnlyFlip = (int)m_rotate_Cur_OnlyFlip % 90;

		if (m_rotate_Cur_OnlyFlip > 45.0f)
		{
			m_rotate_Cur_OnlyFlip = 90.0f - m_rotate_Cur_OnlyFlip;
		}
	}

	/// <summary>
	/// Spins while SetLongFeedBack keeps setting m_bLongInput every frame; after a frame without
	/// it, this state eases the angle to a multiple of 90, then goes flat and IDLE.
	/// </summary>
	private	void	st_feedback_flip__LONG_ROTATE()
	{
		if (m_bLongInput == true)
		{
			//사용자의 입력을 받아옴
			//입력에 따라 회전

			//회전 측정

			m_angleLong += rotateLongVelocity * Time.deltaTime;
			if (m_angleLong > 360.0f)	{m_angleLong -= 360.0f;}
			if (m_angleLong < -360.0f) {m_angleLong += 360.0f;}

			m_bLongInput_Prev = true;
			// The input flag is used up each frame, so the caller must call SetLongFeedBack again
			// on the next frame to keep spinning.
			m_bLongInput = false;
			squareBody.m_transform.localRotation = Quaternion.Euler(m_longCoordinates * m_angleLong);

		}
		else
		{
			// During the whole release phase, the hit-back is asked every frame to recover.
			ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK.RECOVER);

			if (m_bLongInput_Prev)
			{
				m_tLongRecovery = 0.0f;
				m_angleLong_Prev = m_angleLong;
				// On the first frame after release, the target is half a turn further in the spin
				// direction, truncated toward zero to a multiple of 90; for example 100 becomes
				// 280 and then 270, and -100 becomes -270.
				if (rotateLongVelocity > 0.0f)
				{
					m_angleLong_Next = m_angleLong + 180.0f;
				}
				else
				{
					m_angleLong_Next = m_angleLong - 180.0f;
				}

				//90도 단위로 제일 가까운 위치 측정
				m_angleLong_Next = (int)(m_angleLong_Next / 90.0f) *90.0f;
			}
			
			m_tLongRecovery += Time.deltaTime;

			// Eases from the release angle to the target over rotateLongRecoveryTime with an
			// acceleration argument of -1; when the time is up, the angle is stored as the target
			// and the body is set flat.
			if (m_tLongRecovery < rotateLongRecoveryTime)
			{
				m_angleLong = rsqFunc.Interpolation_Acc(m_angleLong_Prev, m_angleLong_Next, m_tLongRecovery, rotateLongRecoveryTime, (-1));

				//사용자의 조작이 없을 때는 입력각도로 점점 돌아가고
				squareBody.m_transform.localRotation = Quaternion.Euler(m_longCoordinates * m_angleLong);
			}
			else
			{
				m_angleLong = m_angleLong_Next;

				squareBody.m_transform.localRotation = Quaternion.identity;

				ChangeFeedback_Flip(FEEDBACK_STATE__FLIP.IDLE);
			}

			m_bLongInput_Prev = false;
		}

		m_rotate_Cur_OnlyFlip = Mathf.Abs(m_rotate_Cur);
		m_rotate_Cur_OnlyFlip = (int)m_rotate_Cur_OnlyFlip % 90;

		if (m_rotate_Cur_OnlyFlip > 45.0f)
		{
			m_rotate_Cur_OnlyFlip = 90.0f - m_rotate_Cur_OnlyFlip;
		}
	}

	private	void	st_feedback_hitback__IDLE()
	{
		if (IsFirstFeedbackFrame_HitBack())
		{
			squareBody.SetPos(m_pos_Org);
		}
	}

	/// <summary>
	/// On entry, pushes the body to the normal hit-back depth plus the tilt offset, and marks
	/// m_bHitBack so the later RECOVER animates from this depth.
	/// </summary>
	private void st_feedback_hitback__TOUCH()
	{
		if (IsFirstFeedbackFrame_HitBack())
		{
			// Example: with a tilt 20 degrees from flat and touchHitBack_InRotating at 0.5, the
			// extra z is 0.5 × 20 / 45, about 0.22.
			squareBody.SetPos(m_pos_HitBack_Normal + m_pos_RotationOffset * (m_rotate_Cur_OnlyFlip / 45.0f));

			m_pos_HitBack_Last = m_pos_HitBack_Normal;

			m_bHitBack = true;
		}
	}

	/// <summary>
	/// On entry, jumps to the flip depth or to the hit depth depending on m_bHitBack_WithFlip and
	/// remembers it as the start of recovery; in every case it then queues RECOVER, so a hit lasts
	/// one frame before recovering.
	/// </summary>
	private	void	st_feedback_hitback__HIT()
	{
		if (IsFirstFeedbackFrame_HitBack())
		{
			if (m_bHitBack_WithFlip)
			{
				squareBody.SetPos(m_pos_HitBack_Flip + m_pos_RotationOffset * (m_rotate_Cur_OnlyFlip / 45.0f));
				m_pos_HitBack_Last = m_pos_HitBack_Flip;
			}
			else
			{
				squareBody.SetPos(m_pos_HitBack_Hit + m_pos_RotationOffset * (m_rotate_Cur_OnlyFlip / 45.0f));
				m_pos_HitBack_Last = m_pos_HitBack_Hit;
			}

			
			m_bHitBack = true;

			m_bHitBack_WithFlip = false;
		}

		ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK.RECOVER);
	}

	private	void	st_feedback_hitback__LONG_HIT()
	{
		if (IsFirstFeedbackFrame_HitBack())
		{
			squareBody.SetPos(m_pos_HitBack_Long + m_pos_RotationOffset * (m_rotate_Cur_OnlyFlip / 45.0f));
			m_pos_HitBack_Last = m_pos_HitBack_Long;

			m_bHitBack = true;
		}
	}

	/// <summary>
	/// Two-phase return from the last hit-back depth: it eases past the origin to the overshoot
	/// point until m_tHitBack_ElasticStep, then eases back to the origin until
	/// touchHitBack_RecoveryTime; without m_bHitBack set, it goes straight to IDLE without moving.
	/// </summary>
	private void st_feedback_hitback__RECOVER()
	{
		if (m_bHitBack)
		{
			if (IsFirstFeedbackFrame_HitBack())
			{
				m_tHitBack = 0.0f;
			}

			m_tHitBack += Time.deltaTime;

			if (m_tHitBack < touchHitBack_RecoveryTime)
			{
				Vector3 recoveryPos;

				// The settle phase reverses the sign of the acceleration and measures its time
				// from the phase boundary, over the remaining duration.
				if (m_tHitBack < m_tHitBack_ElasticStep)
				{
					recoveryPos = rsqFunc.Interpolation_Acc(m_pos_HitBack_Last,
															m_pos_HitBack_Elastic,
															m_tHitBack,
															m_tHitBack_ElasticStep,
															touchHitBack_RecoveryAcc);
				}
				else
				{
					recoveryPos = rsqFunc.Interpolation_Acc(m_pos_HitBack_Elastic,
															m_pos_Org,
															m_tHitBack - m_tHitBack_ElasticStep,
															touchHitBack_RecoveryTime - m_tHitBack_ElasticStep,
															-touchHitBack_RecoveryAcc);
				}
				squareBody.SetPos(recoveryPos + m_pos_RotationOffset * (m_rotate_Cur_OnlyFlip / 45.0f));
			}
			else
			{
				m_bHitBack = false;
				squareBody.SetPos(m_pos_Org + m_pos_RotationOffset * (m_rotate_Cur_OnlyFlip / 45.0f));

				ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK.IDLE);
			}
		}
		else
		{
			ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK.IDLE);
		}
	}

	public	void	SetHitBackFeedBack_Hit()
	{
		m_bHitBack_WithFlip = false;

		ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK.HIT);
	}

	public	void	SetHitBackFeedBack_Hit_WithFlip()
	{
		m_bHitBack_WithFlip = true;

		ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK.HIT);
	}

	/// <summary>
	/// Starts the touch tilt for a flip note; the direction limits which drag tilts the body when
	/// isRotateOnlyCorrectInput is set.
	/// </summary>
	public	void	SetFlipFeedBack_Hold(int flipDirection)
	{
		m_bFlipEnable = true;
		m_enabledFlipDirection = flipDirection;
		ChangeFeedback_Flip(FEEDBACK_STATE__FLIP.TOUCH);
	}

	/// <summary>
	/// Starts a flip toward plus or minus rotateAngle about the right axis (1 and 3) or the up axis
	/// (2 and 4); with any other code the axis and target from the last flip are kept.
	/// </summary>
	public	void	SetFlipFeedBack_Rotate(int flipDirection)
	{
		switch (flipDirection)
		{
			case 1:
				m_flipRotate_Coord = Vector3.right;
				m_flipRotate_To = rotateAngle;
				break;

			case 2:
				m_flipRotate_Coord = Vector3.up;
				m_flipRotate_To = -rotateAngle;
				break;

			case 3:
				m_flipRotate_Coord = Vector3.right;
				m_flipRotate_To = -rotateAngle;
				break;

			case 4:
				m_flipRotate_Coord = Vector3.up;
				m_flipRotate_To = rotateAngle;
				break;

			default:
				break;
		}

		m_flipRotate_From = m_rotate_Cur;

		// A starting tilt beyond rotateAngle is pulled back by one rotateAngle toward zero; for
		// example with 90, a start of 100 becomes 10.
		if (System.Math.Abs(m_flipRotate_From) > rotateAngle)
		{
			if (m_flipRotate_From > 0.0f)
			{
				m_flipRotate_From -= rotateAngle;
			}
			else
			{
				m_flipRotate_From += rotateAngle;
			}
		}

		// The start is then moved part of the way toward the target through rsqFunc.Interpolation
		// with 0.2 and 1.0 and shown at once, so the timed flip begins from there.
		m_flipRotate_From = rsqFunc.Interpolation(m_flipRotate_From, m_flipRotate_To, 0.2f, 1.0f);	
		squareBody.m_transform.localRotation = Quaternion.Euler(m_flipRotate_Coord * m_flipRotate_From);

		m_tRotate = 0.0f;
		ChangeFeedback_Flip(FEEDBACK_STATE__FLIP.FLIP_ROTATE);

		m_rotate_Cur_OnlyFlip = Mathf.Abs(m_rotate_Cur);
		m_rotate_Cur_OnlyFlip = (int)m_rotate_Cur_OnlyFlip % 90;

		if (m_rotate_Cur_OnlyFlip > 45.0f)
		{
			m_rotate_Cur_OnlyFlip = 90.0f - m_rotate_Cur_OnlyFlip;
		}
	}

	/// <summary>
	/// Must be called every frame that the long input is held: it refreshes the input flag and
	/// enters LONG_ROTATE and LONG_HIT only if not already in them, so the spin angle restarts at 0
	/// only on a new hold.
	/// </summary>
	public	void	SetLongFeedBack()
	{
		m_tLongRecovery = 0.0f;

		m_bLongInput = true;
		if (m_stFeedBack_Flip != FEEDBACK_STATE__FLIP.LONG_ROTATE)
		{
			m_angleLong = 0.0f;

			ChangeFeedback_Flip(FEEDBACK_STATE__FLIP.LONG_ROTATE);
		}

		if (m_stFeedBack_HitBack != FEEDBACK_STATE__HITBACK.LONG_HIT)
		{
			ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK.LONG_HIT);
		}

	}

	#endregion


	public	SQUARE_TOUCH_STATE		GetSquareTouchState()
	{
		return m_stTouch_Square;
	}

	public	void					ClearTouchState()
	{
		m_stTouch_Square = SQUARE_TOUCH_STATE.IDLE;
	}

	/// <summary>
	/// Returns how far the touch has moved back from the far edge of its path in the given
	/// direction, in base-screen height units; example, touching down at x 100, dragging to 160 and
	/// back to 140 gives 40 for direction 2 and 20 for direction 4.
	/// </summary>
	public	float					GetDragLength(int flipDirection)
	{
		switch (flipDirection)
		{
			case 3:		return Mathf.Abs(m_flipDragLength_AA.w) / rsqDefine.CONVERT_TO_BASE_SCREEN__HEIGHT;
			case 4:		return Mathf.Abs(m_flipDragLength_AA.x) / rsqDefine.CONVERT_TO_BASE_SCREEN__HEIGHT;
			case 2:		return Mathf.Abs(m_flipDragLength_AA.z) / rsqDefine.CONVERT_TO_BASE_SCREEN__HEIGHT;
			case 1:		return Mathf.Abs(m_flipDragLength_AA.y) / rsqDefine.CONVERT_TO_BASE_SCREEN__HEIGHT;
			default:	return 0.0f;
		}
	}

	/// <summary>
	/// Like GetDragLength, but it adds a speed term: the change since the previous frame divided by
	/// the frame gap clamped to 0.005 to 0.05 s, times m_dragAccParam, applied so the magnitude
	/// grows; example, 30 to 40 over 0.016 s adds 625 × 0.00125 = 0.78.
	/// </summary>
	public	float					GetDragLength_WithAcc(int flipDirection)
	{
		// The drag time is only refreshed in PRESS and ROLL_OUT, so a zero gap on other frames
		// hits the 0.005 s floor instead of dividing by zero.
		float dt = m_tTouch_Drag - m_tTouch_Drag_Prev;
		if (dt < 0.005f)
		{
			dt = 0.005f;
		}
		
		if (dt > 0.05f)
		{
			dt = 0.05f;
		}

		switch (flipDirection)
		{
			case 3:		return Mathf.Abs(m_flipDragLength_AA.w - (Mathf.Abs(((m_flipDragLength_AA.w - m_flipDragLength_AA_Prev.w) / dt) * m_dragAccParam))) / rsqDefine.CONVERT_TO_BASE_SCREEN__HEIGHT;
			case 4:		return Mathf.Abs(m_flipDragLength_AA.x - (Mathf.Abs(((m_flipDragLength_AA.x - m_flipDragLength_AA_Prev.x) / dt) * m_dragAccParam))) / rsqDefine.CONVERT_TO_BASE_SCREEN__HEIGHT;
			case 2:		return Mathf.Abs(m_flipDragLength_AA.z + (Mathf.Abs(((m_flipDragLength_AA.z - m_flipDragLength_AA_Prev.z) / dt) * m_dragAccParam))) / rsqDefine.CONVERT_TO_BASE_SCREEN__HEIGHT;
			case 1:		return Mathf.Abs(m_flipDragLength_AA.y + (Mathf.Abs(((m_flipDragLength_AA.y - m_flipDragLength_AA_Prev.y) / dt) * m_dragAccParam))) / rsqDefine.CONVERT_TO_BASE_SCREEN__HEIGHT;
			default:	return 0.0f;
		}
	}

	/// <summary>
	/// True when the current touch is moving away from the far edge for that direction: up for 1,
	/// right for 2, down for 3 and left for 4; with any other code, false.
	/// </summary>
	public	bool					IsDragDirectionCorrect(int flipDirection)
	{
		bool bOpsition = false;

		switch (flipDirection)
		{
			case 3:		if (m_flipDragLength_AA.w < 0) {bOpsition = true;}	break;
			case 4:		if (m_flipDragLength_AA.x < 0) {bOpsition = true;}	break;
			case 2:		if (m_flipDragLength_AA.z > 0) {bOpsition = true;}	break;
			case 1:		if (m_flipDragLength_AA.y > 0) {bOpsition = true;}	break;
			default:	break;
		}

		return bOpsition;
	}

	public	float					GetTouchDownTime()
	{
		return m_tTouchDown;
	}

	/// <summary>
	/// Runs the per-square touch state machine: it asks rsqInput for a touch inside this square's
	/// area, tracks which touch owns the square, starts short colour events on new presses, and
	/// queues hit-back changes; when no touch applies, it clears the owner and settles the
	/// feedback.
	/// </summary>
	private	void	CalculateTouch()
	{
		bool bTouchState = false;
		

		if (rsqInput.I.GetTouchCount() > 0)
		{
			// The current owner is passed along with the area, and a null result means no touch is
			// in the square this frame.
			rsqTouch instanceTouch = rsqInput.I.IsHit_InScreen(m_touchData, m_touch);

			if (instanceTouch != null)
			{
				bTouchState = true;

				// Each case handles a touch found in the area: NONE, IDLE and ROLL_OUT start a new
				// DOWN, DOWN becomes PRESS if the same touch stays, and a different touch in DOWN
				// or PRESS restarts DOWN with a 0.4 s colour event.
				switch ((int)m_stTouch_Square)
				{
					case (int)SQUARE_TOUCH_STATE.NONE:
						m_touch = instanceTouch;
						m_stTouch_Square = SQUARE_TOUCH_STATE.DOWN;
						m_tTouchDown = m_tPlay;

						AddGameButtonEvent(m_tPlay, m_tPlay + 0.2f, SQUARE_COLOR_EVENT_TYPE.HIT_NONE);
						break;

					// SELECTED keeps its owner and returns to IDLE only when the touch is lifted
					// or reports NUM__ACTIVED_STATE.
					case (int)SQUARE_TOUCH_STATE.SELECTED:
						if (instanceTouch.CURRENT_STATE == TOUCH_STATE.UP ||
							instanceTouch.CURRENT_STATE == TOUCH_STATE.NUM__ACTIVED_STATE)
						{
							m_stTouch_Square = SQUARE_TOUCH_STATE.IDLE;
						}

						break;


					case (int)SQUARE_TOUCH_STATE.IDLE:


						m_touch = instanceTouch;
						m_stTouch_Square = SQUARE_TOUCH_STATE.DOWN;
						if (m_stFeedBack_HitBack == FEEDBACK_STATE__HITBACK.IDLE)
						{
							ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK.TOUCH);
						}
						m_tTouchDown = m_tPlay;

						AddGameButtonEvent(m_tPlay, m_tPlay + 0.2f, SQUARE_COLOR_EVENT_TYPE.HIT_NONE);

						break;



						
					case (int)SQUARE_TOUCH_STATE.DOWN:
						if (m_touch == instanceTouch)
						{							
							m_stTouch_Square = SQUARE_TOUCH_STATE.PRESS;													
						}
						else
						{
							m_touch = instanceTouch;
							m_stTouch_Square = SQUARE_TOUCH_STATE.DOWN;
							m_tTouchDown = m_tPlay;

							AddGameButtonEvent(m_tPlay, m_tPlay + 0.4f, SQUARE_COLOR_EVENT_TYPE.HIT_NONE);
						}

						if (m_stFeedBack_HitBack == FEEDBACK_STATE__HITBACK.IDLE)
						{
							ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK.TOUCH);
						}

						break;

					// Lifting the owning touch sets UP and queues RECOVER unless the square is
					// already recovering, so a recovery in progress is not restarted.
					case (int)SQUARE_TOUCH_STATE.PRESS:
						if (m_touch == instanceTouch)
						{
							if (instanceTouch.CURRENT_STATE == TOUCH_STATE.UP)
							{
								m_stTouch_Square = SQUARE_TOUCH_STATE.UP;

								if (m_stFeedBack_HitBack != FEEDBACK_STATE__HITBACK.RECOVER)	//히트백 피드백이 리커버가 아니었다면
								{
									ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK.RECOVER);
								}
							}
						}
						else
						{
							m_touch = instanceTouch;
							m_stTouch_Square = SQUARE_TOUCH_STATE.DOWN;

							AddGameButtonEvent(m_tPlay, m_tPlay + 0.4f, SQUARE_COLOR_EVENT_TYPE.HIT_NONE);

							if (m_stFeedBack_HitBack == FEEDBACK_STATE__HITBACK.IDLE)
							{
								ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK.TOUCH);
							}
						}

						break;

						case (int)SQUARE_TOUCH_STATE.ROLL_OUT:
						m_touch = instanceTouch;
						m_stTouch_Square = SQUARE_TOUCH_STATE.DOWN;

						AddGameButtonEvent(m_tPlay, m_tPlay + 0.3f, SQUARE_COLOR_EVENT_TYPE.HIT_NONE);

						if (m_stFeedBack_HitBack == FEEDBACK_STATE__HITBACK.IDLE)
						{
							ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK.TOUCH);
						}

						break;

				}
			}
			else
			{
				// The owning touch has slid out of the area while still pressed: from PRESS, NONE
				// or DOWN, the square goes to ROLL_OUT and still counts as touched, so drag
				// tracking continues outside the area.
				if (m_touch != null && m_touch.CURRENT_STATE == TOUCH_STATE.PRESS)
				{
					switch ((int)m_stTouch_Square)
					{
						case (int)SQUARE_TOUCH_STATE.PRESS:
						case (int)SQUARE_TOUCH_STATE.NONE:
						case (int)SQUARE_TOUCH_STATE.DOWN:
							bTouchState = true;
							m_stTouch_Square = SQUARE_TOUCH_STATE.ROLL_OUT;
							break;

						case (int)SQUARE_TOUCH_STATE.SELECTED:
						case (int)SQUARE_TOUCH_STATE.ROLL_OUT:
						case (int)SQUARE_TOUCH_STATE.IDLE:
							bTouchState = false;
							break;

						default:
							break;
					}
				}
			}
		}

		

		// On release, or when no touch is on screen, the owner is dropped and the square always
		// ends in IDLE, whatever the switch above set.
		if (bTouchState == false)
		{
			if (m_touch != null)
			{
				switch ((int)m_stTouch_Square)
				{
					case (int)SQUARE_TOUCH_STATE.NONE:
						m_stTouch_Square = SQUARE_TOUCH_STATE.IDLE;
						break;

					case (int)SQUARE_TOUCH_STATE.ROLL_OUT:
						m_stTouch_Square = SQUARE_TOUCH_STATE.IDLE;
						break;

					case (int)SQUARE_TOUCH_STATE.IDLE:
						break;

					case (int)SQUARE_TOUCH_STATE.DOWN:
						m_stTouch_Square = SQUARE_TOUCH_STATE.UP;
						break;

					case (int)SQUARE_TOUCH_STATE.PRESS:
						m_stTouch_Square = SQUARE_TOUCH_STATE.UP;
						break;

					case (int)SQUARE_TOUCH_STATE.SELECTED:
						m_stTouch_Square = SQUARE_TOUCH_STATE.IDLE;
						break;
				}

				m_touch = null;

				

				m_stTouch_Square = SQUARE_TOUCH_STATE.IDLE;
			}

			// A tilt or push-in that began this frame is left to run its entry frame; otherwise
			// the tilt returns to IDLE and a TOUCH or HIT push-in starts recovering.
			if (m_stFeedBack_Flip == FEEDBACK_STATE__FLIP.TOUCH)
			{
				if (!IsFirstFeedbackFrame_Flip())	//Feedback이 터치상태가 되고 첫 프레임이 아닌 경우
				{
					ChangeFeedback_Flip(FEEDBACK_STATE__FLIP.IDLE);
				}
			}

			if (m_stFeedBack_HitBack == FEEDBACK_STATE__HITBACK.HIT || m_stFeedBack_HitBack == FEEDBACK_STATE__HITBACK.TOUCH)
			{
				if (! IsFirstFeedbackFrame_HitBack())
				{
					ChangeFeedback_HitBack(FEEDBACK_STATE__HITBACK.RECOVER);
				}
			}
		}
	}

	/// <summary>
	/// Updates the drag data that GetDragLength* and the touch tilt read: it saves last frame's
	/// values for the speed term, then resets on entering DOWN or IDLE and extends the path box on
	/// every PRESS or ROLL_OUT frame.
	/// </summary>
	private	void	CalculateDrag()
	{
		m_flipDragLength_AA_Prev = m_flipDragLength_AA;
		m_tTouch_Drag_Prev = m_tTouch_Drag;

		switch ((int)m_stTouch_Square)
		{

			// Only on the first DOWN frame: the touch-down point becomes a zero-size path box, and
			// m_flipLength is set to -1 so the tilt stays flat until movement is measured.
			case (int)SQUARE_TOUCH_STATE.DOWN:
				if (m_stTouch_Square != m_stTouch_Square_Prev)
				{
					//플레이어가 터치를 시작한 시점에서의 정보 갱신
					if (m_touch != null)
					{
						m_posTouchDown = m_touch.CURRENT_POS;
						m_flipLength = -1.0f;
						m_tTouchDown = m_tPlay;

						//이동 최대길이 정보 갱신
						m_rectMaxPressArea.x = m_posTouchDown.x;
						m_rectMaxPressArea.y = m_posTouchDown.y;
						m_rectMaxPressArea.z = m_posTouchDown.x;
						m_rectMaxPressArea.w = m_posTouchDown.y;

						m_flipDragLength_AA		= Vector4.zero;
						m_tTouch_Drag = m_tPlay;
					}
				}
				break;

			case (int)SQUARE_TOUCH_STATE.PRESS:
			case (int)SQUARE_TOUCH_STATE.ROLL_OUT:
				//Press된 상태에서 최대 drag 길이 갱신
				if (m_touch != null)
				{
					float touchPos_x = m_touch.CURRENT_POS.x;
					float touchPos_y = m_touch.CURRENT_POS.y;

					m_flipLength = Vector2.Distance(m_touch.CURRENT_POS, m_posTouchDown);
					if (touchPos_x < m_rectMaxPressArea.x)	{m_rectMaxPressArea.x = touchPos_x;}
					if (touchPos_y > m_rectMaxPressArea.y)	{m_rectMaxPressArea.y = touchPos_y;}
					if (touchPos_x > m_rectMaxPressArea.z)	{m_rectMaxPressArea.z = touchPos_x;}
					if (touchPos_y < m_rectMaxPressArea.w)	{m_rectMaxPressArea.w = touchPos_y;}

					// Distances to the opposite edges: x is at most 0 (from the rightmost point),
					// y is at least 0 (from the lowest), z is at least 0 (from the leftmost) and w
					// is at most 0 (from the highest).
					m_flipDragLength_AA.x = touchPos_x - m_rectMaxPressArea.z;
					m_flipDragLength_AA.y = touchPos_y - m_rectMaxPressArea.w;
					m_flipDragLength_AA.z = touchPos_x - m_rectMaxPressArea.x;
					m_flipDragLength_AA.w = touchPos_y - m_rectMaxPressArea.y;

					m_tTouch_Drag = m_tPlay;
				}
				break;

			// On entering IDLE, the drag data is cleared and the path box collapses onto the touch
			// area's centre.
			case (int)SQUARE_TOUCH_STATE.IDLE:
				if (m_stTouch_Square != m_stTouch_Square_Prev)
				{
					//정보 초기화
					m_posTouchDown	= Vector2.zero;
					m_flipLength	= -1.0f;
					m_tTouchDown	= 0.0f;
					m_flipDragLength_AA	= Vector4.zero;

					m_rectMaxPressArea.x = m_touchData.m_posCenter.x;
					m_rectMaxPressArea.y = m_touchData.m_posCenter.y;
					m_rectMaxPressArea.z = m_touchData.m_posCenter.x;
					m_rectMaxPressArea.w = m_touchData.m_posCenter.y;

					m_tTouch_Drag = m_tPlay;
				}

				break;

			default:
				break;
		}


	}






	/// <summary>
	/// Each frame after 0.1 s of play, it advances the colour events, drops finished ones, tints
	/// the body with their sum plus the base colour, and sends a BPM-driven cube-map rotation to
	/// the shader; before that, it shows only the base colour.
	/// </summary>
	private void UpdateBoxColor()
	{
		float	tPlay = gameBase.SYS_GAME.GetCurrentTime();

		if (tPlay > 0.1f)
		{
			// The y angle swings by ±360 degrees, with a period of 100 / (BPM × 0.008) seconds;
			// for example at 125 BPM the factor is 1 and one cycle takes 100 s.
			m_cubeMapRotate.y = Mathf.Sin(tPlay * 0.01f * Mathf.PI * 2.0f * (gameBase.SYS_NOTE.GetBPM() * 0.008f)) * 360.0f;

			
			lock (m_lColorEvent)
			{
				for (int i = 0; i < m_lColorEvent.Count; ++i)
				{
					m_lColorEvent[i].Update(tPlay);
				}

				// The list is locked for both the updates and the removal because
				// AddGameButtonEvent adds under the same lock.
				m_lColorEvent.RemoveAll(obj => obj.IsLive() == false);				
			}


			m_color = new Color(0.0f, 0.0f, 0.0f, 0.0f);

			float factor = 1.0f;

			if (m_lColorEvent.Count != 0)
			{
				foreach (rsqGameButtonColorEvent inst in m_lColorEvent)
				{
					m_color += inst.GetColor() * factor;
					
				}

				m_color += m_color_base;

				squareBody.SetTintColor(m_color);
			}
			else
			{
				m_color += m_color_base;

				m_bColorChange = false;
				squareBody.SetTintColor(m_color);
			}

			// The rows of the rotation matrix are passed as three vectors, so the shader receives
			// the full 3×3 rotation.
			Matrix4x4 CubeMapMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(m_cubeMapRotate), Vector3.one);

			squareBody.SetVector(CubeMapMatrix.GetRow(0), "_FaceRotateX");
			squareBody.SetVector(CubeMapMatrix.GetRow(1), "_FaceRotateY");
			squareBody.SetVector(CubeMapMatrix.GetRow(2), "_FaceRotateZ");
			

		}
		else//BGM 전의 Fade In을 위한 코드
		{
			squareBody.SetTintColor(m_color_base);
			Matrix4x4 CubeMapMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(m_cubeMapRotate), Vector3.one);

			squareBody.SetVector(CubeMapMatrix.GetRow(0), "_FaceRotateX");
			squareBody.SetVector(CubeMapMatrix.GetRow(1), "_FaceRotateY");
			squareBody.SetVector(CubeMapMatrix.GetRow(2), "_FaceRotateZ");
			
		}






		// The rim colour from SetGIColor is applied on every frame, on both branches.
		squareBody.SetRimColor(m_color_GI);


		



		if (m_bTintColorChange == false)
		{
			m_prevTintRatio = -0.0f;
			m_prevTintIndex = -1.0f;
		}
		else
		{
			m_bTintColorChange = false;
		}
	}

	/// <summary>
	/// Queues a colour event over the play-time window tStart to tEnd; UpdateBoxColor adds its
	/// colour until the event reports it is no longer live.
	/// </summary>
	public void AddGameButtonEvent(float tStart, float tEnd, SQUARE_COLOR_EVENT_TYPE eventType)
	{
		lock (m_lColorEvent)
		{
			m_lColorEvent.Add(new rsqGameButtonColorEvent(tStart, tEnd, eventType, this.gameBase));
		}

		m_bColorChange = true;
	}

	public void SetBaseColor(Color color)
	{
		m_color_base = color;
	}

	public void SetGIColor(Color color)
	{
		m_color_GI = color;
	}

	public void SetGIRimPower(float rimPower)
	{
		squareBody.SetRimPower(rimPower);
	}

	/// <summary>
	/// Scales the body from its size captured in Initialize by a factor that rsqFunc.Interpolation
	/// picks between 1 and beatScaleParamRelative using beatParam.
	/// </summary>
	public void SetBeatScale(float beatParam)
	{
		squareBody.SetScale(m_scaleOrg * rsqFunc.Interpolation(1.0f, beatScaleParamRelative, beatParam));
	}

	public void SetTintColor(float tintRatio, int tintIndex)
	{
	}

	public void SetRotatedCubeMapVelocity(Vector3 vel)
	{
		m_cubeMapRotateVel = vel;
	}

	/// <summary>
	/// Slot ranges are fixed by the array sizes: Normal takes 0 or 1, each flip direction only 0,
	/// and Long 0 to 2; any other index throws IndexOutOfRangeException.
	/// </summary>
	public	void		SetRenderer_Normal			(rsqSquareRenderNormal	instanceRenderer, int iColor)		{m_pSquareRender_Normal[iColor]		= instanceRenderer;}
	public	void		SetRenderer_FlipUP			(rsqSquareRenderNormal	instanceRenderer, int iColor)		{m_pSquareRender_FlipUp[iColor]		= instanceRenderer;}
	public	void		SetRenderer_FlipDOWN		(rsqSquareRenderNormal	instanceRenderer, int iColor)		{m_pSquareRender_FlipDown[iColor]	= instanceRenderer;}
	public	void		SetRenderer_FlipLEFT		(rsqSquareRenderNormal	instanceRenderer, int iColor)		{m_pSquareRender_FlipLeft[iColor]	= instanceRenderer;}
	public	void		SetRenderer_FlipRIGHT		(rsqSquareRenderNormal	instanceRenderer, int iColor)		{m_pSquareRender_FlipRight[iColor]	= instanceRenderer;}
	public	void		SetRenderer_Long			(rsqSquareRenderLong_Renew instanceRenderer, int	iLongType)	{m_pSquareRender_Long[iLongType]	= instanceRenderer;}

	public	rsqSquareRenderNormal	GetRenderer_Normal			(int iColor)		{	return m_pSquareRender_Normal[iColor];		}
	public	rsqSquareRenderNormal	GetRenderer_FlipUP			(int iColor)		{	return m_pSquareRender_FlipUp[iColor];		}
	public	rsqSquareRenderNormal	GetRenderer_FlipDOWN		(int iColor)		{	return m_pSquareRender_FlipDown[iColor];	}
	public	rsqSquareRenderNormal	GetRenderer_FlipLEFT		(int iColor)		{	return m_pSquareRender_FlipLeft[iColor];	}
	public	rsqSquareRenderNormal	GetRenderer_FlipRIGHT		(int iColor)		{	return m_pSquareRender_FlipRight[iColor];	}
	public	rsqSquareRenderLong_Renew GetRenderer_Long			(int iLongType)		{	return m_pSquareRender_Long[iLongType];		}



	/// <summary>
	/// Starts note rendering on all nine renderer slots in order; any exception, such as from an
	/// unset slot, is caught and ignored, and the remaining slots are then skipped.
	/// </summary>
	public	void	InitNoteRender()
	{
		try
		{
			m_pSquareRender_Normal[0].InitNoteRender();
			m_pSquareRender_Normal[1].InitNoteRender();
			m_pSquareRender_FlipUp[0].InitNoteRender();
			m_pSquareRender_FlipDown[0].InitNoteRender();
			m_pSquareRender_FlipLeft[0].InitNoteRender();
			m_pSquareRender_FlipRight[0].InitNoteRender();
			m_pSquareRender_Long[0].InitNoteRender();
			m_pSquareRender_Long[1].InitNoteRender();
			m_pSquareRender_Long[2].InitNoteRender();
		}
		catch(System.Exception)
		{
		}
	}

	/// <summary>
	/// Calls every slot with no exception handling, so all nine renderers must have been set first.
	/// </summary>
	public	void	CompleteNoteRender()
	{
		m_pSquareRender_Normal[0].CompleteNoteRender();
		m_pSquareRender_Normal[1].CompleteNoteRender();
		m_pSquareRender_FlipUp[0].CompleteNoteRender();
		m_pSquareRender_FlipDown[0].CompleteNoteRender();
		m_pSquareRender_FlipLeft[0].CompleteNoteRender();
		m_pSquareRender_FlipRight[0].CompleteNoteRender();
		m_pSquareRender_Long[0].CompleteNoteRender();
		m_pSquareRender_Long[1].CompleteNoteRender();
		m_pSquareRender_Long[2].CompleteNoteRender();
	}

	public	void	SetHitEffector(rsqSquareEffect	pSquareEffect)
	{
		m_pSquareEffect = pSquareEffect;
	}

	/// <summary>
	/// Needs SetHitEffector to have been called first, because the effect object is used directly.
	/// </summary>
	public	void	StartHitEffect(HIT_EFFECT_TYPE hitEffectType, int flipDirection)
	{
		m_pSquareEffect.StartEffect(hitEffectType, flipDirection);
	}
}
