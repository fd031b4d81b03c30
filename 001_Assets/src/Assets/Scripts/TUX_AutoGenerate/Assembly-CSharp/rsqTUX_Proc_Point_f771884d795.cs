/*
 * Shows the user's profile picture, nickname, level and experience gauge, cubic and note counts,
 * and a pulsing quest mark, and floats "+N" labels when those values rise.
 * SetUserDataToLocalVariables copies values from rsqFileSaveData into local fields, and
 * SetUserData pushes them to the widgets. Both run again when the application's TUX object calls
 * back RefreshUserInfo or UserInfoUpdate, which InitializeProcState and the first frame of the
 * slide-in register. A base-class state machine moves through ready, slide-in, live, slide-out and
 * done. Only the live state advances the quest-mark and rising-label timers, and the shop and
 * my-space buttons are unlocked on entering it and locked on leaving it.
 */
using UnityEngine;
using System;

public class rsqTUX_Proc_Point : rsqTUX_ProcBase						// 포인트 페이지
{

#region VARIABLES
	/// <summary>
	/// State keys passed to AddState and ChangeObjState; the normal order is ready, slide-in, live,
	/// slide-out, then live-out.
	/// </summary>
	enum STATE
	{
		ST_READY = 0,
		ST_ANI_IN,
		ST_LIVE,
		ST_ANI_OUT,
		ST_LIVE_OUT,
	}

	// 내부 전역 상수
	const int iUP_EXP = 0;
	/// <summary>
	/// Indices 0 to 2 select the exp, cubic and note slot in m_bUpAni and m_tUpAni, which are sized
	/// 3 to match.
	/// </summary>
	const int iUP_CUBIC = 1;
	const int iUP_NOTE = 2;

	/// <summary>
	/// Element 0 is where a rising label starts and element 1 is where it ends; UserInfoUpdate
	/// places the label at [0] and UpdateDataUpAni moves it toward [1].
	/// </summary>
	public rsqTUX_Tag[] UP_Exp_Pos = new rsqTUX_Tag[2];
	public rsqTUX_Tag[] UP_Cubic_Pos = new rsqTUX_Tag[2];
	public rsqTUX_Tag[] UP_Note_Pos = new rsqTUX_Tag[2];
	/// <summary>
	/// Element 0 is the colour a rising label starts with and element 1 the colour it moves toward,
	/// as with the position tags.
	/// </summary>
	public Color[] colorUP_Exp = new Color[2];
	public Color[] colorUP_Cubic = new Color[2];
	public Color[] colorUP_Note = new Color[2];
	/// <summary>
	/// Duration in seconds of each rising label; once its timer passes this value the label is
	/// hidden and its slot is freed.
	/// </summary>
	public float timeDataUpAni = 1f;
	/// <summary>
	/// End colours handed to rsqFunc.Interpolation by UpdateQuestMark, with a pulse factor from 0
	/// to 1.
	/// </summary>
	public Color[] colorQuestMark_Open = new Color[2];
	public Color[] colorQuestMark_Pass = new Color[2];
	/// <summary>
	/// Period in seconds of one quest-mark pulse; UpdateQuestMark divides by it, so it must be
	/// positive.
	/// </summary>
	public float timeQuestMark = 1f;

	// 유니티 상에서 설정
	public rsqTUX_ButtonGroup shopAreaBtn;
	public rsqTUX_Text myNote;
	public rsqTUX_Text myCubic;
	public rsqTUX_Graphic user_Profile;
	public rsqTUX_Text user_NickName;
	public rsqTUX_Text user_Level_Exp;
	public rsqTUX_Graphic user_Exp_Bar;
	public rsqTUX_Graphic user_Exp_BarBG;
	public rsqTUX_Graphic questEvent_NewOpen;
	public rsqTUX_Graphic questEvent_NewPass;
	public rsqTUX_ButtonGroup mySpaceAreaBtn;
	public rsqTUX_Text UP_Exp;
	public rsqTUX_Text UP_Cubic;
	public rsqTUX_Text UP_Note;

	// 내부 변수
	float		m_tRefreshMyPointLength = 3f;			// 마이포인트 정보 갱신 주기(s)
	float		m_tRefreshMyPoint;						// 마이포인트 정보 갱신 측정용 타이머
	bool		m_bAni_QuestMark__NewOpenQuest;			// 새로 갱신된 퀘스트 마크 애니메이션 중인지
	bool		m_bAni_QuestMark__NewPassQuest;			// 완료한 퀘스트 마크 애니메이션 중인지
	/// <summary>
	/// Phase timer of the pulse, kept inside one period by subtracting timeQuestMark.
	/// </summary>
	float		m_tAniQuestMark;						// 새 퀘스트 마크 애니메이션 타이머
	float		m_tItpQuestMark;						// 새 퀘스트 마크 보간값
	int			m_user_Cubic;							// 유저 큐빅
	int			m_user_Note;							// 유저 음표
	string		m_user_Nick = string.Empty;				// 유저 닉네임
	int			m_user_Level = 1;						// 유저 레벨
	/// <summary>
	/// Holds the fraction returned by rsqFunc.GetExpRatio; SetUserData multiplies it by 100 for the
	/// label and feeds it unchanged to the gauge shader.
	/// </summary>
	float		m_user_EXP;								// 유저 경험치(%)
	/// <summary>
	/// Reset to 0 by SetUserData whenever a new notice appears; the mark hides once this passes
	/// timePushQuest.
	/// </summary>
	float		m_tPushQuest;							// 퀘스트 마크가 나온 누적 시간

	/// <summary>
	/// One flag and one timer per slot, indexed by iUP_EXP, iUP_CUBIC and iUP_NOTE.
	/// </summary>
	bool[]		m_bUpAni = new bool[3];					// 데이터 업 애니메이션 활성화
	float[]		m_tUpAni = new float[3];				// 데이터 업 애니메이션 타이머
	#endregion // VARIABLES






	#region VARIABLE_SET_GET
	/// <summary>
	/// When false, the first live frame skips reloading saved data, SetUserData skips the
	/// quest-mark check, and both buttons ignore presses.
	/// </summary>
	public bool isButtonWork = true;					// 버튼 누르기가 작동하는가 ( 메인메뉴가 아닌 다른 곳이라면 false로 해서 보여주기만 함 )
	/// <summary>
	/// Also scales the pulse amplitude, which fades linearly from full strength to 0 over this
	/// time.
	/// </summary>
	public float timePushQuest = 5f;					// 퀘스트 마크가 뜬 이후 떠있을 연장 시간
	#endregion // VARIABLE_SET_GET






	#region LOCAL_FUNCTION

	// 로컬 데이터 초기화
	void SetUserDataToLocalVariables()
	{
		// Reads the current saved values; level and the experience fraction come from the same
		// experience source.
		m_user_Cubic = rsqFileSaveData.I.USER_CUBIC;
		m_user_Note = rsqFileSaveData.I.USER_NOTE;
		m_user_Nick = rsqFileSaveData.I.USER_NICK;
		m_user_EXP = rsqFunc.GetExpRatio(rsqFileSaveData.I.Get_EXP());
		m_user_Level = rsqFileSaveData.I.Get_Level();

		// Negative stored counts are shown as 0.
		if(m_user_Cubic < 0)
			m_user_Cubic = 0;
		if(m_user_Note < 0)
			m_user_Note = 0;
	}
	#endregion







	#region 모션 처리

	// Initial Setting
	protected override void InitializeProcState()
	{
		// Loads the values and registers both refresh callbacks before any state runs.
		SetUserDataToLocalVariables();
		rsqApplication.I.TUX.SetFunc_RefreshUserInfo(RefreshUserInfo);
		rsqApplication.I.TUX.SetFunc_EventUserInfoUpdate(UserInfoUpdate);

		// Clears all three rising-label slots so no label animates on the first frame.
		for(int a=0; a<3; a++)
		{
			m_bUpAni[a] = false;
			m_tUpAni[a] = 0;
		}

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
		// 최초 프레임에서의 설정 ( 사실 st_live에 있어도 되지만...)
		if(m_bFirstFrame)
		{
			// 프로필 사진 업데이트
			rsqApplication.I.TUX.SetFunc_RefreshUserInfo(RefreshUserInfo);
			rsqApplication.I.TUX.SetFunc_EventUserInfoUpdate(UserInfoUpdate);
		}

		// Advances the base slide-in animation and moves to live once m_bAniComplete is set.
		CalculateBasicAnimation_LiveIn(Time.deltaTime);

		if(m_bAniComplete)
			ChangeObjState((int)STATE.ST_LIVE);
	}

	void st_live()
	{
		// 최초 프레임에서의 설정
		if(m_bFirstFrame)
		{
			// Button setting
			shopAreaBtn.UnlockUI();
			// Unlocks and resets both buttons, which st_ani_out locks again.
			shopAreaBtn.InitTouchState();
			mySpaceAreaBtn.UnlockUI();
			mySpaceAreaBtn.InitTouchState();

			// 최신 유저 정보 반영
			if(isButtonWork)
				SetUserDataToLocalVariables();
			// 데이터를 리프레시
			SetUserData();
		}


		// 퀘스트 마크 스케일 갱신
		UpdateQuestMark();

		// 데이터 업 애니메이션
		UpdateDataUpAni();
	}

	void st_ani_out()
	{
		// 최초 프레임에서의 설정
		if(m_bFirstFrame)
		{
			// Button setting
			shopAreaBtn.LockUI();
			mySpaceAreaBtn.LockUI();
		}

		// Buttons stay locked while the base slide-out animation runs.
		CalculateBasicAnimation_LiveOut(Time.deltaTime);

		if(m_bAniComplete)
			ChangeObjState((int)STATE.ST_LIVE_OUT);
	}

	void st_live_out()
	{
	}






	// 유저 정보 갱신을 패키진에서 빔
	public void RefreshUserInfo()
	{
		// 최신 데이터 반영
		SetUserDataToLocalVariables();

		// 데이터를 리프레시
		SetUserData();
	}

	// 유저 정보가 갱신될 때 애니메이션을 보여줌
	public void UserInfoUpdate(int dExp, int dCubic, int dNote)
	{
		if(dExp > 0)
		{
			UP_Exp.Show_RenderUnlock();
			UP_Exp.SetText("+" + dExp + " Exp");
			UP_Exp.SetPos(UP_Exp_Pos[0].m_transform.position);
			UP_Exp.SetColor(colorUP_Exp[0]);

			m_bUpAni[iUP_EXP] = true;
			m_tUpAni[iUP_EXP] = 0f;
		}

		if(dCubic > 0)
		{
			UP_Cubic.Show_RenderUnlock();
			UP_Cubic.SetText("+" + dCubic + " 큐빅");
			UP_Cubic.SetPos(UP_Cubic_Pos[0].m_transform.position);
			UP_Cubic.SetColor(colorUP_Cubic[0]);

			m_bUpAni[iUP_CUBIC] = true;
			m_tUpAni[iUP_CUBIC] = 0f;
		}

		if(dNote > 0)
		{
			UP_Note.Show_RenderUnlock();
			UP_Note.SetText("+" + dNote + " 음표");
			UP_Note.SetPos(UP_Note_Pos[0].m_transform.position);
			UP_Note.SetColor(colorUP_Note[0]);

			m_bUpAni[iUP_NOTE] = true;
			m_tUpAni[iUP_NOTE] = 0f;
		}

		// 최신 데이터 반영
		SetUserDataToLocalVariables();
		// 데이터를 리프레시
		SetUserData();
	}

	// 유저 프로필 변경
	void UpdateUserPicture(Texture2D image)
	{
		// 이미지 변경 ( 로컬에 있는 기존 이미지는 교체됨 )
		if(image != null)
		{
			user_Profile.SetTexture(image);
		}
	}
	// 유저 프로필이 변경될 때 쓰이는 콜백
	void UpdateUserProfileFromWeb(object imageFile, string imageName)
	{
		try 
		{
			if(imageFile != null)
			{
				Texture2D file = (Texture2D)imageFile;
				if(file != null)
				{
					user_Profile.SetTexture(file);
				}
			}
		} 
		catch (Exception)
		{
		}
	}
	

	// 데이터에 정보를 출력하는 부분
	void SetUserData()
	{
		// 유저 인증이 완료된 사용자
		if(rsqFileSaveData.I.IS_AUTH_USER)
		{
			try 
			{
				// Looks up the profile image by its stored path, keyed by the nickname's hash
				// code; any exception leaves the current texture in place.
				int imageKey = rsqFileSaveData.I.USER_NICK.GetHashCode();
				user_Profile.SetTexture(rsqFileProfileImage.I.GetImage(rsqFileSaveData.I.USER_IMAGE_PATH, imageKey));
			} 
			catch (Exception)
			{
			}

			// 큐빅 출력부
			myCubic.SetText(string.Empty+m_user_Cubic);

			// 음표 출력부
			myNote.SetText(string.Empty+m_user_Note);


			// 내 기본 정보 나오기
			user_Profile.Show_RenderUnlock();
			user_NickName.Show_RenderUnlock();
			user_Level_Exp.Show_RenderUnlock();
			user_Exp_BarBG.Show_RenderUnlock();
			user_Exp_Bar.Show_RenderUnlock();

			// Nickname
			user_NickName.SetText(m_user_Nick);

			// Exp
			float exp = m_user_EXP;
			// Example: a fraction of 0.4567 gives 45.67; the whole part is 45, and (int)(456.7) %
			// 10 gives 6, so the label reads "Lv.3  45.6%" at level 3, truncated rather than
			// rounded.
			float expRatio = exp * 100;
			user_Level_Exp.SetText("Lv." + m_user_Level + "  " + (int)expRatio + "." + (int)(expRatio*10)%10 + "%");
			user_Exp_Bar.SetShaderFloat("_GaugePercent", exp);

			// 새로 받을 퀘스트 이벤트 마크
			if(isButtonWork == true)
			{
				// A passed-quest notice wins over a new-quest notice; either one restarts the
				// timePushQuest window and switches the pulse to its own mark.
				if(rsqQuestList.I.IsEvent_NewPassedQuest_Notice() == true)
				{
					// 돌파이벤트
					questEvent_NewPass.Show_RenderUnlock();
					questEvent_NewOpen.Hide_RenderUnlock();

					m_bAni_QuestMark__NewOpenQuest = false;
					m_bAni_QuestMark__NewPassQuest = true;
					m_tPushQuest = 0f;
				}
				else if(rsqQuestList.I.IsEvent_NewOpenedQuest_Notice() == true)
				{
					// 신규 오픈 이벤트
					questEvent_NewPass.Hide_RenderUnlock();
					questEvent_NewOpen.Show_RenderUnlock();

					m_bAni_QuestMark__NewOpenQuest = true;
					m_bAni_QuestMark__NewPassQuest = false;
					m_tPushQuest = 0f;
				}
				else
				{
					// With no new notice, a mark that is still animating stays visible until
					// UpdateQuestMark hides it.
					if(m_bAni_QuestMark__NewOpenQuest == false)
						questEvent_NewOpen.Hide_RenderUnlock();
					if(m_bAni_QuestMark__NewPassQuest == false)
						questEvent_NewPass.Hide_RenderUnlock();
				}
				// Called after every check, whether or not a notice was found.
				rsqQuestList.I.InitEvent_Notice();
			}
		}
		// 로컬 기록용 사용자인 경우
		else	// rsqFileSaveData.I.IS_AUTH_USER == false
		{
			// 유저 프로필 사진 기본으로
			user_Profile.SetTexture(rsqFileProfileImage.I.GetImage(string.Empty, 0));

			// 큐빅 숨기기
			myCubic.SetText("0");

			// 음표 숨기기
			myNote.SetText("0");


			// 유저 정보 출력 처리
			user_Profile.Show_RenderUnlock();
			user_NickName.Show_RenderUnlock();
			user_Level_Exp.Show_RenderUnlock();
			user_Exp_BarBG.Show_RenderUnlock();
			user_Exp_Bar.Show_RenderUnlock();


			// Nickname
			user_NickName.SetText(m_user_Nick);

			// Exp
			float exp = 0;
			// Local-only users always see level 1 at 0.0% with an empty gauge, whatever experience
			// is stored.
			float expRatio = exp * 100;
			user_Level_Exp.SetText("Lv." + 1 + "  " + (int)expRatio + "." + (int)(expRatio*10)%10 + "%");
			user_Exp_Bar.SetShaderFloat("_GaugePercent", exp);
		}
	}

	// 기본 초상화 데이터 업데이트
	void UpdateProfileImage(Texture2D image, int iProfile, object loadKey)
	{
		// 이미지 변경 ( 로컬에 있는 기존 이미지는 교체됨 )
		if(image != null)
		{
			try 
			{
				user_Profile.SetTexture(image);
			} 
			catch (Exception)
			{
			}
		}
	}

	void UpdateQuestMark()
	{
		// Runs only while a mark is flagged.
		if(m_bAni_QuestMark__NewOpenQuest == true || m_bAni_QuestMark__NewPassQuest == true)
		{
			m_tPushQuest += Time.deltaTime;

			m_tAniQuestMark += Time.deltaTime;
			// A single subtraction; a frame longer than one period leaves the timer past it, but
			// the sine stays correct because it is periodic.
			if(m_tAniQuestMark > timeQuestMark)
				m_tAniQuestMark -= timeQuestMark;
			// Example: with a period of 1 s, a phase of 0.25 s gives sin(π/2) = 1, which maps to
			// 1; at 2.5 s of a 5 s window it is scaled by 0.5 to 0.5.
			m_tItpQuestMark = Mathf.Sin(m_tAniQuestMark / timeQuestMark * 2*Mathf.PI);
			m_tItpQuestMark = m_tItpQuestMark * 0.5f + 0.5f;
			m_tItpQuestMark *= (timePushQuest - m_tPushQuest) / (timePushQuest);
			// SetUserData never sets both flags, so only one mark's colour is driven.
			if(m_bAni_QuestMark__NewOpenQuest == true)
			{
				questEvent_NewOpen.SetColor(rsqFunc.Interpolation(colorQuestMark_Open[0], colorQuestMark_Open[1], m_tItpQuestMark));
			}
			else
			{
				questEvent_NewPass.SetColor(rsqFunc.Interpolation(colorQuestMark_Pass[0], colorQuestMark_Pass[1], m_tItpQuestMark));
			}

			// 일정시간 이후엔 숨긴다
			if(m_tPushQuest > timePushQuest)
			{
				// Both marks are hidden and both flags cleared, so the pulse stops until the next
				// notice.
				questEvent_NewPass.Hide_RenderUnlock();
				questEvent_NewOpen.Hide_RenderUnlock();

				m_bAni_QuestMark__NewOpenQuest = false;
				m_bAni_QuestMark__NewPassQuest = false;
			}
		}
	}

	// 데이터에 뭔가 정보가 올라가는 애니메이션
	void UpdateDataUpAni()
	{
		// EXP
		if(m_bUpAni[iUP_EXP] == true)
		{
			// The timer is clamped to the duration when it finishes. Until then, position and
			// colour are eased with Interpolation_Acc from [0] to [1], using elapsed time over
			// duration.
			m_tUpAni[iUP_EXP] += Time.deltaTime;
			if(m_tUpAni[iUP_EXP] > timeDataUpAni)
			{
				m_tUpAni[iUP_EXP] = timeDataUpAni;
				m_bUpAni[iUP_EXP] = false;

				UP_Exp.Hide_RenderUnlock();
			}
			else
			{
				UP_Exp.SetPos(rsqFunc.Interpolation_Acc(UP_Exp_Pos[0].m_transform.position, UP_Exp_Pos[1].m_transform.position, m_tUpAni[iUP_EXP], timeDataUpAni));
				UP_Exp.SetColor(rsqFunc.Interpolation_Acc(colorUP_Exp[0], colorUP_Exp[1], m_tUpAni[iUP_EXP], timeDataUpAni));
			}
		}

		// Cubic
		if(m_bUpAni[iUP_CUBIC] == true)
		{
			// Same steps as the exp slot, for the cubic label.
			m_tUpAni[iUP_CUBIC] += Time.deltaTime;
			if(m_tUpAni[iUP_CUBIC] > timeDataUpAni)
			{
				m_tUpAni[iUP_CUBIC] = timeDataUpAni;
				m_bUpAni[iUP_CUBIC] = false;

				UP_Cubic.Hide_RenderUnlock();
			}
			else
			{
				UP_Cubic.SetPos(rsqFunc.Interpolation_Acc(UP_Cubic_Pos[0].m_transform.position, UP_Cubic_Pos[1].m_transform.position, m_tUpAni[iUP_CUBIC], timeDataUpAni));
				UP_Cubic.SetColor(rsqFunc.Interpolation_Acc(colorUP_Cubic[0], colorUP_Cubic[1], m_tUpAni[iUP_CUBIC], timeDataUpAni));
			}
		}

		// Note
		if(m_bUpAni[iUP_NOTE] == true)
		{
			// Same steps as the exp slot, for the note label.
			m_tUpAni[iUP_NOTE] += Time.deltaTime;
			if(m_tUpAni[iUP_NOTE] > timeDataUpAni)
			{
				m_tUpAni[iUP_NOTE] = timeDataUpAni;
				m_bUpAni[iUP_NOTE] = false;

				UP_Note.Hide_RenderUnlock();
			}
			else
			{
				UP_Note.SetPos(rsqFunc.Interpolation_Acc(UP_Note_Pos[0].m_transform.position, UP_Note_Pos[1].m_transform.position, m_tUpAni[iUP_NOTE], timeDataUpAni));
				UP_Note.SetColor(rsqFunc.Interpolation_Acc(colorUP_Note[0], colorUP_Note[1], m_tUpAni[iUP_NOTE], timeDataUpAni));
			}
		}
	}
	
	#endregion

	

	
	#region 외부호출 및 버튼 기능

	/// <summary>
	/// Binds the two button handlers; they act only while isButtonWork is true.
	/// </summary>
	public override void InitProc()
	{
		// Button Setting
		shopAreaBtn.SetEventCall(ButtonEvent_Shop);
		shopAreaBtn.InitTouchState();
		mySpaceAreaBtn.SetEventCall(ButtonEvent_MySpace);
		mySpaceAreaBtn.InitTouchState();
	}

	public override void StartLiveInAni()
	{
		m_bAniComplete = false;
		// Fills the widgets from the current local fields so they show during the slide-in; it
		// does not reload saved data.
		SetUserData();

		ChangeObjState((int)STATE.ST_ANI_IN);
	}
	public override void StartLiveOutAni()
	{
		m_bAniComplete = false;
		ChangeObjState((int)STATE.ST_ANI_OUT);
	}
	/// <summary>
	/// Skips the slide-in; the first live frame still unlocks the buttons and refreshes the data.
	/// </summary>
	public override void StartDirect()
	{
		ChangeObjState((int)STATE.ST_LIVE);
	}
	
	public void ButtonEvent_Shop(params object[] param)
	{
		// param[0] is the button and param[1] the touch state as a boxed int; the handler acts
		// only on release (UP).
		rsqTUX_ButtonGroup btn = (rsqTUX_ButtonGroup)param[0];
		TOUCH_STATE touchState = (TOUCH_STATE)((int)param[1]);

		if(touchState == TOUCH_STATE.UP && isButtonWork == true)
		{
			// Opens the shop only when IsBackMovable returns true.
			if(rsqApplication.I.TUX.IsBackMovable())
				rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.SHOP, TUX_MENU_MOVE_TOWARD.FORWARD, TUX_GLOBAL__COLOR_TYPE.SHOP);
		}
	}

	public void ButtonEvent_MySpace(params object[] param)
	{
		rsqTUX_ButtonGroup btn = (rsqTUX_ButtonGroup)param[0];
		TOUCH_STATE touchState = (TOUCH_STATE)((int)param[1]);

		if(touchState == TOUCH_STATE.UP && isButtonWork == true)
		{
			// Unlike the shop handler, this does not check IsBackMovable.
			rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.MY_SPACE, TUX_MENU_MOVE_TOWARD.FORWARD, TUX_GLOBAL__COLOR_TYPE.MYSPACE);
		}
	}
	#endregion
}
