/*
 * Groups a popup's background, loading mark, images, buttons, 3D texts and text boxes under one
 * object, and gives callers index-based access to each group. Its two-state machine moves from
 * ST_HIDE to ST_LIVE straight away, and on entering ST_LIVE every button and text box recomputes
 * its touch area; SetPos does the same after a move. Selecting buttons and text boxes is
 * exclusive: turning one on turns the rest of its group off and records its index.
 */
using UnityEngine;

public class rsqPopupContainer : rsqUnity {
	/**
	 * @enum
	 * @brief FSM 상태
	 */
	private enum STATE {
		ST_HIDE,
		ST_LIVE,
	}
	
	public rsqMeshController componentBG;
	public rsqMeshGroupController componentLoadingMark;
	
	public rsqMeshController[] componentImg;
	public rsqUIButtonController[] componentBtn;
	public rsq3DTextController[] componentText;
	public rsqUIButtonController[] componentTextBox;
	
	public POPUP_TYPE popupType;
	
	public Vector3 basePosition = new Vector3(0.0f, 0.0f, 0.5f);
	
	/// <summary>
	/// Index of the button last turned on by OnButton; -1 before any selection and after
	/// OffAllButton.
	/// </summary>
	private int m_iBtn = -1;
	private int m_iTextBox = -1;
	
	
	// 기본 오버라이드
	protected override void Initialize() {
		AddState((int)STATE.ST_HIDE, new STATE_FUNC(st_hide));
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		
		m_bIgnoreModal = true;
		
		SetStartState((int)STATE.ST_HIDE);
	}
	
	// FSM : STATE.ST_HIDE
	private void st_hide() {
		ChangeObjState((int)STATE.ST_LIVE);
	}
	
	// FSM : STATE.ST_LIVE
	private void st_live() {
		if(m_bFirstFrame){
			foreach(rsqUIButtonController child in componentBtn){
				child.SetProjectTouchArea();
			}
			foreach(rsqUIButtonController child in componentTextBox){
				child.SetProjectTouchArea();
			}
		}
	}
	
	
	// 클라이언트 인터페이스 함수
	public void SetPos(Vector3 pos){
		if( m_transform == null ) {
			m_transform = transform;
		}
		
		// Translates by the difference to the target world position, so the container ends up
		// exactly at pos; touch areas are then recomputed to follow the new position.
		m_transform.Translate(pos-m_transform.position, Space.World);
		
		foreach(rsqUIButtonController child in componentBtn){
			child.SetProjectTouchArea();
		}
		foreach(rsqUIButtonController child in componentTextBox){
			child.SetProjectTouchArea();
		}
	}
	
	public POPUP_TYPE GetPopupType(){
		return popupType;
	}
	
	/// <summary>
	/// With an index outside the array, every button is turned off and m_iBtn keeps its previous
	/// value.
	/// </summary>
	public void OnButton(int index){
		for(int i=0; i<componentBtn.Length; ++i) {
			if( i == index ) {
				m_iBtn = index;
				componentBtn[i].On();
			}
			else {
				componentBtn[i].Off();
			}
		}
	}
	
	public void OffAllButton(){
		for(int i=0; i<componentBtn.Length; ++i) {
			componentBtn[i].Off();
		}
		
		m_iBtn = -1;
	}
	
	/// <summary>
	/// An index outside componentBtn returns TOUCH_STATE.NUM__ACTIVED_STATE instead of throwing.
	/// </summary>
	public TOUCH_STATE GetButtonState(int index){
		if( index >= 0 && index < componentBtn.Length ) {
			return componentBtn[index].GetButtonTouchState();
		}
		
		return TOUCH_STATE.NUM__ACTIVED_STATE;
	}
	
	/// <summary>
	/// The parameterless overloads here and below all act on index 0.
	/// </summary>
	public TOUCH_STATE GetButtonState(){
		return GetButtonState(0);
	}
	
	public void SetText(int index, string text){
		if( index >= 0 && index < componentText.Length ) {
			componentText[index].SetText(text);
		}
	}
	
	public void SetText(string text){
		SetText(0, text);
	}
	
	/// <summary>
	/// Returns string.Empty for an index outside componentText; GetTBox_Text does the same for
	/// componentTextBox.
	/// </summary>
	public string GetText(int index){
		if( index >= 0 && index < componentText.Length ) {
			return componentText[index].GetText();
		}
		return string.Empty;
	}
	
	public string GetText(){
		return GetText(0);
	}
	
	
	public void SetTBox_Text(int index, string text){
		if( index >= 0 && index < componentTextBox.Length ) {
			componentTextBox[index].SetText(text);
		}
	}
	
	public void SetTBox_Text(string text){
		SetTBox_Text(0, text);
	}
	
	public string GetTBox_Text(int index){
		if( index >= 0 && index < componentTextBox.Length ) {
			return componentTextBox[index].GetText();
		}
		return string.Empty;
	}
	
	public string GetTBox_Text(){
		return GetTBox_Text(0);
	}
	
	/// <summary>
	/// Same exclusive selection as OnButton, tracked in m_iTextBox; an index outside the array
	/// turns every text box off.
	/// </summary>
	public void OnTBox(int index){
		for(int i=0; i<componentTextBox.Length; ++i) {
			if( i == index ) {
				m_iTextBox = index;
				componentTextBox[i].On();
			}
			else {
				componentTextBox[i].Off();
			}
		}
	}
	
	public void OffAllTBox(){
		for(int i=0; i<componentTextBox.Length; ++i) {
			componentTextBox[i].Off();
		}
		
		m_iTextBox = -1;
	}
	
	public TOUCH_STATE GetTBoxState(int index){
		if( index >= 0 && index < componentTextBox.Length ) {
			return componentTextBox[index].GetButtonTouchState();
		}
		
		return TOUCH_STATE.NUM__ACTIVED_STATE;
	}
	
	
	/// <summary>
	/// Makes the container modal, then shows each part, skipping the background and loading mark
	/// when they are null; buttons and text boxes are also re-enabled and made modal one by one.
	/// </summary>
	public void Show(){
		SetModalOption(true);
		
		if(componentBG != null){
			componentBG.Show();
		}
		
		if(componentLoadingMark != null){
			componentLoadingMark.Show();
		}
		
		foreach(rsqMeshController child in componentImg){
			child.Show();
		}
		foreach(rsqUIButtonController child in componentBtn){
			child.enabled = true;
			child.SetModalOption(true);
			child.Show();
		}
		foreach(rsq3DTextController child in componentText){
			child.Show();
		}
		foreach(rsqUIButtonController child in componentTextBox){
			child.enabled = true;
			child.SetModalOption(true);
			child.Show();
		}
	}
	
	public void Destroy(){
		DestroyMySelf();
	}
}
