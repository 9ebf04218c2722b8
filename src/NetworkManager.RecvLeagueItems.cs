/*
 * Applies server replies for the PVP league and arena, spirit stone items, buffs, affection,
 * packages, event schedules and the VIP store to client state and UI. Each OnRecv handler copies
 * message fields into singleton managers, then refreshes whichever screen is loaded, usually after
 * a null check on its instance. List messages carry fixed-size records after the header in
 * m_RecvBuf, starting at attachedInfoStartOffset. Those handlers read record i at start + i * size
 * and stop at the first record that IsAttachedInfoInRange says would run past the buffer.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using UnityEngine;

public partial class NetworkManager : SingletonBehaviour<NetworkManager> {
    #region Member Variables

	#endregion
	
	#region Recv Message

	// Galaxy
	private void OnRecv_SC_GalaxyInfoError(SC_GalaxyInfoError msg)
	{
		// Error codes 1 to 3 each pick a localization key; any other code leaves the string empty,
		// so no notice opens.
		string strLogMessage = string.Empty;
		if (msg.error_code == 1)
		{
			strLogMessage = "ui_pvp_setting_surpport_error";
		}
		else if (msg.error_code == 2)
		{
			strLogMessage = "ui_pvp_setting_deck_error";
		}
		else if (msg.error_code == 3)
		{
			strLogMessage = "ui_pvp_setting_tonerment_error";
		}

		if (!string.IsNullOrEmpty(strLogMessage))
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_pvp_setting_error_title", strLogMessage, null, null, false);
		}

	}

	private void OnRecv_SC_GalaxyMatchStart(SC_GalaxyMatchStart msg)
	{
		// Codes 1 and 3 pass BackPVPLeagueScene to the notice, while codes 2 and 4 pass null; any
		// other code counts as a successful start.
		if (1 == msg.error_code)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(BackPVPLeagueScene, "ui_pvp_reset_error_title", "ui_friend_server_error", null, null, false);
		}
		else if (2 == msg.error_code)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, string.Empty, "ui_pvp_battleball_shortage_error", null, null, false);
		}
		else if (3 == msg.error_code)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(BackPVPLeagueScene, "ui_pvp_reset_error_title", "ui_pvp_initialization_start_fail", null, null, false);
		}
		else if (4 == msg.error_code)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_pvp_reset_error_title", "ui_pvp_initialization_situation_fail", null, null, false);
		}
		else
		{
			// On success the spirit stone the server promises for a win is stored as battle reward
			// data before the team formation view starts the game.
			Singleton<BattleInfo>.Instance.SetBattleRewardID(0, 1, msg.if_you_win_you_will_get_this_spirit_stone, 0, 0, 0, 0);
			MenuMain.instance.teamformationView.OnGameStart();
		}
	}

	/// <summary>
	/// Steps back from the current menu, then asks the server for fresh galaxy info so the league
	/// screen is rebuilt from server state.
	/// </summary>
	private void BackPVPLeagueScene()
	{
		MenuMain.instance.onGotoBack();
		CS_GalaxyInfo csGalaxyInfo = new CS_GalaxyInfo();
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(csGalaxyInfo);
	}

	private void OnRecv_SC_GalaxyMatchComplete(SC_GalaxyMatchComplete msg)
	{
		// The pending failed-completion state in MatchManager is reset before the error check, so
		// even an ignored error 2 reply clears it.
		Singleton<MatchManager>.Instance.InitSendFailCompleteMsg();
		if (2 == msg.error_code)
		{
			return;
		}
		
		// A new message object is stored rather than msg itself, holding only the four fields the
		// league manager reads later.
		Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg = new SC_GalaxyMatchComplete();
		Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.earn_exp = msg.earn_exp;
		Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.earn_gp = msg.earn_gp;
		Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.match_reward_item_id = msg.match_reward_item_id;
		Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.error_code = msg.error_code;

		Singleton<CashPriceManager>.Instance.PrevPlayedMatchType = 2;
	}

	private void OnRecv_SC_GalaxyLeagueComplete(SC_GalaxyLeagueComplete msg)
	{
		// 리그 완료 회수를 받자마자 리셋하는 일이 있으므로 정보를 넘겨주자
		Singleton<PVPLeagueManager>.Instance.LeagueCompleteMsg = new SC_GalaxyLeagueComplete();
		// The LeagueComplete flag is set next to the stored copy, and the PVP sub-scene shows the
		// reward popup from them when it is loaded.
		Singleton<PVPLeagueManager>.Instance.LeagueComplete = true;
		Singleton<PVPLeagueManager>.Instance.LeagueCompleteMsg.earn_gold = msg.earn_gold;
		Singleton<PVPLeagueManager>.Instance.LeagueCompleteMsg.earn_score = msg.earn_score;
		Singleton<PVPLeagueManager>.Instance.LeagueCompleteMsg.final_league = msg.final_league;
		Singleton<PVPLeagueManager>.Instance.LeagueCompleteMsg.league_reward_item_id = msg.league_reward_item_id;
		Singleton<PVPLeagueManager>.Instance.LeagueCompleteMsg.pvp_score = msg.pvp_score;
		Singleton<PVPLeagueManager>.Instance.LeagueCompleteMsg.earn_match_score = msg.earn_match_score;

		if (null != SubSceneManager.Instance)
		{
			SubScene subScene = SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.PVP);
			if (null != subScene)
			{
				// The cast needs the loaded PVP sub-scene to be a SubScene_PVP; otherwise it
				// throws InvalidCastException.
				SubScene_PVP pvpScene = (SubScene_PVP)subScene;
				pvpScene.SetShowLeagueRewardPopup();
			}
		}
	}

	private void OnRecv_SC_GalaxyLeagueReset(SC_GalaxyLeagueReset msg)
	{
		// The reset time and the -1 markers for the previous score and stage are written before
		// the error check, so they apply even when the reply carries error 1 or 2.
		Singleton<PVPLeagueManager>.Instance.RemainResetTime = msg.remain_reset_time;
		Singleton<PVPLeagueManager>.Instance.PrevEnterScore = -1;
		Singleton<PVPLeagueManager>.Instance.PrevEnterStage = -1;

		if (1 == msg.error_code)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, string.Empty, "ui_pvp_reset_error", null, null, false);
		}
		else if (2 == msg.error_code)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_pvp_reset_fail_title", "ui_pvp_reset_fail", null, null, false);
		}
	}

	private void OnRecv_SC_GalaxyAwayReward(SC_GalaxyAwayReward msg)
	{
		// Works like the league-complete handler: a flag plus a trimmed copy that the PVP
		// sub-scene reads when it shows the away-win popup.
		Singleton<PVPLeagueManager>.Instance.AwayRewardMsg = new SC_GalaxyAwayReward();
		Singleton<PVPLeagueManager>.Instance.AwayReward = true;
		Singleton<PVPLeagueManager>.Instance.AwayRewardMsg.away_win_cnt = msg.away_win_cnt;
		Singleton<PVPLeagueManager>.Instance.AwayRewardMsg.total_gold_reward = msg.total_gold_reward;

		SubScene subScene = SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.PVP);
		if (null != subScene)
		{
			SubScene_PVP pvpScene = (SubScene_PVP)subScene;
			pvpScene.SetShowAwayWinPopup();
		}
	}

	// Spirit Stone
	private void OnRecv_SC_Item_Add(SC_Item_Add msg)
	{
		// Wraps the received item in a SpiritStone, adds it to the inventory, and tells the
		// management screen if that screen exists.
		Singleton<SpiritStoneInventory>.Instance.AddSpiritStone(new SpiritStone(msg.item));

		if (null != SpiritStoneManageMain.Instance)
			SpiritStoneManageMain.Instance.OnRecvDel();
	}

	private void OnRecv_SC_Item_Update(SC_Item_Update msg)
	{
		// Updates the stone with the matching sid in place; an sid missing from the inventory is
		// ignored.
		SpiritStone spiritStone = Singleton<SpiritStoneInventory>.Instance.GetSpiritStone(msg.item.sid);
		if (null != spiritStone)
		{
			spiritStone.SetData(msg.item);
		}
	}

	private void OnRecv_SC_Item_Remove(SC_Item_Remove msg)
	{
		Singleton<SpiritStoneInventory>.Instance.RemoveSpiritStone(msg.sid);
	}

	private void OnRecv_SC_Item_Combine(SC_Item_Combine msg)
	{
		// Result 7 opens the gold-shortage notice, and every other nonzero result opens the
		// generic server-error box; both return before the combine tab is notified.
		if(msg.result != 0)
		{
			Debug.Log(string.Format("Error Code - {0}", msg.result));
			if (7 == msg.result)
				MsgBoxManager.Instance.MsgBoxNotice.OpenShortageGoldNotice(MsgBoxManager.Instance.MsgBoxYN, "ui_ch_upg_run_fail_buy_title", "ui_ch_upg_run_fail_buy");
			else
				MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_item_combine_title", "ui_friend_server_error", null, null, false);

			return;
		}

		// The new stone is looked up in the inventory by new_sid and passed to the combine tab as
		// found, which may be null.
		SpiritStone newSpiritStone = Singleton<SpiritStoneInventory>.Instance.GetSpiritStone(msg.new_sid);

		if (null != SSCombineTab.Instance)
			SSCombineTab.Instance.OnRecvCombine(newSpiritStone);
	}

	private void OnRecv_SC_Item_List(SC_Item_List msg, int attachedInfoStartOffset)
	{
		// A list sent at login replaces the inventory; other lists are appended to what is already
		// held.
		if (msg.login_send)
		{
			Singleton<SpiritStoneInventory>.Instance.Clear();
		}

		int dataSize = CNetConverter.GetSize<BasicItem>();
		for (int i = 0; i < msg.count; ++i)
		{
			// For example, with a start offset of 16 and 24-byte records, record 2 is read at 16 +
			// 2 * 24 = 64.
			int offset = attachedInfoStartOffset + (i * dataSize);
			if (!IsAttachedInfoInRange(offset, dataSize))
				break;

			BasicItem basicItem = CNetConverter.ByteArrayToObject<BasicItem>(m_RecvBuf, offset);
			Singleton<SpiritStoneInventory>.Instance.AddSpiritStone(new SpiritStone(basicItem));
		}

		// IsInit is set only for lists that are not marked login_send.
		if (!msg.login_send)
		{
			Singleton<SpiritStoneInventory>.Instance.IsInit = true;
		}

		if (null != SpiritStonePopup.Instance)
		{
			SpiritStonePopup.Instance.OnRecvSpiritStoneList();
		}
	}

	private void OnRecv_SC_Item_Sell(SC_Item_Sell msg)
	{
		// On a nonzero result the code only logs and returns, so the sell tab is told only about
		// successful sales.
		if (msg.result != 0)
		{
			Debug.Log(string.Format("Error Code - {0}", msg.result));
            return;
		}

		if (null != SSSellTab.Instance)
			SSSellTab.Instance.OnRecvSell();
	}

	private void OnRecv_SC_Item_Enchant(SC_Item_Enchant msg)
	{
		if (msg.result != 0)
		{
			Debug.Log(string.Format("Error Code - {0}", msg.result));
			// Only results 4 and 1001 return early. Any other nonzero result still reaches the
			// enchant popup, which gets the whole message, and the mission reward check.
			if (4 == msg.result)
			{
				MsgBoxManager.Instance.MsgBoxNotice.OpenShortageGoldNotice(MsgBoxManager.Instance.MsgBoxYN, "ui_item_none_gold", "ui_item_none_gold_enc_caution");
				return;
			}
			else if (1001 == msg.result)
			{
				MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_item_justenc_notenough", "ui_item_justenc_notenough_info", null, null, false);
				return;
			}
		}

		if (null != SSEnchantPopupUI.Instance)
			SSEnchantPopupUI.Instance.OnRecvEnchant(msg);

		// The mission reward popup is shown only while the main menu exists.
		if (null != MenuMain.instance) 
			Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
	}

	private void OnRecv_SC_Item_Equip(SC_Item_Equip msg)
	{
		if(msg.result != 0)
		{
			Debug.Log(string.Format("Error Code - {0}", msg.result));
            return;
        }

		if (null != SpiritStoneManageMain.Instance)
			SpiritStoneManageMain.Instance.OnRecvEquip();
	}

	private void OnRecv_SC_Item_Evol(SC_Item_Evol msg)
	{
		if(msg.result != 0)
		{
			// Result 4 also opens the gold-shortage notice; every failure is then logged and
			// returns before the evolution reward box.
			if (4 == msg.result)
				MsgBoxManager.Instance.MsgBoxNotice.OpenShortageGoldNotice(MsgBoxManager.Instance.MsgBoxYN, "ui_item_none_gold", "ui_item_none_gold_evol_caution");

			Debug.Log(string.Format("Error Code - {0}", msg.result));
			return;
		}

		// On success the evolved stone is looked up by item_sid and shown in the evolution reward
		// box.
		MsgBoxManager.Instance.MsgBoxReward.OpenSpiritStoneEvolution(Singleton<SpiritStoneInventory>.Instance.GetSpiritStone(msg.item_sid));
	}

	private void OnRecv_SC_Item_Count(SC_Item_Count msg)
	{
		Singleton<SpiritStoneInventory>.Instance.CurSpiritStoneCnt = msg.count;
	}
	
	// Daily Attendance Event
	private void OnRecv_SC_PrepareDailyEvent(SC_PrepareDailyEvent msg)
	{
		// The remaining seconds are stored as sent and also turned into a local end time below, so
		// later checks can compare against DateTime.Now.
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.DailyLogin = msg.turn;
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.DailyLoginXml = msg.using_resource;
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.RemainDailyTime = msg.remain_this_event;

		// 이벤트가 끝니는 로컬 시간을 계산
		SingletonBehaviour<PlayerAssetManager>.Instance.EndDailyEvent = DateTime.Now.AddSeconds(msg.remain_this_event);
	}

	// UpdateGlobe
	private void OnRecv_SC_UpdateGlobe(SC_UpdateGlobe msg)
	{
		SingletonBehaviour<PlayerAssetManager>.Instance.Globe = msg.globe;
		SingletonBehaviour<PlayerAssetManager>.Instance.Globe_RemainRefill_Time = msg.remain_next_refill_time;
	}

	// UpdateGiftBox
	private void OnRecv_SC_UpdateGiftBox(SC_UpdateGiftBox msg)
	{
		Singleton<CashPriceManager>.Instance.OnUpdateGiftBox(msg);
		// The gift box counts are always updated, but the widget is refreshed only while the main
		// page is showing.
		if (null != MenuMain.instance && MenuMain.instance.CurPage == eMAINPAGE.MAIN)
		{
			MenuMain.instance.GiftBox.Refresh();
		}
	}

	// SC_UseGiftBox
	private void OnRecv_SC_UseGiftBox(SC_UseGiftBox msg)
	{
		// Only a zero result opens the gift result box, with the reward type cast from msg.type.
		if (msg.result == 0 && null != MsgBoxManager.Instance)
		{
			MsgBoxManager.Instance.MsgBoxReward.OpenGiftResult((eRewardType)msg.type, msg.value);
		}
	}
	
	// SC_Buff
	private void OnRecv_SC_Buff(SC_Buff msg)
	{
		// type - 0 : add buff, 1 : update, 2 : remove
		if (msg.type == 0)
		{
			// add
			BasicBuffInfo basicBuff = SingletonBehaviour<PlayerAssetManager>.Instance.GetBasicBuffInfo(msg.buff.buff_id);
			// Any buff already held under this buff_id is removed first, so an add never leaves
			// two entries for one buff.
			if (basicBuff != null)
			{
				SingletonBehaviour<PlayerAssetManager>.Instance.BuffList.Remove(basicBuff);
			}
			
			// The remaining seconds become a local end time, for example remain_time 3600 gives an
			// EndTime one hour after receipt.
			BasicBuffInfo newBuffInfo = new BasicBuffInfo();
			newBuffInfo.BuffInfo = msg.buff;
			newBuffInfo.EndTime = DateTime.Now.AddSeconds(msg.buff.remain_time);
			SingletonBehaviour<PlayerAssetManager>.Instance.BuffList.Add(newBuffInfo);
		}
		else if (msg.type == 1)
		{
			// update
			BasicBuffInfo basicBuff = SingletonBehaviour<PlayerAssetManager>.Instance.GetBasicBuffInfo(msg.buff.buff_id);
			// An update for a buff_id that is not in the list is ignored rather than added.
			if (basicBuff != null)
			{
				basicBuff.BuffInfo = msg.buff;
				basicBuff.EndTime = DateTime.Now.AddSeconds(msg.buff.remain_time);
			}
		}
		else if (msg.type == 2)
		{
			// remove
			BasicBuffInfo basicBuff = SingletonBehaviour<PlayerAssetManager>.Instance.GetBasicBuffInfo(msg.buff.buff_id);
			if (basicBuff != null)
			{
				SingletonBehaviour<PlayerAssetManager>.Instance.BuffList.Remove(basicBuff);
			}
		}
		
		// This runs for every type, including values other than 0, 1 and 2, which change nothing
		// in the list.
		SingletonBehaviour<PlayerAssetManager>.Instance.UpdateBuffItem();
	}
	
	// SC_BuffList
	private void OnRecv_SC_BuffList(SC_BuffList msg, int attachedInfoStartOffset)
	{
		// The whole buff list is rebuilt from this message, so buffs missing from it are dropped.
		SingletonBehaviour<PlayerAssetManager>.Instance.BuffList.Clear();
	
		int dataSize = CNetConverter.GetSize<BasicBuff>();
		for (int i = 0; i < msg.buff_count; ++i)
		{
			int offset = attachedInfoStartOffset + (i * dataSize);
			if (!IsAttachedInfoInRange(offset, dataSize))
				break;

			BasicBuff buffInfo = CNetConverter.ByteArrayToObject<BasicBuff>(m_RecvBuf, offset);
			
			BasicBuffInfo buffListInfo = new BasicBuffInfo();
			buffListInfo.BuffInfo = buffInfo;
			buffListInfo.EndTime = DateTime.Now.AddSeconds(buffInfo.remain_time);
			SingletonBehaviour<PlayerAssetManager>.Instance.BuffList.Add(buffListInfo);
		}

		SingletonBehaviour<PlayerAssetManager>.Instance.UpdateBuffItem();
	}

    private void OnRecv_SC_LoveList(SC_LoveList msg, int attachedInfoStartOffset)
    {
        // The pending affection card and id are zeroed along with the list; OnRecv_SC_LoveEvent
        // sets them again.
        SingletonBehaviour<PlayerAssetManager>.Instance.TeamAffectionCard = 0;
        SingletonBehaviour<PlayerAssetManager>.Instance.TeamAffectionId = 0;
        SingletonBehaviour<PlayerAssetManager>.Instance.m_TeamAffectionList.Clear();
       
        int dataSize = CNetConverter.GetSize<BasicLove>();
        for (int i = 0; i < msg.love_count; ++i)
        {
            int offset = attachedInfoStartOffset + (i * dataSize);
            if (!IsAttachedInfoInRange(offset, dataSize))
                break;

            BasicLove basicLove = CNetConverter.ByteArrayToObject<BasicLove>(m_RecvBuf, offset);

            BasicTeamAffection baicTeamAffection = new BasicTeamAffection(basicLove);

            // Entries are keyed by card_tid; the clear above means a resent list starts from an
            // empty collection.
            SingletonBehaviour<PlayerAssetManager>.Instance.m_TeamAffectionList.Add(baicTeamAffection.card_tid ,baicTeamAffection);
        }
    }

    private void OnRecv_SC_LoveEvent(SC_LoveEvent msg)
    {
        SingletonBehaviour<PlayerAssetManager>.Instance.TeamAffectionCard = msg.love_card_tid;
        SingletonBehaviour<PlayerAssetManager>.Instance.TeamAffectionId = msg.love_id;
    }

    private void OnRecv_SC_LoveResult(SC_LoveResult msg)
    {
        // 결과에 대한 처리 요청 사항 일단 존재하지 않음으로 패스 합니다.
    }
	
	// 보스 시련
	private void OnRecv_SC_UpdateBossMileage(SC_UpdateBossMileage msg)
	{
		// Boss open state, points and icon are stored as sent, with no UI refresh here.
		SingletonBehaviour<PlayerAssetManager>.Instance.IsBossOpen = msg.isOpen;
		SingletonBehaviour<PlayerAssetManager>.Instance.BossPoint = msg.value;
		SingletonBehaviour<PlayerAssetManager>.Instance.BossPointIcon = msg.icon;
	}
	
	// 영매석 제작
	private void OnRecv_SC_SkillUse_ItemGacha(SC_SkillUse_ItemGacha msg)
	{
		// The produced stone id is kept only while the management screen exists; otherwise it is
		// dropped.
		if (null != ManagementMain.Instance)
		{
			ManagementMain.Instance.SpiritStoneProduceID = msg.item_id;
		}
	}

	// PVP Arena
	private void OnRecv_SC_ArenaInfo(SC_ArenaInfo msg, int attachedInfoStartOffset)
	{
		// The arena manager parses the attached records itself from the given offset, before the
		// PVP sub-scene is refreshed.
		Singleton<PVPArenaManager>.Instance.SetPVPArenaInfo(msg, attachedInfoStartOffset);

		if (null != SubSceneManager.Instance)
		{
			SubScene subScene = SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.PVP);
			if (null != subScene)
			{
				SubScene_PVP pvpScene = (SubScene_PVP)subScene;
				pvpScene.UpdatePVPArenaInfo();
			}
			else
			{
				Debug.Log("Unloaded PVP Scene");
			}
		}
	}

	private void OnRecv_SC_ArenaTargetInfo(SC_ArenaTargetInfo msg)
	{
		Singleton<PVPArenaManager>.Instance.SetPVPArenaTargetInfo(msg);
	}

	private void OnRecv_SC_ArenaMatchStart(SC_ArenaMatchStart msg)
	{
		// Error 1 opens a notice; any other code starts the game from the team formation view.
		if (1 == msg.error_code)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_pvp_arena_title", "ui_battleresult_love_error", null, null, false);
		}
		else
		{
			MenuMain.instance.teamformationView.OnGameStart();
		}
	}
	
	private void OnRecv_SC_ArenaMatchComplete(SC_ArenaMatchComplete msg)
	{
		// Mirrors the galaxy completion handler, except that error 3 is the one skipped and gold
		// earned is also stored.
		Singleton<MatchManager>.Instance.InitSendFailCompleteMsg();
		if (3 == msg.error_code)
		{
			return;
		}

		Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg = new SC_ArenaMatchComplete();
		Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_exp = msg.earn_exp;
		Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_gp = msg.earn_gp;
		Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_gold = msg.earn_gold;
		Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.error_code = msg.error_code;

		Singleton<CashPriceManager>.Instance.PrevPlayedMatchType = 2;
	}

	private void OnRecv_SC_ArenaRefresh(SC_ArenaRefresh msg)
	{
	}

	private void OnRecv_SC_ArenaDummyLoad(SC_ArenaDummyLoad msg)
	{
		// Checksum 0 sends the failed completion, as the win form when error_code is 0 and as the
		// lose form otherwise. Checksum 1 restarts the resend coroutine by name, and any other
		// value does nothing.
		if (0 == msg.client_checksum)
		{
			if (0 == msg.error_code)
			{
				Singleton<MatchManager>.Instance.SendCompleteFailMsgGalaxyArena();
			}
			else
			{
				Singleton<MatchManager>.Instance.SendCompleteFailMsgGalaxyArenaLose();
			}
		}
		else if (1 == msg.client_checksum)
		{
			StartCoroutine("ReSendMsgCoroutine");
		}
	}

	// Leader Board
	private void OnRecv_SC_Profile_LeaderBoard(SC_Profile_LeaderBoard msg)
	{
		// msg.value[0] is submitted to each leaderboard service the player is signed in to; the
		// two checks are independent, so both can receive it.
		if (GooglePlayManager.Instance.getGooglePlayServiceSigned() == true) {
			GooglePlayManager.Instance.setGooglePlayServiceSubmit (GooglePlayManager.BOARD_TYPE_LEADERBOARD, GooglePlayManager.LEADERBOARD_ID, msg.value [0]);
		}

		if (GameCenterManager.Instance.IsGameCenterSigned() == true) {
			GameCenterManager.Instance.SetLeaderBoard(GameCenterManager.LEADERBOARD_ID, msg.value [0]);
		}
	}

	private void OnRecv_SC_GC_Change_Value(SC_GC_Change_Value msg)
	{
		GooglePlayManager.Instance.OnEvent (msg.type, msg.value);
	}

	private void OnRecv_SC_GC_Complete(SC_GC_Complete msg)
	{
		Debug.Log(string.Format("SC_GC_Complete result - {0}", msg.result));
	}

	private void OnRecv_SC_Maintenance(SC_Maintenance msg)
	{
		// The new item is kept across scene loads so the maintenance notice outlives scene
		// changes.
		GameObject maintenanceItem = Instantiate(Resources.Load("Prefab/Main/MaintenanceItem")) as GameObject;
		DontDestroyOnLoad(maintenanceItem);

		UIAnchor[] anchors = NGUITools.FindActive<UIAnchor>();
		if(anchors.Length != 0)
		{
			// An earlier notice under the first active anchor is destroyed first. The new one is
			// not parented yet, so it cannot be found here and at most one stays under that
			// anchor.
			CMaintenanceItem maintenanceComponent = anchors[0].transform.GetComponentInChildren<CMaintenanceItem>();
			if(maintenanceComponent != null)
				Destroy(maintenanceComponent.gameObject);
			
			maintenanceItem.transform.parent = anchors[0].transform;
			// The notice sits 400 units up and 240 back from the anchor at unit scale; without an
			// active anchor it stays unparented at its prefab transform.
			maintenanceItem.transform.localPosition = Vector3.up * 400.0f + Vector3.back * 240.0f;
			maintenanceItem.transform.localScale = Vector3.one;
		}

		maintenanceItem.GetComponent<CMaintenanceItem>().SetMaintenance(msg);
	}

	private void OnRecv_SC_SpecialEnchant(SC_SpecialEnchant msg, int attachedInfoStartOffset)
	{
		if (msg.error_code == 0)
		{
			// A zero error code goes to the upgrade tab when it exists; any other code opens the
			// training-failure notice.
			if (null != UpgradeTap.Instance)
				UpgradeTap.Instance.OnRecvUpgrade(msg);
		}
		else
		{
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_guide_special_training_fail_title", "ui_guide_special_training_fail", null, null, false);
        }
	}

    private void OnRecv_SC_MatchPackage(SC_MatchPackage msg)
    {
		// A package value of 0 opens nothing.
		if (msg.package != 0 && null != MenuMain.instance)
		{
			MsgBoxDailyackageExt.OpenSafe(MenuMain.instance.MsgBoxDailyPackage, msg.package);
		}
    }

	private void OnRecv_SC_DefaultPackage(SC_DefaultPackage msg)
	{
		// inputIndex picks the slot that feeds the monthly fields. It is 0 unless slot 0 holds 12,
		// in which case slot 0 feeds the one-year fields and the monthly fields come from slot 2.
		int inputIndex = 0;
		if (msg.package[0] == 12)
		{
			// 연회원 HUD에서 사용할 정보. 서버의 요청으로 패키지 id가 0번지에 넘어옵니다.
			inputIndex = 2;
			Singleton<CashPriceManager>.Instance.OneYearPackageID = msg.package[0];
			Singleton<CashPriceManager>.Instance.OneYearPackageEndTime = DateTime.Now.AddSeconds(msg.remain_time[0]);
			Singleton<CashPriceManager>.Instance.OneYearPackageRemainCnt = msg.package_remain_buy_cnt[0];
		}

		Singleton<CashPriceManager>.Instance.MonthlyPackageID = msg.package[inputIndex];
		Singleton<CashPriceManager>.Instance.MonthlyPackageEndTime = DateTime.Now.AddSeconds(msg.remain_time[inputIndex]);
		Singleton<CashPriceManager>.Instance.MonthlyPackageRemainCnt = msg.package_remain_buy_cnt[inputIndex];

		// Slot 1 always feeds the bonus fields. For example, packages {12, 5, 7} give one-year 12,
		// bonus 5 and monthly 7, while {3, 5, 7} give monthly 3 and bonus 5.
		Singleton<CashPriceManager>.Instance.BonusPackageID = msg.package[1];
		Singleton<CashPriceManager>.Instance.BonusPackageEndTime = DateTime.Now.AddSeconds(msg.remain_time[1]);
		Singleton<CashPriceManager>.Instance.BonusPackageRemainCnt = msg.package_remain_buy_cnt[1];

		if (OptionManager.Instance.IsReviewServer)
		{
			int superbPackageIndex = -1;
			int legendPackageIndex = -1;
			// Only the first slot holding 10 and the first holding 11 are kept, since each index
			// is set only while still -1; for example {10, 10, 11} gives indexes 0 and 2.
			for(int packageIndex = 0; packageIndex < msg.package.Length; ++packageIndex)
			{
				if(msg.package[packageIndex] == 10 && superbPackageIndex == -1)
				{
					superbPackageIndex = packageIndex;
				}
				else if(msg.package[packageIndex] == 11 && legendPackageIndex == -1)
				{
					legendPackageIndex = packageIndex;
				}
			}

			if (superbPackageIndex != -1)
			{
				Singleton<CashPriceManager>.Instance.SuperbPackageID_ForReview = msg.package[superbPackageIndex];
				Singleton<CashPriceManager>.Instance.SuperbPackageEndTime_ForReview = DateTime.Now.AddSeconds(msg.remain_time[superbPackageIndex]);
				Singleton<CashPriceManager>.Instance.SuperbPackageRemainCnt_ForReview = msg.package_remain_buy_cnt[superbPackageIndex];
			}
			
			if (legendPackageIndex != -1)
			{
				Singleton<CashPriceManager>.Instance.LegendPackageID_ForReview = msg.package[legendPackageIndex];
				Singleton<CashPriceManager>.Instance.LegendPackageEndTime_ForReview = DateTime.Now.AddSeconds(msg.remain_time[legendPackageIndex]);
				Singleton<CashPriceManager>.Instance.LegendPackageRemainCnt_ForReview = msg.package_remain_buy_cnt[legendPackageIndex];
			}
		}

		if (null != MenuMain.instance && MenuMain.instance.CurPage == eMAINPAGE.MAIN)
		{
			MenuMain.instance.PackageNotice.Refresh();
		}

		// The first-purchase flag is true only for the value 1.
		Singleton<CashPriceManager>.Instance.IsBonusPackageFirstPurchase = (msg.bonus_package_first_buy == 1);
	}

	private void OnRecv_SC_ServerDate(SC_ServerDate msg, int attachedInfoStartOffset)
	{
		// The server time is built from its parts, and its offset from local time is kept for
		// later server-time calculations.
		m_ServerTime = new DateTime(msg.year, msg.month, msg.day, msg.hour, msg.minute, msg.second);
		m_ServerTimeSpan = m_ServerTime - DateTime.Now;
		
		// An offset under 30 seconds either way is treated as zero; for example, a server 20
		// seconds ahead gives TimeSpan.Zero, while 45 seconds ahead is kept.
		if (Math.Abs(m_ServerTimeSpan.TotalSeconds) < 30)
		{
			m_ServerTime = DateTime.Now;
			m_ServerTimeSpan = TimeSpan.Zero;
		}
		
		// Only the event dates of this message's schedule list are replaced; the records below are
		// appended after that removal.
		SingletonBehaviour<PlayerAssetManager>.Instance.RemoveEventDateInfo((eSCHEDULE)msg.list_num);

		int dataSize = CNetConverter.GetSize<BasicEventDate>();
		for (int i = 0; i < msg.count; ++i)
		{
			int offset = attachedInfoStartOffset + (i * dataSize);
			if (!IsAttachedInfoInRange(offset, dataSize))
				break;

			BasicEventDate eventDate = CNetConverter.ByteArrayToObject<BasicEventDate>(m_RecvBuf, offset);
			
			EventDate newDate = new EventDate();
			newDate.EventDateInfo = eventDate;
			// Start and end strings have trailing nulls trimmed before they are parsed as server
			// date-times.
			newDate.StartTime = Util.GetDateTimeByServer(Util.GetStringTrimNull(eventDate.start_date));
			newDate.EndTime = Util.GetDateTimeByServer(Util.GetStringTrimNull(eventDate.end_date));
			SingletonBehaviour<PlayerAssetManager>.Instance.EventDateList.Add(newDate);
		}

		switch ((eSCHEDULE)msg.list_num)
		{
		// Schedule NONE loads the special schedule sub-scene. GOLDSALE opens the gold page at once
		// when the shop submenu is showing and otherwise goes through the confirming call. Other
		// schedules only update the list.
		case eSCHEDULE.NONE:
			SubSceneManager.Instance.LoadSubScene(eSUBSCENE.SPECIAL_SCHEDULE, MenuMain.instance.AnchorTrans);
			break;
		case eSCHEDULE.GOLDSALE:
			if (null != MenuMain.instance)
			{
				if (MenuMain.instance.ShopSubMenu.IsShow)
					MenuMain.instance.ShopSubMenu.OpenBuyGoldPage();
				else
					MenuMain.instance.ConfirmOpenBuyGoldPage();
			}
			break;
		}
	}

	// VipStore
	private void OnRecv_SC_BuyVipStore(SC_BuyVipStore msg)
	{
		if (msg.error_code == 0)
		{
			if (null != MenuMain.instance && null != MenuMain.instance.MsgBoxVipStore)
			{
				// On success, selection type 0 plays a card animation and type 1 a stone
				// animation; the remaining count is updated for either type.
				if (msg.selection_type == 0)
				{
					// 카드 출력
					MenuMain.instance.MsgBoxVipStore.m_ShowEffect.StartCardAni(new InvenCard(0, msg.selection_goods_id, 1, 0, 0, 0, 0, 0, 0, 0, null, null, 0, 0, 0), null);
				}
				else if (msg.selection_type == 1)
				{
					// 스톤 출력
					MenuMain.instance.MsgBoxVipStore.m_ShowEffect.StartStoneAni(SingletonBehaviour<DBManager>.Instance.GetItem(msg.selection_goods_id), null);
				}
				
				MenuMain.instance.MsgBoxVipStore.UpdateRemainCnt(msg.vip_category_id, msg.remain_buyable_count);
			}
		}
		else if (msg.error_code == 4)
		{
			// Error 4 opens the stone-shortage popup and any other nonzero code the generic error
			// popup, each only while the VIP store box exists.
			if (null != MenuMain.instance && null != MenuMain.instance.MsgBoxVipStore)
			{
				MenuMain.instance.MsgBoxVipStore.OpenStoneShortagePopup();
			}
		}
		else
		{
			if (null != MenuMain.instance && null != MenuMain.instance.MsgBoxVipStore)
			{
				MenuMain.instance.MsgBoxVipStore.OpenErrorPopup();
			}
		}
	}
	
	/// <summary>
	/// Sends the buyable-count request; the reply is handled by OnRecv_SC_VipStoreBuyable, which
	/// rebuilds the counts and opens the store.
	/// </summary>
	public void ReqVipStoreBuyable()
	{
		CS_VipStoreBuyable req = new CS_VipStoreBuyable();
		ReqSendMsg(req);
	}

	private void OnRecv_SC_VipStoreBuyable(SC_VipStoreBuyable msg, int attachedInfoStartOffset)
	{
		// The reset countdown becomes a local end time, and the counts are cleared so categories
		// missing from this reply disappear.
		Singleton<CashPriceManager>.Instance.VipStoreResetTime = DateTime.Now.AddSeconds(msg.remain_reset_time);
		Singleton<CashPriceManager>.Instance.VipRemainBuyableCntDic.Clear();
		
		int dataSize = CNetConverter.GetSize<VipStoreBuyable>();
		for (int i = 0; i < msg.count; ++i)
		{
			int offset = attachedInfoStartOffset + (i * dataSize);
			if (!IsAttachedInfoInRange(offset, dataSize))
				break;

			VipStoreBuyable vipInfo = CNetConverter.ByteArrayToObject<VipStoreBuyable>(m_RecvBuf, offset);
			// The indexer overwrites by category_id, so a category sent twice keeps the later
			// count.
			Singleton<CashPriceManager>.Instance.VipRemainBuyableCntDic[vipInfo.category_id] = vipInfo.remain_buyable_count;
		}
		
		if (null != MenuMain.instance)
		{
			MsgBoxVipStoreExt.OpenSafe(MenuMain.instance.MsgBoxVipStore);
		}
	}

	private bool IsAttachedInfoInRange(int offset, int dataSize)
	{
		// True when a whole record fits: offset plus dataSize must not pass the buffer end. With a
		// 100-byte buffer and 20-byte records, offset 80 passes and 81 fails; a null buffer,
		// non-positive size or negative offset also fails.
		return null != m_RecvBuf && dataSize > 0 && offset >= 0 && offset <= m_RecvBuf.Length - dataSize;
	}
	#endregion //Recv Message
}
