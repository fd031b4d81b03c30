/*
 * Single persistent player for menu sound effects: the first instance registers with
 * rsqSoundManager and survives scene loads, and later instances destroy their objects. The
 * component is disabled after setup, so only PlayFX calls drive it. PlayFX picks a clip from
 * FXSound by enum index and plays it once at the stored FX volume.
 */
using UnityEngine;

public class rsqMenuFXController : rsqUnity {

	// process variables
	enum STATE{
		ST_LIVE,
	}
	
	// member variables
	public AudioClip[] FXSound = new AudioClip[(int)FX_RESOURCE.NUM];
	AudioSource m_audio;
	
	FX_RESOURCE m_fxSource = FX_RESOURCE.NONE;
	
	//////////////////////////////////////////////////////////////////////// unity event
	protected override void Initialize() {
		
		// Singleton
		if(rsqSoundManager.I.MENU_FX == null){
			rsqSoundManager.I.SetMenuFXController(this);
			DontDestroyOnLoad(transform.gameObject);
		}else{
			Destroy(transform.gameObject);
		}
		
		m_audio = transform.audio;
		
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		
		SetStartState((int)STATE.ST_LIVE);
		
		enabled = false;
	}
	
	//////////////////////////////////////////////////////////////////////// state func
	void st_live(){
	}
	
	//////////////////////////////////////////////////////////////////////// member func
	public void PlayFX(FX_RESOURCE fxType){
		PlayFX (fxType, false);
	}
	
	public void PlayFX(FX_RESOURCE fxType, bool bOnlyNotPlaying){
	
		// With bOnlyNotPlaying set, any sound that is still playing is left alone.
		if(bOnlyNotPlaying && m_audio.isPlaying){
			return;
		}
	
		// While a sound in the range WEAPON_FIRE to GAME_MAIN_SAVELOAD_INIT is playing, every new
		// request is ignored, including a repeat of the same sound.
		if( (int)m_fxSource >= (int)FX_RESOURCE.WEAPON_FIRE &&
			(int)m_fxSource <= (int)FX_RESOURCE.GAME_MAIN_SAVELOAD_INIT
			&& m_audio.isPlaying)
		{
			return;
		}
		
		if(m_fxSource != fxType){
			
			ClearAudioClip();
			
			m_fxSource = fxType;
		}
		
		// NONE or an empty slot in FXSound plays nothing.
		if(m_fxSource != FX_RESOURCE.NONE && FXSound[(int)m_fxSource] != null){
			
			m_audio.clip = FXSound[(int)m_fxSource];
			m_audio.volume = rsqFileSystem.I.GetFXVolume();
			m_audio.loop = false;
			m_audio.Play();
		}
	}
	
	public void RefreshVolume(){
		m_audio.volume = rsqFileSystem.I.GetFXVolume();
	}
	
	void ClearAudioClip(){
	
		if(m_audio.clip != null){
			m_audio.clip = null;
		}
	}
}
