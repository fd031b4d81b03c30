/*
 * Drives a one-dimensional item carousel through a per-state handler table. A float cursor,
 * m_tCursor, holds the scroll position in item units, and m_iCursor holds the item it resolves to.
 * StartSlide, SetTouchData and EndSlide feed a drag in. st_touching maps finger travel to the
 * cursor, and EndSlide either flicks through MoveToCursor or snaps to the rounded index, which
 * st_auto_index_moving eases onto before returning to ST_LIVE. After each move
 * CalculateCursorIndex wraps or clamps the cursor and raises m_bIndexChange, which subclasses read
 * in SetAdaptSlide and clear with AdaptIndexChange.
 */
using UnityEngine;

public class midetorSlidable : midetorUnity{

	protected enum STATE
	{
		/// <summary>
		/// These values are the int keys given to AddState and ChangeObjState; the names after
		/// ST_READY take the following numbers, so inserting a state shifts them.
		/// </summary>
		ST_READY_TO_LIVE_IN, 
		ST_LIVE_IN,
		ST_LIVE,
		ST_TOUCHING,
		ST_AUTO_MOVING,
		ST_AUTO_INDEX_MOVING,
		ST_LIVE_OUT,
		ST_LOCK,
		ST_READY,

		// compared with by subclasses, never entered here
		ST_P_02_PURCHASE,
		ST_P_03_START_DOWNLOAD,
		ST_P_04_DOWNLOADING,
		BTN_OUT,
		IDLE_0,

		// the states above under the names subclasses use
		LIVE = ST_LIVE,
		BTN_IN = ST_LIVE,
		IDLE_1 = ST_LIVE,
		MAIN = ST_LIVE,
		ST_IDLE = ST_LIVE,
		ST_ROTATE = ST_LIVE,
		ST_START_ANIMATION = ST_LIVE_IN,
		ST_EVENT_MOVING = ST_LIVE_OUT,
	};

	/// <summary>
	/// When true, the start state is ST_READY_TO_LIVE_IN, and Initialize_Slide runs on that state's
	/// first run instead of inside Initialize.
	/// </summary>
	protected bool m_bInitInReadyLiveInState;

	public bool isLoopList = true;

	bool m_bRoundedCursor = true;		// if default, true
	int m_nItem = 1;
	int m_nItem_Real = 1;
	float m_touchSense = 1.0f;
	float m_tAutoMoveLength = 0.5f;
	public float frictionPower = 1.0f;

	/// <summary>
	/// Extra travel past the last item for a non-looping list; the cursor may rest at m_nItem - 1
	/// plus this value.
	/// </summary>
	public float overMaxWhenNotLoop = 0;
	float m_tCursor;
	int m_iCursor;
	int m_iNextCursor;
	/// <summary>
	/// Starts true so the first SetAdaptSlide pass sees a change; only AdaptIndexChange clears it.
	/// </summary>
	bool m_bIndexChange = true;

	float m_startTouch;
	float m_curTouch;
	float m_startCursor;
	float m_tTouchDeltaElapsed;

	float m_slideVelocity;
	float m_slideDeAccel;
	float m_slideDirection;

	float m_tAutoMoveFromCursor;
	float m_tAutoMoveTowardCursor;
	float m_tAutoMoveTowardCursor_FloatOffset;
	float m_tAutoMove;
	float m_autoMoveAcc;

	float m_fMoveUnit;

	/// <summary>
	/// Cleared by StartSlide and set once the rounded index changes mid-drag; non-inertial EndSlide
	/// then skips its extra one-item step.
	/// </summary>
	bool m_bChangeIndexWhileTouch;

	public bool isInertial = true;

	public bool isVerticalMove = true;
	public bool isSnapIndex = true;

	public float startDragLength = 20.0f;
	public float onlyDragLength = 40.0f;

	int m_stateBeforeLock;

	protected override void Initialize()
	{
		m_tTouchDeltaElapsed = 0;

		Initialize_Slidable();
		
		if( m_bInitInReadyLiveInState == false ) Initialize_Slide();

		// At touch sense 1, one m_fMoveUnit of finger travel moves the cursor by one item.
		if( isVerticalMove ) m_fMoveUnit = midetorDefine.SCREEN_HEIGHT;
		else m_fMoveUnit = midetorDefine.SCREEN_WIDTH;

		AddState( (int)STATE.ST_READY_TO_LIVE_IN	, new STATE_FUNC( st_ready_to_live_in ) );
		AddState( (int)STATE.ST_LIVE_IN				, new STATE_FUNC( st_live_in ) );
		AddState( (int)STATE.ST_LIVE				, new STATE_FUNC( st_live ) );
		AddState( (int)STATE.ST_TOUCHING			, new STATE_FUNC( st_touching ) );
		AddState( (int)STATE.ST_AUTO_MOVING			, new STATE_FUNC( st_auto_moving ) );
		AddState( (int)STATE.ST_AUTO_INDEX_MOVING	, new STATE_FUNC( st_auto_index_moving ) );
		AddState( (int)STATE.ST_LIVE_OUT			, new STATE_FUNC( st_live_out ) );
		AddState( (int)STATE.ST_LOCK				, new STATE_FUNC( st_lock ) );
		AddState( (int)STATE.ST_READY				, new STATE_FUNC( st_ready ) );

		if( m_bInitInReadyLiveInState == false )SetStartState( (int)STATE.ST_LIVE_IN );
		else SetStartState( (int)STATE.ST_READY_TO_LIVE_IN ); 

		Initialize_State();
	}
	protected virtual void Initialize_Slidable()
	{
	}
	protected virtual void Initialize_Slide()
	{
	}
	protected virtual void Initialize_State()
	{
	}
	protected virtual void st_ready_to_live_in()
	{
		// Hands over to ST_LIVE_IN right after the deferred setup.
		Initialize_Slide();
		ChangeObjState( (int)STATE.ST_LIVE_IN );
	}
	protected virtual void st_live_in()
	{
		SetAdaptSlide();
	}
	protected virtual void st_live()
	{
		if( m_bFirstFrame ) CalculateCursorIndex();

		SetAdaptSlide();
	}
	protected virtual void st_touching()
	{
		m_tTouchDeltaElapsed += Time.deltaTime;

		// Example: with m_startCursor 2 and a drag of half m_fMoveUnit in the positive direction,
		// the cursor reads 2.5.
		m_tCursor = m_startCursor + ( ( m_curTouch - m_startTouch ) * m_touchSense ) / m_fMoveUnit;
		CalculateCursorIndex();

		SetAdaptSlide();
	}
	protected virtual void st_auto_moving()
	{
		// The glide continues only while velocity times m_slideDirection stays above 0.1.
		m_slideVelocity += m_slideDeAccel * Time.deltaTime;
		bool bMove = false;
		if( m_slideDirection * m_slideVelocity > 0.1f )
		{
			bMove = true;
			m_tCursor += m_slideVelocity * Time.deltaTime;

			if( !isLoopList )
			{
				// A non-looping list stops gliding once more than 0.6 before the first item or 0.4
				// past m_nItem.
				if( m_slideDirection < 0 && m_tCursor < -0.6f ||
				    m_slideDirection > 0 && m_tCursor > m_nItem + 0.4f )
				{
					bMove = false;
				}
			}

			CalculateCursorIndex();
		}

		if( !bMove )
		{
			// The snap after a glide passes 1 as the acceleration argument of Interpolation_Acc,
			// while MoveToCursor passes -1.
			m_autoMoveAcc = 1.0f;
			CalculateCursorIndex();
			m_iNextCursor = GetNextCursorByRound();

			ChangeObjState( (int)STATE.ST_AUTO_INDEX_MOVING );
		}

		SetAdaptSlide();
	}
	protected virtual void st_auto_index_moving()
	{
		if( m_bFirstFrame )
		{
			m_tAutoMove = 0;
			m_tAutoMoveFromCursor = m_tCursor;
			m_tAutoMoveTowardCursor = m_iNextCursor;
			
			// 반바퀴 도는 것 보정.. ex) 5 + 4.5 -> 5(133)
			if( isLoopList && m_iNextCursor == 0 && ( m_tCursor > m_nItem - 1 || m_iCursor == m_nItem - 1 ) )
			{
				// Example with 5 items: a cursor at 4.3 headed for index 0 targets 5, easing
				// forward instead of back across the list; CalculateCursorIndex then wraps 5 to 0.
				m_tAutoMoveTowardCursor = m_nItem;
			}
			else if( isLoopList && m_iNextCursor == m_nItem - 1 && ( m_tCursor < 0 || m_iCursor == 0 ) )
			{
				// Mirror case: leaving index 0 for the last item targets -1, which wraps to
				// m_nItem - 1.
				m_tAutoMoveTowardCursor = -1;
			}

		}
		m_tAutoMove += Time.deltaTime;

		CalculateCursorIndex();

		if( m_tAutoMove > m_tAutoMoveLength )
		{
			// After m_tAutoMoveLength seconds the cursor lands exactly on the target plus any
			// over-max offset.
			m_tCursor = m_iNextCursor + m_tAutoMoveTowardCursor_FloatOffset;
			m_iCursor = m_iNextCursor;
			m_bIndexChange = true;
			ChangeObjState( (int)STATE.ST_LIVE );
		}
		else
		{
			m_tCursor = midetorFunc.Interpolation_Acc( m_tAutoMoveFromCursor, m_tAutoMoveTowardCursor + m_tAutoMoveTowardCursor_FloatOffset, m_tAutoMove, m_tAutoMoveLength, m_autoMoveAcc );
			CalculateCursorIndex();
		}

		SetAdaptSlide();
	}
	protected virtual void st_live_out()
	{
		SetAdaptSlide();
	}
	protected virtual void st_lock()
	{
	}
	protected virtual void st_ready()
	{
	}

	public float GetInterpolatedCursor(){ return m_tCursor; }
	public int GetCurrentIndex(){ return m_iCursor; }
	public int GetNumItem(){ return m_nItem; }
	public int GetNumItem_Real(){ return m_nItem_Real; }
	/// <summary>
	/// At index 0 only a cursor strictly between 0 and 1 counts, so -0.3 does not; elsewhere any
	/// cursor beyond the index does.
	/// </summary>
	public bool IsSubCursorOver()
	{
		if( m_iCursor == 0 )
		{
			if( m_tCursor > 0 && m_tCursor < 1 ) return true;
			return false;
		}
		return ( m_tCursor > m_iCursor );
	}


	public void SetNumItems( int nItem ){ m_nItem = nItem; }
	public void SetNumItems_Real( int nItem_Real ){ m_nItem_Real = nItem_Real; }
	public void SetTouchSense( float touchSense ){ m_touchSense = touchSense; }
	public void SetInitCursor( int iCursor ){ m_iCursor = iCursor; m_tCursor = iCursor; }
	public void SetAutoMoveTime( float tAutoMove ){ m_tAutoMoveLength = tAutoMove; }
	public void SetRoundedCursor( bool bRoundedCursor ){ m_bRoundedCursor = bRoundedCursor; }

	public void MoveToCursor( int iNextCursor )
	{
		m_autoMoveAcc = -1f;

		m_iNextCursor = iNextCursor;
		
		m_tAutoMoveTowardCursor_FloatOffset = 0;
		// Example with 5 items: -1 becomes 4 and 7 becomes 2.
		if( isLoopList )
		{
			while( m_iNextCursor < 0 ) m_iNextCursor += m_nItem;
			while( m_iNextCursor >= m_nItem ) m_iNextCursor -= m_nItem;
		}
		else
		{
			if( m_iNextCursor < 0 ) m_iNextCursor = 0;
			if( m_iNextCursor >= m_nItem )
			{
				m_iNextCursor = m_nItem - 1;
				// The offset applies only when the request was clamped at the top, letting the
				// ease settle past the last item.
				m_tAutoMoveTowardCursor_FloatOffset = overMaxWhenNotLoop;
			}
		}

		m_bChangeIndexWhileTouch = true;
		m_bIndexChange = true;

		ChangeObjState( (int)STATE.ST_AUTO_INDEX_MOVING );
	}

	public void SetCursor( int iCursor )
	{
		m_iCursor = iCursor; m_tCursor = iCursor; m_bIndexChange = true;
	}

	public void StartSlide( float startTouch )
	{
		m_tTouchDeltaElapsed = 0;
		m_bChangeIndexWhileTouch = false;
		
		m_startTouch = startTouch;
		m_curTouch = m_startTouch;
		// The drag is measured from the cursor at touch start, so a touch can begin mid-animation
		// without a jump.
		m_startCursor = m_tCursor;

		ChangeObjState( (int)STATE.ST_TOUCHING );
	}
	public void SetTouchData( float curTouch )
	{
		{
			m_curTouch = curTouch;
		}
	}
	public void EndSlide( float slideVelocity )
	{
		if( isInertial )
		{
			bool bInertial = false;
			float velocity_x = ( m_curTouch - m_startTouch ) * m_touchSense;

			// A flick needs more than 0.3 scaled units per second and a touch under 0.5 s;
			// st_touching accumulates the elapsed time.
			if( Mathf.Abs( velocity_x ) / m_tTouchDeltaElapsed > 0.3f && m_tTouchDeltaElapsed < 0.5f )
			{
				bInertial = true;
				CalculateCursorIndex();
				// Example: with m_fMoveUnit at 1000, a 400-unit drag in 0.2 s at friction 1 gives
				// 400 / (0.2 * 1000) = 2 items; the cast truncates toward zero and MoveToCursor
				// wraps or clamps.
				MoveToCursor( m_iCursor + (int)( velocity_x / ( frictionPower * m_tTouchDeltaElapsed * m_fMoveUnit ) ) );
			}

			if( !bInertial )
			{
				CalculateCursorIndex();
				m_iNextCursor = GetNextCursorByRound();

				if( isSnapIndex ) ChangeObjState( (int)STATE.ST_AUTO_INDEX_MOVING );
				else
				{
					m_bIndexChange = true;
					ChangeObjState( (int)STATE.ST_LIVE );
				}
			}
		}
		else
		{
			// A fast release steps one item past the rounded index, but only if the drag has not
			// already crossed an item.
			if( !m_bChangeIndexWhileTouch )
			{
				if( slideVelocity * m_touchSense > 0.3f )
				{
					m_iNextCursor = GetNextCursorByRound() + 1;
					if( m_iNextCursor >= m_nItem )
					{
						if( isLoopList ) m_iNextCursor = 0;
						else m_iNextCursor = m_nItem - 1;
					}
				}
				else if( slideVelocity * m_touchSense < -0.3f )
				{
					m_iNextCursor = GetNextCursorByRound() - 1;
					if( m_iNextCursor < 0 )
					{
						if( isLoopList ) m_iNextCursor = m_nItem - 1;
						else m_iNextCursor = 0;
					}
				}
				else m_iNextCursor = GetNextCursorByRound();
			}
			else m_iNextCursor = GetNextCursorByRound();

			CalculateCursorIndex();

			if( isSnapIndex ) ChangeObjState( (int)STATE.ST_AUTO_INDEX_MOVING );
			else
			{
				m_bIndexChange = true;
				ChangeObjState( (int)STATE.ST_LIVE );
			}
		}
	}

	/// <summary>
	/// Wraps the cursor for a looping list (-0.5 to m_nItem - 0.5 when rounded, 0 to m_nItem
	/// otherwise) or clamps it for a fixed list, then derives m_iCursor.
	/// </summary>
	void CalculateCursorIndex()
	{
		int before = m_iCursor;

		if( m_bRoundedCursor )
		{
			if( isLoopList)
			{
				while( m_tCursor < -0.5f ) m_tCursor += m_nItem;
				while( m_tCursor > m_nItem - 0.5f ) m_tCursor -= m_nItem;
			}
			else
			{
				if( m_tCursor < -0f ) m_tCursor= -0f;
				if( m_tCursor > m_nItem - 1 + overMaxWhenNotLoop ) m_tCursor = m_nItem - 1 + overMaxWhenNotLoop;
			}

			if( m_tCursor >= 0 )
			{
				// Rounding reads only the tenths digit: 2.7 and 2.6 go to 3, while 2.55 and 2.5
				// stay at 2.
				int temp = (int)( m_tCursor * 10.0f ) % 10;
				
				if( temp > 5 ) m_iCursor = (int)( m_tCursor + 1.0f );
				else m_iCursor = (int)m_tCursor;

				if( m_iCursor > m_nItem - 1 ) m_iCursor = m_nItem - 1;
			}
			else if( m_tCursor > -0.5f )
			{
				m_iCursor = 0;
			}
			else
			{
				m_iCursor = m_nItem - 1;
			}
		}
		else
		{
			if( isLoopList )
			{
				while( m_tCursor < -0f ) m_tCursor += m_nItem;
				while( m_tCursor > m_nItem ) m_tCursor -= m_nItem;
			}
			else
			{
				if( m_tCursor < -0 ) m_tCursor = 0;
				if( m_tCursor > m_nItem - 1 + overMaxWhenNotLoop )  m_tCursor = m_nItem - 1 + overMaxWhenNotLoop;
			}

			if( m_tCursor >= 0 )
			{
				m_iCursor = (int)m_tCursor;
			}
			else
			{
				m_iCursor = m_nItem - 1;
			}
		}

		if( before != m_iCursor ) m_bChangeIndexWhileTouch = true;

		if( isLoopList )
		{
			if( m_iCursor < 0 ) m_iCursor += m_nItem;
			if( m_iCursor >= m_nItem ) m_iCursor -= m_nItem;
		}
		else
		{
			if( m_iCursor < 0 ) m_iCursor = 0;
			else if( m_iCursor >= m_nItem ) m_iCursor = m_nItem - 1;
		}

		if( before != m_iCursor ) m_bIndexChange = true;
	}
	/// <summary>
	/// Applies the same rounding to copies, so m_tCursor is left unchanged, but it still sets both
	/// change flags when the result differs from m_iCursor.
	/// </summary>
	int GetNextCursorByRound()
	{
		int temp_Cursor = m_iCursor;

		float temp_fCursor = m_tCursor;

		if( isLoopList )
		{
			while( temp_fCursor < -0.5f ) temp_fCursor += m_nItem;
			while( temp_fCursor > m_nItem - 0.5f ) temp_fCursor -= m_nItem;
		}
		else
		{
			if( temp_fCursor < -0f ) temp_fCursor = -0f;
			if( temp_fCursor > m_nItem - 1 + overMaxWhenNotLoop ) temp_fCursor = m_nItem - 1 + overMaxWhenNotLoop;
		}

		if( temp_fCursor >= 0 )
		{
			int temp = (int)( temp_fCursor * 10.0f ) % 10;
			
			if( temp > 5 ) temp_Cursor = (int)( temp_fCursor + 1.0f );
			else temp_Cursor = (int)temp_fCursor; 
		}
		else if( temp_fCursor > -0.5f ) temp_fCursor = 0;
		else temp_Cursor = m_nItem - 1;

		if( temp_Cursor != m_iCursor ) m_bChangeIndexWhileTouch = true;

		if( isLoopList )
		{
			if( temp_Cursor < 0 ) temp_Cursor += m_nItem;
			if( temp_Cursor >= m_nItem ) temp_Cursor -= m_nItem;
		}
		else
		{
			if( temp_Cursor < 0 ) temp_Cursor = 0;
			else if( temp_Cursor >= m_nItem ) temp_Cursor = m_nItem - 1;
		}

		if( temp_Cursor != m_iCursor ) m_bIndexChange = true;
		return temp_Cursor;
	}

	protected bool IsIndexChange(){ return m_bIndexChange; }
	protected void AdaptIndexChange(){ m_bIndexChange = false; }
	protected virtual void SetAdaptSlide()
	{
	}



	public void LockSlide( bool bForce )
	{
		// Without force, only ST_LIVE can be locked, so a drag or snap in progress is not cut off.
		if( GetObjState() == (int)STATE.ST_LIVE || bForce )
		{
			m_stateBeforeLock = GetObjState();
			ChangeObjState( (int)STATE.ST_LOCK );
		}
	}
	public void LockSlide()
	{
		LockSlide( false );
	}
	public void UnlockSlide()
	{
		if( GetObjState() == (int)STATE.ST_LOCK )
		{
			ChangeObjState( m_stateBeforeLock );
		}
	}

	public virtual void ReloadList()
	{
		// Initialize_Slide is not called again here; ST_LIVE_IN only keeps calling SetAdaptSlide.
		ChangeObjState( (int)STATE.ST_LIVE_IN );
	}

	public void ClearAndReadyList()
	{
		// With zero items and a do-nothing ST_READY handler, the list stays idle until something
		// changes its state.
		SetNumItems( 0 );
		ChangeObjState( (int)STATE.ST_READY );
	}
}
