/*
 * Plays note-hit sounds from small pools of sound controllers, cycling through each pool so that
 * back-to-back hits use different controllers. Initialize picks a pan table for the key layout and
 * destroys the controllers the touch-sound setting will not use. It also registers two states that
 * do nothing. PlaySound reads the same settings on every call, picks the pool for the hit type and
 * passes the pan value for the key that was hit.
 */
using UnityEngine;

public class rsqGameSoundManager : rsqUnity
{
	private enum STATE { ST_LIVE, ST_LIVE_OUT, }
	/// <summary>
	/// Controller pools, sized to two here. A, B and C hold the normal-hit sound for the three
	/// touch-sound choices, and only the chosen one is left after Initialize.
	/// </summary>
	public rsqSoundController[]			sound_HitNomal_Excellent_A = new rsqSoundController[ 2 ];
	public rsqSoundController[]			sound_HitNomal_Excellent_B = new rsqSoundController[ 2 ];
	public rsqSoundController[]			sound_HitNomal_Excellent_C = new rsqSoundController[ 2 ];
	public rsqSoundController[]			sound_HitFlip_Excellent = new rsqSoundController[ 2 ];
	public rsqSoundController[]			sound_HitLongStart = new rsqSoundController[ 2 ];

	/// <summary>
	/// Next controller to play in each pool. Each advances by one after a play and wraps back to
	/// zero.
	/// </summary>
	private int 			m_iPlay_HitNormal_Exc;
	private int	 			m_iPlay_HitFlip_Exc;
	private int	 			m_iPlay_HitLongStart;

	private int	 			m_nPlay_HitNormal_Exc;
	private int	 			m_nPlay_HitFlip_Exc;
	private int	 			m_nPlay_HitLongStart;

	/// <summary>
	/// Pan value per key index. It points at one of the two eight-entry tables below, so key must
	/// be 0 to 7.
	/// </summary>
	private float[]		m_lPan;
	private float[]		m_lPan_6Key = new float[ 8 ];
	private float[]		m_lPan_8Key = new float[ 8 ];
	/// <summary>
	/// Wrap length for all three counters. It is taken from the normal-A pool's length, or set to 0
	/// when sounds are off.
	/// </summary>
	private int m_nSound;


	protected override void Initialize()
	{
		m_iPlay_HitNormal_Exc = 0;
		m_iPlay_HitFlip_Exc = 0;
		m_iPlay_HitLongStart = 0;

		m_nPlay_HitNormal_Exc = sound_HitNomal_Excellent_A.Length;
		m_nPlay_HitFlip_Exc = sound_HitFlip_Excellent.Length;
		m_nPlay_HitLongStart = sound_HitLongStart.Length;

		m_lPan_6Key[0] = -1.0f;
		m_lPan_6Key[1] = 0.0f;
		m_lPan_6Key[2] = 1.0f;
		m_lPan_6Key[3] = 0.0f;
		m_lPan_6Key[4] = -0.6f;
		m_lPan_6Key[5] = 0.0f;
		m_lPan_6Key[6] = 0.6f;
		m_lPan_6Key[7] = 0.0f;

		m_lPan_8Key[0] = -1.0f;
		m_lPan_8Key[1] = -0.5f;
		m_lPan_8Key[2] = 0.5f;
		m_lPan_8Key[3] = 1.0f;
		m_lPan_8Key[4] = -0.8f;
		m_lPan_8Key[5] = -0.1f;
		m_lPan_8Key[6] = 0.1f;
		m_lPan_8Key[7] = 0.8f;

		// In the six-key table, entries 1, 3, 5 and 7 are 0, and entries 4 and 6 are nearer 0 than
		// entries 0 and 2.
		if( rsqGameData.I.GetCurrentBMSDifficulty() == PLAY_DIFFICULTY.SIX )
			m_lPan = m_lPan_6Key;
		else
			m_lPan = m_lPan_8Key;


		m_nSound = sound_HitNomal_Excellent_A.Length;
		// Below 5 percent FX volume, or with touch sounds off, every controller is destroyed.
		// PlaySound returns early on this same condition.
		if( rsqFileSystem.I.GetFXVolume_Percent() < 5 || rsqFileSystem.I.GetTouchSoundType() == TOUCH_SOUND_TYPE.NONE )
		{
			for( int i = 0; i < sound_HitNomal_Excellent_A.Length; i++ )
				sound_HitNomal_Excellent_A[i].DestroyMySelf();
			for( int i = 0; i < sound_HitNomal_Excellent_B.Length; i++ )
				sound_HitNomal_Excellent_B[i].DestroyMySelf();
			for( int i = 0; i < sound_HitNomal_Excellent_C.Length; i++ )
				sound_HitNomal_Excellent_C[i].DestroyMySelf();
			for( int i = 0; i < sound_HitFlip_Excellent.Length; i++ )
				sound_HitFlip_Excellent[i].DestroyMySelf();
			for( int i = 0; i < sound_HitLongStart.Length; i++ )
				sound_HitLongStart[i].DestroyMySelf();

			m_nSound = 0;
		}
		else
		{
			// Only the chosen normal-hit set is kept. The flip and long-start pools stay for every
			// choice.
			if( rsqFileSystem.I.GetTouchSoundType() == TOUCH_SOUND_TYPE.CUBE_A )
			{
				for( int i = 0; i < sound_HitNomal_Excellent_B.Length; i++ )
					sound_HitNomal_Excellent_B[i].DestroyMySelf();
				for( int i = 0; i < sound_HitNomal_Excellent_C.Length; i++ )
					sound_HitNomal_Excellent_C[i].DestroyMySelf();
			}
			else if( rsqFileSystem.I.GetTouchSoundType() == TOUCH_SOUND_TYPE.CUBE_B )
			{
				for( int i = 0; i < sound_HitNomal_Excellent_A.Length; i++ )
					sound_HitNomal_Excellent_A[i].DestroyMySelf();
				for( int i = 0; i < sound_HitNomal_Excellent_C.Length; i++ )
					sound_HitNomal_Excellent_C[i].DestroyMySelf();
			}
			else if( rsqFileSystem.I.GetTouchSoundType() == TOUCH_SOUND_TYPE.CUBE_C )
			{
				for( int i = 0; i < sound_HitNomal_Excellent_A.Length; i++ )
					sound_HitNomal_Excellent_A[i].DestroyMySelf();
				for( int i = 0; i < sound_HitNomal_Excellent_B.Length; i++ )
					sound_HitNomal_Excellent_B[i].DestroyMySelf();
			}
		}
			
		// Both state bodies are empty, and the manager starts in ST_LIVE.
		AddState( (int)(STATE.ST_LIVE), new STATE_FUNC( st_live ) );
		AddState( (int)(STATE.ST_LIVE_OUT), new STATE_FUNC( st_live_out ) );
		SetStartState( (int)(STATE.ST_LIVE) );
	}

	private void st_live()
	{
	
	}
	private void st_live_out()
	{
	
	}



	public void PlaySound( HIT_SOUND_TYPE hitSoundType, int key )
	{
		if( rsqFileSystem.I.GetFXVolume_Percent() < 5 || rsqFileSystem.I.GetTouchSoundType() == TOUCH_SOUND_TYPE.NONE )
			return;

		switch( hitSoundType )
		{
		case HIT_SOUND_TYPE.NORMAL_EXCELLENT:
		case HIT_SOUND_TYPE.NORMAL_NORMAL:
			// Normal-excellent and normal-normal hits share one counter.
			switch( rsqFileSystem.I.GetTouchSoundType() )
			{
			case TOUCH_SOUND_TYPE.CUBE_A:	sound_HitNomal_Excellent_A[ m_iPlay_HitNormal_Exc ].Play( m_lPan[ key ] ); break;
			case TOUCH_SOUND_TYPE.CUBE_B:	sound_HitNomal_Excellent_B[ m_iPlay_HitNormal_Exc ].Play( m_lPan[ key ] ); break;
			case TOUCH_SOUND_TYPE.CUBE_C:	sound_HitNomal_Excellent_C[ m_iPlay_HitNormal_Exc ].Play( m_lPan[ key ] ); break;
			}
			// Example: with two controllers the index goes 0, 1, 0, so consecutive hits alternate
			// between the two controllers.
			m_iPlay_HitNormal_Exc = ( m_iPlay_HitNormal_Exc + 1 ) % m_nSound;
			break;
		case HIT_SOUND_TYPE.FLIP_EXCELLENT:
		case HIT_SOUND_TYPE.FLIP_NORMAL:
			// The flip and long-start counters also wrap by m_nSound, so those pools need at least
			// as many controllers as the normal-A pool.
			sound_HitFlip_Excellent[ m_iPlay_HitFlip_Exc ].Play( m_lPan[ key ] );
			m_iPlay_HitFlip_Exc = ( m_iPlay_HitFlip_Exc + 1 ) % m_nSound;
			break;
		case HIT_SOUND_TYPE.LONG_START:
			sound_HitLongStart[ m_iPlay_HitLongStart ].Play( m_lPan[ key ] );
			m_iPlay_HitLongStart = ( m_iPlay_HitLongStart + 1 ) % m_nSound;
			break;
		}
	}
}
