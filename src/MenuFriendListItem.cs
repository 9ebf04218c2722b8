/*
 * Fills one list row from a friend, a transfer-market slot, a player profile or a bare card. Every
 * path goes through SetCard, which draws the card frame, level, rarity stars and name, starts
 * loading the card image and starts an alpha tween. On each ping-pong of that tween, OnPingPonged
 * switches the ace label between the skill name and its description. The init methods keep
 * FriendInfo, CardInfo, StoneInfo and Index. The private click handlers later read them to choose
 * a popup or to build a CS_ request sent through NetworkManager, often after a yes/no box whose
 * confirm callback does the sending.
 */
using UnityEngine;
using System;

public class MenuFriendListItem : MonoBehaviour 
{
    public GameObject m_PlayerInfoObj;
    public GameObject m_CardInfoObj;
    public GameObject m_StoneInfoObj;
    public SpiritStoneBehaviour m_StoneItem;

    public UISprite m_CountryIcon;
    public UILabel m_RankLabel;
    public UILabel m_PlayerNameLabel;
    public UISprite m_SprTeamCapacity;

    public UISprite m_Frame;
    public UISprite m_LvTitleSpr;
    public UILabel m_CurLvLabel;
    public GameObject m_RarityStarObj;
    public UILabel m_CardNameLabel;
    public UILabel m_AceEffNameLabel;
    public UILabel m_AceEffDescLabel;
    public UILabel m_PowLabel;
    public UILabel m_TecLabel;
    public UILabel m_PhyLabel;
    public UILabel m_SpdLabel;
    public UILabel m_IsFriendLabel;

    public UILabel m_BuyCostLabel;

    public UILabel m_OpenCostLabel;
    public UIButton m_OpenSlotBtn;
    
    public UILabel m_EventBuyCostLabel;
    public UILabel m_EventRemainCntLabel;
    public UISprite m_EventBossPointIcon;

    public GameObject m_PvpObj;
    public UISprite m_PvpIcon;
    public UISprite[] m_PvpBgs;

    public UITexture m_CardImgTexture;
    public UISprite m_SprCardBg;
    public GameObject m_AdditionalInfoObj;

    public UILabel m_LastPlayTimeLabel;

    /// <summary>
    /// A null FriendInfo marks the row as not a friend. FriendClick and FriendLongPress branch on
    /// it, and InitTransferUserProfile clears it.
    /// </summary>
    public FriendInfo FriendInfo    { get; private set; }
    public InvenCard CardInfo       { get; private set; }
    public SpiritStone StoneInfo    { get; private set; }

    public int Index                { get; private set; }

    /// <summary>
    /// false means the next ping-pong will switch the label to the description. SetCard resets it.
    /// </summary>
    private bool m_PingPongFlag = false;
    public bool ShowProfile = false;

    private string m_AceEffName;
    private string m_AceEffDesc;

    /// <summary>
    /// The 0–255 channel values are divided by 255 because Unity's Color uses the 0–1 range.
    /// </summary>
    private static Color AceSkNameColor = new Color(254.0f / 255.0f, 67.0f/255.0f, 24.0f / 255.0f);
    private static Color AceSkDescColor = new Color(254.0f / 255.0f, 249.0f / 255.0f, 166.0f / 255.0f);

    /// <summary>
    /// Used as the label's localScale: the name is drawn at 18 and the description at 16.
    /// </summary>
    private static Vector3 AceSkNameScale = new Vector3(18.0f, 18.0f);
    private static Vector3 AceSkDescScale = new Vector3(16.0f, 16.0f);

    /// <summary>
    /// Static, so it is computed once from the first row's grid and shared by all rows. 0 means it
    /// has not been computed yet.
    /// </summary>
    private static float m_WidthPerStar = 0f;

    /// <summary>
    /// A null friend leaves the row unchanged.
    /// </summary>
    public void init(FriendInfo friend)
    {
        if(friend != null)
        {
            FriendInfo = friend;

            // The flag is shown only on the global server and only when a country is set.
            m_CountryIcon.gameObject.SetActive(Singleton<OptionManager>.Instance.IsGlobalServer && !string.IsNullOrEmpty(friend.Country));
            if (m_CountryIcon.gameObject.activeSelf)
            {
                m_CountryIcon.spriteName = Singleton<ResourceManager>.Instance.GetCountryIconSprName(friend.Country);
                m_CountryIcon.MakePixelPerfect();
            }

            m_RankLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_friend_rank"), friend.Lv.ToString());
            m_PlayerNameLabel.text = friend.NickName;

            Singleton<ResourceManager>.Instance.SetSprTeamCapacity(m_SprTeamCapacity, friend.TeamCapacity);

            SetPvpInfo(friend.PvpScore);

            SetCard(friend.CardInfo);

            // The child whose name matches the panel state is activated and returned, and its
            // contents are filled below.
            var addInfoTr = UIUtil.ActivateChildWithName(m_AdditionalInfoObj.transform, MenuMain.instance.FriendListPanel.CurState.ToString());
            switch (MenuMain.instance.FriendListPanel.CurState)
            {
                case FriendListPanel.FriendListState.SELECTION:
                    addInfoTr.GetComponentInChildren<PartnerInfoBehaviour>().SetInfo(friend.State == FriendInfo.FriendState.ALREADY_FRIEND);
                    break;

                case FriendListPanel.FriendListState.MANAGEMENT:

                    UIUtil.ActivateChildWithName(addInfoTr, friend.State.ToString());

                    if (friend.State == FriendInfo.FriendState.ALREADY_FRIEND)
                    {
                        // Whole minutes become days, hours or minutes. For example, 1500 is 1 day
                        // 1 hour and shows the day text, 90 shows 1 hour, and 45 shows 45 minutes.
                        // Any other value, including a negative one, falls to the minute text,
                        // clamped to 0.
                        var lastPlayTimeSpan = new TimeSpan(0, friend.LastPlayTimeMin, 0);
                        string lastPlayTimeStr = string.Empty;

                        if (lastPlayTimeSpan.Days > 0)
                            lastPlayTimeStr = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_time_day"), lastPlayTimeSpan.Days);
                        else if (lastPlayTimeSpan.Hours > 0)
                            lastPlayTimeStr = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_time_hour"), lastPlayTimeSpan.Hours);
                        else lastPlayTimeStr = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_time_min"), Mathf.Max(lastPlayTimeSpan.Minutes, 0));

                        m_LastPlayTimeLabel.text = lastPlayTimeStr;
                    }
                    break;

            }

            // During a tutorial the long-press component is disabled.
            if (TutorialManager.CreateInstance && this.transform.GetComponent<UIButtonMessageForLongPress>() != null)
            {
                this.transform.GetComponent<UIButtonMessageForLongPress>().enabled = false;
            }
        }
    }

    private void SetPvpInfo(int pvpScore)
    {
        m_PvpObj.SetActive(true);

        // Only CHAMPIONS and GALAXY get a top-cap sprite. For any other league, spriteName stays
        // null and every background is hidden.
        var League = Singleton<PVPManager>.Instance.GetLeague(pvpScore);
        m_PvpIcon.spriteName = Singleton<PVPManager>.Instance.GetLeagueSpriteName(League);

        string spriteName = null;
        switch (League)
        {
            case ePVPLEAGUE.CHAMPIONS:
                spriteName = "cardM_topCap_silver";
                break;
            case ePVPLEAGUE.GALAXY:
                spriteName = "cardM_topCap_gold";
                break;
        }

        foreach (UISprite item in m_PvpBgs)
        {
            // Empty array slots are skipped.
            if (item == null) continue;
            item.gameObject.SetActive(spriteName != null);
            item.spriteName = spriteName;
        }
    }

    /// <summary>
    /// Player info and PVP are hidden, so the row shows only the card or stone and the slot state.
    /// </summary>
    public void InitTransferMarketSlot(int idx, eTransferMarketSlotState state, InvenCard card, SpiritStone stone = null, int cost = 0, bool isEnableOpenSlotBtn = false, int remainCnt = 0)
    {
        m_PlayerInfoObj.SetActive(false);
        Index = idx;

        m_PvpObj.SetActive(false);

        // Passing true lets SetCard apply manager styling. A null card shows the empty frame.
        SetCard(card, true);
        SetSpiritStone(stone);

        // Activates the child named after the state. States not handled below get only this step.
        UIUtil.ActivateChildWithName(m_AdditionalInfoObj.transform, state.ToString());

        switch (state)
        {
            case eTransferMarketSlotState.AVAILABLE:
                m_BuyCostLabel.text = cost.ToString();
                break;

            case eTransferMarketSlotState.LOCK:

                m_OpenCostLabel.text = cost.ToString();

                // The open-slot button's state is set together with its other widgets.
                UIButtonExt.SetEnableWithOtherWidgets(m_OpenSlotBtn, isEnableOpenSlotBtn);
                break;

            case eTransferMarketSlotState.AVAILABLE_EVENT:

                m_EventBuyCostLabel.text = cost.ToString();
                m_EventRemainCntLabel.text = remainCnt.ToString();

                Singleton<ResourceManager>.Instance.SetBossPointIconSpr(m_EventBossPointIcon);
                break;
        }
    }

    public void InitTransferUserProfile(BasicProfileAccount ProfileAccount)
    {
        // A profile with card_id 0 leaves the row as it was.
        if (ProfileAccount.card_id == 0)
            return;

        // Cleared so that clicks take the card-popup path instead of the friend path.
        FriendInfo = null;

        string country = Util.GetStringTrimNull(ProfileAccount.country);
        m_CountryIcon.gameObject.SetActive(Singleton<OptionManager>.Instance.IsGlobalServer && !string.IsNullOrEmpty(country));
        if (m_CountryIcon.gameObject.activeSelf)
        {
            m_CountryIcon.spriteName = Singleton<ResourceManager>.Instance.GetCountryIconSprName(country);
            m_CountryIcon.MakePixelPerfect();
        }

        m_RankLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_friend_rank"), ProfileAccount.rank.ToString());
        m_PlayerNameLabel.text = Util.GetStringTrimNull(ProfileAccount.nickname);

        Singleton<ResourceManager>.Instance.SetSprTeamCapacity(m_SprTeamCapacity, ProfileAccount.ability);

        SetPvpInfo(ProfileAccount.pvp_score);

        InvenCard invenCard;
        {
            byte specialEnchantLevel = ProfileAccount.special_enchant_lv;
            byte overdriveLevel = ProfileAccount.overdrive_lv;
            ushort clover = ProfileAccount.iClover;

            // The (ushort) casts keep only the low 16 bits of the profile's level and stat values.
            invenCard = new InvenCard(0L, ProfileAccount.card_id, (ushort)ProfileAccount.card_lv, 0, 0, (ushort)ProfileAccount.plus_pow, (ushort)ProfileAccount.plus_tec, (ushort)ProfileAccount.plus_phy, (ushort)ProfileAccount.plus_spd,
                0, null, null, specialEnchantLevel, overdriveLevel, clover, false);
        }

        SetCard(invenCard);
    }

    public void InitDummyCardInfo(InvenCard card)
    {
        SetCard(card);
    }

    private void SetSpiritStone(SpiritStone stone)
    {
        // Stored even when null, so that OnClickBuyBtn and OnBuy see a card slot, not a stone
        // slot.
        StoneInfo = stone;

        if (stone == null)
        {
            m_StoneInfoObj.SetActive(false);
            return;
        }

        m_StoneInfoObj.SetActive(true);
        m_StoneItem.StoneInfo = stone;
    }

    private void SetCard(InvenCard card, bool bTransMarket = false)
    {
        // Stored before the null check, so a null card also clears CardInfo for FriendLongPress.
        CardInfo = card;

        if (card == null)
        {
            m_Frame.spriteName = "cardM_frame_nothing";
            m_CardInfoObj.SetActive(false);
            return;
        }

        m_CardInfoObj.SetActive(true);

        m_Frame.spriteName = Singleton<ResourceManager>.Instance.GetFriendElementFrameSprName(card.CharInfo.Ch_Element);
        m_LvTitleSpr.color = Singleton<ResourceManager>.Instance.GetElementColor(card.CharInfo.Ch_Element);
        m_CurLvLabel.font = Singleton<ResourceManager>.Instance.GetElementNumFont(card.CharInfo.Ch_Element);
        m_CurLvLabel.text = card.Lv.ToString();

        // Special cards show Ch_Value stars in the base style. Other cards show TotalValue stars
        // styled by their current evolution step.
        if (card.CharInfo.Ch_Sorttype_Enum == eChSortType.SPECIAL_CARD)
            SetRarityStar(card.CharInfo.Ch_Value, 0);
        else SetRarityStar(card.TotalValue, card.CharInfo.GetCurEvolStep());

        m_CardNameLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(card.CharInfo.Ch_Name_ID_Symbol);
        
        Character charInfo = SingletonBehaviour<DBManager>.Instance.GetCharacter(card.ID);
        string csName = Singleton<ResourceManager>.Instance.GetCardImageCSName(charInfo);

        // The texture stays hidden while AssetBundleManager loads the image named by csName onto
        // it.
        m_CardImgTexture.enabled = false;
        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_CardImgTexture.gameObject, csName, typeof(UITexture), eASSETSHADER.NONE);

        Singleton<ResourceManager>.Instance.AdjustPositionFriendListCardImg(m_CardImgTexture.transform, card.CharInfo);

        m_SprCardBg.spriteName = Singleton<ResourceManager>.Instance.GetCardFrameBackSpriteName(card.CharInfo.Ch_Element, card.CharInfo.Ch_Value);

        Skill ace = card.AceSkill;
        // With no ace skill, both texts are empty and the alternating label shows blank text.
        m_AceEffName = (ace != null) ? SingletonBehaviour<DBManager>.Instance.GetText(ace.Sk_na_id_Symbol) : string.Empty;
        m_AceEffDesc = (ace != null) ? ace.GetDescStr(card.Lv, 1) : string.Empty;

        m_AceEffNameLabel.text = m_AceEffName;
        m_AceEffNameLabel.color = AceSkNameColor;

        // Manager styling applies only in transfer-market slots, and it overrides the frame,
        // colors and ace texts set above.
        if(eChPositionExt.IsManager(card.CharInfo.Ch_Position) && bTransMarket)
        {
            SetManagerInfo(CardInfo);
        }

        TweenAlpha tween = m_AceEffNameLabel.GetComponent<TweenAlpha>();
        tween.onPingPonged = OnPingPonged;
        // Reset so that each new card starts its cycle on the name, and the first ping-pong shows
        // the description.
        m_PingPongFlag = false;

        tween.Play(true);
        tween.Reset();
    }

    private void SetManagerInfo(InvenCard InvenCardInfo)
    {
        m_Frame.spriteName = Singleton<ResourceManager>.Instance.GetManagerElementFrameSprName();
        m_LvTitleSpr.color = Singleton<ResourceManager>.Instance.GetElementColor(eChElement.nothing);
        m_CurLvLabel.font = Singleton<ResourceManager>.Instance.GetElementNumFont(eChElement.nothing);

        m_SprCardBg.spriteName = Singleton<ResourceManager>.Instance.GetCardFrameBackSpriteName(InvenCardInfo.CharInfo.Ch_Element, InvenCardInfo.CharInfo.Ch_Value,true);

        if (InvenCardInfo.ActiveSkill != null)
        {
            // The name becomes the localized position, prefixed with an NGUI color tag. The label
            // keeps the previous text when ActiveSkill is null.
            m_AceEffName = "[8ED002]" + SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_pos_" + InvenCardInfo.CharInfo.Ch_Position.ToString().ToLower());
            m_AceEffDesc = InvenCardInfo.ActiveSkill.GetDescStr(1, 1);

            m_AceEffNameLabel.text = m_AceEffName;
        }

    }
 
    private void SetRarityStar(int cnt, int evolStep)
    {
        if (m_WidthPerStar == 0)
            m_WidthPerStar = m_RarityStarObj.GetComponent<UIGrid>().cellWidth / -2f;

        string spriteName = Singleton<ResourceManager>.Instance.GetFullSizeCardStarSprName(evolStep);

        Transform stars = m_RarityStarObj.transform;
        for (int i = 0; i < stars.childCount; ++i)
        {
            Transform star = stars.GetChild(i);

            // Star children must be named by integer index, since int.Parse throws on any other
            // name.
            int idx = int.Parse(star.name);
            // For cnt 3, the children named 0, 1 and 2 are shown and the rest are hidden.
            bool isActive = (idx < cnt);

            star.gameObject.SetActive(isActive);
            if (isActive)
            {
                star.Find("Bg").GetComponent<UISprite>().spriteName = spriteName;
            }
        }

        if(cnt > 0)
        {
            Vector3 pos = stars.localPosition;
            // Shifts the grid left by half a cell for each extra star so the visible stars stay
            // centered. With cellWidth 20 and cnt 3, x = -10 × 2 = -20. cnt 0 leaves the position
            // unchanged.
            pos.x = m_WidthPerStar * (cnt - 1);
            stars.localPosition = pos;
        }
    }

    private void FriendClick()
    {
        // Friend rows outside selection request the profile. Rows without a friend show the card
        // popup. Rows in selection mode are handed to the current game list.
        if (FriendInfo != null && MenuMain.instance.FriendListPanel.CurState != FriendListPanel.FriendListState.SELECTION)
        {
            CS_Profile req = new CS_Profile();
            req.target_sid = FriendInfo.SID;
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
        }
        else if (FriendInfo == null)
        {
            FriendLongPress();
        }
        else if (MenuMain.instance.FriendListPanel.CurState == FriendListPanel.FriendListState.SELECTION)
        {
            MenuMain.instance.CurGameList.FriendClick(this);
        }
        else
        {
            FriendLongPress();
        }
    }

    private void FriendLongPress()
    {
        if (CardInfo != null)
        {
            CardInfoPopup pop = MsgBoxManager.Instance.CardInfoPopup;
            // A row without FriendInfo opens the popup in manager mode.
            bool bIsMng = (this.FriendInfo == null);
            pop.Open(this.CardInfo, false, true, null, bIsMng);
        }
        else if (StoneInfo != null && MenuMain.instance != null && MenuMain.instance.TransferMarketPanel != null)
        {
            MenuMain.instance.TransferMarketPanel.m_StonePopup.OpenStoneInfo(StoneInfo);
        }
    }

    private void OnClickAcceptBtn()
    {
        SendReqResponseMsg(true);
    }

    private void OnClickRejectBtn()
    {
        SendReqResponseMsg(false);
    }

    private void SendReqResponseMsg(bool bAccept)
    {
        int curFriendCnt = Singleton<FriendListManager>.Instance.GetFriendCnt();
        int maxFriendCnt = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxFriend;

        // Only accepting is blocked when the friend count has reached the maximum. Rejecting is
        // always sent.
        if (bAccept && curFriendCnt >= maxFriendCnt)
        {
            if(MenuMain.instance != null)
            {
                MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_friend_friend", "ui_friend_full_error");
            }

            // 친구 슬롯 부족
            return;
        }

        CS_FriendResponse req = new CS_FriendResponse();

        req.target_account_sid = FriendInfo.SID;
        // agree_ck is 1 to accept and 2 to reject.
        req.agree_ck = (byte)((bAccept) ? 1 : 2);

        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
    }

    private void OnClickDeleteBtn()
    {
        // The delete request is sent only from the confirm callback.
        MsgBoxManager.Instance.MsgBoxYN.Open(OnConfirmDelete, "ui_friend_cancel", "ui_friend_cancel_really");
    }

    private void OnConfirmDelete()
    {
        CS_FriendDelete req = new CS_FriendDelete();
        req.delete_friend_sid = FriendInfo.SID;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
    }

    private void OnClickBuyBtn()
    {
        // A card slot checks the lodge limit and a stone slot checks the spirit stone limit. A
        // true result from Open stops the purchase.
        if (StoneInfo == null)
        {
            if (MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open())
                return;
        }
        else
        {
            if (MsgBoxManager.Instance.MsgBoxSpiritStoneLimitOver.Open())
                return;
        }

        OnBuy(OnConfirmBuy);
    }

    private void OnConfirmBuy()
    {
        CS_TransferBuy req = new CS_TransferBuy();
        // The server identifies the slot only by the Index set in InitTransferMarketSlot.
        req.index = Index;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
    }

    private void OnClickEventBuyBtn()
    {
        if (MsgBoxManager.Instance.MsgBoxLodgeLimitOver.Open()) return;

        OnBuy(OnConfirmEventBuy);
    }

    private void OnBuy(Action onConfirmFunc)
    {
        string titleKey = "ui_transfer_player_recruit_title";
        string contentKey = "ui_transfer_player_recruit";

        // Stone slots swap in the stone title and text keys.
        if(StoneInfo != null)
        {
            titleKey = "ui_transfer_stone_recruit_title";
            contentKey = "ui_transfer_stone_recruit";
        }

        MsgBoxManager.Instance.MsgBoxYN.Open(onConfirmFunc, titleKey, contentKey);
    }

    private void OnConfirmEventBuy()
    {
        CS_BuyEventScout req = new CS_BuyEventScout();
        req.slot = Index;
        var sponsorMission = Singleton<SponsorManager>.Instance.GetSMissionIndex(1);
        // The sponsor id is 0 when GetSMissionIndex returns no value.
        req.sponsor_id = (sponsorMission.HasValue == true) ? sponsorMission.Value.sponsor_id : 0;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
    }

    private void OnClickOpenSlotBtn()
    {
        MsgBoxManager.Instance.MsgBoxYN.Open(OnConfirmOpenSlot, "ui_transfer_add_slot_title", "ui_transfer_add_slot");
    }

    private void OnConfirmOpenSlot()
    {
        CS_TransferSlotPlus req = new CS_TransferSlotPlus();
        // The request carries no fields.
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
    }

    private void OnClickWriteMailSelectBtn()
    {
        MsgBoxManager.Instance.MsgBoxWriteMail.Open(FriendInfo);
    }

    private void OnClickReqFriendBtn()
    {
        CS_FriendRequest req = new CS_FriendRequest();
        req.target_account_sid = FriendInfo.SID;
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
    }

    private void OnPingPonged(UITweener tween)
    {
        if (m_PingPongFlag)
        {
            m_AceEffNameLabel.text = m_AceEffName;
            m_AceEffNameLabel.color = AceSkNameColor;

            m_AceEffNameLabel.transform.localScale = AceSkNameScale;

            // The name phase lasts 1 second and the description phase 2 seconds.
            tween.duration = 1;
        }
        else
        {
            m_AceEffNameLabel.text = m_AceEffDesc;
            m_AceEffNameLabel.color = AceSkDescColor;

            m_AceEffNameLabel.transform.localScale = AceSkDescScale;

            tween.duration = 2;
        }

        m_PingPongFlag = !m_PingPongFlag;
    }
}
