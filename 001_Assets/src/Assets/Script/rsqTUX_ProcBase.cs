using UnityEngine;
using System.Collections.Generic;




public class rsqTUX_ProcBase : rsqUnity{

	/** 프로세서를 관리하는 메인 그룹 */
	protected	rsqTUX_MainGroup				m_mainGroup;

	/** TUX GUI를 관리하는 매니저, SetTUXManager에서 설정 */
	protected	rsqTUX_Manager					m_manager;

	/** 프로세서의 상태 설정을 위한 타이머 */
	protected	float							m_tAni;
	protected	float							m_tAniLength;
	protected	float							m_accAni;

	// = = = = = = = = = = = = = = = = = = = = = = =
	//	자주 사용하는 애니메이션 관련 변수
	// = = = = = = = = = = = = = = = = = = = = = = =
	/** 알파 애니메이션 */
	protected	float							m_alpha_A;

	protected	Vector3							m_angle_A;
	protected	Vector3							m_angle_B;
	protected	Vector3							m_angle_Org;

	protected	bool							m_bAni;
	protected	bool							m_bAniComplete;


	// = = = = = = = = = = = = = = = = = = = = = = =
	//	TUX GUI 시스템 상속용
	// = = = = = = = = = = = = = = = = = = = = = = =
	public	bool							isTotalAni_LiveIn = true;
	public	bool							isTotalAni_LiveOut = true;

	public	float							timeAni_LiveIn = 1.0f;
	public	float							accAni_LiveIn = -1.0f;
	public	float							timeAni_LiveOut = 1.0f;
	public	float							accAni_LiveOut = -1.0f;

	/** Live 상태의 각도 */
	public	Vector3							angle_Live = new Vector3( 0, 0, 0 );
	public	Vector3							angle_Live_In = new Vector3( 0, 60, 0 );
	public	Vector3							angle_Live_Out = new Vector3( 0, -60, 0 );

	/** 정지상태로 대기하도록 명령, true이면 대기 */
	protected	bool							m_bWait = true;

	/** 목적 알파 값, 애니메이션 값 */
	protected	float							m_alpha_B = 1.0f;

	/** 손쉽게 커스텀하게 애니메이션 시키고 싶을 때 */
	protected	List<rsqTUX_AnimationUnit>		m_lCustomAni = new List<rsqTUX_AnimationUnit>();

	/** 손쉽게 연속적으로 애니메이션 시키고 싶을 때 */
	protected	List<rsqTUX_LoopAni>			m_lLoopAni = new List<rsqTUX_LoopAni>();

	/** 반복 애니메이션 존재 여부 */
	private		bool							m_bAnyLoopAni = false;


	protected override void Initialize(){
		// rsqTUX_MainGroup must sit on the same GameObject. EndProc, InitBasicAngle and the basic
		// animations dereference it.
		m_mainGroup = transform.GetComponent<rsqTUX_MainGroup>();

		InitializeProcState();
	}
	/** 기존 Initialize()에 들어 있던 상태 초기화 코드 */
	protected virtual void InitializeProcState(){
	}



	/** 자신이 일을 다 끝났을 때 호출 */
	protected void EndProc(){
		m_mainGroup.EndUI();
	}



	/** 대기중이던 UI 또는 프로세서를 구동시킨다. */
	public void ReadyToUpdate(){
		m_bWait = false;
	}


	public virtual void InitProc(){
	}




	/** 프로세서가 실행되어 동작을 시작할 때 호출 */
	public virtual void StartLiveInAni(){
		// The default marks the animation complete at once, so code waiting on IsAniComplete does
		// not stall when this is not overridden.
		m_bAniComplete = true;
	}

	/** 프로세서 동작이 끝나 제거되기 직전 호출 */
	public virtual void StartLiveOutAni(){
		m_bAniComplete = true;
	}

	/** 프로세서 실행 시점에 실행하기 위함 */
	public virtual void ReadyProcData(){
	}

	/** 다시 프로세서가 동작될 때 호출, 프로세서 상태 초기화 */
	public virtual void StartDirect(){
	}

	/**
	 * 프로세서가 호출되지 않아도 자동 실행되도록 설정하는 함수.
	 * @param listAddOn 해당 AddOn을 구성하는 SlideLIst 정보
	 * @return 자동 실행 가능 여부
	 */
	public virtual bool IsAutoStartAvailableList( rsqTUX_SlideListAddOn listAddOn ){
		return true;
	}


	/** 전달받은 정수 파라미터에 따라 프로세서 작동시키기 */
	public virtual void SetMessage( int param ){
	}


	/** 전달받은 색상값으로 Color 값 변경시키기 */
	public virtual void Event_GlobalColorChange( params object[] param ){
	}


	/** 프로세서가 스택에서 물러나면서 정지하기에 끝과 동시에 호출되는 함수 */
	public virtual void ResumeProcData(){
	}


	public bool IsAniComplete(){
		return m_bAniComplete;
	}



	public void InitBasicAngle(){
		m_angle_A = angle_Live;
		m_angle_B = angle_Live;
		m_angle_Org = angle_Live;
		m_mainGroup.SetAngle( m_angle_Org );
	}


	/**
	 * m_mainGroup의 타겟을 중심으로 애니메이션 시키는 함수
	 * 애니메이션의 시작은 m_bFirstFrame으로 판단한다. */
	protected void CalculateBasicAnimation_LiveIn( float tDelta ){
		// Setup runs only while m_bFirstFrame is true, so the animation restarts whenever that
		// flag is set.
		if( m_bFirstFrame == true ){
			m_tAni = 0;
			m_bAni = true;
			m_bAniComplete = false;
			m_tAniLength = timeAni_LiveIn;
			m_accAni = accAni_LiveIn;

			m_alpha_A = 0.0f;
			m_alpha_B = 1.0f;

			m_angle_A = angle_Live_In;
			m_angle_B = angle_Live;
			m_angle_Org = angle_Live;
			// LiveIn lifts any render lock and shows the group. LiveOut does not hide it and only
			// fades to alpha 0.
			m_mainGroup.UnlockRender();
			m_mainGroup.Show();
		}

		if( m_bAni == true ){
			CalculateBasicAnimation( tDelta );
		}
	}


	/**
	 * m_mainGroup의 타겟을 중심으로 애니메이션 시키는 함수
	 * 애니메이션의 시작은 m_bFirstFrame으로 판단한다. */
	protected void CalculateBasicAnimation_LiveOut( float tDelta ){
		if( m_bFirstFrame == true ){
			m_tAni = 0;
			m_bAni = true;
			m_bAniComplete = false;
			m_tAniLength = timeAni_LiveOut;
			m_accAni = accAni_LiveOut;

			m_alpha_A = 1.0f;
			m_alpha_B = 0.0f;

			m_angle_A = angle_Live;
			m_angle_B = angle_Live_Out;
			m_angle_Org = angle_Live;
		}
		if( m_bAni == true ){
			CalculateBasicAnimation( tDelta );
		}
	}


	private void CalculateBasicAnimation( float tDelta ){
		m_tAni += tDelta;

		// A zero or negative length completes on the first call. On completion, alpha snaps to
		// m_alpha_B but the angle snaps to m_angle_Org (angle_Live), not m_angle_B. LiveOut
		// therefore ends at alpha 0 with angle_Live.
		if( m_tAni < m_tAniLength ){
			float a = m_tAni;
			float b = m_tAniLength;

			m_mainGroup.SetRelativeAlpha( rsqFunc.Interpolation_Acc( m_alpha_A, m_alpha_B, a, b, m_accAni ) );
			m_mainGroup.SetAngle( rsqFunc.Interpolation_Acc( m_angle_A, m_angle_B, a, b, m_accAni ) );
		}
		else{
			m_mainGroup.SetRelativeAlpha( m_alpha_B );
			m_mainGroup.SetAngle( m_angle_Org );

			m_tAni = 0;
			m_bAni = false;
			m_bAniComplete = true;
		}
	}



	/** 커스텀 애니메이션 초기화 */
	protected void ClearCustomAni(){
		m_lCustomAni.Clear();
	}

	/** 커스텀 애니메이션 추가 */
	protected void AddCustomAni( rsqTUX_AnimationUnit animationUnit ){
		m_lCustomAni.Add( animationUnit );
	}


	/** 커스텀 애니메이션 업데이트 */
	protected void CalculateCustomAnimation( float tDelta ){
		if( m_bFirstFrame == true ){
			m_tAni = 0.0f;
			m_bAni = true;
			m_bAniComplete = false;

			for( int i=0; i<m_lCustomAni.Count; i++ ){
				m_lCustomAni[i].StartUpdate();
			}
		}

		if( m_bAni == true ){
			m_tAni += tDelta;
			// Completion requires every unit to report IsComplete. An empty list completes on the
			// first update.
			bool bComplete = true;

			for( int i=0; i<m_lCustomAni.Count; i++ ){
				m_lCustomAni[i].Update( tDelta );
				if( m_lCustomAni[i].IsComplete == false ){
					bComplete = false;
				}
			}

			if( bComplete == true ){
				m_tAni = 0.0f;
				m_bAni = false;
				m_bAniComplete = true;
			}
		}
	}



	/* - - - - - - - - - - - - -
	 * 반복 애니메이션
	- - - - - - - - - - - - - */

	/** 반복 애니메이션 초기화 */
	protected void ClearLoopAni(){
		m_lLoopAni.Clear();
		m_bAnyLoopAni = false;
	}


	/** 반복 애니메이션 추가 */
	protected void AddLoopAni( rsqTUX_LoopAni loopAnimation ){
		m_lLoopAni.Add( loopAnimation );
		m_bAnyLoopAni = true;
	}


	/** 반복 애니메이션 초기화 및 시작 */
	protected void Play_AllLoopAni(){
		for( int i=0; i<m_lLoopAni.Count; i++ ){
			m_lLoopAni[i].Play();
		}
	}


	/** 반복 애니메이션 중지 */
	protected void Stop_AllLoopAni(){
		for( int i=0; i<m_lLoopAni.Count; i++ ){
			m_lLoopAni[i].Stop();
		}
	}


	/** 반복 애니메이션 일시 중지 */
	protected void Pause_AllLoopAni(){
		for( int i=0; i<m_lLoopAni.Count; i++ ){
			m_lLoopAni[i].Pause();
		}
	}


	/** 반복 애니메이션 이어서 진행 */
	protected void Resume_AllLoopAni(){
		for( int i=0; i<m_lLoopAni.Count; i++ ){
			m_lLoopAni[i].Resume();
		}
	}


	/** 반복 애니메이션 업데이트 */
	protected void UpdateLoopAnimation(){
		// m_bAnyLoopAni is only kept in step through AddLoopAni and ClearLoopAni, not through
		// direct list edits.
		if( m_bAnyLoopAni == true ){
			for( int i=0; i<m_lLoopAni.Count; i++ ){
				m_lLoopAni[i].Update();
			}
		}
	}



	public void SetTUXManager( rsqTUX_Manager TUXManager ){
		m_manager = TUXManager;
	}


	/** 프로세서 작동 가능이라면 true */
	protected bool IsProcAvailable(){
		return !m_bWait;
	}
}
