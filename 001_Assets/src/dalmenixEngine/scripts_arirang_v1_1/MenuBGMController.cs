/*
 * Keeps one persistent menu music player: the first instance registers with rsqSoundManager and
 * survives scene loads, while later instances destroy their objects. SetBgmAndPlay and
 * SetBgmAndReady load a clip from the sound manager at the stored volume; SetBgmAndReady leaves
 * playback to PlayFromReady. For a non-looping track, the live state stops the player once
 * playback has ended near the expected length and reports the stop to the sound manager.
 */
using UnityEngine;

public class rsqMenuBGMController : rsqUnity {

	// process variables
	enum STATE{
		ST_LIVE,
	}
	
	// member variables
	public SOUND_RESOURCE m_bgmSource;
	/// <summary>
	/// Expected length in seconds for each SOUND_RESOURCE, indexed by the enum value and compared
	/// with the playback time.
	/// </summary>
	public float[] timeLengthBGM = new float[(int)SOUND_RESOURCE.NUM];
	AudioSource m_audio;
	
	bool m_bLoop;
	float m_tLength;
	
	// member variables(Globals)
	public bool m_bPlay;
	
	//////////////////////////////////////////////////////////////////////// unity event
	protected override void Initialize() {
		
		// Singleton
		if(rsqSoundManager.I.MENU_BGM == null){
			rsqSoundManager.I.SetMenuBGMController(this);
			DontDestroyOnLoad(transform.gameObject);
		}else{
			Destroy(transform.gameObject);
		}
		
		m_audio = transform.audio;
		
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		
		SetStartState((int)STATE.ST_LIVE);
	}
	
	//////////////////////////////////////////////////////////////////////// state func
	void st_live(){
	
		if(m_bPlay){
		
			if(m_audio.clip != null){
				
				// A non-looping clip that stopped within 5 seconds of its table length counts as
				// finished; with a length of 120, any stop after 115 seconds triggers it.
				if(!m_audio.isPlaying && !m_bLoop && m_audio.time > m_tLength - 5.0f){
					Stop();
					rsqSoundManager.I.OnEventBgmStop(m_bgmSource);
				}
				
			}else{
				m_bPlay = false;
			}
		}
	}
	
	//////////////////////////////////////////////////////////////////////// member func
	public void SetBgmAndPlay(SOUND_RESOURCE bgmSource, bool bLoop){
	
		if(bgmSource == SOUND_RESOURCE.NONE || bgmSource == SOUND_RESOURCE.NUM){
			return;
		}
		
		// Requesting the track that is already set does nothing, so the music is not restarted.
		if(m_bgmSource != bgmSource){
			
			// ClearAudioClip resets m_bgmSource, so it must run before the new source is stored.
			ClearAudioClip();
			
			m_bgmSource = bgmSource;
			
			// 루프 여부
			m_bLoop = bLoop;
		
			// 오디오 세팅
			m_audio.clip = rsqSoundManager.I.GetClip_BGM(m_bgmSource);
			m_audio.volume = rsqFileSystem.I.GetBGMVolume();
			m_audio.loop = m_bLoop;
			m_audio.Play();
			
			m_bPlay = true;
			
			// 끝나는 타임 얻기.
			m_tLength = timeLengthBGM[(int)m_bgmSource];
		}
	}
	
	public void SetBgmAndReady(SOUND_RESOURCE bgmSource, bool bLoop){
	
		if(bgmSource == SOUND_RESOURCE.NONE || bgmSource == SOUND_RESOURCE.NUM){
			return;
		}
	
		if(m_bgmSource != bgmSource){
		
			ClearAudioClip();
			
			m_bgmSource = bgmSource;
		
			// 루프 여부
			m_bLoop = bLoop;
		
			// 오디오 세팅
			m_audio.clip = rsqSoundManager.I.GetClip_BGM(m_bgmSource);
			m_audio.volume = rsqFileSystem.I.GetBGMVolume();
			m_audio.loop = m_bLoop;
			
			// 끝나는 타임 얻기.
			m_tLength = timeLengthBGM[(int)m_bgmSource];
		}
	}
	
	public void PlayFromReady(){
		if(m_audio.clip != null){
			m_audio.Play();
			m_bPlay = true;
		}
	}
	
	public void Stop(){
		
		m_bgmSource = SOUND_RESOURCE.NONE;
		m_audio.Stop();
		
		ClearAudioClip();
		
		m_bPlay = false;
	}
	
	public void RefreshVolume(){
		m_audio.volume = rsqFileSystem.I.GetBGMVolume();
	}
	
	void ClearAudioClip(){
	
		if(m_audio.clip != null){
			// Drops the clip reference and then asks rsqResource to unload unused resources.
			m_audio.clip = null;
			
			// 리소스 매니져 자원해제.
			rsqResource.I.UnloadUnUsed();
		}
		
		m_bgmSource = SOUND_RESOURCE.NONE;
		m_bPlay = false;
	}
	
	public SOUND_RESOURCE PLAY_BGM_TYPE{
		get{ return m_bgmSource; }
	}
	
	public float GetTime(){
		// Reports the playback time only for a non-looping clip that has stopped while still
		// flagged as playing; otherwise returns 0.
		if(m_bPlay && m_audio.clip != null && !m_audio.isPlaying && !m_bLoop){
			return m_audio.time;
		}
		return 0;
	}
}
