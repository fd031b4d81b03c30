using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// This is a slide list of room pages, five rooms per unit. It also runs the states for creating a
/// room, quick match, joining a room and showing errors.
/// </summary>
public class scnTUXAddOn_RoomList : rsqTUX_SlideListAddOn
{
	// ---- 넷 에러용 ---- //
	enum NET_ERROR
	{
		CREATE_ROOM_ERROR = 0,
		CONNECTION_FAIL,
		JOIN_FAIL,
		QUICK_SEARCH_FAIL,
		CONNECTING,
		GUEST,
	};
	// ---- 씬 상태 ---- //
	enum STATE_EX
	{
		/// <summary>
		/// These ids start at 100. ChangeObjState receives both these and SCN_GLOBAL_STATE values,
		/// so the two sets must not overlap.
		/// </summary>
		ST_EX_CREATING_ROOM = 100,
		ST_EX_QUICK_SERCH_ROOM,
		ST_EX_QUICK_JOIN_TEST_ROOM,
		ST_EX_JOIN_ROOM,
		ST_EX_LIVE_OUT,
		ST_EX_ERROR,
	};
	// ---- 추가 리스트 ---- //
	List<rsqTUX_ButtonGroup> m_lButton = new List<rsqTUX_ButtonGroup>();	// 버튼 목록
	List<scnTUXAddOn_RoomList_DataUnit> m_lSortedRoomData = new List<scnTUXAddOn_RoomList_DataUnit>();	// 정렬된 방 목록
	List<scnTUXAddOn_RoomList_DataUnit> m_lEmptyRoom = new List<scnTUXAddOn_RoomList_DataUnit>();	// 빈 방 목록
	// ---- 인스펙터 객체 ---- //
	public Color[] unitColor;
	/// <summary>
	/// Indexed by tag, not by unit. It needs at least as many entries as there are tags.
	/// </summary>
	public bool[] unitActive;
	// 방 만들기 버튼
	public rsqTUX_ButtonGroup btnCreateRoom;
	// 빠른 대전 버튼
	public rsqTUX_ButtonGroup btnQuickMatch;
	// ---- 클래스 멤버 변수 ---- //
	NET_ERROR m_error = NET_ERROR.CONNECTION_FAIL;	// 넷 에러
	/// <summary>
	/// This is the number of failed quick-join attempts allowed before giving up.
	/// </summary>
	int NUM_MAX_SEARCH = 8;							// 검색 최대 횟수
	int m_iLastCursor = -1;		// 이전 커서
	int m_selectedRID = 0;		// 선택 RID
	int m_cntQuickSearch = 0;	// 검색 횟수
	float m_tRefreshDelay = 0f;		// 리프레시 딜레이
	/// <summary>
	/// The interval in seconds between checks for a finished room refresh.
	/// </summary>
	float m_tRefreshDelay_Length = 1f;
	float m_tWait = 0f;		// 대기 시간
	bool m_bShowReloadDialog = true;	// 리로드 다이얼로그 출력 여부
	public scnTUXAddOn_RoomList() {}

	// ---- 씬 첫 프레임에서 실행 함수 ---- //
	protected override void AddExStates()
	{
		// 상태 추가
		AddState((int)STATE_EX.ST_EX_CREATING_ROOM, new STATE_FUNC(this.st_ex_creating_room));
		AddState((int)STATE_EX.ST_EX_QUICK_SERCH_ROOM, new STATE_FUNC(this.st_ex_quick_serch_room));
		AddState((int)STATE_EX.ST_EX_QUICK_JOIN_TEST_ROOM, new STATE_FUNC(this.st_ex_quick_join_test_room));
		AddState((int)STATE_EX.ST_EX_JOIN_ROOM, new STATE_FUNC(this.st_ex_join_room));
		AddState((int)STATE_EX.ST_EX_LIVE_OUT, new STATE_FUNC(this.st_ex_live_out));
		AddState((int)STATE_EX.ST_EX_ERROR, new STATE_FUNC(this.st_ex_error));

		// 목록 초기화
		lock(m_lSortedRoomData)
			m_lSortedRoomData.Clear();

		// 메인 그룹에 콜백 추가
		mainGroup.AddMainGroupCallBack(new TUX_CALLBACK(this.MainGroupEvent));
	}
	
	// ---- 슬라이드 오브젝트 초기화 함수 ---- //
	protected override void InitSlideUnit_InitializeSlidable()
	{
		// 시작 위치 유닛 자식 TUX 연결
		slideUnits[0].LinkChildTUX();
	}
	
	// ---- 슬라이드 유닛 그룹 생성 ---- //
	protected override rsqTUX_SlideListAddOn_Unit AddListUnit(rsqTUX_GroupBase tuxGroup, float tLoad)
	{
		try
		{
			// 추가된 유닛
			rsqTUX_SlideListAddOn_Unit rtn = base.AddListUnit(tuxGroup, tLoad);

			// Every unit holds five Room_ children. Their icons are registered under keys prefixed
			// by the slot index, such as "2Diff_SENIOR", which ShowUnitComponent looks up.
			for (int i = 0; i < 5; ++ i)
			{
				rsqTUX_GroupBase room = rtn.m_tuxGroup.GetChildTUXGroup("Room_" + i);
				// match mode button
				rsqTUX_ButtonGroup btn = (rsqTUX_ButtonGroup)room.GetChildTUXGroup("SelectionArea");
				btn.SetEventCall(ButtonTouchEvent);	// 터치 이벤트 등록
				btn.SetSavedData(null);	// 저장하는 데이터 null
				m_lButton.Add(btn);		// 버튼 목록에 추가
				tuxGroup.LinkChildTUX();	// 자식 TUX 연결

				// icon group
				rsqTUX_GroupBase icons = room.GetChildTUXGroup("IconGroup");
				// difficulty
				rtn.AddGraphic(i + "Diff_ROOKIE", icons.GetChildTUXObject("Diff_ROOKIE") as rsqTUX_Graphic);
				rtn.AddGraphic(i + "Diff_SENIOR", icons.GetChildTUXObject("Diff_SENIOR") as rsqTUX_Graphic);
				rtn.AddGraphic(i + "Diff_MASTER", icons.GetChildTUXObject("Diff_MASTER") as rsqTUX_Graphic);
				// number of player
				rtn.AddGraphic(i + "PlayerNum_1", icons.GetChildTUXObject("PlayerNum_1") as rsqTUX_Graphic);
				rtn.AddGraphic(i + "PlayerNum_2", icons.GetChildTUXObject("PlayerNum_2") as rsqTUX_Graphic);
				rtn.AddGraphic(i + "PlayerNum_3", icons.GetChildTUXObject("PlayerNum_3") as rsqTUX_Graphic);
				rtn.AddGraphic(i + "PlayerNum_4", icons.GetChildTUXObject("PlayerNum_4") as rsqTUX_Graphic);
			}

			// 추가된 유닛 리턴
			return rtn;
		}
		catch (Exception){}

		// A missing child or a failed cast anywhere above ends here and returns null instead of a
		// partly wired unit.
		return null;
	}

	// ---- 전체 방 새로고침 ---- //
	public void RefreshAllRoom()
	{
		try
		{
			// 씬 정상 상태에서
			if( GetObjState() == (int)SCN_GLOBAL_STATE.ST_SCENE_LIVE )
			{
				// A background refresh reloads without the progress popup. LoadListData sets the
				// flag back to true, so only this one reload is silent.
				m_bShowReloadDialog = false;
				// 리스트 새로고침
				ReloadList();
			}
		}
		catch (Exception){}
	}

	// ---- 데이터 목록 로드 ---- //
	protected override void LoadListData()
	{
		// 넷마블S 로딩
		try
		{
			if( m_bShowReloadDialog )
				rsqApplication.I.NATIVE.ShowProgressPopup();

			m_bShowReloadDialog = true;

			// 리스트
			List<AnyRoomUnit> rl = AnyRoomList.I.GetRoomList();
		
			// 데이터 초기화
			lock( m_lSortedRoomData)
				m_lSortedRoomData.Clear();

			// 방 리스트 요청
			if(!rsqApplication.I.CLIENT.IsConnected(NET_CONNECT_TYPE.BROUTER))
				rsqApplication.I.CLIENT.RequestRoomList(false);

			// 적용 방 개수
			int max_i = rl.Count;
			// 방 유닛 (데이터)
			scnTUXAddOn_RoomList_DataUnit ru;
			// 임시 방 유닛
			AnyRoomUnit aru;
			int cnt = 0;
			// 방 리스트 루프
			for (int i = 0; i < max_i; ++ i)
			{
				aru = rl[i];
				// 방 유닛 체크
				if(aru != null && aru.m_bLive && aru.m_stRoom != ANY_ROOM_STATUS.NONE)
				{
					// Only rooms not in PLAY status are marked open. Playing rooms are still
					// listed.
					bool btnOn = false;
					// 대기 방이면
					if(aru.m_stRoom != ANY_ROOM_STATUS.PLAY)
					{
						btnOn = true;
					}
					// 새로운 방 유닛 설정
					ru = new scnTUXAddOn_RoomList_DataUnit();
					ru.SetData(aru.m_RID, aru.m_iRoom, aru.m_name, aru.m_MID, aru.m_difficulty, aru.NUM_PLAYER, btnOn);
					// 리스트에 추가
					lock(m_lSortedRoomData)
						m_lSortedRoomData.Add(ru);
					++ cnt;
				}
			}

			// 유닛 개수 설정 ( 5개 단위 )
			int numItems = (cnt + 4)/5;
			
			// 아이템 최소 개수
			if(numItems <= 0) numItems = 1;
			
			// 적용 아이템 개수
			int maxItems = numItems;
			if(maxItems < 1) maxItems = 1;
			
			
			// Each unit shows five rooms, so the page count rounds up. For example, 11 rooms give
			// (11 + 4) / 5 = 3 pages. Zero rooms still give one page so the list always has a slot
			// to show.
			SetNumItems(maxItems);
			SetNumItems_Real(numItems);
			
			// 유닛 개수 제한
			if(m_iLastCursor >= numItems)
				m_iLastCursor = numItems - 1;
			
			// 유닛 개수 제한
			if(m_iLastCursor <= 0) m_iLastCursor = 0;

			// The cursor is clamped into 0..numItems-1 before it is applied. A cursor of 3 becomes
			// 1 when the list shrinks to 2 pages, and the initial -1 becomes 0.
			SetCursor(m_iLastCursor);
			
			
			// After every reload, all units start hidden and UI-locked. The slide events show them
			// again.
			for(int i = 0; i < m_lUnit.Length; ++i)
			{
				// ---- 유닛 초기화 ---- //
				m_lUnit[i].CancelLoaded();
				m_lUnit[i].m_tuxGroup.UnlockRender();
				m_lUnit[i].m_tuxGroup.Hide(true);
				m_lUnit[i].m_tuxGroup.LockUI();
			}
		}
		catch (Exception){}
	}

	// ---- 유닛 로드 이벤트 ---- //
	protected override void LoadUnitEvent(params object[] param)	{}

	// ---- 유닛 컴포넌트 보이기 ---- //
	protected override void ShowUnitComponent(int iUnit)
	{
		try
		{
			// 방 유닛
			rsqTUX_GroupBase rb = m_lUnit[iUnit].m_tuxGroup;
			// 커버 데이터
			scnTUXAddOn_RoomList_DataUnit[] cover_dataList = (scnTUXAddOn_RoomList_DataUnit[])m_lUnit[iUnit].GetSavedData();
			// 방 리스트s
			rsqTUX_GroupBase[] roomList = new rsqTUX_GroupBase[5];
			roomList[0] = rb.GetChildTUXGroup("Room_0");
			roomList[1] = rb.GetChildTUXGroup("Room_1");
			roomList[2] = rb.GetChildTUXGroup("Room_2");
			roomList[3] = rb.GetChildTUXGroup("Room_3");
			roomList[4] = rb.GetChildTUXGroup("Room_4");
			
			// 비어있으면 숨기기
			if(cover_dataList == null)
			{
				rb.UnlockRender();
				rb.Hide(true);
				rb.LockUI();
			}
			else
			{
				// 랜더 유닛 로
				rb.UnlockRender();

				// 리스트 보여주기
				for(int i = 0; i < roomList.Length; i ++)
				{
					if(roomList[i] != null)
					{
						// 방 데이터가 있으면
						if(cover_dataList[i] != null)
						{
							// 버튼
							rsqTUX_ButtonGroup rbg = (rsqTUX_ButtonGroup)roomList[i].GetChildTUXGroup("SelectionArea");
							// The button keeps the room data and passes it back through
							// ButtonTouchEvent.
							rbg.SetSavedData(cover_dataList[i]);
							rbg.Show(true);
							// 방 제목
							rsqTUX_Text roomName = (rsqTUX_Text)roomList[i].GetChildTUXObject("RoomName");
							// 곡 제목
							rsqTUX_Text musicTitle = (rsqTUX_Text)roomList[i].GetChildTUXObject("MusicTitle");
							// 앨범
							rsqTUX_Graphic musicAlbum = (rsqTUX_Graphic)roomList[i].GetChildTUXObject("AlbumImage");
							// 대기실 이미지
							rsqTUX_Graphic bgWait = (rsqTUX_Graphic)roomList[i].GetChildTUXObject("BG_Wait");
							// 플레이 중 이미지
							rsqTUX_Graphic bgPlay = (rsqTUX_Graphic)roomList[i].GetChildTUXObject("BG_Play");
							// 대기 방이면
							if(cover_dataList[i].m_bWait)
							{
								// 대기 방 보여주기
								bgWait.Show_RenderUnlock(true);
								bgPlay.Hide_RenderUnlock();
							}
							else 
							{
								// 플레이 방 보여주기
								bgPlay.Show_RenderUnlock(true);
								bgWait.Hide_RenderUnlock();
							}
							// 방 제목
							roomName.SetText(cover_dataList[i].m_name);
							// 곡 제목
							musicTitle.SetText(cover_dataList[i].m_musicTitle);
							// 앨범
							rsqFileMusicUnit mu = rsqFileMusicPack.I.GetMusicUnit(cover_dataList[i].m_MID);
							musicAlbum.SetTexture(rsqFileAlbumImagePack.I.GetAlbum(mu, null, null));
							
							// 보이기
							roomName.Show(true);
							musicTitle.Show(true);
							musicAlbum.Show(true);
							
							// 난이도 아이콘 그룹
							rsqTUX_GroupBase iconGroup =  (rsqTUX_GroupBase)roomList[i].GetChildTUXGroup("IconGroup");
							// 아이콘 리스트
							
							List<rsqTUX_ObjectBase> icons = m_lUnit[iUnit].GetObjectList();
							// All icons are hidden first so only the matching difficulty and
							// player-count icons end up visible.
							for( int m = 0; m < icons.Count; m++)
							{
								icons[m].Hide (false);	
							}
							
							// 난이도
							switch( cover_dataList[i].m_difficulty)
							{
							// A difficulty with no case here shows no difficulty icon.
							case BMS_DIFFICULTY.EASY:
								m_lUnit[iUnit].GetGraphic(i + "Diff_ROOKIE").Show_RenderUnlock(true);
								break;
							case BMS_DIFFICULTY.NORMAL:
								m_lUnit[iUnit].GetGraphic(i + "Diff_SENIOR").Show_RenderUnlock(true);
								break;
							case BMS_DIFFICULTY.HARD:
								m_lUnit[iUnit].GetGraphic(i + "Diff_MASTER").Show_RenderUnlock(true);
								break;
							}
							// 인원
							int num = cover_dataList[i].m_numPlayer;
							// The player count is clamped to 1..4 so the graphic key always
							// exists. For example, 0 uses "PlayerNum_1" and 6 uses "PlayerNum_4".
							if(num < 1)		num = 1;
							if(num > 4)		num = 4;

							m_lUnit[iUnit].GetGraphic(i + "PlayerNum_" + num).Show_RenderUnlock(true);
							// ---- 랜더 잠그기 ---- //
							for( int m = 0; m < icons.Count; m++)
							{
								// The render is locked again after the icons are set.
								icons[m].LockRender();	
							}
						}
						else
						{
							// 버튼
							rsqTUX_ButtonGroup rbg = (rsqTUX_ButtonGroup)roomList[i].GetChildTUXGroup("SelectionArea");
							// Clearing the data makes a touch on the hidden row do nothing.
							rbg.SetSavedData(null);
							roomList[i].UnlockRender();
							roomList[i].Hide(true);
						}
					}
				}

				// 랜더 유닛 잠그기
				rb.LockRender();
			}
		}
		catch (Exception){}
	}

	// ---- 유닛 설정 ---- //
	protected override void SetUnitSetting(int iUnit, int iTag_A, int iTag_B, float tITP)
	{
		// Indices outside 0..m_nUnit-1 are ignored. iTag_A and iTag_B must be valid for both
		// slideTagPos and unitColor.
		if(iUnit > -1 && iUnit < m_nUnit)
		{
			m_lUnit[iUnit].m_tuxGroup.SetPos(rsqFunc.Interpolation(slideTagPos[iTag_A].m_transform.position, slideTagPos[iTag_B].m_transform.position, tITP));
			// Only the alpha of unitColor is used, blended between the two tags by tITP.
			m_lUnit[iUnit].m_tuxGroup.SetAlpha(rsqFunc.Interpolation(unitColor[iTag_A].a, unitColor[iTag_B].a, tITP), true);
		}
	}				
	
	// ---- 커서 설정 변경 ---- //
	protected override void SetCurrentSetting(int iA, int iB, float tItp)	{}

	/////////////////
	// AddOn Event //
	/////////////////
	// ---- 오브젝트 가져오기 ---- //
	protected override object GetNextObject(int iData)
	{
		lock( m_lSortedRoomData)
		{
			if(m_lSortedRoomData == null)
				return null;

			// The five-element array becomes the unit's saved data, and ShowUnitComponent casts it
			// back. Its length must match the five Room_ children.
			scnTUXAddOn_RoomList_DataUnit[] rl = new scnTUXAddOn_RoomList_DataUnit[5];
			for (int i = 0; i < 5; ++ i)
			{
				rl[i] = null;
				// Page iData, slot i maps to room index iData * 5 + i, so page 2, slot 3 reads
				// room 13. Slots past the end stay null, and ShowUnitComponent hides those rows.
				if(iData * 5 + i < m_lSortedRoomData.Count)
					rl[i] = m_lSortedRoomData[iData * 5 + i];
			}

			return rl;
		}
	}

	// ---- 슬라이드 가능 여부 ---- //
	protected override bool IsSlidable()
	{
		return true;
	}

	// ---- 슬라이드 오브젝트 : st ready 첫번째 프레임 ---- //
	protected override void SlideEvent_ST_READY_FirstFrame()	{}

	// ---- 슬라이드 오브젝트 : st light in ---- //
	protected override void SlideEvent_ST_LIVE_IN(){}

	// ---- 슬라이드 오브젝트 : st light time_first_frame ---- //
	protected override void SlideEvent_ST_LIVE_FirstFrame()
	{
		rsqApplication.I.NATIVE.HideProgressPopup();
		// 유저 리스트 비우기
		AnyUserList_InArena.I.Clear();
		// 유닛 반복
		for(int i = 0; i < m_nUnit; ++ i)
		{
			// 방이 필요하면
			bool isActiveView = false;
			// 태그 반복
			for(int j = 0; j < m_nTag; ++ j)
			{
				// 유닛과 맞는 태그 찾아서
				if(m_lTtoU[j] == i)
				{
					// A unit is shown only if the tag it sits on is flagged in unitActive. The
					// first tag mapped to the unit decides.
					if(unitActive[j]) isActiveView = true;
					break;
				}
			}

			// 방 보이기
			if(isActiveView)
			{
				m_lUnit[i].Unlock();
				m_lUnit[i].Show();

				try
				{
					for (int j = 0; j < 5; ++ j)
					{
						lock( m_lSortedRoomData)
						{
							// Only slots that hold a room get their button re-enabled. Empty slots
							// keep their buttons off.
							if(i * 5 + j < m_lSortedRoomData.Count)
							{
								rsqTUX_GroupBase room = m_lUnit[i].m_tuxGroup.GetChildTUXGroup("Room_" + j);
								// match mode button
								rsqTUX_ButtonGroup btn = (rsqTUX_ButtonGroup)room.GetChildTUXGroup("SelectionArea");
								btn.SetTouchAreaPosition();
								btn.UnlockUI();
								btn.Show(true);
								btn.SetMainLock(false);
								btn.On();
							}
						}
					}
				}
				catch (Exception){}
			}
			// 방 숨기기
			else
			{
				m_lUnit[i].Lock();
				m_lUnit[i].Hide();
			}
		}

		// -- 현재 인덱스 가져오기 -- //
		m_iLastCursor = GetCurrentIndex();
		// 버튼 상태 초기화
		btnCreateRoom.InitTouchState();
		btnQuickMatch.InitTouchState();
	}

	// ---- 슬라이드 오브젝트 : st light 슬라이드 시작 ---- //
	protected override void SlideEvent_ST_LIVE_StartSlide()
	{
		// 슬라이드 시작
		for(int i = 0; i < m_nUnit; ++ i)
		{
			for(int j = 0; j < m_nTag; ++ j)
			{
				if(m_lTtoU[j] == i)
				{
					m_lUnit[i].Unlock();
					m_lUnit[i].Show();
					m_lUnit[i].Lock();
				}
			}
		}
	}

	// ---- 슬라이드 오브젝트 : st light time : 슬라이드 시작 안할경우 ---- //
	protected override void SlideEvent_ST_LIVE_NotSlide()
	{
		bool reloadMode = false;
		// 검색 중이 아니면
		m_tRefreshDelay += Time.deltaTime;
		// The refresh check runs once per m_tRefreshDelay_Length seconds. The list reloads only
		// after every room has reported a refresh.
		if(m_tRefreshDelay > m_tRefreshDelay_Length)
		{
			m_tRefreshDelay = 0f;
			// 방리스트가 갱신이 완료된 상태이면
			if( AnyRoomList.I.IsAllRoomRefreshed() )
			{
				reloadMode = true;
				// 갱신 초기화
				AnyRoomList.I.InitRefreshedData();
				// 전체방 새로고침
				RefreshAllRoom();
			}
		}

		// Button presses are ignored on a frame that starts a reload.
		if(reloadMode == false)
		{
			// ---- 방 만들기 버튼 체크 ---- //
			if(btnCreateRoom.GetButtonTouchState() == TOUCH_STATE.UP)
			{
				if(rsqFileSaveData.I.IS_AUTH_USER)
				{
					btnCreateRoom.InitTouchState();
					// 방 만들기
					ChangeObjState((int)STATE_EX.ST_EX_CREATING_ROOM);
				}
				else
				{
					m_error = NET_ERROR.GUEST;
					ChangeObjState((int)STATE_EX.ST_EX_ERROR);
				}
			}
			// ---- 빠른 대전 ---- //
			if(btnQuickMatch.GetButtonTouchState() == TOUCH_STATE.UP)
			{
				if(rsqFileSaveData.I.IS_AUTH_USER)
				{
					// 초기화
					m_cntQuickSearch = 0;
					m_selectedRID = 0;
					btnQuickMatch.InitTouchState();
					// 빠른 대전 찾기
					ChangeObjState((int)STATE_EX.ST_EX_QUICK_SERCH_ROOM);
				}
				else
				{
					m_error = NET_ERROR.GUEST;
					ChangeObjState((int)STATE_EX.ST_EX_ERROR);
				}
			}
		}
	}

	// ---- 슬라이드 오브젝트 : st light afterTouch 첫번째 프레임 ---- //
	protected override void SlideEvent_ST_AfterTouch_FirstFrame()
	{
		// 버튼 상태 초기화
		for (int j = 0; j < m_lButton.Count; ++ j)
		{
			m_lButton[j].InitTouchState();
		}

		// -- 터치 이후 커서 상태 업데이트 -- //
		m_iLastCursor = GetCurrentIndex();
	}

	// ---- 슬라이드 오브젝트 : st light 터치 이후 ---- //
	protected override void SlideEvent_ST_AfterTouch()	{}

	// ---- 버튼 터치 이벤트 ---- //
	public void ButtonTouchEvent(params object[] param)
	{
		rsqTUX_ButtonGroup rbg = (rsqTUX_ButtonGroup)param[0];
		// 만약 버튼이 터치되었을 경우
		if((int)param[1] == 2 && GetObjState() == (int)SCN_GLOBAL_STATE.ST_SCENE_LIVE)
		{
			// 데이터가 있으면
			if(param.Length > 2)
			{
				scnTUXAddOn_RoomList_DataUnit cd = (scnTUXAddOn_RoomList_DataUnit)param[2];

				// 데이터 이상 없으면
				if(cd != null)
				{
					if(rsqFileSaveData.I.IS_AUTH_USER)
					{
						// 방에 접속
						if (rsqApplication.I.CLIENT.GetBrouterConnectedStatus() == NET_CONNECT_STATUS_TO_BROUTER.CONNECTED)
						{
							m_selectedRID = cd.m_RID;

							// A RID of 0 or less is not joined.
							if(m_selectedRID > 0)
							{
								ChangeObjState((int)STATE_EX.ST_EX_JOIN_ROOM);
							}
						}
						// 라우터에 접속하지 않았을 경우
						else
						{
							m_error = NET_ERROR.CONNECTING;
							ChangeObjState((int)STATE_EX.ST_EX_ERROR);
						}
					}
					else
					{
						m_error = NET_ERROR.GUEST;
						ChangeObjState((int)STATE_EX.ST_EX_ERROR);
					}
				}
			}
		}
	}

	// ---- 메인 그룹 이벤트 ---- //
	public void MainGroupEvent(params object[] param)
	{
		TUX_MAIN_GROUP_EVENT eventType = (TUX_MAIN_GROUP_EVENT)(int)param[0];

		switch (eventType)
		{
		case TUX_MAIN_GROUP_EVENT.LOCK:
			break;
		case TUX_MAIN_GROUP_EVENT.UNLOCK:
			// Unlocking the main group always returns the scene to the live state.
			ChangeObjState((int)SCN_GLOBAL_STATE.ST_SCENE_LIVE);
			break;
		}
	}


	/////////////
	// 상태 함수 //
	/////////////
	// ---- 상태 : 방 생성 ---- //
	void st_ex_creating_room()
	{
		// 첫 프레임이면
		if(m_bFirstFrame)
		{
			// 넷마블S PublicRoom 요청
			rsqApplication.I.CLIENT.RequestCreateRoom();
			rsqApplication.I.NATIVE.ShowProgressPopup();
			// 대기 시간 초기화
			m_tWait = 0f;
		}
		else
		{
			// 방 생성 성공
			if(rsqApplication.I.CLIENT.GetResult() != ANY_NET_RESULT.PROCESS)
			{
				rsqApplication.I.NATIVE.HideProgressPopup();
				if(rsqApplication.I.CLIENT.GetResult() == ANY_NET_RESULT.SUCCESS)
				{
					ChangeObjState((int)STATE_EX.ST_EX_LIVE_OUT);
				}
				else // 방 생성 실패
				{
					m_error = NET_ERROR.CREATE_ROOM_ERROR;
					ChangeObjState((int)STATE_EX.ST_EX_ERROR);
				}
			}
			// 응답이 없으면
			else
			{
				m_tWait += Time.deltaTime;
				// While the result stays PROCESS for more than 10 seconds, the state is treated as
				// a connection error.
				if(m_tWait > 10f)
				{
					m_error = NET_ERROR.CONNECTING;
					ChangeObjState((int)STATE_EX.ST_EX_ERROR);
				}
			}
		}
	}

	// ---- ST : 방 찾기 ---- //
	void st_ex_quick_serch_room()
	{
		// 첫 프레임일 경우
		if( m_bFirstFrame )
		{
			// 라우터가 배정이 되어 있고
			if( rsqApplication.I.CLIENT.GetBrouterConnectedStatus() == NET_CONNECT_STATUS_TO_BROUTER.CONNECTED)
			{
				rsqApplication.I.NATIVE.ShowProgressPopup();
				m_lEmptyRoom.Clear();
				lock( m_lSortedRoomData )
				{
					// 리스트를 루프 하면서
					for(int i = 0; i < m_lSortedRoomData.Count; ++ i)
					{
						// 빈 방이 있으면
						if( m_lSortedRoomData[i].m_bWait && m_lSortedRoomData[i].m_numPlayer < 4)
						{
							// Quick match candidates are open rooms with fewer than four players.
							m_lEmptyRoom.Add(m_lSortedRoomData[i]);
						}
					}
				}

				lock( m_lEmptyRoom )
				{
					// 적절한 방이 있으면
					if(m_lEmptyRoom.Count > 0)
					{
						// 랜덤하게 찾는다
						int selected = UnityEngine.Random.Range (0, m_lEmptyRoom.Count);

						// 에러 처리
						if(selected >= m_lEmptyRoom.Count) 
							selected = m_lEmptyRoom.Count - 1;
						// Random.Range with ints excludes the upper bound, so selected already
						// lies in 0..Count-1 before these clamps.
						if(selected < 0) 
							selected = 0;

						m_selectedRID = m_lEmptyRoom[selected].m_RID;
						// 해당 방 들어가기
						ChangeObjState((int)STATE_EX.ST_EX_QUICK_JOIN_TEST_ROOM);
					}
					// 없으면 실패
					else
					{
						m_error = NET_ERROR.QUICK_SEARCH_FAIL;
						ChangeObjState((int)STATE_EX.ST_EX_ERROR);
					}
				}
			}
			// 실패시 실패 오브젝트 활성화
			else
			{
				m_error = NET_ERROR.CONNECTING;
				ChangeObjState((int)STATE_EX.ST_EX_ERROR);
			}
			// 대기 초기화
			m_tWait = 0f;
		}
		// 두번째 이상의 프레임
		else
		{
			// 대기 시간 증가
			m_tWait += Time.deltaTime;
			// 10초 이상 대기
			if(m_tWait > 10f)
			{
				m_error = NET_ERROR.CONNECTING;
				ChangeObjState((int)STATE_EX.ST_EX_ERROR);
			}
		}
	}

	// ---- ST : 방 입장 시도 후 확인 ---- //
	void st_ex_quick_join_test_room()
	{
		// 첫 프레임이면
		if(m_bFirstFrame)
		{
			// 라우터가 배정이 되어 있고
			if(rsqApplication.I.CLIENT.GetBrouterConnectedStatus() == NET_CONNECT_STATUS_TO_BROUTER.CONNECTED)
			{
				rsqApplication.I.NATIVE.ShowProgressPopup();
				// The room is looked up again by RID because the room list may have changed since
				// the search. A missing room counts as a failed attempt.
				AnyRoomUnit aru = AnyRoomList.I.GetRoomWithRID(m_selectedRID);
				// 유닛 데이터 있으면
				if(aru!= null)
				{
					// 넷마블S  JoinRoom 요청
					rsqApplication.I.CLIENT.RequestJoinToRoom(aru);
				}
				// 없으면
				else
				{
					
					// 검색 횟수 업 데이트
					m_cntQuickSearch ++;
					// 최대 검색 횟수 초과면
					if(m_cntQuickSearch > NUM_MAX_SEARCH)
					{
						// The counter is raised before the test, so the error comes on the ninth
						// failed attempt. The first eight failures go back to searching.
						m_error = NET_ERROR.QUICK_SEARCH_FAIL;
						ChangeObjState((int)STATE_EX.ST_EX_ERROR);
					}
					else
					{
						ChangeObjState((int)STATE_EX.ST_EX_QUICK_SERCH_ROOM);
					}
				}
			}
			// 실패시 실패 오브젝트 활성화
			else
			{
				m_error = NET_ERROR.CONNECTING;
				ChangeObjState((int)STATE_EX.ST_EX_ERROR);
			}
			// 레이티 타이머
			m_tWait = 0f;
		}
		// 두번째 이상 프레임
		else
		{
			// 입장 정상
			if(rsqApplication.I.CLIENT.GetResult() != ANY_NET_RESULT.PROCESS)
			{
				rsqApplication.I.NATIVE.HideProgressPopup();
				// 성공했단 방장, 일반 모두 들어간것
				if(rsqApplication.I.CLIENT.GetResult() == ANY_NET_RESULT.SUCCESS)
				{
					ChangeObjState((int)STATE_EX.ST_EX_LIVE_OUT);
				}
				// 실패시 - > 출력
				else
				{
					// 검색 횟수 업 데이트
					m_cntQuickSearch ++;
					// 최대 검색 횟수 초과면
					if(m_cntQuickSearch > NUM_MAX_SEARCH)
					{
						m_error = NET_ERROR.QUICK_SEARCH_FAIL;
						ChangeObjState((int)STATE_EX.ST_EX_ERROR);
					}
					else
					{
						ChangeObjState((int)STATE_EX.ST_EX_QUICK_SERCH_ROOM);
					}
				}
			}
			// 응답이 없으면
			else
			{
				m_tWait += Time.deltaTime;
				if(m_tWait > 10f)
				{
					m_error = NET_ERROR.CONNECTING;
					ChangeObjState((int)STATE_EX.ST_EX_ERROR);
				}
			}
		}
	}

	// ---- ST : 방 입장 ---- //
	void st_ex_join_room()
	{
		// 첫 프레임일 경우
		if(m_bFirstFrame)
		{
			// 라우터가 배정이 되어 있고
			if(rsqApplication.I.CLIENT.GetBrouterConnectedStatus() == NET_CONNECT_STATUS_TO_BROUTER.CONNECTED)
			{
				// 선택한 RID의 방 찾기
				AnyRoomUnit aru = AnyRoomList.I.GetRoomWithRID(m_selectedRID);
				// 유닛 데이터 있으면
				if(aru!= null)
				{
					// 넷마블S  JoinRoom 요청
					rsqApplication.I.NATIVE.ShowProgressPopup();
					rsqApplication.I.CLIENT.RequestJoinToRoom(aru);
				}
				// 없으면
				else
				{
					m_error = NET_ERROR.JOIN_FAIL;
					ChangeObjState((int)STATE_EX.ST_EX_ERROR);
				}
			}
			// 실패시 실패 오브젝트 활성화
			else
			{
				m_error = NET_ERROR.CONNECTING;
				ChangeObjState((int)STATE_EX.ST_EX_ERROR);
			}
			// 대기 초기화
			m_tWait = 0f;
		}
		// 두번째 이상 프레임
		else
		{
			// 응답이 왔으면
			if(rsqApplication.I.CLIENT.GetResult() != ANY_NET_RESULT.PROCESS)
			{
				rsqApplication.I.NATIVE.HideProgressPopup();
				// 성공했단 방장, 일반 모두 들어간것
				if(rsqApplication.I.CLIENT.GetResult() == ANY_NET_RESULT.SUCCESS)
				{
					ChangeObjState((int)STATE_EX.ST_EX_LIVE_OUT);
				}
				// 실패시 - > 출력
				else
				{
					m_error = NET_ERROR.JOIN_FAIL;
					ChangeObjState((int)STATE_EX.ST_EX_ERROR);
				}
			}
			// 응답이 없으면
			else
			{
				// 10초 이상 응답없으면 근태 변화
				m_tWait += Time.deltaTime;
				if(m_tWait > 10f)
				{
					m_error = NET_ERROR.CONNECTING;
					ChangeObjState((int)STATE_EX.ST_EX_ERROR);
				}
			}
		}
	}

	// ---- 상태 : 방 떠나기 ---- //
	void st_ex_live_out()
	{
		if(m_bFirstFrame)
		{
			// The progress popup is closed before the menu changes, since every join or create
			// path arrives here with it open.
			rsqApplication.I.NATIVE.HideProgressPopup();
			// 멀티 방 메뉴로 이동
			rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.MULTI_CHAT_ROOM, TUX_MENU_MOVE_TOWARD.FORWARD, TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM);
		}
	}

	// ---- 상태 : 에러 ---- //
	void st_ex_error()
	{
		if(m_bFirstFrame)
		{
			// 얼럿 표시
			string title = string.Empty;
			string msg = string.Empty;
			rsqApplication.I.NATIVE.HideProgressPopup();
			// When disconnected, the messages switch to the reconnecting wording.
			bool isReconnect = false;
			// 연결이 끊어진 상태면
			if(rsqApplication.I.CLIENT.GetBrouterConnectedStatus() == NET_CONNECT_STATUS_TO_BROUTER.DISCONNECT)
			{
				isReconnect = true;
			}

			switch (m_error)
			{
			case NET_ERROR.CONNECTING:
				title = "서버 접속 중";
				msg = "서버에 접속되어 있지 않습니다.\n잠시 뒤에 다시 시도해주세요.";
				break;
			case NET_ERROR.CONNECTION_FAIL:
				title = "접속 실패";
				if(isReconnect)
				{
					title = "서버 접속 중..";
					msg = "서버에 접속되어 있지 않습니다.\n잠시 뒤에 다시 시도해주세요.";
				}
				else
				{
					// 연결이 정상이나 응답이 없을 경우
					msg = "서버 접속이 원활하지 않습니다.\n서버에 다시 접속하는 중입니다.";
				}
				break;
			case NET_ERROR.CREATE_ROOM_ERROR:
				title = "방 생성 실패";
				// When the client is out of the room list or disconnected, the reconnecting title
				// replaces the plain failure title.
				if(!rsqApplication.I.CLIENT.IsInRoomList() || isReconnect)
				{
					title = "서버 접속 중..";
					msg = "새로운 방을 만들 수 없습니다.\n서버에 다시 접속하는 중입니다.";
				}
				else
				{
					msg = "새로운 방을 만들 수 없습니다.\n잠시 뒤에 다시 시도해주세요.";
				}
				break;
			case NET_ERROR.JOIN_FAIL:
				title = "입장 실패";
				if(!rsqApplication.I.CLIENT.IsInRoomList() || isReconnect)
				{
					title = "서버 접속 중..";
					msg = "입장할 수 없는 방입니다.\n서버에 다시 접속하는 중입니다.";
				}
				else
				{
					msg = "입장할 수 없는 방입니다.\n다른 방에 입장하시길 바랍니다.";
				}
				break;
				
			case NET_ERROR.QUICK_SEARCH_FAIL:
				title = "빠른 입장 실패";
				if(!rsqApplication.I.CLIENT.IsInRoomList() || isReconnect)
				{
					title = "서버 접속 중..";
					msg = "방 검색에 실패했습니다.\n서버에 다시 접속하는 중입니다.";
				}
				else
				{
					msg = "입장할 수 있는 적절한 방이 없습니다.";
				}
				break;
			case NET_ERROR.GUEST:
				title = "계정 제한";
				msg = "손님 계정은 온라인 대전이 제한됩니다.\n넷마블S 메뉴에서 계정을 등록하시길 바랍니다.";
				break;
			}
			rsqApplication.I.NATIVE.Create_Popup_Info(title, msg, rsqStringTable.I.GetText("공통_확인"));
		}
		// 반응이 있으면
		else
		{
			// After the popup is dismissed, a dropped connection is reopened and the list is
			// reloaded with the progress popup.
			if(rsqApplication.I.NATIVE.GetReturnType() != NATIVE_RETURN_TYPE.PROCESSING)
			{
				// 연결이 끊어진 상태면
				if(rsqApplication.I.CLIENT.GetBrouterConnectedStatus() == NET_CONNECT_STATUS_TO_BROUTER.DISCONNECT)
				{
					rsqApplication.I.CLIENT.ReConnectToAnyBrouter(true);
				}
				// 리스트 입장 시도
				rsqApplication.I.NATIVE.ShowProgressPopup();
				m_bShowReloadDialog = true;
				ReloadList();
			}
		}
	}
}
