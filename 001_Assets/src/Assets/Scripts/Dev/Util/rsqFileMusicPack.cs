/*
 * Keeps the list of music units, one per pair of music ID and owner ID, where the owner "ALL"
 * stands for a guest who is not logged in. A text script is the store: Load, or Load_Start
 * followed by repeated Load_Process calls, turns each parsed record into a unit, and Save writes
 * qualifying units back under the same keys. InitMusicPack seeds built-in units for an owner
 * whenever one is missing. GetSortedList filters and orders units into a reused buffer for
 * display. The remaining methods add up statistics, merge server data into units, record play
 * results, and move guest play records to the logged-in user.
 */
using System;
using System.Collections.Generic;

public class rsqFileMusicPack {
	/// <summary>
	/// Master list; lookups throughout match on both MID and owner ID, so one MID can appear once
	/// per owner.
	/// </summary>
	List<rsqFileMusicUnit> m_lMusic;
	/// <summary>
	/// Reused output buffer: GetSortedList clears it and returns this same object, so a caller
	/// holding an earlier result sees it change on the next call.
	/// </summary>
	List<rsqFileMusicUnit> m_lMusic_Sorted = new List<rsqFileMusicUnit>();
	/// <summary>
	/// A single script object serves reading in Load/Load_Process and writing in Save, so a read
	/// and a write must not overlap.
	/// </summary>
	rsqScript m_script;
	
	/// <summary>
	/// Set only when a Load_Start/Load_Process sequence has finished or had no file; Load itself
	/// never sets it.
	/// </summary>
	bool m_bLoad;
	
	#region Singleton
	/// <summary>
	/// The private constructor runs once, when the static instance below is built, so it runs
	/// before any caller can reach I.
	/// </summary>
	rsqFileMusicPack() {
		m_bLoad = false;
		m_lMusic = new List<rsqFileMusicUnit>();
		m_script = new rsqScript();
	
		// Clears the list that was just created, leaving it empty; no data is read until a Load
		// method is called.
		Initialize();
	}
	
	static rsqFileMusicPack m_instance = new rsqFileMusicPack();
	static readonly object padlock = new object();
	
	public static rsqFileMusicPack I {
	    get
	    {
	        lock (padlock)
	        {
	            return m_instance;
	        }
	    }
	}
	#endregion

	#region Load
	/// <summary>
	/// Blocking load: reads every record in one call, then seeds built-in units and saves. With
	/// bTest set and a logged-in user, it also hands units owned by other IDs to the current user.
	/// </summary>
	public void Load(bool bTest) {
		// Open returning anything other than 1 is treated as "no file": the list is rebuilt from
		// the seeds alone and written out.
		if ( m_script.Open("rMusicPackList.txt", true) != 1 ) {	//본파일이 없는 경우.
			// Clearing first means a second Load call does not pile seeds on top of units loaded
			// earlier.
			Initialize();	//우선 초기화를 먼저 진행.
			
			// Seeds for "ALL" are always added; the user's own seeds are added only when logged
			// in, so guest and user each get a full set.
			InitMusicPack("ALL");
			if ( rsqFileSaveData.I.IS_AUTH_USER )
				InitMusicPack(rsqFileSaveData.I.USER_ID);
			// After the seeding above the list is not empty, so Save gets past its empty-list
			// guard and creates the file.
			Save();
		
			return;
		}
		
		//본파일이 있는 경우.
		while ( !m_script.IsEnd() ) {
			// Each record gets a fresh unit; NextParse advances the script so that GetParsedData
			// inside SettingToNewMusic reads this record's keys.
			rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
			m_script.NextParse();
			
			SettingToNewMusic(newMusic);
			
			// Unlike Load_Process, this path does not check for an existing MID/owner pair, so
			// duplicate records in the file stay as separate units.
			m_lMusic.Add(newMusic);
		}
		
		// The file is closed before seeding because Save reopens the same script for writing.
		m_script.Close();
		
		// Seeding after reading lets units from the file win: a seed is added only where no unit
		// with that owner and MID was loaded.
		InitMusicPack("ALL");
		if ( rsqFileSaveData.I.IS_AUTH_USER )
			InitMusicPack(rsqFileSaveData.I.USER_ID);
		
		// Reassignment walks the list in order and changes owners as it goes. Example: units
		// X/"ALL" then X/"u2", current user "u1" with no X of its own: the first becomes X/"u1",
		// then the Exists check finds it and X/"u2" is left alone.
		if ( bTest ) {
			//로그인한 경우. 현재 사용자 ID로 등록되지 않은 곡들의 ID를 동기화 시켜준다.
			if ( rsqFileSaveData.I.IS_AUTH_USER ) {
				// Only owner fields change inside this loop, so the list structure is untouched
				// and the foreach stays valid.
				foreach ( rsqFileMusicUnit music in m_lMusic ) {
					if ( music.GetOwnUserID() != rsqFileSaveData.I.USER_ID ) {
						// Reset for each unit; it becomes true when the current user already owns
						// a unit with the same MID, which blocks the reassignment.
						bool bAllOwner = false;
						
						//와일드 카드 검사.
						if ( m_lMusic.Exists(delegate(rsqFileMusicUnit a)
							{
								// Because InitMusicPack(USER_ID) ran above, every seeded MID
								// already has a user-owned unit, so only MIDs outside the seed set
								// can be reassigned.
								return (a.GetOwnUserID() == rsqFileSaveData.I.USER_ID) && (a.GetMID() == music.GetMID());
							}
						) ) {
					        bAllOwner = true;
					    }
					    
					    //boiler plate가 없는 경우만 붙여준다.
					    if ( bAllOwner == false ) {
					    	// The field is written directly, so no other part of the unit's state
					    	// changes with the new owner.
					    	music.m_ownUserID = rsqFileSaveData.I.USER_ID;
				        }
					}
				}
			}
		}
		
		// Persists the seeds and any reassigned owners, so the file matches the list.
		Save();	//최신화 한다.
	}
	
	/// <summary>
	/// Starts an incremental load: call this once, then call Load_Process repeatedly until
	/// IsLoadComplete returns true.
	/// </summary>
	public void Load_Start() {
		m_bLoad = false;

		// On a missing file the list is cleared and marked loaded without seeding, so it stays
		// empty until something else adds units.
		if ( m_script.Open("rMusicPackList.txt", true) != 1 ) {	//본파일이 없는 경우.
			Initialize();	//우선 초기화를 먼저 진행.
			// With the list just cleared, Save returns at its Count == 0 check and writes nothing.
			Save();
			
			// Marking loaded here makes every later Load_Process call return at once, so the
			// script, which did not open, is never read.
			m_bLoad = true;
		}
	}
	/// <summary>
	/// Each call handles at most one record, spreading the load across frames or ticks; the last
	/// call closes, seeds, saves and sets the done flag.
	/// </summary>
	public void Load_Process() {
		// Guards against work after completion or after a missing file; it also means Load_Process
		// does nothing if Load_Start was never called, because the flag stays false.
		if ( m_bLoad )
			return;

		// The record is parsed into the new unit before the duplicate check, so the check can
		// compare its MID and owner.
		if ( !m_script.IsEnd() ) {
			rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
			m_script.NextParse();
		
			SettingToNewMusic(newMusic);
		
			// A record whose MID and owner already exist in the list is dropped, so the first copy
			// in the list wins.
			if ( m_lMusic.Find(delegate(rsqFileMusicUnit a) { 
				return ((a.m_MID == newMusic.m_MID) && (a.m_ownUserID == newMusic.m_ownUserID)); }
			) == null ) {
				m_lMusic.Add(newMusic);
			}
		}
		else {
			// Reached on the first call after the last record; closing here matters because Save
			// reopens the script for writing.
			m_script.Close();
			
			// Same seeding as Load: "ALL" always, the user's own set only when logged in, each
			// seed only where its MID/owner pair is missing.
			InitMusicPack("ALL");
			if ( rsqFileSaveData.I.IS_AUTH_USER )
				InitMusicPack(rsqFileSaveData.I.USER_ID);
			
			// Saving before the flag is set means the file is already up to date when
			// IsLoadComplete first returns true.
			Save();	//최신화 한다.
			m_bLoad = true;
		}
	}
	
	/// <summary>
	/// Stays false from Load_Start until Load_Process reaches the end of the file, or becomes true
	/// at once when the file is missing.
	/// </summary>
	public bool IsLoadComplete() {
		return m_bLoad;
	}
	
	/// <summary>
	/// Copies one parsed record into a unit field by field. Array index 0, 1 and 2 map to the
	/// _easy, _normal and _hard keys, and each call supplies the default used when the key is
	/// absent.
	/// </summary>
	void SettingToNewMusic(rsqFileMusicUnit newMusic) {
		// A record without the key gets the text "none" rather than null, so string comparisons on
		// these fields never meet null from this path.
		newMusic.m_MID = m_script.GetParsedData("mid", "none");
		newMusic.m_MID_PerDiff[0] = m_script.GetParsedData("mid_easy", "none");
		newMusic.m_MID_PerDiff[1] = m_script.GetParsedData("mid_normal", "none");
		newMusic.m_MID_PerDiff[2] = m_script.GetParsedData("mid_hard", "none");
		newMusic.m_title = m_script.GetParsedData("title", "none");
		newMusic.m_singer = m_script.GetParsedData("singer", "none");
		// Enum fields are stored as integers and cast back, so the numbers in the file must match
		// the enum values used by Save's (int) casts.
		newMusic.m_category = (SONG_CATEGORY)m_script.GetParsedData_Int("category", 0);
		newMusic.m_difficulty[0] = m_script.GetParsedData_Int("diff_easy", 0);
		newMusic.m_difficulty[1] = m_script.GetParsedData_Int("diff_normal", 0);
		newMusic.m_difficulty[2] = m_script.GetParsedData_Int("diff_hard", 0);
		// An absent userID makes the unit belong to the guest owner "ALL".
		newMusic.m_ownUserID = m_script.GetParsedData("userID", "ALL");
		newMusic.m_order = m_script.GetParsedData_Int("order", 0);
		newMusic.m_nDownload[0] = m_script.GetParsedData_Int("nDownload_easy", 0);
		newMusic.m_nDownload[1] = m_script.GetParsedData_Int("nDownload_normal", 0);
		newMusic.m_nDownload[2] = m_script.GetParsedData_Int("nDownload_hard", 0);
		newMusic.m_fileName = m_script.GetParsedData("fileName", "none");
		newMusic.m_appVer = m_script.GetParsedData("appVer", "-v0.00");
		newMusic.m_priceCash_Pack = m_script.GetParsedData_Int("cash_pack", 0);
		newMusic.m_priceCash_PerDiff[0] = m_script.GetParsedData_Int("cash_easy", 0);
		newMusic.m_priceCash_PerDiff[1] = m_script.GetParsedData_Int("cash_normal", 0);
		newMusic.m_priceCash_PerDiff[2] = m_script.GetParsedData_Int("cash_hard", 0);
		newMusic.m_pricePoint_Pack = m_script.GetParsedData_Int("point_pack", 0);
		newMusic.m_pricePoint_PerDiff[0] = m_script.GetParsedData_Int("point_easy", 0);
		newMusic.m_pricePoint_PerDiff[1] = m_script.GetParsedData_Int("point_normal", 0);
		newMusic.m_pricePoint_PerDiff[2] = m_script.GetParsedData_Int("point_hard", 0);
		// Absent purchase keys default to the enum value 1, while absent ranks below default to 6;
		// Save always writes all of these keys, so the defaults matter only for records missing
		// them.
		newMusic.m_purchaseWay[0] = (SONG_PURCHASE_WAY)m_script.GetParsedData_Int("purchase_easy", 1);
		newMusic.m_purchaseWay[1] = (SONG_PURCHASE_WAY)m_script.GetParsedData_Int("purchase_normal", 1);
		newMusic.m_purchaseWay[2] = (SONG_PURCHASE_WAY)m_script.GetParsedData_Int("purchase_hard", 1);
		newMusic.m_nPlay[0] = m_script.GetParsedData_Int("nPlay_easy", 0);
		newMusic.m_nPlay[1] = m_script.GetParsedData_Int("nPlay_normal", 0);
		newMusic.m_nPlay[2] = m_script.GetParsedData_Int("nPlay_hard", 0);
		newMusic.m_maxScore[0] = m_script.GetParsedData_Int("maxScore_easy", 0);
		newMusic.m_maxScore[1] = m_script.GetParsedData_Int("maxScore_normal", 0);
		newMusic.m_maxScore[2] = m_script.GetParsedData_Int("maxScore_hard", 0);
		newMusic.m_maxCombo[0] = m_script.GetParsedData_Int("maxCombo_easy", 0);
		newMusic.m_maxCombo[1] = m_script.GetParsedData_Int("maxCombo_normal", 0);
		newMusic.m_maxCombo[2] = m_script.GetParsedData_Int("maxCombo_hard", 0);
		newMusic.m_maxScore_A[0] = m_script.GetParsedData_Int("maxScore_easy_a", 0);
		newMusic.m_maxScore_A[1] = m_script.GetParsedData_Int("maxScore_normal_a", 0);
		newMusic.m_maxScore_A[2] = m_script.GetParsedData_Int("maxScore_hard_a", 0);
		newMusic.m_maxScore_B[0] = m_script.GetParsedData_Int("maxScore_easy_b", 0);
		newMusic.m_maxScore_B[1] = m_script.GetParsedData_Int("maxScore_normal_b", 0);
		newMusic.m_maxScore_B[2] = m_script.GetParsedData_Int("maxScore_hard_b", 0);
		newMusic.m_maxScore_C[0] = m_script.GetParsedData_Int("maxScore_easy_c", 0);
		newMusic.m_maxScore_C[1] = m_script.GetParsedData_Int("maxScore_normal_c", 0);
		newMusic.m_maxScore_C[2] = m_script.GetParsedData_Int("maxScore_hard_c", 0);
		newMusic.m_bAllCombo[0] = m_script.GetParsedData_Bool("allCombo_easy", false);
		newMusic.m_bAllCombo[1] = m_script.GetParsedData_Bool("allCombo_normal", false);
		newMusic.m_bAllCombo[2] = m_script.GetParsedData_Bool("allCombo_hard", false);
		// Rank default shown here is a raw integer cast to PLAY_RANK, so it depends on that enum's
		// numbering.
		newMusic.m_bestRank[0] = (PLAY_RANK)m_script.GetParsedData_Int("bestRank_easy", 6);
		newMusic.m_bestRank[1] = (PLAY_RANK)m_script.GetParsedData_Int("bestRank_normal", 6);
		newMusic.m_bestRank[2] = (PLAY_RANK)m_script.GetParsedData_Int("bestRank_hard", 6);
		newMusic.m_bClear[0] = m_script.GetParsedData_Bool("clear_easy", false);
		newMusic.m_bClear[1] = m_script.GetParsedData_Bool("clear_normal", false);
		newMusic.m_bClear[2] = m_script.GetParsedData_Bool("clear_hard", false);
		newMusic.m_unlockLevel[0] = m_script.GetParsedData_Int("unlock_easy", 0);
		newMusic.m_unlockLevel[1] = m_script.GetParsedData_Int("unlock_normal", 0);
		newMusic.m_unlockLevel[2] = m_script.GetParsedData_Int("unlock_hard", 0);
		newMusic.m_bEmbed = m_script.GetParsedData_Bool("embed", false);
		// Loaded units start as not serviced; UpdateMusicUnit sets the flag to true when server
		// data for the unit arrives.
		newMusic.m_bServiced = false;	//서버패킷이 아님을 명시.
		// The sort helpers keep only units whose IsUsable is true, and UpdateMusicUnit is where
		// SetMusicUsable is called, so file-loaded units stay out of the lists until then.
		newMusic.m_bUsable = false;	//초기 설정시에는 명시적으로 사용하지 못하도록 막아둔다.
	}
	#endregion

	#region Save
	/// <summary>
	/// Rewrites the whole file from the list. A unit is written when it is embedded, purchased on
	/// any difficulty, or has any play count or max score of zero or more.
	/// </summary>
	public void Save() {
		try {
			// An empty list never overwrites the file, so a failed or empty load cannot wipe saved
			// records.
			if ( m_lMusic.Count == 0 ) {	//myGirlFriend 사건 이후, 초기값 설정을 하지 못하도록 했음.
				return;
			}
			
			// Opening with false is the write path; if it does not return 1, the method returns
			// without writing anything.
			if ( m_script.Open("rMusicPackList.txt", false) != 1)
				return;
		
			// Units are written in list order, so on the next Load they come back in the same
			// order and the first-match lookups keep returning the same units.
			for ( int index = 0; index < m_lMusic.Count; index++ ) {
				rsqFileMusicUnit music = m_lMusic[index];
				
				//의미있는 곡 데이터 이거나, 이상 징후가 감지된 곡은 무조건 저장해두어라.
				if ( (music.m_bEmbed == true)
					|| (music.m_purchaseWay[0] == SONG_PURCHASE_WAY.PURCHASED)
					|| (music.m_purchaseWay[1] == SONG_PURCHASE_WAY.PURCHASED)
					|| (music.m_purchaseWay[2] == SONG_PURCHASE_WAY.PURCHASED)
					|| (music.m_nPlay[0] >= 0)
					|| (music.m_nPlay[1] >= 0)
					|| (music.m_nPlay[2] >= 0)
					|| (music.m_maxScore[0] >= 0)
					|| (music.m_maxScore[1] >= 0)
					|| (music.m_maxScore[2] >= 0) ) {
					// Clears the pending key set so no key from the previous unit carries over
					// into this record.
					m_script.ClearParsingUnit();
			
					m_script.AddParsingData("mid", music.m_MID);
					m_script.AddParsingData("mid_easy", music.m_MID_PerDiff[0]);
					m_script.AddParsingData("mid_normal", music.m_MID_PerDiff[1]);
					m_script.AddParsingData("mid_hard", music.m_MID_PerDiff[2]);
					m_script.AddParsingData("title", music.m_title);
					m_script.AddParsingData("singer", music.m_singer);
					m_script.AddParsingData("category", (int)music.m_category);
					m_script.AddParsingData("diff_easy", music.m_difficulty[0]);
					m_script.AddParsingData("diff_normal", music.m_difficulty[1]);
					m_script.AddParsingData("diff_hard", music.m_difficulty[2]);
					m_script.AddParsingData("userID", music.m_ownUserID);
					m_script.AddParsingData("order", music.m_order);
					m_script.AddParsingData("nDownload_easy", music.m_nDownload[0]);
					m_script.AddParsingData("nDownload_normal", music.m_nDownload[1]);
					m_script.AddParsingData("nDownload_hard", music.m_nDownload[2]);
					m_script.AddParsingData("fileName", music.m_fileName);
					m_script.AddParsingData("appVer", music.m_appVer);
					m_script.AddParsingData("cash_pack", music.m_priceCash_Pack);
					m_script.AddParsingData("cash_easy", music.m_priceCash_PerDiff[0]);
					m_script.AddParsingData("cash_normal", music.m_priceCash_PerDiff[1]);
					m_script.AddParsingData("cash_hard", music.m_priceCash_PerDiff[2]);
					m_script.AddParsingData("point_pack", music.m_pricePoint_Pack);
					m_script.AddParsingData("point_easy", music.m_pricePoint_PerDiff[0]);
					m_script.AddParsingData("point_normal", music.m_pricePoint_PerDiff[1]);
					m_script.AddParsingData("point_hard", music.m_pricePoint_PerDiff[2]);
					m_script.AddParsingData("purchase_easy", (int)music.m_purchaseWay[0]);
					m_script.AddParsingData("purchase_normal", (int)music.m_purchaseWay[1]);
					m_script.AddParsingData("purchase_hard", (int)music.m_purchaseWay[2]);
					m_script.AddParsingData("nPlay_easy", music.m_nPlay[0]);
					m_script.AddParsingData("nPlay_normal", music.m_nPlay[1]);
					m_script.AddParsingData("nPlay_hard", music.m_nPlay[2]);
					m_script.AddParsingData("maxScore_easy", music.m_maxScore[0]);
					m_script.AddParsingData("maxScore_normal", music.m_maxScore[1]);
					m_script.AddParsingData("maxScore_hard", music.m_maxScore[2]);
					m_script.AddParsingData("maxScore_easy_a", music.m_maxScore_A[0]);
					m_script.AddParsingData("maxScore_normal_a", music.m_maxScore_A[1]);
					m_script.AddParsingData("maxScore_hard_a", music.m_maxScore_A[2]);
					m_script.AddParsingData("maxScore_easy_b", music.m_maxScore_B[0]);
					m_script.AddParsingData("maxScore_normal_b", music.m_maxScore_B[1]);
					m_script.AddParsingData("maxScore_hard_b", music.m_maxScore_B[2]);
					m_script.AddParsingData("maxScore_easy_c", music.m_maxScore_C[0]);
					m_script.AddParsingData("maxScore_normal_c", music.m_maxScore_C[1]);
					m_script.AddParsingData("maxScore_hard_c", music.m_maxScore_C[2]);
					m_script.AddParsingData("maxCombo_easy", music.m_maxCombo[0]);
					m_script.AddParsingData("maxCombo_normal", music.m_maxCombo[1]);
					m_script.AddParsingData("maxCombo_hard", music.m_maxCombo[2]);
					m_script.AddParsingData("allCombo_easy", music.m_bAllCombo[0]);
					m_script.AddParsingData("allCombo_normal", music.m_bAllCombo[1]);
					m_script.AddParsingData("allCombo_hard", music.m_bAllCombo[2]);
					m_script.AddParsingData("bestRank_easy", (int)music.m_bestRank[0]);
					m_script.AddParsingData("bestRank_normal", (int)music.m_bestRank[1]);
					m_script.AddParsingData("bestRank_hard", (int)music.m_bestRank[2]);
					m_script.AddParsingData("embed", music.m_bEmbed);
					m_script.AddParsingData("clear_easy", music.m_bClear[0]);
					m_script.AddParsingData("clear_normal", music.m_bClear[1]);
					m_script.AddParsingData("clear_hard", music.m_bClear[2]);
					m_script.AddParsingData("unlock_easy", music.m_unlockLevel[0]);
					m_script.AddParsingData("unlock_normal", music.m_unlockLevel[1]);
					m_script.AddParsingData("unlock_hard", music.m_unlockLevel[2]);

					// Each unit becomes one record, which a later NextParse/SettingToNewMusic pair
					// reads back key by key.
					m_script.WriteParsingUnit();
				}
			}
			
			// Flush comes before Close so buffered records reach the file.
			m_script.Flush();
			m_script.Close();
		}
		catch ( System.Exception )
		{
			// Any exception during writing is swallowed after closing the script, so a failed save
			// leaves the script closed and the in-memory list unchanged.
			m_script.Close();
		}
	}
	#endregion

	/// <summary>
	/// Empties the master list only; the sorted buffer and the load flag keep their values.
	/// </summary>
	void Initialize() {
		m_lMusic.Clear();
	}
	
	/// <summary>
	/// Adds the built-in units for one owner. Which of the two hard-coded sets is used depends on
	/// rsqDefine.IS_FGT_VER, and each unit is added only when that owner has no unit with its MID,
	/// so repeated calls add nothing new.
	/// </summary>
	public void InitMusicPack(string UserID) {
		// "none" is mapped to the guest owner, so seeds for a missing ID end up under "ALL"
		// instead of a separate "none" owner.
		if ( UserID == "none" )
			UserID = "ALL";
		
		// Only one of the two seed sets is ever added in a given build; the other set's MIDs are
		// never seeded.
		if ( rsqDefine.IS_FGT_VER == true ) {
			// Each check-then-add pair is independent, so an owner missing only some seeds gets
			// just those, appended in the order written here.
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD146") ); } ) == null )
			{
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD146", "EMBD146EZ", "EMBD146NM", "EMBD146HD", "벚꽃엔딩", "버스커버스커", UserID,
				1, 214, 1, 3, 4, "M146_Busker_cherry", false);
				newMusic.SetMusicData_BM(700, 900, 300, 300, 300, 300, 300, 300, 0, 0, 0, 0, 0, 0);
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD143") ); } ) == null )
			{
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD143", "EMBD143EZ", "EMBD143NM", "EMBD143HD", "내 남자친구에게", "핑클", UserID, 
				1, 213, 2, 3, 5, "M143_Pinkle_Myboy", false);
				newMusic.SetMusicData_BM(700, 900, 300, 300, 300, 300, 300, 300, 0, 0, 0, 0, 0, 0);
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD141") ); } ) == null )
			{
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD141", "EMBD141EZ", "EMBD141NM", "EMBD141HD", "몰라요", "에이핑크(Apink)", UserID, 
				1, 212, 2, 5, 6, "M141_Apink_Unknown", false);
				newMusic.SetMusicData_BM(700, 900, 300, 300, 300, 300, 300, 300, 0, 0, 0, 0, 0, 0);
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD119") ); } ) == null )
			{
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD119", "EMBD119EZ", "EMBD119NM", "EMBD119HD", "TONIGHT", "빅뱅(BigBang)", UserID, 
				1, 211, 1, 3, 4, "M119_Bigbang_Tonight", false);
				newMusic.SetMusicData_BM(700, 900, 300, 300, 300, 300, 300, 300, 0, 0, 0, 0, 0, 0);				
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD158") ); } ) == null )
			{
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD158", "EMBD158EZ", "EMBD158NM", "EMBD158HD", "아프리카 맨", "SHK", UserID, 
				2, 201, 4, 5, 7, "M158_SHK_Africaman", true);
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD153") ); } ) == null ) {
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD153", "EMBD153EZ", "EMBD153NM", "EMBD153HD", "포커페이스", "투개월", UserID, 
				1, 206, 3, 4, 7, "M153_Two_Poker", false);
				newMusic.SetMusicData_BM(700, 900, 300, 300, 300, 300, 300, 300, 0, 0, 0, 0, 0, 0);
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD152") ); } ) == null ) {
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD152", "EMBD152EZ", "EMBD152NM", "EMBD152HD", "스윙베이비", "울랄라세션", UserID, 
				1, 202, 5, 7, 9, "M152_Ulrara_Swingbaby", false);
				newMusic.SetMusicData_BM(700, 900, 300, 300, 300, 300, 300, 300, 0, 0, 0, 0, 0, 0);			
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD150") ); } ) == null ) {
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD150", "EMBD150EZ", "EMBD150NM", "EMBD150HD", "달의 몰락", "울랄라세션", UserID, 
				1, 210, 2, 4, 6, "M150_Ulrara_Moonfall", false);
				newMusic.SetMusicData_BM(700, 900, 300, 300, 300, 300, 300, 300, 0, 0, 0, 0, 0, 0);
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD148") ); } ) == null ) {
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD148", "EMBD148EZ", "EMBD148NM", "EMBD148HD", "Love Vacation", "SHK", UserID,
				2, 203, 4, 6, 7, "M148_SHK_LoveVacation", false);
				newMusic.SetMusicData_BM(700, 900, 300, 300, 300, 300, 300, 300, 0, 0, 0, 0, 0, 0);
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD144") ); } ) == null ) {
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD144", "EMBD144EZ", "EMBD144NM", "EMBD144HD", "NeonSign", "SHK", UserID,
				2, 208, 3, 5, 6, "M144_SHK_Neonsign", false);
				newMusic.SetMusicData_BM(700, 900, 300, 300, 300, 300, 300, 300, 0, 0, 0, 0, 0, 0);
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD133") ); } ) == null ) {
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD133", "EMBD133EZ", "EMBD133NM", "EMBD133HD", "고양이 춤", "Unknown/SHK", UserID,
				0, 207, 3, 5, 7, "M133_Unknown_Catdance", false);
				newMusic.SetMusicData_BM(700, 900, 300, 300, 300, 300, 300, 300, 0, 0, 0, 0, 0, 0);
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD126") ); } ) == null ) {
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD126", "EMBD126EZ", "EMBD126NM", "EMBD126HD", "캉캉", "Offenbach/SHK", UserID,
				0, 204, 3, 5, 6, "M126_Offenbach_Kang", false);
				newMusic.SetMusicData_BM(700, 900, 300, 300, 300, 300, 300, 300, 0, 0, 0, 0, 0, 0);
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD125") ); } ) == null ) {
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD125", "EMBD125EZ", "EMBD125NM", "EMBD125HD", "캐논", "Pachelbel/SHK", UserID,
				0, 209, 3, 5, 7, "M125_Pachlbel_Canon", false);
				newMusic.SetMusicData_BM(700, 900, 300, 300, 300, 300, 300, 300, 0, 0, 0, 0, 0, 0);
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "EMBD137") ); } ) == null ) {
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("EMBD137", "EMBD137EZ", "EMBD137NM", "EMBD137HD", "밤의 여왕 아리아", "Mozart/SHK", UserID,
				0, 205, 3, 5, 7, "M137_Morzart_Nightqueen", false);
				newMusic.SetMusicData_BM(700, 900, 300, 300, 300, 300, 300, 300, 0, 0, 0, 0, 0, 0);
				m_lMusic.Add(newMusic);
			}
		}
		else {
			// In this set, units are given per-difficulty unlock levels right after construction
			// instead of through SetMusicData_BM.
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "E001") ); } ) == null )
			{
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("E001", "E001L1", "E001L2", "E001L3", "Club G-JET", "ANB SOUND", UserID,
				2, 4, 1, 4, 6, "EMBD001_SHK_ClubJET", true);
				
				// Index 0/1/2 map to easy/normal/hard, so this unit opens its three difficulties
				// at levels 1, 3 and 7.
				newMusic.m_unlockLevel[0] = 1;
				newMusic.m_unlockLevel[1] = 3;
				newMusic.m_unlockLevel[2] = 7;
				
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "E002") ); } ) == null )
			{
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("E002", "E002L1", "E002L2", "E002L3", "사계 봄 1악장 (Club Mix)", "Vivaldi/ANB SOUND", UserID,
				0, 3, 2, 5, 8, "EMBD002_Vivaldi_Spring1", true);
				
				newMusic.m_unlockLevel[0] = 1;
				newMusic.m_unlockLevel[1] = 4;
				newMusic.m_unlockLevel[2] = 8;
				
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "E003") ); } ) == null )
			{
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("E003", "E003L1", "E003L2", "E003L3", "고양이 춤", "Unknown/ANB SOUND", UserID,
				0, 2, 2, 5, 7, "EMBD003_Unknown_Catdance", true);
				
				newMusic.m_unlockLevel[0] = 1;
				newMusic.m_unlockLevel[1] = 5;
				newMusic.m_unlockLevel[2] = 9;
				
				m_lMusic.Add(newMusic);
			}
			if( m_lMusic.Find( delegate(rsqFileMusicUnit orgUnit) { return ( (orgUnit.m_ownUserID == UserID) && (orgUnit.m_MID == "E004") ); } ) == null ) {
				rsqFileMusicUnit newMusic = new rsqFileMusicUnit();
				newMusic.SetMusicData_MainData("E004", "E004L1", "E004L2", "E004L3", "캐논 변주곡", "Pachelbel/ANB SOUND", UserID,
				0, 1, 2, 5, 7, "EMBD004_Pachlbel_Canon", true);
				
				newMusic.m_unlockLevel[0] = 2;
				newMusic.m_unlockLevel[1] = 6;
				newMusic.m_unlockLevel[2] = 10;
				
				m_lMusic.Add(newMusic);
			}
		}
	}

	/// <summary>
	/// Counts every unit of every owner, including duplicates of the same MID under different
	/// owners.
	/// </summary>
	public int GetNumMusic() {	return m_lMusic.Count; }
	/// <summary>
	/// Raw index into the master list, with no owner filtering; an out-of-range index throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public rsqFileMusicUnit GetMusicUnit(int index) { return m_lMusic[index]; }
	/// <summary>
	/// Returns the first unit with this MID owned by the current user when logged in, or by "ALL"
	/// otherwise; null when there is none.
	/// </summary>
	public rsqFileMusicUnit GetMusicUnit(string MID) {
		string UserID = "ALL";
		if ( rsqFileSaveData.I.IS_AUTH_USER )
			UserID = rsqFileSaveData.I.USER_ID;
		
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( (music.m_MID == MID) && (music.GetOwnUserID() == UserID) )
				return music;
		}
		
		return null;
	}
	
	/// <summary>
	/// Builds the display list. The chosen helper filters and sorts, duplicate MIDs are then
	/// collapsed, and below player level 10 the list is sorted once more. A sortWay not listed in
	/// the switch leaves the list empty.
	/// </summary>
	public List<rsqFileMusicUnit> GetSortedList(MUSIC_SORT_WAY sortWay, BMS_DIFFICULTY currentDifficulty) {
		// The shared buffer is emptied first, because every helper appends to it.
		m_lMusic_Sorted.Clear();

			// Seeds the user's units before filtering so they exist for the helpers; a guest ID of
			// "none" is mapped to "ALL" inside InitMusicPack.
			InitMusicPack(rsqFileSaveData.I.USER_ID);

		switch ( sortWay )
		{
		case MUSIC_SORT_WAY.ALL:
			SortList_ALL();
			break;
		case MUSIC_SORT_WAY.PAID_ONLY:
			SortList_PAID_ONLY(currentDifficulty);
			break;
		case MUSIC_SORT_WAY.ORDER_DEC:
			SortList_ORDER_DEC();
			break;

		case MUSIC_SORT_WAY.CLASSIC_ONLY:
			SortList_CLASSIC_ONLY(currentDifficulty);
			break;

		case MUSIC_SORT_WAY.POP_ONLY:
			SortList_POP_ONLY(currentDifficulty);
			break;

		case MUSIC_SORT_WAY.OST_ONLY:
			SortList_OST_ONLY(currentDifficulty);
			break;
			
		case MUSIC_SORT_WAY.ORDER_INC:	//구매순
			SortList_ORDER_INC();
			break;
			
		case MUSIC_SORT_WAY.POPULAR_INC:	//인기도 순 등록,구매 순
			SortList_POPULAR_INC(currentDifficulty);
			break;
		case MUSIC_SORT_WAY.POPULAR_DEC:	//인기도 순 등록, 구매 역순
			SortList_POPULAR_DEC(currentDifficulty);
			break;
		case MUSIC_SORT_WAY.LEVEL_INC:
			SortList_LEVEL_INC(currentDifficulty);
			break;
		case MUSIC_SORT_WAY.LEVEL_DEC:
			SortList_LEVEL_DEC(currentDifficulty);
			break;
		}
		
		//중복된 노래를 제거한다.
			List<rsqFileMusicUnit> removedList = new List<rsqFileMusicUnit>();	//제거된 리스트.
			
			//1.로그인 유저와 연동된 것. -> 구매,등록순 등. 로그인된 계정이면서 UID가 심볼릭상 명시되어 있는 것들.
			if ( rsqFileSaveData.I.IS_AUTH_USER ) {
				// First pass keeps the current user's units, one per MID, in sorted order.
				// Example: sorted [A/u9, B/u1, A/u1] for user u1 gives [B/u1, A/u1], and the third
				// pass then skips A/u9 because A is already present.
				for ( int index = 0; index < m_lMusic_Sorted.Count; index++ ) {
					if ( removedList.Exists(delegate(rsqFileMusicUnit a){ return a.GetMID() == m_lMusic_Sorted[index].GetMID(); }) == true )
						continue;
					// Units of other owners are skipped here and reconsidered in the third pass,
					// where they fill only MIDs the user lacks.
					if ( m_lMusic_Sorted[index].GetOwnUserID() != rsqFileSaveData.I.USER_ID )
						continue;
						
					removedList.Add(m_lMusic_Sorted[index]);
				}
			}
			else {	//2.게스트 사용자. -> 구매,등록순 등. 로그인 되지 않은 계정이면서 UID가 심볼릭상 명시되어 있는 것들.
				// Guest version of the first pass: "ALL"-owned units take priority for each MID.
				for ( int index = 0; index < m_lMusic_Sorted.Count; index++ ) {
					if ( removedList.Exists(delegate(rsqFileMusicUnit a){ return a.GetMID() == m_lMusic_Sorted[index].GetMID(); }) == true )
						continue;
					// "ALL" is compared literally here, so the first pass only picks up units
					// whose owner is that exact string.
					if ( m_lMusic_Sorted[index].GetOwnUserID() != "ALL" )
						continue;
						
					removedList.Add(m_lMusic_Sorted[index]);
				}
			}
			
			//3.곡 목록의 유저ID와 무관하게 명시적 MID로 등록된 곡들.
			for ( int index = 0; index < m_lMusic_Sorted.Count; index++ ) {
				// Third pass adds the first remaining unit for every MID still absent, so each MID
				// appears exactly once; these units come after all first-pass units, whatever the
				// helper's order.
				if ( removedList.Exists(delegate(rsqFileMusicUnit a) { return a.GetMID() == m_lMusic_Sorted[index].GetMID(); } ) == true )
					continue;
					
				removedList.Add(m_lMusic_Sorted[index]);
			}
			
			// The deduplicated list replaces the buffer's contents so callers still get the same
			// list object.
			m_lMusic_Sorted.Clear();
			for ( int index = 0; index < removedList.Count; index++ ) {
				m_lMusic_Sorted.Add(removedList[index]);
			}
		
		//10레벨 미만은 기본 수록곡을 우선으로 정렬
		if ( rsqFileSaveData.I.Get_Level() < 10 ) {
			// For low-level players this sort discards the helper's order: embedded units come
			// first, and within each group higher m_order comes first.
			m_lMusic_Sorted.Sort(delegate(rsqFileMusicUnit a, rsqFileMusicUnit b) { 
				if ( a.m_bEmbed == true && b.m_bEmbed == false )
					return -1;
				if ( a.m_bEmbed == false && b.m_bEmbed == true )
					return 1;
				
				// Subtracting gives a descending order: a with order 5 and b with order 9 gives 4,
				// so b sorts before a.
				return b.m_order - a.m_order; 
			} );	//내림 차순. 일단은 무조건 등급순.
		}

		// Returns the shared buffer, not a copy.
		return m_lMusic_Sorted;
	}
	
	/// <summary>
	/// Keeps usable units of the current owner (the guest units "ALL" when not logged in), marks
	/// all three difficulties purchased, and drops units with m_order 0. The marking changes stored
	/// state, and Save then writes these units because they count as purchased.
	/// </summary>
	void SortList_ALL() {
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.IsUsable() == true ) {
				// Owner filtering here uses IsAuthenticatedUser(), while several other helpers use
				// IS_GUEST_USER/IS_AUTH_USER.
				if ( (rsqFileSaveData.I.IsAuthenticatedUser() == false && music.m_ownUserID == "ALL")
					|| (rsqFileSaveData.I.IsAuthenticatedUser() == true && music.m_ownUserID == rsqFileSaveData.I.USER_ID) ) {
					music.m_purchaseWay[0] = SONG_PURCHASE_WAY.PURCHASED;
					music.m_purchaseWay[1] = SONG_PURCHASE_WAY.PURCHASED;
					music.m_purchaseWay[2] = SONG_PURCHASE_WAY.PURCHASED;
					
					//등록순 안 되어 있으면 아예 리스트에 표시하지 않는다..
					if ( music.m_order != 0 )
						m_lMusic_Sorted.Add(music);
				}
			}
		}
		
		// Descending by m_order, so the unit with the largest order comes first.
		m_lMusic_Sorted.Sort(delegate(rsqFileMusicUnit a, rsqFileMusicUnit b) { return b.m_order - a.m_order; } );	//내림 차순
	}
	/// <summary>
	/// Keeps usable units purchased on the current difficulty, or embedded. Embedded units pass the
	/// owner check for any owner, so the later deduplication picks which copy of each MID stays.
	/// </summary>
	void SortList_PAID_ONLY(BMS_DIFFICULTY currentDifficulty) {
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.IsUsable() == true ) {
				// currentDifficulty is cast to an index into the three-slot arrays, so its numeric
				// value must be 0, 1 or 2.
				if ((music.m_purchaseWay[(int)currentDifficulty] == SONG_PURCHASE_WAY.PURCHASED) || (music.m_bEmbed == true)) {
					// For guests, a unit qualifies when its owner is "ALL" or it is embedded; for
					// logged-in users, when the owner is the user or it is embedded.
					if ( (rsqFileSaveData.I.IsAuthenticatedUser() == false && (music.m_ownUserID == "ALL" || music.m_bEmbed == true))
						|| (rsqFileSaveData.I.IsAuthenticatedUser() == true && (music.m_ownUserID == rsqFileSaveData.I.USER_ID || music.m_bEmbed == true)) ) {
						//등록순 안 되어 있으면 아예 리스트에 표시하지 않는다..
						if ( music.m_order != 0 )
							m_lMusic_Sorted.Add(music);
					}
				}
			}
		}
		
		// Descending by m_order, the same order as SortList_ALL.
		m_lMusic_Sorted.Sort(delegate(rsqFileMusicUnit a, rsqFileMusicUnit b) { return b.m_order - a.m_order; } );	//내림 차순
	}
	
	/// <summary>
	/// Same filter and purchase marking as SortList_ALL, but owner selection uses
	/// IS_GUEST_USER/IS_AUTH_USER and the result is in ascending order.
	/// </summary>
	void SortList_ORDER_INC() {		
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.IsUsable() == true ) {
				// When neither flag is true, no unit passes, so the list comes back empty.
				if ( (rsqFileSaveData.I.IS_GUEST_USER == true && music.m_ownUserID == "ALL")
					|| (rsqFileSaveData.I.IS_AUTH_USER == true && music.m_ownUserID == rsqFileSaveData.I.USER_ID) ) {
					music.m_purchaseWay[0] = SONG_PURCHASE_WAY.PURCHASED;
					music.m_purchaseWay[1] = SONG_PURCHASE_WAY.PURCHASED;
					music.m_purchaseWay[2] = SONG_PURCHASE_WAY.PURCHASED;
					
					//등록순 안 되어 있으면 아예 리스트에 표시하지 않는다..
					if ( music.m_order != 0 )
						m_lMusic_Sorted.Add(music);
				}
			}
		}
		
		// Ascending: a with order 3 and b with order 8 gives -5, so a sorts first.
		m_lMusic_Sorted.Sort(delegate(rsqFileMusicUnit a, rsqFileMusicUnit b) { return a.m_order - b.m_order; } );	//오름 차순
	}
	
	/// <summary>
	/// Filters like SortList_ORDER_INC but leaves purchase state untouched, and sorts by descending
	/// m_order.
	/// </summary>
	void SortList_ORDER_DEC() {
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.IsUsable() == true ) {
				if ( (rsqFileSaveData.I.IS_GUEST_USER == true && music.m_ownUserID == "ALL")
					|| (rsqFileSaveData.I.IS_AUTH_USER == true && music.m_ownUserID == rsqFileSaveData.I.USER_ID) ) {
					//등록순 안 되어 있으면 아예 리스트에 표시하지 않는다..
					if ( music.m_order != 0 )
						m_lMusic_Sorted.Add(music);
				}
			}
		}
		
		m_lMusic_Sorted.Sort(delegate(rsqFileMusicUnit a, rsqFileMusicUnit b) { return b.m_order - a.m_order; } );	//내림 차순
	}
	
	/// <summary>
	/// Filters like SortList_ORDER_DEC, then sorts by the current difficulty's download count,
	/// lowest first.
	/// </summary>
	void SortList_POPULAR_INC(BMS_DIFFICULTY currentDifficulty) {
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.IsUsable() == true ) {
				if ( (rsqFileSaveData.I.IS_GUEST_USER == true && music.m_ownUserID == "ALL")
					|| (rsqFileSaveData.I.IS_AUTH_USER == true && music.m_ownUserID == rsqFileSaveData.I.USER_ID) ) {
					//등록순 안 되어 있으면 아예 리스트에 표시하지 않는다..
					if ( music.m_order != 0 )
						m_lMusic_Sorted.Add(music);
				}
			}
		}
		
		// Ascending by m_nDownload for the chosen difficulty; equal counts have no defined
		// relative order under List.Sort.
		m_lMusic_Sorted.Sort(delegate(rsqFileMusicUnit a, rsqFileMusicUnit b) { return a.m_nDownload[(int)currentDifficulty] - b.m_nDownload[(int)currentDifficulty]; } );	//오름 차순
	}
	
	/// <summary>
	/// Same filter as SortList_POPULAR_INC plus the purchase marking on all three difficulties,
	/// sorted by most downloads first.
	/// </summary>
	void SortList_POPULAR_DEC(BMS_DIFFICULTY currentDifficulty) {
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.IsUsable() == true ) {
				if ( (rsqFileSaveData.I.IS_GUEST_USER == true && music.m_ownUserID == "ALL")
					|| (rsqFileSaveData.I.IS_AUTH_USER == true && music.m_ownUserID == rsqFileSaveData.I.USER_ID) ) {
					// Marking every difficulty purchased here persists through Save, like in
					// SortList_ALL.
					music.m_purchaseWay[0] = SONG_PURCHASE_WAY.PURCHASED;
					music.m_purchaseWay[1] = SONG_PURCHASE_WAY.PURCHASED;
					music.m_purchaseWay[2] = SONG_PURCHASE_WAY.PURCHASED;
					
					//등록순 안 되어 있으면 아예 리스트에 표시하지 않는다..
					if ( music.m_order != 0 )
						m_lMusic_Sorted.Add(music);
				}
			}
		}
		
		// Descending by the current difficulty's download count.
		m_lMusic_Sorted.Sort(delegate(rsqFileMusicUnit a, rsqFileMusicUnit b) { return b.m_nDownload[(int)currentDifficulty] - a.m_nDownload[(int)currentDifficulty]; } );	//내림 차순
	}
	
	/// <summary>
	/// The only helpers without the m_order != 0 filter, so units with order 0 can appear in
	/// level-sorted lists.
	/// </summary>
	void SortList_LEVEL_INC(BMS_DIFFICULTY currentDifficulty) {
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.IsUsable() == true ) {
				if ( (rsqFileSaveData.I.IsAuthenticatedUser() == false && music.m_ownUserID == "ALL")
					|| (rsqFileSaveData.I.IsAuthenticatedUser() == true && music.m_ownUserID == rsqFileSaveData.I.USER_ID) ) {
					// Every usable unit of the current owner is added, whatever its category or
					// purchase state.
					m_lMusic_Sorted.Add(music);
				}
			}
		}
		
		// Ascending by difficulty level for the chosen difficulty slot.
		m_lMusic_Sorted.Sort(delegate(rsqFileMusicUnit a, rsqFileMusicUnit b) { return a.m_difficulty[(int)currentDifficulty] - b.m_difficulty[(int)currentDifficulty]; } );	//오름 차순(레벨)
	}
	
	/// <summary>
	/// Same filter as SortList_LEVEL_INC, with the comparison reversed.
	/// </summary>
	void SortList_LEVEL_DEC(BMS_DIFFICULTY currentDifficulty) {
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.IsUsable() == true ) {
				if ( (rsqFileSaveData.I.IsAuthenticatedUser() == false && music.m_ownUserID == "ALL")
					|| (rsqFileSaveData.I.IsAuthenticatedUser() == true && music.m_ownUserID == rsqFileSaveData.I.USER_ID) ) {
					m_lMusic_Sorted.Add(music);
				}
			}
		}
		
		// Descending: a level 4 against b level 7 gives 3, so b comes first.
		m_lMusic_Sorted.Sort(delegate(rsqFileMusicUnit a, rsqFileMusicUnit b) { return b.m_difficulty[(int)currentDifficulty] - a.m_difficulty[(int)currentDifficulty]; } );	//내림 차순(레벨)
	}
	
	/// <summary>
	/// Category filter first, then the shared owner and order filters, sorted by descending
	/// m_order. currentDifficulty is accepted but not read.
	/// </summary>
	void SortList_CLASSIC_ONLY(BMS_DIFFICULTY currentDifficulty) {
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.IsUsable() == false )
				continue;
			// Compares the raw enum value 0 where the POP and OST helpers compare named members.
			if ( (int)music.m_category != 0 )
				continue;
			
			if ( (rsqFileSaveData.I.IS_GUEST_USER == true && music.m_ownUserID == "ALL")
				|| (rsqFileSaveData.I.IS_AUTH_USER == true && music.m_ownUserID == rsqFileSaveData.I.USER_ID) ) {
				//등록순 안 되어 있으면 아예 리스트에 표시하지 않는다..
				if ( music.m_order != 0 )
					m_lMusic_Sorted.Add(music);
			}
		}
		
		// Descending by m_order.
		m_lMusic_Sorted.Sort(delegate(rsqFileMusicUnit a, rsqFileMusicUnit b) { return b.m_order - a.m_order; } );	//내림 차순(등록순)
	}
	
	/// <summary>
	/// Same shape as SortList_CLASSIC_ONLY with a SONG_CATEGORY.POP test.
	/// </summary>
	void SortList_POP_ONLY(BMS_DIFFICULTY currentDifficulty) {
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.IsUsable() == false )
				continue;
			// Units in every other category are skipped before the owner check.
			if ( music.m_category != SONG_CATEGORY.POP )
				continue;
			
			if ( (rsqFileSaveData.I.IS_GUEST_USER == true && music.m_ownUserID == "ALL")
				|| (rsqFileSaveData.I.IS_AUTH_USER == true && music.m_ownUserID == rsqFileSaveData.I.USER_ID) ) {
				//등록순 안 되어 있으면 아예 리스트에 표시하지 않는다..
				if ( music.m_order != 0 )
					m_lMusic_Sorted.Add(music);
			}
		}
		
		m_lMusic_Sorted.Sort(delegate(rsqFileMusicUnit a, rsqFileMusicUnit b) { return b.m_order - a.m_order; } );	//내림 차순(등록순)
	}
	
	/// <summary>
	/// Same shape as SortList_POP_ONLY, keeping only SONG_CATEGORY.OST units.
	/// </summary>
	void SortList_OST_ONLY(BMS_DIFFICULTY currentDifficulty) {
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.IsUsable() == false )
				continue;
			// Units in every other category are skipped before the owner check.
			if ( music.m_category != SONG_CATEGORY.OST )
				continue;
			
			if ( (rsqFileSaveData.I.IS_GUEST_USER == true && music.m_ownUserID == "ALL")
				|| (rsqFileSaveData.I.IS_AUTH_USER == true && music.m_ownUserID == rsqFileSaveData.I.USER_ID) ) {
				//등록순 안 되어 있으면 아예 리스트에 표시하지 않는다..
				if ( music.m_order != 0 )
					m_lMusic_Sorted.Add(music);
			}
		}
		
		m_lMusic_Sorted.Sort(delegate(rsqFileMusicUnit a, rsqFileMusicUnit b) { return b.m_order - a.m_order; } );	//내림 차순(등록순)
	}
	
	/// <summary>
	/// Returns the current owner's unit whose best single-difficulty score is highest, or null when
	/// the list is empty or no score is above zero.
	/// </summary>
	public rsqFileMusicUnit GetMostScoredMusic() {
		if ( m_lMusic.Count > 0 ) {
			string UserID = "ALL";
			if ( rsqFileSaveData.I.IS_AUTH_USER )
				UserID = rsqFileSaveData.I.USER_ID;
			
			rsqFileMusicUnit mostScoredMusic = null;
			// Starting at 0 means a unit must score above 0 to be picked.
			int highDiff = 0;
			for ( int index = 0; index < m_lMusic.Count; index++ ) {
				if ( m_lMusic[index].GetOwnUserID() != UserID )
					continue;
					
				int scoreDiff = 0;
				// Takes the unit's largest score over the three difficulties: scores 100, 250 and
				// 0 give 250.
				for ( int diffIndex = 0; diffIndex < 3; diffIndex++ ) {
					if ( m_lMusic[index].m_maxScore[diffIndex] > scoreDiff )
						scoreDiff = m_lMusic[index].m_maxScore[diffIndex];
				}
				
				// Strict comparison keeps the earlier unit on a tie.
				if ( scoreDiff > highDiff ) {
					mostScoredMusic = m_lMusic[index];
					highDiff = scoreDiff;
				}
			}
			
			// highDiff still 0 means no owned unit had a positive score.
			if ( highDiff == 0 )
				return null;
			
			return mostScoredMusic;
		}
		
		return null;
	}
	/// <summary>
	/// Returns the current owner's unit with the most plays across all three difficulties, or null
	/// when nothing has been played.
	/// </summary>
	public rsqFileMusicUnit GetMostPlayedMusic() {
		if ( m_lMusic.Count > 0 ) {
			string UserID = "ALL";
			if ( rsqFileSaveData.I.IS_AUTH_USER )
				UserID = rsqFileSaveData.I.USER_ID;
			
			rsqFileMusicUnit tempMusic = null;
			int tempNPlay = 0;
			for ( int index = 0; index < m_lMusic.Count; index++ ) {
				if ( m_lMusic[index].GetOwnUserID() != UserID )
					continue;
					
				// Adds the three counts with plain int addition, unlike the statistics below that
				// use rsqFunc.GetSafeAdd: 2 + 5 + 0 = 7.
				int temp = m_lMusic[index].m_nPlay[0] + m_lMusic[index].m_nPlay[1] + m_lMusic[index].m_nPlay[2];
				
				// Strict comparison keeps the earlier unit on equal totals.
				if ( temp > tempNPlay ) {
					tempMusic = m_lMusic[index];
					tempNPlay = temp;
				}
			}
			
			// A total of zero plays means no unit was picked.
			if ( tempNPlay == 0 )
				return null;
			
			return tempMusic;
		}
		
		return null;
	}
	
	/// <summary>
	/// Adds up all three max scores of every unit owned by the current owner (the user, or "ALL" as
	/// a guest).
	/// </summary>
	public int GetTotalHighScore() {
		int currentTotalScore = 0;
		string UserID = "ALL";
		if ( rsqFileSaveData.I.IS_AUTH_USER )
			UserID = rsqFileSaveData.I.USER_ID;
		
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.m_ownUserID == UserID ) {
				// Each addition goes through rsqFunc.GetSafeAdd, one difficulty at a time.
				currentTotalScore = rsqFunc.GetSafeAdd(currentTotalScore, music.m_maxScore[0]);
				currentTotalScore = rsqFunc.GetSafeAdd(currentTotalScore, music.m_maxScore[1]);
				currentTotalScore = rsqFunc.GetSafeAdd(currentTotalScore, music.m_maxScore[2]);
			}
		}
		
		return currentTotalScore;
	}
	/// <summary>
	/// Adds up the max scores of the current owner's units for one difficulty; the difficulty is
	/// cast to an array index, so its numeric value must be 0, 1 or 2.
	/// </summary>
	public int GetHighScore_PerDiff(BMS_DIFFICULTY difficulty) {
		int currentTotalScore = 0;
		string UserID = "ALL";
		if ( rsqFileSaveData.I.IS_AUTH_USER )
			UserID = rsqFileSaveData.I.USER_ID;
		
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.m_ownUserID == UserID )
				currentTotalScore = rsqFunc.GetSafeAdd(currentTotalScore, music.m_maxScore[(int)difficulty]);
		}
		
		return currentTotalScore;
	}
	
	/// <summary>
	/// Adds up all three max combos of every unit owned by the current owner, through
	/// rsqFunc.GetSafeAdd.
	/// </summary>
	public int GetTotalHighCombo() {
		int currentHighCombo = 0;
		string UserID = "ALL";
		if ( rsqFileSaveData.I.IS_AUTH_USER )
			UserID = rsqFileSaveData.I.USER_ID;
		
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.m_ownUserID == UserID ) {
				currentHighCombo = rsqFunc.GetSafeAdd(currentHighCombo, music.m_maxCombo[0]);
				currentHighCombo = rsqFunc.GetSafeAdd(currentHighCombo, music.m_maxCombo[1]);
				currentHighCombo = rsqFunc.GetSafeAdd(currentHighCombo, music.m_maxCombo[2]);
			}
		}
		
		return currentHighCombo;
	}
	
	/// <summary>
	/// Counts the current owner's units that are embedded or purchased on at least one difficulty;
	/// each unit counts at most once.
	/// </summary>
	public int GetNumOwnedMusic() {
		int num = 0;
		
		string UserID = "ALL";
		if ( rsqFileSaveData.I.IS_AUTH_USER )
			UserID = rsqFileSaveData.I.USER_ID;
		
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			if ( music.m_ownUserID != UserID )
				continue;
			if ( music.m_bEmbed == true )	//기본 수록곡인 경우에는 물어보지도 마라.
				num++;
			else if ( music.m_purchaseWay[0] == SONG_PURCHASE_WAY.PURCHASED
				|| music.m_purchaseWay[1] == SONG_PURCHASE_WAY.PURCHASED
				|| music.m_purchaseWay[2] == SONG_PURCHASE_WAY.PURCHASED )
				num++;
		}
		
		return num;
	}
	
	/// <summary>
	/// Sums one difficulty's play counts. "none" or "ALL" counts units of every owner, while any
	/// other ID counts only that owner's units.
	/// </summary>
	public int GetNumPlay(string userID, BMS_DIFFICULTY diff) {
		int playNum = 0;
		
		foreach ( rsqFileMusicUnit music in m_lMusic ) {
			// With userID "ALL", units owned by logged-in users are counted too, not only the
			// guest's.
			if ( userID == "none" || userID == "ALL" || music.m_ownUserID == userID )
				playNum = rsqFunc.GetSafeAdd(playNum, music.m_nPlay[(int)diff]);
		}
		
		return playNum;
	}
	
	/// <summary>
	/// Merges a unit received from elsewhere. A new MID/owner pair is added as given and null is
	/// returned; an existing unit is updated in place and returned.
	/// </summary>
	public rsqFileMusicUnit UpdateMusicUnit(rsqFileMusicUnit musicUnit) {	//서버에서 또는 로컬 파일에서 정보를 갱신한다. ret은 사용자 저장 정보임. null은 서버 갱신.
		// Matches on the incoming unit's own owner, not on the current login.
		rsqFileMusicUnit t = m_lMusic.Find(delegate(rsqFileMusicUnit orgUnit) {
			return ((orgUnit.GetMID() == musicUnit.GetMID()) && (orgUnit.GetOwnUserID() == musicUnit.GetOwnUserID())); 
		} );
		// No match: the incoming object itself goes into the list, so later changes through the
		// caller's reference show up in the list.
		if ( t == null ) {
			musicUnit.m_bServiced = true;
			// Marked serviced and usable, so the sort helpers can include it right away.
			m_lMusic.Add(musicUnit);
			musicUnit.SetMusicUsable();
			
			// null tells the caller the unit was new and there was no stored record to merge with.
			return null;
		}
		
		//서버에서 받은 러프한 데이터로 갱신을 한다.
		t.UpdateMusicData_FromServer(
			musicUnit.m_MID_PerDiff[0], musicUnit.m_MID_PerDiff[1], musicUnit.m_MID_PerDiff[2]
			, musicUnit.m_title, musicUnit.m_singer, (int)musicUnit.m_category, musicUnit.m_order
			, musicUnit.m_difficulty[0], musicUnit.m_difficulty[1], musicUnit.m_difficulty[2]
			, musicUnit.m_fileName
			, musicUnit.m_priceCash_Pack, musicUnit.m_pricePoint_Pack
			, musicUnit.m_priceCash_PerDiff[0], musicUnit.m_priceCash_PerDiff[1], musicUnit.m_priceCash_PerDiff[2]
			, musicUnit.m_pricePoint_PerDiff[0], musicUnit.m_pricePoint_PerDiff[1], musicUnit.m_pricePoint_PerDiff[2]
			, musicUnit.m_nDownload[0], musicUnit.m_nDownload[1], musicUnit.m_nDownload[2]
			, (int)musicUnit.m_purchaseWay[0], (int)musicUnit.m_purchaseWay[1], (int)musicUnit.m_purchaseWay[2] );
		
		// Only the fields passed to UpdateMusicData_FromServer are taken from the incoming unit;
		// the play record fields are not among them.
		t.m_bServiced = true;
		t.SetMusicUsable();
		
		// Returns the stored unit, which now carries the merged data.
		return t;
	}
	
	/// <summary>
	/// Writes one play result into the current owner's copy of the unit's MID.
	/// </summary>
	public void UpdateMusicPlayRecord(rsqFileMusicUnit musicUnit, BMS_DIFFICULTY cur_difficulty,
		int nPlay, int score, int scoreA, int scoreB, int scoreC, int combo, bool allCombo, bool clear, PLAY_RANK rank) {
		// The owner is taken from the login state, not from musicUnit, so passing another owner's
		// unit still updates the current owner's record.
		string UserID = "ALL";
		if ( rsqFileSaveData.I.IS_AUTH_USER )
			UserID = rsqFileSaveData.I.USER_ID;
			
		// First match in list order, the same unit GetMusicUnit would return for this MID.
		rsqFileMusicUnit t = m_lMusic.Find(delegate(rsqFileMusicUnit orgUnit) {
			return ((orgUnit.GetMID() == musicUnit.GetMID()) && (orgUnit.GetOwnUserID() == UserID)); 
		} );
		
		// When the current owner has no unit for the MID, the result is discarded.
		if ( t != null )
			t.UpdatePlayRecord(cur_difficulty, nPlay, score, scoreA, scoreB, scoreC, combo, allCombo, clear, rank);
	}
	
	/// <summary>
	/// Finds the current song from rsqGameData and calls SetPlayToggle on the current owner's unit
	/// for it.
	/// </summary>
	public void SetPlayToggle() {	//출력 없이 Play를 토글한다.
		string UserID = "ALL";
		if ( rsqFileSaveData.I.IS_AUTH_USER )
			UserID = rsqFileSaveData.I.USER_ID;

		// The MID comes from shared game data, so this only works once that data holds the current
		// song.
		string MID = rsqGameData.I.GetMusicID();		
		// Returns early when the current owner has no unit for this MID.
		rsqFileMusicUnit musicUnit = GetMusicUnit(MID);
		if ( musicUnit == null )
			return;

		// Uses the same owner and first-match rule as GetMusicUnit, so t is the unit just found.
		rsqFileMusicUnit t = m_lMusic.Find(delegate(rsqFileMusicUnit orgUnit) {
			return ((orgUnit.GetMID() == musicUnit.GetMID()) && (orgUnit.GetOwnUserID() == UserID)); 
		} );
		if ( t != null )
			t.SetPlayToggle();
	}
	
	/// <summary>
	/// 비로그인 사용자의 곡 플레이 정보를 인계받음.
	/// </summary>
	public void MigratePlayDataToCurrentUser() {
		// Only a logged-in user can receive guest records; for a guest the method does nothing.
		if ( rsqFileSaveData.I.IS_AUTH_USER == true ) {	//현재 사용자가 로그인 되어 있는 사용자일 경우
			//임시 저장 리스트
			List<rsqFileMusicUnit> migrationList = new List<rsqFileMusicUnit>();
			// The list is new and already empty, so this Clear has no effect.
			migrationList.Clear();
			
				// Seeds the user's set first, so built-in MIDs merge into existing user units
				// instead of being appended as new ones.
				InitMusicPack(rsqFileSaveData.I.USER_ID);

			int writeNum = 0; int appendNum = 0;
			
			// Units are not added during this foreach, because adding to m_lMusic while
			// enumerating it would throw InvalidOperationException; new units are collected in
			// migrationList instead.
			foreach ( rsqFileMusicUnit unloginedMusic in m_lMusic ) {
				// Every unit owned by "ALL" is handed over; units of other owners are left alone.
				if ( unloginedMusic.GetOwnUserID() == "ALL" ) {	//인계받는 곡은 MainPack에 포함된 곡들 뿐이다.
					//ALL에 해당하는 데이터인데 
					//현재 사용자의 분류에서는 이 곡을 찾을 수 있다.
					rsqFileMusicUnit currentUserMusicPtr = m_lMusic.Find(delegate(rsqFileMusicUnit orgUnit) {
						return ((orgUnit.GetMID() == unloginedMusic.GetMID()) && (orgUnit.GetOwnUserID() == rsqFileSaveData.I.USER_ID)); 
					} );
						
					// The user already has this MID: the guest record is merged into it, and the
					// guest unit's record is then reset so it is not handed over twice.
					if ( currentUserMusicPtr != null ) {	//정보 덮어 씌우기
						currentUserMusicPtr.MigratePlayRecordFromSrc(unloginedMusic);
						unloginedMusic.InitPlayRecord();
						
						writeNum++;
					}
					else {	//정보 새롭게 작성
						// The clone is constructed from the guest unit before that unit's record
						// is reset, then given the user's ID as owner.
						rsqFileMusicUnit newMusicUnit = new rsqFileMusicUnit(unloginedMusic);
						newMusicUnit.m_ownUserID = rsqFileSaveData.I.USER_ID;
						// Resetting the guest record leaves the "ALL" unit in the list, so the
						// guest owner keeps every MID, just without play history.
						unloginedMusic.InitPlayRecord();
						
						migrationList.Add(newMusicUnit);
						
						appendNum++;
					}
				}
			}
			
			//새롭게 등록되어야 하는 곡들을 일괄 등록한다.
			foreach ( rsqFileMusicUnit newMusicUnit in migrationList ) {
				// Appended after the loop, so each new unit comes after all existing units and is
				// found after them in first-match lookups.
				m_lMusic.Add(newMusicUnit);
			}
			
			// Writes the merged user records and the reset guest records to the file in one pass.
			Save();
			
			migrationList.Clear();
		}
	}
}
