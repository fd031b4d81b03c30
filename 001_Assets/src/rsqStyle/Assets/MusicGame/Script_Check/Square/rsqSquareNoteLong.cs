/*
 * Judges a long note. A fresh DOWN inside the window at arrival start scores the head, holding
 * scores the body in ticks of a sixteenth of a bar, and reaching the end or releasing inside the
 * window at arrival end completes the note. CheckHit reads touch input, and st_hold handles
 * predicted sound, misses and the move to state 3. RendererAnimation draws through one of three
 * renderers chosen by m_hitState. m_tPlay and m_hitState are shared by all of them, and m_bHoldOn
 * marks an active hold so that a release is judged once.
 */
using UnityEngine;

public class rsqSquareNoteLong : rsqSquareNotable 
{
	/// <summary>
	/// Drawn instead of m_pSquareRender once the note has been hit or has failed.
	/// </summary>
	private rsqSquareRenderable m_pSquareRender_Hit;
	private rsqSquareRenderable m_pSquareRender_Fail;

	#region long playing

	/// <summary>
	/// Elapsed fraction of the hold, set by HoldAnimation.
	/// </summary>
	float m_tHoldRate = 0F;
	/// <summary>
	/// True while the note is held. It is cleared on release so the release branch runs once.
	/// </summary>
	bool m_bHoldOn = false;

	public float timeAfterHit = 0.3f;
	/// <summary>
	/// m_tPlay at the head hit; the hold fraction is measured from here.
	/// </summary>
	float m_tHitStart = 0F;
	/// <summary>
	/// Time up to which body ticks have already been scored.
	/// </summary>
	float m_tHit_PrevUpdate = 0F;
	/// <summary>
	/// Ticks since the last body effect; an effect plays once this passes 4.
	/// </summary>
	int m_nHit_Prev = 0;
	/// <summary>
	/// Ticks per bar, so one tick lasts a sixteenth of a bar.
	/// </summary>
	float m_nHitPerBar = 16f;

	float m_tAfterHit = 0F;

	public override void SetNoteData(float tStart, float tArriveStart, float tArriveEnd, float tEnd, int key, int keyTone, NOTE_EVENT_TYPE eventType, int iColorGroup, float tHitLiveIn, float tHitLiveInToOut, rsqGameTotalSystem _gameBase )
	{
		base.SetNoteData( tStart, tArriveStart, tArriveEnd, tEnd, key, keyTone, eventType, iColorGroup, tHitLiveIn, tHitLiveInToOut, _gameBase );

		// Note length in bars, using the current seconds per bar.
		float t = (float)( (m_tArriveEnd - m_tArriveStart) / rsqTimeMgr.I.GetCurrentSecPerBar() );
		// Gives 100 - 50 * bars, floored at 0: 0.5 bar gives 75, 1 bar gives 50, and 2 bars or
		// more give 0.
		m_longLengthParam = t*-50f;
		if( m_longLengthParam < -100f )
		{
			m_longLengthParam = -100f;
		}
		m_longLengthParam += 100f;
	}

	#endregion

	float m_longLengthParam = 0F;

	protected override void SetRenderer()
	{
		m_iColorGroup = 0; // reset

		// Index 0 is drawn before a hit, index 1 after a hit and index 2 after a fail.
		m_pSquareRender = gameBase.SYS_INPUT.GetSquareRenderer( m_key, NOTE_TYPE.LONG_NOTE, 0, 0 );
		m_pSquareRender_Hit = gameBase.SYS_INPUT.GetSquareRenderer( m_key, NOTE_TYPE.LONG_NOTE, 1, 0 );
		m_pSquareRender_Fail = gameBase.SYS_INPUT.GetSquareRenderer( m_key, NOTE_TYPE.LONG_NOTE, 2, 0 );

	}

	public override void CheckHit()
	{
		if( m_hitState == NOTE_HIT_STATE.HIT_NONE )
		{
			float tDead = m_tArriveStart - m_tPlay;
			
			// Uses normal-note timing. Whenever IsValidToCheckHit rejects the offset, the note
			// fails at once with a MISS, touched or not.
			if( gameBase.SYS_GAME.IsValidToCheckHit(tDead, NOTE_TYPE.NORMAL_NOTE, m_tLiveOut) )
			{
				// Only a fresh DOWN starts the hold; a finger that is already pressing does not.
				if( gameBase.SYS_INPUT.GetSquareTouchState(m_key) == SQUARE_TOUCH_STATE.DOWN )
				{
					HIT_RESULT res = gameBase.SYS_GAME.CalculateHitResult( tDead, NOTE_TYPE.NORMAL_NOTE, m_tLiveIn, m_tLiveOut );

					// A MISS is refused here as well, so the note stays HIT_NONE.
					if( res != HIT_RESULT.NONE && res != HIT_RESULT.MISS )
					{
						m_hitResult = res;
						m_hitState = NOTE_HIT_STATE.HIT_START;
						m_bHoldOn = true;
						// Body ticks are counted from this moment.
						m_tHitStart = m_tPlay;
						m_tHit_PrevUpdate = m_tHitStart;
						m_nHit_Prev = 0;

						gameBase.SYS_GAME.CalculateScore( res );
						gameBase.SYS_GAME.CreateHitEffect_Normal( res, m_key, NOTE_TYPE.LONG_NOTE, HIT_EFFECT_TYPE.NONE, HIT_SOUND_TYPE.LONG_START, 0, m_bPredictPlaySound );

						m_pSquareRender.SetNotRenderCancel();

						// Moves to object state 2 only from state 1.
						if( GetObjState() == 1 )
						{
							ChangeObjState(2);
						}
						gameBase.SYS_INPUT.SetLongFeedBack_Rotate( m_key );
					}
				}
			}
			else
			{
				gameBase.SYS_GAME.CalculateScore( HIT_RESULT.MISS );
				
				gameBase.SYS_GAME.CreateHitEffect_Normal( HIT_RESULT.MISS, m_key, NOTE_TYPE.LONG_NOTE, HIT_EFFECT_TYPE.NONE, HIT_SOUND_TYPE.NONE, 0, m_bPredictPlaySound );
				
				m_pSquareRender.SetNotRenderCancel();
				
				m_hitState = NOTE_HIT_STATE.HIT_FAIL;
			}
		}
		else if( m_hitState == NOTE_HIT_STATE.HIT_START )
		{
			// UP still counts as holding in this call, so the release is judged on a later call.
			if( gameBase.SYS_INPUT.GetSquareTouchState(m_key) == SQUARE_TOUCH_STATE.DOWN ||
			    gameBase.SYS_INPUT.GetSquareTouchState(m_key) == SQUARE_TOUCH_STATE.PRESS ||
			    gameBase.SYS_INPUT.GetSquareTouchState(m_key) == SQUARE_TOUCH_STATE.UP )
			{
				m_bHoldOn = true;
				
				bool bAlreadyHitComplete = false;
				
				float tTick = m_tPlay - m_tHit_PrevUpdate;
				
				int nBaseBellow = 1;
				// Once within one tick of arrival end, ticks are counted exactly up to the end,
				// the threshold drops to 0 and the note finishes. Example: at 2 seconds per bar a
				// tick is 0.125 seconds, so this starts at end - 0.125.
				if( m_tPlay >= (m_tArriveEnd - rsqTimeMgr.I.GetCurrentSecPerBar()/(float)m_nHitPerBar) )
				{
					tTick = m_tArriveEnd - m_tHit_PrevUpdate;
					bAlreadyHitComplete = true;
					
					nBaseBellow = 0;
				}
				// Whole ticks elapsed. Mid-note, at least 2 are needed before any are scored: 0.26
				// seconds at 0.125 seconds per tick gives 2. Setting m_tHit_PrevUpdate to m_tPlay
				// drops the leftover fraction of a tick.
				int n = (int)((float)(tTick/rsqTimeMgr.I.GetCurrentSecPerBar())*(float)m_nHitPerBar);
				if( n > nBaseBellow )
				{
					m_nHit_Prev += n;

					gameBase.SYS_GAME.CalculateScore_LongBody( n );

					// Once more than 4 ticks have built up, shows an EXCELLENT effect, except on
					// the finishing call.
					if( m_nHit_Prev > 4 )
					{
						m_nHit_Prev = 0;

						if( !bAlreadyHitComplete )
						{
							gameBase.SYS_GAME.CreateHitEffect_Normal( HIT_RESULT.EXCELLENT, m_key, NOTE_TYPE.LONG_NOTE, HIT_EFFECT_TYPE.NONE, HIT_SOUND_TYPE.NONE, 0, m_bPredictPlaySound );
						}
					}
					m_tHit_PrevUpdate = m_tPlay;
				}
				
				if( bAlreadyHitComplete )
				{
					m_hitState = NOTE_HIT_STATE.HIT_COMPLETE;
					gameBase.SYS_GAME.CreateHitEffect_Normal( HIT_RESULT.EXCELLENT, m_key, NOTE_TYPE.LONG_NOTE, HIT_EFFECT_TYPE.LONG_END, HIT_SOUND_TYPE.NONE, 0, m_bPredictPlaySound );

					m_pSquareRender.SetNotRenderCancel();

					gameBase.SYS_INPUT.ClearTouchState( m_key );

					ChangeObjState(3);
				}

				gameBase.SYS_INPUT.SetLongFeedBack_Rotate( m_key );
			}
			else if( m_bHoldOn )
			{
				// On release mid-hold, the release is judged against arrival end with normal-note
				// timing. A valid result that is not MISS completes the note with that result; any
				// other result fails it with a MISS.
				m_bHoldOn = false;
				
				bool bJudgementByEnd = false;
				
				float tDead = m_tArriveEnd - m_tPlay;
				
				if( gameBase.SYS_GAME.IsValidToCheckHit(tDead, NOTE_TYPE.NORMAL_NOTE, m_tLiveOut) )
				{
					HIT_RESULT res = gameBase.SYS_GAME.CalculateHitResult( tDead, NOTE_TYPE.NORMAL_NOTE, m_tLiveIn, m_tLiveOut );
					
					if( res != HIT_RESULT.NONE && res != HIT_RESULT.MISS )
					{
						bJudgementByEnd = true;
						
						m_hitResult = res;

						m_hitState = NOTE_HIT_STATE.HIT_COMPLETE;

						gameBase.SYS_GAME.CalculateScore( res );
						
						gameBase.SYS_GAME.CreateHitEffect_Normal( res, m_key, NOTE_TYPE.LONG_NOTE, HIT_EFFECT_TYPE.LONG_END, HIT_SOUND_TYPE.NONE, 0, m_bPredictPlaySound );
						
					}
				}
				
				if( !bJudgementByEnd )
				{
					gameBase.SYS_GAME.CalculateScore( HIT_RESULT.MISS );
					
					gameBase.SYS_GAME.CreateHitEffect_Normal( HIT_RESULT.MISS, m_key, NOTE_TYPE.LONG_NOTE, HIT_EFFECT_TYPE.NONE, HIT_SOUND_TYPE.NONE, 0, m_bPredictPlaySound );
					
					m_hitState = NOTE_HIT_STATE.HIT_FAIL;
				}
				m_tHit_PrevUpdate = m_tPlay;

				gameBase.SYS_INPUT.ClearTouchState( m_key );
			}
		}
		else if( m_hitState == NOTE_HIT_STATE.HIT_COMPLETE )
		{
			// Finished or failed notes clear the touch and move to object state 3.
			gameBase.SYS_INPUT.ClearTouchState( m_key );
			
			ChangeObjState(3);
		}
		else if( m_hitState == NOTE_HIT_STATE.HIT_FAIL )
		{
			gameBase.SYS_INPUT.ClearTouchState( m_key );
			
			ChangeObjState(3);
		}
		
	}
	
	protected override void st_hold()
	{
		m_tPlay = gameBase.SYS_GAME.GetCurrentTime();

		// From 0.1 seconds before arrival, plays the start sound ahead of input when
		// IsPredictExcellent allows it and m_bPredictPlaySound is false.
		if( m_tPlay > (m_tArriveStart-0.1f) && !m_bPredictPlaySound )
		{
			if( gameBase.SYS_GAME.IsPredictExcellent() )
			{
				gameBase.SYS_GAME.PlaySound_Predict( m_key, HIT_SOUND_TYPE.LONG_START );
			}
		}
		
		// After arrival end an unhit note is missed, and in every state the object moves to state
		// 3.
		if( m_tPlay > m_tArriveEnd )
		{
			if( m_hitState == NOTE_HIT_STATE.HIT_NONE )
			{
				m_hitState = NOTE_HIT_STATE.HIT_FAIL;
				m_hitResult = HIT_RESULT.MISS;
				
				gameBase.SYS_GAME.CalculateScore( HIT_RESULT.MISS );
				
				gameBase.SYS_GAME.CreateHitEffect_Normal( HIT_RESULT.MISS, m_key, NOTE_TYPE.NORMAL_NOTE, HIT_EFFECT_TYPE.NONE, HIT_SOUND_TYPE.NONE, 0, m_bPredictPlaySound );
				
				m_pSquareRender.SetNotRenderCancel();
			}

			ChangeObjState(3);
		}

		RendererAnimation();

	}
	
	protected override void st_live_out()
	{
		// Keeps drawing after judgement until m_tEnd, then moves to object state 200.
		m_tPlay = gameBase.SYS_GAME.GetCurrentTime();
		
		RendererAnimation();

		if( m_tPlay > m_tEnd )
		{
			ChangeObjState(200);
		}
	}
	
	
	protected override void HoldAnimation()
	{
		// holding, press
		if( m_bHoldOn )
		{
			// Example: hit at 10, end at 12 and play at 11 give 0.5. The value only changes while
			// the note is held, so it keeps its last value after release.
			m_tHoldRate = (m_tPlay - m_tHitStart)/(m_tArriveEnd - m_tHitStart);
		}
	}

	public override void RendererAnimation()
	{
		if( m_pSquareRender != null )
		{
			// Before arrival, the renderer that matches m_hitState gets the time left and the
			// approach fraction from m_tStart. Example: start 8, arrival 10 and play 9 give 0.5.
			if( m_tPlay < m_tArriveStart )
			{
				if( m_hitState == NOTE_HIT_STATE.HIT_NONE )
				{
					m_pSquareRender.SetNoteRender( (m_tArriveStart - m_tPlay) );
					m_pSquareRender.SetHoldRate( 100f, (m_tPlay-m_tStart)/(m_tArriveStart - m_tStart) );
				}
				else if( m_hitState == NOTE_HIT_STATE.HIT_FAIL )
				{
					m_pSquareRender_Fail.SetNoteRender( (m_tArriveStart - m_tPlay) );
					m_pSquareRender_Fail.SetHoldRate( 100f, (m_tPlay-m_tStart)/(m_tArriveStart - m_tStart) );
				}
				else
				{
					m_pSquareRender_Hit.SetNoteRender( (m_tArriveStart - m_tPlay) );
					m_pSquareRender_Hit.SetHoldRate( 100f, (m_tPlay-m_tStart)/(m_tArriveStart - m_tStart) );
				}
			}
			else if( m_tPlay > m_tArriveEnd )
			{
				// After the end, only an unhit note keeps drawing, with a negative offset.
				if( m_hitState == NOTE_HIT_STATE.HIT_NONE )
				{
					m_pSquareRender.SetNoteRender( (m_tArriveEnd - m_tPlay) );
				}
			}
			else
			{
				bool bHit = false;
				if( m_hitState == NOTE_HIT_STATE.HIT_NONE )
				{
					// Inside the body, the note is pinned at offset 0.
					m_pSquareRender.SetNoteRender( 0f );
				}
				else if( m_hitState == NOTE_HIT_STATE.HIT_FAIL )
				{
					m_pSquareRender_Fail.SetNoteRender( 0f );
				}
				else
				{
					m_pSquareRender_Hit.SetNoteRender( 0f );
					bHit = true;
				}
				
				// Hold rate is the percentage of the body still left: arrival 10, end 12 and play
				// 11.5 give 25. Any state other than a hit, HIT_NONE included, sets the fail
				// renderer's rate.
				if( bHit )
				{
					m_pSquareRender_Hit.SetHoldRate((m_tArriveEnd - m_tPlay) * 100F / (m_tArriveEnd - m_tArriveStart));
				}
				else
				{
					m_pSquareRender_Fail.SetHoldRate((m_tArriveEnd - m_tPlay) * 100F / (m_tArriveEnd - m_tArriveStart));
				}
			}
		}	
	}

}
