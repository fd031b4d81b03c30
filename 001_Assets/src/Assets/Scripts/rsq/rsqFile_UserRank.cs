using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Process-wide cache of single, multi and per-song rankings, filled by two-step server requests.
/// Each kind allows one request in flight, guarded by its m_bUpdating flag.
/// </summary>
public class rsqFileUserRank
{
	///< 데이터 업데이트 Step, 업데이트 중인지 체크하는 용도
	private bool			m_bUpdating_SingleTotal;
	private bool			m_bUpdating_MultiTotal;
	private bool			m_bUpdating_Music;
	private bool			m_bUpdating_Music_MyRank;

	///< 이벤트 처리용 델리게이트
	private FUNC_NET_EVENT_UPDATE_MUSIC_RANK		m_funcUpdateMusicRank;
	private FUNC_RANKING_UPDATE_COMPLETE			m_func_SingleUpdate;
	private FUNC_RANKING_UPDATE_COMPLETE			m_func_MultiUpdate;
	private FUNC_NET_EVENT_UPDATE_MUSIC_RANK_MY		m_funcUpdateMusicRank_My;

	/// <summary>
	/// Private, so only the static instance exists. The lists are already built here because
	/// instance field initializers run before the constructor body.
	/// </summary>
	rsqFileUserRank()
	{
		///< 서버의 랭킹 리스트 정보
		m_lRank__SingleTotal.Clear();
		m_lRank__MultiTotal.Clear();
		m_lRank__PerMDID.Clear();
	}

	///< 서버 랭킹 데이터 초기화
	public void InitRanking_Music()
	{
		m_lRank__PerMDID.Clear();
	}
	public void InitRanking_Total()
	{
		m_lRank__SingleTotal.Clear();
		m_lRank__MultiTotal.Clear();
	}

	///< 실로 접근하기 위한 인스턴스를 반환해 주는 함수	
	#region Singleton
	public static rsqFileUserRank I
	{
		get
		{
			lock(padlock)
			{
				return m_instance;
			}
		}
	}
	#endregion

	/// <summary>
	/// -2 means no reply has been processed yet; -1 means a reply came back without this user's
	/// rank or the request failed.
	/// </summary>
	private int		m_myRank_Single = -2;
	private int		m_myRank_Multi = -2;
	public int MY_SINGLE_RANK
	{
		get{ return m_myRank_Single;}
	}
	public int MY_MULTI_RANK
	{
		get{ return m_myRank_Multi;}
	}
	#region 로컬 랭킹 저장
	///< _____Single____
	public void SetRankingData_Single(int rank, string ID, string NickName, int Score, int Accuracy)
	{
		///< 이미 리스트 중에 있는지 체크, 있으면 업데이트, 없으면 추가 목적
		rsqFileUserRankUnit findResult = m_lRank__SingleTotal.Find((rsqFileUserRankUnit a) => a.m_ID == ID) ;

		///< 없는 경우이다.
		if(findResult == null)
			m_lRank__SingleTotal.Add(new rsqFileUserRankUnit(rank, ID, NickName, Score, Accuracy)) ;
		///< 정보 업데이트 해 준다.
		else
		{
			// Entries are keyed by ID, so a user returned by both steps stays one entry. An
			// existing entry keeps the rank it was first added with.
			findResult.m_ID = ID ;
			findResult.m_NickName = NickName ;
			findResult.m_score = Score ;
			findResult.m_accuracy = Accuracy ;
		}		
	}

	///< _____Multi____
	public void SetRankingData_Multi(int rank, string ID, string NickName, int Score)
	{
		///< 이미 리스트 중에 있는지 체크, 있으면 업데이트, 없으면 추가 목적
		rsqFileUserRankUnit findResult = m_lRank__MultiTotal.Find((rsqFileUserRankUnit a) => a.m_ID == ID) ;

		///< 없는 경우이다.
		if(findResult == null)
			m_lRank__MultiTotal.Add(new rsqFileUserRankUnit(rank, ID, NickName, Score, 0)) ;
		///< 정보 업데이트 해 준다.
		else
		{
			findResult.m_ID = ID ;
			findResult.m_NickName = NickName ;
			findResult.m_score = Score ;
			findResult.m_accuracy = 0;
		}				
	}
	
	///< _____Music____
	public void SetRankingData_Music(string MDID, int rank, string ID, string NickName, int Score, int Accuracy)
	{
		// Only ranks 1 to 3 are kept, in slots 0 to 2; any other rank is dropped without error.
		int index = rank -1;
		if(index < 0 || index > 2)
			return;

		///< 현재 곡의 데이터
		rsqFileUserRankUnit[] rank_Music =  GetRanking_Music(MDID);

		// Slots start null because GetRanking_Music creates an empty three-slot array.
		if(rank_Music[index] == null)
			rank_Music[index] = new rsqFileUserRankUnit(rank, ID, NickName, Score, Accuracy);
		else
		{
			rank_Music[index].m_rank = rank;
			rank_Music[index].m_ID = ID;
			rank_Music[index].m_NickName = NickName;
			rank_Music[index].m_score = Score;
			rank_Music[index].m_accuracy = Accuracy;
		}
	}
	#endregion

	#region 서버에서 받아온 랭킹들 정렬
	/// <summary>
	/// Returns the shared m_lRank__Sorted, which the next call clears and refills, so a caller must
	/// copy it to keep a result.
	/// </summary>
	public List<rsqFileUserRankUnit> GetSorted_Total(bool isAroundMe, bool isSingle)
	{
		object syncObject = null;
		if(isSingle) syncObject = m_lRank__SingleTotal;
		else syncObject = m_lRank__MultiTotal;
		
		lock(syncObject)
		{
			///< Sorted List는 Clear하고 new해준다.
			m_lRank__Sorted.Clear();
									
			///< 가져오기 시작할 위치를 결정해준다.
			int sortedStart = 1 ;
			// The window covers 101 ranks inclusive: with my rank 120 it spans 71 to 171. When my
			// rank is under 50, or is -1 or -2, the start clamps to 1, giving ranks 1 to 101.
			if(isAroundMe)
				sortedStart = (isSingle ? m_myRank_Single : m_myRank_Multi) - 49 ;

			if(sortedStart < 1)
				sortedStart = 1;

			///< 가져올 마지막 위치
			int sortedEnd = sortedStart + 100;
			
			///< 찾아낸 데이터를 Sortedd List에 추가한다.
			if(isSingle)
			{
				for(int i=0; i<m_lRank__SingleTotal.Count; ++i)
				if(m_lRank__SingleTotal[i].m_rank >= sortedStart && m_lRank__SingleTotal[i].m_rank <= sortedEnd)
					m_lRank__Sorted.Add(m_lRank__SingleTotal[i]);
			}
			else
			{
				for(int i=0; i<m_lRank__MultiTotal.Count; ++i)
				if(m_lRank__MultiTotal[i].m_rank >= sortedStart && m_lRank__MultiTotal[i].m_rank <= sortedEnd)
					m_lRank__Sorted.Add(m_lRank__MultiTotal[i]);
			}
			///< 초기값 순위순으로 정렬해준다. 오름차순
			m_lRank__Sorted.Sort((rsqFileUserRankUnit a, rsqFileUserRankUnit b) => 
            {
                // Ascending by rank, since entries from both request steps arrive unordered.
                return a.m_rank - b.m_rank;
            });
			///< 정렬된 Sorder List 반환
			return m_lRank__Sorted;
		}
	}
	
	public rsqFileUserRankUnit[] GetSorted_Music(string MDID)
	{
		///< 곡별 랭킹은 정렬할 필요가 없음
		return GetRanking_Music(MDID);
	}

	/// <summary>
	/// Never returns null: an unseen MDID gets a new three-slot array, though its slots may still
	/// be null.
	/// </summary>
	public rsqFileUserRankUnit[] GetRanking_Music(string MDID)
	{
		if(m_lRank__PerMDID.ContainsKey(MDID) == false)
			m_lRank__PerMDID.Add(MDID, new rsqFileUserRankUnit[3]);
		return m_lRank__PerMDID[MDID];
	}

	#endregion

	#region 랭킹 가져오기 함수
	///< ____________ Single Total ________________________________________
	///< 랭킹 갱신 요청 함수
	public void RequestUpdate_Single(FUNC_RANKING_UPDATE_COMPLETE funcRankUpdateComplete)
	{
		// A call made while an update is running is ignored, including its callback.
		if(m_bUpdating_SingleTotal == false)
		{
			///< 싱글 리스트는 Clear한다.
			m_lRank__SingleTotal.Clear();
			///< 이벤트 처리용 델리게이트 등록
			m_func_SingleUpdate = funcRankUpdateComplete;
			m_bUpdating_SingleTotal = true;
			///< 서버에 요청 패킷을 전송
			Request_Single_Step1();
		}
	}

	///< STEP 1 > 서버에 요청 패킷을 전송한다.
	void Request_Single_Step1()
	{
		// Step 1 asks for entries around this user (true) and takes the user's own rank from them.
		// Step 2 then asks with false and merges by ID.
		rsqPacket sendPacket= new rsqPacket_send_RANKING__FIND_ME_SINGLE(/*for Me*/true); 
		///< 백그라운드로 왔다갔다 거리는 중 ( 이벤트 처리는 RecvRanking_Single_Step1 함수에서 )
		rsqApplication.I.NATIVE.BackgroundNetworking(sendPacket, NETWORK_PACKET_TYPE.RANKING__FIND_ME_SINGLE, RecvRanking_Single_Step1);
	}

	///< STEP 2 > 서버에 결과 패킷을 수신한다.
	public void RecvRanking_Single_Step1(rsqPacket recvPacket)
	{
		// Even with no reply the chain goes on to Step 2, so the completion callback still runs.
		if(recvPacket == null)
		{
			m_myRank_Single = -1;
			///< do job
			Request_Single_Step2();
			return ;
		}
		try
		{
			rsqPacket_recv_RANKING__FIND_ME_SINGLE recv_RANKING__FIND_ME_SINGLE = (rsqPacket_recv_RANKING__FIND_ME_SINGLE)recvPacket;
			///< 정상인경우
			if(recv_RANKING__FIND_ME_SINGLE.ret == "success")
			{
				int Count = recv_RANKING__FIND_ME_SINGLE.rankinglist.Length;
				if(Count > 0)
				{
					for(int i = 0; i < Count; ++i)
					{
						// Accuracy is -1 for every single total entry. A ranking that fails to
						// parse throws into the catch below; entries added before it stay.
						SetRankingData_Single(Int32.Parse(recv_RANKING__FIND_ME_SINGLE.rankinglist[i].ranking),
							recv_RANKING__FIND_ME_SINGLE.rankinglist[i].user_id,
							recv_RANKING__FIND_ME_SINGLE.rankinglist[i].nick_name,
							recv_RANKING__FIND_ME_SINGLE.rankinglist[i].totalScore,
							-1);
						
						if(recv_RANKING__FIND_ME_SINGLE.rankinglist[i].user_id == rsqFileSaveData.I.USER_ID)
						{
							m_myRank_Single = Int32.Parse(recv_RANKING__FIND_ME_SINGLE.rankinglist[i].ranking);
						}
					}

				}
			}
			///< 비정상 결과인경우, 각종 에러 처리 로직
			else
			{ ///< 랭킹이 없는경우도 power에서 에러(-999999)를 출려서 이를 방지하기 위해.
				m_myRank_Single = -1;
			}
			
			// Still -2 means the list did not contain USER_ID. Normalizing to -1 keeps -2 meaning
			// only never fetched.
			if(m_myRank_Single <= -2 )
				m_myRank_Single = -1;
				
			///< do job
			Request_Single_Step2();
		}
		catch(System.Exception e) 
		{
			///< 랭킹은 없어도 power게임에서 진행해야 함.
			m_myRank_Single = -1;
			///< do job
			Request_Single_Step2();
		}
	}

	void Request_Single_Step2()
	{
		rsqPacket sendPacket= new rsqPacket_send_RANKING__FIND_ME_SINGLE(/*for Me*/false); 
		///< 백그라운드로 왔다갔다 거리는 중 ( 이벤트 처리는 RecvRanking_Single_Step2 함수에서 )
		rsqApplication.I.NATIVE.BackgroundNetworking(sendPacket, NETWORK_PACKET_TYPE.RANKING__FIND_ME_SINGLE, RecvRanking_Single_Step2);
	}
		
	public void RecvRanking_Single_Step2(rsqPacket recvPacket)
	{
		// Every path through Step 2 clears the flag before invoking the callback, so the callback
		// may start a new update.
		if(recvPacket == null)
		{
			m_bUpdating_SingleTotal = false;
			if(m_func_SingleUpdate != null) m_func_SingleUpdate();
			return ;
		}
		try
		{
			rsqPacket_recv_RANKING__FIND_ME_SINGLE recv_RANKING__FIND_ME_SINGLE = (rsqPacket_recv_RANKING__FIND_ME_SINGLE)recvPacket;

			///< 정상인경우
			if(recv_RANKING__FIND_ME_SINGLE.ret == "success")
			{
				int Count = recv_RANKING__FIND_ME_SINGLE.rankinglist.Length;
				if(Count > 0)
				{
					for(int i = 0; i < Count; ++i)
					{
						SetRankingData_Single(Int32.Parse(recv_RANKING__FIND_ME_SINGLE.rankinglist[i].ranking),
							recv_RANKING__FIND_ME_SINGLE.rankinglist[i].user_id,
							recv_RANKING__FIND_ME_SINGLE.rankinglist[i].nick_name,
							recv_RANKING__FIND_ME_SINGLE.rankinglist[i].totalScore,
							-1);
												
					}
				}
			}
			
			m_bUpdating_SingleTotal = false;
			if(m_func_SingleUpdate != null)
				m_func_SingleUpdate();
		}
		catch(System.Exception e) 
		{
			m_bUpdating_SingleTotal = false;
			if(m_func_SingleUpdate != null)
				m_func_SingleUpdate();
		}
	}
				
	///< ____________  Multi Total ________________________________________
	///< 랭킹 갱신 요청 함수
	public void RequestUpdate_Multi(FUNC_RANKING_UPDATE_COMPLETE funcRankUpdateComplete)
	{
		if(m_bUpdating_MultiTotal == false)
		{
			///< 멀티 리스트는 Clear한다.
			m_lRank__MultiTotal.Clear();
			///< 이벤트 처리용 델리게이트 등록
			m_func_MultiUpdate = funcRankUpdateComplete;
			m_bUpdating_MultiTotal = true;
			///< 서버에 요청 패킷을 전송
			Request_Multi_Step1();
		}
	}
		
	///< STEP 1 > 서버에 요청 패킷을 전송한다.
	void Request_Multi_Step1()
	{
		// The order is reversed from the single chain: Step 1 sends false and this user's multi
		// rank is taken from its list, then Step 2 sends true.
		rsqPacket sendPacket= new rsqPacket_send_RANKING__TOTAL_MULTI(/*for Me*/false); 
		///< 백그라운드로 왔다갔다 거리는 중 ( 이벤트 처리는 RecvRanking_Multi_Step1 함수에서 )
		rsqApplication.I.NATIVE.BackgroundNetworking(sendPacket, NETWORK_PACKET_TYPE.RANKING__TOTAL_MULTI, RecvRanking_Multi_Step1);
	}

	///< STEP 2 > 서버에 결과 패킷을 수신한다.
	public void RecvRanking_Multi_Step1(rsqPacket recvPacket)
	{
		if(recvPacket == null)
		{
			m_myRank_Multi = -1;
			///< do job
			Request_Multi_Step2();
			return ;
		}
		try
		{
			rsqPacket_recv_RANKING__TOTAL_MULTI recv_RANKING__TOTAL_MULTI = (rsqPacket_recv_RANKING__TOTAL_MULTI)recvPacket;

			///< 정상인경우
			if(recv_RANKING__TOTAL_MULTI.ret == "success")
			{
				int Count = recv_RANKING__TOTAL_MULTI.multirankinglist.Length;
				if(Count > 0)
				{
					for(int i = 0; i < recv_RANKING__TOTAL_MULTI.multirankinglist.Length; ++i)
					{							
						int j = Int32.Parse(recv_RANKING__TOTAL_MULTI.multirankinglist[i].ranking);
						// Negative rankings are skipped and never become this user's rank.
						if(j >= 0)
						{
							SetRankingData_Multi(
								j,
								recv_RANKING__TOTAL_MULTI.multirankinglist[i].user_id,
								recv_RANKING__TOTAL_MULTI.multirankinglist[i].nick_name,
								Int32.Parse(recv_RANKING__TOTAL_MULTI.multirankinglist[i].victorypoint));
							if(rsqFileSaveData.I.USER_ID == recv_RANKING__TOTAL_MULTI.multirankinglist[i].user_id)
							{
								m_myRank_Multi = j;
							}							
						}
					}
				}					
				else
				{
					m_myRank_Multi = -1;
				}
				// Runs only on a success reply; on any other reply m_myRank_Multi keeps its
				// previous value.
				if(m_myRank_Multi <= -2 )	m_myRank_Multi = -1;
			}
					
			///< do job
			Request_Multi_Step2();
		}
		catch(System.Exception e) 
		{
			m_myRank_Multi = -1;
			///< do job
			Request_Multi_Step2();
		}
	}

	void Request_Multi_Step2()
	{
		rsqPacket sendPacket= new rsqPacket_send_RANKING__TOTAL_MULTI(/*for Me*/true); 
		///< 백그라운드로 왔다갔다 거리는 중 ( 이벤트 처리는 RecvRanking_Multi_Step2 함수에서 )
		rsqApplication.I.NATIVE.BackgroundNetworking(sendPacket, NETWORK_PACKET_TYPE.RANKING__TOTAL_MULTI, RecvRanking_Multi_Step2);
	}
		
	public void RecvRanking_Multi_Step2(rsqPacket recvPacket)
	{
		if(recvPacket == null)
		{
			m_bUpdating_MultiTotal = false;
			if(m_func_MultiUpdate != null) m_func_MultiUpdate();
			return ;
		}
		try
		{
			rsqPacket_recv_RANKING__TOTAL_MULTI recv_RANKING__TOTAL_MULTI = (rsqPacket_recv_RANKING__TOTAL_MULTI)recvPacket;
			///< 정상인경우
			if(recv_RANKING__TOTAL_MULTI.ret == "success")
			{
				int Count = recv_RANKING__TOTAL_MULTI.multirankinglist.Length;
				if(Count > 0)
				{
					for(int i = 0; i < Count; ++i)
					{
						// The per-entry try means an entry with a bad ranking or victorypoint is
						// skipped while the rest still load.
						try
						{
							if(Int32.Parse(recv_RANKING__TOTAL_MULTI.multirankinglist[i].ranking) >= 0)
							SetRankingData_Multi(
								Int32.Parse(recv_RANKING__TOTAL_MULTI.multirankinglist[i].ranking),
								recv_RANKING__TOTAL_MULTI.multirankinglist[i].user_id,
								recv_RANKING__TOTAL_MULTI.multirankinglist[i].nick_name,
								Int32.Parse(recv_RANKING__TOTAL_MULTI.multirankinglist[i].victorypoint));
						}
						catch(System.Exception e)
						{}
					}
				}
				else
				{
							
				}

			}

			m_bUpdating_MultiTotal = false;
			if(m_func_MultiUpdate != null) m_func_MultiUpdate();
		}
		catch(System.Exception e) 
		{
			m_bUpdating_MultiTotal = false;
			if(m_func_MultiUpdate != null) m_func_MultiUpdate();
		}
	}

	void Request_Multi_Step3()
	{
		
	}
	

	///< ____________  PER MUSIC ________________________________________
	///< 랭킹 갱신 요청 함수
	public void RequestUpdate_Music(string MDID, FUNC_NET_EVENT_UPDATE_MUSIC_RANK callBackRank)
	{
		if(m_bUpdating_Music == false)
		{
			///< 이벤트 처리용 델리게이트 등록
			m_funcUpdateMusicRank = callBackRank;
			m_bUpdating_Music = true;
			// The reply handler writes under this stored MDID, which is why only one per-song
			// request can be pending.
			m_updatedMDID = MDID;
			///< 서버에 요청 패킷을 전송
			rsqPacket sendPacket= new rsqPacket_send_RANKING__PER_MUSIC(MDID); 
			///< 백그라운드로 왔다갔다 거리는 중 ( 이벤트 처리는 RecvRanking_PerMusic 함수에서 )
			rsqApplication.I.NATIVE.BackgroundNetworking(sendPacket, NETWORK_PACKET_TYPE.RANKING__PER_MUSIC, RecvRanking_PerMusic);
		}
	}

	///< STEP 2 > 서버에 결과 패킷을 수신한다.
	public void RecvRanking_PerMusic(rsqPacket recvPacket)
	{
		if(recvPacket == null)
		{
		}
		else
		{
			try
			{
				rsqPacket_recv_RANKING__PER_MUSIC recv_RANKING__PER_MUSIC = (rsqPacket_recv_RANKING__PER_MUSIC)recvPacket;
							
				///< 정상인경우
				if(recv_RANKING__PER_MUSIC.ret == "success")
				{
					int Count = recv_RANKING__PER_MUSIC.ranklist.Length;
					if(Count > 0)
					{
						for(int i=0; i<Count; ++i)
						{
							// Rank is the list position plus one, so entries past the third are
							// discarded by SetRankingData_Music. Accuracy is always 0 here.
							SetRankingData_Music(m_updatedMDID, i+1,
								recv_RANKING__PER_MUSIC.ranklist[i].user_id,
								recv_RANKING__PER_MUSIC.ranklist[i].nick_name,
								recv_RANKING__PER_MUSIC.ranklist[i].score, 0);						
						}							
					}
					else
					{
						
					}
				}
			}
			catch(System.Exception e) 
			{
			}
		}
		// The callback fires on failure too, so it does not show that the slots were filled.
		m_bUpdating_Music = false;
		if(m_funcUpdateMusicRank != null) m_funcUpdateMusicRank();
	}

	///< MY MUSIC RANK________________________________________
	///< 랭킹 갱신 요청 함수
	public void RequestUpdate_Music_My(string MDID, FUNC_NET_EVENT_UPDATE_MUSIC_RANK_MY callBackRank)
	{
		if(m_bUpdating_Music_MyRank == false)
		{
			///< 이벤트 처리용 델리게이트 등록
			m_funcUpdateMusicRank_My = callBackRank;
			m_bUpdating_Music_MyRank = true;
			m_updatedMDID_My = MDID;
			///< 서버에 요청 패킷을 전송
			rsqPacket sendPacket= new rsqPacket_send_RANKING__PER_MUSIC_MY(MDID); 
			///< 백그라운드로 왔다갔다 거리는 중 ( 이벤트 처리는 RecvRanking_PerMusic_My 함수에서 )
			rsqApplication.I.NATIVE.BackgroundNetworking(sendPacket, NETWORK_PACKET_TYPE.RANKING__PER_MUSIC_MY, RecvRanking_PerMusic_My);
		}
	}

	///< STEP 2 > 서버에 결과 패킷을 수신한다.
	public void RecvRanking_PerMusic_My(rsqPacket recvPacket)
	{
		// A null reply, or one that fails the cast, clears the flag without invoking the callback.
		if(recvPacket == null)
		{
		}
		else
		{
			try
			{
				rsqPacket_recv_RANKING__PER_MUSIC_MY recv_RANKING__PER_MUSIC_MY = (rsqPacket_recv_RANKING__PER_MUSIC_MY)recvPacket;
				
				bool recvSuccess = false;
				///< 정상인경우
				if(recv_RANKING__PER_MUSIC_MY.ret == "success" && recv_RANKING__PER_MUSIC_MY.ranklist.Length > 0)
				{
					recvSuccess = true;
					if(m_funcUpdateMusicRank_My != null) 
					{
						try
						{
							// A ranking that fails to parse is reported as -1.
							m_funcUpdateMusicRank_My(m_updatedMDID_My,  Int32.Parse( recv_RANKING__PER_MUSIC_MY.ranklist[0].ranking) );
						}
						catch(System.Exception e)
						{
							m_funcUpdateMusicRank_My(m_updatedMDID_My,  -1 );						
						}

					}
				}
				
				if(recvSuccess == false)
				{
					if(m_funcUpdateMusicRank_My != null) m_funcUpdateMusicRank_My(m_updatedMDID_My, -1) ;		
				}	
			}
			catch(System.Exception e) 
			{
			}
		}
		// Cleared after the callback, so a RequestUpdate_Music_My made from inside the callback is
		// ignored.
		m_bUpdating_Music_MyRank = false;
	}
	
	#endregion 

	#region 인터페이스 처리
	public delegate void FUNC_NET_EVENT_UPDATE_MUSIC_RANK();
	public delegate void FUNC_NET_EVENT_UPDATE_MUSIC_RANK_MY(string MDID, int rank);
	public delegate void FUNC_RANKING_UPDATE_COMPLETE();
	#endregion

	///< 정렬용 함수
	static Comparison<rsqFileUserRankUnit> di;

	///< 서버의 단일, 멀티, 곡별 랭킹 리스트 정보
	private List<rsqFileUserRankUnit>				m_lRank__SingleTotal		= new List<rsqFileUserRankUnit>(); ///< 싱글 통합 랭킹 목록
	private List<rsqFileUserRankUnit>				m_lRank__MultiTotal			= new List<rsqFileUserRankUnit>(); ///< 멀티  통합 랭킹 목록
	private Dictionary<string, rsqFileUserRankUnit[]>	m_lRank__PerMDID			= new Dictionary<string, rsqFileUserRankUnit[]>(); ///< 곡별 랭킹 목록
	private List<rsqFileUserRankUnit>				m_lRank__Sorted				= new List<rsqFileUserRankUnit>(); ///< 정렬된 리스트에 대한 리턴에 사용
	private string 									m_updatedMDID 				= string.Empty;
	private string											m_updatedMDID_My 			= string.Empty;

	#region singelton 변수
	static readonly object padlock = new object();
	/// <summary>
	/// padlock is declared first, so it exists before this initializer runs; static field
	/// initializers run in textual order.
	/// </summary>
	static rsqFileUserRank m_instance = new rsqFileUserRank();
	#endregion
}
