/*
 * Picks a song for a multiplayer chat room. It shows the paid songs for the room's current
 * difficulty as a sliding list of pages, with up to eight songs on each page. LoadListData sorts
 * the songs, sets the page counts and puts the cursor on the page that holds m_lastMID, if any
 * song has that ID. GetNextObject cuts one eight-song array per page, and ShowUnitComponent fills
 * each slot's title, singer, album art and level graphic from that array. Touching a slot stores
 * that song in the client's room, broadcasts the change, sets m_bChangeMusic and goes back to the
 * chat room menu.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class scnTUXAddOn_ChatRoomMusicList : rsqTUX_SlideListAddOn {	
	
		/// <summary>
		/// unitColor is indexed by tag, and only its alpha is used, to fade units between tags.
		/// unitActive is also indexed by tag and decides which units stay shown when the list comes
		/// to rest.
		/// </summary>
		public Color[] unitColor;
		public bool[] unitActive;
		
		/// <summary>
		/// These hold eight anchors each, one per MusicGroup_ slot: one set for a 4:3 screen and
		/// one for the widest layout. InitSlideUnit_InitializeSlidable blends between the two sets.
		/// </summary>
		public rsqTUX_Tag[] slideUnitPos_Square = new rsqTUX_Tag[8];
		public rsqTUX_Tag[] slideUnitPos_Wide = new rsqTUX_Tag[8];

		
		List<rsqFileMusicUnit> m_lSortedMusic;
		/// <summary>
		/// Collects the SelectionArea buttons made in AddListUnit, eight per unit, so that their
		/// touch state can be reset after a touch.
		/// </summary>
		private List<rsqTUX_ButtonGroup> m_lButton = new List<rsqTUX_ButtonGroup>();
		BMS_DIFFICULTY m_curDiff;
		MUSIC_SORT_IN_LIST m_curCategory;
		private string m_lastMID = "none";
		rsqFileMusicUnit m_pSelectMusic;
		/// <summary>
		/// Reset to false by every LoadListData and set to true once a song is picked;
		/// IsChangeMusic reports it.
		/// </summary>
		private bool m_bChangeMusic;
		
		protected override void AddExStates ()
		{
			// set for process after call by mainGroup
			this.mainGroup.AddMainGroupCallBack(new TUX_CALLBACK(this.MainGroupEvent));
		}
		
		protected override void InitSlideUnit_InitializeSlidable()
		{
			
			// The screen ratio is clamped to the range from 4/3 (1.333) to 1.28*4/3 (about 1.707).
			// A 16:9 screen (1.778) therefore takes the wide anchors, and 1024x768 takes the
			// square ones. The value passed to the interpolation is the distance above 4:3,
			// measured over the full span between the two ratios.
			float ratio = (float)rsqDefine.SCREEN_WIDTH/(float)rsqDefine.SCREEN_HEIGHT;
			float SquareRatio = 4.0f/3.0f;
			float WideRatio = 1.28f*4f/3f;
			
			if (ratio < SquareRatio) {
				ratio = SquareRatio;
			}
			else if (ratio > WideRatio) {
				ratio = WideRatio;
			}
			
			this.slideUnits[0].LinkChildTUX();
			
			for(int i=0; i<8; i++){
				// Only slideUnits[0] gets its slots repositioned here.
				rsqTUX_GroupBase groupBase = this.slideUnits[0].GetChildTUXGroup("MusicGroup_"+i);
				groupBase.SetPos (rsqFunc.Interpolation(slideUnitPos_Square[i].m_transform.position, slideUnitPos_Wide[i].m_transform.position, ratio-SquareRatio, WideRatio-SquareRatio));
			}
		}
		
		/// <summary>
		/// Wraps the base unit and sets up its eight slots. Each slot's button gets the touch
		/// callback and empty saved data, and is added to m_lButton. Each slot also gets ten level
		/// graphics, keyed by slot index plus the graphic name: slot 3 with Level_07 is stored as
		/// "3Level_07". Any exception makes this return null.
		/// </summary>
		protected override rsqTUX_SlideListAddOn_Unit AddListUnit(rsqTUX_GroupBase tuxGroup, float tLoad)
        {
			try
			{
                rsqTUX_SlideListAddOn_Unit newUnit = base.AddListUnit(tuxGroup, tLoad);
			
				for(int i=0; i<8; i++)
				{
					//	"곡선택 버튼들" 을 저장한다.
					rsqTUX_GroupBase childGroup = newUnit.m_tuxGroup.GetChildTUXGroup("MusicGroup_"+i);
					rsqTUX_ButtonGroup childButton = (rsqTUX_ButtonGroup)childGroup.GetChildTUXGroup("SelectionArea");
					
					childButton.SetEventCall(new TUX_CALLBACK(this.ButtonTouchEvent));
					
					childButton.SetSavedData(null);
					
					this.m_lButton.Add(childButton);
					
					// 이 순서임을 유의해서 코딩 할것.
					tuxGroup.LinkChildTUX();
					
					rsqTUX_GroupBase MusicInfoGroup = childGroup.GetChildTUXGroup("MusicInfoLevelGroup");
					
					string nameLevel = "Level_";
					// Builds two-digit names, "Level_01" through "Level_10", which must match the
					// key that ShowUnitComponent builds for a song's level.
					for(int j=1; j<=10; j++)
					{
						nameLevel = "Level_";
						if (j < 10)
						{
							nameLevel += "0"+j;
						}
						else
						{
							nameLevel += j;
						}
						
						rsqTUX_Graphic level = (rsqTUX_Graphic)MusicInfoGroup.GetChildTUXObject(nameLevel);
						
						newUnit.AddGraphic(i+nameLevel, level);
					}
					
					
				}
				
				
				return newUnit;
			}
			catch(Exception)
			{
				
			}
			return null;
        }
		
		protected override void LoadListData()
		{
			m_bChangeMusic = false;
			
			m_curCategory = MUSIC_SORT_IN_LIST.MY_SONG;
			
			AnyRoomUnit tRoomUnit = AnyRoomList.I.GetRoomWithRID(rsqApplication.I.CLIENT.RID);
			m_curDiff = tRoomUnit.m_difficulty;
			rsqGameData.I.SetCurrentBMSDifficulty(m_curDiff);
			
			m_lSortedMusic = rsqFileMusicPack.I.GetSortedList(MUSIC_SORT_WAY.PAID_ONLY, m_curDiff);
			
			
			
			// 계산
			int nItem = Mathf.CeilToInt((float) m_lSortedMusic.Count / 8.0f);
			
			// Page count is ceil(songs / 8): 17 songs give 3 pages. An empty list would give 0
			// pages, so it is raised to 1 and the list always has at least one page.
			if(nItem <= 0)
			{
				nItem = 1;
			}
			
			int firstItem = nItem;
			if ( firstItem < 1)
			{
				firstItem = 1;
			}
			
			if(nItem < 1)
			{
				nItem = 1;
			}
			
			SetNumItems(firstItem);
			SetNumItems_Real(nItem);
			
			//	곡리스트의 리모드
			//	1.이전에 보고 있었던 곡으로 커서 변경하기
			
			int cursor = 0;
			// The cursor is the page of the matching song, index / 8, so index 19 lands on page 2.
			// It is clamped to the range 0 to firstItem-1, and if several songs match, the last
			// one wins.
			if (m_lSortedMusic.Exists(music => music.m_MID == m_lastMID)) 
			{
				for (int i=0; i<m_lSortedMusic.Count; i++) 
				{
					if ( m_lSortedMusic[i].m_MID == m_lastMID)
					{
						cursor = i / 8;
						if ( cursor >= firstItem)
						{
							cursor = firstItem - 1;
						}
						if (cursor < 0)
						{
							cursor = 0;
						}
					}
				}
			}
			
			SetCursor(cursor);
			
			//	2.슬라이딩 처리하기
			for (int i=0; i<m_lUnit.Length; i++) 
			{
				// New Select Mode Package 스레드 예외처리로직
				m_lUnit[i].CancelLoaded();
				
				// Every unit is unlocked and hidden, so no page content from an earlier load stays
				// visible.
				m_lUnit[i].m_tuxGroup.UnlockRender();
				m_lUnit[i].m_tuxGroup.Hide(true);
			}
		}
	
		
		/// <summary>
		/// Callback for an album load, using the key built in ShowUnitComponent: graphic, MID, unit
		/// index and slot index. The texture is applied only if that slot still holds the same MID,
		/// so a late load for a page that now shows other songs is dropped. Any cast or null
		/// failure is ignored.
		/// </summary>
		private void UpdateAlbumImage(Texture2D texture, object loadKey){
			
			try {
				object[] tArray = (object[])loadKey;
				
				if (tArray != null && tArray.Length == 4) {
					rsqTUX_Graphic level = (rsqTUX_Graphic)tArray[0];
					string strMID = (string)tArray[1];
					int unitType = (int)tArray[2];
					int sideType = (int)tArray[3];
					
					if (unitType >= 0 && unitType < m_lUnit.Length) {
						rsqFileMusicUnit[] fmu = (rsqFileMusicUnit[])m_lUnit[unitType].GetSavedData();
						if (fmu[sideType].GetMID() == strMID && level != null){
							level.SetTexture(texture);
						}
					}
				}
			}
			catch(Exception) {
				
			}
		}
	
		/// <summary>
		/// Fills one unit from its eight-song array. Any exception stops the fill silently.
		/// </summary>
		protected override void ShowUnitComponent(int iUnit)
		{
			try
			{
			
			rsqTUX_GroupBase myGroup = m_lUnit[iUnit].m_tuxGroup;
			rsqFileMusicUnit[] musicArr = (rsqFileMusicUnit[])m_lUnit[iUnit].GetSavedData();
			rsqTUX_GroupBase[] Selected = new rsqTUX_GroupBase[8];
			Selected[0] = myGroup.GetChildTUXGroup("MusicGroup_0");
			Selected[1] = myGroup.GetChildTUXGroup("MusicGroup_1");
			Selected[2] = myGroup.GetChildTUXGroup("MusicGroup_2");
			Selected[3] = myGroup.GetChildTUXGroup("MusicGroup_3");
			Selected[4] = myGroup.GetChildTUXGroup("MusicGroup_4");
			Selected[5] = myGroup.GetChildTUXGroup("MusicGroup_5");
			Selected[6] = myGroup.GetChildTUXGroup("MusicGroup_6");
			Selected[7] = myGroup.GetChildTUXGroup("MusicGroup_7");
			
			// A null array comes from GetNextObject when no song list is loaded.
			if (musicArr == null) {
				// 곡을 찾지 못한 경우 숨김.
				myGroup.UnlockRender();
				myGroup.Hide(true);
			}
			else {
				// unlock unit ( show & update )
				myGroup.UnlockRender();
				for (int i=0; i<Selected.Length; i++)
				{
					if(Selected[i] != null)
					{
						if (musicArr[i] != null) {
							rsqTUX_ButtonGroup SelectedButton = (rsqTUX_ButtonGroup)Selected[i].GetChildTUXGroup("SelectionArea");
							SelectedButton.SetSavedData(musicArr[i]);
							SelectedButton.Show(true);
							
							rsqTUX_Text title = (rsqTUX_Text)Selected[i].GetChildTUXGroup("MusicInfoGroup").GetChildTUXObject("MusicInfoText_Title");
							rsqTUX_Text singar = (rsqTUX_Text)Selected[i].GetChildTUXGroup("MusicInfoGroup").GetChildTUXObject("MusicInfoText_Singer");
							rsqTUX_GroupBase album = Selected[i].GetChildTUXGroup("MusicAlbumGroup");
							
							rsqTUX_Graphic albumImage = (rsqTUX_Graphic)album.GetChildTUXObject("AlbumImage");
							
							title.SetText(musicArr[i].m_title);
							singar.SetText(musicArr[i].m_singer);
							
							// HD screens show the singer and shrink the title to 0.8. Other
							// screens hide the singer and keep the title at full size.
							if (rsqDefine.IS_HD_RESOLUTION) {
								title.SetScale_Relative(0.8f);
								singar.UnlockRender();
								singar.Show(true);
							}
							else {
								title.SetScale_Relative(1.0f);					
								singar.Hide(true);
							}
							title.Show(true);
							
					
							album.Show(true);
							
							object[] tArray = new object[4];
							tArray[0] = albumImage;
							tArray[1] = musicArr[i].GetMID();
							tArray[2] = iUnit;
							tArray[3] = i;
							
							// The texture that GetAlbum returns is shown at once. UpdateAlbumImage
							// may replace it later when the load finishes.
							albumImage.SetTexture(rsqFileAlbumImagePack.I.GetAlbum(musicArr[i], UpdateAlbumImage, tArray));
							
							List <rsqTUX_ObjectBase> objList = m_lUnit[iUnit].GetObjectList();
							for(int j=0; j<objList.Count; j++)
							{
								objList[j].Hide(true);
							}
							
							int curDifficulty = (int)rsqGameData.I.GetCurrentBMSDifficulty();
							int diff =  musicArr[i].m_difficulty[curDifficulty];
							
							// The level is clamped to the range 1 to 10 so that a graphic always
							// exists. A song rated 4 in slot 5 shows "5Level_04", while 0 shows
							// Level_01 and 12 shows Level_10.
							if(diff < 1) diff = 1;
							if(diff > 10) diff = 10;
							
							
							string str = "Level_";
							if (diff < 10) {
								str = str +"0"+ diff;
							}
							else {
								str = str+""+ diff;
							}
							m_lUnit[iUnit].GetGraphic(i+str).Show_RenderUnlock(true);


							
							for(int j=0; j<objList.Count; j++)
							{
								objList[j].LockRender();
							}
						}
						else {
							// An empty slot, such as the tail of the last page, is hidden.
							Selected[i].UnlockRender();
							Selected[i].Hide(true);
						}
					}
					
				}
				myGroup.LockRender();
			}
			}catch(Exception)
			{
				
			}
		}

		/// <summary>
		/// Places a unit between two tags by tITP over a length of 1.0, and fades its alpha between
		/// those tags' unitColor alphas. Out-of-range unit indexes are ignored.
		/// </summary>
		protected override void SetUnitSetting(int iUnit, int iTag_A, int iTag_B, float tITP)
		{
			if (iUnit > -1 && iUnit < m_nUnit)
			{
				m_lUnit[iUnit].m_tuxGroup.SetPos(rsqFunc.Interpolation(this.slideTagPos[iTag_A].m_transform.position, this.slideTagPos[iTag_B].m_transform.position, tITP, 1.0f));
				m_lUnit[iUnit].m_tuxGroup.SetAlpha(rsqFunc.Interpolation(unitColor[iTag_A].a, unitColor[iTag_B].a, tITP, 1.0f), true);
			}
		}
		
		protected override void SetCurrentSetting (int iA, int iB, float tItp)
		{
			
		}
		
		/// <summary>
		/// Page iData covers songs iData*8 to iData*8+7, with null for slots past the end. With 17
		/// songs, page 2 holds song 16 and seven nulls.
		/// </summary>
		protected override object GetNextObject (int iData)
		{
			if (m_lSortedMusic == null) {
				return null;
			}
			
			rsqFileMusicUnit[] pRawMusics = new rsqFileMusicUnit[8] ;
			for (int i=0; i<8; i++){
				pRawMusics[i] = null;
			}
			
			for (int i=0; i<8; i++)
			{
				if (iData * 8 + i < m_lSortedMusic.Count) {
					pRawMusics[i] = m_lSortedMusic[iData * 8 + i];
				}
				else {
					pRawMusics[i] = null;
				}
			}
			
			return pRawMusics;
			
		}
		
		// -[[ Slide List State Event ]]----------------------------------------
		protected override bool IsSlidable ()
		{
			return true;
		}

        protected override void SlideEvent_ST_READY_FirstFrame()
        {
			// LoadListData overwrites this with the room's difficulty.
			m_curDiff = BMS_DIFFICULTY.EASY;
        }
		
		protected override void SlideEvent_ST_LIVE_IN()
		{
			if(m_bFirstLoad == false)
			{
				int tempInt = (int) m_curDiff;
			}
		}
		
		// second : live_in > live
		protected override void SlideEvent_ST_LIVE_FirstFrame()
		{
			// For each unit, the first tag mapped to it decides its state. If that tag is active,
			// the unit is unlocked and shown, and its eight touch areas are placed. Otherwise, or
			// if no tag maps to it, the unit is locked and hidden.
			for (int i=0; i<this.m_nUnit; i++) 
			{
				bool lockAbble = false;
				
				for(int j=0; j<this.m_nTag; j++)
				{
					//	일단 락해야할 유닛인지 판별.
					if(m_lTtoU[j] == i)
					{
						if(unitActive[j]==true)
						{
							lockAbble = true;
						}
						break;
					}
				}
				
				
				if(lockAbble==true)
				{
					//	USING
					m_lUnit[i].Unlock();
					m_lUnit[i].Show();
					
					for(int j=0; j<8; j++)
					{
						rsqTUX_GroupBase groupBase = m_lUnit[i].m_tuxGroup.GetChildTUXGroup("MusicGroup_"+j);
						rsqTUX_ButtonGroup childButton = (rsqTUX_ButtonGroup)groupBase.GetChildTUXGroup("SelectionArea");
						
						childButton.SetTouchAreaPosition();
					}
				}
				else
				{
					//	NOT USING
					m_lUnit[i].Lock();
					m_lUnit[i].Hide();
				}
			}
		}
		
		protected override void SlideEvent_ST_LIVE_StartSlide()
		{
			// Once sliding starts, every unit mapped by any tag is shown, including those hidden
			// at rest, and then locked again.
			for (int i=0; i<this.m_nUnit; i++) 
			{
				for (int j=0; j<this.m_nTag; j++) 
				{
					if (m_lTtoU[j] == i) 
					{
						m_lUnit[i].Unlock();
						m_lUnit[i].Show();
						m_lUnit[i].Lock();
					}
				}
			}
		}
		
		protected override void SlideEvent_ST_LIVE_NotSlide()
		{
			
		}
		
		protected override void SlideEvent_ST_AfterTouch_FirstFrame()
		{
			for(int i=0; i<this.m_lButton.Count; i++)
				this.m_lButton[i].InitTouchState();
		}
		
		protected override void SlideEvent_ST_AfterTouch()
		{
			
		}
		
		//--------------------------------------------------------------[[ ButtonTouchEvent ]]--
		public void ButtonTouchEvent(params object[] param) 
		{
			// A click counts only on touch-up and only when the song in param[2] is non-null.
			bool bClick = false;
			if ((int)param[1] == (int)TOUCH_CALL_TYPE.TOUCH_UP && param.Length >= 3 && param[2] != null) {
				bClick = true;
			}
			
			if (bClick) {
				
				// Touches are ignored unless the list is resting or just after a touch, so a touch
				// made mid-slide picks nothing.
				if( GetObjState() == (int)eSLIDELIST_STATE.S_LIVE || GetObjState() == (int)eSLIDELIST_STATE.S_AFTER_TOUCH)
				{
					//	곡 선택 처리
					 m_pSelectMusic = (rsqFileMusicUnit) param[2];
				
					AnyRoomUnit tRoomUnit = AnyRoomList.I.GetRoomWithRID(rsqApplication.I.CLIENT.RID);
					
					int tMode = 0;
					int tDiff = (int)rsqGameData.I.GetCurrentBMSDifficulty();
					
					//song
					tRoomUnit.m_MID = m_pSelectMusic.m_MID;
					
					// Change Song
					rsqApplication.I.CLIENT.BroadCast_ChangeRoomData(tRoomUnit.m_MID,
					                                                    tRoomUnit.m_difficulty);
					
					m_bChangeMusic = true;
					
					// 음악이 선택되었으니 채팅방으로 간다.
					rsqApplication.I.TUX.ChangeTUX_Async(TUX_MENU_PRESET.MULTI_CHAT_ROOM, TUX_MENU_MOVE_TOWARD.BACKWARD,TUX_GLOBAL__COLOR_TYPE.MULTIPLAY_ROOM);
				}	
			}
		}
		
		public void MainGroupEvent(params object[] param){
			// UNLOCK returns the list to S_LIVE, and LOCK does nothing.
			switch ((TUX_MAIN_GROUP_EVENT) param[0]) {
				case TUX_MAIN_GROUP_EVENT.LOCK :{
					
					break;
				}
				case TUX_MAIN_GROUP_EVENT.UNLOCK :{
					ChangeObjState( (int)(eSLIDELIST_STATE.S_LIVE) );
					break;
				}
			}
		}
		
		// 채팅방에서 돌아오면서 채팅방의 곡을 의식하기 때문에 곡 리스팅이 바뀌는 문제 때문에 다시 갱신 시켜준다.
		public void ResumeProcData()
		{
			// Reloads the list using the room's current difficulty.
			AnyRoomUnit tRoomUnit = AnyRoomList.I.GetRoomWithRID(rsqApplication.I.CLIENT.RID);
			m_curDiff = tRoomUnit.m_difficulty;
			ReloadList();
		}
		
		public bool IsChangeMusic()
		{
			return m_bChangeMusic;
		}
		
		// +-[[ Slide List State Event ]]----------------------------------------

}
