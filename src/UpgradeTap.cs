/*
 * Runs the card upgrade tab as a three-step flow. In NOT_SELECT a base card is picked, in
 * BASE_SELECT material slots are filled, and in SELECT_COMPLETE the request is in flight. SetStep
 * swaps the card list's click handler for each step, so the same list click either picks a base or
 * toggles a material. The slot count equals the base's TotalValue. Materials fill slots in order,
 * and RemoveMat shifts later ones down so filled slots stay contiguous and m_CurIdx equals their
 * count. ConfirmUpgrade sends the request, and OnRecvUpgrade plays the result effect before
 * ResetStepAfterUpgrade reloads the list and returns to NOT_SELECT.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UpgradeTap : MonoBehaviour {
    enum eUpgradeStep {
        NOT_SELECT,
        BASE_SELECT,
        SELECT_COMPLETE,
    }
	/// <summary>
	/// Suffix for the PlayerPrefs key that holds "true" once the guide has been shown.
	/// </summary>
	public const string c_strSaveUpgradeGuidePopup = "ShowedUpgradeGuide";

	public CardManagePopupUI m_CardManagePopupUI;
    public CardListUI m_CardListUI;

	public UpgradeGuidePopup UpgradeGuidePopup;

	public CardListUIContentCopy m_BaseContent;
    public GameObject m_BaseNoticeBarObj;
    public CardStatCtrls m_BaseStatCtrls;
    public GameObject m_MatActiveCtrlsObj;
    public UIGrid m_MatCardGrid;
    public List<CardListUIContentCopy> m_MatContentList;
    public CardListUIContentCopy m_ResultContent;
    public CardStatCtrls m_ResultStatCtrls;
    public TweenAlpha m_LvBreakEff;
    public ShowEffect m_ShowEffect;
    public TweenPosition m_NoticeBarTw;

    public UIButton m_UpgradeBtn;
    public UILabel m_UpgradeBtnLabel;
    public UILabel m_NeedLvLabel;

    eUpgradeStep m_CurStep;
    /// <summary>
    /// Number of filled material slots, which is also the index of the next slot to fill.
    /// </summary>
    int m_CurIdx;
    /// <summary>
    /// Slots needed, taken from the base card's TotalValue in InitMats; 0 while no base is chosen.
    /// </summary>
    int m_NeedMatCnt;

    static Color NeedMoreLvColor = new Color(0.9490196f, 0.4392157f, 0.34901962f);

    /// <summary>
    /// Copy of the base taken before the request; OnRecvUpgrade compares its max level with the
    /// result's.
    /// </summary>
    InvenCard m_BackupCard;
    InvenCard m_ResultCard;

    public bool ShowedUpgradeGuide
	{
		get
		{
			string strShowedPurchase = PlayerPrefs.GetString( Singleton<OptionManager>.Instance.GetPlayerPrefsKey( c_strSaveUpgradeGuidePopup ) );

			// A missing key reads as an empty string, so this is false until OnEnable writes
			// "true".
			return strShowedPurchase.Contains("true");
		}
	}

	/// <summary>
	/// Set in Start and cleared in OnDestroy, so it is null before the first Start.
	/// </summary>
	public static UpgradeTap Instance { get; private set; }
    void OnDestroy() {
        Instance = null;
    }

    void Start() {
        Instance = this;
    }

    void OnEnable() {
        m_ShowEffect.transform.parent.gameObject.SetActive(true);
        // isInit forces the NOT_SELECT setup even though m_CurStep may already be NOT_SELECT.
        SetStep(eUpgradeStep.NOT_SELECT, true);
        m_CardListUI.CheckUsingAtFormation(false, false, null);

		this.UpgradeGuidePopup.gameObject.SetActive( !ShowedUpgradeGuide );

		// The guide opens only on the first enable for this prefs key, and the key is marked at
		// once.
		if( !ShowedUpgradeGuide )
		{
			string strKey = Singleton<OptionManager>.Instance.GetPlayerPrefsKey( c_strSaveUpgradeGuidePopup );

			PlayerPrefs.SetString( strKey, "true" );
		}
    }

    void OnDisable() {
        m_ShowEffect.ResetAni();
        m_ShowEffect.transform.parent.gameObject.SetActive(true);
        m_NoticeBarTw.position = m_NoticeBarTw.from;
        m_NoticeBarTw.enabled = false;
        m_NoticeBarTw.gameObject.SetActive(false);
        m_BackupCard = null;
        m_ResultCard = null;

        // Cancels a pending OpenResultCardPopup scheduled by ResetStepAfterUpgrade.
        CancelInvoke();
        SetStep(eUpgradeStep.NOT_SELECT, true);
        m_CardListUI.UncheckAll();
    }
    
    void SetStep(eUpgradeStep step, bool isInit = false) {
        // Asking for the current step again does nothing unless isInit is set.
        if (step == m_CurStep && false == isInit) {
            return;
        }
        Action<CardListUIContent> action = null;
        switch (step) {
            case eUpgradeStep.NOT_SELECT:
                m_BaseNoticeBarObj.SetActive(true);
                m_BaseStatCtrls.gameObject.SetActive(false);
                m_MatActiveCtrlsObj.SetActive(false);
                // Clears the base as well as the materials, so returning here drops the whole
                // selection.
                Clear();
                action = OnClickListContentForSelectBase;
                m_CardListUI.CheckUpgradable(true);

                m_UpgradeBtn.SetEnableWithLabel(false, isInit);
                break;
            case eUpgradeStep.BASE_SELECT:
                m_BaseNoticeBarObj.SetActive(false);
                m_BaseStatCtrls.gameObject.SetActive(true);
                m_MatActiveCtrlsObj.SetActive(false);
                InitMats();
                m_UpgradeBtn.SetEnableWithLabel(false, true);
                action = OnClickListContentForSelectMat;
                // CheckFuncOnBaseSelect is passed as the list filter; it returns true for cards it
                // rules out as materials.
                m_CardListUI.CheckUsingAtFormationAndFavorite(true, CheckFuncOnBaseSelect, false);
                break;
            case eUpgradeStep.SELECT_COMPLETE:
                // A do-nothing handler plus marking every entry used keeps the list inert while
                // the request is pending.
                action = (CardListUIContent content) => { };
                m_CardListUI.ForEach((CardListUIContentData d) => {
                    d.IsUsed = true;
                });
                m_UpgradeBtn.SetEnableWithLabel(false, true);
                break;
        }
        // Each of the three steps sets an action, so the handler is replaced on every step change.
        if (null != action) {
            m_CardListUI.OnClickContentFunc = action;
        }
        m_CurStep = step;
    }

    /// <summary>
    /// Every call in this class uses the default, so the base is always cleared too.
    /// </summary>
    void Clear(bool isIncludeBase = true) {
        if (isIncludeBase) {
            m_NeedMatCnt = 0;

            m_BaseContent.Clear();
            m_BaseContent.m_TextLabel.alpha = 1f;
            m_BaseContent.m_TextLabel.color = Color.white;
            m_BaseContent.m_TextLabel.GetComponent<TweenAlpha>().enabled = false;
            m_MatCardGrid.gameObject.SetActive(false);
            m_ResultContent.Clear();
            m_ResultContent.GetComponent<RarityStarsHelper>().Stars.StopEff();
            m_ResultStatCtrls.gameObject.SetActive(false);
            m_LvBreakEff.enabled = false;
            m_LvBreakEff.alpha = 0f;
            m_LvBreakEff.gameObject.SetActive(false);
            m_UpgradeBtnLabel.gameObject.SetActive(true);
            m_NeedLvLabel.gameObject.SetActive(false);
            m_NeedLvLabel.GetComponent<TweenAlpha>().enabled = false;
        }
        foreach (CardListUIContentCopy content in m_MatContentList) {
            ClearMatContent(content);
        }
        m_CurIdx = 0;
    }

    void ClearMatContent(CardListUIContentCopy content, bool bUnselectOrigin = true) {
        content.Clear(bUnselectOrigin);
        // An empty slot shows the base's max level as a hint. The text is empty when there is no
        // base.
        content.transform.Find("BgLabel").GetComponent<UILabel>().text = m_BaseContent.CardInfo != null ? string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_level"), m_BaseContent.CardInfo.CurMaxLv) : string.Empty;
        RarityStarsHelper rarityStarsHelper = content.GetComponent<RarityStarsHelper>();
        RarityStarsBehaviour stars = rarityStarsHelper.Stars;
        if (null != m_BaseContent.CardInfo) {
            // Empty slots preview the base's rarity stars at 0.7 alpha; PutInMat and RemoveMat
            // raise filled slots to full alpha.
            rarityStarsHelper.SetValue(m_BaseContent.CardInfo.TotalValue, 0);
        }
        stars.gameObject.SetActive(true);
        stars.Alpha = 0.7f;
    }

    void OnClickListContentForSelectBase(CardListUIContent listContent) {
        // Cards already in use can't become the base. The choice is confirmed through the popup
        // callback.
        if (listContent.IsUsed) {
            return;
        }
        m_CardManagePopupUI.Open(listContent.CardInfo, 
            SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_select"),
            () => { OnSelectListContentAsBase(listContent); },
            true);
    }

    void OnSelectListContentAsBase(CardListUIContent listContent) {
        // The popup callback can arrive after the step has changed, so the step is checked again.
        if (eUpgradeStep.NOT_SELECT != m_CurStep) {
            return;
        }
        m_BaseContent.Copy(listContent.CardInfo, false);
        // Marks the list entry used so the base can't also be clicked in as a material.
        listContent.CardInfo.CardListRenderData.IsUsed = true;
        PrintBase(listContent.CardInfo);
        SetStep(eUpgradeStep.BASE_SELECT);
    }

    void PrintBase(InvenCard cardInfo) {
        m_BaseStatCtrls.Print(cardInfo);
        m_BaseContent.PrintCategory(CardListUI.eSortCategory.LV);
        // A base below max level can still be chosen, but PutInMat never enables the upgrade
        // button for it. Instead the need-level label and the base's level text blink.
        if (false == cardInfo.IsMaxLv) {
            m_UpgradeBtnLabel.gameObject.SetActive(false);
            m_NeedLvLabel.gameObject.SetActive(true);
            m_NeedLvLabel.alpha = 1f;
            TweenAlpha tween = m_NeedLvLabel.GetComponent<TweenAlpha>();
            tween.Play(true);
            tween.Reset();

            m_BaseContent.m_TextLabel.color = NeedMoreLvColor;
            m_BaseContent.m_TextLabel.alpha = 1f;
            tween = m_BaseContent.m_TextLabel.GetComponent<TweenAlpha>();
            tween.Play(true);
            tween.Reset();
        }
        // Preview of the result: a copy with handle 0, one more upgraded value, and level and exp
        // reset to 1 and 0.
        InvenCard resultCard = new InvenCard(cardInfo, true);
        resultCard.Handle = 0;
        resultCard.UpgradedValueCnt++;
        resultCard.Lv = 1;
        resultCard.Exp = 0;
        PrintResult(resultCard);
    }

    void PrintResult(InvenCard cardInfo) {
        m_ResultStatCtrls.gameObject.SetActive(true);
        m_ResultContent.CardInfo = cardInfo;
        m_ResultContent.PrintCategory(CardListUI.eSortCategory.LV);
        m_ResultStatCtrls.Print(cardInfo);
        m_ResultContent.GetComponent<RarityStarsHelper>().Stars.StartEff(cardInfo.TotalValue - 1);
    }

    void InitMats() {
        // Each rarity step needs one material. For example, TotalValue 3 with five slot objects
        // shows only the first three.
        m_NeedMatCnt = m_BaseContent.CardInfo.TotalValue;
        m_MatCardGrid.gameObject.SetActive(true);
        for (int i = 0; i < m_MatContentList.Count; i++) {
            CardListUIContentCopy content = m_MatContentList[i];
            content.transform.parent.gameObject.SetActive(i < m_NeedMatCnt);
            if (i < m_NeedMatCnt) {
                ClearMatContent(content);
            }
        }
        Vector3 gridPos = m_MatCardGrid.transform.localPosition;
        // Shifts the grid left by half a cell per extra slot. For example, cellWidth 100 and 3
        // slots give x = -100.
        gridPos.x = m_MatCardGrid.cellWidth / -2 * (m_NeedMatCnt - 1);
        m_MatCardGrid.transform.localPosition = gridPos;
    }

    void OnClickListContentForSelectMat(CardListUIContent listContent) {
        if (eUpgradeStep.NOT_SELECT == m_CurStep) {
            return;
        }
        // Used entries with no slot number, such as the base, are ignored. A card already in a
        // slot is removed instead.
        if (listContent.IsUsed && 0 == listContent.SelectNum) {
            return;
        }
        if (0 != listContent.SelectNum) {
            // SelectNum is 1-based, so slot 1 maps to list index 0.
            RemoveMat(listContent.SelectNum - 1);
        }
        else {
            PutInMat(listContent);
        }
    }

    void PutInMat(CardListUIContent listContent) {
        // The main character is refused with a notice and no slot is filled.
        if (listContent.CardInfo.CharInfo.IsMainCharacter) {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_ch_menu_sell_hero_title", "ui_ch_menu_sell_hero", null, null, false);
            return;
        }

        // Once every slot is full, further clicks add nothing.
        if (m_CurIdx < m_NeedMatCnt) {
            CardListUIContentCopy matContent = m_MatContentList[m_CurIdx++];
            matContent.gameObject.SetActive(true);
            matContent.Copy(listContent.CardInfo, false);
            matContent.transform.Find("BgLabel").GetComponent<UILabel>().text = string.Empty;
            matContent.PrintCategory(CardListUI.eSortCategory.LV);
            // Set after the increment, so the first slot gets SelectNum 1.
            matContent.SelectNum = m_CurIdx;
            matContent.GetComponent<RarityStarsHelper>().Stars.Alpha = 1f;
            // The button is enabled only when all slots are filled and the base is at max level.
            if (m_CurIdx >= m_NeedMatCnt && m_BaseContent.CardInfo.IsMaxLv) {
                m_MatActiveCtrlsObj.SetActive(true);
                m_UpgradeBtn.SetEnableWithLabel(true, false);
            }
        }
    }

    void RemoveMat(int idx) {
        // SelectNum 0 arrives here as -1 and is ignored.
        if (0 > idx) {
            return;
        }
        CardListUIContentCopy matContent = m_MatContentList[idx];
        ClearMatContent(matContent);
        m_MatActiveCtrlsObj.SetActive(false);
        m_UpgradeBtn.SetEnableWithLabel(false, false);
        // Each later card moves down one slot. For example, with 3 slots A, B, C, removing index 0
        // moves B to 0 and C to 1, clears 2 and sets m_CurIdx to 2. Removing the last filled slot
        // breaks at once with m_CurIdx equal to idx.
        for (int i = idx; i < m_NeedMatCnt; i++) {
            if (i + 1 >= m_NeedMatCnt || null == m_MatContentList[i + 1].CardInfo) {
                m_CurIdx = i;
                break;
            }
            m_MatContentList[i].Copy(m_MatContentList[i + 1].CardInfo, false);
            m_MatContentList[i].SelectNum = i + 1;
            m_MatContentList[i].GetComponent<RarityStarsHelper>().Stars.Alpha = 1f;
            m_MatContentList[i].transform.Find("BgLabel").GetComponent<UILabel>().text = string.Empty;
            m_MatContentList[i].PrintCategory(CardListUI.eSortCategory.LV);

            // false keeps the source list entry selected, because its card moved rather than left.
            ClearMatContent(m_MatContentList[i + 1], false);
        }
    }

    /// <summary>
    /// Returns true to exclude a card. Excluded are: everything while there is no base, the base
    /// itself, the same character number, and managers.
    /// </summary>
    bool CheckFuncOnBaseSelect(InvenCard contentCard) {
        if (null == m_BaseContent.CardInfo) {
            return true;
        }
        if (m_BaseContent.CardInfo == contentCard) {
            return true;
        }
        if (m_BaseContent.CardInfo.CharInfo.Ch_Number == contentCard.CharInfo.Ch_Number) {
            return true;
        }
        if (contentCard.CharInfo.Ch_Position.IsManager()) {
            return true;
        }

        // For upgrade-medium cards, one ID is always allowed. The others are allowed only when the
        // base's TotalValue is 3 or less.
        if (contentCard.CharInfo.IsUpgradeMedium) {
            if (22901 == contentCard.ID) {
                return false;
            }
            return m_BaseContent.CardInfo.TotalValue > 3;
        }
        if (1 == contentCard.CharInfo.Ch_Special) {
            return true;
        }
        // Other cards need a default max level above 1, must be at max level, and must match the
        // slot count. For example, a base with TotalValue 4 takes only max-level TotalValue 4
        // cards.
        if (contentCard.DefaultMaxLv <= 1 || false == contentCard.IsMaxLv || contentCard.TotalValue != m_NeedMatCnt) {
            return true;
        }

        return false;
    }


    void OnClickBaseContent(GameObject baseContentObj) {
        CardListUIContentCopy content = baseContentObj.GetComponent<CardListUIContentCopy>();
        m_CardManagePopupUI.Open(content.CardInfo, 
            SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_unselect"),
            () => { SetStep(eUpgradeStep.NOT_SELECT); },
            true);
    }

    void OnClickMatContent(GameObject matContentObj) {
        RemoveMat(matContentObj.GetComponent<CardListUIContentCopy>().SelectNum - 1);
    }

    void OnClickResultContent(GameObject resultContentObj) {
        // Gives the preview the base's spirit stone handles before it opens in the long-press
        // view.
        resultContentObj.GetComponent<CardListUIContent>().CardInfo.SpiritStoneHandles = m_BaseContent.GetComponent<CardListUIContentCopy>().CardInfo.SpiritStoneHandles;
        m_CardListUI.OnLongPressContent(resultContentObj);
    }

    void OnClickUpgradeBtn() {
        foreach (CardListUIContentCopy content in m_MatContentList) {
            // Any material with a limit break asks for confirmation first; ConfirmUpgrade runs
            // only on yes.
            if (null != content.CardInfo && 0 < content.CardInfo.LimitBreakCnt) {
                MsgBoxManager.Instance.MsgBoxYN.Open(ConfirmUpgrade, "ui_guide_special_training_transcendence_title", "ui_guide_special_training_transcendence");
                return;
            }
        }
        ConfirmUpgrade();
    }

    void ConfirmUpgrade() {
        m_BackupCard = new InvenCard(m_BaseContent.CardInfo, true);
        CS_SpecialEnchant req = new CS_SpecialEnchant();
        req.enchant_card = m_BaseContent.CardInfo.Handle;
        int idx = 0;
        foreach (CardListUIContentCopy content in m_MatContentList) {
            if (null != content.CardInfo) {
                // Filled slots are contiguous, so the handles pack into resource_card from index
                // 0.
                req.resource_card[idx++] = content.CardInfo.Handle;
            }
        }
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
    }

    public void OnRecvUpgrade(SC_SpecialEnchant msg) {
        // Locks the list before the result effect plays.
        SetStep(eUpgradeStep.SELECT_COMPLETE);
        m_ResultCard = Singleton<Inventory>.Instance.GetCard(msg.enchanted_card);
        if (null != m_ResultCard) {
            Action endAct = null;
            float endDuration = 1.2f;
            // When max level rose, the notice bar follows the effect and the end duration grows
            // from 1.2 to 2.8.
            if (m_ResultCard.CurMaxLv > m_BackupCard.CurMaxLv) {
                endAct = MoveUpNoticeBar;
                endDuration = 2.8f;
            }
            else {
                m_NoticeBarTw.gameObject.SetActive(false);
            }
            m_ShowEffect.StartCardAni(m_ResultCard, 
                ResetStepAfterUpgrade, 
                endAct, endDuration);
        }
        else {
            Debug.Log("Why? What's wrong?");
            // With no result card in the inventory, the list reloads and the tab restarts without
            // the effect.
            m_CardListUI.LoadFromInven(false);
            SetStep(eUpgradeStep.NOT_SELECT);
        }
    }

    void MoveUpNoticeBar() {
        m_NoticeBarTw.gameObject.SetActive(true);
        m_NoticeBarTw.GetComponentInChildren<UILabel>().text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_guide_special_training_increase"), m_BaseContent.CardInfo.CurMaxLv);
        // Slides in after 1.2 s over 0.5 s with a bounce; ResetStepAfterUpgrade plays it back out.
        m_NoticeBarTw.delay = 1.2f;
        m_NoticeBarTw.duration = 0.5f;
        m_NoticeBarTw.method = UITweener.Method.BounceIn;
        m_NoticeBarTw.Play(true);
        m_NoticeBarTw.Reset();
    }

    void ResetStepAfterUpgrade() {
        m_CardListUI.LoadFromInven(false);
        SetStep(eUpgradeStep.NOT_SELECT);

        // If the notice bar is showing, it slides back over 0.3 s and the result popup opens 0.2 s
        // later by name, which OnDisable can cancel. Otherwise the popup opens at once.
        if (m_NoticeBarTw.gameObject.activeSelf) {
            m_NoticeBarTw.method = UITweener.Method.Linear;
            m_NoticeBarTw.delay = 0f;
            m_NoticeBarTw.duration = 0.3f;
            m_NoticeBarTw.method = UITweener.Method.Linear;
            m_NoticeBarTw.Play(false);
            Invoke("OpenResultCardPopup", 0.2f);
        }
        else {
            OpenResultCardPopup();
        }
        
    }

    public void OnRefreshFavorite() {
        // Only matters while materials are being picked. Just the first filled slot whose card is
        // now a favourite is removed, then the list filter is re-run.
        if (eUpgradeStep.BASE_SELECT == m_CurStep) {
            for (int i = 0; i < m_MatContentList.Count; i++) {
                InvenCard cardInfo = m_MatContentList[i].CardInfo;
                if (null == cardInfo) {
                    break;
                }
                if (1 == cardInfo.Favorite) {
                    RemoveMat(i);
                    break;
                }
            }
            m_CardListUI.CheckSelectedAndFavorite(CheckFuncOnBaseSelect);
        }
    }

    void OpenResultCardPopup() {
        MsgBoxManager.Instance.CardInfoPopup.Open(m_ResultCard, false, true);
    }

	private	void UpgradeGuideBtnClick()
	{
		// Reopens the upgrade guide on demand, whatever the saved flag says.
		this.UpgradeGuidePopup.gameObject.SetActive( true );
	}
}
