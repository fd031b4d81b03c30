/*
 * Judges a flip note in two stages: a DOWN or PRESS on the note's square inside the timing window
 * starts the hit and records its offset, then a drag in the note's direction finishes it. CheckHit
 * reacts to touch input and st_hold reacts to elapsed time, and both advance the shared m_hitState
 * through HIT_START, HIT_COMPLETE_AND_WAIT and HIT_COMPLETE, or to HIT_FAIL. A flip finished
 * before arrival is scored at once, but its effect waits in HIT_COMPLETE_AND_WAIT until st_hold
 * reaches 0.1 seconds before arrival. SetRenderer reads the direction, so SetFlipData must run
 * before it.
 */
using UnityEngine;

public class rsqSquareNoteFlip : rsqSquareNotable 
{
	/// <summary>
	/// Public, so Unity can serialize these and they can be set in the Inspector;
	/// arrowAngleArriveStart defaults to 0.
	/// </summary>
	public float arrowAngleStart = -45f;
	public float arrowAngleArriveStart;
	public float arrowAngleArriveEnd = 5f;
	public float arrowAngleEnd = 15f;
	
	public float arrowScaleStart = 1.6f;
	public float arrowScaleArriveStart = 1.3f;
	public float arrowScaleArriveEnd = 1f;
	public float arrowScaleEnd = 1f;
	
	/// <summary>
	/// Direction code stored by SetFlipData, 0 until then. It is passed to the renderer, input and
	/// effect calls so they all match the flip direction.
	/// </summary>
	private int m_flipDirection = 0;
	
	/// <summary>
	/// Unit axis chosen from m_flipDirection by SetFlipData.
	/// </summary>
	private Vector3 m_flipAxis;
	
	private float m_flipRotate;
	
	/// <summary>
	/// Offset m_tArriveStart - m_tPlay at the moment the hit started: positive if early, negative
	/// if late. CalculateHitResult_Flip compares its sign with the flip's offset.
	/// </summary>
	private float m_tTouchDown;
	protected override void SetRenderer()
	{
		// If SetFlipData has not run yet, this fetches the renderer for direction 0.
		m_pSquareRender = gameBase.SYS_INPUT.GetSquareRenderer(m_key, NOTE_TYPE.FLIP_NOTE, 0, m_flipDirection);
	}
	
	/// <summary>
	/// Stores the direction and picks its axis: 1 gives +X, 2 gives -Y, 3 gives -X, 4 gives +Y, and
	/// any other value gives +Z.
	/// </summary>
	public void SetFlipData( int flipDirection )
	{
		m_flipDirection = flipDirection;
		
		switch( m_flipDirection )
		{
			case 1: m_flipAxis = new Vector3(1f,0f,0f); break;
			case 2: m_flipAxis = new Vector3(0f,-1f,0f); break;
			case 3: m_flipAxis = new Vector3(-1f,0f,0f); break;
			case 4: m_flipAxis = new Vector3(0f,1f,0f); break;
			default: m_flipAxis = new Vector3(0f,0f,1f); break;
		}
		
	}
	
	protected override void FlipAnimation()
	{
	}
	
	public override void CheckHit()
	{
		if( m_hitState == NOTE_HIT_STATE.HIT_NONE )
		{
			// PRESS counts as well as DOWN, so a finger already resting on the square when the
			// window opens still starts the hit.
			if( gameBase.SYS_INPUT.GetSquareTouchState(m_key) == SQUARE_TOUCH_STATE.DOWN ||
			   gameBase.SYS_INPUT.GetSquareTouchState(m_key) == SQUARE_TOUCH_STATE.PRESS )
			{
				// Positive when the touch comes before arrival, negative after it.
				float tDead = m_tArriveStart - m_tPlay;
				
				// The hit may start anywhere between m_tStart and m_tEnd, or wherever
				// IsValidToCheckHit allows this offset.
				if( m_tPlay > m_tStart && m_tPlay < m_tEnd ||
				   gameBase.SYS_GAME.IsValidToCheckHit(tDead, NOTE_TYPE.FLIP_NOTE, m_tLiveOut) )
				{
					HIT_RESULT res = gameBase.SYS_GAME.CalculateHitResult( tDead, NOTE_TYPE.FLIP_NOTE, m_tLiveIn, m_tLiveOut );
					if( res != HIT_RESULT.NONE )
					{
						// Only the start is recorded here; nothing is scored until the flip is
						// judged.
						m_tTouchDown = tDead;
						
						m_hitResult = res;
						m_hitState = NOTE_HIT_STATE.HIT_START;
						gameBase.SYS_INPUT.SetFlipFeedBack_Hold( m_key, m_flipDirection );
						
						ChangeObjState(2);
					}
				}
				
			}
		}
		else if( m_hitState == NOTE_HIT_STATE.HIT_START )
		{
			bool bAlreadyHitComplete = false;
			
			// A correct-direction drag from 0.05 seconds before arrival onward completes at once
			// with EXCELLENT, whatever its length. Example: with arrival at 10.00, a flip at 9.96
			// qualifies.
			if( gameBase.SYS_INPUT.IsDragDirectionCorrect(m_key, m_flipDirection )
			   && m_tPlay > (m_tArriveStart-0.05f))
			{
				bAlreadyHitComplete = true;
				m_hitResult = HIT_RESULT.EXCELLENT;

				gameBase.SYS_GAME.CreateHitEffect_Normal( m_hitResult, m_key, NOTE_TYPE.FLIP_NOTE, HIT_EFFECT_TYPE.EXCELLENT_FLIP, HIT_SOUND_TYPE.FLIP_EXCELLENT, m_flipDirection, m_bPredictPlaySound );
				gameBase.SYS_INPUT.SetFlipFeedBack_Rotate( m_key, m_flipDirection );
				
				gameBase.SYS_INPUT.ClearTouchState( m_key );
				
				gameBase.SYS_GAME.CalculateScore( m_hitResult );
				
				m_pSquareRender.SetNotRenderCancel();
				m_hitState = NOTE_HIT_STATE.HIT_COMPLETE;
				
				m_hitResult = HIT_RESULT.EXCELLENT;
				
				ChangeObjState(3);
				
			}
			
			// Otherwise the drag must be longer than 2 in the right direction. The released (NONE
			// or LOCK) case and the still-held case run the same check.
			if( !bAlreadyHitComplete )
			{
				if( gameBase.SYS_INPUT.GetSquareTouchState(m_key) == SQUARE_TOUCH_STATE.NONE ||
				    gameBase.SYS_INPUT.GetSquareTouchState(m_key) == SQUARE_TOUCH_STATE.LOCK )
				{
					if( gameBase.SYS_INPUT.IsDragDirectionCorrect(m_key, m_flipDirection)
					   && gameBase.SYS_INPUT.GetDragLength_WithAcc( m_key, m_flipDirection ) > 2f )
					{
						// Flipped before arrival: EXCELLENT is scored and the touch is cleared
						// now, but the effect and feedback wait in HIT_COMPLETE_AND_WAIT for
						// st_hold.
						if( m_tPlay < m_tArriveStart )
						{
							m_hitState = NOTE_HIT_STATE.HIT_COMPLETE_AND_WAIT;
							m_hitResult = HIT_RESULT.EXCELLENT;
						
							gameBase.SYS_GAME.CalculateScore( m_hitResult );
							
							gameBase.SYS_INPUT.ClearTouchState( m_key );
						
							m_hitState = NOTE_HIT_STATE.HIT_COMPLETE_AND_WAIT;
							
							ChangeObjState(2);
						}
						else if( CalculateHitResult_Flip( m_tArriveStart - m_tPlay ) )
						{
							m_hitState = NOTE_HIT_STATE.HIT_COMPLETE;
							ChangeObjState(3);
							bAlreadyHitComplete = true;
						}
					}
				}
				else
				{
					if( gameBase.SYS_INPUT.IsDragDirectionCorrect(m_key, m_flipDirection) &&
					   gameBase.SYS_INPUT.GetDragLength_WithAcc( m_key, m_flipDirection ) > 2f )
					{
						if( m_tPlay < m_tArriveStart )
						{
							m_hitState = NOTE_HIT_STATE.HIT_COMPLETE_AND_WAIT;
							m_hitResult = HIT_RESULT.EXCELLENT;
						
							gameBase.SYS_GAME.CalculateScore( m_hitResult );
							
							gameBase.SYS_INPUT.ClearTouchState( m_key );
						
							m_hitState = NOTE_HIT_STATE.HIT_COMPLETE_AND_WAIT;
							
							ChangeObjState(2);
						}
						else if( CalculateHitResult_Flip( m_tArriveStart - m_tPlay ) )
						{
							m_hitState = NOTE_HIT_STATE.HIT_COMPLETE;
							ChangeObjState(3);
							bAlreadyHitComplete = true;
						}
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Refreshes m_tPlay and settles outcomes that depend on time, then redraws on every call.
	/// </summary>
	protected override void st_hold()
	{
		m_tPlay = gameBase.SYS_GAME.GetCurrentTime();
		
		// From 0.1 seconds before arrival, a waiting completion plays its effect, and a
		// correct-direction drag on a started note counts with no length threshold. Example:
		// arrival 10.0 and play 9.95.
		if( m_tPlay > (m_tArriveStart-0.1f) )
		{
			// Plays the effect that CheckHit deferred; the effect type follows the stored result.
			if( m_hitState == NOTE_HIT_STATE.HIT_COMPLETE_AND_WAIT )
			{
				m_hitState = NOTE_HIT_STATE.HIT_COMPLETE;
				if( m_hitResult == HIT_RESULT.EXCELLENT )
				{
					gameBase.SYS_GAME.CreateHitEffect_Normal( m_hitResult, m_key, m_type, HIT_EFFECT_TYPE.EXCELLENT_FLIP, HIT_SOUND_TYPE.FLIP_EXCELLENT, m_flipDirection, m_bPredictPlaySound );
				}
				else if( m_hitResult == HIT_RESULT.MISS )
				{
					gameBase.SYS_GAME.CreateHitEffect_Normal( m_hitResult, m_key, m_type, HIT_EFFECT_TYPE.MISS, HIT_SOUND_TYPE.NONE, m_flipDirection, m_bPredictPlaySound );
				}
				else
				{
					gameBase.SYS_GAME.CreateHitEffect_Normal( m_hitResult, m_key, m_type, HIT_EFFECT_TYPE.NORMAL_FLIP, HIT_SOUND_TYPE.FLIP_NORMAL, m_flipDirection, m_bPredictPlaySound );
				}
				
				gameBase.SYS_INPUT.SetFlipFeedBack_Rotate( m_key, m_flipDirection );
				
				m_pSquareRender.SetNotRenderCancel();
				
				ChangeObjState(3);
			}
			else if( m_hitState == NOTE_HIT_STATE.HIT_START &&
					gameBase.SYS_INPUT.IsDragDirectionCorrect(m_key, m_flipDirection) )
			{
				
				// Scored now; the effect plays on a later call through the HIT_COMPLETE_AND_WAIT
				// branch above.
				m_hitState = NOTE_HIT_STATE.HIT_COMPLETE_AND_WAIT;
				m_hitResult = HIT_RESULT.EXCELLENT;
				
				gameBase.SYS_GAME.CalculateScore( m_hitResult );
				
				gameBase.SYS_INPUT.ClearTouchState( m_key );
				
				m_hitState = NOTE_HIT_STATE.HIT_COMPLETE_AND_WAIT;
				
			}
		}
		else if( m_tPlay < (m_tArriveStart-0.1f) )
		{
			// Earlier than that, a started note needs a correct-direction drag longer than 1. At
			// exactly m_tArriveStart - 0.1, neither branch runs.
			if( m_hitState == NOTE_HIT_STATE.HIT_START &&
					gameBase.SYS_INPUT.IsDragDirectionCorrect(m_key, m_flipDirection) &&
					gameBase.SYS_INPUT.GetDragLength_WithAcc( m_key, m_flipDirection ) > 1f )
			{
				m_hitState = NOTE_HIT_STATE.HIT_COMPLETE_AND_WAIT;
				m_hitResult = HIT_RESULT.EXCELLENT;
				
				gameBase.SYS_GAME.CalculateScore( m_hitResult );
				
				gameBase.SYS_INPUT.ClearTouchState( m_key );
				
				m_hitState = NOTE_HIT_STATE.HIT_COMPLETE_AND_WAIT;
				
			}
		}
		
		if( m_tPlay > m_tArriveEnd )
		{
			// Past arrival end, a note that was never touched becomes a MISS, and its effect gets
			// direction 0.
			if( m_hitState == NOTE_HIT_STATE.HIT_NONE )
			{
				m_hitState = NOTE_HIT_STATE.HIT_FAIL;
				m_hitResult = HIT_RESULT.MISS;
			
				gameBase.SYS_GAME.CalculateScore( HIT_RESULT.MISS );
				gameBase.SYS_GAME.CreateHitEffect_Normal( HIT_RESULT.MISS, m_key, NOTE_TYPE.FLIP_NOTE, HIT_EFFECT_TYPE.MISS, HIT_SOUND_TYPE.NONE, 0, m_bPredictPlaySound );
				
				m_pSquareRender.SetNotRenderCancel();
				
				ChangeObjState(3);
			}
			else if( m_hitState == NOTE_HIT_STATE.HIT_START &&
					m_tPlay > (m_tArriveEnd + 0.2f) )
			{
				// A note touched but not flipped by 0.2 seconds after arrival end is closed as
				// SLOW.
				m_hitState = NOTE_HIT_STATE.HIT_COMPLETE;
				m_hitResult = HIT_RESULT.SLOW;
				
				gameBase.SYS_GAME.CalculateScore( HIT_RESULT.SLOW );
				gameBase.SYS_GAME.CreateHitEffect_Normal( HIT_RESULT.SLOW, m_key, NOTE_TYPE.FLIP_NOTE, HIT_EFFECT_TYPE.NORMAL_FLIP, HIT_SOUND_TYPE.FLIP_NORMAL, m_flipDirection, m_bPredictPlaySound );
				
				gameBase.SYS_INPUT.SetFlipFeedBack_Rotate( m_key, m_flipDirection );
				
				m_pSquareRender.SetNotRenderCancel();
				
				ChangeObjState(3);
			}
		}
		
		RendererAnimation();
	}
	
	/// <summary>
	/// Judges the flip offset tTouch, which is m_tArriveStart - m_tPlay. It returns false with no
	/// side effects if the flip is more than 0.03 seconds early. Otherwise it plays the effect and
	/// feedback, stops rendering, clears the touch, scores and returns true.
	/// </summary>
	bool CalculateHitResult_Flip( float tTouch )
	{
		HIT_RESULT res = gameBase.SYS_GAME.CalculateHitResult( tTouch, NOTE_TYPE.FLIP_NOTE, m_tLiveIn, m_tLiveOut );
		
		if( tTouch > 0.03f )
		{
			return false;
		}
		
		// m_hitResult still holds the touch-down result. Only a valid result with a lower enum
		// value replaces it.
		if( res != HIT_RESULT.NONE && res < m_hitResult )
		{
			m_hitResult = res;
		}

		// If the touch-down and the flip fall on opposite sides of arrival, or either lands
		// exactly on it, the product is not positive and the result becomes EXCELLENT. Example:
		// touch 0.02 early and flip 0.01 late give 0.02 * -0.01 < 0.
		if( m_tTouchDown * tTouch <= 0f )
		{
			m_hitResult = HIT_RESULT.EXCELLENT;
		}
		
		if( m_hitResult == HIT_RESULT.EXCELLENT )
		{
			gameBase.SYS_GAME.CreateHitEffect_Normal( m_hitResult, m_key, NOTE_TYPE.FLIP_NOTE, HIT_EFFECT_TYPE.EXCELLENT_FLIP, HIT_SOUND_TYPE.FLIP_EXCELLENT, m_flipDirection, m_bPredictPlaySound );
		}
		else if( m_hitResult == HIT_RESULT.MISS )
		{
			gameBase.SYS_GAME.CreateHitEffect_Normal( m_hitResult, m_key, NOTE_TYPE.FLIP_NOTE, HIT_EFFECT_TYPE.MISS, HIT_SOUND_TYPE.NONE, m_flipDirection, m_bPredictPlaySound );
		}
		else
		{
			gameBase.SYS_GAME.CreateHitEffect_Normal( m_hitResult, m_key, NOTE_TYPE.FLIP_NOTE, HIT_EFFECT_TYPE.NORMAL_FLIP, HIT_SOUND_TYPE.FLIP_NORMAL, m_flipDirection, m_bPredictPlaySound );
		}

		gameBase.SYS_INPUT.SetFlipFeedBack_Rotate( m_key, m_flipDirection );
		
		m_pSquareRender.SetNotRenderCancel();
		
		gameBase.SYS_INPUT.ClearTouchState( m_key );
		
		gameBase.SYS_GAME.CalculateScore( m_hitResult );
		
		return true;
	}
	
	/// <summary>
	/// Same judging as the one-argument version, but the result is then raised so that its enum
	/// value is at least maxResult.
	/// </summary>
	bool CalculateHitResult_Flip( float tTouch, HIT_RESULT maxResult )
	{
		HIT_RESULT res = gameBase.SYS_GAME.CalculateHitResult( tTouch, NOTE_TYPE.FLIP_NOTE, m_tLiveIn, m_tLiveOut );
		
		if( tTouch > 0.03f )
		{
			return false;
		}
		
		if( res != HIT_RESULT.NONE && res < m_hitResult )
		{
			m_hitResult = res;
		}
	
		if( m_tTouchDown * tTouch <= 0f )
		{
			m_hitResult = HIT_RESULT.EXCELLENT;
		}
	
		if( m_hitResult < maxResult )
		{
			m_hitResult = maxResult;
		}
	
		if( m_hitResult == HIT_RESULT.EXCELLENT )
		{
			gameBase.SYS_GAME.CreateHitEffect_Normal( m_hitResult, m_key, NOTE_TYPE.FLIP_NOTE, HIT_EFFECT_TYPE.EXCELLENT_FLIP, HIT_SOUND_TYPE.FLIP_EXCELLENT, m_flipDirection, m_bPredictPlaySound );
		}
		else if( m_hitResult == HIT_RESULT.MISS )
		{
			gameBase.SYS_GAME.CreateHitEffect_Normal( m_hitResult, m_key, NOTE_TYPE.FLIP_NOTE, HIT_EFFECT_TYPE.MISS, HIT_SOUND_TYPE.NONE, m_flipDirection, m_bPredictPlaySound );
		}
		else
		{
			gameBase.SYS_GAME.CreateHitEffect_Normal( m_hitResult, m_key, NOTE_TYPE.FLIP_NOTE, HIT_EFFECT_TYPE.NORMAL_FLIP, HIT_SOUND_TYPE.FLIP_NORMAL, m_flipDirection, m_bPredictPlaySound );
		}

		gameBase.SYS_INPUT.SetFlipFeedBack_Rotate( m_key, m_flipDirection );
		
		m_pSquareRender.SetNotRenderCancel();
		
		gameBase.SYS_INPUT.ClearTouchState( m_key );
		
		gameBase.SYS_GAME.CalculateScore( m_hitResult );
		
		return true;
	}

}
