/*
 * Wraps the object's AudioSource for looping background music or one-shot effects, and keeps its
 * own play state in m_stPlay alongside the source's. Initialize registers one live state. On its
 * first frame that state can fetch a clip from the sound manager and start playback. After the app
 * resumes, OnApplicationPause raises a flag that the live state consumes once to restore or pause
 * the track. Public methods fetch the AudioSource lazily, so they work even if called before
 * Initialize.
 */
using UnityEngine;

public class rsqSoundController : rsqUnity
{
	private enum STATE
	{
		ST_LIVE
	}

	public bool isEffectSound;

	public bool playOnAwake;

	public SOUND_RESOURCE soundFromManager;

	private AudioSource m_audio;

	private bool m_bReadyToAutoPlay;

	public bool isMenuSound = true;

	private BGM_PLAY_STATE m_stPlay = BGM_PLAY_STATE.STOP;

	public BGM_PRIORITY audioPriority = BGM_PRIORITY.DEFAULT;

	public bool isAutoResumWhenAppResume = true;

	protected override void Initialize()
	{
		m_audio = audio;
		SetPriority(audioPriority);
		AddState(0, st_live);
		SetStartState(0);
		isCoUpdate = true;
		timeCoUpdate = 1f;
	}

	private void st_live()
	{
		if (m_bFirstFrame)
		{
			// A zero value keeps whatever clip is already assigned to the source.
			if (soundFromManager != 0)
			{
				m_audio.clip = rsqSoundManager.I.GetClip_BGM(soundFromManager);
			}
			if (playOnAwake)
			{
				Play();
			}
		}
		// Only OnApplicationPause sets this flag, and the block below clears it after one pass, so
		// the resume handling runs once per resume.
		if (!m_bReadyToAutoPlay)
		{
			return;
		}
		if (isAutoResumWhenAppResume)
		{
			// While an overlay view is visible, playback is left untouched, but the flag is still
			// cleared below.
			if (!rsqApplication.I.NATIVE.IsOverlayViewVisible())
			{
				if (m_stPlay == BGM_PLAY_STATE.PLAY)
				{
					m_audio.Play();
				}
				else
				{
					m_audio.Pause();
				}
			}
		}
		else
		{
			m_audio.Pause();
		}
		m_bReadyToAutoPlay = false;
	}

	public int LoadSound(string soundName, int resType)
	{
		if (m_audio == null)
		{
			m_audio = audio;
		}
		// A result of 1 means the load succeeded; any other code from rsqResource is passed
		// straight back.
		int result = rsqResource.I.Load(soundName, resType, 0);
		if (result != 1)
		{
			return result;
		}
		m_audio.clip = (AudioClip)rsqResource.I.GetLoadObject();
		if (m_audio.clip == null)
		{
			return 0;
		}
		return 1;
	}

	public int LoadSound(AudioClip audioClip)
	{
		if (m_audio == null)
		{
			m_audio = audio;
		}
		m_audio.clip = audioClip;
		// Stopping and resetting the state to STOP ensures a later BGM Play is not skipped by the
		// already-playing check.
		m_audio.Stop();
		m_stPlay = BGM_PLAY_STATE.STOP;
		if (m_audio.clip == null)
		{
			return 0;
		}
		return 1;
	}

	public void Play()
	{
		if (m_audio == null)
		{
			m_audio = audio;
		}
		if (isEffectSound)
		{
			// Effects play only when the FX volume is at least 5 percent, and each call restarts
			// the clip from the start without looping.
			if (rsqFileSystem.I.GetFXVolume_Percent() >= 5)
			{
				m_audio.volume = rsqFileSystem.I.GetFXVolume();
				m_audio.loop = false;
				m_audio.Stop();
				m_audio.Play();
				m_stPlay = BGM_PLAY_STATE.PLAY;
			}
		}
		else
		{
			// Background music is not restarted if it is already marked as playing; it loops at
			// the BGM volume.
			if (m_stPlay == BGM_PLAY_STATE.PLAY)
			{
				return;
			}
			try
			{
				m_audio.volume = rsqFileSystem.I.GetBGMVolume();
				m_audio.loop = true;
				m_audio.Play();
				m_stPlay = BGM_PLAY_STATE.PLAY;
			}
			catch (System.Exception)
			{
			}
		}
	}

	public void Play(float pan)
	{
		if (m_audio == null)
		{
			m_audio = audio;
		}
		m_audio.pan = pan;
		Play();
	}

	public bool IsPlaying()
	{
		if (m_audio == null)
		{
			m_audio = audio;
		}
		return m_audio.isPlaying;
	}

	public void Pause()
	{
		if (m_audio == null)
		{
			m_audio = audio;
		}
		if (m_stPlay == BGM_PLAY_STATE.PLAY)
		{
			m_audio.Pause();
			m_stPlay = BGM_PLAY_STATE.PAUSE;
		}
	}

	public void Stop()
	{
		if (m_audio == null)
		{
			m_audio = audio;
		}
		if (m_stPlay == BGM_PLAY_STATE.PLAY || m_stPlay == BGM_PLAY_STATE.PAUSE)
		{
			m_audio.Stop();
			m_stPlay = BGM_PLAY_STATE.STOP;
		}
	}

	public void Resume()
	{
		if (m_audio == null)
		{
			m_audio = audio;
		}
		if (m_stPlay != BGM_PLAY_STATE.PAUSE)
		{
			return;
		}
		if (isEffectSound)
		{
			// When an effect is flagged as a menu sound, it resumes at the BGM volume instead of
			// the FX volume.
			if (isMenuSound)
			{
				m_audio.volume = rsqFileSystem.I.GetBGMVolume();
			}
			else
			{
				m_audio.volume = rsqFileSystem.I.GetFXVolume();
			}
		}
		else
		{
			m_audio.volume = rsqFileSystem.I.GetBGMVolume();
		}
		m_audio.Play();
		m_stPlay = BGM_PLAY_STATE.PLAY;
	}

	public void SetVolume(float volume)
	{
		if (m_audio == null)
		{
			m_audio = audio;
		}
		m_audio.volume = volume;
	}

	public float GetCurrentTime()
	{
		// Converts samples to seconds at a fixed 44100 samples per second; for example, 88200
		// samples gives 2.0 seconds.
		return (float)m_audio.timeSamples / 44100f;
	}

	public void SetCurrentTime(float tCur)
	{
		m_audio.timeSamples = (int)(tCur * 44100f);
	}

	private void OnApplicationPause(bool pause)
	{
		// Effects ignore app pauses. For music, pausing leaves m_stPlay as PLAY, so the live state
		// knows to resume it later.
		if (isEffectSound)
		{
			return;
		}
		if (pause)
		{
			if (m_stPlay == BGM_PLAY_STATE.PLAY)
			{
				m_audio.Pause();
			}
		}
		else
		{
			m_bReadyToAutoPlay = true;
		}
	}

	public void SetPriority(BGM_PRIORITY important)
	{
		if (m_audio == null)
		{
			m_audio = audio;
		}
		// Lower AudioSource priority numbers are more important. Any value outside these five
		// cases leaves the priority unchanged.
		switch (important)
		{
		case BGM_PRIORITY.VERY_IMPORTANT:
			m_audio.priority = 0;
			break;
		case BGM_PRIORITY.IMPORTANT:
			m_audio.priority = 64;
			break;
		case BGM_PRIORITY.DEFAULT:
			m_audio.priority = 128;
			break;
		case BGM_PRIORITY.IGNORABLE:
			m_audio.priority = 192;
			break;
		case BGM_PRIORITY.VERY_IGNORABLE:
			m_audio.priority = 256;
			break;
		}
	}
}
