/*
 * A per-scene helper that registers itself with rsqApplication. Each frame it runs input, periodic
 * garbage collection and a landscape orientation check, and it fades a GUITexture curtain in and
 * out around scene changes. Start turns on the opening fade only when isSceneFadeEffect is set and
 * a GUITexture exists, and input is updated only while neither fade is running.
 * ChangeNextSceneAsync records the target level and, when fades are on, starts the closing fade;
 * Update loads the level once that fade ends, or right away when no fade is running.
 */
using UnityEngine;
using System.Collections;

public class rsqSceneSystem : MonoBehaviour {
	public bool isSceneFadeEffect = true;
	public bool isGarbageCollection = true;
	public bool isHideLoadingView = true;
	
	private float m_ctDebugRefresh = 0.0f;
	
	private float m_ctGC = 0.0f;
	
	private int m_prevTouchCount = 0;
	
	private string m_strNextLevel = string.Empty;
	
	private bool m_bLoadNextLevel = false;
	
	private float m_tStartFadeLength = 0.5f;
	private bool m_bStartFade = false;
	private float m_tStartFade = 0.0f;
	
	private float m_tEndFadeLength = 0.3f;
	private bool m_bEndFade = false;
	private bool m_bEndFade_Complete = false;
	private float m_tEndFade = 0.0f;
	
	private GUITexture m_guiTexture;
	/// <summary>
	/// Both curtain colors are white and differ only in alpha: 0.5 and 0.
	/// </summary>
	private Color m_colorCutton_Opacity = new Color(1.0f, 1.0f, 1.0f, 0.5f);
	private Color m_colorCutton_Transparent = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	
	private bool m_bFirstFrame = true;
	
	private float m_tCheckScreenRotation = 0.0f;
	/// <summary>
	/// Seconds the device must report a landscape side that the screen is not using before the
	/// screen is switched to that side.
	/// </summary>
	private float m_tCheckScreenRotation_Length = 1.0f;
	
	
	// Use this for initialization
	void Start () {
		m_ctDebugRefresh = 0.0f;
		m_ctGC = 0.0f;
		m_prevTouchCount = 0;
				
		rsqApplication.I.SetSceneSystem(this);
		
		// guiTexture may be null; each use of m_guiTexture below checks for null first.
		m_guiTexture = guiTexture;
		
		if( isSceneFadeEffect && m_guiTexture != null ) {
			m_bStartFade = true;
			m_guiTexture.enabled = true;
		}
		else {
			if(m_guiTexture != null){
				m_guiTexture.enabled = false;
			}
			m_bStartFade = false;
		}
		
		m_bFirstFrame = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Runs once per scene, on the first Update: optionally hides native views, then resets
		// touch input.
		if(m_bFirstFrame){
			
			if(isHideLoadingView){
				rsqApplication.I.NATIVE.HideAllView();
			}
			
			m_bFirstFrame = false;
			
			rsqInput.I.InitTouch();
		}
		
		// Input, garbage collection and the orientation check are all paused while either fade
		// runs.
		if(m_bEndFade == false && m_bStartFade == false) {
			rsqInput.I.Update();
			
			m_prevTouchCount = rsqInput.I.GetTouchCount();
			
			if(isGarbageCollection) {
				// Collects every 30 seconds of frame time; subtracting 30 keeps the leftover, so
				// 30.02 leaves 0.02 toward the next collection.
				m_ctGC += Time.deltaTime;
				if(m_ctGC > 30.0f) {
					System.GC.Collect();
					m_ctGC -= 30.0f;
				}
			}
			
			// 카메라 인풋 먹통 오류땜에 넣는 코드
			if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft){
				if(m_tCheckScreenRotation < m_tCheckScreenRotation_Length){
					m_tCheckScreenRotation += Time.deltaTime;
				}else{
					m_tCheckScreenRotation = 0.0f;
					Screen.orientation = ScreenOrientation.LandscapeLeft;
				}
			}else if(Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight){
				if(m_tCheckScreenRotation < m_tCheckScreenRotation_Length){
					m_tCheckScreenRotation += Time.deltaTime;
				}else{
					m_tCheckScreenRotation = 0.0f;
					Screen.orientation = ScreenOrientation.LandscapeRight;
				}
			}
		}
		
		if(m_bStartFade){
			m_tStartFade += Time.deltaTime;
			
			// Fades the curtain from half opacity to transparent over m_tStartFadeLength (0.5 s).
			if(m_tStartFade < m_tStartFadeLength){
				if(m_guiTexture != null){
					m_guiTexture.color = rsqFunc.Interpolation_Acc(m_colorCutton_Opacity, m_colorCutton_Transparent, m_tStartFade, m_tStartFadeLength, -1.0f);
				}
			}
			else{
				// When the opening fade ends, touch state is reset again and the curtain is
				// hidden, which lets input run from the next frame.
				rsqInput.I.InitTouch();
				
				m_bStartFade = false;
				
				if(m_guiTexture != null){
					m_guiTexture.enabled = false;
				}
			}
		}
		else if(m_bLoadNextLevel) {
			// Closing fade: the curtain goes from transparent to half opacity over
			// m_tEndFadeLength, is then set to exactly that color and marked complete, so the next
			// frame loads the level.
			if(m_bEndFade && m_bEndFade_Complete == false) {
				m_tEndFade += Time.deltaTime;
				
				if(m_tEndFade < m_tEndFadeLength){
					if(m_guiTexture != null){
						m_guiTexture.color = rsqFunc.Interpolation_Acc(m_colorCutton_Transparent, m_colorCutton_Opacity, m_tEndFade, m_tEndFadeLength, -1.0f);
					}
				}
				else{
					if(m_guiTexture != null){
						m_guiTexture.color = m_colorCutton_Opacity;
					}
					
					m_bEndFade_Complete = true;
				}
			}
			else{
				// Reached after the closing fade completes, or at once when no closing fade was
				// started; the native loading indicator is shown only when fades are on.
				if(isSceneFadeEffect) {
					rsqApplication.I.NATIVE.ShowLoadingIndicator();
				}
				
				Application.LoadLevel(m_strNextLevel);
			}
		}
		
		
	}
	// for BaseSystem
	public void ChangeNextSceneAsync(string nextScene) {
		m_strNextLevel = nextScene;
		
		m_bLoadNextLevel = false;
		
		m_bLoadNextLevel = true;
		
		if(isSceneFadeEffect) {
			SetFadeOutEffect();
		}
	}
	/// <summary>
	/// Loads the level inside this call, with no fade.
	/// </summary>
	public void ChangeNextSceneAsync_Direct(string nextScene) {
		m_strNextLevel = nextScene;
		m_bLoadNextLevel = false;
		
		m_bLoadNextLevel = true;
		
		Application.LoadLevel(m_strNextLevel);
	}
	private IEnumerator LoadNextLevel_Crt(string nextScene) {
		AsyncOperation async = Application.LoadLevelAsync(nextScene);
		yield return async;
		
		while (!m_bLoadNextLevel) {
			if (async.isDone) {
				m_bLoadNextLevel = true;
				
				StopAllCoroutines();
				yield return true;
			}
			else {
				yield return new WaitForSeconds(0.3f);
			}
		}
	}
	/// <summary>
	/// Starts the closing fade from an enabled, transparent curtain with its timer reset; Update
	/// runs it only while m_bLoadNextLevel is set.
	/// </summary>
	public void SetFadeOutEffect() {
		m_bEndFade = true;
		m_bEndFade_Complete = false;
		
		if(m_guiTexture != null){
			m_guiTexture.enabled = true;
			m_guiTexture.color = m_colorCutton_Transparent;
		}
		
		m_tEndFade = 0.0f;
	}
	/// <summary>
	/// True once the closing fade has reached its end color; it stays true until SetFadeOutEffect
	/// starts another fade.
	/// </summary>
	public bool IsFadeOutClear() {
		return m_bEndFade_Complete;
	}
	/// <summary>
	/// Sets the closing fade length used by later fades; InitFadeOutTime restores the 0.3 second
	/// default.
	/// </summary>
	public void SetFadeOutTime(float tFadeOut) {
		m_tEndFadeLength = tFadeOut;
	}
	public void InitFadeOutTime() {
		m_tEndFadeLength = 0.3f;
	}
	
}
