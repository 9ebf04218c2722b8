/*
 * Handles received server messages for friend requests, the cash and item shops, in-app purchases,
 * profiles, collections, the colosseum, sponsor missions, gacha and session events. Each handler
 * takes an already decoded message. Handlers that also take attachedInfoStartOffset read extra
 * records or strings from the shared receive buffer m_RecvBuf, starting at that offset. Results
 * are written into singleton managers, and text keys are shown in message boxes, mostly only when
 * MenuMain.instance exists. Remaining times given in seconds become absolute end times by adding
 * them to DateTime.Now at the moment of receipt.
 */
using System;
using UnityEngine;

public partial class NetworkManager :
    SingletonBehaviour<NetworkManager>
{

    /// <summary>
    /// The result is shown only while the friend list panel is active; otherwise the message is
    /// dropped without any effect.
    /// </summary>
    private void OnRecv_SC_FriendRequest(SC_FriendRequest msg)
    {
        // check Friend ui object
        if(MenuMain.instance != null && MenuMain.instance.FriendListPanel != null &&
            MenuMain.instance.FriendListPanel.gameObject.activeSelf)
        {
            // These defaults stay in place for any result value that no case matches, so an
            // unknown code shows the server-error text under the friend title.
            string title = "ui_friend_friend";
            string content = "ui_friend_server_error";

            switch ((eFriendRequestReturn)msg.result)
            {
                case eFriendRequestReturn.Success:
                    title = "ui_friend_requestnotice2";
                    content = "ui_friend_requestnotice3";
                break;
                case eFriendRequestReturn.Fail:
                    content = "Fail";
                break;
                case eFriendRequestReturn.Overlap:
                    content = "ui_friend_overlap_error";
                break;
                case eFriendRequestReturn.MyListFull:
                    content = "ui_friend_full_error";
                break;
                case eFriendRequestReturn.OtherListFull:
                    content = "ui_friend_full_list_error";
                break;
                case eFriendRequestReturn.OtherApplyFull:
                    content = "ui_friend_full_apply_error";
                break;
                case eFriendRequestReturn.NotExist:
                    content = "ch_chat_friend_apply_overlap";
                break;
            }

            MsgBoxManager.Instance.MsgBoxNotice.Open(null, title, content);

            // Reopens the panel with its own current state and sub-state, so the view is redrawn
            // without moving the user to another tab.
            MenuMain.instance.FriendListPanel.Open(true, MenuMain.instance.FriendListPanel.CurState, MenuMain.instance.FriendListPanel.CurSubState);
        }
    }

    /// <summary>
    /// Rebuilds the cash price data from scratch, so the manager is cleared before any field or
    /// record is written.
    /// </summary>
    private void OnRecv_SC_CashList(SC_CashList msg, int attachedInfoStartOffset)
    {
        Singleton<CashPriceManager>.Instance.Clear();

        //Idx = 0부터 - > Package_id = 1부터 그에 해당하는 time 초기화 (EarnComplete 이후 패키지 구매시)
        int extraInfoIdx = 0;
        // When slot 0 holds 12, slot 0 feeds the one-year fields and the monthly fields move to
        // slot 2. For example, package {12, 7, 9} gives one-year from slot 0, bonus from slot 1
        // and monthly from slot 2. The arrays must have at least 3 slots in this case, and at
        // least 2 otherwise, or the indexing throws.
        if (msg.package[0] == 12) //Bravo
        {
            extraInfoIdx = 2;
            Singleton<CashPriceManager>.Instance.OneYearPackageID = msg.package[0];
            // The remaining seconds are added to the local clock at receipt, so the end time
            // drifts by however long the message took to arrive.
            Singleton<CashPriceManager>.Instance.OneYearPackageEndTime = System.DateTime.Now.AddSeconds(msg.remain_time[0]);
            Singleton<CashPriceManager>.Instance.OneYearPackageRemainCnt = msg.package_remain_buy_cnt[0];
        }

        // extraInfoIdx is 0 unless the one-year branch above set it to 2.
        Singleton<CashPriceManager>.Instance.MonthlyPackageID = msg.package[extraInfoIdx];
        Singleton<CashPriceManager>.Instance.MonthlyPackageEndTime = System.DateTime.Now.AddSeconds(msg.remain_time[extraInfoIdx]);
        Singleton<CashPriceManager>.Instance.MonthlyPackageRemainCnt = msg.package_remain_buy_cnt[extraInfoIdx];

        // The bonus package is always read from slot 1, whatever slot 0 holds.
        Singleton<CashPriceManager>.Instance.BonusPackageID = msg.package[1];
        Singleton<CashPriceManager>.Instance.BonusPackageEndTime = System.DateTime.Now.AddSeconds(msg.remain_time[1]);
        Singleton<CashPriceManager>.Instance.BonusPackageRemainCnt = msg.package_remain_buy_cnt[1];

        // Only on the review server, the whole package array is scanned for the first slot equal
        // to 10 and the first slot equal to 11. A later duplicate of either id is
        // ignored.
        if (Singleton<OptionManager>.Instance.IsReviewServer)
        {
            // -1 marks "not found", so the assignments below run only for ids actually present in
            // the array.
            int superbIdx = -1;
            int legendIdx = -1;
            for (int i = 0; i < msg.package.Length; ++i)
            {
                if (msg.package[i] == 10 && superbIdx == -1)
                {
                    superbIdx = i;
                }
                else if (msg.package[i] == 11 && legendIdx == -1)
                {
                    legendIdx = i;
                }
            }

            if (superbIdx != -1)
            {
                Singleton<CashPriceManager>.Instance.SuperbPackageID_ForReview = msg.package[superbIdx];
                Singleton<CashPriceManager>.Instance.SuperbPackageEndTime_ForReview = System.DateTime.Now.AddSeconds(msg.remain_time[superbIdx]);
                Singleton<CashPriceManager>.Instance.SuperbPackageRemainCnt_ForReview = msg.package_remain_buy_cnt[superbIdx];
            }

            if (legendIdx != -1)
            {
                Singleton<CashPriceManager>.Instance.LegendPackageID_ForReview = msg.package[legendIdx];
                Singleton<CashPriceManager>.Instance.LegendPackageEndTime_ForReview = System.DateTime.Now.AddSeconds(msg.remain_time[legendIdx]);
                Singleton<CashPriceManager>.Instance.LegendPackageRemainCnt_ForReview = msg.package_remain_buy_cnt[legendIdx];
            }
        }

        // Price records follow the message in m_RecvBuf as fixed-size blocks, and record i starts
        // at attachedInfoStartOffset + i * unitSize. With a start of 100 and a unitSize of 20,
        // record 2 is read at 140. A count of 0 adds no records.
        int unitSize = CNetConverter.GetSize<BasicCash>();
        for (int i = 0; i < msg.count; ++i)
        {
            BasicCash cashPrice = CNetConverter.ByteArrayToObject<BasicCash>(m_RecvBuf, attachedInfoStartOffset + i * unitSize);
            Singleton<CashPriceManager>.Instance.PutInData(cashPrice);
        }

        // Any value other than exactly 1, including 2, counts as not a first purchase.
        Singleton<CashPriceManager>.Instance.IsBonusPackageFirstPurchase = msg.bonus_package_first_buy == 1;
    }

    /// <summary>
    /// An error_code of 0 hands the transaction id and type to the purchase manager. Any other code
    /// shows the failure box, but only when the main menu exists, and logs the code in either case.
    /// </summary>
    private void OnRecv_SC_PurchaseTransaction(SC_PurchaseTransaction msg)
    {
        if (msg.error_code == 0) // success
        {
            SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.OnRecvTransaction(msg.transaction_id, msg.type);
        }
        else
        {
            if (MenuMain.instance != null)
            {
                MsgBoxManager.Instance.MsgBoxNotice.OpenPurchaseFail("login_guest_purchase_fail_tiltle", "login_guest_purchase_fail");
            }
            Debug.Log(string.Format("SC_PurchaseTransaction error code - {0}", msg.error_code));
        }
    }

    private void OnRecv_SC_PurchaseUnknown(SC_PurchaseUnknown msg)
    {
        // Confirmation is deferred through CheckInitialized, so the selected-item message is sent
        // only once the purchase manager is ready.
        SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.CheckInitialized(() =>
        {
            ConfrimRecvPurchaseUnknown(msg.transaction_id);
        });
    }

    private void ConfrimRecvPurchaseUnknown(byte[] transaction_id)
    {
        SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.SendSelectedBuyItemMsg(transaction_id);
    }



    /// <summary>
    /// Looks up the local crystal entry for the bought id. isPackage needs both a local entry and a
    /// nonzero package flag from the server.
    /// </summary>
    private void OnRecv_SC_ShopBuyStone(SC_ShopBuyStone msg)
    {
        crystal tempCrystal = SingletonBehaviour<DBManager>.Instance.GetPurchaseCash(msg.id);
        bool isPackage = tempCrystal != null && msg.package != 0;
        // Result 0 is success. The first matching kind flag picks the branch, checked in the order
        // bonus, monthly, one-year, daily, then normal or beginner.
        if (msg.result == 0)
        {
            CSoundManager.Instance.PlaySound("snd_cashshop_st", true);

            if (isPackage && MenuMain.instance != null)
            {
                // A package purchase makes the package notice stop and request fresh information
                // from the server.
                MenuMain.instance.PackageNotice.StopAndReqInfo();
            }

            //info update
            if (tempCrystal == null)
            {
                // No local entry for this id, so there is no package info to update.
            }
            else if (tempCrystal.IsBonusPackage)
            {
                // The bonus count is reduced locally by one instead of being reloaded from the
                // server.
                Singleton<CashPriceManager>.Instance.BonusPackageRemainCnt--;

                if (MenuMain.instance != null)
                {
                    // The boolean from UpdateRemainCntSafe decides which notice is used. True
                    // opens the shared notice with MsgBoxFP.Open as its callback; false opens the
                    // notice owned by the bonus-package box.
                    if (MsgBoxBonusPackageExt.UpdateRemainCntSafe(MenuMain.instance.MsgBoxBonusPackage,
                        Singleton<CashPriceManager>.Instance.BonusPackageRemainCnt))
                    {
                        MsgBoxManager.Instance.MsgBoxNotice.Open(MsgBoxManager.Instance.MsgBoxFP.Open,
                            "ui_event_premium_complete_title", "ui_event_premium_complete", null, null, true);
                    }
                    else
                    {
                        MenuMain.instance.MsgBoxBonusPackage.m_MsgboxNotice.Open(null,
                            "ui_event_premium_complete_title", "ui_event_premium_complete");
                    }
                }

                // The first-purchase flag is cleared only when the price entry exists and marks
                // first_buy as nonzero.
                var data = Singleton<CashPriceManager>.Instance.GetCashPriceInfo(msg.id);
                if (data != null && data.first_buy != 0)
                {
                    Singleton<CashPriceManager>.Instance.IsBonusPackageFirstPurchase = false;
                }
            }
            else if (tempCrystal.IsMonthlyPackage)
            {
                // The monthly count is set straight to 0 rather than decremented, so one purchase
                // uses it up.
                Singleton<CashPriceManager>.Instance.MonthlyPackageRemainCnt = 0;
                if (MenuMain.instance != null)
                {
                    MsgBoxManager.Instance.MsgBoxNotice.Open(MsgBoxManager.Instance.MsgBoxFP.Open, 
                        "ui_event_premium_complete_title", "ui_event_premium_complete", null, null, true);
                }
            }
            else if (tempCrystal.Is1YearPackage)
            {
                // As with monthly, one purchase sets the count to 0. Unlike monthly, the notice
                // below opens without checking MenuMain.instance.
                Singleton<CashPriceManager>.Instance.OneYearPackageRemainCnt = 0;

                MsgBoxManager.Instance.MsgBoxNotice.Open(MsgBoxManager.Instance.MsgBoxFP.Open,
                       "ui_event_premium_complete_title", "ui_event_premium_complete", null, null, true);
            }
            else if (tempCrystal.IsDailyPackage)
            {
                // On the review server the daily package id advances by one. If the database has
                // no package with the new id, it resets to 0, which the code below reads as "no
                // next package". For example, 5 becomes 6, and if GetPackage(6) is null it becomes
                // 0.
                if (Singleton<OptionManager>.Instance.IsReviewServer)
                {
                    ++Singleton<CashPriceManager>.Instance.DailyPackageID_ForReview;
                    if (SingletonBehaviour<DBManager>.Instance.GetPackage(Singleton<CashPriceManager>.Instance.DailyPackageID_ForReview) == null)
                    {
                        Singleton<CashPriceManager>.Instance.DailyPackageID_ForReview = 0;
                    }
                }

                if (MenuMain.instance != null)
                {
                    if (Singleton<OptionManager>.Instance.IsReviewServer)
                    {
                        if (Singleton<CashPriceManager>.Instance.DailyPackageID_ForReview != 0)
                        {
                            // The notice's callback opens the daily package box for the id that
                            // was just advanced.
                            MsgBoxManager.Instance.MsgBoxNotice.Open(delegate()
                            {
                                MsgBoxDailyackageExt.OpenSafe(MenuMain.instance.MsgBoxDailyPackage,
                                    Singleton<CashPriceManager>.Instance.DailyPackageID_ForReview);
                            }, "ui_event_premium_complete_title", "ui_event_premium_complete", null, null, true);
                        }
                        else
                        {
                            MsgBoxManager.Instance.MsgBoxNotice.Open(null,
                                "ui_event_premium_complete_title", "ui_event_premium_complete");
                        }

                        // The package notice is refreshed only in the review-server path.
                        MenuMain.instance.PackageNotice.Refresh();
                    }
                    else
                    {
                        MsgBoxManager.Instance.MsgBoxNotice.Open(null,
                            "ui_event_premium_complete_title", "ui_event_premium_complete");
                    }
                }
            }
            else if (MenuMain.instance != null)
            {
                // Items that are none of the package kinds get a message only when the main menu
                // exists and the item is a normal cash item or a beginner package.
                if (tempCrystal.IsNormalCashItem)
                {
                    MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_cashshop_chrono_title", "ui_cashshop_chrono_complete");

                    //상점 관련 패키지 데이타 리프레쉬
                    MenuMain.instance.ShopSubMenu.RefreshLebi(false);
                }
                else if(tempCrystal.IsBeginnerPackage)
                {
                    MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_novicebox_package_buy", "ui_event_premium_complete");
                    // Both the stored flag and the menu object are turned off, so the beginner
                    // offer stays hidden after the purchase.
                    SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.ShowBeginnerPack = false;
                    MenuMain.instance.BeginnerPackage.SetActive(false);
                }
            }

            // Clears the selected-item info on every success path, including when the id had no
            // local entry.
            SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.ClearSelectedItemInfo();
        }
        else if (msg.result == 1 && MenuMain.instance != null)
        {
            // Only result 1 shows a failure notice. Any other nonzero result shows nothing.
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_cashshop_chrono_title", "ui_cashshop_chrono_fail");
        }
    }

    private void OnRecv_SC_BuyGold(SC_BuyGold msg)
    {
        // Result 0 shows the completion text and plays the sound, and 2 shows the error text.
        // Result 1 opens the notice with empty content, and other values show nothing.
        if (msg.result == 0)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_cashshop_gold_buy", "ui_cashshop_chrono_complete");
            CSoundManager.Instance.PlaySound("snd_cashshop_st", true);
        }
        else if (msg.result == 1)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_cashshop_gold_buy", string.Empty);
        }
        // 골드 상점 구매 실패 오류 메시지
        else if (msg.result == 2)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_cashshop_gold_buy", "ui_cashshop_gold_buy_error");
        }
    }

    /// <summary>
    /// Results 0, 6, 4 and 7 each have their own text, and other results show nothing.
    /// </summary>
    private void OnRecv_SC_ShopMatch(SC_ShopMatch msg)
    {
        if (msg.result == 0)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_cashshop_quest_complete_title", "ui_cashshop_quest_complete");
        }
        else if (msg.result == 6)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_cashshop_quest_complete_title", "ui_cashshop_quest_excess");
        }
        else if (msg.result == 4)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_cashshop_quest_complete_title", "ui_cashshop_gold_fail");
        }
        else if (msg.result == 7)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_cashshop_quest_complete_title", "ui_cashshop_quest_reject");
        }

        // For every result, including unmapped ones, a fresh shop match list is requested
        // afterwards.
        ReqSendMsg(new CS_ShopMatch_List());
    }

    /// <summary>
    /// Result 0 shows completion and plays the sound, and 1 shows failure. Result 2 (shortage)
    /// opens a yes/no box instead, whose confirm action opens the cash purchase page. For any other
    /// result, content stays null and the notice opens with it.
    /// </summary>
    private void OnRecv_SC_ShopST(SC_ShopST msg)
    {
        string title = "ui_cashshop_st_title";
        string content = null;
        bool isShort = false;
        switch (msg.result)
        {
            case 0:
                {
                    content = "ui_cashshop_st_complete";
                    CSoundManager.Instance.PlaySound("snd_cashshop_st", true);
                }
                break;
            case 1:
                content = "ui_cashshop_st_fail";
                break;
            case 2:
                content = "ui_cashshop_chrono_shortage";
                isShort = true;
                break;
        }

        if(isShort)
        {
            MsgBoxManager.Instance.MsgBoxYN.Open(() =>
            {
                MenuMain.instance.OpenBuyCashPage();
            },
            title, content);
        }
        else
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, title, content);
        }
    }

    /// <summary>
    /// Uses the same result mapping as the ST handler: 0 is completion with sound, 1 is failure,
    /// and 2 is a shortage with a yes/no box that leads to the cash page.
    /// </summary>
    private void OnRecv_SC_ShopLP(SC_ShopLP msg)
    {
        string title = "ui_cashshop_lp_title";
        string content = null;
        bool isShort = false;
        switch (msg.result)
        {
            case 0:
                {
                    content = "ui_cashshop_lp_complete";
                    CSoundManager.Instance.PlaySound("snd_cashshop_st", true);
                }
                break;
            case 1:
                content = "ui_cashshop_lp_fail";
                break;
            case 2:
                content = "ui_cashshop_chrono_shortage";
                isShort = true;
                break;
        }

        if (isShort)
        {
            MsgBoxManager.Instance.MsgBoxYN.Open(() =>
            {
                MenuMain.instance.OpenBuyCashPage();
            },
            title, content);
        }
        else
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, title, content);
        }
    }

    /// <summary>
    /// Result 0 stores the server's new limit in MaxInven and then shows a before-and-after result
    /// box. Result 1 shows failure and stops. Result 2 offers the way to the cash shop.
    /// </summary>
    private void OnRecv_SC_ShopExtendInven(SC_ShopExtendInven msg)
    {
        string title = "ui_cashshop_inn_title";
        string content = null;
        bool isShort = false;
        int prevLimit = 0;

        switch(msg.result)
        {
            case 0:
                {
                    content = "ui_cashshop_inn_complete";
                    prevLimit = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxInven;
                    // The server limit is cast to ushort when it is stored.
                    SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxInven = (ushort)msg.limit;
                    //add msgbox
                    if (MsgBoxLodgeLimitOver.Instance != null && MsgBoxLodgeLimitOver.Instance.gameObject.activeSelf)
                    {
                        // If the lodge-limit box is on screen, it is reopened so that it reflects
                        // the new maximum.
                        MsgBoxLodgeLimitOver.Instance.Open();
                    }

                    CSoundManager.Instance.PlaySound("snd_cashshop_st", true);
                }
                break;
            case 1:
                {
                    content = "ui_cashshop_inn_fail";
                    MsgBoxManager.Instance.MsgBoxNotice.Open(null, title, content);
                    // Returns early so that the result box below is not shown for a failure.
                    return;
                }
            case 2:
                content = "ui_cashshop_chrono_shortage";
                isShort = true;
                break;
        }

        if (isShort)
        {
            MsgBoxManager.Instance.MsgBoxYN.OpenGotoShopForBuyCash(title, content);
        }
        else
        {
            // The box shows MaxInven - 3 as the old value and MaxInven as the new one. For
            // example, a new MaxInven of 53 shows 50 and 53. The absolute maximum card count is
            // formatted into the ui_cashshop_inn_max text.
            MsgBoxManager.Instance.MsgBoxIncResult.Open(
                null,
                "subMenu_shop_04",
                SingletonBehaviour<DBManager>.Instance.GetText(title),
                SingletonBehaviour<DBManager>.Instance.GetText(content),
                SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxInven - 3,
                SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxInven,
                string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_cashshop_inn_max"), Singleton<Inventory>.Instance.AbsoluteMaxCardCnt));
        }
    }

    /// <summary>
    /// Follows the ST handler's pattern, with success writing the new friend limit into MaxFriend.
    /// </summary>
    private void OnRecv_SC_ShopExtendFriend(SC_ShopExtendFriend msg)
    {
        string title = "ui_cashshop_friend_title";
        string content = null;
        bool isShort = false;
        switch (msg.result)
        {
            case 0:
                {
                    content = "ui_cashshop_friend_complete";
                    SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxFriend = (ushort)msg.limit;
                    CSoundManager.Instance.PlaySound("snd_cashshop_st", true);
                }
                break;
            case 1:
                content = "ui_cashshop_friend_fail";
                break;
            case 2:
                content = "ui_cashshop_chrono_shortage";
                isShort = true;
                break;
        }

        if (isShort)
        {
            MsgBoxManager.Instance.MsgBoxYN.Open(() =>
            {
                MenuMain.instance.OpenBuyCashPage();
            },
            title, content);
        }
        else
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, title, content);
        }
    }

    private void OnRecv_SC_UpdateBuddyPoint(SC_UpdateBuddyPoint msg)
    {
        // Overwrites the player's FP value with the server's buddy_point.
        SingletonBehaviour<PlayerAssetManager>.Instance.FP = msg.buddy_point;
    }

    private void OnRecv_SC_SetNickName(SC_SetNickName msg)
    {
        // On success the nickname is cached. If the login screen is present, the event display is
        // hidden and the screen button is enabled again.
        if (msg.result == 0) //success
        {
            //nickname 캐싱
            SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.NickName = msg.nickname;

            if (LoginManager.Instance != null)
            {
                SingletonBehaviour<C2SMercuryManager>.Instance.ShowEvent(false);
                LoginManager.Instance.m_ScreenBtnObj.SetActive(true);
            }
        }
        else if(LoginManager.Instance != null)
        {
            // A nonzero result is passed as-is to the login error box, but only while the login
            // screen exists.
            LoginManager.Instance.OpenErrorBox(msg.result);
        }
    }

    private void OnRecv_SC_Review(SC_Review msg)
    {
    }

    private void OnRecv_SC_MemoUpdate(SC_MemoUpdate msg)
    {
        // The memo is refreshed only after a successful update, and only when the profile popup
        // exists.
        if (msg.result == 0 && MenuMain.instance != null &&
            MenuMain.instance != null && MenuMain.instance.ProfileInfoPopup != null)
        {
            MenuMain.instance.ProfileInfoPopup.MemoUpdate();
        }
    }

    private void OnRecv_SC_Profile(SC_Profile msg)
    {
        if (MenuMain.instance != null)
        {
            // Opens the profile popup with the received info and the account sid taken from it.
            ProfileInfoPopupExt.OpenSafe(MenuMain.instance.ProfileInfoPopup, msg.info, msg.info.accountinfo.sid);
        }
    }

    private void OnRecv_SC_Profile_Fail(SC_Profile_Fail msg)
    {
        // Code 10000 shows its text key only when the main menu exists. Any other code, and 10000
        // without the menu, shows the raw error number.
        if (msg.err_code == 10000 && MenuMain.instance != null)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, string.Empty, "ui_n_error_profile");
        }
        else
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, string.Empty, string.Format("error profile : {0}", msg.err_code));
        }
    }

    /// <summary>
    /// Clears the collection data and rebuilds it from the records that follow the message. Record
    /// i is at attachedInfoStartOffset + i * unitSize.
    /// </summary>
    private void OnRecv_SC_CollectionList(SC_CollectionList msg, int attachedInfoStartOffset)
    {
        Singleton<CollectionManager>.Instance.Clear();

        int unitSize = CNetConverter.GetSize<BasicCollection>();
        BasicCollection collectionInfo;
        for (int i = 0; i < msg.count; ++i)
        {
            collectionInfo = CNetConverter.ByteArrayToObject<BasicCollection>(m_RecvBuf, attachedInfoStartOffset + i * unitSize);
            Singleton<CollectionManager>.Instance.AddInfo(collectionInfo);
        }

        // An open card info popup takes priority. Otherwise the main menu shows the collection
        // view.
        if (CardInfoPopup.Instance != null)
        {
            CardInfoPopup.Instance.OnRecvCollectionInfo();
        }
        else if (MenuMain.instance != null)
        {
            MenuMain.instance.ShowCollection(true);
        }
    }

    private void OnRecv_SC_CollectionReward(SC_CollectionReward msg)
    {
        //해당 리워드 체크 패시브 리워드 획득으로 변경.
        BasicCollection collectionData = Singleton<CollectionManager>.Instance.GetInfo(msg.id);
        if (collectionData != null)
        {
            // Marks the reward as received locally, if the collection is known, so that the list
            // reflects it without a reload.
            collectionData.reward = 1;
        }

        if (MenuMain.instance != null)
        {
            // The reward box is opened only when the main menu exists.
            MsgBoxManager.Instance.MsgBoxReward.OpenCollectionReward(msg);
        }

        //회소카드 참조 문제 방지
        MenuMain.instance.CollectionPanel.OpenPage();

        //업적 포인트가 업데이트 되었으니 업적 보상 체크해서 업적 완료 팝업 처리
        Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
    }

    private void OnRecv_SC_CollectionReward_Fail(SC_CollectionReward_Fail msg)
    {
        // A failed reward claim is only logged, and nothing is shown to the user.
        Debug.Log(string.Format("SC_CollectionReward_Fail - result {0}", msg.result));
    }

    private void OnRecv_SC_Tutorial(SC_Tutorial msg)
    {
        // The tutorial value is cast to ushort when it is stored.
        SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Tutorial = (ushort)msg.value;
    }

    private void OnRecv_SC_Display(SC_Display msg, int attachedInfoStartOffset)
    {
        if (MenuMain.instance != null)
        {
            // The notice and news strings sit back to back after the message. The offset is
            // advanced by size_notice before the news is read; for example, a start of 200 with a
            // size_notice of 40 reads the news at 240. Nothing is read when the menu is absent.
            string notice = Util.GetStringTrimNull(m_RecvBuf, attachedInfoStartOffset, msg.size_notice);
            attachedInfoStartOffset += msg.size_notice;
            string news = Util.GetStringTrimNull(m_RecvBuf, attachedInfoStartOffset, msg.size_news);

            MenuMain.instance.NoticeBubble.OnRecvDisplay(notice, news);
        }
    }

    private void OnRecv_SC_ColosseumInfo(SC_ColosseumInfo msg, int attachedInfoStartOffset)
    {
        // The colosseum manager parses the attached data itself, and high_match is reported to
        // both the Google Play and Game Center achievement managers.
        Singleton<ColosseumManager>.Instance.SetColosseumInfo(msg, attachedInfoStartOffset);
        //save achivements
        SingletonBehaviour<GooglePlayManager>.Instance.CheckColosseumAchievement(msg.high_match);
        SingletonBehaviour<GameCenterManager>.Instance.CheckColosseumAchievement(msg.high_match);
    }

    private void OnRecv_SC_Colosseum_RemainCount(SC_Colosseum_RemainCount msg)
    {
        // The season end is stored as local time at receipt plus the remaining seconds.
        Singleton<ColosseumManager>.Instance.EndSeason = System.DateTime.Now.AddSeconds(msg.remain_second);
    }

    private void OnRecv_SC_ColosseumStart(SC_ColosseumStart msg)
    {
        // A negative match id means the season is over. A notice is shown and the battle is not
        // started.
        if (msg.match_id < 0)
        {
            //end season
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, string.Empty, "ui_arena_season_clear_end");
            return;
        }

        // Each reward array has five slots, and only slot 0 carries the colosseum card reward. The
        // other slots are zeros.
        Singleton<BattleInfo>.Instance.SetBattleRewardID(new byte[] { (byte)msg.get_type, 0, 0, 0, 0 },
            new int[] { msg.get_card_id, 0, 0, 0, 0 }, new byte[] { 0, 0, 0, 0, 0 },
            new byte[] { msg.isnewcard, 0, 0, 0, 0 }, new byte[] { 0, 0, 0, 0, 0 },
            new byte[] { 0, 0, 0, 0, 0 }, msg.get_card_lv);

        MenuMain.instance.teamformationView.OnGameStart();
    }

    private void OnRecv_SC_ColosseumComplete(SC_ColosseumComplete msg)
    {
        // This runs before the season-end check, so it happens even when the match id is -1.
        Singleton<MatchManager>.Instance.InitSendFailCompleteMsg();

        //end season
        if (msg.match_id == -1)
        {
            // For a season end, CompleteMsg keeps whatever it held before.
            return;
        }

        // A fresh message is built and only the listed fields are copied, so any other field keeps
        // its default value.
        Singleton<ColosseumManager>.Instance.CompleteMsg = new SC_ColosseumComplete();
        Singleton<ColosseumManager>.Instance.CompleteMsg.get_type = msg.get_type;
        Singleton<ColosseumManager>.Instance.CompleteMsg.get_card_id = msg.get_card_id;
        Singleton<ColosseumManager>.Instance.CompleteMsg.get_card_clover = msg.get_card_clover;
        Singleton<ColosseumManager>.Instance.CompleteMsg.get_card_lv = msg.get_card_lv;
        Singleton<ColosseumManager>.Instance.CompleteMsg.get_exp = msg.get_exp;
        Singleton<ColosseumManager>.Instance.CompleteMsg.get_player_exp = msg.get_player_exp;
        Singleton<ColosseumManager>.Instance.CompleteMsg.isChamp = msg.isChamp;
        Singleton<ColosseumManager>.Instance.CompleteMsg.isnewcard = msg.isnewcard;
        Singleton<ColosseumManager>.Instance.CompleteMsg.match_id = msg.match_id;

        // Records colosseum as the type of the match played last.
        Singleton<CashPriceManager>.Instance.PrevPlayedMatchType = (byte)eMatchType.ColosseumMatch;
    }

    private void OnRecv_SC_UpdateGachaTicket(SC_UpdateGachaTicket msg)
    {
        SingletonBehaviour<PlayerAssetManager>.Instance.GachaTicket = msg.ticket;
    }

    private void OnRecv_SC_Dup_Login(SC_Dup_Login msg)
    {
        // Creates the duplicate-login popup from the prefab in Resources.
        GameObject go = Instantiate(Resources.Load("Prefab/DupLoginPopup")) as GameObject;

        UIAnchor[] uiAnchors = NGUITools.FindActive<UIAnchor>();
        // The popup is placed under the first active UIAnchor found. With no anchor, it stays
        // unparented at its prefab transform.
        if (uiAnchors.Length > 0)
        {
            go.transform.parent = uiAnchors[0].transform;
            // 뒤로가기 이벤트 처리 중복되지 않도록 Z축 위치 조절
            go.transform.localPosition = Vector3.back * 290f;
            // Resets the scale after reparenting, so the popup is not scaled by the anchor's
            // transform.
            go.transform.localScale = Vector3.one;
        }
    }

    private void OnRecv_SC_UpdateInvenCount(SC_UpdateInvenCount msg)
    {
        SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxInven = (ushort)msg.inven;
    }

    private void OnRecv_SC_UpdateChainMission(SC_UpdateChainMission msg)
    {
        // Every chain mission with the matching id is updated and stored back through SetCMission.
        for (int i = 0; i < Singleton<SponsorManager>.Instance.CMissionList.Count; i++)
        {
            BasicChainMission cMission = Singleton<SponsorManager>.Instance.CMissionList[i];
            if (cMission.mission_id == msg.chain_mission_id)
            {
                cMission.status = msg.status;
                cMission.val = msg.after_value;
                Singleton<SponsorManager>.Instance.SetCMission(cMission);
                
                // Status 1 queues an achievement entry with index 0 and evolution 0 for the reward
                // popup.
                if(msg.status == 1)
                {
                    AchievementClear achievement = new AchievementClear();
                    achievement.MissionId = msg.chain_mission_id;
                    achievement.MissionIndex = 0;
                    achievement.Evolution = 0;
                    Singleton<MissionRewardManager>.Instance.MissionIdList.Add(achievement);
                }
            }
        }
        //requested u.i ui update
        if (SubSceneManager.Instance != null)
        {
            // The mission list refresh and the reward popup happen only when the sponsor subscene
            // is loaded.
            SubScene_Sponsor subSceneSponsor = SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.SPONSOR) as SubScene_Sponsor;

            if (subSceneSponsor != null)
            {
                SponsorMissionPopup popup = subSceneSponsor.m_SponsorMissionUI.m_MissionPopup.GetComponent<SponsorMissionPopup>();
                popup.UpdateScrollMissionItem();

                if (MenuMain.instance != null)
                {
                    Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
                }
            }
        }
    }

    private void OnRecv_SC_UpdateSponsorMission(SC_UpdateSponsorMission msg)
    {
        // The sponsor subscene is looked up once, before the loop, and is used both for updates at
        // each index and for the refresh at the end.
        SubScene_Sponsor subSceneSponsor = null;
        if (SubSceneManager.Instance != null)
        {
            subSceneSponsor = SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.SPONSOR) as SubScene_Sponsor;
        }

        for (int i = 0; i < Singleton<SponsorManager>.Instance.SMissionList.Count; i++)
        {
            BasicSponsorMission sMission = Singleton<SponsorManager>.Instance.SMissionList[i];
            if (sMission.sponsor_id == msg.sponsor_mission_id)
            {
                // Each index j copies the status. The value is copied only when apply_index[j] >
                // 0, so an index that was not applied keeps its old value. The mission's status
                // and val arrays must be at least as long as msg.status.
                for (int j = 0; j < msg.status.Length; j++)
                {
                    sMission.status[j] = msg.status[j];
                    if (msg.apply_index[j] > 0)
                    {
                        sMission.val[j] = msg.after_value[j];
                    }
                    // The mission is stored back after each index, not only once after the loop.
                    Singleton<SponsorManager>.Instance.SetSMission(sMission);

                    // A reward entry is queued only for an index that became status 1 and was
                    // actually applied in this message.
                    if(msg.status[j] == 1 && msg.apply_index[j] > 0)
                    {
                        AchievementClear achievement = new AchievementClear();
                        achievement.MissionId = msg.sponsor_mission_id;
                        achievement.MissionIndex = j;
                        achievement.Evolution = 0;
                        Singleton<MissionRewardManager>.Instance.MissionIdList.Add(achievement);
                    }

                    //request ui update
                    if (subSceneSponsor != null)
                    {
                        SponsorMissionPopup popup = subSceneSponsor.m_SponsorMissionUI.m_MissionPopup.GetComponent<SponsorMissionPopup>();
                        // Each index updates its own UI row with the merged status and value.
                        popup.UpdateMissionItemData((int)msg.sponsor_mission_id, sMission.status[j], sMission.val[j], j);
                    }
                }
            }
        }

        if (subSceneSponsor != null)
        {
            SponsorMissionPopup popup = subSceneSponsor.m_SponsorMissionUI.m_MissionPopup.GetComponent<SponsorMissionPopup>();
            // After all indices, the scroll list is refreshed, and the reward popup is shown if
            // the main menu exists.
            popup.UpdateScrollMissionItem();

            if (MenuMain.instance != null)
            {
                Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
            }
        }
    }

    private void OnRecv_SC_UpdateGachaSavedPoint(SC_UpdateGachaSavedPoint msg)
    {
        // Overwrites the DimensionStone value with the saved gacha point.
        SingletonBehaviour<PlayerAssetManager>.Instance.DimensionStone = msg.point;
    }

    private void OnRecv_SC_Disconnect(SC_Disconnect msg)
    {
        // A server disconnect goes straight to the quit message box.
        AppBackButtonManager.Instance.OpenQuitMsgBox("ui_server_close");
    }

    private void OnRecv_SC_Tutorial_Reset(SC_Tutorial_Reset msg)
    {
        // Loads the login scene first and then resets this manager through Initialize.
        SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.LOGIN);
        Initialize();
    }

    private void OnRecv_SC_UpdateFriendCount(SC_UpdateFriendCount msg)
    {
        SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxFriend = (ushort)msg.fri;
    }

    private void OnRecv_SC_Gacha_Page(SC_Gacha_Page msg)
    {
        // These static fields are set before the gacha subscene loads. Each remaining-seconds
        // value becomes an end time measured from now.
        GachaScenePanel.GachaEventInfo          = SingletonBehaviour<DBManager>.Instance.GetGachaEvent(msg.index);
        GachaScenePanel.GachaEventManagerID     = msg.event_manager;
        GachaScenePanel.EventEndTime            = System.DateTime.Now.AddSeconds(msg.remain_second);
        GachaScenePanel.FreeGachaTime           = System.DateTime.Now.AddSeconds(msg.premium_free_remain_second);
        GachaScenePanel.FreeFriendGachaTime     = System.DateTime.Now.AddSeconds(msg.buddypoint_free_remain_second);


        if (MenuMain.instance != null)
        {
            // The subscene is loaded only when the main menu exists, and it is placed under the
            // menu's anchor.
            SubSceneManager.Instance.LoadSubScene(eSUBSCENE.GACHA, MenuMain.instance.AnchorTrans, null, MenuMain.instance.MainSceneRootTrans.gameObject);
        }
    }

    private void OnRecv_SC_Gacha_Cooltime_Update(SC_Gacha_Cooltime_Update msg)
    {
        // Updates only the two free-gacha times, and leaves the event information as it was.
        GachaScenePanel.FreeGachaTime       = System.DateTime.Now.AddSeconds(msg.premium_free_remain_second);
        GachaScenePanel.FreeFriendGachaTime = System.DateTime.Now.AddSeconds(msg.buddypoint_free_remain_second);
    }

    private void OnRecv_SC_RegisterSupport(SC_RegisterSupport msg)
    {
        string content = string.Empty;
        // 포인트 네임스페이스로 인해 숫자 하드코딩
        if (msg.error_code == 1) // not exsit friend code
        {
            content = string.Empty;
        } 

        if(!string.IsNullOrEmpty(content))
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, string.Empty, content);
        }
    }

    /// <summary>
    /// 등록된 PVP Set으로 PVP GalaxyInfo 받기
    /// </summary>
    private void OnRecv_SC_GalaxyInfo(SC_GalaxyInfo msg)
    {
        Debug.Log("NetworkManaer SC_GalaxyInfo");
        // Stores the league info in all cases. The PVP subscene is told to update only when it is
        // loaded; otherwise a line is logged.
        Singleton<PVPLeagueManager>.Instance.SetPVPLeagueInfo(msg);

        if (SubSceneManager.Instance != null)
        {
            SubScene subSceneSponsor = SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.PVP);

            if (subSceneSponsor != null)
            {
                SubScene_PVP subScene_PVP = subSceneSponsor as SubScene_PVP;

                subScene_PVP.UpdatePVPLeagueInfo();
            }
            else
            {
                Debug.Log("Unloaded PVP Scene");
            }
        }
    }
}
