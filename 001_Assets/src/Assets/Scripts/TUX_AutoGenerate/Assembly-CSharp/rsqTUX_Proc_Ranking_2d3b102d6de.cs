/*
 * Ranking page that, on slide-in, highlights the single or multi category button and shows its
 * groups. It then builds a staggered entrance animation that CalculateCustomAnimation runs until
 * it completes, before the page goes live. ReadyProcData requests both ranking kinds with
 * UpdateRanking as the callback, which reloads rankingList only while the page is live. Slide-out
 * uses the base class's default animation.
 */
using UnityEngine;

public class rsqTUX_Proc_Ranking : rsqTUX_ProcBase					// 랭킹리스트 페이지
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
	public rsqTUX_GroupBase bgGroup;
	public rsqTUX_GroupBase categoryGroup;
	public rsqTUX_ButtonGroup[] btnCategory;
	public rsqTUX_Graphic titleGraphic;
	public rsqTUX_GroupBase tableGroup;
	public rsqTUX_GroupBase tableHeadGroup;
	public rsqTUX_Graphic[] tableHeadField = new rsqTUX_Graphic[3];
	public rsqTUX_GroupBase rankListGroup;
	public rsqTUX_SlideListAddOn rankListAddOn;
	public rsqTUX_GroupBase tableBottomGroup;
	public rsqTUX_ButtonGroup btnTable_TopRank;
	public rsqTUX_ButtonGroup btnTable_MyRank;
	
	// 값을 연동으로 하는 컴포넌트
	public rsqTUX_AddOn_RankingList rankingList;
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

	void st_live()
	{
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
		// 카테고리 설정
		SetRankingSetting();

		// 랭킹 세팅
		SetRankingPage();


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

		// 카테고리 버튼 애니메이션
		startTime = 0.0f;
		endTime = 0.4f;
		// Each category button starts 0.1 s after the previous one while the second timer argument
		// stays 0.4; with two buttons the starts are 0.0 and 0.1. The category setup indexes [0]
		// and [1], so at least two buttons are needed.
		for(int i=0; i<btnCategory.Length; i++)
		{
			AddCustomAni(rsqTUX_AnimationUnit.Create(btnCategory[i])
				.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(startTime, endTime, 1f), 0f, 1f)
				.AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(startTime, endTime, 0.9f, 1.5f), 0.1f, 1f));
			startTime += 0.1f;
		}

		// 타이틀 애니메이션
		AddCustomAni(rsqTUX_AnimationUnit.Create(titleGraphic)
			.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0f, 0.3f), 0.7f, 1f)
			.AddAni_ShaderProperty(rsqTUX_AnimationUnit.MakeTimer_Linear(0f, 0.8f), 0f, 0.99f, "_LineStart")
			.AddAni_Color(rsqTUX_AnimationUnit.MakeTimer_Linear(0f, 0.6f), new Color(0, 0, 1, 1), new Color(1, 1, 1, 1)));

		// 테이블 헤드 애니메이션
		startTime = 0.1f;
		endTime = 0.3f;
		// Head fields start at 0.1, 0.2 and 0.3 against a fixed second argument of 0.3.
		for(int i=0; i<tableHeadField.Length; i++)
		{
			AddCustomAni(rsqTUX_AnimationUnit.Create(tableHeadField[i])
				.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(startTime, endTime), 0, 1f)
				.AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(startTime, endTime, 0.9f, 1.3f), 0.7f, 1f));
			startTime += 0.1f;
		}

		// 테이블 아래쪽 버튼 애니메이션
		startTime = 0.25f;
		endTime = 0.3f;
		AddCustomAni(rsqTUX_AnimationUnit.Create(btnTable_TopRank)
			.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(startTime, endTime), 0, 1f)
			.AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(startTime, endTime, 0.9f, 1.3f), 0.7f, 1f));

		// Starts the my-rank button at 0.35, 0.1 after the top-rank button, with the same second
		// argument of 0.3.
		startTime += 0.1f;
		AddCustomAni(rsqTUX_AnimationUnit.Create(btnTable_MyRank)
			.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(startTime, endTime), 0, 1f)
			.AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(startTime, endTime, 0.9f, 1.3f), 0.7f, 1f));

		// Ani State Setting
		m_bAniComplete = false;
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
		// Single and multi rankings are requested separately, and each completion calls
		// UpdateRanking.
		rsqFileUserRank.I.RequestUpdate_Single(UpdateRanking);
		rsqFileUserRank.I.RequestUpdate_Multi(UpdateRanking);
	}
	
	public void UpdateRanking()
	{
		// A reply that arrives outside the live state does not trigger a reload from this
		// callback.
		if(GetObjState() == (int)STATE.ST_LIVE)
			rankingList.ReloadList();
	}
	#endregion




	
	#region 세팅
	// 그룹별 그룹의 출력상태 및 버튼 상태를 세팅
	void SetRankingSetting()
	{
		// 카테고리 세팅
		if(rankingList.IsSingleRanking())
			btnCategory[0].On();
		else
			btnCategory[1].On();
	}

	// 아이템 구매에 관련된 디테일 셋팅
	void SetRankingPage()
	{
		// Repeats the category selection made by SetRankingSetting, then shows each group with
		// render and UI unlocked.
		categoryGroup.UnlockRender();
		categoryGroup.UnlockUI();
		categoryGroup.Show(true);
		if(rankingList.IsSingleRanking())
			btnCategory[0].On();
		else
			btnCategory[1].On();

		tableHeadGroup.UnlockRender();
		tableHeadGroup.UnlockUI();
		tableHeadGroup.Show(true);

		tableBottomGroup.UnlockRender();
		tableBottomGroup.UnlockUI();
		tableBottomGroup.Show(true);

		// The rank list group has only its render unlocked, not its UI.
		rankListGroup.UnlockRender();
		rankListGroup.Show();
	}
	#endregion
}
