/*
 * Shop page that, on slide-in, shows the category group and clears the price text. It then builds
 * a custom entrance animation for the background, title and buy button, which
 * CalculateCustomAnimation runs until complete. The point list is shown only on the first live
 * frame, so it appears after the entrance, or at once when StartDirect jumps straight to live.
 * Slide-out uses the base class's default animation.
 */
using UnityEngine;

public class rsqTUX_Proc_Shop : rsqTUX_ProcBase					// 상점 페이지
{
#region VARIABLES
	enum STATE
	{
		ST_READY = 0,
		ST_ANI_IN,
		ST_LIVE,
		ST_ANI_OUT,
		ST_LIVE_OUT,
	}
	
	// 유니티 상에서 설정
	// 제일 상위 주체
	public rsqTUX_GroupBase bgGroup;

	public rsqTUX_GroupBase categoryGroup;
	
	public rsqTUX_Graphic titleGraphic;
	
	public rsqTUX_GroupBase pointListGroup;
	
	public rsqTUX_SlideListAddOn pointListAddOn;
	
	public rsqTUX_GroupBase buyButtonGroup;

	public rsqTUX_Text buy_Price;
	#endregion // VARIABLES
	
	
	
	
	
	#region 모션 처리
	
	// Initial Setting
	protected override void InitializeProcState()
	{
		// Registers the five states and starts in ready.
		AddState((int)STATE.ST_READY, new STATE_FUNC(st_ready));
		AddState((int)STATE.ST_ANI_IN, new STATE_FUNC(st_ani_in));
		AddState((int)STATE.ST_LIVE, new STATE_FUNC(st_live));
		AddState((int)STATE.ST_ANI_OUT, new STATE_FUNC(st_ani_out));
		AddState((int)STATE.ST_LIVE_OUT, new STATE_FUNC(st_live_out));
		SetStartState((int)STATE.ST_READY);
	}
	
	void st_ready()
	{
	}
	void st_ani_in()
	{
		// Runs the custom animation list built in StartLiveInAni rather than the base slide-in.
		CalculateCustomAnimation(Time.deltaTime);
		
		if(m_bAniComplete)
			ChangeObjState((int)STATE.ST_LIVE);
	}
	
	/// <summary>
	/// Shows the point list on the first live frame, whether the page arrived by slide-in or
	/// StartDirect.
	/// </summary>
	void st_live()
	{
		// 최초 프레임에서의 설정
		if(m_bFirstFrame)
		{
			// 상점 리스트 출력
			pointListGroup.Show();
		}
	}
	
	void st_ani_out()
	{
		CalculateBasicAnimation_LiveOut(Time.deltaTime);
		
		if(m_bAniComplete)
			ChangeObjState((int)STATE.ST_LIVE_OUT);
	}
	
	void st_live_out()
	{
	}
	#endregion
	
	
	
	
	#region 외부호출 및 버튼 기능
	public override void InitProc()
	{
	}
	
	public override void StartLiveInAni()
	{
		// 포인트샵 세팅
		SetPointShopSetting();

		// 포인트 페이지 세팅
		SetPointShopPage();


		// Ani Setting
		m_mainGroup.SetRelativeAlpha(0f);
		float startTime = 0.0f;
		float endTime = 0.6f;


		// Called before the list is rebuilt, on every slide-in.
		ClearCustomAni();

		// BG 애니메이션
		AddCustomAni(rsqTUX_AnimationUnit.Create(bgGroup)
			.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0f, 0.3f), 0f, 1f)
			.AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0f, 0.3f), 1.2f, 1f));

		// 타이틀 애니메이션
		AddCustomAni(rsqTUX_AnimationUnit.Create(titleGraphic)
			.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0f, 0.3f), 0.7f, 1f)
			.AddAni_ShaderProperty(rsqTUX_AnimationUnit.MakeTimer_Linear(0f, 0.8f), 0f, 0.99f, "_LineStart")
			.AddAni_Color(rsqTUX_AnimationUnit.MakeTimer_Linear(0f, 0.6f), new Color(0, 0, 1, 1), new Color(1, 1, 1, 1)));
		
		// 구매 버튼 뷰
		AddCustomAni(rsqTUX_AnimationUnit.Create(buyButtonGroup)
			.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.2f, 0.3f), 0f, 1f)
			.AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.2f, 0.3f, 1f), 1.2f, 1f));

		// 구매버튼의 아이템 Description User 설정치 비우기
		buy_Price.SetText(string.Empty);
		
		// Ani State Setting
		m_bAniComplete = false;
		// Completion is reported through m_bAniComplete, which st_ani_in checks each frame before
		// switching to live.
		ChangeObjState((int)STATE.ST_ANI_IN);
	}
	public override void StartLiveOutAni()
	{
		m_bAniComplete = false;
		ChangeObjState((int)STATE.ST_ANI_OUT);
	}
	public override void StartDirect()
	{
		ChangeObjState((int)STATE.ST_LIVE);
	}
	public override void ReadyProcData()
	{
	}
	public void ButtonEvent(params object[] param)
	{
	}
	#endregion
	
	

	
	
	#region 세팅
	// 그룹별 그룹의 출력상태 및 버튼 상태를 세팅
	void SetPointShopSetting()
	{
	}

	// 아이템 구매에 관련된 디테일 셋팅
	void SetPointShopPage()
	{
		// Shows the category group with render and UI unlocked before the entrance animation
		// starts.
		categoryGroup.UnlockRender();
		categoryGroup.UnlockUI();
		categoryGroup.Show(true);
	}
	#endregion
}
