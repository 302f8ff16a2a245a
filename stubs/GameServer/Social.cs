// Stand-in of the game server's mail, chat and alliance parts (see GameServer.cs): each account's
// mailbox and defence reports, the chat channels, and the alliances with their members and requests.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace GameServerStandIn
{
    public partial class Account
    {
        /// <summary>The mailbox, one dictionary a mail, in the keys the client reads (EmailRead).</summary>
        public List<Dictionary<string, object>> Mails = new List<Dictionary<string, object>> { WelcomeMail() };
        /// <summary>Defence reports: id, uid, name, time, win, jungong, soldiers [[army id, amount], ...], read.</summary>
        public List<Dictionary<string, object>> Reports = new List<Dictionary<string, object>>();
        /// <summary>Questions to customer service: type, text, time.</summary>
        public List<object[]> Questions = new List<object[]>();
        /// <summary>The alliance vanguard event: 1 active, 2 once a trial was fought, 3 once the first supply was taken.</summary>
        public int VanguardStatus = 1;
        /// <summary>The three trials, 1 when won.</summary>
        public int[] VanguardTrials = new int[3];
        /// <summary>The day (yyyy-MM-dd) the supply was last taken, and whether the first-rank reward was.</summary>
        public string VanguardSupplyDay = "";
        public bool VanguardFirstPicked;
        /// <summary>Sends a message to this account's client while it is connected (set at login).</summary>
        public Action<object[]> Push;
        public int AllianceId = -1;
        public long LastLogin;
        /// <summary>The day (yyyy-MM-dd) of SignRewardPicked: one flag per check-in reward package.</summary>
        public string SignRewardDay = "";
        public bool[] SignRewardPicked = new bool[4];

        static Dictionary<string, object> WelcomeMail()
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return new Dictionary<string, object>
            {
                { "mailKey", "welcome" }, { "type", 0 }, { "status", 0 }, { "isAttach", true },
                { "create_time", now }, { "expire_time", now + 30 * 24 * 3600 },
                { "title", "欢迎指挥官" },
                { "details", new Dictionary<string, object> { { "content", "欢迎来到星际战场！附件是给新指挥官的资源。" } } },
                { "resource", new Dictionary<string, object> { { "dark", 0 }, { "cash", 1000 }, { "gold", 50 }, { "mine", 1000 } } },
                { "accessory", new Dictionary<string, object>() },
            };
        }

        public Dictionary<string, object> FindMail(string mailKey)
        {
            return Mails.Find(m => (string)m["mailKey"] == mailKey);
        }
    }

    public partial class GameServer
    {
        const int ChatPrice = 10;

        void RegisterSocial()
        {
            // mailbox (1005), counts (1007: unread mails, unread reports, mails), defence reports (2035)
            handlers[1019] = (account, data, replies) => replies.Add(new object[] { 1005, account.Mails });
            // the login's new-message request (null data, sent at login and again after each fight, in the city or the galaxy) also tells the player his alliance (2028)
            handlers[1023] = (account, data, replies) =>
            {
                replies.Add(new object[] { 1007, new object[]
                {
                    account.Mails.FindAll(m => Convert.ToInt32(m["status"]) == 0).Count,
                    account.Reports.FindAll(r => !(bool)r["read"]).Count,
                    account.Mails.Count,
                } });
                if (data.ValueKind != JsonValueKind.Null)
                    return;
                account.LastLogin = Now();
                if (AllianceOf(account) != null)
                    replies.Add(UserAllianceInfo(account));
            };
            // a delivered report counts as read from then on
            handlers[1050] = (account, data, replies) =>
            {
                replies.Add(new object[] { 2035, account.Reports.ConvertAll(r => new Dictionary<string, object>(r)) });
                account.Reports.ForEach(r => r["read"] = true);
            };
            handlers[1020] = (account, data, replies) =>
            {
                Dictionary<string, object> mail = account.FindMail(data[0].GetString());
                if (mail != null && Convert.ToInt32(mail["status"]) == 0)
                    mail["status"] = 1;
            };
            // taking the attachments adds the resources once (status 2) and sends the new amounts (2007)
            handlers[1022] = (account, data, replies) =>
            {
                Dictionary<string, object> mail = account.FindMail(data[0].GetString());
                if (mail == null || Convert.ToInt32(mail["status"]) >= 2)
                    return;
                mail["status"] = 2;
                Dictionary<string, object> changed = new Dictionary<string, object>();
                foreach (KeyValuePair<string, object> resource in (Dictionary<string, object>)mail["resource"])
                {
                    account.Resources[resource.Key] += Convert.ToInt64(resource.Value);
                    changed[resource.Key] = account.Resources[resource.Key];
                }
                replies.Add(new object[] { 2007, changed });
            };
            // a question to customer service [type, text] is kept and answered by a mail of type 1, told by the counts (1007)
            handlers[1021] = (account, data, replies) =>
            {
                long now = Now();
                account.Questions.Add(new object[] { data[0].GetString(), data[1].GetString(), now });
                account.Mails.Add(new Dictionary<string, object>
                {
                    { "mailKey", "question" + account.Questions.Count }, { "type", 1 }, { "status", 0 }, { "isAttach", false },
                    { "create_time", now }, { "expire_time", now + 30 * 24 * 3600 },
                    { "title", data[0].GetString() },
                    { "details", new Dictionary<string, object> { { "question", data[1].GetString() }, { "answer", "您的问题已收到，我们会尽快处理。" } } },
                    { "resource", new Dictionary<string, object>() }, { "accessory", new Dictionary<string, object>() },
                });
                replies.Add(new object[] { 1007, new object[]
                {
                    account.Mails.FindAll(m => Convert.ToInt32(m["status"]) == 0).Count,
                    account.Reports.FindAll(r => !(bool)r["read"]).Count,
                    account.Mails.Count,
                } });
            };

            // the alliance vanguard event's rewards; its state (1051) goes as the city opens (with 2040), after each trial and each reward
            handlers[1057] = (account, data, replies) => PickVanguardReward(account, false, replies);
            handlers[1058] = (account, data, replies) => PickVanguardReward(account, true, replies);

            // chat: 2003 [channel, words] → 2003 [result]; each listener of the channel gets 2004 [channel, line]
            handlers[2003] = (account, data, replies) =>
            {
                int channel = data[0].GetInt32();
                List<Account> to = ChatListeners(account, channel);
                if (to == null || (channel == 2 && !PayGold(account, ChatPrice, replies)))
                {
                    replies.Add(new object[] { 2003, new object[] { to == null ? -2 : -5 } });
                    return;
                }
                replies.Add(new object[] { 2003, new object[] { 1 } });
                Dictionary<string, object> line = ChatLine(account);
                line["words"] = data[1].GetString();
                line["inte"] = 5;
                line["prio"] = 0;
                PushTo(to, new object[] { 2004, new object[] { channel, line } });
            };
            // shortcuts to the world channel (2036): 2035 [0] invites to the sender's alliance, 1060 to visit the sender's base
            handlers[2035] = (account, data, replies) =>
            {
                Alliance alliance = AllianceOf(account);
                if (alliance == null || !PayGold(account, ChatPrice, replies))
                    return;
                Dictionary<string, object> line = ChatLine(account);
                line["type"] = 0;
                line["data"] = new object[] { alliance.Id.ToString(), alliance.Name };
                PushTo(ChatListeners(account, 0), new object[] { 2036, new object[] { 0, line } });
            };
            handlers[1060] = (account, data, replies) =>
            {
                Dictionary<string, object> line = ChatLine(account);
                line["type"] = 1;
                line["data"] = new object[] { account.Uid.ToString() };
                PushTo(ChatListeners(account, 0), new object[] { 2036, new object[] { 0, line } });
            };
            RegisterAlliance();
        }

        /// <summary>Who hears a channel: everyone (world, loudspeaker) or the sender's alliance; null for no channel.</summary>
        List<Account> ChatListeners(Account sender, int channel)
        {
            if (channel == 0 || channel == 2)
                return new List<Account>(accounts.Values);
            Alliance alliance = AllianceOf(sender);
            return channel == 1 && alliance != null ? MembersOf(alliance) : null;
        }

        static Dictionary<string, object> ChatLine(Account sender)
        {
            return new Dictionary<string, object>
            {
                { "uid", sender.Uid.ToString() }, { "nickname", ShownName(sender) }, { "time", DateTime.Now.ToString("HH:mm") }, { "vip", 0 },
            };
        }

        /// <summary>Takes the gold and sends the new amount (2007); false when there is too little.</summary>
        static bool PayGold(Account account, int price, List<object[]> replies)
        {
            if (account.Resources["gold"] < price)
                return false;
            account.Resources["gold"] -= price;
            replies.Add(new object[] { 2007, new Dictionary<string, object> { { "gold", account.Resources["gold"] } } });
            return true;
        }

        static void PushTo(IEnumerable<Account> to, object[] message)
        {
            foreach (Account account in to)
            {
                try { account.Push?.Invoke(message); }
                catch (Exception) { account.Push = null; }
            }
        }

        Account AccountByUid(int uid)
        {
            foreach (Account account in accounts.Values)
            {
                if (account.Uid == uid)
                    return account;
            }
            return null;
        }
    }

    public partial class GameServer
    {
        const int AllianceCreatePrice = 80000;
        const int AllianceMaxMembers = 50;
        const int TitlePresident = 64, TitleVicePresident = 32, TitleAdvisor = 16, TitleMember = 0;
        static readonly int[] SignRequirements = { 5, 15, 35, 50 };
        static readonly int[] SignRewards = { 1, 5, 10, 15 };
        readonly Dictionary<int, Alliance> alliances = new Dictionary<int, Alliance>();
        int nextAllianceId = 1;

        // Every alliance reply is [result, data...], 0 meaning success.
        void RegisterAlliance()
        {
            handlers[2011] = (account, data, replies) =>
            {
                string name = data[0].GetString().Trim();
                bool taken = new List<Alliance>(alliances.Values).Exists(a => a.Name == name);
                if (account.AllianceId >= 0 || name.Length == 0 || taken || account.Resources["cash"] < AllianceCreatePrice)
                {
                    replies.Add(new object[] { 2011, new object[] { 1 } });
                    return;
                }
                account.Resources["cash"] -= AllianceCreatePrice;
                replies.Add(new object[] { 2007, new Dictionary<string, object> { { "cash", account.Resources["cash"] } } });
                Alliance alliance = new Alliance
                {
                    Id = nextAllianceId++, Name = name, AcceptJoin = JsonFlag(data[1]), NeedApprove = JsonFlag(data[2]),
                    JungongLimit = data[3].GetInt32(), Announcement = data[4].GetString(), QQ = data[6].GetString(),
                };
                alliances[alliance.Id] = alliance;
                AddMember(alliance, account, TitlePresident);
                replies.Add(new object[] { 2011, new object[] { 0, alliance.Id } });
            };
            // 2012 [alliance id]: [0, id] joined, [1] request waiting for an officer, [2] refused
            handlers[2012] = (account, data, replies) =>
            {
                Alliance alliance;
                alliances.TryGetValue(data[0].GetInt32(), out alliance);
                long jungong;
                account.Resources.TryGetValue("jungong", out jungong);
                if (alliance == null || account.AllianceId >= 0 || !alliance.AcceptJoin || jungong < alliance.JungongLimit
                    || alliance.Members.Count >= AllianceMaxMembers)
                {
                    replies.Add(new object[] { 2012, new object[] { 2 } });
                }
                else if (alliance.NeedApprove)
                {
                    if (!alliance.Requests.Contains(account.Uid))
                    {
                        alliance.Requests.Add(account.Uid);
                        PushTo(Officers(alliance), new object[] { 2024, new object[] { 0, RequestRow(account) } });
                    }
                    replies.Add(new object[] { 2012, new object[] { 1 } });
                }
                else
                {
                    PushTo(MembersOf(alliance), new object[] { 2017, new object[] { 0, MemberRow(account, TitleMember) } });
                    AddMember(alliance, account, TitleMember);
                    replies.Add(new object[] { 2012, new object[] { 0, alliance.Id } });
                }
            };
            handlers[2013] = (account, data, replies) =>
            {
                Alliance alliance = AllianceOf(account);
                if (alliance == null || TitleOf(alliance, account) != TitlePresident)
                    return;
                List<Account> members = MembersOf(alliance);
                members.ForEach(m => m.AllianceId = -1);
                alliances.Remove(alliance.Id);
                PushTo(members, new object[] { 2013, new object[] { 0 } });
            };
            handlers[2014] = (account, data, replies) =>
            {
                Alliance alliance = AllianceOf(account);
                if (alliance != null && TitleOf(alliance, account) != TitlePresident)
                    RemoveMember(alliance, account, 2014);
            };
            handlers[2015] = (account, data, replies) =>
            {
                Alliance alliance = AllianceOf(account);
                Account target = AccountByUid(data[0].GetInt32());
                if (alliance != null && target != null && target.AllianceId == alliance.Id
                    && TitleOf(alliance, account) >= TitleAdvisor && TitleOf(alliance, account) > TitleOf(alliance, target))
                    RemoveMember(alliance, target, 2015);
            };
            // 2016 [member id, title]: the president gives any title (giving his own hands it over), a vice president up to advisor
            handlers[2016] = (account, data, replies) =>
            {
                Alliance alliance = AllianceOf(account);
                Account target = AccountByUid(data[0].GetInt32());
                int title = data[1].GetInt32();
                if (alliance == null || target == null || target.AllianceId != alliance.Id || target == account)
                    return;
                int own = TitleOf(alliance, account);
                if (own != TitlePresident && !(own == TitleVicePresident && title <= TitleAdvisor && TitleOf(alliance, target) <= TitleAdvisor))
                    return;
                if (title == TitlePresident)
                    SetTitle(alliance, account, TitleOf(alliance, target));
                SetTitle(alliance, target, title);
            };
            handlers[2017] = (account, data, replies) =>
            {
                Account applicant = AccountByUid(data[0].GetInt32());
                Alliance alliance = TreatRequest(account, data[0].GetInt32());
                if (alliance == null || applicant.AllianceId >= 0 || alliance.Members.Count >= AllianceMaxMembers)
                    return;
                PushTo(MembersOf(alliance), new object[] { 2017, new object[] { 0, MemberRow(applicant, TitleMember) } });
                AddMember(alliance, applicant, TitleMember);
                PushTo(new[] { applicant }, UserAllianceInfo(applicant));
            };
            handlers[2018] = (account, data, replies) =>
            {
                if (TreatRequest(account, data[0].GetInt32()) != null)
                    replies.Add(new object[] { 2018, new object[] { 0 } });
            };
            handlers[2019] = (account, data, replies) =>
            {
                Alliance alliance = AllianceOf(account);
                List<object> rows = alliance == null ? new List<object>() : alliance.Requests.ConvertAll(uid => (object)RequestRow(AccountByUid(uid)));
                replies.Add(new object[] { 2019, new object[] { 0, rows } });
            };
            handlers[2020] = (account, data, replies) =>
            {
                string name = data[0].GetString();
                List<Alliance> found = new List<Alliance>(alliances.Values).FindAll(a => a.Name.Contains(name));
                replies.Add(new object[] { 2020, new object[] { 0, found.ConvertAll(a => (object)AllianceRecord(a, false)) } });
            };
            handlers[2021] = (account, data, replies) =>
            {
                List<Alliance> list = new List<Alliance>(alliances.Values);
                list = list.GetRange(0, Math.Min(list.Count, data[0].GetInt32()));
                replies.Add(new object[] { 2021, new object[] { 0, list.ConvertAll(a => (object)AllianceRecord(a, false)) } });
            };
            handlers[2022] = (account, data, replies) =>
            {
                Alliance alliance = AllianceOf(account);
                if (alliance == null || TitleOf(alliance, account) < TitleVicePresident)
                    return;
                alliance.AcceptJoin = JsonFlag(data[0]);
                alliance.NeedApprove = JsonFlag(data[1]);
                alliance.JungongLimit = data[2].GetInt32();
                alliance.Announcement = data[3].GetString();
                alliance.QQ = data[4].GetString();
                replies.Add(new object[] { 2022, new object[] { 0 } });
            };
            handlers[2023] = (account, data, replies) =>
            {
                Alliance alliance = AllianceOf(account);
                if (alliance != null)
                    replies.Add(new object[] { 2023, new object[] { 0, AllianceRecord(alliance, true) } });
            };
            handlers[2027] = (account, data, replies) =>
            {
                Alliance alliance;
                if (alliances.TryGetValue(data[0].GetInt32(), out alliance))
                    replies.Add(new object[] { 2030, new object[] { 0, AllianceRecord(alliance, true) } });
            };
            // check-in: 2026 info → 2027, 2024 check in → 2025, 2025 [package] takes its gold → 2026
            handlers[2026] = (account, data, replies) => Checkin(account, replies, 2027, a => { });
            handlers[2024] = (account, data, replies) => Checkin(account, replies, 2025, a =>
            {
                if (!a.Signed.Contains(account.Uid))
                    a.Signed.Add(account.Uid);
            });
            handlers[2025] = (account, data, replies) => Checkin(account, replies, 2026, a =>
            {
                int index = data[0].GetInt32();
                if (index < 0 || index >= SignRequirements.Length || a.Signed.Count < SignRequirements[index] || account.SignRewardPicked[index])
                    return;
                account.SignRewardPicked[index] = true;
                account.Resources["gold"] += SignRewards[index];
                replies.Add(new object[] { 2007, new Dictionary<string, object> { { "gold", account.Resources["gold"] } } });
            });
            // a member may take over an alliance whose president is away and has not logged in for a week
            handlers[2029] = (account, data, replies) => replies.Add(new object[] { 2105, new object[] { 0, CanApplyPresident(account) } });
            handlers[2028] = (account, data, replies) =>
            {
                if (!CanApplyPresident(account))
                    return;
                Alliance alliance = AllianceOf(account);
                SetTitle(alliance, PresidentOf(alliance), TitleMember);
                SetTitle(alliance, account, TitlePresident);
                replies.Add(new object[] { 2105, new object[] { 0, false } });
            };
        }

        static bool JsonFlag(JsonElement value)
        {
            return value.ValueKind == JsonValueKind.True || (value.ValueKind == JsonValueKind.Number && value.GetInt32() != 0);
        }

        Alliance AllianceOf(Account account)
        {
            Alliance alliance;
            return alliances.TryGetValue(account.AllianceId, out alliance) ? alliance : null;
        }

        static int TitleOf(Alliance alliance, Account account)
        {
            int title;
            return alliance.Titles.TryGetValue(account.Uid, out title) ? title : TitleMember;
        }

        List<Account> MembersOf(Alliance alliance)
        {
            return alliance.Members.ConvertAll(uid => AccountByUid(uid));
        }

        List<Account> Officers(Alliance alliance)
        {
            return MembersOf(alliance).FindAll(m => TitleOf(alliance, m) != TitleMember);
        }

        Account PresidentOf(Alliance alliance)
        {
            return MembersOf(alliance).Find(m => TitleOf(alliance, m) == TitlePresident);
        }

        void AddMember(Alliance alliance, Account account, int title)
        {
            alliance.Members.Add(account.Uid);
            alliance.Titles[account.Uid] = title;
            account.AllianceId = alliance.Id;
            foreach (Alliance other in alliances.Values)
                other.Requests.Remove(account.Uid);
        }

        /// <summary>Leaving (2014) or kicked (2015): every member, the one who goes too, gets [0, his id].</summary>
        void RemoveMember(Alliance alliance, Account account, int replyId)
        {
            List<Account> members = MembersOf(alliance);
            alliance.Members.Remove(account.Uid);
            alliance.Titles.Remove(account.Uid);
            account.AllianceId = -1;
            PushTo(members, new object[] { replyId, new object[] { 0, account.Uid } });
        }

        void SetTitle(Alliance alliance, Account account, int title)
        {
            alliance.Titles[account.Uid] = title;
            PushTo(MembersOf(alliance), new object[] { 2016, new object[] { 0, account.Uid, title } });
        }

        /// <summary>An officer's answer to a join request: the request goes, and the other officers hear of it (2029).</summary>
        Alliance TreatRequest(Account officer, int uid)
        {
            Alliance alliance = AllianceOf(officer);
            if (alliance == null || TitleOf(alliance, officer) == TitleMember || !alliance.Requests.Remove(uid))
                return null;
            PushTo(Officers(alliance).FindAll(o => o != officer), new object[] { 2029, new object[] { 0, uid } });
            return alliance;
        }

        bool CanApplyPresident(Account account)
        {
            Alliance alliance = AllianceOf(account);
            if (alliance == null || TitleOf(alliance, account) == TitlePresident)
                return false;
            Account president = PresidentOf(alliance);
            return president.Push == null && Now() - president.LastLogin >= 7 * 24 * 3600;
        }

        void Checkin(Account account, List<object[]> replies, int replyId, Action<Alliance> change)
        {
            Alliance alliance = AllianceOf(account);
            if (alliance == null)
                return;
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (alliance.SignDay != today)
            {
                alliance.SignDay = today;
                alliance.Signed.Clear();
            }
            if (account.SignRewardDay != today)
            {
                account.SignRewardDay = today;
                account.SignRewardPicked = new bool[SignRequirements.Length];
            }
            change(alliance);
            replies.Add(new object[] { replyId, new object[] { 0, new Dictionary<string, object>
            {
                { "count", alliance.Signed.Count }, { "signed", alliance.Signed.Contains(account.Uid) },
                { "sign_reward", account.SignRewardPicked }, { "members", alliance.Signed.ConvertAll(uid => (object)ShownName(AccountByUid(uid))) },
            } } });
        }

        object[] UserAllianceInfo(Account account)
        {
            Alliance alliance = AllianceOf(account);
            return new object[] { 2028, new object[] { 0, new Dictionary<string, object>
            {
                { "aid", account.AllianceId }, { "post", alliance == null ? TitleMember : TitleOf(alliance, account) },
            } } };
        }

        /// <summary>[id, name, title, level, rank, exp, offline seconds (0 online, else counted from the last login)]</summary>
        static object[] MemberRow(Account account, int title)
        {
            long offline = account.Push != null ? 0 : Math.Max(1, Now() - account.LastLogin);
            return new object[] { account.Uid, ShownName(account), title, HomeLevel(account), 0, 0, offline };
        }

        static object[] RequestRow(Account account)
        {
            long jungong;
            account.Resources.TryGetValue("jungong", out jungong);
            return new object[] { account.Uid, ShownName(account), HomeLevel(account), jungong };
        }

        /// <summary>The alliance as the list (brief) and the main page (with members) read it; its rank is by member count.</summary>
        Dictionary<string, object> AllianceRecord(Alliance alliance, bool withMembers)
        {
            Dictionary<string, object> record = new Dictionary<string, object>
            {
                { "id", alliance.Id }, { "name", alliance.Name }, { "level", alliance.Level }, { "icon", "" },
                { "alliance_top", 1 + new List<Alliance>(alliances.Values).FindAll(a => a.Members.Count > alliance.Members.Count).Count },
                { "member_amount", alliance.Members.Count }, { "max_amount", AllianceMaxMembers }, { "title", alliance.Announcement },
                { "number", alliance.QQ }, { "need_jungong", alliance.JungongLimit }, { "accept_join", alliance.AcceptJoin },
                { "need_approve", alliance.NeedApprove }, { "quarks", new Dictionary<string, object> { { "battle", 0 }, { "donate", 0 } } },
                { "next_level_quarks", 1000 * alliance.Level },
            };
            if (withMembers)
                record["members"] = alliance.Members.ConvertAll(uid => (object)MemberRow(AccountByUid(uid), alliance.Titles[uid]));
            return record;
        }

        static readonly Dictionary<string, long> VanguardSupply = new Dictionary<string, long> { { "cash", 1000 }, { "mine", 1000 } };
        static readonly Dictionary<string, long> VanguardFirstReward = new Dictionary<string, long> { { "gold", 50 } };

        static bool VanguardTrialsWon(Account account)
        {
            return Array.TrueForAll(account.VanguardTrials, t => t == 1);
        }

        /// <summary>1051 [{status, shilian, new_junxian.., now_junxian..}]: the rewards can be taken once the three trials are won, the supply once a day.</summary>
        object[] VanguardInfo(Account account)
        {
            bool won = VanguardTrialsWon(account);
            return new object[] { 1051, new object[] { new Dictionary<string, object>
            {
                { "status", account.VanguardStatus }, { "shilian", account.VanguardTrials },
                { "new_junxian", 1 }, { "new_junxian_reward_status", won && !account.VanguardFirstPicked ? 1 : 0 },
                { "new_junxian_reward_desc", new object[] { new object[] { "金币 x50", "gold" } } },
                { "now_junxian", 1 }, { "now_junxian_reward_status", won && account.VanguardSupplyDay != DateTime.Now.ToString("yyyy-MM-dd") ? 1 : 0 },
                { "now_junxian_reward_desc", new object[] { new object[] { "资金 x1000, 矿石 x1000", "cash" } } },
            } } };
        }

        /// <summary>A trial is a raid on a player of the trial's list; fighting one marks the event begun (status 2).</summary>
        static void StartVanguardTrial(Account account, Battle battle, int trial)
        {
            battle.Kind = "shilian";
            battle.Fuben = trial;
            account.VanguardStatus = Math.Max(account.VanguardStatus, 2);
        }

        /// <summary>A trial won counts once its fight ends (the result is a raid's).</summary>
        object[] EndVanguardTrial(Account account, Battle battle)
        {
            if (battle.Win)
                account.VanguardTrials[battle.Fuben - 1] = 1;
            return VanguardInfo(account);
        }

        /// <summary>1057 the day's supply, 1058 the first-rank reward: the resources (2007), then the new state (1051).</summary>
        void PickVanguardReward(Account account, bool first, List<object[]> replies)
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (!VanguardTrialsWon(account) || (first ? account.VanguardFirstPicked : account.VanguardSupplyDay == today))
                return;
            if (first)
                account.VanguardFirstPicked = true;
            else
            {
                account.VanguardSupplyDay = today;
                account.VanguardStatus = 3;
            }
            Dictionary<string, object> changed = new Dictionary<string, object>();
            foreach (KeyValuePair<string, long> resource in first ? VanguardFirstReward : VanguardSupply)
            {
                account.Resources[resource.Key] += resource.Value;
                changed[resource.Key] = account.Resources[resource.Key];
            }
            replies.Add(new object[] { 2007, changed });
            replies.Add(VanguardInfo(account));
        }
    }

    /// <summary>An alliance: its settings, members (uids, with their titles), join requests and today's check-ins.</summary>
    public class Alliance
    {
        public int Id;
        public string Name;
        public bool AcceptJoin;
        public bool NeedApprove;
        public int JungongLimit;
        public string Announcement;
        public string QQ;
        public int Level = 1;
        public List<int> Members = new List<int>();
        public Dictionary<int, int> Titles = new Dictionary<int, int>();
        public List<int> Requests = new List<int>();
        public string SignDay = "";
        public List<int> Signed = new List<int>();
    }
}
