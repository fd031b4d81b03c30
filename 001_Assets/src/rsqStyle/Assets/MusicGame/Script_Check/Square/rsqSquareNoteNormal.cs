/*
 * Judges a tap note: a fresh DOWN on its square inside the window is judged and scored once. Input
 * flagged by IsNearContinuedInput is recorded as EXCELLENT in HIT_COMPLETE_AND_WAIT, with no
 * effect played here; other input plays its effect at once and completes the note.
 */
using UnityEngine;

public class rsqSquareNoteNormal : rsqSquareNotable 
{
	protected override void SetRenderer()
	{
		// Only color groups 0 and 1 are used; higher values clamp to 1.
		if( m_iColorGroup > 1 ) m_iColorGroup = 1;
		m_pSquareRender = gameBase.SYS_INPUT.GetSquareRenderer( m_key, NOTE_TYPE.NORMAL_NOTE, m_iColorGroup, 0 );
	}
	
	public override void CheckHit()
	{
		if( m_hitState == NOTE_HIT_STATE.HIT_NONE && gameBase.SYS_INPUT.GetSquareTouchState(m_key) == SQUARE_TOUCH_STATE.DOWN )
		{
			float tDead = m_tArriveStart - m_tPlay;
			
			if( gameBase.SYS_GAME.IsValidToCheckHit(tDead, NOTE_TYPE.NORMAL_NOTE, m_tLiveOut) )
			{
				HIT_RESULT res = gameBase.SYS_GAME.CalculateHitResult( tDead, NOTE_TYPE.NORMAL_NOTE, m_tLiveIn, m_tLiveOut );

				if( res != HIT_RESULT.NONE )
				{
					// The touch is cleared as soon as any result is found, before either branch
					// runs.
					gameBase.SYS_INPUT.ClearTouchState( m_key );

					m_hitResult = res;
				
					if( gameBase.SYS_INPUT.IsNearContinuedInput(m_key) )
					{
						// Near-continued input is forced to EXCELLENT and does not play its effect
						// here.
						m_hitState = NOTE_HIT_STATE.HIT_COMPLETE_AND_WAIT;
						m_hitResult = HIT_RESULT.EXCELLENT;

						ChangeObjState(2);
					}
					else
					{

						if( m_hitResult == HIT_RESULT.EXCELLENT )
						{
							gameBase.SYS_GAME.CreateHitEffect_Normal( m_hitResult, m_key, NOTE_TYPE.NORMAL_NOTE, HIT_EFFECT_TYPE.EXCELLENT, HIT_SOUND_TYPE.NORMAL_EXCELLENT, 0, m_bPredictPlaySound );
						}
						else if( m_hitResult == HIT_RESULT.MISS )
						{
							gameBase.SYS_GAME.CreateHitEffect_Normal( m_hitResult, m_key, NOTE_TYPE.NORMAL_NOTE, HIT_EFFECT_TYPE.MISS, HIT_SOUND_TYPE.NONE, 0, m_bPredictPlaySound );
						}
						else
						{
							gameBase.SYS_GAME.CreateHitEffect_Normal( m_hitResult, m_key, NOTE_TYPE.NORMAL_NOTE, HIT_EFFECT_TYPE.NORMAL, HIT_SOUND_TYPE.NORMAL_NORMAL, 0, m_bPredictPlaySound );
						}

						m_hitState = NOTE_HIT_STATE.HIT_COMPLETE;
						ChangeObjState(3);
					}

					// Both branches are scored with the final m_hitResult.
					gameBase.SYS_GAME.CalculateScore( m_hitResult );
					
					m_pSquareRender.SetNotRenderCancel();
				}

			}
		}
	}
}
