// Part of the game server's stand-in: the answers of the social contents (friends, mail, the
// character forum, profile and memo, invitations). The players are those this server knows; what
// one does reaches the others (a friend request shows in the other's list, a mail in the other's
// box). No rule of the real server is rebuilt beyond what the client's replies name (a full list,
// a request made twice, a post recommended twice).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

public static class SocialAnswers
{
	/// <summary>One mail in a player's box.</summary>
	public class Mail
	{
		public long Handle;
		public string Subject = string.Empty, From = string.Empty, Text = string.Empty;
		public eRewardType Reward;
		public int Count, CardId;
		public eMailSealState Seal;
		public DateTime Date = DateTime.Now;
	}

	/// <summary>One post of a character's board.</summary>
	public class Post
	{
		public long Sid;
		public int CharId;
		public PlayerRecord Writer;
		public string Text;
		public readonly HashSet<PlayerRecord> RecommendedBy = new HashSet<PlayerRecord>();
		public DateTime Date = DateTime.Now;
	}

	/// <summary>What the server keeps of one player's social side.</summary>
	public class SocialRecord
	{
		public readonly List<PlayerRecord> Friends = new List<PlayerRecord>();
		public readonly List<PlayerRecord> RequestsFrom = new List<PlayerRecord>();   // waiting for this player's answer
		public readonly List<Mail> Mails = new List<Mail>();
		public string Memo = string.Empty;
		public int Invited;
	}

	static readonly ConditionalWeakTable<PlayerRecord, SocialRecord> s_Social = new ConditionalWeakTable<PlayerRecord, SocialRecord>();
	static readonly ConditionalWeakTable<GameServer, List<Post>> s_Posts = new ConditionalWeakTable<GameServer, List<Post>>();
	static long s_NextHandle = 1;

	public static SocialRecord Of(PlayerRecord p) { return s_Social.GetOrCreateValue(p); }
	public static List<Post> Posts(GameServer server) { return s_Posts.GetOrCreateValue(server); }

	/// <summary>Puts a mail in the player's box (a test's or an operator's gift, or a friend's letter).</summary>
	public static Mail SendMail(PlayerRecord to, string from, string subject, string text, eRewardType reward = eRewardType.NONE, int count = 0)
	{
		Mail m = new Mail { Handle = System.Threading.Interlocked.Increment(ref s_NextHandle), From = from, Subject = subject, Text = text, Reward = reward, Count = count };
		lock (Of(to).Mails) Of(to).Mails.Add(m);
		return m;
	}

	public static void Add(GameServer server)
	{
		server.Answer<CS_Friend>(MSG_COMMAND.CS_FRIEND, (s, m) => FriendList(s, false));
		server.Answer<CS_FriendAndRecommend>(MSG_COMMAND.CS_FRIEND_AND_RECOMMEND, (s, m) => FriendList(s, true));
		server.Answer<CS_FriendFind>(MSG_COMMAND.CS_FRIEND_FIND, FriendFind);
		server.Answer<CS_FriendRequest>(MSG_COMMAND.CS_FRIEND_REQUEST, FriendRequest);
		server.Answer<CS_FriendResponse>(MSG_COMMAND.CS_FRIEND_RESPONSE, FriendResponse);
		server.Answer<CS_FriendDelete>(MSG_COMMAND.CS_FRIEND_DELETE, FriendDelete);
		server.Answer<CS_RecommendCount>(MSG_COMMAND.CS_RECOMMEND_COUNT, (s, m) =>
		{
			SC_RecommendCount reply = new SC_RecommendCount();
			if (s.Player != null) reply.count = Of(s.Player).Invited;
			s.Send(MSG_COMMAND.SC_RECOMMEND_COUNT, reply);
		});

		server.Answer<CS_MailLoad>(MSG_COMMAND.CS_MAIL_LOAD, (s, m) => MailLoad(s));
		server.Answer<CS_MailOpen>(MSG_COMMAND.CS_MAIL_OPEN, MailOpen);
		server.Answer<CS_MailDelete>(MSG_COMMAND.CS_MAIL_DELETE, MailDelete);
		server.Answer<CS_MailItemReceive>(MSG_COMMAND.CS_MAIL_ITEM_RECEIVE, MailItemReceive);
		server.Answer<CS_MailItemReceiveAll>(MSG_COMMAND.CS_MAIL_ITEM_RECEIVE_ALL, (s, m) => MailAll(s, false));
		server.Answer<CS_MailDeleteAll>(MSG_COMMAND.CS_MAIL_DELETE_ALL, (s, m) => MailAll(s, true));
		server.Answer<CS_MailWrite>(MSG_COMMAND.CS_MAIL_WRITE, MailWrite);

		server.Answer<CS_BBS_List_Best>(MSG_COMMAND.CS_BBS_LIST_BEST, BbsBest);
		server.Answer<CS_BBS_List>(MSG_COMMAND.CS_BBS_LIST, BbsList);
		server.Answer<CS_BBS_Add>(MSG_COMMAND.CS_BBS_ADD, BbsAdd);
		server.Answer<CS_BBS_Del>(MSG_COMMAND.CS_BBS_DEL, BbsDel);
		server.Answer<CS_BBS_Recommend>(MSG_COMMAND.CS_BBS_RECOMMEND, BbsRecommend);

		server.Answer<CS_Profile>(MSG_COMMAND.CS_PROFILE, Profile);
		server.Answer<CS_MemoUpdate>(MSG_COMMAND.CS_MEMO_UPDATE, MemoUpdate);
	}

	static string Text(byte[] field) { return Util.GetStringTrimNull(field); }

	static PlayerRecord ByHandle(Session s, long sid)
	{
		lock (s.Server.Players) return s.Server.Players.Values.FirstOrDefault(p => p.UserHandle == sid);
	}

	static BasicCard Ace(PlayerRecord p)
	{
		Team t = p.Teams[p.MainTeam];
		long handle = t.iAceIndex >= 0 && t.iAceIndex < t.iCardHandle.Length ? t.iCardHandle[t.iAceIndex] : 0;
		foreach (BasicCard c in p.Cards) if (c.iHandle == handle) return c;
		return p.Cards.Count > 0 ? p.Cards[0] : new BasicCard();
	}

	// ---- friends

	static BasicRecommendFriendInfo Info(PlayerRecord p)
	{
		BasicCard ace = Ace(p);
		BasicRecommendFriendInfo info = new BasicRecommendFriendInfo();
		info.friend_nickname = PlayerRecord.Fixed(p.NickName, 40);
		info.friend_lv = p.Level;
		info.friend_sid = p.UserHandle;
		info.card_id = ace.iId;
		info.card_lv = ace.iLv;
		info.skill_lv = 1;
		info.pvp_score = PvpAnswers.Of(p).PvpScore;
		return info;
	}

	/// <summary>friend_type as the client reads it: 0 recommended, 1 friend, 2 asks me, 3 I asked.</summary>
	static byte Relation(PlayerRecord me, PlayerRecord other)
	{
		if (Of(me).Friends.Contains(other)) return 1;
		if (Of(me).RequestsFrom.Contains(other)) return 2;
		if (Of(other).RequestsFrom.Contains(me)) return 3;
		return 0;
	}

	/// <summary>The friends and the requests (with the others of the server as recommended, when asked).</summary>
	static void FriendList(Session s, bool withRecommend)
	{
		if (s.Player == null) return;
		List<BasicFriendInfo> list = new List<BasicFriendInfo>();
		List<PlayerRecord> others;
		lock (s.Server.Players) others = s.Server.Players.Values.Where(p => p != s.Player).OrderBy(p => p.UserHandle).ToList();
		foreach (PlayerRecord p in others)
		{
			byte relation = Relation(s.Player, p);
			if (relation == 0 && !withRecommend) continue;
			BasicFriendInfo f = new BasicFriendInfo();
			f.friend_info = Info(p);
			f.agree_ck = (byte)(relation == 1 ? 1 : 0);
			f.friend_type = relation;
			list.Add(f);
		}
		if (withRecommend)
		{
			SC_FriendAndRecommend reply = new SC_FriendAndRecommend();
			reply.count = list.Count;
			s.Send(MSG_COMMAND.SC_FRIEND_AND_RECOMMEND, reply, GameServer.Join(list));
		}
		else
		{
			SC_Friend reply = new SC_Friend();
			reply.my_friend_count = list.Count;
			s.Send(MSG_COMMAND.SC_FRIEND, reply, GameServer.Join(list));
		}
	}

	static void FriendFind(Session s, CS_FriendFind m)
	{
		string name = Text(m.nickname);
		PlayerRecord found;
		lock (s.Server.Players) found = s.Server.Players.Values.FirstOrDefault(p => p != s.Player && p.NickName == name && name.Length > 0);
		SC_FriendFind reply = new SC_FriendFind();
		if (found == null)
		{
			reply.result = 1;
			s.Send(MSG_COMMAND.SC_FRIEND_FIND, reply);
			return;
		}
		BasicFriendFindInfo info = new BasicFriendFindInfo();
		info.friend_info = Info(found);
		info.relation = Relation(s.Player, found);
		s.Send(MSG_COMMAND.SC_FRIEND_FIND, reply, GameServer.Join(new[] { info }));
	}

	static void SendFriendCount(Session s, PlayerRecord p)
	{
		foreach (Session other in s.Server.Sessions)
		{
			if (other.IsChat || other.Player != p) continue;
			SC_FriendRequestCount count = new SC_FriendRequestCount();
			count.count = Of(p).RequestsFrom.Count;
			other.Send(MSG_COMMAND.SC_FRIEND_REQUEST_COUNT, count);
		}
	}

	static void FriendRequest(Session s, CS_FriendRequest m)
	{
		if (s.Player == null) return;
		PlayerRecord target = ByHandle(s, m.target_account_sid);
		eFriendRequestReturn result = eFriendRequestReturn.Success;
		if (target == null || target == s.Player) result = eFriendRequestReturn.NotExist;
		else if (Relation(s.Player, target) != 0) result = eFriendRequestReturn.Overlap;
		else if (Of(s.Player).Friends.Count >= s.Player.MaxFriend) result = eFriendRequestReturn.MyListFull;
		else if (Of(target).Friends.Count >= target.MaxFriend) result = eFriendRequestReturn.OtherListFull;
		else
		{
			Of(target).RequestsFrom.Add(s.Player);
			SendFriendCount(s, target);
		}
		SC_FriendRequest reply = new SC_FriendRequest();
		reply.result = (byte)result;
		s.Send(MSG_COMMAND.SC_FRIEND_REQUEST, reply);
	}

	/// <summary>agree_ck 1 accepts (4: a list is full), 2 rejects; 1: no such request.</summary>
	static void FriendResponse(Session s, CS_FriendResponse m)
	{
		if (s.Player == null) return;
		PlayerRecord from = ByHandle(s, m.target_account_sid);
		SC_FriendResponse reply = new SC_FriendResponse();
		if (from == null || !Of(s.Player).RequestsFrom.Contains(from)) reply.result = 1;
		else if (m.agree_ck == 1 && (Of(s.Player).Friends.Count >= s.Player.MaxFriend || Of(from).Friends.Count >= from.MaxFriend)) reply.result = 4;
		else
		{
			Of(s.Player).RequestsFrom.Remove(from);
			if (m.agree_ck == 1)
			{
				Of(s.Player).Friends.Add(from);
				Of(from).Friends.Add(s.Player);
			}
			SendFriendCount(s, s.Player);
		}
		s.Send(MSG_COMMAND.SC_FRIEND_RESPONSE, reply);
	}

	static void FriendDelete(Session s, CS_FriendDelete m)
	{
		if (s.Player == null) return;
		PlayerRecord other = ByHandle(s, m.delete_friend_sid);
		SC_FriendDelete reply = new SC_FriendDelete();
		if (other == null || !Of(s.Player).Friends.Remove(other)) reply.result = 1;
		else Of(other).Friends.Remove(s.Player);
		s.Send(MSG_COMMAND.SC_FRIEND_DELETE, reply);
	}

	// ---- mail

	static BasicMailListNode Node(Mail m)
	{
		BasicMailListNode n = new BasicMailListNode();
		n.handle = m.Handle;
		n.subject = PlayerRecord.Fixed(m.Subject, 72);
		n.nickname = PlayerRecord.Fixed(m.From, 40);
		n.type = (byte)m.Reward;
		n.param1 = m.Count;
		n.param2 = m.CardId;
		n.seal = (byte)m.Seal;
		n.date = PlayerRecord.Fixed(m.Date.ToString("yyyy-MM-dd HH:mm:ss"), 20);
		n.remain_second = -1;
		return n;
	}

	static Mail FindMail(Session s, long handle)
	{
		lock (Of(s.Player).Mails) return Of(s.Player).Mails.FirstOrDefault(m => m.Handle == handle);
	}

	static BasicMailUpdate Update(Mail m)
	{
		BasicMailUpdate u = new BasicMailUpdate();
		u.handle = m.Handle;
		u.seal = (byte)m.Seal;
		return u;
	}

	static void MailLoad(Session s)
	{
		if (s.Player == null) return;
		List<BasicMailListNode> nodes;
		lock (Of(s.Player).Mails) nodes = Of(s.Player).Mails.Where(m => m.Seal != eMailSealState.DELETE).Select(Node).ToList();
		SC_MailLoad reply = new SC_MailLoad();
		reply.count = nodes.Count;
		s.Send(MSG_COMMAND.SC_MAIL_LOAD, reply, GameServer.Join(nodes));
	}

	/// <summary>Opening reads the mail (READ; with nothing attached READ_AND_GET) and sends its text.</summary>
	static void MailOpen(Session s, CS_MailOpen m)
	{
		if (s.Player == null) return;
		Mail mail = FindMail(s, m.mail_sid);
		if (mail == null) return;
		if (mail.Seal == eMailSealState.NEW) mail.Seal = mail.Reward == eRewardType.NONE ? eMailSealState.READ_AND_GET : eMailSealState.READ;
		byte[] text = Util.GetBytes(mail.Text);
		SC_MailOpen reply = new SC_MailOpen();
		reply.handle = mail.Handle;
		reply.nickname = PlayerRecord.Fixed(mail.From, 40);
		reply.date = PlayerRecord.Fixed(mail.Date.ToString("yyyy-MM-dd"), 20);
		reply.len_content = (ushort)text.Length;
		s.Send(MSG_COMMAND.SC_MAIL_OPEN, reply, text);
	}

	static void MailDelete(Session s, CS_MailDelete m)
	{
		if (s.Player == null) return;
		Mail mail = FindMail(s, m.mail_sid);
		SC_MailDelete reply = new SC_MailDelete();
		if (mail == null) reply.result = 1;
		else
		{
			mail.Seal = eMailSealState.DELETE;
			lock (Of(s.Player).Mails) Of(s.Player).Mails.Remove(mail);
			reply.info = Update(mail);
		}
		s.Send(MSG_COMMAND.SC_MAIL_DELETE, reply);
	}

	/// <summary>Gives what the mail holds: gold and stones to the record (then SC_UpdateMoney), the rest
	/// is only reported back.</summary>
	static bool Give(Session s, Mail mail)
	{
		if (mail.Reward == eRewardType.NONE || mail.Seal == eMailSealState.READ_AND_GET || mail.Seal == eMailSealState.DELETE) return false;
		if (mail.Reward == eRewardType.GOLD) s.Player.Gold += mail.Count;
		else if (mail.Reward == eRewardType.CASH) s.Player.Stone += mail.Count;
		mail.Seal = eMailSealState.READ_AND_GET;
		return true;
	}

	static void UpdateMoney(Session s)
	{
		SC_UpdateMoney money = new SC_UpdateMoney();
		money.gold = s.Player.Gold;
		money.stone = s.Player.Stone;
		s.Send(MSG_COMMAND.SC_UPDATE_MONEY, money);
	}

	static void MailItemReceive(Session s, CS_MailItemReceive m)
	{
		if (s.Player == null) return;
		Mail mail = FindMail(s, m.mail_sid);
		SC_MailItemReceive reply = new SC_MailItemReceive();
		reply.v = new int[3];
		if (mail == null) reply.result = (int)MailItemReceiveResult.NOT_EXISTS_MAIL;
		else if (!Give(s, mail)) reply.result = (int)MailItemReceiveResult.ERROR;
		else
		{
			UpdateMoney(s);
			reply.v[0] = (int)mail.Reward;
			reply.v[1] = mail.Count;
			reply.info = Update(mail);
		}
		s.Send(MSG_COMMAND.SC_MAIL_ITEM_RECEIVE, reply);
	}

	/// <summary>Receive all: every mail with something left to take; delete all: every read mail with
	/// nothing left to take. The changed mails go back as updates.</summary>
	static void MailAll(Session s, bool delete)
	{
		if (s.Player == null) return;
		List<BasicMailUpdate> changed = new List<BasicMailUpdate>();
		lock (Of(s.Player).Mails)
		{
			foreach (Mail mail in Of(s.Player).Mails.ToList())
			{
				if (!delete && Give(s, mail)) changed.Add(Update(mail));
				bool done = mail.Seal == eMailSealState.READ_AND_GET || (mail.Seal == eMailSealState.READ && mail.Reward == eRewardType.NONE);
				if (delete && done)
				{
					mail.Seal = eMailSealState.DELETE;
					Of(s.Player).Mails.Remove(mail);
					changed.Add(Update(mail));
				}
			}
		}
		if (!delete) UpdateMoney(s);
		if (delete)
		{
			SC_MailDeleteAll reply = new SC_MailDeleteAll();
			reply.count = changed.Count;
			s.Send(MSG_COMMAND.SC_MAIL_DELETE_ALL, reply, GameServer.Join(changed));
		}
		else
		{
			SC_MailItemReceiveAll reply = new SC_MailItemReceiveAll();
			reply.count = changed.Count;
			s.Send(MSG_COMMAND.SC_MAIL_ITEM_RECEIVE_ALL, reply, GameServer.Join(changed));
		}
	}

	/// <summary>A letter to a friend: 1 when the receiver is not a friend or the text is empty.</summary>
	static void MailWrite(Session s, CS_MailWrite m)
	{
		if (s.Player == null) return;
		PlayerRecord to = ByHandle(s, m.friend_sid);
		string text = Util.GetStringTrimNull(m.content, 0, Math.Min((int)m.len, m.content.Length));
		SC_MailWrite reply = new SC_MailWrite();
		if (to == null || !Of(s.Player).Friends.Contains(to) || text.Length == 0) reply.result = 1;
		else
		{
			SendMail(to, s.Player.NickName, text.Length > 20 ? text.Substring(0, 20) : text, text);
			SC_MailCount count = new SC_MailCount();
			lock (Of(to).Mails) count.count = Of(to).Mails.Count(x => x.Seal == eMailSealState.NEW);
			foreach (Session other in s.Server.Sessions)
				if (!other.IsChat && other.Player == to) other.Send(MSG_COMMAND.SC_MAIL_COUNT, count);
		}
		s.Send(MSG_COMMAND.SC_MAIL_WRITE, reply);
	}

	// ---- character forum

	const int PageSize = 10, BestCount = 3;

	static BBS Bbs(Post p)
	{
		BBS b = new BBS();
		b.bbs_sid = p.Sid;
		b.nickname = PlayerRecord.Fixed(p.Writer.NickName, 40);
		b.account_sid = p.Writer.UserHandle;
		b.home_lv = p.Writer.Level;
		b.ace_player_id = Ace(p.Writer).iId;
		b.message = PlayerRecord.Fixed(p.Text, 600);
		b.regist_date = PlayerRecord.Fixed(p.Date.ToString("yyyy-MM-dd HH:mm:ss"), 20);
		b.recomm = (ushort)p.RecommendedBy.Count;
		return b;
	}

	static List<Post> Board(Session s, int charId)
	{
		lock (Posts(s.Server)) return Posts(s.Server).Where(p => p.CharId == charId).ToList();
	}

	/// <summary>The most recommended posts of the board (those recommended at least once).</summary>
	static void BbsBest(Session s, CS_BBS_List_Best m)
	{
		List<BBS> best = Board(s, m.player_id).Where(p => p.RecommendedBy.Count > 0)
			.OrderByDescending(p => p.RecommendedBy.Count).ThenByDescending(p => p.Sid).Take(BestCount).Select(Bbs).ToList();
		SC_BBS_List_Best reply = new SC_BBS_List_Best();
		reply.count = best.Count;
		s.Send(MSG_COMMAND.SC_BBS_LIST_BEST, reply, GameServer.Join(best));
	}

	/// <summary>A page of the board: sort 0 by recommendations from the offset sort_value, sort 1 the
	/// newest before the post sort_value (0: from the newest).</summary>
	static void BbsList(Session s, CS_BBS_List m)
	{
		IEnumerable<Post> board = Board(s, m.player_id);
		if (m.sort == 0) board = board.OrderByDescending(p => p.RecommendedBy.Count).ThenByDescending(p => p.Sid).Skip((int)m.sort_value);
		else board = board.Where(p => m.sort_value == 0 || p.Sid < m.sort_value).OrderByDescending(p => p.Sid);
		List<BBS> page = board.Take(PageSize).Select(Bbs).ToList();
		SC_BBS_List reply = new SC_BBS_List();
		reply.count = page.Count;
		s.Send(MSG_COMMAND.SC_BBS_LIST, reply, GameServer.Join(page));
	}

	/// <summary>Adds the post; 4 when it repeats the writer's last post on this board.</summary>
	static void BbsAdd(Session s, CS_BBS_Add m)
	{
		if (s.Player == null) return;
		string text = Text(m.message);
		SC_BBS_Add reply = new SC_BBS_Add();
		lock (Posts(s.Server))
		{
			Post last = Posts(s.Server).LastOrDefault(p => p.CharId == m.player_id && p.Writer == s.Player);
			if (text.Length == 0) reply.result = 1;
			else if (last != null && last.Text == text) reply.result = 4;
			else Posts(s.Server).Add(new Post { Sid = Posts(s.Server).Count == 0 ? 1 : Posts(s.Server).Max(p => p.Sid) + 1, CharId = m.player_id, Writer = s.Player, Text = text });
		}
		s.Send(MSG_COMMAND.SC_BBS_ADD, reply);
	}

	/// <summary>Only the writer deletes a post (1: no such post, 2: not the writer's).</summary>
	static void BbsDel(Session s, CS_BBS_Del m)
	{
		SC_BBS_Del reply = new SC_BBS_Del();
		lock (Posts(s.Server))
		{
			Post post = Posts(s.Server).FirstOrDefault(p => p.Sid == m.bbs_sid);
			if (post == null) reply.result = 1;
			else if (post.Writer != s.Player) reply.result = 2;
			else Posts(s.Server).Remove(post);
		}
		s.Send(MSG_COMMAND.SC_BBS_DEL, reply);
	}

	/// <summary>One recommendation a player and post (2: already recommended, 1: no such post).</summary>
	static void BbsRecommend(Session s, CS_BBS_Recommend m)
	{
		SC_BBS_Recommend reply = new SC_BBS_Recommend();
		lock (Posts(s.Server))
		{
			Post post = Posts(s.Server).FirstOrDefault(p => p.Sid == m.bbs_sid);
			if (post == null || s.Player == null) reply.result = 1;
			else if (!post.RecommendedBy.Add(s.Player)) reply.result = 2;
		}
		s.Send(MSG_COMMAND.SC_BBS_RECOMMEND, reply);
	}

	// ---- profile and memo

	/// <summary>target_sid 0 asks for the player's own profile.</summary>
	static void Profile(Session s, CS_Profile m)
	{
		PlayerRecord p = m.target_sid == 0 ? s.Player : ByHandle(s, m.target_sid);
		if (p == null)
		{
			SC_Profile_Fail fail = new SC_Profile_Fail();
			fail.order_sid = m.order_sid;
			fail.err_code = 10000;
			s.Send(MSG_COMMAND.SC_PROFILE_FAIL, fail);
			return;
		}
		BasicCard ace = Ace(p);
		SC_Profile reply = new SC_Profile();
		reply.order_sid = m.order_sid;
		reply.info.accountinfo.sid = p.UserHandle;
		reply.info.accountinfo.nickname = PlayerRecord.Fixed(p.NickName, 40);
		reply.info.accountinfo.card_id = ace.iId;
		reply.info.accountinfo.card_lv = ace.iLv;
		reply.info.accountinfo.rank = p.Level;
		reply.info.accountinfo.pvp_score = PvpAnswers.Of(p).PvpScore;
		reply.info.value = new ulong[20];
		reply.info.value[(int)ePROFILE.GOLD] = (ulong)Math.Max(0, p.Gold);
		reply.info.value[(int)ePROFILE.CARD] = (ulong)p.Cards.Count;
		reply.info.value[(int)ePROFILE.COLO_HIGH_MATCH] = (ulong)PvpAnswers.Of(p).ColoHighMatch;
		reply.info.memo = PlayerRecord.Fixed(Of(p).Memo, 100);
		s.Send(MSG_COMMAND.SC_PROFILE, reply);
	}

	static void MemoUpdate(Session s, CS_MemoUpdate m)
	{
		SC_MemoUpdate reply = new SC_MemoUpdate();
		reply.order_sid = m.order_sid;
		if (s.Player == null) reply.result = 1;
		else Of(s.Player).Memo = Text(m.memo);
		s.Send(MSG_COMMAND.SC_MEMO_UPDATE, reply);
	}
}
