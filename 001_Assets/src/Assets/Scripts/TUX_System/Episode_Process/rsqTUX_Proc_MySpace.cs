/*
 * Drives the personal-space screen, which shows the player's profile, play statistics or quests
 * one category at a time. InitializeProcState registers a state machine with ready, animate-in,
 * live, animate-out and live-out steps. StartLiveInAni fills the widgets through
 * SetMySpaceSetting, sets tab visibility through SetMySpacePage, queues the entry animations and
 * then enters the animate-in state. The shared field m_category decides which tab both helpers
 * fill and show; the category buttons and ReadyProcData change it, and the live state rereads it
 * whenever the cached profile values differ. Rank values that are still unknown start requests
 * whose completion calls UpdateMySingleRank to rewrite the rank texts.
 */
using UnityEngine;

public class rsqTUX_Proc_MySpace : rsqTUX_ProcBase {
	/// <summary>
	/// Values are cast to int and registered as state ids in InitializeProcState; ST_LIVE_OUT has
	/// an empty handler, so the process stays idle there after its exit animation.
	/// </summary>
	private enum STATE
	{
		ST_READY,
		ST_ANI_IN,
		ST_LIVE,
		ST_ANI_OUT,
		ST_LIVE_OUT,
	}
	
	//////////////////////////////////////////////////
	// 사용자 정보 정의부 - BEGIN

	// 내 공간 카테고리 정의
	private enum MYSPACE_CATEGORY
	{
		/// <summary>
		/// The numeric order PROFILE 0, SCORE 1, QUEST 2 doubles as the index into btnCategory, so
		/// the button array must follow the same order and hold at least three entries.
		/// </summary>
		PROFILE,			// 프로파일 정보 및 기록
		SCORE,				// 사용자 플레이 기록
		QUEST,				// 퀘스트 관련 정보
	}
	
	// 싱글 최고랭크 정의
	private const int RANK_TEXT__SINGLE = 0;
	/// <summary>
	/// Both constants index tab1_curPlayerRank, which is created with exactly two slots.
	/// </summary>
	private const int RANK_TEXT__MULTI = 1;
	
	// 사용자 기록 텍스트
	private enum TEXT_DATA__SINGLE_RECORD
	{
		/// <summary>
		/// Each member indexes scoreText_SingleRecord, so that array needs NUM (five) entries.
		/// </summary>
		PLAY_TIME,
		PLAY_COUNT,
		MOST_PLAYED_MUSIC,
		MOST_SCORED_MUSIC,
		TOTAL_RANK,
		
		NUM
	}
	
	// 싱글 최고 랭크 텍스트 데이터
	private enum TEXT_DATA__SINGLE_RANK
	{
		/// <summary>
		/// Members index scoreText_SingleRank: 0 is the rank heading, 1 to 7 the SSS to F counts, 8
		/// the recent-play heading and 9 to 13 the dates of the five latest records, so the array
		/// needs NUM (fourteen) entries.
		/// </summary>
		TEXT_1_RANK,
		SSS,
		SS,
		S,
		A,
		B,
		C,
		F,
		TEXT_2_ACC,
		DATE_1,
		DATE_2,
		DATE_3,
		DATE_4,
		DATE_5,
		
		NUM
	}
	
	// 사용자 정보 정의부 - END
	//////////////////////////////////////////////////

	// 전체 배경
	public rsqTUX_GroupBase bgGroup;

	// 카테고리
	public rsqTUX_GroupBase categoryGroup;
	public rsqTUX_ButtonGroup[] btnCategory;
	public rsqTUX_Graphic titleGraphic;
	
	// 카테고리 1. 프로파일
	public rsqTUX_GroupBase tab1_Profile;
	
	public rsqTUX_GroupBase userInfoGroup;
	public rsqTUX_Graphic expGauge_Frame;
	public rsqTUX_Graphic expGauge_Bar;
	public rsqTUX_Text userNickName;
	public rsqTUX_Text userLevel;
	
	public rsqTUX_GroupBase userPictureGroup;
	public rsqTUX_Graphic userPicture;
	public rsqTUX_ButtonGroup button_ChangePicture;

	public rsqTUX_Text[] tab1_curPlayerRank = new rsqTUX_Text [ 2 ];	//< 플레이어 랭킹
	
	public rsqTUX_GroupBase[] tab1_mostPlayedGroup;
	public rsqTUX_Graphic[] tab1_mostPlayedImage;
	public rsqTUX_Graphic tab1_mostPlayedBG;
	public rsqTUX_Text tab1_mostPlayed_Text;
	
	// 카테고리 2. 스코어
	public rsqTUX_GroupBase tab2_Score;
	public rsqTUX_SlideListAddOn list_Score;

	public rsqTUX_GroupBase scoreGroup_SingleRecord;
	public rsqTUX_GroupBase scoreGroup_SingleRank;
	public rsqTUX_Text[] scoreText_SingleRecord;
	
	public rsqTUX_Text scoreText_MostPlayedMusic_Title;
	public rsqTUX_Text scoreText_MostPlayedMusic_Num;
	public rsqTUX_Graphic scoreImage_MostPlayedMusic_Album;
	
	public rsqTUX_Text scoreText_MostScoredMusic_Title;
	public rsqTUX_Text scoreText_MostScoredMusic_Num;
	public rsqTUX_Graphic scoreImage_MostScoredMusic_Album;
	
	public rsqTUX_Text[] scoreText_SingleRank;
	/// <summary>
	/// One bar per rank from SSS to F, in the same order as the ranks array in SetMySpaceSetting;
	/// only the Y scale is changed.
	/// </summary>
	public rsqTUX_GroupBase[] scoreGroup_RankGraphBar = new rsqTUX_GroupBase[7];
	public rsqTUX_GroupBase scoreGroup_RankGraphGroup;
	public Vector2 scoreGroup_RankGraphMaxScale;
	public rsqTUX_GraphGroup scoreGroup_AccGraph;
	
	// 카테고리 3. 퀘스트
	public rsqTUX_GroupBase tab3_Quest;
	public rsqTUX_SlideListAddOn list_Quest;

	/// <summary>
	/// Defaults to PROFILE as the enum's zero value; only ReadyProcData and ButtonEvent_Category
	/// change it.
	/// </summary>
	private MYSPACE_CATEGORY m_category;
	
	//////////////////////////////////////////////////
	// 사용자의 최근 프로필 그림을 업데이트 할 때, 비교 용도로 사용
	private string m_prevProfileImageFile = string.Empty;
	/// <summary>
	/// Both cached values start empty, so if the saved image path or nickname is non-empty, the
	/// first live frame sees a difference and refreshes the page once.
	/// </summary>
	private string m_prevProfileNickName = string.Empty;
	
	//////////////////////////////////////////////////
	// 상태 정의부
	protected override void InitializeProcState ()
	{
		AddState(	( int )STATE.ST_READY, 			new STATE_FUNC(st_ready)	);
		AddState(	( int )STATE.ST_ANI_IN, 		new STATE_FUNC(st_ani_in)	);
		AddState(	( int )STATE.ST_LIVE, 			new STATE_FUNC(st_live)		);
		AddState(	( int )STATE.ST_ANI_OUT, 		new STATE_FUNC(st_ani_out)	);
		AddState(	( int )STATE.ST_LIVE_OUT, 		new STATE_FUNC(st_live_out)	);
		
		SetStartState(( int )STATE.ST_READY);
	}

	private void st_ready()
	{
		// The main group is unlocked only long enough to hide it, then locked again so nothing
		// renders before an entry path starts.
		m_mainGroup.UnlockRender(); 
		m_mainGroup.Hide(true);
		m_mainGroup.LockRender();
	}
	
	private void st_ani_in()
	{
		CalculateCustomAnimation(Time.deltaTime);
		
		// Stays here, advancing the queued animations by the frame's delta time, until the
		// completion flag turns true.
		if(m_bAniComplete ==true)
		{
			ChangeObjState(( int )STATE.ST_LIVE);
		}
	}

	private void st_live()
	{
		// On the first live frame the page layout is reapplied and the category buttons start
		// accepting input.
		if(m_bFirstFrame == true)
		{
			SetMySpacePage();
			
			// 영역 실행
			categoryGroup.UnlockUI();
		}	
		
		// Checked every live frame: when the stored image path or nickname differs from the cached
		// pair, the current category is refilled and laid out again, then the cache is updated so
		// the refresh runs once per change.
		if(m_prevProfileImageFile != rsqFileSaveData.I.USER_IMAGE_PATH || m_prevProfileNickName != rsqFileSaveData.I.USER_NICK)
		{
			SetMySpaceSetting();
			SetMySpacePage();
			
			// 이전 값 갱신
			m_prevProfileImageFile = rsqFileSaveData.I.USER_IMAGE_PATH;
			m_prevProfileNickName = rsqFileSaveData.I.USER_NICK;
		}
	}

	private void st_ani_out()
	{
		CalculateBasicAnimation_LiveOut(Time.deltaTime);
		
		if(m_bAniComplete ==true)
		{
			ChangeObjState(( int )STATE.ST_LIVE_OUT);
		}
	}
	
	/// <summary>
	/// Nothing runs after the exit animation; the process stays here until another call changes
	/// state.
	/// </summary>
	private void st_live_out()
	{
		
	}
	
	//////////////////////////////////////////////////
	
	public override void InitProc()
	{
		int i = 0;
		
		// 카테고리 버튼 이벤트
		for(i=0;i<btnCategory.Length;++i)
		{
			// All category buttons share one handler, which tells them apart by comparing the
			// sender with the btnCategory entries.
			btnCategory[i].SetEventCall(ButtonEvent_Category);
		}
		
		// 프로파일 변경 이벤트
		button_ChangePicture.SetEventCall(ButtonEvent_Profile);
	}
	
	public override void StartLiveInAni()
	{
		// Widgets are filled and tabs shown before the animations are queued, so the animations
		// act on current data and visibility.
		SetMySpaceSetting();
		SetMySpacePage();
		
		// The whole screen starts transparent; the per-widget alpha animations below bring its
		// parts back in.
		m_mainGroup.SetRelativeAlpha(0.0f);
		float time = 0.0f;
		float time_end = 0.6f;

		ClearCustomAni();
		
		AddCustomAni
		(
			rsqTUX_AnimationUnit.Create(bgGroup)
				.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.0f, 0.3f), 0.0f, 1.0f)
				.AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.0f, 0.3f, -1), 0.9f, 1.0f)
		);

		time = 0.0f;
		time_end = 0.4f;
		// Buttons enter in sequence: the first timer argument advances by 0.1 per button while the
		// second stays 0.4, so three buttons start at 0.0, 0.1 and 0.2.
		for(int i=0;i<btnCategory.Length;++i)
		{
			AddCustomAni
			(
				rsqTUX_AnimationUnit.Create(btnCategory[i])
					.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_AccCurve(time, time_end, 1.0f), 0.0f, 1.0f)
					.AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(time, time_end, 0.9f, 1.5f), 0.1f, 1.0f)
			);
			
			time += 0.1f;
		}
		
		// While its alpha rises from 0.7, the title sweeps the _LineStart shader value from 0 to
		// 0.99 and shifts its colour from blue to white.
		AddCustomAni
		(
			rsqTUX_AnimationUnit.Create(titleGraphic)
				.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.0f, 0.3f), 0.7f, 1.0f)
				.AddAni_ShaderProperty(rsqTUX_AnimationUnit.MakeTimer_Linear(0.0f, 0.8f), 
										0.0f, 0.99f, "_LineStart")
				.AddAni_Color(rsqTUX_AnimationUnit.MakeTimer_Linear(0.0f, 0.6f), 
								new Color(0.0f, 0.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f))
		);		
		
		switch(m_category)
		{
		// 카테고리 별 흔들림 연출 제공
		case MYSPACE_CATEGORY.PROFILE:
		{
			AddCustomAni
			(
				rsqTUX_AnimationUnit.Create(expGauge_Frame)
					.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.0f, 0.2f), 0.0f, 1.0f)
			);
			
			// The gauge animates from empty up to the same experience ratio that SetMySpaceSetting
			// already wrote to _GaugePercent.
			AddCustomAni
			(
			rsqTUX_AnimationUnit.Create(expGauge_Bar)
					.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.2f, 0.3f), 0.0f, 1.0f)
					.AddAni_ShaderProperty(rsqTUX_AnimationUnit.MakeTimer_AccCurve(0.15f, 0.4f, -1), 
											0.0f, rsqFunc.GetExpRatio(rsqFileSaveData.I.Get_EXP()), "_GaugePercent")
			);

			AddCustomAni
			(
				rsqTUX_AnimationUnit.Create(userNickName)
					.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.1f, 0.2f), 0.0f, 1.0f)
					.AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(0.1f, 0.3f, 0.9f, 1.2f), 0.7f, 1.0f)
			);
			
			AddCustomAni
			(
				rsqTUX_AnimationUnit.Create(userLevel)
					.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.2f, 0.2f), 0.0f, 1.0f)
					.AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(0.2f, 0.3f, 0.9f, 1.2f), 0.2f, 1.0f)
			);
			
			AddCustomAni
			(
				rsqTUX_AnimationUnit.Create(userPictureGroup)
					.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.0f, 0.4f), 0.0f, 1.0f)
					.AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(0.0f, 0.3f, 0.9f, 1.1f), 0.8f, 1.0f)
			);
			
			time = 0.4f;
			time_end = 0.3f;			
			// Only as many thumbnails as there are recorded played songs are animated and the rest
			// are hidden, yet the start time still advances by 0.1 per slot, so visible ones keep
			// their place in the sequence.
			for(int i=0;i<tab1_mostPlayedGroup.Length;++i)
			{
				if(i < rsqFileSaveData.I.GetNumPlayedMID_FromList())
				{
					AddCustomAni
					(
						rsqTUX_AnimationUnit.Create(tab1_mostPlayedGroup[i])
							.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(time, time_end), 0.0f, 1.0f)
							.AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(time, time_end, 0.9f, 1.5f), 0.3f, 1.0f)
					);
				}
				else
				{
					tab1_mostPlayedGroup[i].UnlockRender();
					tab1_mostPlayedGroup[i].Hide(true);
				}
				
				time += 0.1f;
			}
			
			time = 0.3f;
			time_end = 0.3f;
			// The two rank lines enter 0.1 apart, at 0.3 and 0.4.
			for(int i=0;i<tab1_curPlayerRank.Length;++i)
			{
				AddCustomAni
				(
					rsqTUX_AnimationUnit.Create(tab1_curPlayerRank[i])
						.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(time, time_end), 0.0f, 1.0f)
						.AddAni_Scale(rsqTUX_AnimationUnit.MakeTimer_Elastic(time, time_end, 0.9f, 1.5f), 0.3f, 1.0f)
				);
				
				time += 0.1f;
			}
			
			// 지난 플레이 기록 라벨 연출
			AddCustomAni
			(
				rsqTUX_AnimationUnit.Create(tab1_mostPlayedBG)
					.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.4f, 0.2f), 0.0f, 1.0f)
			);
			
			AddCustomAni
			(
				rsqTUX_AnimationUnit.Create(tab1_mostPlayed_Text)
					.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.4f, 0.2f), 0.0f, 1.0f)
			);
			break;
		}
		
		// The score and quest tabs fade in as a whole rather than widget by widget.
		case MYSPACE_CATEGORY.SCORE:
		{
			AddCustomAni
			(
				rsqTUX_AnimationUnit.Create(tab2_Score)
					.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.0f, 0.3f), 0.0f, 1.0f)
			);
			break;
		}
		
		case MYSPACE_CATEGORY.QUEST:
		{
			AddCustomAni
			(
				rsqTUX_AnimationUnit.Create(tab3_Quest)
					.AddAni_Alpha(rsqTUX_AnimationUnit.MakeTimer_Linear(0.0f, 0.3f), 0.0f, 1.0f)
			);
			break;
		}}
		
		// Cleared before entering the animate-in state, so a flag left true by an earlier
		// animation cannot end that state on its first frame.
		m_bAniComplete = false;
		ChangeObjState(( int )STATE.ST_ANI_IN);
	}
	
	public override void StartLiveOutAni()
	{
		// Same reset as on entry, here for the exit animation.
		m_bAniComplete = false;
		ChangeObjState(( int )STATE.ST_ANI_OUT);
	}
	
	public override void StartDirect()
	{
		// Skips the entry animation and fills nothing itself; the live state's first-frame branch
		// lays out the page.
		ChangeObjState(( int )STATE.ST_LIVE);
	}

	//////////////////////////////////////////////////
    // 모드나 Rank, Level가 바뀜에 따라 UI 설정 처리

	// 프로세스 시작이 되기 전에 프로세스 데이터 확인
	public override void ReadyProcData()
	{
		// 만일 미확인 이벤트가 있는 경우, 카테고리를 변경한다.
		if(rsqFileSaveData.I.IsNewQuestEvent())
		{
			// A pending quest event forces the quest tab; otherwise the previously selected
			// category is kept.
			m_category = MYSPACE_CATEGORY.QUEST;
		}
	}
	
	// 카테고리 변경 처리
	public void ButtonEvent_Category(params object[] param)
	{
		// param[0] is the sending button and param[1] the touch state passed as an int.
		rsqTUX_ButtonGroup current = (rsqTUX_ButtonGroup)param[0];
		TOUCH_STATE state = (TOUCH_STATE)( int )param[1];
		
		// Selecting the category already shown does nothing; a new one is stored before
		// refreshing, because both SetMySpaceSetting and SetMySpacePage read m_category.
		if(current == btnCategory[( int )MYSPACE_CATEGORY.PROFILE])
		{
			if(m_category != MYSPACE_CATEGORY.PROFILE)
			{
				m_category = MYSPACE_CATEGORY.PROFILE;
				
				SetMySpaceSetting();
				SetMySpacePage();
			}
		}
		
		else if(current == btnCategory[( int )MYSPACE_CATEGORY.SCORE])
		{
			if(m_category != MYSPACE_CATEGORY.SCORE)
			{
				m_category = MYSPACE_CATEGORY.SCORE;
				
				SetMySpaceSetting();
				SetMySpacePage();
			}
		}
		
		else if(current == btnCategory[( int )MYSPACE_CATEGORY.QUEST])
		{
			if(m_category != MYSPACE_CATEGORY.QUEST)
			{
				m_category = MYSPACE_CATEGORY.QUEST;
				
				SetMySpaceSetting();
				SetMySpacePage();
			}
		}
	}
	
	// 프로파일 변경
	public void ButtonEvent_Profile(params object[] param)
	{
		rsqTUX_ButtonGroup current = (rsqTUX_ButtonGroup)param[0];
		TOUCH_STATE state = (TOUCH_STATE)( int )param[1];
		
		// Acts only on release and only while the profile tab is active, then hands control to the
		// native layer's dashboard-or-login call.
		if(state == TOUCH_STATE.UP)
		{
			if(m_category != MYSPACE_CATEGORY.PROFILE)
			{
				return;
			}
			
			rsqApplication.I.NATIVE.NetmarbleS_OpenDashBoardOrLogin();
		}
	}
	
	// 스코어 버튼 이벤트
	public void ButtonEvent_Score(params object[] param)
	{
		
	}
	
	// 퀘스트 버튼 이벤트
	public void ButtonEvent_Quest(params object[] param)
	{
		
	}
	
	//////////////////////////////////////////////////
	
	private void UpdatePlayedMusicThumb(Texture2D texture, object loadKey)
	{
		try
		{
			// loadKey is the graphic passed to GetAlbum along with this callback, so a loaded
			// texture lands on the slot that asked for it; a key of another type throws, and the
			// empty catch discards the exception.
			rsqTUX_Graphic image = (rsqTUX_Graphic)loadKey;
			
			if(image != null)
			{
				image.SetTexture(texture);
			}
		}
		catch(System.Exception)
		{
		}
	}
	
	//////////////////////////////////////////////////
	
	// 카테고리 별로 정보를 세팅한다.
	private void SetMySpaceSetting()
	{
		switch(m_category)
		{
		// 프로필 정보
		case MYSPACE_CATEGORY.PROFILE:
		{
			// The whole tab is filled inside one try block, so an exception at any step silently
			// skips every later step of this category.
			try
			{
				// The nickname's hash code is passed with the image path to the profile image
				// lookup.
				int nHashKey = rsqFileSaveData.I.USER_NICK.GetHashCode();
				userPicture.SetTexture(rsqFileProfileImage.I.GetImage(rsqFileSaveData.I.USER_IMAGE_PATH, nHashKey));
				expGauge_Bar.SetShaderFloat("_GaugePercent", rsqFunc.GetExpRatio(rsqFileSaveData.I.Get_EXP()));
				userNickName.SetText(rsqFileSaveData.I.USER_NICK);
				userLevel.SetText("Lv. " + rsqFileSaveData.I.Get_Level());
				// Only the nickname cache is updated here; st_live updates both cached values
				// after its own refresh.
				m_prevProfileNickName = rsqFileSaveData.I.USER_NICK;

				// 지난 플레이 기록
				tab1_mostPlayed_Text.SetText("최근에 플레이한 곡");
				for(int i=0;i<tab1_mostPlayedImage.Length;++i)
				{
					string mid = rsqFileSaveData.I.GetLastPlayedMID_FromList(i);
					// A slot whose recorded id is the literal "none" has no song, so its group is
					// hidden instead of being given an album.
					if(mid == "none")
					{
						tab1_mostPlayedGroup[i].UnlockRender();
						tab1_mostPlayedGroup[i].Hide();
					}
					else
					{
						// Whatever GetAlbum returns is set now; the callback and target image
						// passed with it let a later load replace the texture on that same slot.
						tab1_mostPlayedImage[i].SetTexture(rsqFileAlbumImagePack.I.GetAlbum(mid, UpdatePlayedMusicThumb,tab1_mostPlayedImage[i]));
					}
				}
			
				// 랭킹 정보 업데이트
				if(rsqFileUserRank.I.MY_SINGLE_RANK < -1)
				{
					tab1_curPlayerRank[RANK_TEXT__SINGLE].SetText("싱글 플레이 랭킹 : 로딩중...");
					rsqFileUserRank.I.RequestUpdate_Single(new rsqFileUserRank.FUNC_RANKING_UPDATE_COMPLETE(UpdateMySingleRank));
				}
				else if(rsqFileUserRank.I.MY_SINGLE_RANK <= 0)
				{
					tab1_curPlayerRank[RANK_TEXT__SINGLE].SetText("싱글 플레이 랭킹 : 기록 없음");
				}
				else
				{
					tab1_curPlayerRank[RANK_TEXT__SINGLE].SetText("싱글 플레이 랭킹 : " + rsqFileUserRank.I.MY_SINGLE_RANK + " 위");
				}

				if(rsqFileUserRank.I.MY_MULTI_RANK < -1)
				{
					tab1_curPlayerRank[RANK_TEXT__MULTI].SetText("온라인 플레이 랭킹 : 로딩중...");
					// The multi request uses the same completion callback, which rewrites both
					// rank lines.
					rsqFileUserRank.I.RequestUpdate_Multi(new rsqFileUserRank.FUNC_RANKING_UPDATE_COMPLETE(UpdateMySingleRank));
				}
				else if(rsqFileUserRank.I.MY_MULTI_RANK <= 0)
				{
					tab1_curPlayerRank[RANK_TEXT__MULTI].SetText("온라인 플레이 랭킹 : 기록 없음");
				}
				else
				{
					tab1_curPlayerRank[RANK_TEXT__MULTI].SetText("온라인 플레이 랭킹 : " + rsqFileUserRank.I.MY_MULTI_RANK + " 위");
				}
			}
			catch(System.Exception)
			{}
			break;
		}
		case MYSPACE_CATEGORY.SCORE:
		{
			// As in the profile case, one try block covers the tab, so any exception skips the
			// rest silently.
			try
			{
				// 사용자 플레이 기록
				scoreText_SingleRecord[( int )TEXT_DATA__SINGLE_RECORD.PLAY_TIME].SetText(				"1. 플레이 시간 : " + rsqFileSaveData.I.PLAY_REC__PLAY_TIME);
				scoreText_SingleRecord[( int )TEXT_DATA__SINGLE_RECORD.PLAY_COUNT].SetText(				"2. 플레이 횟수 : " + rsqFileSaveData.I.PLAY_NUM_TOTAL_PLAY);

				scoreText_SingleRecord[( int )TEXT_DATA__SINGLE_RECORD.MOST_PLAYED_MUSIC].SetText(		"3. 가장 많이 플레이한 곡");
				rsqFileMusicUnit mu1 = rsqFileMusicPack.I.GetMostPlayedMusic();
				if(mu1 != null)
				{
					scoreText_MostPlayedMusic_Title.SetText(mu1.m_title + " / " + mu1.m_singer);
					// If the m_nPlay elements are numeric, C# adds the three from left to right
					// before appending the suffix, so 3, 4 and 5 show as "12 회".
					scoreText_MostPlayedMusic_Num.SetText(mu1.m_nPlay[0] + mu1.m_nPlay[1] + mu1.m_nPlay[2] + " 회"); 
					scoreImage_MostPlayedMusic_Album.SetTexture(rsqFileAlbumImagePack.I.GetAlbum(mu1, UpdatePlayedMusicThumb, scoreImage_MostPlayedMusic_Album));
				}
				else
				{
					scoreText_MostPlayedMusic_Title.SetText("기록 없음");
					scoreText_MostPlayedMusic_Num.SetText(string.Empty);
					scoreImage_MostPlayedMusic_Album.SetTexture(rsqFileAlbumImagePack.I.GetAlbum(mu1, UpdatePlayedMusicThumb, scoreImage_MostPlayedMusic_Album));
				}

				scoreText_SingleRecord[( int )TEXT_DATA__SINGLE_RECORD.MOST_SCORED_MUSIC].SetText(		"4. 최고 점수를 기록한 곡");
				rsqFileMusicUnit mu2 = rsqFileMusicPack.I.GetMostScoredMusic();
				if(mu2 != null)
				{
					scoreText_MostScoredMusic_Title.SetText(mu2.m_title + " / " + mu2.m_singer);
					// The same left-to-right addition applies to the three m_maxScore values.
					scoreText_MostScoredMusic_Num.SetText(mu2.m_maxScore[0] + mu2.m_maxScore[1] + mu2.m_maxScore[2] + " 점"); 
					scoreImage_MostScoredMusic_Album.SetTexture(rsqFileAlbumImagePack.I.GetAlbum(mu2, UpdatePlayedMusicThumb, scoreImage_MostScoredMusic_Album));
				}
				else
				{
					scoreText_MostScoredMusic_Title.SetText("기록 없음");
					scoreText_MostScoredMusic_Num.SetText(string.Empty);
					scoreImage_MostScoredMusic_Album.SetTexture(rsqFileAlbumImagePack.I.GetAlbum(mu2, UpdatePlayedMusicThumb, scoreImage_MostScoredMusic_Album));
				}
				
				// 전체 랭킹의 표시
				if(rsqFileUserRank.I.MY_SINGLE_RANK < -1 || rsqFileUserRank.I.MY_MULTI_RANK < -1)
				{
					rsqFileUserRank.I.RequestUpdate_Single(new rsqFileUserRank.FUNC_RANKING_UPDATE_COMPLETE(UpdateMySingleRank));
					rsqFileUserRank.I.RequestUpdate_Multi(new rsqFileUserRank.FUNC_RANKING_UPDATE_COMPLETE(UpdateMySingleRank));
					scoreText_SingleRecord[( int )TEXT_DATA__SINGLE_RECORD.TOTAL_RANK].SetText("5. 랭킹 : 로딩중..."); 
				}
				else
				{
					string single_rank_text = "기록 없음";
					string multi_rank_text = "기록 없음";
					if(rsqFileUserRank.I.MY_SINGLE_RANK > 0)
					{
						single_rank_text = rsqFileUserRank.I.MY_SINGLE_RANK + " 위";
					}
					if(rsqFileUserRank.I.MY_MULTI_RANK > 0)
					{
						multi_rank_text = rsqFileUserRank.I.MY_MULTI_RANK + " 위";
					}
					scoreText_SingleRecord[( int )TEXT_DATA__SINGLE_RECORD.TOTAL_RANK].SetText("5. 랭킹 : 싱글 플레이 " + single_rank_text
																									+ " / 온라인 플레이 : " + multi_rank_text); 
				}
				
				scoreText_SingleRank[( int )TEXT_DATA__SINGLE_RANK.TEXT_1_RANK].SetText(		"1. 획득한 랭크");
				int[] ranks = new int[7];
				float[] graphs = new float[7];
				
				scoreText_SingleRank[( int )TEXT_DATA__SINGLE_RANK.SSS].SetText(				"" + rsqFileSaveData.I.PLAY_NUM_RANK__SSS);
				scoreText_SingleRank[( int )TEXT_DATA__SINGLE_RANK.SS].SetText(					"" + rsqFileSaveData.I.PLAY_NUM_RANK__SS);
				scoreText_SingleRank[( int )TEXT_DATA__SINGLE_RANK.S].SetText(					"" + rsqFileSaveData.I.PLAY_NUM_RANK__S);
				scoreText_SingleRank[( int )TEXT_DATA__SINGLE_RANK.A].SetText(					"" + rsqFileSaveData.I.PLAY_NUM_RANK__A);
				scoreText_SingleRank[( int )TEXT_DATA__SINGLE_RANK.B].SetText(					"" + rsqFileSaveData.I.PLAY_NUM_RANK__B);
				scoreText_SingleRank[( int )TEXT_DATA__SINGLE_RANK.C].SetText(					"" + rsqFileSaveData.I.PLAY_NUM_RANK__C);
				scoreText_SingleRank[( int )TEXT_DATA__SINGLE_RANK.F].SetText(					"" + rsqFileSaveData.I.PLAY_NUM_RANK__F);

				ranks[0] = rsqFileSaveData.I.PLAY_NUM_RANK__SSS;
				ranks[1] = rsqFileSaveData.I.PLAY_NUM_RANK__SS;
				ranks[2] = rsqFileSaveData.I.PLAY_NUM_RANK__S;
				ranks[3] = rsqFileSaveData.I.PLAY_NUM_RANK__A;
				ranks[4] = rsqFileSaveData.I.PLAY_NUM_RANK__B;
				ranks[5] = rsqFileSaveData.I.PLAY_NUM_RANK__C;
				ranks[6] = rsqFileSaveData.I.PLAY_NUM_RANK__F;

				// Min and max start from the SSS count and are widened over all seven counts.
				int cMin = ranks[0];
				int cMax = ranks[0];
				int i = 0;
				
				for(i=0;i<7;++i)
				{
					graphs[i] = 0.0f;
					
					if(ranks[i] < cMin)
					{
						cMin = ranks[i];
					}
					if(ranks[i] > cMax)
					{
						cMax = ranks[i];
					}
				}
				
				for(i=0;i<7;++i)
				{
					// Nonzero counts are scaled between 0.2 and 1.0 by their position between the
					// smallest and largest count, while zero counts keep height 0. With counts 10,
					// 4 and 0, min is 0 and max 10, so the count 4 is passed as 4 of a range of
					// 10. If all counts are equal, the range passed is 0.
					if(ranks[i] != 0){
					graphs[i] = rsqFunc.Interpolation(0.2f, 1.0f, ranks[i] - cMin, cMax - cMin);}
				}

				for(i=0;i<7;++i)
				{
					// Only the bar's Y scale carries the value; X and Z stay 1.
					scoreGroup_RankGraphBar[i].SetScale(new Vector3(1.0f, 1.0f * graphs[i], 1.0f));
				}

				scoreText_SingleRank[( int )TEXT_DATA__SINGLE_RANK.TEXT_2_ACC].SetText(			"2. 최근 플레이 기록");
				// iTotalMax starts at 100 and is lowered to the smallest value seen, iTotalMin
				// starts at 0 and is raised to the largest, and SetData receives them in that
				// order.
				int iTotalMax = 100;
				int iTotalMin = 0;
				
				int[] acc = new int[5];
				for(i=0;i<5;++i)
				{
					rsqFileSaveUnit_PlayRecord record = rsqFileSaveData.I.GetLastPlayRecord_FromList(i);
					
					if(record != null)
					{
						// The average combo rate is truncated toward zero, so 87.9 becomes 87.
						acc[i] = (int)record.m_avgComboRate;
						
						if(acc[i] < iTotalMax)
						{
							iTotalMax = acc[i];
						}
						if(acc[i] > iTotalMin)
						{
							iTotalMin = acc[i];
						}
						
						// Date slots follow DATE_1 in order, so record i fills DATE_1 + i, and an
						// absent record clears its slot.
						scoreText_SingleRank[( int )TEXT_DATA__SINGLE_RANK.DATE_1 + i].SetText(record.m_month + "." + record.m_day);
					}
					else
					{
						// A missing record plots 0 and drops iTotalMax to 0. With records 80, 95,
						// 70 and two missing, iTotalMax goes 80, 80, 70, 0, 0 and iTotalMin goes
						// 80, 95, 95, 95, 95, so SetData gets 0 and 95.
						acc[i] = 0;
						iTotalMax = 0;
						
						scoreText_SingleRank[( int )TEXT_DATA__SINGLE_RANK.DATE_1 + i].SetText(string.Empty);
					}
				}
				
				scoreGroup_AccGraph.SetData(acc, iTotalMax, iTotalMin, true);
			}
			catch(System.Exception)
			{}
			break;
		}
		case MYSPACE_CATEGORY.QUEST:
		{
			// Nothing is filled for quests here; the quest content comes from list_Quest, which
			// SetMySpacePage reloads.
			break;
		}}
	}
	
	//////////////////////////////////////////////////
	
	public void UpdateSingleRank_ScoreTab()
	{
		
	}
	
	public void UpdateMultiRank_ScoreTab()
	{
		
	}
	
	//////////////////////////////////////////////////
	
	private void UpdateUserPicture(Texture2D image)
	{
		// A null texture leaves the current picture in place.
		if(image != null)
		{
			userPicture.SetTexture(image);
		}
	}
	
	private void UpdateUserPicture_FromWeb(Texture2D image, int iProfile, object loadKey)
	{
		if(image != null)
		{
			try
			{
				// Only loads tagged with this key update the picture; a null key throws inside the
				// try and is dropped.
				if(loadKey.ToString() == "MyProfile_MySpace")
				{
					userPicture.SetTexture(image);
				}
			}
			catch(System.Exception)
			{}
		}
	}
	
	private void UpdateUserProfileFromWeb(object imageFile, string imageFileName)
	{
		try
		{
			if(imageFile != null)
			{
				// An object that is not a texture fails the cast, and the exception is discarded,
				// leaving the picture unchanged.
				Texture2D tex = (Texture2D)imageFile;
				if(tex != null)
				{
					userPicture.SetTexture(tex);
				}
			}
		}
		catch(System.Exception)
		{}
	}
	
	//////////////////////////////////////////////////
    // 슬라이드 리스트를 활성화, 비활성화
	private void SetMySpacePage()
	{
		// 카테고리 접근과, 선택된 타이틀은 우선 UI를 활성화한다.
		categoryGroup.UnlockRender();
		// The category bar is always shown and active, and the current category's button is
		// switched on, with the enum value used as its index.
		categoryGroup.UnlockUI();
		categoryGroup.Show(true);
		btnCategory[(int)m_category].On();
		
		switch(m_category)
		{
		// 각 카테고리에 따른 페이지 설정
		case MYSPACE_CATEGORY.PROFILE:
		{
			// Each branch shows and unlocks the chosen tab, then hides and locks the other two, so
			// only one tab takes input.
			tab1_Profile.UnlockRender();
			tab1_Profile.UnlockUI();
			tab1_Profile.Show(true);

			// 마지막 플레이한 곡의 경우 확인
			for(int i=0;i < tab1_mostPlayedImage.Length;++i)
			{
				string mid = rsqFileSaveData.I.GetLastPlayedMID_FromList(i);
				if(mid == "none")
				{
					tab1_mostPlayedGroup[i].UnlockRender();
					tab1_mostPlayedGroup[i].Hide();
				}
				else
				{
					// Filled slots only have their image shown here; empty slots are hidden in the
					// same way as in SetMySpaceSetting.
					tab1_mostPlayedImage[i].Show(true);
				}
			}
			
			tab2_Score.UnlockRender();
			tab2_Score.Hide(true);
			tab2_Score.LockUI();
			
			tab3_Quest.UnlockRender();
			tab3_Quest.Hide(true);
			tab3_Quest.LockUI();	

			// The score list is locked while the profile tab is shown.
			list_Score.LockSlide();
			
			break;
		}
		
		case MYSPACE_CATEGORY.SCORE:
		{
			tab2_Score.UnlockRender();
			tab2_Score.UnlockUI();
			tab2_Score.Show(true);
			
			// Opening the score tab starts the score list and locks the quest list.
			list_Score.StartAddOn();
			
			tab1_Profile.UnlockRender();
			tab1_Profile.Hide(true);
			tab1_Profile.LockUI();
			
			tab3_Quest.UnlockRender();
			tab3_Quest.Hide(true);
			tab3_Quest.LockUI();	
			
			list_Quest.LockSlide();
			
			break;
		}
		
		case MYSPACE_CATEGORY.QUEST:
		{
			tab3_Quest.UnlockRender();
			tab3_Quest.UnlockUI();
			tab3_Quest.Show();
			
			// The quest list is rebuilt each time its tab is opened, and the score list is locked.
			list_Quest.ReloadList();
			
			tab2_Score.UnlockRender();
			tab2_Score.Hide(true);
			tab2_Score.LockUI();
			
			tab1_Profile.UnlockRender();
			tab1_Profile.Hide(true);
			tab1_Profile.LockUI();
			
			list_Score.LockSlide();
			
			break;
		}}
	}
	
	/// <summary>
	/// Completion callback for both rank requests: it rewrites the profile rank lines and the score
	/// tab's ranking line whichever tab is active, showing no record for any value not above 0,
	/// including values still below -1.
	/// </summary>
	public void UpdateMySingleRank()
	{
		if(rsqFileUserRank.I.MY_SINGLE_RANK <= 0)
		{
			tab1_curPlayerRank[RANK_TEXT__SINGLE].SetText("싱글 플레이 랭킹 : 기록 없음");
		}
		else
		{
			tab1_curPlayerRank[RANK_TEXT__SINGLE].SetText("싱글 플레이 랭킹 : " + rsqFileUserRank.I.MY_SINGLE_RANK + " 위");
		}
		
		if(rsqFileUserRank.I.MY_MULTI_RANK <= 0)
		{
			tab1_curPlayerRank[RANK_TEXT__MULTI].SetText("온라인 플레이 랭킹 : 기록 없음");
		}
		else
		{
			tab1_curPlayerRank[RANK_TEXT__MULTI].SetText("온라인 플레이 랭킹 : " + rsqFileUserRank.I.MY_MULTI_RANK + " 위");
		}
		
		string single_rank_text = "기록 없음";
		string multi_rank_text = "기록 없음";
		if(rsqFileUserRank.I.MY_SINGLE_RANK > 0)
		{
			single_rank_text = rsqFileUserRank.I.MY_SINGLE_RANK + " 위";
		}
		if(rsqFileUserRank.I.MY_MULTI_RANK > 0)
		{
			multi_rank_text = rsqFileUserRank.I.MY_MULTI_RANK + " 위";
		}
		scoreText_SingleRecord[( int )TEXT_DATA__SINGLE_RECORD.TOTAL_RANK].SetText("5. 랭킹 : 싱글 플레이 " + single_rank_text
																						+ " / 온라인 플레이 : " + multi_rank_text); 
	}

	public override bool IsAutoStartAvailableList(rsqTUX_SlideListAddOn listAddOn)
	{
		// Only the slide list that belongs to the active category may auto-start; the profile tab
		// allows none, and any other list gets false.
		switch(m_category)
		{		
		case MYSPACE_CATEGORY.PROFILE:
		{
			break;
		}
		
		case MYSPACE_CATEGORY.SCORE:
		{
			if(listAddOn == list_Score)
			{
				return true;
			}
			break;
		}
		
		case MYSPACE_CATEGORY.QUEST:
		{	
			if(listAddOn == list_Quest)
			{
				return true;
			}
			break;
		}}
		
		return false;
	}
}
