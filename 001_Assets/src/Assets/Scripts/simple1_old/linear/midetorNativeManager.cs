/*
 * Tracks each finger's touch through a per-frame state machine and records its recent path for
 * slide gestures, tests touches against colliders or registered screen areas, and hosts an
 * application singleton that handles scene changes, links to other managers and screen resolution.
 * For each finger, ReadyToUpdate clears the frame flag, Update is fed the frame's Touch if the
 * finger is present, and EndUpdate then closes out a finger that got no Update. midetorTouchAreas
 * keeps world-space sample points per area id and projects them through the main camera each time
 * it is queried. midetorTouchData caches a screen-space centre with a box or circle size.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Per-finger touch state; moves idle → DOWN → PRESS → UP → idle, one step per frame, e.g. Began,
/// Moved, Ended, then a frame with no touch.
/// </summary>
public class midetorTouch
{
	/// <summary>
	/// Last Touch passed to Update; the raycast hit tests use its position, not the stored
	/// per-state slots.
	/// </summary>
	private Touch m_pTouch;								// 터치 현재 상태

	/// <summary>
	/// True while the finger is in DOWN, PRESS or UP; cleared on return to idle.
	/// </summary>
	private bool m_bActive;								// 이번 프레임에서 활성 유무
	private bool m_bTouched;							// 이번 프레임에서 현재 상태가 발생했는지 유무
	private int m_iFinger;								// touchScreen id
	private TOUCH_STATE m_iTouchState;					// 터치 상태

	private float m_tTouch;								// 터치 시간

	/// <summary>
	/// One slot per state, indexed by casting DOWN, PRESS or UP; each keeps the last position seen
	/// in that state and the time spent in it.
	/// </summary>
	private midetorTouchState[] m_pTouchState;				// TOUCH_STATE에 현재 값 기록.

	// Recording
	private Vector2[] m_pRecordPos = new Vector2[60];	// 터치 위치 기록.
	/// <summary>
	/// Last live position; EndUpdate uses it as the UP position when the finger vanished without an
	/// Ended phase.
	/// </summary>
	private Vector2 m_posPrev = Vector2.zero;
	private float[] m_pRecordTime = new float[60];		// 터치 시간 기록.
	private int m_nRecord = 0;							// 기록 횟수
	private bool m_bUpdated = false;					// 이번 프레임에 갱신되었는지 유무
	
	public midetorTouch( int iFinger )
	{
		m_iFinger = iFinger;
		m_pTouchState = new midetorTouchState[3];
		m_bActive = false;
		m_iTouchState = TOUCH_STATE.NUM__ACTIVED_STATE;
		m_nRecord = 0;

		InitRecord();
		InitTouchState();
	}

	/// <summary>
	/// Ends a finished touch: only UP falls back to idle with cleared slots, while DOWN or PRESS
	/// keep their state; both cases lose their active and touched flags.
	/// </summary>
	public void InitState()
	{
		m_bActive = false;
		if( m_iTouchState == TOUCH_STATE.UP )
		{
			m_iTouchState = TOUCH_STATE.NUM__ACTIVED_STATE;
			InitTouchState();
		}
		m_bTouched = false;
	}

	public void ReadyToUpdate()
	{
		m_bUpdated = false;
	}

	public void Update( Touch pTouch )
	{
		m_pTouch = pTouch;
		m_bUpdated = true;

		// Any phase other than Canceled or Ended counts as the finger still being down.
		if ( m_pTouch.phase != TouchPhase.Canceled && m_pTouch.phase != TouchPhase.Ended )
		{
			switch( m_iTouchState )
			{
			case TOUCH_STATE.DOWN:
			case TOUCH_STATE.PRESS:
				m_iTouchState = TOUCH_STATE.PRESS;
				m_bTouched = true;
				break;
			case TOUCH_STATE.UP:
			case TOUCH_STATE.NUM__ACTIVED_STATE:
				// A new press starts with an empty trail so slides never span two separate
				// touches.
				InitRecord();
				m_iTouchState = TOUCH_STATE.DOWN;
				m_bTouched = true;
				break;
			}
		}
		else
		{
			switch( m_iTouchState )
			{
			case TOUCH_STATE.DOWN:
			case TOUCH_STATE.PRESS:
				m_iTouchState = TOUCH_STATE.UP;
				m_bTouched = true;
				break;
			// An end phase while already UP or idle finishes the touch and wipes its slots and
			// trail.
			case TOUCH_STATE.UP:
			case TOUCH_STATE.NUM__ACTIVED_STATE:
				m_iTouchState = TOUCH_STATE.NUM__ACTIVED_STATE;
				m_bActive = false;
				InitTouchState();
				InitRecord();
				break;
			}
		}


		// Runs for UP too, so the release frame still stores its position in the UP slot and adds
		// a trail sample.
		if ( m_iTouchState != TOUCH_STATE.NUM__ACTIVED_STATE )
		{
			m_bActive = true;
			m_pTouchState[(int)m_iTouchState].m_position = m_pTouch.position;
			m_pTouchState[(int)m_iTouchState].m_tState += Time.deltaTime;
			m_tTouch += Time.deltaTime;
			m_posPrev = m_pTouch.position;

			AddRecord();
		}
	}

	/// <summary>
	/// Must run after this frame's Update calls; a finger that got no Update is released here,
	/// first to UP using the last live position, then to idle on the next frame without an Update.
	/// </summary>
	public void EndUpdate()
	{
		if( !m_bUpdated )
		{
			switch( m_iTouchState )
			{
			case TOUCH_STATE.DOWN:
			case TOUCH_STATE.PRESS:
				m_iTouchState = TOUCH_STATE.UP;
				m_pTouchState[(int)m_iTouchState].m_position = m_posPrev;
				m_bTouched = true;
				break;
			case TOUCH_STATE.UP:
			case TOUCH_STATE.NUM__ACTIVED_STATE:
				m_iTouchState = TOUCH_STATE.NUM__ACTIVED_STATE;
				m_bActive = false;
				InitTouchState();
				InitRecord();
				break;
			}
		}
	}

	/// <summary>
	/// Unlike InitState this drops any state straight to idle, but it keeps the slide trail.
	/// </summary>
	public void ForceInitState()
	{
		m_bActive = false;
		m_iTouchState = TOUCH_STATE.NUM__ACTIVED_STATE;
		InitTouchState();
		m_bTouched = false;
	}

	/// <summary>
	/// Clears only the DOWN slot, so later length and angle readings measure from the origin until
	/// a new press stores its position.
	/// </summary>
	public void InitOnlyDownRecord()
	{
		m_pTouchState[(int)TOUCH_STATE.DOWN].m_tState = 0.0f;
		m_pTouchState[(int)TOUCH_STATE.DOWN].m_position = Vector2.zero;
	}
	
	void InitTouchState()
	{
		for( int i=0; i<3; ++i )
		{
			m_pTouchState[i].m_tState = 0.0f;
			m_pTouchState[i].m_position = Vector2.zero;
		}

		m_tTouch = 0.0f;
	}

	/// <summary>
	/// Resets slots, total time and state but leaves the active and touched flags and the trail as
	/// they are.
	/// </summary>
	public void StateReset()
	{
		for( int i=0; i<3; ++i )
		{
			m_pTouchState[i].m_tState = 0.0f;
			m_pTouchState[i].m_position = Vector2.zero;
		}
		m_iTouchState = TOUCH_STATE.NUM__ACTIVED_STATE;
		m_tTouch = 0.0f;
	}

	// getter
	public int ID									{ get { return m_iFinger; } }
	public Touch CURRENT_TOUCH						{ get { return m_pTouch; } }
	public TOUCH_STATE CURRENT_STATE				{ get { return m_iTouchState; } }
	/// <summary>
	/// When idle, returns the UP slot, which holds the last release position until the slots are
	/// cleared.
	/// </summary>
	public Vector2 CURRENT_POS						{ get { if (m_iTouchState == TOUCH_STATE.NUM__ACTIVED_STATE) return m_pTouchState[(int)TOUCH_STATE.UP].m_position; else return m_pTouchState[(int)m_iTouchState].m_position; } }
	public Vector2 DOWN_POS							{ get { return m_pTouchState[(int)TOUCH_STATE.DOWN].m_position;	} }

	public bool IsActive()
	{
		return m_bActive;
	}

	public bool IsTouched()
	{
		return m_bTouched;
	}

	/// <summary>
	/// True only while active and when the given collider is among the hits returned for the raw
	/// touch position.
	/// </summary>
	public bool IsHit( Collider collider )
	{
		if ( m_bActive )
		{
			RaycastHit[] pRayHits = midetorFunc.GetRayHitColliders( m_pTouch.position );
			if( pRayHits.Length > 0 )
			{
				int iLength = pRayHits.Length;
				for ( int i=0; i<iLength; ++i )
				{
					if ( pRayHits[i].collider == collider )
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	public bool IsHit( Collider collider, TOUCH_STATE touchState )
	{
		if ( m_bActive && touchState == m_iTouchState )
		{
			RaycastHit[] pRayHits = midetorFunc.GetRayHitColliders( m_pTouch.position );
			if( pRayHits.Length > 0 )
			{
				int iLength = pRayHits.Length;
				for ( int i=0; i<iLength; ++i )
				{
					if ( pRayHits[i].collider == collider )
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}

	// pivot_overlay_UI의 Area 쪽에서 사용함.
	public bool IsHit_InScreen( int areaID )
	{	
		if ( m_bActive && m_iTouchState != TOUCH_STATE.NUM__ACTIVED_STATE && midetorTouchAreas.I.IsTouch( m_pTouchState[(int)m_iTouchState].m_position, areaID ) )
		{
			return true;
		}
		return false;
	}

	// pivot_overlay_UI의 Area 쪽에서 사용함.
	public bool IsHit_InScreen( int areaID, TOUCH_STATE touchState )
	{	
		if ( m_bActive && touchState == m_iTouchState && midetorTouchAreas.I.IsTouch( m_pTouchState[(int)touchState].m_position, areaID ) )
		{
			return true;
		}
		return false;
	}

	public bool IsHit( Collider collider, TouchPhase touchPhase )
	{
		// Canceled is rejected up front, so asking for it always gives false.
		if( touchPhase == TouchPhase.Canceled ) return false;
		
		if ( m_bActive && m_pTouch.phase == touchPhase )
		{
			RaycastHit[] pRayHits = midetorFunc.GetRayHitColliders( m_pTouch.position );
			if( pRayHits.Length > 0 )
			{
				int iLength = pRayHits.Length;
				for ( int i=0; i<iLength; ++i )
				{
					if ( pRayHits[i].collider == collider )
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}

	
	public float GetTouchTime()
	{
		return m_tTouch;
	}

	/// <summary>
	/// Straight-line distance from the press point to the current slot; zero in DOWN or idle.
	/// </summary>
	public float GetTouchLength()
	{
		if( m_iTouchState == TOUCH_STATE.PRESS || m_iTouchState == TOUCH_STATE.UP )
		{
			return Vector2.Distance( m_pTouchState[(int)m_iTouchState].m_position, m_pTouchState[(int)TOUCH_STATE.DOWN].m_position ); 	
		}

		return 0.0f;
	}

	/// <summary>
	/// Direction from the press point in degrees via Atan2, in -180..180; a move of (10, 10) gives
	/// 45 and (0, 10) gives 90.
	/// </summary>
	public double GetTouchAngle()
	{
		if( m_iTouchState == TOUCH_STATE.PRESS || m_iTouchState == TOUCH_STATE.UP )
		{
			Vector2 size = m_pTouchState[(int)m_iTouchState].m_position - m_pTouchState[(int)TOUCH_STATE.DOWN].m_position;
			return System.Math.Atan2( size.y, size.x ) * 180 / System.Math.PI;
		}

		return 0.0d;
	}

	/// <summary>
	/// Puts the touch into DOWN at the given point with a fresh trail; slot and total times are
	/// added to, not reset, and m_bTouched is left unchanged.
	/// </summary>
	public void SetActive( bool bActive, Vector2 pos )
	{
		InitRecord();

		m_iTouchState = TOUCH_STATE.DOWN;
		m_pTouchState[(int)m_iTouchState].m_position = pos;
		m_pTouchState[(int)m_iTouchState].m_tState += Time.deltaTime;
		m_tTouch += Time.deltaTime;

		AddRecord();

		m_bActive = bActive;	
	}

	/// <summary>
	/// Same as above but into any state; forceState must be DOWN, PRESS or UP, since it indexes the
	/// three-slot array.
	/// </summary>
	public void SetActive( bool bActive, Vector2 pos, TOUCH_STATE forceState )
	{
		InitRecord();
		
		m_iTouchState = forceState;
		m_pTouchState[(int)m_iTouchState].m_position = pos;
		m_pTouchState[(int)m_iTouchState].m_tState += Time.deltaTime;
		m_tTouch += Time.deltaTime;
		
		AddRecord();
		
		m_bActive = bActive;	
	}

	// 슬라이드를 하는 동안 터치의 궤적을 기록하는 함수
	private void AddRecord()
	{
		for( int i=59; i>0; --i )
		{
			m_pRecordPos[i] = m_pRecordPos[i-1];
			m_pRecordTime[i] = m_pRecordTime[i-1]; 
		}

		m_pRecordPos[0] = CURRENT_POS;
		m_pRecordTime[0] = m_tTouch;

		if( m_nRecord < 60 )
		{
			++m_nRecord;
		}
	}

	private void InitRecord()
	{
		for( int i=0; i<60; ++i )
		{
			m_pRecordPos[i] = Vector2.zero;
			m_pRecordTime[i] = 0.0f;
		}
		m_nRecord = 0;
	}

	/// <summary>
	/// Needs at least four samples; the span between newest and oldest time is raised to at least
	/// 0.1, e.g. 0.45 and 0.5 give 0.1, so velocities stay bounded.
	/// </summary>
	public float GetSlideTime()
	{
		if( m_nRecord > 3 )
		{
			float time = Math.Abs( m_pRecordTime[0] - m_pRecordTime[m_nRecord-1] );
			if( time < 0.1f ) time = 0.1f;
			return time;
		}

		return 0.0f;
	}

	/// <summary>
	/// Displacement from the oldest kept sample to the newest; zero with three or fewer samples.
	/// </summary>
	public Vector2 GetSlideVector()
	{
		if( m_nRecord > 3 )
		{
			return m_pRecordPos[0] - m_pRecordPos[m_nRecord-1];
		}

		return Vector2.zero;
	}


	/// <summary>
	/// Looks back at most size samples: with 20 samples and size 5 it compares index 0 with index
	/// 4, otherwise it uses the oldest sample; zero when the trail is empty.
	/// </summary>
	public Vector2 GetSlideVector( int size )
	{
		if( size < m_nRecord )
		{
			return m_pRecordPos[0] - m_pRecordPos[size - 1];
		}
		else if( m_nRecord > 0 )
		{
			return m_pRecordPos[0] - m_pRecordPos[m_nRecord-1];
		}
		
		return Vector2.zero;
	}


	/// <summary>
	/// Speed in screen units per second, e.g. 200 over a 0.4 second span gives 500.
	/// </summary>
	public float GetSlideVelocity()
	{
		if( m_nRecord > 3 )
		{
			return Vector2.Distance(m_pRecordPos[0], m_pRecordPos[m_nRecord-1]) / GetSlideTime();
		}

		return 0.0f;
	}

	public Vector2 GetSlideVelocityVector()
	{
		if( m_nRecord > 3 )
		{
			return (m_pRecordPos[0] - m_pRecordPos[m_nRecord-1]) / GetSlideTime();
		}
		
		return Vector2.zero;
	}

	/// <summary>
	/// Slide direction in degrees, measured the same way as GetTouchAngle.
	/// </summary>
	public double GetSlideAngle()
	{
		if( m_nRecord > 3 )
		{
			Vector2 size = m_pRecordPos[0] - m_pRecordPos[m_nRecord-1];
			return System.Math.Atan2( size.y, size.x ) * 180 / System.Math.PI;
		}

		return 0.0d;
	}
}



/// <summary>
/// Singleton registry of touch areas keyed by id; the instance is built by the static initializer
/// and the lock only guards reading it.
/// </summary>
public class midetorTouchAreas
{
	private Dictionary<int, midetorTouchAreaUnit> m_lArea;

	private midetorTouchAreas(){ m_lArea = new Dictionary<int, midetorTouchAreaUnit>();	}	// singleton
	private static midetorTouchAreas m_instance = new midetorTouchAreas();
	private static readonly object padlock = new object();	
	public static midetorTouchAreas I
	{
		get
		{
			lock( padlock )
			{
				return m_instance;
			}
		}
	}

	public void Clear()
	{
		m_lArea.Clear();
	}

	/// <summary>
	/// Returns 0 and changes nothing if the id already exists, else stores the area and returns 1.
	/// Points are taken from the collider's bounds extents around pos, not around the bounds
	/// centre.
	/// </summary>
	public int AddArea( Vector3 pos, Collider colliderArea, int id, TOUCH_AREA_PROJECTION_TYPE projectionType )
	{
		if( m_lArea.ContainsKey( id ) ) return 0;

		Vector3 vCenter			= pos;
		Vector3[] vTempArea;
		
		// Front_Only, Back_Only and Center_Only take the four edge midpoints of one face at +z, -z
		// or the centre plane; any other type keeps both front and back, eight points.
		if( projectionType == TOUCH_AREA_PROJECTION_TYPE.Front_Only )
		{
			vTempArea = new Vector3[4];
			vTempArea[0] = vCenter + new Vector3( colliderArea.bounds.extents.x, 0.0f, colliderArea.bounds.extents.z );
			vTempArea[1] = vCenter + new Vector3( -colliderArea.bounds.extents.x, 0.0f, colliderArea.bounds.extents.z );
			vTempArea[2] = vCenter + new Vector3( 0.0f, colliderArea.bounds.extents.y, colliderArea.bounds.extents.z );
			vTempArea[3] = vCenter + new Vector3( 0.0f, -colliderArea.bounds.extents.y, colliderArea.bounds.extents.z );
		}
		else if( projectionType == TOUCH_AREA_PROJECTION_TYPE.Back_Only )
		{
			vTempArea = new Vector3[4];
			vTempArea[0] = vCenter + new Vector3( colliderArea.bounds.extents.x, 0.0f, -colliderArea.bounds.extents.z );
			vTempArea[1] = vCenter + new Vector3( -colliderArea.bounds.extents.x, 0.0f, -colliderArea.bounds.extents.z );
			vTempArea[2] = vCenter + new Vector3( 0.0f, colliderArea.bounds.extents.y, -colliderArea.bounds.extents.z );
			vTempArea[3] = vCenter + new Vector3( 0.0f, -colliderArea.bounds.extents.y, -colliderArea.bounds.extents.z );
		}
		else if( projectionType == TOUCH_AREA_PROJECTION_TYPE.Center_Only )
		{
			vTempArea = new Vector3[4];
			vTempArea[0] = vCenter + new Vector3( colliderArea.bounds.extents.x, 0.0f, 0.0f );
			vTempArea[1] = vCenter + new Vector3( -colliderArea.bounds.extents.x, 0.0f, 0.0f );
			vTempArea[2] = vCenter + new Vector3( 0.0f, colliderArea.bounds.extents.y, 0.0f );
			vTempArea[3] = vCenter + new Vector3( 0.0f, -colliderArea.bounds.extents.y, 0.0f );
		}
		else
		{
			vTempArea = new Vector3[8];
			vTempArea[0] = vCenter + new Vector3( colliderArea.bounds.extents.x, 0.0f, colliderArea.bounds.extents.z );
			vTempArea[1] = vCenter + new Vector3( -colliderArea.bounds.extents.x, 0.0f, colliderArea.bounds.extents.z );
			vTempArea[2] = vCenter + new Vector3( 0.0f, colliderArea.bounds.extents.y, colliderArea.bounds.extents.z );
			vTempArea[3] = vCenter + new Vector3( 0.0f, -colliderArea.bounds.extents.y, colliderArea.bounds.extents.z );
			vTempArea[4] = vCenter + new Vector3( colliderArea.bounds.extents.x, 0.0f, -colliderArea.bounds.extents.z );
			vTempArea[5] = vCenter + new Vector3( -colliderArea.bounds.extents.x, 0.0f, -colliderArea.bounds.extents.z );
			vTempArea[6] = vCenter + new Vector3( 0.0f, colliderArea.bounds.extents.y, -colliderArea.bounds.extents.z );
			vTempArea[7] = vCenter + new Vector3( 0.0f, -colliderArea.bounds.extents.y, -colliderArea.bounds.extents.z );
		}


		m_lArea.Add( id, new midetorTouchAreaUnit( id, vCenter, vTempArea ) );
		return 1;
	}

	/// <summary>
	/// Projects the stored world points with the main camera on every call, so the area follows
	/// camera moves but not later moves of the object.
	/// </summary>
	public bool IsTouch( Vector2 touchPos, int id )
	{
		if( !m_lArea.ContainsKey( id ) ) return false;
		
		// Starting values keep minX at or below SCREEN_WIDTH and minY at or below SCREEN_HEIGHT,
		// even when every projected point lies past that edge.
		float minX = midetorDefine.SCREEN_WIDTH;
		float minY = midetorDefine.SCREEN_HEIGHT;
		float maxX = 0;
		float maxY = 0;
		
		// calc rect bound
		int iLength = m_lArea[id].m_areaVert.Length;
		for( int i=0; i<iLength; ++i )
		{
			Vector3 touchV3 = Camera.main.WorldToScreenPoint( m_lArea[id].m_areaVert[i] );
			
			if( touchV3.x < minX ) minX = touchV3.x;
			if( touchV3.x > maxX ) maxX = touchV3.x;
			
			if( touchV3.y < minY ) minY = touchV3.y;
			if( touchV3.y > maxY ) maxY = touchV3.y;
		}
		
		Rect rectArea = new Rect( minX, minY, maxX-minX, maxY-minY );
		
		// calc
		if( rectArea.xMin < touchPos.x && touchPos.x < rectArea.xMax && rectArea.yMin < touchPos.y && touchPos.y < rectArea.yMax )
		{
			return true;
		}
		return false;
	}
}

public class midetorTouchAreaUnit
{
	public int m_id;
	public Vector3 m_center;
	public Vector3[] m_areaVert;


	public midetorTouchAreaUnit( int id, Vector3 center, Vector3[] areaVert )
	{
		m_id = id;
		m_areaVert = areaVert;
		m_center = center;
	}
}




/// <summary>
/// Touch target in screen space: a box whose half sizes are cached, or a circle.
/// </summary>
public class midetorTouchData
{
	public Vector3 m_posCenter = Vector3.zero;
	public int m_id;
	public bool m_bEnable;
	public TOUCH_AREA_TYPE m_type = TOUCH_AREA_TYPE.CIRCLE;
	
	public float m_aabbWidth;
	public float m_aabbWidth_Half;
	public float m_aabbHeight;
	public float m_aabbHeight_Half;
	public float m_circleRadius;

	// m_type's values under the names rsqInput compares with
	public static class E_TouchType
	{
		public const TOUCH_AREA_TYPE E_TT__AABB = TOUCH_AREA_TYPE.AABB;
	}

	/// <summary>
	/// Converts the world position to screen coordinates once; it stays put until SetWorldPosition
	/// is called.
	/// </summary>
	public midetorTouchData( Vector3 posWorld, int touchID, float aabbWidth, float aabbHeight )
	{
		// change position
		m_posCenter = Camera.main.WorldToScreenPoint( posWorld );

		m_id = touchID;
		m_aabbWidth = aabbWidth;
		m_aabbHeight = aabbHeight;
		m_aabbWidth_Half = m_aabbWidth / 2.0f;
		m_aabbHeight_Half = m_aabbHeight / 2.0f;
		m_type = TOUCH_AREA_TYPE.AABB;
		m_bEnable = true;
	}

	public midetorTouchData( Vector3 posWorld, int touchID, float radius )
	{
		// change position
		m_posCenter = Camera.main.WorldToScreenPoint( posWorld );

		m_id = touchID;
		m_circleRadius = radius;
		m_type = TOUCH_AREA_TYPE.CIRCLE;
		m_bEnable = true;
	}
	

	public void SetWorldPosition( Vector3 posWorld )
	{
		m_posCenter = Camera.main.WorldToScreenPoint( posWorld );
	}
	

	/// <summary>
	/// Scales compound across calls, e.g. 2 then 0.5 restores the original size; a circle scales
	/// only its radius.
	/// </summary>
	public void SetReScale( float scaleParam )
	{
		if( m_type == TOUCH_AREA_TYPE.AABB )
		{
			m_aabbWidth *= scaleParam;
			m_aabbHeight *= scaleParam;
			m_aabbWidth_Half = m_aabbWidth / 2.0f;
			m_aabbHeight_Half = m_aabbHeight / 2.0f;
		}
		else
		{
			m_circleRadius *= scaleParam;
		}
	}
}


/// <summary>
/// Application-wide singleton holding the current scene name, links to other managers, device info
/// and the resolution triple of original, game and current sizes.
/// </summary>
public class midetorApplication
{
	private string			m_state;					// 현재 APP_STATE
	private string			m_documentPath;				// 리소스 경로
	private string 			m_deviceID;
	private string			m_returnSceneByAppResume = string.Empty;

	// class
	private bool			m_bModal;					// Modal 소속 유니티 START/OnMouseDown 차단.
	private string 			m_nextScene;
	private string 			m_prevScene;
	private midetorSceneSystem			m_sceneSystem;
	private midetorNativeProcessManager	m_nativeProcessManager;
	private midetorTUX_Manager			m_tuxManager;
	private midetorFirstNetwork_Process	m_firstNetworkProcess;
	
	private AnyClient		m_anyClient;

	// orientation, resolution
	private int				m_uniqueID;
	private int				m_width_Cur;
	private int				m_height_Cur;
	private int 			m_width_Original = 1024;
	private int 			m_height_Original = 1024;
	private int 			m_width_Game = 1024;
	private int 			m_height_Game = 1024;
	private bool 			m_bResetScreen;

	private string m_countryCode = "kr"; // default는 kr.
	private string m_carrierName = "none";
	
	/// <summary>
	/// Runs through the static initializer; it caps the frame rate at 30, favours background
	/// loading, and takes the screen size at that moment as original, game and current size.
	/// </summary>
	private midetorApplication()		// singleton
	{
		m_documentPath		= midetorFunc.GetResourcePath();	
		m_deviceID			= SystemInfo.deviceUniqueIdentifier;
		
		Application.runInBackground = false;
		SetForLoading();
		SetFPS_30();

		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Unity's integer Random.Range excludes its upper bound, so the id lies in 0..99999998.
		m_uniqueID			= UnityEngine.Random.Range( 0, 99999999 );
		m_width_Original	= Screen.width;
		m_height_Original	= Screen.height;
		m_width_Game		= Screen.width;
		m_height_Game		= Screen.height;
		m_width_Cur			= m_width_Original;
		m_height_Cur		= m_height_Original;
	}
	
	private static midetorApplication m_instance = new midetorApplication();
	private static readonly object padlock = new object();
	public static midetorApplication I
	{
		get
		{
			lock( padlock )
			{
				return m_instance;
			}
		}
	}

	/// <summary>
	/// Routes through the intermediate level, leaving the target in m_nextScene for
	/// ChangeAppState_ToSavedState. Touches are reset first and the progress popup hidden.
	/// </summary>
	public void ChangeAppState( midetorUnity baseUnity, string nextState )
	{
		midetorInput.I.InitTouch();
		I.NATIVE.HideProgressPopup();
		m_prevScene = m_state;
		m_state = nextState;
		m_nextScene = nextState;

		// Loads synchronously without a registered scene system; otherwise loads asynchronously
		// and drops the link, so each later change needs a new SetSceneSystem or falls back to
		// LoadLevel.
		if( m_sceneSystem == null )
		{
			Application.LoadLevel( midetorDefine.LEVEL__INTERSECTION );
		}
		else
		{
			m_sceneSystem.ChangeNextSceneAsync( midetorDefine.LEVEL__INTERSECTION );
			m_sceneSystem = null;
		}

		if ( baseUnity != null ) 
			baseUnity.ChangeObjState( 200 ); // hide effect
	}
	
	/// <summary>
	/// Loads the target directly, skipping the intermediate level and the popup hide; baseUnity
	/// must not be null here.
	/// </summary>
	public void ChangeAppState_Direct( midetorUnity baseUnity, string nextState )
	{
		midetorInput.I.InitTouch();
		m_prevScene = m_state;
		m_state = nextState;
		m_nextScene = nextState;

		if( m_sceneSystem == null )
		{
			Application.LoadLevel( nextState );
		}
		else
		{
			m_sceneSystem.ChangeNextSceneAsync_Direct( nextState );
			m_sceneSystem = null;
		}
		baseUnity.ChangeObjState( 200 );
	}
	
	public void ChangeAppState_ToSavedState( midetorUnity baseUnity )
	{
		midetorInput.I.InitTouch();
		if( m_sceneSystem == null )
		{
			Application.LoadLevel( m_nextScene );
		}
		else
		{
			m_sceneSystem.ChangeNextSceneAsync( m_nextScene );
			m_sceneSystem = null;
		}
		baseUnity.ChangeObjState( 200 );
	}
	
	/// <summary>
	/// Saves the return scene and loads the wait level; the state, previous and next scene names
	/// are left as they were.
	/// </summary>
	public void ChangeAppState_ToPauseState( midetorUnity baseUnity, string returnScene )
	{
		midetorInput.I.InitTouch();
		m_returnSceneByAppResume = returnScene;
		Application.LoadLevel( midetorDefine.LEVEL__WAIT );
		m_sceneSystem = null;
		baseUnity.ChangeObjState( 200 );
	}
	
	public void ChangeAppState_ToResumeState( midetorUnity baseUnity )
	{
		midetorInput.I.InitTouch();
		Application.LoadLevel( m_returnSceneByAppResume );
		m_sceneSystem = null;
		baseUnity.ChangeObjState( 200 );
	}

	/// <summary>
	/// Going back makes the scene just left the new previous one, so A→B, Back gives A, and a
	/// second Back gives B again.
	/// </summary>
	public void ChangeAppState_Back( midetorUnity baseUnity )
	{
		ChangeAppState( baseUnity, m_prevScene );
	}
	
	/// <summary>
	/// Adds the level on top of the loaded ones; only m_state changes, not the previous or next
	/// scene.
	/// </summary>
	public void ChangeAppStateAdditive( midetorUnity baseUnity, string nextState )
	{
		midetorInput.I.InitTouch();
		m_state = nextState;
		Application.LoadLevelAdditive( nextState );
		baseUnity.ChangeObjState( 200 );
	}

	public string GetPrevScene()
	{
		return m_prevScene;
	}
	
	public string GetNextScene()
	{
		return m_nextScene;
	}


	public void ChangeAppState_ToBack( midetorUnity baseUnity )
	{
		ChangeAppState( baseUnity, m_prevScene );
	}


	public string GetAppState()
	{ 
		return m_state;
	}

	// getter
	public string DocumentPath					{ get { return m_documentPath; } }
	public string DeviceID						{ get { return m_deviceID; } }
	public string CountryCode					{ get { return m_countryCode; } }
	public string CarrierName					{ get { return m_carrierName; } }

	public void SetDeviceID( string udid )
	{
		m_deviceID = udid;
	}

	public void SetCountryCode( string countryCode )
	{
		m_countryCode = countryCode;
	}

	public void SetCarrierName( string carrierName )
	{
		m_carrierName = carrierName;
	}

	public void SetSceneSystem( midetorSceneSystem sceneSystem )
	{
		m_sceneSystem = sceneSystem;
	}

	public void SetNativeProcessManager( midetorNativeProcessManager nativeProcessManager )
	{
		m_nativeProcessManager = nativeProcessManager;
	}

	public midetorNativeProcessManager NATIVE
	{
		get { return m_nativeProcessManager; }
	}

	public void SetTUXManager( midetorTUX_Manager tuxManager )
	{
		m_tuxManager = tuxManager;
	}

	public midetorTUX_Manager TUX
	{
		get { return m_tuxManager; }
	}

	public void SetTUXOptimize()
	{
		if( m_tuxManager != null ) m_tuxManager.Optimize();
	}

	public void SetFirstNetwork( midetorFirstNetwork_Process firstNetworkProcess )
	{
		m_firstNetworkProcess = firstNetworkProcess;
	}

	public midetorFirstNetwork_Process FIRST_LOAD
	{
		get { return m_firstNetworkProcess; }
	}

	/// <summary>
	/// Lets the process destroy itself before the reference is cleared.
	/// </summary>
	public void DestroyFirstNetworkProcess()
	{
		if( m_firstNetworkProcess != null ) m_firstNetworkProcess.DestroyMySelf();
		m_firstNetworkProcess = null;
	}
	/// <summary>
	/// One-shot flag: set here, read with IsResetScreen and cleared by ResetComplete.
	/// </summary>
	public void ResetScreen()
	{
		m_bResetScreen = true;
	}
	
	public bool IsResetScreen()
	{
		return m_bResetScreen;
	}
	
	public void ResetComplete()
	{
		m_bResetScreen = false;
	}
	
	// 연결 부분
	public void SetAnyClient( AnyClient anyClient )
	{
		m_anyClient		= anyClient;
	}

	public AnyClient CLIENT
	{ 
		get { return m_anyClient; }
	}

	// for development
	public bool IsEditorMode()
	{
		return false;
	}

	// Captures a screenshot at path filename as a PNG file.
	public void CaptureScreen( string name )
	{
		Application.CaptureScreenshot( name );
	}

	// Modal Lock
	public void ModalOn(){}
	public void ModalOff()
	{
		m_bModal = false;
	}

	public bool IsModal()
	{
		return m_bModal;
	}

	public int GetUniqueID()
	{
		return m_uniqueID;
	}

	/// <summary>
	/// High priority speeds background loading at the cost of frame time; SetForGame sets it back
	/// to Low.
	/// </summary>
	public void SetForLoading()
	{
		Application.backgroundLoadingPriority = ThreadPriority.High;
	}

	public void SetForGame()
	{
		Application.backgroundLoadingPriority = ThreadPriority.Low;
	}

	// Low profile == f(30)
	public void SetFPS_30()
	{
		Application.targetFrameRate = 30;
	}
	
	// High profile f(60)
	public void SetFPS_60()
	{
		Application.targetFrameRate = 60;
	}

	public int CurrentResolution_Width
	{
		get { return m_width_Cur; }
	}
	
	public int CurrentResolution_Height
	{
		get { return m_height_Cur; }
	}

	/// <summary>
	/// Replaces original, game and current sizes together and applies them fullscreen.
	/// </summary>
	public void SetScreenResolution_Original( int width, int height )
	{
		m_width_Original = width;
		m_height_Original = height;
		m_width_Game = width;
		m_height_Game = height;
		m_width_Cur = m_width_Original;
		m_height_Cur = m_height_Original;
		Screen.SetResolution( m_width_Original, m_height_Original, true );
	}
	
	/// <summary>
	/// Restores current to original but leaves the game size for the next SetScreenResolution_Game.
	/// </summary>
	public void SetScreenResolution_Original()
	{
		m_width_Cur = m_width_Original;
		m_height_Cur = m_height_Original;
		Screen.SetResolution( m_width_Original, m_height_Original, true );
	}

	/// <summary>
	/// Acts only on Android at API level 14 or higher; the "0" prefix turns a missing API-number
	/// match into 0, which fails the check, and other systems keep their resolution.
	/// </summary>
	public void SetScreenResolution_Game( SCREEN_QUALITY quality )
	{
		if( SystemInfo.operatingSystem.Contains( "Android" ) || SystemInfo.operatingSystem.Contains( "android" ) )
		{
			// "API-19" in the system string gives 19.
			if( int.Parse( "0" + System.Text.RegularExpressions.Regex.Match( SystemInfo.operatingSystem, @"API-(\d+)" ).Groups[1].Value ) >= 14 )	// Android 4.0 (ICS) and later: API level 14 and up
			{
				int width = m_width_Original;
				int height = m_height_Original;
				float scaleRate = (float)height / (float)width;
				bool isWidthLarger = true;

				// Normalizes so width is the long side and scaleRate is short over long; for
				// 1080×1920 that gives width 1920, height 1080, rate 0.5625.
				if( m_height_Original > m_width_Original )
				{
					width = m_height_Original;
					height = m_width_Original;
					scaleRate = (float)height / (float)width;
					isWidthLarger = false;
				}

				switch( quality )
				{
				case SCREEN_QUALITY.HIGHEST:
					// do noting.
					break;
					
				case SCREEN_QUALITY.HIGH:
					width = (int)(width*0.85f);
					height = (int)(height*0.85f);
					break;
					
				case SCREEN_QUALITY.MEDIUM:
					width = (int)(width*0.75f);
					height = (int)(height*0.75f);
					break;
					
				case SCREEN_QUALITY.LOW:
					width = (int)(width*0.6f);
					height = (int)(height*0.6f);
					break;
				}

				// 특정 기종들을 위해 변경( 다른 기종도 충분한 테스트 진행 후 분기 나눠서 처리할 것 )
				if( quality != SCREEN_QUALITY.HIGHEST )
				{
					// Snaps the scaled long side down to a fixed step and rebuilds the short side
					// from the ratio: MEDIUM on 1920 gives 1440, snapped to 1280, height 720.
					if( width >= 2048 ) width = 2048;			// width 2048, height 1536 (48)
					else if( width >= 1920 ) width = 1920;		// width 1920, height 1440 (15)
					else if( width >= 1280 ) width = 1280;		// width 1280, height 960 (12)
					else if( width >= 1024 ) width = 1024;		// width 1024, height 768 (10)	1
					else if( width >= 960 ) width = 960;		// width 960, height 720 (9)
					else if( width >= 800 ) width = 800;		// width 800, height 600 (8)
					else if( width >= 640 ) width = 640;		// width 640, height 480 (6)
					else if( width >= 480 ) width = 480;		// width 480, height 320 (4)
					else width = 320;							// width 320, height 320 (3)

					// Width인 경우
					height = (int)(scaleRate*width);
					// Swaps back for portrait, so the 1080×1920 example runs at 720×1280.
					if( isWidthLarger )
					{
						m_width_Game = width;
						m_height_Game = height;
					}
					// Height인 경우
					else
					{
						m_width_Game = height;
						m_height_Game = width;
					}
				}
				else
				{
					m_width_Game = m_width_Original;
					m_height_Game = m_height_Original;
				}

				m_width_Cur = m_width_Game;
				m_height_Cur = m_height_Game;

				// 30이 어레인지 setting
				Screen.SetResolution( m_width_Game, m_height_Game, true, 30 );
			}
		}
	}
}
