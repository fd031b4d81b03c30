/*
 * Keeps eight game squares and serves as the one entry point for input queries, hit feedback, note
 * rendering and hit effects on them. Most methods forward to gameSquare[key], and the renderer
 * setters loop over every square. Per square, it also keeps the time, type and flip direction of
 * the last hit note. SetRecordHitData writes that record; the ST_LIVE state function st_live arms
 * it once play time passes the note time and clears it after a quarter bar; IsNearContinuedInput
 * reads the armed records of neighbouring squares. rsqGameInputEvent holds one touch's key, touch
 * state and flip state for later evaluation.
 */
using UnityEngine;

/// <summary>
/// input 값에 대한 기본 처리 및 스퀘어에 대한 조작 지시
/// </summary>
public class rsqGameInputManager : rsqUnity
{
	/// <summary>
	/// Member and Public Variables
	/// </summary>
	public rsqGameTotalSystem gameBase;

	enum STATE
	{
		ST_LIVE,
		ST_LIVE_OUT,
	}


	private float m_tPlay;

	/// <summary>
	/// Length in seconds that an armed hit record stays valid, set once in Initialize to a quarter
	/// of the bar length.
	/// </summary>
	private float m_tRecordHitValidLength;

	/// <summary>
	/// Indexed by key; no method here checks the key, so callers must pass an index within this
	/// array.
	/// </summary>
	public rsqGameSquare[] gameSquare = new rsqGameSquare[8];
	/// <summary>
	/// These four parallel arrays form one hit record per square: note time, note type, flip
	/// direction (0 for none) and whether the record is armed. They are sized 8 whatever
	/// gameSquare's length is.
	/// </summary>
	private float[] m_tLastNote = new float[8];
	private NOTE_TYPE[] m_lastNoteType = new NOTE_TYPE[8];
	private int[] m_lastFlipDirection = new int[8];
	private bool[] m_bRecordedLastNote = new bool[8];

	/// <summary>
	/// Member Functions
	/// </summary>


	protected override void Initialize ()
	{
		for( int iSquare=0; iSquare<8; iSquare++ )
		{
			m_tLastNote[iSquare] = 0f;
			m_lastNoteType[iSquare] = NOTE_TYPE.NONE;
			m_lastFlipDirection[iSquare] = 0;
			m_bRecordedLastNote[iSquare] = false;
		}

		// Example: at 2 seconds per bar the window is 0.5 s. It is computed only here, so it uses
		// the bar length current at initialization.
		m_tRecordHitValidLength = (float)rsqTimeMgr.I.GetCurrentSecPerBar()/4f;

		// Only ST_LIVE is registered here, so st_live is the only state function this object has.
		AddState( (int)STATE.ST_LIVE,				new STATE_FUNC(st_live)				);

		SetStartState( (int)STATE.ST_LIVE );
	}

	void st_live()
	{
		m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

		// Records are left untouched until play time is positive.
		if( m_tPlay > 0f )
		{
			for( int iSquare=0; iSquare<8; iSquare++ )
			{
				if( m_bRecordedLastNote[iSquare] )
				{
					// An armed record expires once more than the window has passed since its note
					// time. For example, a note at 10.0 s with a 0.5 s window is cleared at the
					// first update after 10.5 s.
					if( (m_tPlay - m_tLastNote[iSquare]) > m_tRecordHitValidLength )
					{
						m_tLastNote[iSquare] = 0f;
						m_lastNoteType[iSquare] = NOTE_TYPE.NONE;
						m_lastFlipDirection[iSquare] = 0;
						m_bRecordedLastNote[iSquare] = false;
					}
				}
				else
				{
					// An unarmed record is armed once play time has passed its note time. Note
					// times of 0.5 s or less are never armed, which also keeps a reset record
					// (time 0) from arming.
					if( m_tLastNote[iSquare] > 0.5f && (m_tPlay - m_tLastNote[iSquare]) > 0 )
					{
						m_bRecordedLastNote[iSquare] = true;
					}
				}
			}
		}
	}


	public rsqGameSquare GetSquare( int key )
	{
		return gameSquare[key];
	}

	//
	// Controlling States
	//

	public SQUARE_TOUCH_STATE GetSquareTouchState( int key )
	{
		return gameSquare[key].GetSquareTouchState();
	}

	public void ClearTouchState( int key )
	{
		gameSquare[key].ClearTouchState();
	}

	public float GetDragLength( int key, int flipDirection )
	{
		return gameSquare[key].GetDragLength( flipDirection );
	}

	public float GetDragLength_WithAcc( int key, int flipDirection )
	{
		return gameSquare[key].GetDragLength_WithAcc( flipDirection );
	}

	public bool IsDragDirectionCorrect( int key, int flipDirection )
	{
		return gameSquare[key].IsDragDirectionCorrect( flipDirection );
	}


	//
	// FEED BACK
	//

	public float GetTouchDownTime( int key )
	{
		return gameSquare[key].GetTouchDownTime();
	}

	public void SetHitBackFeedBack_Hit( int key )
	{
		gameSquare[key].SetHitBackFeedBack_Hit();
	}

	public void SetHitBackFeedBack_Hit_WithFlip( int key )
	{
		gameSquare[key].SetHitBackFeedBack_Hit_WithFlip();
	}

	public void SetFlipFeedBack_Hold( int key, int flipDirection )
	{
		gameSquare[key].SetFlipFeedBack_Hold( flipDirection );
	}

	public void SetFlipFeedBack_Rotate( int key, int flipDirection )
	{
		gameSquare[key].SetFlipFeedBack_Rotate( flipDirection );
	}

	public void SetLongFeedBack_Rotate( int key )
	{
		gameSquare[key].SetLongFeedBack();
	}

	/// <summary>
	/// If the square already holds an armed record and the new note lies more than one window after
	/// it, the armed flag is dropped, so st_live must arm the new note again. Otherwise an armed
	/// flag carries over to the new data at once.
	/// </summary>
	public void SetRecordHitData( int key, NOTE_TYPE noteType, float noteTime, int flipDirection )
	{
		if( m_bRecordedLastNote[key] && (m_tLastNote[key] + m_tRecordHitValidLength) < noteTime )
		{
			m_bRecordedLastNote[key] = false;
		}

		m_tLastNote[key] = noteTime;
		m_lastFlipDirection[key] = flipDirection;
		m_lastNoteType[key] = noteType;
	}

	/// <summary>
	/// Tells whether a neighbouring square holds an armed record whose flip points toward key,
	/// using the direction codes of SetRenderer_Flip (1 up, 2 right, 3 down, 4 left). The checks
	/// read the keys as two rows, 0–3 above 4–7; for key 1, square 0 flipped right, square 2
	/// flipped left or square 5 flipped up each count. &amp;&amp; binds tighter than ||, so each
	/// square/direction pair is tested as a unit, and keys outside 0–7 return false.
	/// </summary>
	public bool IsNearContinuedInput( int key )
	{
		switch(key)
		{
		case 0:
			if( m_bRecordedLastNote[1] == true && m_lastFlipDirection[1] == 4 || m_bRecordedLastNote[4] == true && m_lastFlipDirection[4] == 1 )
				return true;

			break;

		case 1:
			if( m_bRecordedLastNote[0] == true && m_lastFlipDirection[0] == 2 || m_bRecordedLastNote[2] == true && m_lastFlipDirection[2] == 4 || m_bRecordedLastNote[5] == true && m_lastFlipDirection[5] == 1 )
				return true;

			break;

		case 2:
			if( m_bRecordedLastNote[1] == true && m_lastFlipDirection[1] == 2 || m_bRecordedLastNote[3] == true && m_lastFlipDirection[3] == 4 || m_bRecordedLastNote[6] == true && m_lastFlipDirection[6] == 1 )
				return true;

			break;

		case 3:
			if( m_bRecordedLastNote[2] == true && m_lastFlipDirection[2] == 2 || m_bRecordedLastNote[7] == true && m_lastFlipDirection[7] == 1 )
				return true;

			break;

		case 4:
			if( m_bRecordedLastNote[5] == true && m_lastFlipDirection[5] == 4 || m_bRecordedLastNote[0] == true && m_lastFlipDirection[0] == 3 )
				return true;

			break;

		case 5:
			if( m_bRecordedLastNote[4] == true && m_lastFlipDirection[4] == 2 || m_bRecordedLastNote[6] == true && m_lastFlipDirection[6] == 4 || m_bRecordedLastNote[1] == true && m_lastFlipDirection[1] == 3 )
				return true;

			break;

		case 6:
			if( m_bRecordedLastNote[5] == true && m_lastFlipDirection[5] == 2 || m_bRecordedLastNote[7] == true && m_lastFlipDirection[7] == 4 || m_bRecordedLastNote[2] == true && m_lastFlipDirection[2] == 3 )
				return true;

			break;

		case 7:
			if( m_bRecordedLastNote[6] == true && m_lastFlipDirection[6] == 2 || m_bRecordedLastNote[3] == true && m_lastFlipDirection[3] == 3 )
				return true;

			break;

		}

		return false;
	}
		







	//
	// MAIN SQUARE RENDERER DELEGATE
	//

	public void SetBaseColorParam( float timeLineParam )
	{
		for( int iSqaure=0; iSqaure<gameSquare.Length; iSqaure++ )
		{
			// The Color is multiplied by the scalar on all four channels, alpha included:
			// (1,1,1,0.1) × 0.5 gives (0.5,0.5,0.5,0.05).
			gameSquare[iSqaure].SetBaseColor( gameBase.SYS_MAP.squareColor_TimeLine * timeLineParam );
		}
	}

	public void SetBeatScaleParam( float beatParam )
	{
		for( int iSqaure=0; iSqaure<gameSquare.Length; iSqaure++ )
		{
			gameSquare[iSqaure].SetBeatScale( beatParam );
		}
	}

	public void SetGIColor( Color color )
	{
		for( int i=0; i<gameSquare.Length; i++ )
		{
			gameSquare[i].SetGIColor( color );
		}
	}

	public void SetGIRimPower( float rimPower )
	{
		for( int i=0; i<gameSquare.Length; i++ )
		{
			gameSquare[i].SetGIRimPower( rimPower );
		}
	}


	public void SetTintColor( int key, float tintRatio, int iColorGroup )
	{
		gameSquare[key].SetTintColor( tintRatio, iColorGroup );

	}

	public void SetRotatedCubeMapVelocity( Vector3 vel )
	{
		for( int i=0; i<gameSquare.Length; i++ )
		{
			gameSquare[i].SetRotatedCubeMapVelocity( vel );
		}
	}

	public void SetRenderer_Normal( int key, rsqSquareRenderNormal rendererNormal, int iColor )
	{
		gameSquare[key].SetRenderer_Normal( rendererNormal, iColor );
	}

	public void SetRenderer_Flip( int key, rsqSquareRenderNormal rendererFlip, int iColor, int flipDirection )
	{
		// Directions other than 1–4, such as 0, set no renderer.
		switch( flipDirection )
		{
		case 1:
			gameSquare[key].SetRenderer_FlipUP( rendererFlip, iColor );
			break;

		case 3:
			gameSquare[key].SetRenderer_FlipDOWN( rendererFlip, iColor );
			break;

		case 4:
			gameSquare[key].SetRenderer_FlipLEFT( rendererFlip, iColor );
			break;

		case 2:
			gameSquare[key].SetRenderer_FlipRIGHT( rendererFlip, iColor );
			break;
		}
	}

	public void SetRenderer_Long( int key, rsqSquareRenderLong_Renew rendererLong, int iLongType )
	{
		gameSquare[key].SetRenderer_Long( rendererLong, iLongType );
	}

	/// <summary>
	/// Returns null for note types other than these three, and for flip notes whose direction is
	/// not 1–4.
	/// </summary>
	public rsqSquareRenderable GetSquareRenderer( int key, NOTE_TYPE noteType, int iColor, int flipDirection )
	{
		switch( noteType )
		{
		case NOTE_TYPE.NORMAL_NOTE:
			return gameSquare[key].GetRenderer_Normal( iColor );

		case NOTE_TYPE.FLIP_NOTE:
			switch( flipDirection )
			{
			case 1:
				return gameSquare[key].GetRenderer_FlipUP( iColor );

			case 3:
				return gameSquare[key].GetRenderer_FlipDOWN( iColor );

			case 4:
				return gameSquare[key].GetRenderer_FlipLEFT( iColor );

			case 2:
				return gameSquare[key].GetRenderer_FlipRIGHT( iColor );
			}
			break;

		case NOTE_TYPE.LONG_NOTE:
			return gameSquare[key].GetRenderer_Long( iColor );
		}

		return null;
	}

	public void InitNoteRender()
	{
		for( int i=0; i<gameSquare.Length; i++ )
		{
			gameSquare[i].InitNoteRender();
		}
	}

	public void CompleteNoteRender()
	{
		for( int i=0; i<gameSquare.Length; i++ )
		{
			gameSquare[i].CompleteNoteRender();
		}
	}



	//
	// EFFECTOR
	//

	public void SetEffector( int key, rsqSquareEffect pSquareEffect )
	{
		gameSquare[key].SetHitEffector( pSquareEffect );
	}

	public void StartHitEffect( int key, HIT_EFFECT_TYPE hitEffectType, int flipDirection )
	{
		gameSquare[key].StartHitEffect( hitEffectType, flipDirection );
	}
}


/// <summary>
/// input 핸들링 이벤트를 만들어 평가가 끝난 이벤트에 대해 인풋 메니져에게 상태 변화를 지시
/// </summary>

public class rsqGameInputEvent : rsqEvent
{
	/// <summary>
	/// Member Variables
	/// </summary>

	private int m_key;

	private TOUCH_STATE m_touchState;

	/// <summary>
	/// Flip direction of this touch, with 0 after ClearState, matching the manager's use of 0 for
	/// no flip.
	/// </summary>
	private int m_flipState;



	/// <summary>
	/// Member Functions
	/// </summary>

	public rsqGameInputEvent( float tCurrent, int key, TOUCH_STATE touchState, int flipState )
	{
		// m_tCreate comes from rsqEvent and receives the time at which this input was created.
		m_tCreate = tCurrent;

		m_key = key;

		m_touchState = touchState;

		m_flipState = flipState;
	}

	public void SetTouchState( TOUCH_STATE touchState )
	{
		m_touchState = touchState;
	}

	public void SetFlipState( int flipState )
	{
		m_flipState = flipState;
	}

	public	void ClearState() 
	{
		// These serve as the cleared values; the key is kept, since only the constructor sets it.
		m_touchState = TOUCH_STATE.NUM__ACTIVED_STATE;
		m_flipState = 0;
	}


	/// <summary>
	/// Properties
	/// </summary>

	public int KEY 
	{ 
		get 
		{ 
			return m_key; 
		} 
	}

	public TOUCH_STATE GetTouchState() 
	{
		return m_touchState;
	}

	public int GetFlipState()
	{
		return m_flipState;
	}





}
