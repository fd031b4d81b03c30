// the web game server stand-in's answers, one per path rsqNetworkManager registers, from what each request sends and the state kept in memory
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace StandIn
{
    /// <summary>One player as the server keeps it.</summary>
    public class GameUser
    {
        public int uidx;
        public string user_id, nick_name, device_id;
        public int point, cubic, level, victorypoint, multiplay_cnt;
        public readonly HashSet<string> owned = new HashSet<string>();       // MIDs and MDIDs bought
        public readonly HashSet<string> quests = new HashSet<string>();      // quest codes cleared
        public readonly HashSet<string> events = new HashSet<string>();      // event codes rewarded
        public readonly Dictionary<string, rsqPacket_send_SINGLE_RESULT> results = new Dictionary<string, rsqPacket_send_SINGLE_RESULT>();   // best result per MDID
        public int TotalScore { get { return results.Values.Sum(r => r.score); } }
    }

    /// <summary>What the server offers: songs, quests, events, notices and point products (the fields of their recv packets).</summary>
    public class GameCatalogue
    {
        public List<rsqSubPacket_recv_DOWN_MUSICLIST_Unit> usersonglist = new List<rsqSubPacket_recv_DOWN_MUSICLIST_Unit>();
        public List<rsqPacket_recv_QUEST_LIST_Unit> questlist = new List<rsqPacket_recv_QUEST_LIST_Unit>();
        public List<rsqSubPacket_recv_DOWN_EVENT_LIST_Unit> eventlist = new List<rsqSubPacket_recv_DOWN_EVENT_LIST_Unit>();
        public List<rsqPacket_recv_NOTICE_PAGE_URL_Unit> noticelist = new List<rsqPacket_recv_NOTICE_PAGE_URL_Unit>();
        public List<rsqPacket_recv_POINT_SHOP_LIST_Unit> pidlist = new List<rsqPacket_recv_POINT_SHOP_LIST_Unit>();
    }

    public partial class GameServer
    {
        public string Version = "v100";                 // the app version the server serves
        public GameCatalogue Catalogue = new GameCatalogue();
        public readonly Dictionary<string, GameUser> Users = new Dictionary<string, GameUser>();
        public readonly Dictionary<int, rsqPacket_send_IAP_POINT__START> Orders = new Dictionary<int, rsqPacket_send_IAP_POINT__START>();   // point orders waiting for the store
        public readonly List<rsqPacket_send_NEWS_FEED> NewsFeed = new List<rsqPacket_send_NEWS_FEED>();
        int m_lastOrder;

        static string OK { get { return rsqPacketRET.SUCCESS; } }
        static string FAIL { get { return rsqPacketRET.FAIL; } }
        const string RANK_OK = "success";                // what the ranking readers (rsqFile_UserRank) expect

        /// <summary>The player with this id, made when first seen.</summary>
        public GameUser User(string id)
        {
            id = id ?? "";
            if (!Users.TryGetValue(id, out GameUser u)) Users[id] = u = new GameUser { uidx = Users.Count + 1, user_id = id, nick_name = id };
            return u;
        }

        List<GameUser> Ranked() { return Users.Values.Where(u => u.results.Count > 0).OrderByDescending(u => u.TotalScore).ToList(); }
        List<GameUser> OnChart(string mdid) { return Users.Values.Where(u => u.results.ContainsKey(mdid ?? "")).OrderByDescending(u => u.results[mdid].score).ToList(); }

        // price of a whole song (MID) or one difficulty (MDID), in notes or cubics; -1 when the server does not sell it
        int Price(string id, bool cubic)
        {
            foreach (rsqSubPacket_recv_DOWN_MUSICLIST_Unit s in Catalogue.usersonglist)
            {
                if (s.mid == id) return cubic ? s.full_cubic : s.full_price;
                if (s.mode1_mdid == id) return cubic ? s.mode1_cubic : s.mode1_price;
                if (s.mode2_mdid == id) return cubic ? s.mode2_cubic : s.mode2_price;
                if (s.mode3_mdid == id) return cubic ? s.mode3_cubic : s.mode3_price;
            }
            return -1;
        }

        // a song as this player sees it: get type 1 (purchased) where the player owns it
        static rsqSubPacket_recv_DOWN_MUSICLIST_Unit AsSeenBy(rsqSubPacket_recv_DOWN_MUSICLIST_Unit s, GameUser u)
        {
            rsqSubPacket_recv_DOWN_MUSICLIST_Unit c = JsonMapper.ToObject<rsqSubPacket_recv_DOWN_MUSICLIST_Unit>(JsonMapper.ToJson(s));
            if (u.owned.Contains(s.mid) || u.owned.Contains(s.mode1_mdid ?? "")) c.mode1_get_type = 1;
            if (u.owned.Contains(s.mid) || u.owned.Contains(s.mode2_mdid ?? "")) c.mode2_get_type = 1;
            if (u.owned.Contains(s.mid) || u.owned.Contains(s.mode3_mdid ?? "")) c.mode3_get_type = 1;
            return c;
        }

        void Paths()
        {
            On<rsqPacket_send_CONNECT_AND_VER_CHECK>("/vercheck/info", p => new rsqPacket_recv_CONNECT_AND_VER_CHECK { ret = OK, version = Version });
            On<rsqPacket_send_SERVER_MANAGEMENT>("/inspection/inspection_check", p => new rsqPacket_recv_SERVER_MANAGEMENT { ret = OK, msg = "" });

            On<rsqPacket_send_USER_LOGIN>("/user/check_user", p =>
            {
                bool known = Users.TryGetValue(p.user_id ?? "", out GameUser u);
                if (known) u.device_id = p.device_id;
                return new rsqPacket_recv_USER_LOGIN { ret = known ? rsqPacketRET.LOGIN_OLD_USER : rsqPacketRET.LOGIN_NEW_USER, baseURL = BaseURL, user_level = known ? u.level : 0 };
            });
            On<rsqPacket_send_USER_REGIST>("/user/user_join", p =>
            {
                GameUser u = User(p.user_id);
                u.nick_name = p.nick_name;
                u.device_id = p.device_id;
                return new rsqPacket_recv_USER_REGIST { ret = OK, nick = u.nick_name };
            });
            On<rsqPacket_send_GET_USER_POINT>("/user/my_point_select", p => new rsqPacket_recv_GET_USER_POINT { point = User(p.user_id).point, cubic = User(p.user_id).cubic });

            // a result is kept when it is the player's best on that chart (a new best earns one cubic); rank among the bests held
            On<rsqPacket_send_SINGLE_RESULT>("/play/singleplay_insert", p =>
            {
                GameUser u = User(p.user_id);
                u.level = p.user_level;
                bool best = !u.results.TryGetValue(p.MDID ?? "", out rsqPacket_send_SINGLE_RESULT old) || p.score > old.score;
                if (best) { u.results[p.MDID ?? ""] = p; u.cubic += 1; }
                return new rsqPacket_recv_SINGLE_RESULT { uidx = u.uidx, pluscubic = best ? 1 : 0, ranking = (OnChart(p.MDID).IndexOf(u) + 1).ToString() };
            });

            On<rsqPacket_send_DOWN_MUSICLIST>("/songlist/song_list_select_each_user", p => new rsqPacket_recv_DOWN_MUSICLIST
            {
                ret = OK,
                usersonglist = Catalogue.usersonglist.Where(s => s.order >= p.order).OrderBy(s => s.order).Select(s => AsSeenBy(s, User(p.user_id))).ToArray(),
            });
            On<rsqPacket_send_REQUEST_MUSIC_DOWNLOAD>("/songlist/file_name_select", p =>
            {
                rsqPacket_recv_REQUEST_MUSIC_DOWNLOAD_Unit[] files = Catalogue.usersonglist.Where(s => s.mid == p.mid).Select(s => new rsqPacket_recv_REQUEST_MUSIC_DOWNLOAD_Unit { mid = s.mid, file_name = s.file_name }).ToArray();
                return new rsqPacket_recv_REQUEST_MUSIC_DOWNLOAD { ret = files.Length > 0 ? OK : FAIL, filenamelist = files };
            });

            // buy type 2 pays in cubics, any other in notes (points); refused when the player has too few or the server does not sell it
            On<rsqPacket_send_BUY_CONTENT_WITH_POINT>("/billing/buy_content_start", p =>
            {
                GameUser u = User(p.user_id);
                bool cubic = p.buy_type == 2;
                int price = Price(p.content_id, cubic);
                if (price < 0 || price > (cubic ? u.cubic : u.point)) return new rsqPacket_recv_BUY_CONTENT_WITH_POINT { ret = FAIL, order_num = 0L };
                if (cubic) u.cubic -= price; else u.point -= price;
                u.owned.Add(p.content_id);
                return new rsqPacket_recv_BUY_CONTENT_WITH_POINT { ret = OK, order_num = (long)++m_lastOrder };
            });

            // points bought in the store: an order first, the points when the client reports the store paid
            On<rsqPacket_send_IAP_POINT__START>("/billing/buy_point_start", p =>
            {
                Orders[++m_lastOrder] = p;
                return new rsqPacket_recv_IAP_POINT__START { ret = OK, order_num = m_lastOrder };
            });
            On<rsqPacket_send_IAP_POINT__END>("/billing/buy_point_finish", p =>
            {
                if (!Orders.TryGetValue(p.order_num, out rsqPacket_send_IAP_POINT__START order) || order.user_id != p.user_id) return new rsqPacket_recv_IAP_POINT__END { ret = FAIL };
                Orders.Remove(p.order_num);
                User(p.user_id).point += order.point;
                return new rsqPacket_recv_IAP_POINT__END { ret = OK };
            });
            // the store stand-in never pays, so no receipt verifies
            On<rsqPacket_send_IAP_POINT__END_IOS_RECEIPT>("/index.php/iap/verify", p => new rsqPacket_recv_IAP_POINT__END_IOS_RECEIPT { msg = FAIL });
            On<rsqPacket_send_POINT_SHOP_LIST>("/billing/pidlist_select", p => new rsqPacket_recv_POINT_SHOP_LIST { ret = OK, pidlist = Catalogue.pidlist.Where(i => i.market_type == p.market_type).ToArray() });

            // play reward type 2 is notes (count of them); the mystery box (type 1) is opened by the client
            On<rsqPacket_send_PLAY_REWARD>("/index.php/play/resultitem", p =>
            {
                if (p.type == "2" && int.TryParse(p.count, out int notes)) User(p.user_id).point += notes;
                return new rsqPacket_recv_PLAY_REWARD { msg = OK };
            });
            On<rsqPacket_send_DOWN_EVENT_LIST>("/index.php/play/eventselect", p => new rsqPacket_recv_DOWN_EVENT_LIST { msg = OK, eventlist = Catalogue.eventlist.ToArray() });
            On<rsqPacket_send_EVENT_REWARD>("/index.php/play/eventreward", p =>
            {
                rsqSubPacket_recv_DOWN_EVENT_LIST_Unit e = Catalogue.eventlist.FirstOrDefault(x => x.event_code == p.event_code);
                if (e == null || !User(p.user_id).events.Add(p.event_code)) return new rsqPacket_recv_EVENT_REWARD { msg = FAIL };
                User(p.user_id).point += e.reward_point;
                return new rsqPacket_recv_EVENT_REWARD { msg = OK };
            });

            On<rsqPacket_send_QUEST_LIST>("/play/quest_list_select", p => new rsqPacket_recv_QUEST_LIST { ret = OK, questlist = Catalogue.questlist.ToArray() });
            // 1: cleared now, reward given; -1: cleared before, no reward
            On<rsqPacket_send_QUEST_CLEAR>("/play/usp_quest_complet", p =>
            {
                rsqPacket_recv_QUEST_LIST_Unit q = Catalogue.questlist.FirstOrDefault(x => x.quCODE == p.quCODE);
                if (q == null) return new rsqPacket_recv_QUEST_CLEAR();
                GameUser u = User(p.user_id);
                bool first = u.quests.Add(q.quCODE);
                int exp = first && int.TryParse(q.rewardEXP, out int e) ? e : 0;
                if (first) u.cubic += q.rewardCubic;
                return new rsqPacket_recv_QUEST_CLEAR { questlist = new rsqPacket_recv_QUEST_CLEAR_Unit
                {
                    ret = first ? 1 : -1, uidx = u.uidx, user_id = u.user_id, now_point = u.point, now_cubic = u.cubic,
                    rewardEXP = exp, rewardCubic = first ? q.rewardCubic : 0, rewardMDID = first ? q.rewardMDID : null,
                } };
            });
            // notices for everyone (no user) and for this player
            On<rsqPacket_send_NOTICE_PAGE_URL>("/play/notice_select", p => new rsqPacket_recv_NOTICE_PAGE_URL
            {
                ret = OK,
                noticelist = Catalogue.noticelist.Where(n => string.IsNullOrEmpty(n.user_id) || n.user_id == "none" || n.user_id == p.user_id).ToArray(),
            });

            // rankings: user_id "0" asks for everyone, another id for that player only
            On<rsqPacket_send_RANKING__FIND_ME_SINGLE>("/user/singleranking_select", p => new rsqPacket_recv_RANKING__FIND_ME_SINGLE
            {
                ret = RANK_OK,
                rankinglist = Ranked().Select((u, i) => new rsqPacket_recv_RANKING__FIND_ME_SINGLE_Unit { ranking = (i + 1).ToString(), uidx = u.uidx, nick_name = u.nick_name, user_id = u.user_id, totalScore = u.TotalScore, songCount = u.results.Count })
                    .Where(r => p.user_id == "0" || r.user_id == p.user_id).ToArray(),
            });
            On<rsqPacket_send_RANKING__TOTAL_SINGLE>("/play/singleplay_ranking_range_select", p => new rsqPacket_recv_RANKING__TOTAL_SINGLE
            {
                ret = RANK_OK,
                totalranklist = Ranked().Select((u, i) => new rsqPacket_recv_RANKING__TOTAL_SINGLE_Unit { ranking = (i + 1).ToString(), user_id = u.user_id, nick_name = u.nick_name })
                    .Skip(System.Math.Max(0, p.start_ranking - 1)).Take(p.view_range).ToArray(),
            });
            On<rsqPacket_send_RANKING__TOTAL_MULTI>("/play/multiranking_select", p => new rsqPacket_recv_RANKING__TOTAL_MULTI
            {
                ret = RANK_OK,
                multirankinglist = Users.Values.OrderByDescending(u => u.victorypoint).Select((u, i) => new rsqPacket_recv_RANKING__TOTAL_MULTI_Unit
                    { ranking = (i + 1).ToString(), UIDX = u.uidx, victorypoint = u.victorypoint.ToString(), multiplay_cnt = u.multiplay_cnt, nick_name = u.nick_name, user_id = u.user_id })
                    .Where(r => p.user_id == "0" || r.user_id == p.user_id).ToArray(),
            });
            On<rsqPacket_send_RANKING__PER_MUSIC>("/play/singleplay_ranking_top_select", p => new rsqPacket_recv_RANKING__PER_MUSIC
            {
                ret = RANK_OK,
                ranklist = OnChart(p.mdid).Select(u => new rsqPacket_recv_RANKING__PER_MUSIC_Unit { uidx = u.uidx, user_id = u.user_id, nick_name = u.nick_name, score = u.results[p.mdid].score, accuracy = u.results[p.mdid].accuracy }).ToArray(),
            });
            On<rsqPacket_send_RANKING__PER_MUSIC_MY>("/play/singleplay_my_ranking_select", p => new rsqPacket_recv_RANKING__PER_MUSIC_MY
            {
                ret = RANK_OK,
                ranklist = OnChart(p.mdid).Select((u, i) => new rsqPacket_recv_RANKING__PER_MUSIC_MY_Unit { uidx = u.uidx, user_id = u.user_id, nick_name = u.nick_name, score = u.results[p.mdid].score, accuracy = u.results[p.mdid].accuracy, ranking = (i + 1).ToString() })
                    .Where(r => r.user_id == p.user_id).ToArray(),
            });

            // the news feed (the game's own setting for its address, rsqNetworkManager.newsFeedURL, which the start points here): kept
            On<rsqPacket_send_NEWS_FEED>("/codeigniter/index.php/newsfeed/insert", p => { NewsFeed.Add(p); return new rsqPacket_recv_NEWS_FEED(); });
        }
    }
}
