// rsqSoundManager (also midetorSoundManager): keeps the menu BGM and FX controllers that register themselves, and plays menu music and effects through them.
using UnityEngine;

public class rsqSoundManager {

	// Resources path of the menu BGM clips: RES_PATH_BGM + SOUND_RESOURCE name (e.g. "Sound/BGM_MAIN")
	public const string RES_PATH_BGM = "Sound/";

	// member variables
	rsqMenuBGMController m_menuBGM;
	rsqMenuFXController m_menuFX;

	AudioClip[] m_clipBGM;

	// constructor
	private rsqSoundManager() {
		m_menuBGM = null;
		m_menuFX = null;
		m_clipBGM = new AudioClip[(int)SOUND_RESOURCE.NUM];
	}

	// singleton
	private static rsqSoundManager m_instance = new rsqSoundManager();
	private static readonly object padlock = new object();
	public static rsqSoundManager I{
		get {
			lock(padlock) {
				return m_instance;
			}
		}
	}

	//////////////////////////////////////////////////////////////////////// controllers
	public void SetMenuBGMController(rsqMenuBGMController bgmController){
		m_menuBGM = bgmController;
	}

	public void SetMenuFXController(rsqMenuFXController fxController){
		m_menuFX = fxController;
	}

	public rsqMenuBGMController MENU_BGM{
		get{ return m_menuBGM; }
	}

	public rsqMenuFXController MENU_FX{
		get{ return m_menuFX; }
	}

	//////////////////////////////////////////////////////////////////////// bgm
	public AudioClip GetClip_BGM(SOUND_RESOURCE bgmSource){
		if(bgmSource == SOUND_RESOURCE.NONE || bgmSource == SOUND_RESOURCE.NUM){
			return null;
		}

		if(m_clipBGM[(int)bgmSource] == null){
			m_clipBGM[(int)bgmSource] = Resources.Load(RES_PATH_BGM + bgmSource.ToString()) as AudioClip;
		}
		return m_clipBGM[(int)bgmSource];
	}

	// the opening and the fail music play once; the others loop
	bool IsLoopBGM(SOUND_RESOURCE bgmSource){
		switch(bgmSource){
		case SOUND_RESOURCE.BGM_OPENING:
		case SOUND_RESOURCE.BGM_FAIL:
			return false;
		default:
			return true;
		}
	}

	public void SetMenuBgmPlay(SOUND_RESOURCE bgmSource){
		if(MENU_BGM == null) return;
		MENU_BGM.SetBgmAndPlay(bgmSource, IsLoopBGM(bgmSource));
	}

	public void SetMenuBgmStop(){
		if(MENU_BGM == null) return;
		MENU_BGM.Stop();
	}

	// the main menu music
	public void PlayMenuBGM(){
		SetMenuBgmPlay(SOUND_RESOURCE.BGM_MAIN);
	}

	// called by the BGM controller when a BGM that does not loop has ended
	public void OnEventBgmStop(SOUND_RESOURCE stoppedBgm){
		if(stoppedBgm == SOUND_RESOURCE.BGM_OPENING){
			// after the opening, the main menu music
			PlayMenuBGM();
		}
	}

	//////////////////////////////////////////////////////////////////////// fx
	public void PlayFX(FX_RESOURCE fxType){
		if(MENU_FX == null) return;
		MENU_FX.PlayFX(fxType);
	}

	public void PlayFX(FX_RESOURCE fxType, bool bOnlyNotPlaying){
		if(MENU_FX == null) return;
		MENU_FX.PlayFX(fxType, bOnlyNotPlaying);
	}

	//////////////////////////////////////////////////////////////////////// volume
	// the BGM and FX volume options (rsqFileSystem) to the controllers
	public void RefreshVolume(){
		if(MENU_BGM != null) MENU_BGM.RefreshVolume();
		if(MENU_FX != null) MENU_FX.RefreshVolume();
	}
}
