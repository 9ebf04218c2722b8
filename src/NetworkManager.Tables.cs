/*
 * Builds the lookup tables of the networking singleton: the fields below hold its collections and
 * buffers, and the private constructor fills two of them before any other member can use the
 * instance. One table maps each eServer value to a host string. The other maps each MSG_COMMAND
 * value to the Type of its message class, so code holding only a command value can reach the
 * matching class. Field initializers run before the constructor body, so both dictionaries already
 * exist when the constructor adds to them. Every entry goes through Dictionary.Add, which throws
 * on a key added twice, so one repeated command aborts the whole constructor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net.Sockets;

using ICSharpCode.SharpZipLib.Zip.Compression;

public partial class NetworkManager : SingletonBehaviour<NetworkManager>
{
	/// <summary>
	/// Command-to-class table filled by the constructor. Keys are unique. The value is a Type, not
	/// an instance, so a message object still has to be created from it; for example, looking up
	/// SC_GACHA returns typeof(SC_Gacha).
	/// </summary>
	private Dictionary<MSG_COMMAND, Type> m_MsgTypeDic = new Dictionary<MSG_COMMAND, Type>();

	/// <summary>
	/// Keeps ResponseMsgInfo entries in link order. A LinkedList lets a node found partway through
	/// be removed without shifting the nodes after it.
	/// </summary>
	private LinkedList<ResponseMsgInfo> m_WaitResponseMsgList = new LinkedList<ResponseMsgInfo>();

	/// <summary>
	/// Set of eWaitID values. Adding an ID that is already present returns false and leaves the set
	/// unchanged, so each ID is held at most once however many times it is added.
	/// </summary>
	private HashSet<eWaitID> m_WaitIDList = new HashSet<eWaitID>();

	/// <summary>
	/// Maps a command to a set of int keys. Because the values are HashSets, the same int added
	/// twice under one command is stored once. A command never added has no key at all, so reading
	/// it with the indexer throws KeyNotFoundException, while TryGetValue returns false.
	/// </summary>
	private Dictionary<MSG_COMMAND, HashSet<int>> m_MsgReciverDic = new Dictionary<MSG_COMMAND, HashSet<int>>();
	/// <summary>
	/// Same key and value shape as m_MsgReciverDic but a separate instance, so adding to or
	/// removing from this one does not change the sets in m_MsgReciverDic.
	/// </summary>
	private Dictionary<MSG_COMMAND, HashSet<int>> m_MsgReciverDeregDic = new Dictionary<MSG_COMMAND, HashSet<int>>();

	/// <summary>
	/// Maps int keys to Unity objects. The dictionary keeps its entry after the object is
	/// destroyed; such an entry stays until removed, and its value then compares equal to null
	/// under Unity's overloaded equality.
	/// </summary>
	private Dictionary<int, UnityEngine.Object> m_ObjDic = new Dictionary<int, UnityEngine.Object>();

	/// <summary>
	/// Maps each eServer value to a host string. Only the six values added in the constructor have
	/// entries.
	/// </summary>
	private Dictionary<eServer, string> m_ServiceIps = new Dictionary<eServer, string>();

	/// <summary>
	/// Fixed 40-byte array created with the instance. Arrays cannot grow, so whatever is copied
	/// into it must fit in 40 bytes.
	/// </summary>
	private byte[] m_UserID = new byte[40];
	/// <summary>
	/// Receive buffer of 65536 bytes, or 64 KiB, allocated once per NetworkManager instance. A
	/// single copy into it can hold at most that many bytes.
	/// </summary>
	private byte[] m_RecvBuf = new byte[65536];
	/// <summary>
	/// Holds messages as object, so reading one back needs a cast to its concrete message class.
	/// The list keeps insertion order and accepts the same object more than once.
	/// </summary>
	private List<object> m_ReSendMsgList = new List<object>();

	/// <summary>
	/// Private, so other classes cannot construct the manager with new. It runs after the field
	/// initializers above, so every collection it adds to is already allocated. A throw from any
	/// Add below ends construction with the tables only partly filled.
	/// </summary>
	private NetworkManager()
	{
		// Five eServer values map to host names and one maps to a numeric address. Each value can
		// be added once, and an eServer value not listed here has no entry.
		m_ServiceIps.Add(eServer.live_ko, "live-kr.game.example");
		m_ServiceIps.Add(eServer.dev_ko, "staging-kr.game.example");
		m_ServiceIps.Add(eServer.live_global, "live-gl.game.example");
		m_ServiceIps.Add(eServer.dev_global, "staging-gl.game.example");
		m_ServiceIps.Add(eServer.review, "review-gl.game.example");
		// custom_1 points at the local loopback address, so it only reaches a server running on
		// the same machine.
		m_ServiceIps.Add(eServer.custom_1, "127.0.0.1");


		// From here on each line pairs one command with one message class. The order of the Add
		// calls has no effect on lookups, so the grouping by feature only aids reading; what
		// matters is that every key is new.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_LOGIN					,	typeof(CS_Login));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_LOGIN					,	typeof(SC_Login));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ALL_BASIC_DATA			,	typeof(SC_AllBasicData));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ALL_TEAM_DATA			,	typeof(SC_AllTeamData));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_FLAG					,	typeof(SC_Flag));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_BOX						,	typeof(CS_Box));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_BOX						,	typeof(SC_Box));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_CARD					,	typeof(SC_Card));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_UPDATE_TEAM				,	typeof(CS_UpdateTeam));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_TEAM				,	typeof(SC_UpdateTeam));

		// Normal match and experience commands. SC_UPDATE_USER_EXP and SC_USER_LEVEL_UP have no
		// CS_ entries.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ALL_NORMAL_MATCH		,	typeof(SC_AllNormalMatch));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_MATCH			,	typeof(SC_UpdateMatch));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_MATCH_COMPLETE			,	typeof(CS_MatchComplete));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MATCH_COMPLETE			,	typeof(SC_MatchComplete));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_USER_EXP			,	typeof(SC_UpdateUserExp));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_USER_LEVEL_UP			,	typeof(SC_UserLevelUp));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_MATCH_START				,	typeof(CS_MatchStart));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MATCH_START				,	typeof(SC_MatchStart));

		// Enchant, like evolution, mission reward and several commands below, has a separate _FAIL
		// command mapped to its own class, so a lookup on the failure command yields a different
		// Type from the success command.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ENCHANT					,	typeof(CS_Enchant));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ENCHANT					,	typeof(SC_Enchant));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ENCHANT_FAIL			,	typeof(SC_EnchantFail));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_CARD_EXP			,	typeof(SC_UpdateCardExp));

		// SC_UPDATE_MONEY has no CS_ entry. The skill pair also has SC_USE_SKILL_FAIL as a third
		// key.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_MONEY			,	typeof(SC_UpdateMoney));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_UPDATE_MANAGER			,	typeof(CS_UpdateManager));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_MANAGER			,	typeof(SC_UpdateManager));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_USE_SKILL				,	typeof(CS_UseSkill));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_USE_SKILL				,	typeof(SC_UseSkill));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_USE_SKILL_FAIL			,	typeof(SC_UseSkillFail));
		// SC_UPDATE_STSP maps to SC_UpdateSTSP, which keeps STSP in capitals as in the command.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_STSP			,	typeof(SC_UpdateSTSP));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MISSION_REWARD			,	typeof(SC_MissionReward));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_SELL_CARD				,	typeof(CS_SellCard));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SELL_CARD				,	typeof(SC_SellCard));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_EVOLUTION				,	typeof(CS_Evolution));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_EVOLUTION				,	typeof(SC_Evolution));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_EVOLUTION_FAIL			,	typeof(SC_EvolutionFail));

		// CS_DUMMY_LOGIN and SC_DUMMY_LOGIN are split by the STSP request pair. Their position has
		// no effect on the table.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_DUMMY_LOGIN				,	typeof(CS_DummyLogin));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_REQUEST_STSP			,	typeof(CS_RequestSTSP));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_REQUEST_STSP			,	typeof(SC_RequestSTSP));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_DUMMY_LOGIN				,	typeof(SC_DummyLogin));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MATCHSTART_FAIL		,	typeof(SC_MatchStartFail));

		m_MsgTypeDic.Add(MSG_COMMAND.SC_MISSION_REWARD_FAIL		,	typeof(SC_MissionRewardFail));


		// Special match has list, single and refresh commands. CS_REFRESH_SPECIAL_MATCH has no SC_
		// counterpart in this table.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SPECIAL_MATCH			,	typeof(SC_SpecialMatch));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ALL_SPECIAL_MATCH		,	typeof(SC_AllSpecialMatch));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_REFRESH_SPECIAL_MATCH	,	typeof(CS_RefreshSpecialMatch));


		// Sponsor and chain mission commands follow the CS_/SC_ pairing, with separate _FAIL
		// classes for sponsor change, sponsor mission reward and chain mission reward.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_SPONSOR_LIST			, 	typeof(CS_SponsorList));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SPONSOR_LIST			, 	typeof(SC_SponsorList));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_SPONSOR_CHANGE			, 	typeof(CS_SponsorChange));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SPONSOR_CHANGE			, 	typeof(SC_SponsorChange));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SPONSOR_CHANGE_FAIL		, 	typeof(SC_SponsorChangeFail));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_SPONSOR_ADD				, 	typeof(CS_SponsorAdd));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SPONSOR_ADD				, 	typeof(SC_SponsorAdd));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_SPONSOR_MISSION_REWARD	, 	typeof(CS_SponsorMissionReward));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SPONSOR_MISSION_REWARD	, 	typeof(SC_SponsorMissionReward));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SPONSOR_MISSION_REWARD_FAIL, 	typeof(SC_SponsorMissionRewardFail));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_CHAIN_MISSION_LIST		, 	typeof(CS_ChainMissionList));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_CHAIN_MISSION_LIST		, 	typeof(SC_ChainMissionList));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ADD_CHAIN_MISSION		, 	typeof(SC_AddChainMission));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_CLEAR_CHAIN_MISSION		, 	typeof(SC_ClearChainMission));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_CHAIN_MISSION_REWARD	, 	typeof(CS_ChainMissionReward));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_CHAIN_MISSION_REWARD	, 	typeof(SC_ChainMissionReward));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_CHAIN_MISSION_REWARD_FAIL	, 	typeof(SC_ChainMissionRewardFail));


		// Friend commands come in CS_/SC_ pairs, each key mapping to the class named after it in
		// mixed case, such as CS_FRIEND_DELETE to CS_FriendDelete.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_FRIEND_AND_RECOMMEND	,	typeof(CS_FriendAndRecommend));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_FRIEND_AND_RECOMMEND	,	typeof(SC_FriendAndRecommend));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_FRIEND					,	typeof(CS_Friend));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_FRIEND					,	typeof(SC_Friend));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_FRIEND_REQUEST			,	typeof(CS_FriendRequest));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_FRIEND_REQUEST			,	typeof(SC_FriendRequest));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_FRIEND_RESPONSE			,	typeof(CS_FriendResponse));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_FRIEND_RESPONSE			,	typeof(SC_FriendResponse));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_FRIEND_DELETE			,	typeof(CS_FriendDelete));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_FRIEND_DELETE			,	typeof(SC_FriendDelete));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_UPDATE_PASSIVE			,	typeof(CS_UpdatePassive));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_PASSIVE			,	typeof(SC_UpdatePassive));

		// All-star keys write ALLSTAR as one word while the classes spell it AllStar, so a text
		// search for the class name will not match the key.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ALLSTAR_CREATE			,	typeof(CS_AllStarCreate));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ALLSTAR_CREATE			,	typeof(SC_AllStarCreate));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ALLSTAR_LIST			,	typeof(CS_AllStarList));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ALLSTAR_LIST			,	typeof(SC_AllStarList));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_MY_ALLSTAR				,	typeof(CS_MyAllStar));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MY_ALLSTAR				,	typeof(SC_MyAllStar));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ALLSTAR_JOIN			,	typeof(CS_AllStarJoin));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ALLSTAR_JOIN			,	typeof(SC_AllStarJoin));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ENTER_ROOM				,	typeof(CS_EnterRoom));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ENTER_ROOM				,	typeof(SC_EnterRoom));
		// SC_ALLSTAR_JOIN_FAIL sits after the room commands but pairs with the join commands
		// above. Its placement does not matter to the dictionary.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ALLSTAR_JOIN_FAIL		,	typeof(SC_AllStarJoinFail));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_ALLSTAR_MATCH_START		,	typeof(CS_AllStarMatchStart));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ALLSTAR_MATCH_START		,	typeof(SC_AllStarMatchStart));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ALLSTAR_MATCH_START_FAIL,	typeof(SC_AllStarMatchStartFail));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ALLSTAR_MATCH_COMPLETE	,	typeof(CS_AllStarMatchComplete));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ALLSTAR_MATCH_COMPLETE	,	typeof(SC_AllStarMatchComplete));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_ALLSTAR_REWARD			,	typeof(CS_AllStarReward));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ALLSTAR_REWARD			,	typeof(SC_AllStarReward));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ALLSTAR_GET_REWARD		, 	typeof(CS_AllStarGetReward));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ALLSTAR_GET_REWARD		, 	typeof(SC_AllStarGetReward));
		// CS_ALLSTAR_JOIN_CANCEL is registered without an SC_ALLSTAR_JOIN_CANCEL entry in this
		// table.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ALLSTAR_JOIN_CANCEL		, 	typeof(CS_AllStarJoinCancel));

		// CS_FLAG is added here while SC_FLAG was added near the top, so the two halves of a pair
		// can be far apart in this list.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_FLAG,					typeof(CS_Flag));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_DEFAULT_CARD,			typeof(CS_DefaultCard));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_DEFAULT_CARD,			typeof(SC_DefaultCard));
		// Transfer market entries list SC_ before CS_ in each pair. SC_UPDATE_GP,
		// SC_TRANSFER_UPDATE and SC_UPDATE_COST have no CS_ entries.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_TRANSFER_MARKET,		typeof(SC_TransferMarket));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_TRANSFER_MARKET,		typeof(CS_TransferMarket));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_GP,				typeof(SC_UpdateGP));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_TRANSFER_RELOAD,		typeof(SC_TransferReload));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_TRANSFER_RELOAD,		typeof(CS_TransferReload));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_TRANSFER_SLOT_PLUS,		typeof(SC_TransferSlotPlus));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_TRANSFER_SLOT_PLUS,		typeof(CS_TransferSlotPlus));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_TRANSFER_BUY,			typeof(SC_TransferBuy));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_TRANSFER_BUY,			typeof(CS_TransferBuy));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_TRANSFER_UPDATE,		typeof(SC_TransferUpdate));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_COST,			typeof(SC_UpdateCost));

		// Mail commands list the CS_ entries first and their SC_ matches after, then the _ALL
		// variants and mail write. SC_MAIL_COUNT has no CS_ partner.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_MAIL_LOAD, 				typeof(CS_MailLoad));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_MAIL_OPEN, 				typeof(CS_MailOpen));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_MAIL_DELETE,			typeof(CS_MailDelete));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_MAIL_ITEM_RECEIVE,		typeof(CS_MailItemReceive));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MAIL_LOAD,				typeof(SC_MailLoad));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MAIL_OPEN,				typeof(SC_MailOpen));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MAIL_DELETE,			typeof(SC_MailDelete));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MAIL_ITEM_RECEIVE,		typeof(SC_MailItemReceive));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_MAIL_ITEM_RECEIVE_ALL,	typeof(CS_MailItemReceiveAll));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_MAIL_DELETE_ALL,		typeof(CS_MailDeleteAll));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MAIL_ITEM_RECEIVE_ALL,	typeof(SC_MailItemReceiveAll));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MAIL_DELETE_ALL,		typeof(SC_MailDeleteAll));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_MAIL_WRITE,				typeof(CS_MailWrite));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MAIL_WRITE,				typeof(SC_MailWrite));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MAIL_COUNT,				typeof(SC_MailCount));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_FRIEND_FIND,			typeof(CS_FriendFind));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_FRIEND_FIND,			typeof(SC_FriendFind));

		// Several shop commands map to classes with an added Shop prefix, such as CS_EXTEND_INVEN
		// to CS_ShopExtendInven and CS_BUY_STONE to CS_ShopBuyStone, so the class name is not just
		// the command in mixed case.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_SHOP_ST,				typeof(CS_ShopST));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_SHOP_LP,				typeof(CS_ShopLP));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SHOP_ST,				typeof(SC_ShopST));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SHOP_LP,				typeof(SC_ShopLP));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_EXTEND_INVEN,		typeof(CS_ShopExtendInven));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_EXTEND_INVEN,		typeof(SC_ShopExtendInven));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_EXTEND_FRIEND,		typeof(CS_ShopExtendFriend));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_EXTEND_FRIEND,		typeof(SC_ShopExtendFriend));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_BUY_STONE,			typeof(CS_ShopBuyStone));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_BUY_STONE,			typeof(SC_ShopBuyStone));
		// This is a separate command from CS_BUY_STONE, so each needs its own entry even if
		// their payloads are similar.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_BUY_STONE_FOR_LEBI,typeof(CS_ShopBuyStoneForLebi));
		// SC_CASH_LIST has no CS_ counterpart here.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_CASH_LIST,				typeof(SC_CashList));

		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_BUDDY_POINT,		typeof(SC_UpdateBuddyPoint));

		// SC_DUP_LOGIN maps to SC_Dup_Login, which keeps an underscore inside the class name.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_DUP_LOGIN,				typeof(SC_Dup_Login));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_SET_NICKNAME,			typeof(CS_SetNickName));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SET_NICKNAME,			typeof(SC_SetNickName));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_SPONSOR_MISSION_REWARD_ALL,			typeof(CS_SponsorMissionRewardAll));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SPONSOR_MISSION_REWARD_ALL,			typeof(SC_SponsorMissionRewardAll));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_MISSION_REWARD_ALL,			typeof(CS_MissionRewardAll));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MISSION_REWARD_ALL,			typeof(SC_MissionRewardAll));

		// SC_PROFILE_FAIL maps to SC_Profile_Fail, with an underscore, while earlier failure
		// classes such as SC_EnchantFail have none.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_REVIEW,			typeof(CS_Review));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_REVIEW,			typeof(SC_Review));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_MEMO_UPDATE,	typeof(CS_MemoUpdate));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MEMO_UPDATE,	typeof(SC_MemoUpdate));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_PROFILE,typeof(CS_Profile));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_PROFILE,typeof(SC_Profile));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_PROFILE_FAIL,typeof(SC_Profile_Fail));


		// SC_INVITE_COUNT, SC_UPDATE_GACHA_TICKET and SC_FRIEND_REQUEST_COUNT have no CS_ entries.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_GACHA, typeof(CS_Gacha));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GACHA, typeof(SC_Gacha));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GACHA_FAIL, typeof(SC_GachaFail));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_INVITE_COUNT, typeof(SC_InviteCount));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_RECOMMEND_COUNT, typeof(CS_RecommendCount));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_RECOMMEND_COUNT, typeof(SC_RecommendCount));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_GACHA_TICKET, typeof(SC_UpdateGachaTicket));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_FRIEND_REQUEST_COUNT, typeof(SC_FriendRequestCount));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_COLLECTION_LIST, typeof(CS_CollectionList));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_COLLECTION_LIST, typeof(SC_CollectionList));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_COLLECTION_REWARD, typeof(CS_CollectionReward));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_COLLECTION_REWARD, typeof(SC_CollectionReward));
		// SC_COLLECTION_REWARD_FAIL maps to SC_CollectionReward_Fail, mixing an underscore with
		// mixed case.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_COLLECTION_REWARD_FAIL, typeof(SC_CollectionReward_Fail));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_TUTORIAL, typeof(CS_Tutorial));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_TUTORIAL, typeof(SC_Tutorial));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_DISPLAY, typeof(CS_Display));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_DISPLAY, typeof(SC_Display));

		// Colosseum lists its five CS_ commands, then the matching SC_ commands plus
		// SC_COLOSSEUM_ENDSESSION, which has no CS_ partner.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_COLOSSEUM_INFO, typeof(CS_ColosseumInfo));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_COLOSSEUM_START, typeof(CS_ColosseumStart));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_COLOSSEUM_COMPLETE, typeof(CS_ColosseumComplete));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_COLOSSEUM_RESET, typeof(CS_ColosseumReset));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_COLOSSEUM_REWARD, typeof(CS_ColosseumReward));

		m_MsgTypeDic.Add(MSG_COMMAND.SC_COLOSSEUM_INFO, typeof(SC_ColosseumInfo));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_COLOSSEUM_START, typeof(SC_ColosseumStart));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_COLOSSEUM_COMPLETE, typeof(SC_ColosseumComplete));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_COLOSSEUM_RESET, typeof(SC_ColosseumReset));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_COLOSSEUM_REWARD, typeof(SC_ColosseumReward));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_COLOSSEUM_ENDSESSION, typeof(SC_ColosseumEndSession));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_COLOSSEUM_CHANGE_RANK_PAGE, typeof(CS_ColosseumChangeRankPage));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_COLOSSEUM_CHANGE_RANK_PAGE, typeof(SC_ColosseumChangeRankPage));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_BUY_GOLD, typeof(CS_BuyGold));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_BUY_GOLD, typeof(SC_BuyGold));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_CARD_LOCK, typeof(CS_CardLock));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_CARD_LOCK, typeof(SC_CardLock));

		// SC_UPDATE_INVEN_COUNT, SC_UPDATE_CHAIN_MISSION and SC_UPDATE_SPONSOR_MISSION have no CS_
		// entries.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_INVEN_COUNT, typeof(SC_UpdateInvenCount));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_CHAIN_MISSION, typeof(SC_UpdateChainMission));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_SPONSOR_MISSION, typeof(SC_UpdateSponsorMission));

		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_GACHA_SAVED_POINT, typeof(SC_UpdateGachaSavedPoint));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_TUTORIAL_RESET, typeof(CS_Tutorial_Reset));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_TUTORIAL_RESET, typeof(SC_Tutorial_Reset));

		// SC_DISCONNECT has no CS_ counterpart in this table; CS_CHANNEL_DISCONNECT further down
		// is a different key.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_DISCONNECT, typeof(SC_Disconnect));

		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_FRIEND_COUNT, typeof(SC_UpdateFriendCount));

		// CS_BUY_STONE_FOR_IOS, like CS_BUY_STONE_FOR_LEBI above, is a separate key with its own
		// class and no SC_ entry of the same name.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_BUY_STONE_FOR_IOS, typeof(CS_ShopBuyStoneForIOS));

		// SC_PURCHASE_UNKNOWN is a third key next to the purchase transaction pair, mapped to its
		// own class.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_PURCHASE_TRANSACTION, typeof(CS_PurchaseTransaction));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_PURCHASE_TRANSACTION, typeof(SC_PurchaseTransaction));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_PURCHASE_UNKNOWN, typeof(SC_PurchaseUnknown));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_GUEST_BIND, typeof(CS_GuestBind));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GUEST_BIND, typeof(SC_GuestBind));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_GUEST_EXIST_DATA, typeof(CS_GuestExistData));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GUEST_EXIST_DATA, typeof(SC_GuestExistData));

		// Gacha page classes put underscores between words, CS_Gacha_Page and
		// SC_Gacha_Cooltime_Update, unlike CS_Gacha above.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_GACHA_PAGE, typeof(CS_Gacha_Page));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GACHA_PAGE, typeof(SC_Gacha_Page));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GACHA_COOLTIME_UPDATE, typeof(SC_Gacha_Cooltime_Update));

		m_MsgTypeDic.Add(MSG_COMMAND.SC_ITEM_ADD, typeof(SC_Item_Add));
		// SC_ITEM_UPDATE maps to SC_Item_Update, not to an Inven-named class. Several inventory
		// commands below map to Item_ classes the same way. Renaming either side means changing
		// this line.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ITEM_UPDATE, typeof(SC_Item_Update));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ITEM_REMOVE, typeof(SC_Item_Remove));
		// CS_ITEM_LIST maps to CS_Item_List. Searching by the command name alone will not find the
		// class.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ITEM_LIST, typeof(CS_Item_List));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ITEM_LIST, typeof(SC_Item_List));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ITEM_ENCHANT, typeof(CS_Item_Enchant));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ITEM_ENCHANT, typeof(SC_Item_Enchant));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ITEM_SELL, typeof(CS_Item_Sell));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ITEM_SELL, typeof(SC_Item_Sell));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ITEM_EVOL, typeof(CS_Item_Evol));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ITEM_EVOL, typeof(SC_Item_Evol));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ITEM_EQUIP, typeof(CS_Item_Equip));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ITEM_EQUIP, typeof(SC_Item_Equip));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ITEM_COUNT, typeof(SC_Item_Count));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_REGISTER_SUPPORT, typeof(CS_RegisterSupport));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_REGISTER_SUPPORT, typeof(SC_RegisterSupport));

		// SC_GALAXY_INFO_ERROR has its own class, and SC_GALAXY_LEAGUE_COMPLETE and
		// SC_GALAXY_AWAY_REWARD have no CS_ entries.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_GALAXY_INFO, typeof(CS_GalaxyInfo));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GALAXY_INFO, typeof(SC_GalaxyInfo));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GALAXY_INFO_ERROR, typeof(SC_GalaxyInfoError));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_GALAXY_MATCH_TARGET, typeof(CS_GalaxyMatchTarget));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GALAXY_MATCH_TARGET, typeof(SC_GalaxyMatchTarget));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_GALAXY_MATCH_START, typeof(CS_GalaxyMatchStart));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GALAXY_MATCH_START, typeof(SC_GalaxyMatchStart));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_GALAXY_MATCH_COMPLETE, typeof(CS_GalaxyMatchComplete));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GALAXY_MATCH_COMPLETE, typeof(SC_GalaxyMatchComplete));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GALAXY_LEAGUE_COMPLETE, typeof(SC_GalaxyLeagueComplete));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_GALAXY_LEAGUE_REWARD, typeof(CS_GalaxyLeagueReward));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GALAXY_LEAGUE_REWARD, typeof(SC_GalaxyLeagueReward));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_GALAXY_LEAGUE_RESET, typeof(CS_GalaxyLeagueReset));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GALAXY_LEAGUE_RESET, typeof(SC_GalaxyLeagueReset));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GALAXY_AWAY_REWARD, typeof(SC_GalaxyAwayReward));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_GALAXY_RANK, typeof(CS_GalaxyRank));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GALAXY_RANK, typeof(SC_GalaxyRank));
		// SC_PREPARE_DAILY_EVENT maps to SC_PrepareDailyEvent, whose name differs from the command.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_PREPARE_DAILY_EVENT, typeof(SC_PrepareDailyEvent));

		// Globe, gift box and buff commands. SC_UPDATE_GLOBE, SC_UPDATE_GIFTBOX, SC_BUFF and
		// SC_BUFF_LIST have no CS_ entries.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_GLOBE, typeof(SC_UpdateGlobe));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_SHOP_GLOBE, typeof(CS_ShopGlobe));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SHOP_GLOBE, typeof(SC_ShopGlobe));

		m_MsgTypeDic.Add(MSG_COMMAND.SC_USE_GIFTBOX, typeof(SC_UseGiftBox));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_GIFTBOX, typeof(SC_UpdateGiftBox));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_USE_GIFTBOX, typeof(CS_UseGiftBox));

		m_MsgTypeDic.Add(MSG_COMMAND.SC_BUFF, typeof(SC_Buff));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_BUFF_LIST, typeof(SC_BuffList));
		
		m_MsgTypeDic.Add(MSG_COMMAND.SC_LOVE_LIST, typeof(SC_LoveList));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_LOVE_EVENT, typeof(SC_LoveEvent));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_LOVE_RESULT, typeof(CS_LoveResult));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_LOVE_RESULT, typeof(SC_LoveResult));

		// SC_UPDATE_BOSSMILEAGE maps to SC_UpdateBossMileage, whose name differs from the command.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_UPDATE_BOSSMILEAGE, typeof(SC_UpdateBossMileage));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_REQUEST_BOSSMILEAGE, typeof(CS_RequestBossMileage));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_EVENT_SCOUT_INFO, typeof(SC_EventScoutInfo));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_EVENT_SCOUT_INFO, typeof(CS_EventScoutInfo));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_BUY_EVENT_SCOUT, typeof(CS_BuyEventScout));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_BUY_EVENT_SCOUT, typeof(SC_BuyEventScout));
		// SC_SKILLUSE_ITEMGACHA maps to SC_SkillUse_ItemGacha, whose name differs from the command.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SKILLUSE_ITEMGACHA, typeof(SC_SkillUse_ItemGacha));

		// Arena commands come in CS_/SC_ pairs. The block also holds galaxy season reward,
		// maintenance, and two colosseum and profile entries whose class names contain
		// underscores.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ARENA_INFO, typeof(CS_ArenaInfo));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ARENA_INFO, typeof(SC_ArenaInfo));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ARENA_TARGET_INFO, typeof(CS_ArenaTargetInfo));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ARENA_TARGET_INFO, typeof(SC_ArenaTargetInfo));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ARENA_MATCH_START, typeof(CS_ArenaMatchStart));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ARENA_MATCH_START, typeof(SC_ArenaMatchStart));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ARENA_MATCH_COMPLETE, typeof(CS_ArenaMatchComplete));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ARENA_MATCH_COMPLETE, typeof(SC_ArenaMatchComplete));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ARENA_REFRESH, typeof(CS_ArenaRefresh));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ARENA_REFRESH, typeof(SC_ArenaRefresh));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ARENA_DUMMY_LOAD, typeof(CS_ArenaDummyLoad));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ARENA_DUMMY_LOAD, typeof(SC_ArenaDummyLoad));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_GALAXY_SEASON_REWARD, typeof(CS_GalaxySeasonReward));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GALAXY_SEASON_REWARD, typeof(SC_GalaxySeasonReward));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MAINTENANCE, typeof(SC_Maintenance));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_COLOSSEUM_REMAIN_COUNT, typeof(SC_Colosseum_RemainCount));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_PROFILE_LEADER_BOARD, typeof(SC_Profile_LeaderBoard));

		// GC keys map to classes that keep the underscores of the command, such as
		// SC_GC_Change_Value.
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GC_CHANGE_VALUE, typeof(SC_GC_Change_Value));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_GC_COMPLETE, typeof(CS_GC_Complete));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_GC_COMPLETE, typeof(SC_GC_Complete));

		// CS_SPEED_CHECK has no SC_ entry.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_SPEED_CHECK, typeof(CS_SpeedCheck));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_ITEM_LOCK, typeof(CS_ItemLock));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ITEM_LOCK, typeof(SC_ItemLock));

		// SC_CARD_COUNT maps to SC_Card_Count with an underscore. CS_MANAGER_INFO has no SC_ entry
		// here.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_CARD_LIST, typeof(CS_CardList));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_CARD_LIST, typeof(SC_CardList));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_CARD_COUNT, typeof(SC_Card_Count));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_MANAGER_INFO, typeof(CS_ManagerInfo));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_SPECIAL_ENCHANT, typeof(CS_SpecialEnchant));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SPECIAL_ENCHANT, typeof(SC_SpecialEnchant));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_MATCH_PACKAGE, typeof(CS_MatchPackage));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MATCH_PACKAGE, typeof(SC_MatchPackage));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_DEFAULT_PACKAGE, typeof(CS_DefaultPackage));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_DEFAULT_PACKAGE, typeof(SC_DefaultPackage));
		// CS_LOADINGCOMPLETE has no SC_ entry, and it has no underscore between words while the
		// class is CS_LoadingComplete.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_LOADINGCOMPLETE, typeof(CS_LoadingComplete));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_SERVERDATE, typeof(CS_ServerDate));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SERVERDATE, typeof(SC_ServerDate));

		// CS_JUST_ENCHANT maps to CS_Just_Enchant and has no SC_ entry. The shop match list pair
		// maps to CS_ShopMatch_List and SC_ShopMatch_List.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_JUST_ENCHANT, typeof(CS_Just_Enchant));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_SHOP_MATCH, typeof(CS_ShopMatch));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SHOP_MATCH, typeof(SC_ShopMatch));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_SHOP_MATCH_LIST, typeof(CS_ShopMatch_List));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SHOP_MATCH_LIST, typeof(SC_ShopMatch_List));

		// The keys read QUIE while the classes are CS_QuietReward and SC_QuietReward, so a search
		// on one spelling misses the other.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_QUIE_REWARD, typeof(CS_QuietReward));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_QUIE_REWARD, typeof(SC_QuietReward));

		// Bulletin board keys map to classes that keep BBS in capitals and use underscores between
		// words, such as CS_BBS_List_Best.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_BBS_LIST_BEST, typeof(CS_BBS_List_Best));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_BBS_LIST_BEST, typeof(SC_BBS_List_Best));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_BBS_LIST, typeof(CS_BBS_List));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_BBS_LIST, typeof(SC_BBS_List));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_BBS_DEL, typeof(CS_BBS_Del));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_BBS_DEL, typeof(SC_BBS_Del));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_BBS_ADD, typeof(CS_BBS_Add));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_BBS_ADD, typeof(SC_BBS_Add));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_BBS_RECOMMEND, typeof(CS_BBS_Recommend));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_BBS_RECOMMEND, typeof(SC_BBS_Recommend));

		m_MsgTypeDic.Add(MSG_COMMAND.CS_BUY_VIP_STORE, typeof(CS_BuyVipStore));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_BUY_VIP_STORE, typeof(SC_BuyVipStore));

		// CS_ITEM_COMBINE maps to CS_Item_Combine, following the Item_ naming of the inventory
		// block above.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_ITEM_COMBINE, typeof(CS_Item_Combine));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_ITEM_COMBINE, typeof(SC_Item_Combine));

		// SC_CHARACTER_CHAIN_LIST has no CS_ entry.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_CHARACTER_CHAIN, typeof(CS_CharacterChain));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_CHARACTER_CHAIN, typeof(SC_CharacterChain));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_CHARACTER_CHAIN_LIST, typeof(SC_CharacterChainList));
		
		m_MsgTypeDic.Add(MSG_COMMAND.CS_MINI_COLLECTION,			typeof(CS_MiniCollection));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_MINI_COLLECTION,			typeof(SC_MiniCollection));

		// Channel and talk commands. C2C_TALK uses a C2C_ prefix and maps to C2C_Talk, and
		// CS_SET_CLUB and SC_TALK_IGNORE have no partner keys.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_CHANNEL_JOIN,					typeof(CS_Channel_Join));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_CHANNEL_JOIN,					typeof(SC_Channel_Join));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_CHANNEL_DISCONNECT,				typeof(CS_Channel_Disconnect));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_CHANNEL_DISCONNECT,				typeof(SC_Channel_Disconnect));
		m_MsgTypeDic.Add(MSG_COMMAND.C2C_TALK,					typeof(C2C_Talk));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_TALK_SWITCH,			typeof(CS_Talk_Switch));
		m_MsgTypeDic.Add(MSG_COMMAND.CS_SET_CLUB,				typeof(CS_Set_Club));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_TALK_IGNORE,			typeof(SC_Talk_Ignore));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_SYSTEM_MESSAGE,				typeof(SC_System_Message));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_TALK_SWITCH,			typeof(SC_Talk_Switch));
		// S2S_SYSTEM_CHANNEL_MESSAGE and SC_SYSTEM_MESSAGE are distinct keys and map to
		// distinct classes. Do not merge them.
		m_MsgTypeDic.Add(MSG_COMMAND.S2S_SYSTEM_CHANNEL_MESSAGE,			typeof(SC_System_Channel_Message));
		
		// Last pair added. A new command needs its own line with a key not used above, or the
		// constructor throws when it reaches the repeat.
		m_MsgTypeDic.Add(MSG_COMMAND.CS_VIP_STORE_BUYABLE,			typeof(CS_VipStoreBuyable));
		m_MsgTypeDic.Add(MSG_COMMAND.SC_VIP_STORE_BUYABLE,			typeof(SC_VipStoreBuyable));
	}
}
