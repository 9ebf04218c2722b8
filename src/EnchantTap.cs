/*
 * Runs the card enhancement screen as a four-step state machine: no base chosen, base chosen,
 * materials chosen, and a locked step while results play. A list click first picks the base
 * through a popup, then toggles material slots. Each material added or removed adjusts running
 * totals for gold, exp, limit breaks, clovers, bonus rate and disassembly count, and their private
 * setters redraw the matching labels and effects at once. The enhance button checks gold and
 * warnings, snapshots the base card and sends the base and material handles. OnRecvEnchant
 * branches on the reply; the normal branch plays slot and base effects whose finish callback
 * starts EnchantResultRoutine, which animates exp from the snapshot to the new card.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <para> 다른 TapScript는 붙지 않고 강화 Tap에 대해서만 별도로 주석으로 기술합니다.</para>
/// <para> 강화 화면의 제어를 맡고 있으며 reference, 유관 컴포넌트 로직은 다른 Behaviour로 분리하여 서술합니다. </para>
/// </summary>
public class EnchantTap : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start and set back to null in OnDestroy.
    /// </summary>
    public static EnchantTap Instance { get; private set; }

    #region REFERENCE
    public CardManagePopupUI m_CardManagePopupUI = null;
    public CardDisassemblePopupBehaviour m_CardDisassemblePopup = null;
    public CardListUI m_CardListUI = null;
    public UILabel m_ExpectedGoldLabel = null;
    public UILabel m_ExpectedExpLabel = null;
    /// <summary>
    /// Slot showing the base card; many methods treat a null CardInfo here as "no base chosen" and
    /// return early.
    /// </summary>
    public CardListUIContentCopy m_BaseContent = null;
    public TweenAlpha m_BaseLimitBreakTween = null;
    public TweenAlpha m_BaseLimitBreakTween2 = null;
    /// <summary>
    /// Material slots filled front to back: indices below m_CurIdx hold cards and the rest are
    /// empty. RemoveMat shifts later slots down to keep them packed.
    /// </summary>
    public List<CardListUIContentCopy> m_MatContentList = null;
    public GameObject m_BaseNoticeBarObj = null;
    public CardStatCtrls m_BaseStatCtrls = null;
    public GameObject m_MatNoticeBarObj = null;
    public GameObject m_MatActiveCtrlsObj = null;
    public UIButton m_EnchantBtn = null;
    public EnchantBasePerfomBehaviour m_BaseEnchantEffects = null;
    public CardLvUpEffect m_CardLvUpEffect = null;
    public UILabel m_PAGrowthLabel = null;
    public UILabel m_TTGrowthLabel = null;
    public TweenAlpha m_TwBaseClover = null;
    public UILabel m_BaseCloverLabel = null;
    public TweenAlphaGroup m_ExpectedPlusBonusEffTw = null;
    public PlusBonusResultEffectBehaviour m_PlusBonusResultEffect = null;
    public UIButtonMessage m_ScreenCoverBtnMsg = null;
    public UILabel m_BaseNoticeLabel = null;
    public UILabel m_MatNoticeLabel = null;
    public UILabel m_EnchantBtnLabel = null;
    public ShowEffect m_ShowEffect = null;
    #endregion

    #region PROPERTY
    /// <summary>
    /// Number of filled material slots, which is also the index of the next free slot; a filled
    /// slot's SelectNum is its index plus one.
    /// </summary>
    private int m_CurIdx = 0;

    /// <summary>
    /// Running totals built by PutInMat and unwound by RemoveMat. Write them through the properties
    /// below so the labels and effects stay in step; Clear resets them all to zero.
    /// </summary>
    private int m_ExpectedGold = 0;
    private int m_ExpectedExp = 0;
    private int m_ExpectedLimitBreakCnt = 0;
    private int m_ExpectedCloverCnt = 0;
    private int m_ExpectedPlusBonusRate = 0;
    private int m_DisassembleMediumCnt = 0;
    #endregion

    #region STEP_RELATED_METHODS
    /// <summary>
    /// SetStep ignores a request for the current step unless isInit is set.
    /// </summary>
    private eEnchantStep m_CurStep = eEnchantStep.NOT_SELECT;

    /// <summary>
    /// Copy of the base card taken in ConfirmEnchant before the request. It supplies the
    /// before-values for result differences, and EnchantResultRoutine then changes it frame by
    /// frame as the animated card.
    /// </summary>
    private InvenCard m_PerformCard = null;

    /// <summary>
    /// Filled by EnchantResultRoutine with per-stat plus-count gains and read by
    /// StartPlusBonusResultEffect.
    /// </summary>
    private PlusBonusResultInfo m_PlusBonusResultInfo = new PlusBonusResultInfo();
    #endregion

    /// <summary>
    /// Gold label colours: the first when the player's gold covers the expected cost, the second
    /// when it does not.
    /// </summary>
    private static Color m_EnoughGoldFontColor = new Color(0.99607843f, 0.7764706f, 0.2784314f);
    private static Color m_ShortageGoldFontColor = new Color(0.99607843f, 0.3529412f, 0);

    /// <summary>
    /// 예상되는 필요 재화 입니다. 주의 : 코드상에서 출력 포맷까지 적용되므로 실제 값은 int로 변환하여 자료 계산에 사용하시길 바랍니다.
    /// </summary>
    public int ExpectedGold
    {
        get { return m_ExpectedGold; }
        private set
        {
            m_ExpectedGold = value;
            // The localized template gets the comma-grouped value. The colour and the button label
            // both compare against the player's gold at the moment the value is set.
            m_ExpectedGoldLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_upg_gold"), UIUtil.ConvertToNumStrWithComma(value));

            bool isShortage = SingletonBehaviour<PlayerAssetManager>.Instance.Gold < m_ExpectedGold;
            m_ExpectedGoldLabel.color = (isShortage ? m_ShortageGoldFontColor : m_EnoughGoldFontColor);
            RefreshEnchantBtnLabel();
        }
    }

    /// <summary>
    /// 예상되는 경험치 획득량 입니다. 주의 : m_ExpectedExpLabel  초기화를 위해 코드 상에서 출력 포맷까지 적용되므로 실제 값은 int로 변환하여 자료 계산에 사용하시길 바랍니다.
    /// </summary>
    public int ExpectedExp
    {
        get { return m_ExpectedExp; }
        private set
        {
            m_ExpectedExp = value;
            m_ExpectedExpLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_upg_exp"), UIUtil.ConvertToNumStrWithComma(value));

            // PrintBaseExpectedExpInfo returns at once with no base card, so zeroing this while
            // the base is empty only updates the label.
            PrintBaseExpectedExpInfo();
        }
    }

    /// <summary>
    /// 예상되는 한계 돌파 획득량 입니다.
    /// </summary>
    public int ExpectedLimitBreakCnt
    {
        get { return m_ExpectedLimitBreakCnt; }
        private set
        {
            m_ExpectedLimitBreakCnt = value;
            // The limit-break tweens depend on the clamped count that PrintBaseLvAfterEnchantLabel
            // returns, not on this raw value.
            PrintBaseExpectedLimitBreakInfo();
        }
    }

    public int ExpectedCloverCnt
    {
        get { return m_ExpectedCloverCnt; }
        private set
        {
            m_ExpectedCloverCnt = value;

            // With no argument, PrintBaseClover falls back to the base card and hides the clover
            // when there is none.
            PrintBaseClover();
        }
    }

    public int ExpectedPlusBonusRate
    {
        get { return m_ExpectedPlusBonusRate; }
        private set
        {
            m_ExpectedPlusBonusRate = value;
            PrintBaseExpectedPlusBonusRateInfo();
        }
    }

    public int DisassembleMediumCnt
    {
        get { return m_DisassembleMediumCnt; }
        private set
        {
            m_DisassembleMediumCnt = value;
            // Only changes the base slot's disassemble indicator while a base card is present; any
            // value above zero turns it on.
            if (m_BaseContent.CardInfo != null)
            {
                m_BaseContent.IsDisassembleOn = value > 0;
            }
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Sort callback. It re-prints each filled material slot, because CheckSameElementBonus shows
    /// either the clover category or the same-element marker depending on the list's current sort
    /// category.
    /// </summary>
    private void OnListUISorted(CardListUI.eSortCategory category)
    {
        for (int idx = 0; idx < m_CurIdx; ++idx)
        {
            CheckSameElementBonus(m_MatContentList[idx], true);
        }
    }

    void OnEnable()
    {
        // Keeps the card-show effect's parent active whenever the screen opens.
        m_ShowEffect.transform.parent.gameObject.SetActive(true);
        
        // isInit forces the full NOT_SELECT setup even though OnDisable already left m_CurStep at
        // NOT_SELECT.
        SetStep(eEnchantStep.NOT_SELECT, true);
		m_CardListUI.CheckUsingAtFormation(false, false);
        // Registered here and removed in OnDisable, so sorting only re-prints slots while the
        // screen is active.
        m_CardListUI.OnSortFunc = OnListUISorted;
    }

    void Start()
    {
        Instance = this;

        m_BaseNoticeLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_guide_upg_1");
        m_MatNoticeLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_guide_upg_2");
        m_EnchantBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_upg_run");

        m_CardLvUpEffect.Init();

        // Links effect playback to the result animation: the base effects started in OnRecvEnchant
        // call back here when they finish, and EnchantResultRoutine starts.
        m_BaseEnchantEffects.OnFinished = () =>
        {
            StartCoroutine(EnchantResultRoutine());
        };
    }

    void OnDisable()
    {
        // Teardown stops every effect and coroutine first, so leaving mid-result drops the
        // animation. The reset to NOT_SELECT then clears the slots and totals.
        m_ShowEffect.ResetAni();
        m_ShowEffect.transform.parent.gameObject.SetActive(true);

        m_BaseEnchantEffects.Stop();
        foreach (var matContent in m_MatContentList)
        {
            matContent.GetComponent<EnchantMatPerfomBehaviour>().Stop();
        }
        ScreenCoverOff();

        // Stops EnchantResultRoutine if it is still animating.
        StopAllCoroutines();
        
        SetStep(eEnchantStep.NOT_SELECT, true);
        m_CardListUI.OnSortFunc = null;
        m_CardListUI.UncheckAll();

        // Restores the plus-count label that OnRecvEnchant hides on the normal result path, and
        // the slot's text label.
        m_BaseContent.m_PlusCntLabel.gameObject.SetActive(true);
        m_BaseContent.m_TextLabel.gameObject.SetActive(true);

        m_CardLvUpEffect.Reset();
        m_CardLvUpEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called from the ExpectedGold setter. When gold is short, the button text switches to the
    /// failure text; the button itself stays clickable, and OnClickEnchantBtn handles the shortage.
    /// </summary>
    private void RefreshEnchantBtnLabel()
    {
        string textId = null;
        if (SingletonBehaviour<PlayerAssetManager>.Instance.Gold < ExpectedGold)
        {
            textId = "ui_ch_upg_run_fail";
        }
        else
        {
            textId = "ui_ch_upg_run";
        }

        m_EnchantBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(textId);
    }

    /// <summary>
    /// Runs only in the base or material steps. It removes the first filled slot whose card is
    /// marked favorite and then re-evaluates the list with CheckFuncOnBaseSelect.
    /// </summary>
    public void OnRefreshFavorite()
    {
        if (m_CurStep == eEnchantStep.BASE_SELECT || m_CurStep == eEnchantStep.MAT_SELECT)
        {
            for (int idx = 0; idx < m_MatContentList.Count; ++idx)
            {
                InvenCard card = m_MatContentList[idx].CardInfo;
                // Slots are packed, so the first empty one ends the search.
                if (card == null) break;
                if (card.Favorite == 1)
                {
                    RemoveMat(idx);
                    // Only one removal per call, because RemoveMat shifts the later slots and the
                    // indices no longer match.
                    break;
                }
            }
            m_CardListUI.CheckSelectedAndFavorite(CheckFuncOnBaseSelect);
        }
    }

    /// <summary>
    /// Each step sets which notice bars and stat controls are visible and may swap the list's click
    /// handler. The enhance button is enabled only in MAT_SELECT, and m_CurStep is updated last so
    /// the branches can still read the previous step.
    /// </summary>
    private void SetStep(eEnchantStep step, bool isInit = false)
    {
        if (step == m_CurStep && !isInit) return;

        // 재료 선택 상황에서 인벤토리의 보유한 카드를 전부 사용 중 카드로 설정하려면 2파트로 나눠서 진행해야 함.
        bool btnEnable = false;
        Action<CardListUIContent> func = null;

        switch (step)
        {
            case eEnchantStep.NOT_SELECT:
                m_BaseNoticeBarObj.SetActive(true);
                m_BaseStatCtrls.gameObject.SetActive(false);
                m_MatNoticeBarObj.SetActive(false);
                m_MatActiveCtrlsObj.SetActive(false);

                // Empties the base and every material slot and zeroes all totals.
                Clear(false, true);
                func = OnClickListContentForSelectBase;
                m_CardListUI.CheckEnchantable(true);

                break;

            case eEnchantStep.BASE_SELECT:
                m_BaseNoticeBarObj.SetActive(false);
                m_BaseStatCtrls.gameObject.SetActive(true);
                m_MatNoticeBarObj.SetActive(true);
                m_MatActiveCtrlsObj.SetActive(false);

                // The handler is swapped and the list rechecked only when coming from NOT_SELECT
                // or SELECT_COMPLETE. When the last material is removed in MAT_SELECT, the
                // material handler is already in place.
                if (m_CurStep == eEnchantStep.NOT_SELECT || m_CurStep == eEnchantStep.SELECT_COMPLETE)
                {
                    func = OnClickListContentForSelectMat;
                    m_CardListUI.CheckUsingAtFormationAndFavorite(true, CheckFuncOnBaseSelect, false);
                }

                if (m_CurStep == eEnchantStep.SELECT_COMPLETE)
                {
                    // Returning to BASE_SELECT after a result playback also shows the mission
                    // reward popup.
                    Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
                }

                break;
            case eEnchantStep.MAT_SELECT:
                m_BaseNoticeBarObj.SetActive(false);
                m_BaseStatCtrls.gameObject.SetActive(true);
                m_MatNoticeBarObj.SetActive(false);
                m_MatActiveCtrlsObj.SetActive(true);

                btnEnable = true;

                break;
            case eEnchantStep.SELECT_COMPLETE:
                m_ScreenCoverBtnMsg.gameObject.SetActive(true);
                m_BaseNoticeBarObj.SetActive(false);
                m_BaseStatCtrls.gameObject.SetActive(true);
                m_MatNoticeBarObj.SetActive(false);
                m_MatActiveCtrlsObj.SetActive(false);

                // A no-op handler plus marking every list entry used stops list clicks from
                // changing anything while results play.
                func = (CardListUIContent content) => { };
                m_CardListUI.ForEach((d) =>
                {
                    d.IsUsed = true;
                });

                break;
        }

        // btnEnable stays false for every step except MAT_SELECT.
        m_EnchantBtn.SetEnableWithLabel(btnEnable, isInit);

        // A null handler keeps the current one; for example, MAT_SELECT keeps the material handler
        // set when entering BASE_SELECT.
        if (func != null)
        {
            m_CardListUI.OnClickContentFunc = func;
        }

        m_CurStep = step;
    }

    /// <summary>
    /// Predicate handed to the card list. Conditions are checked in order and the first match
    /// returns true; only a card that matches none returns false. With no base, or for the base
    /// card itself, it returns true at once. Once any disassemblable material is placed, every card
    /// returns true and the later checks are never reached.
    /// </summary>
    private bool CheckFuncOnBaseSelect(InvenCard contentCard)
    {
        if (m_BaseContent.CardInfo == null)
            return true;

        if (m_BaseContent.CardInfo == contentCard)
            return true;

        // 대전제! 분해가능 retain card는 모든 강화재료로 사용가능.
        if (DisassembleMediumCnt > 0)
            return true;

        // 모든 강화재료에 금화, 유물, 톱니 카드는 포함되지 않는다.
        if (contentCard.CharInfo.IsTradeMedium || contentCard.CharInfo.IsUpgradeMedium || contentCard.CharInfo.IsHighPriced)
            return true;

        // With the base fully plused, or with the accumulated bonus rate at 100 or more (for
        // example two materials at 60 each, 120), bonus medium cards match.
        if (m_BaseContent.CardInfo.IsFullPlused || ExpectedPlusBonusRate >= 100)
        {
            if ((contentCard.CharInfo.IsBonusMedium))
                return true;
        }

        // 관리자의 경우 보너스 강화재료 하나도 없도록. (2017.06.15)
        if (eChPositionExt.IsManager(m_BaseContent.CardInfo.CharInfo.Ch_Position) &&
        contentCard.CharInfo.IsBonusMedium)
        {
            return true;
        }

        // 강제 전진배치 레벨 5 이고, 강화 재료는 하니미면 강화재료로 들어올 수 없도록
        if (contentCard.ID == 10901)
        {
            // Looks up the base card's character record by Ch_Number and compares its Ch_Value
            // with 5.
            Character originChar = SingletonBehaviour<DBManager>.Instance.GetCharacter(m_BaseContent.CardInfo.CharInfo.Ch_Number);
            if (originChar.Ch_Value >= 5)
            {
                return true;
            }
        }

        // A limit-break medium matches once the planned breaks fill the base: max 4, current 3 and
        // expected 1 gives 4 <= 4.
        if (contentCard.CharInfo.IsLimitBreakMedium &&
            m_BaseContent.CardInfo.MaxLimitBreakCnt <= m_BaseContent.CardInfo.LimitBreakCnt + ExpectedLimitBreakCnt)
        {
            return true;
        }

        // A disassemble medium matches when the base cannot take it, for example when the base has
        // no limit breaks yet.
        if (contentCard.CharInfo.IsDisassembleMedium && !IsDisassemblableCondition(m_BaseContent.CardInfo, contentCard))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only when both cards exist, the base is not the main character, the material is a
    /// disassemble medium and the base already has at least one limit break.
    /// </summary>
    private bool IsDisassemblableCondition(InvenCard baseCard, InvenCard matCard)
    {
        // 심각한 예외.
        if (baseCard == null || matCard == null)
        {
            return false;
        }

        if (baseCard.CharInfo.IsMainCharacter)
            return false;

        if (matCard.CharInfo.IsDisassembleMedium)
        {
            return baseCard.LimitBreakCnt > 0;
        }

        return false;
    }

    /// <summary>
    /// With isIncludeBase false the base stays, so the zeroed totals are redrawn against it, for
    /// example clearing the clover preview and stat deltas.
    /// </summary>
    private void Clear(bool isInit = false, bool isIncludeBase = true)
    {
        if (isIncludeBase)
        {
            m_BaseContent.Clear(true);

            m_TwBaseClover.alpha = 1;
            m_TwBaseClover.enabled = false;
            m_TwBaseClover.gameObject.SetActive(false);
        }

        foreach (var content in m_MatContentList)
            content.Clear(true);

        // The next PutInMat fills slot 0.
        m_CurIdx = 0;

        ExpectedGold = 0;
        ExpectedExp = 0;
        ExpectedLimitBreakCnt = 0;
        ExpectedCloverCnt = 0;
        ExpectedPlusBonusRate = 0;
        DisassembleMediumCnt = 0;
    }

    /// <summary>
    /// 리스트 콘텐츠를 베이스 슬롯으로 설정.
    /// </summary>
    /// <param name="listContent"></param>
    private void OnSelectListContentAsBase(CardListUIContent listContent)
    {
        // The popup confirm can arrive after the step has moved on; outside NOT_SELECT it is
        // ignored.
        if (m_CurStep != eEnchantStep.NOT_SELECT)
            return;

        m_BaseContent.Copy(listContent.CardInfo);
        // Marks the list entry used, so OnClickListContentForSelectMat ignores it as a material.
        listContent.CardInfo.CardListRenderData.IsUsed = true;
        PrintBase(listContent.CardInfo, true);
        // Entering BASE_SELECT swaps the list click handler to material selection.
        SetStep(eEnchantStep.BASE_SELECT);

        // StepManager
        if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_ENCHANT8))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }

    }

    /// <summary>
    /// 강화 화면에 캐릭터 카드 기본 능력치와 상관 없이 출력해야 할 요소 카드의 정보
    /// 즉, 요소카드를 제외한 강화 베이스 카드로써 의미가 있는 정보를 출력한다.
    /// 1.능력치 (캐릭터 기본능력치 + 요소 카드 효과 증폭 능력치 + 클로버 증폭 능력치 + 성장도 증폭 능력치 기준 수치
    /// 2.레벨 표기 숫자
    /// 3.성장도 표기
    /// </summary>
    /// <param name="cardInfo"></param>
    private void PrintBase(InvenCard cardInfo, bool isIncludeClover = true)
    {
        // Draws stats and the level text; the clover is optional because level-up playback hides
        // it and redraws it on completion.
        m_BaseStatCtrls.Print(cardInfo);
        m_BaseContent.PrintText(string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_level"), cardInfo.Lv));

        if (isIncludeClover)
            PrintBaseClover(cardInfo);
    }

    private void PrintBaseClover(InvenCard cardInfo = null)
    {
        if (cardInfo == null)
        {
            cardInfo = m_BaseContent.CardInfo;
            if (cardInfo == null)
            {
                m_TwBaseClover.alpha = 1;
                m_TwBaseClover.enabled = false;
                m_TwBaseClover.gameObject.SetActive(false);
                return;
            }
        }

        // The clover shows while clovers are pending or the card already has some; the tween runs
        // only while some are pending.
        bool playEffect = ExpectedCloverCnt > 0 ? true : false;
        m_TwBaseClover.gameObject.SetActive(playEffect || cardInfo.CloverCnt > 0);

        // The tween is touched only when its running state must change, so repeated calls don't
        // restart it.
        if (m_TwBaseClover.enabled != playEffect)
        {
            if (playEffect)
            {
                m_TwBaseClover.Play(true);
                m_TwBaseClover.Reset();
            }
            else
            {
                m_TwBaseClover.alpha = 1;
                m_TwBaseClover.enabled = false;
            }
        }

        // The count is capped at 99: 95 owned plus 10 pending shows #99.
        m_BaseCloverLabel.text = string.Format("#{0}", System.Math.Min(cardInfo.CloverCnt + ExpectedCloverCnt, 99));
    }

    /// <summary>
    /// 예상 경험치에 대한 베이스 카드의 변경 레벨, 예상 레벨업 표기
    /// </summary>
    private void PrintBaseExpectedExpInfo()
    {
        InvenCard original = m_BaseContent.CardInfo;
        if (original == null)
            return;

        PrintBaseLvAfterEnchantLabel();
        // Fraction of the way through the current level band. With PrevReqExp 100, ReqExp 200, Exp
        // 120 and expected 30, the bar is (150 - 100) / 100 = 0.5. Clamp01 caps it at 1 once the
        // next level is passed, and a max-level card shows 0.
        m_BaseStatCtrls.m_ExpectedExpProgressBar.sliderValue = (original.IsMaxLv) ? 0 :
            Mathf.Clamp01((float)(original.Exp + ExpectedExp - original.PrevReqExp) / (float)(original.ReqExp - original.PrevReqExp));

        // LevelUpNum
        InvenCard newInfo = new InvenCard(original);
        // The level-up count is the copy's Lv minus the original's after the expected exp is added
        // to the copy.
        newInfo.Exp += ExpectedExp;

        int lvUpNum = newInfo.Lv - original.Lv;
        // Blank when no level is gained.
        m_BaseStatCtrls.m_ExpectedLvUpLabel.text = lvUpNum > 0 ? string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_upg_expect"), lvUpNum) : string.Empty;
    }

    /// <summary>
    /// 예상 한계돌파에 대한 베이스 카드의 변경 사항, 즉 변경 능력치 표기
    /// </summary>
    private void PrintBaseExpectedLimitBreakInfo()
    {
        // The value here is the clamped limit-break count, so both tweens run whenever at least
        // one limit break will apply.
        int lvIncNum = PrintBaseLvAfterEnchantLabel();

        bool isTween = lvIncNum > 0;
        m_BaseContent.IsLimitBreakOn = isTween;
        m_BaseLimitBreakTween.enabled = isTween;
        m_BaseLimitBreakTween2.enabled = isTween;
        if (isTween)
        {
            m_BaseLimitBreakTween.Play(true);
            m_BaseLimitBreakTween.Reset();
            m_BaseLimitBreakTween2.Play(true);
            m_BaseLimitBreakTween2.Reset();
        }
    }

    /// <summary>
    /// 강화 후 베이스 카드의 <b>변경 레벨 리턴</b>, <b>예상 능력치 변경 치 표기</b>.
    /// 
    /// </summary>
    /// <returns></returns>
    private int PrintBaseLvAfterEnchantLabel()
    {
        InvenCard original = m_BaseContent.CardInfo;
        if (original == null)
            return 0;

        // Breaks are clamped to the remaining capacity: max 5, current 3 and expected 4 gives 2.
        int availLimitBreakNum = original.MaxLimitBreakCnt - original.LimitBreakCnt;
        int limitBreakNum = Mathf.Min(ExpectedLimitBreakCnt, availLimitBreakNum);
        // The level is recomputed from total exp with the card's upgrade count and current level
        // cap.
        int lv = NumValCalculator.CalcLv(original.Exp + ExpectedExp, original.CharInfo, original.UpgradedValueCnt, original.CurMaxLv, original.Lv);
        int lvIncNum = lv - original.Lv;

        // Stat deltas appear only when the level rises. The copy gets both the clamped limit
        // breaks and the added levels, so the deltas include both.
        if (lvIncNum > 0)
        {
            // 변경 예정 능력치 표기
            InvenCard newInfo = new InvenCard(original);
            newInfo.LimitBreakCnt += (ushort)limitBreakNum;
            newInfo.Lv += (ushort)lvIncNum;

            // 강화 후 변경 능력치 표기는 항상 +임.
            m_BaseStatCtrls.m_POWIncLabel.text = string.Format("+{0}", newInfo.POW - original.POW);
            m_BaseStatCtrls.m_TECIncLabel.text = string.Format("+{0}", newInfo.TEC - original.TEC);
            m_BaseStatCtrls.m_PHYIncLabel.text = string.Format("+{0}", newInfo.PHY - original.PHY);
            m_BaseStatCtrls.m_SPDIncLabel.text = string.Format("+{0}", newInfo.SPD - original.SPD);
        }
        else
        {
            m_BaseStatCtrls.m_POWIncLabel.text = string.Empty;
            m_BaseStatCtrls.m_TECIncLabel.text = string.Empty;
            m_BaseStatCtrls.m_PHYIncLabel.text = string.Empty;
            m_BaseStatCtrls.m_SPDIncLabel.text = string.Empty;
        }

        // Returns the clamped limit-break count, not lvIncNum.
        return limitBreakNum;
    }

    private void PrintBaseExpectedPlusBonusRateInfo()
    {
        if (ExpectedPlusBonusRate > 0)
        {
            m_ExpectedPlusBonusEffTw.gameObject.SetActive(true);
            // The value label is found by child path Labels/ValueLabel, and the text is capped at
            // 100: a rate of 130 shows 100%.
            m_ExpectedPlusBonusEffTw.transform.Find("Labels").Find("ValueLabel").GetComponent<UILabel>().text
                = string.Format("{0}%", Mathf.Min(ExpectedPlusBonusRate, 100));

            m_ExpectedPlusBonusEffTw.Play(true);
            m_ExpectedPlusBonusEffTw.Reset();
        }
        else
        {
            // The tween is stopped and the group hidden when no rate is expected.
            m_ExpectedPlusBonusEffTw.enabled = false;
            m_ExpectedPlusBonusEffTw.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Used entries are ignored. Otherwise the manage popup opens, and its confirm button calls
    /// OnSelectListContentAsBase.
    /// </summary>
    private void OnClickListContentForSelectBase(CardListUIContent listContent)
    {
        if (listContent.IsUsed)
            return;

        m_CardManagePopupUI.Open(
             listContent.CardInfo,
             SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_select"),
             () => { OnSelectListContentAsBase(listContent); },
             true);

        // StepManager
        if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_ENCHANT6))
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
    }

    /// <summary>
    /// Toggles a material. An entry with a nonzero SelectNum is removed from slot SelectNum - 1, an
    /// entry that is used but not selected (such as the base) is ignored, and any other entry is
    /// added.
    /// </summary>
    private void OnClickListContentForSelectMat(CardListUIContent listContent)
    {
        if (m_CurStep == eEnchantStep.NOT_SELECT)
            return;

        if (listContent.IsUsed && listContent.SelectNum == 0)
            return;

        if (listContent.SelectNum != 0)
        {
            RemoveMat(listContent.SelectNum - 1);
        }
        else
        {
            PutInMat(listContent);
            // StepManager
            if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_ENCHANT10))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
        }

       
    }

    /// <summary>
    /// The popup's confirm returns to NOT_SELECT, which clears the base, all materials and all
    /// totals.
    /// </summary>
    private void OnClickBaseContent(GameObject baseContentObj)
    {
        CardListUIContentCopy baseContent = baseContentObj.GetComponent<CardListUIContentCopy>();
        m_CardManagePopupUI.Open(
             baseContent.CardInfo,
             SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_button_unselect"),
             () => { SetStep(eEnchantStep.NOT_SELECT); },
             true);
    }

    /// <summary>
    /// 상단에 위치한 강화 대화상자의 재료 카드(카드 슬롯 오브젝트)를 클릭했을 때 호출되는 메서드.
    /// </summary>
    /// <param name="matContentObj"></param>
    private void OnClickMatContent(GameObject matContentObj)
    {
        // SelectNum is 1-based; a SelectNum of 0 gives -1, and RemoveMat returns at once.
        RemoveMat(matContentObj.GetComponent<CardListUIContentCopy>().SelectNum - 1);
    }

    /// <summary>
    /// 한계돌파가 가능한 경우 검사 (요건)
    /// 1. 베이스 카드가 존재한다.
    /// 2. 강화 카드의 캐릭터 종류가 베이스 카드와 동일하다.
    /// </summary>
    private bool IsLimitBreakableCondition(InvenCard baseCard, InvenCard matCard)
    {
        // Matches a material of the same character number, or one of two specific card IDs; the
        // second applies only while the base character's Ch_Value is below 5.
        if (baseCard.CharInfo.Ch_Number == matCard.CharInfo.Ch_Number)
            return true;

        if (matCard.ID == 20901)
            return true;

        if (matCard.ID == 10901)
        {
            Character originChar = SingletonBehaviour<DBManager>.Instance.GetCharacter(baseCard.CharInfo.Ch_Number);
            return originChar.Ch_Value < 5;
        }
        return false;
    }

    /// <summary>
    /// 리스트 콘텐츠를 재료 슬롯으로 설정.
    /// </summary>
    /// <param name="listContent"></param>
    private void PutInMat(CardListUIContent listContent)
    {
        // A main-character card is refused with a notice and never placed.
        if (listContent.CardInfo.CharInfo.IsMainCharacter)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_ch_menu_sell_hero_title", "ui_ch_menu_sell_hero");
            return;
        }

        // With every slot filled, the click does nothing.
        if (m_CurIdx < m_MatContentList.Count)
        {
            bool isDisassembleCondition = false;
            // 분해는 아이템에서 끝났어야 합니다.
            isDisassembleCondition = IsDisassemblableCondition(m_BaseContent.CardInfo, listContent.CardInfo);

            if (isDisassembleCondition)
            {
                // A disassemblable material first clears all other materials and totals while
                // keeping the base. Clear zeroes DisassembleMediumCnt, so the increment leaves it
                // at 1 and this card lands in slot 0.
                Clear(false, false);
                DisassembleMediumCnt += 1;
            }

            // Post-increment fills slot m_CurIdx, then advances it, so SelectNum ends up as the
            // slot index plus one.
            CardListUIContentCopy matContent = m_MatContentList[m_CurIdx++];
            matContent.gameObject.SetActive(true);   // 카드 슬롯이 어느 위치에 있든 보이도록 설정
            matContent.Copy(listContent.CardInfo);
            matContent.SelectNum = m_CurIdx;

            // 계산법이 조금씩 달라서 메서드로 치환할 수 없음
            ExpectedGold += NumValCalculator.CalcEnchantPrice(m_BaseContent.CardInfo.Lv, matContent.CardInfo.CharInfo, true);
            // The same-element check also prints the slot's marker and feeds the exp bonus flag.
            ExpectedExp += NumValCalculator.CalcEnchantExp(matContent.CardInfo, CheckSameElementBonus(matContent, true), true);

            // When the planned breaks reach the base's max, the list is rechecked so
            // CheckFuncOnBaseSelect flags further limit-break media. The material's clovers count
            // toward the preview only when the base is not a manager.
            if (IsLimitBreakableCondition(m_BaseContent.CardInfo, matContent.CardInfo))
            {
                ExpectedLimitBreakCnt += 1;
                if (ExpectedLimitBreakCnt + m_BaseContent.CardInfo.LimitBreakCnt >= m_BaseContent.CardInfo.MaxLimitBreakCnt)
                {
                    m_CardListUI.CheckSelectedAndFavorite(CheckFuncOnBaseSelect);
                }

                if (!eChPositionExt.IsManager(m_BaseContent.CardInfo.CharInfo.Ch_Position))
                {
                    ExpectedCloverCnt += matContent.CardInfo.CloverCnt;
                }
            }


            // A negative rate is not added. Reaching 100 rechecks the list so bonus media get
            // flagged.
            int rateResult = CalcPlusBonusRate(matContent, true);
            if (rateResult >= 0)
            {
                ExpectedPlusBonusRate += CalcPlusBonusRate(matContent, true);
                if (ExpectedPlusBonusRate >= 100)
                {
                    m_CardListUI.CheckSelectedAndFavorite(CheckFuncOnBaseSelect);
                }
            }

            // After a disassemblable material, CheckFuncOnBaseSelect returns true for every card,
            // so the list is rechecked.
            if (isDisassembleCondition)
            {
                m_CardListUI.CheckSelectedAndFavorite(CheckFuncOnBaseSelect);
            }

            // MAT_SELECT enables the enhance button.
            SetStep(eEnchantStep.MAT_SELECT);
        }
    }

    /// <summary>
    /// Subtracts the slot's contributions, mirroring PutInMat, then clears the slot and shifts the
    /// later slots down.
    /// </summary>
    private void RemoveMat(int idx)
    {
        // A negative index means the slot was never selected.
        if (idx < 0) return;

        CardListUIContentCopy removeContent = m_MatContentList[idx];

        if (removeContent.CardInfo != null)
        {
            // Gold is recomputed from the base level and the material's character, matching what
            // PutInMat added.
            ExpectedGold -= NumValCalculator.CalcEnchantPrice(m_BaseContent.CardInfo.Lv, removeContent.CardInfo.CharInfo, true);

            // 비례로 산정하는 경험치 계산 내역을 빼준다. (가산 개념성 경험치 증폭을 제거하면 안됨.)
            ExpectedExp -= NumValCalculator.CalcEnchantExp(removeContent.CardInfo, CheckSameElementBonus(removeContent, false), true);

            // 베이스 카드 한계 돌파 가능 검사.
            if (IsLimitBreakableCondition(m_BaseContent.CardInfo, removeContent.CardInfo))
            {
                // Dropping below the max lets limit-break media back in, so the list is rechecked.
                ExpectedLimitBreakCnt -= 1;
                m_CardListUI.CheckSelectedAndFavorite(CheckFuncOnBaseSelect);

                if (!eChPositionExt.IsManager(m_BaseContent.CardInfo.CharInfo.Ch_Position))
                {
                    ExpectedCloverCnt -= removeContent.CardInfo.CloverCnt;
                }
            }

            int plusBonusRate = CalcPlusBonusRate(removeContent, false);
            ExpectedPlusBonusRate -= plusBonusRate;
            if (plusBonusRate > 0) // plusBonus가 0이상 ExpectedPlusBonusRate가 올라간 친구 <=> 성장체라는 것을 알 수 있찮아!
            {
                m_CardListUI.CheckSelectedAndFavorite(CheckFuncOnBaseSelect);
            }
            else
            {
                // 성장체 빠진 경우 or 분해 강화 재료 제거 시 갱신시켜 줌.
                if (IsDisassemblableCondition(m_BaseContent.CardInfo, removeContent.CardInfo))
                {
                    // Reached only when the removed card added no positive bonus rate.
                    DisassembleMediumCnt -= 1;
                    m_CardListUI.CheckSelectedAndFavorite(CheckFuncOnBaseSelect);
                }
            }
        }

        removeContent.Clear(true);

        // Shift loop. With slots [A, B, C, empty] and idx 1 removed, C is copied into slot 1 with
        // SelectNum 2 and slot 2 is cleared; at idx 2 the next slot is empty, so m_CurIdx becomes
        // 2. Removing the only card leaves idx 0, and the screen returns to BASE_SELECT.
        for (; idx < m_MatContentList.Count; ++idx)
        {
            if (idx + 1 >= m_MatContentList.Count || m_MatContentList[idx + 1].CardInfo == null)
            {
                m_CurIdx = idx;
                if (idx == 0)
                {
                    SetStep(eEnchantStep.BASE_SELECT);
                }
                break;
            }

            m_MatContentList[idx].Copy(m_MatContentList[idx + 1].CardInfo);
            m_MatContentList[idx].SelectNum = idx + 1; // idx번지는 0 기반이기에 +1
            // The moved slot's marker and bonus-rate display are redrawn for its new position.
            CheckSameElementBonus(m_MatContentList[idx], true);
            CalcPlusBonusRate(m_MatContentList[idx], true);

            m_MatContentList[idx + 1].Clear(false);
        }
    }

    /// <summary>
    /// 현재 강화 대상의 요소와 카드 요소가 일치하고 ExpLabel의 StringValue를 조정해 줍니다
    /// </summary>
    /// <param name="content"></param>
    private bool CheckSameElementBonus(CardListUIContentCopy content, bool bPrint)
    {
        // A same-element match needs the material to be elemental and share the base's element.
        bool isSame = (!content.CardInfo.CharInfo.IsNoneElemental) && (content.CardInfo.CharInfo.Ch_Element == m_BaseContent.CardInfo.CharInfo.Ch_Element);
        
        if (bPrint)
        {
            if (m_CardListUI.SortCategory == CardListUI.eSortCategory.CLOVER)
            {
                content.PrintCategory(CardListUI.eSortCategory.CLOVER);
                content.m_ExpSprObj.SetActive(false);
            }
            else
            {
                // In clover sort, the slot shows the clover category instead of the same-element
                // marker.
                content.PrintText(isSame ? "*1.5" : string.Empty);
                content.m_ExpSprObj.SetActive(isSame);
            }
        }

        return isSame;
    }

    private int CalcPlusBonusRate(CardListUIContentCopy content, bool bPrint)
    {
        // Unlike CheckSameElementBonus, this skips the non-elemental check. Same element scales
        // the rate by 1.2 with truncation: 15 becomes 18, and 7 becomes 8 (8.4).
        bool isSame = content.CardInfo.CharInfo.Ch_Element == m_BaseContent.CardInfo.CharInfo.Ch_Element;
        int value = (int)(content.CardInfo.CharInfo.Ch_Bonus_Rate * (isSame ? 1.2f : 1.0f));
        if (bPrint)
            content.PlusBonusRate = value;

        return value;
    }

    /// <summary>
    /// Checks run in order. Short gold opens the gold-shop prompt. Disassembly onto a deployed base
    /// is refused. The first material with Ch_Value of 4 or more, or a manager position, opens a
    /// yes/no box whose yes calls ConfirmEnchant. Otherwise the request is sent at once.
    /// </summary>
    private void OnClickEnchantBtn()
    {
        if (m_CurStep != eEnchantStep.MAT_SELECT)
            return;

        if (SingletonBehaviour<PlayerAssetManager>.Instance.Gold < ExpectedGold)
        {
            MsgBoxManager.Instance.MsgBoxYN.OpenGotoShopForBuyGold("ui_ch_upg_run_fail_buy_title", "ui_ch_upg_run_fail_buy");
            return;
        }

        if (DisassembleMediumCnt > 0 && m_BaseContent.IsDeployedBaseCard(m_BaseContent.CardInfo))
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_guide_limit_break_down_exception_title", "ui_guide_limit_break_down_exception");
            return;
        }

        foreach (var matContent in m_MatContentList)
        {
            if (matContent.CardInfo != null)
            {
                if (matContent.CardInfo.CharInfo.Ch_Value >= 4)
                {
                    MsgBoxManager.Instance.MsgBoxYN.Open(ConfirmEnchant, "ui_ch_menu_enchant", "ui_guide_upg_2_error");
                    return;
                }
                else if (eChPositionExt.IsManager(matContent.CardInfo.CharInfo.Ch_Position))
                {
                    MsgBoxManager.Instance.MsgBoxYN.Open(ConfirmEnchant, "ui_ch_menu_enchant", "ui_guide_manager_sell_error");
                    return;
                }
            }
        }

        ConfirmEnchant();
    }

    /// <summary>
    /// 강화 요청 MSG
    /// </summary>
    private void ConfirmEnchant()
    {
        // 강화 수행 전 보이는 베이스카드의 정보
        m_PerformCard = new InvenCard(m_BaseContent.CardInfo);

		// Send Msg to Server for enchantment
		CS_Enchant msg = new CS_Enchant();
		// Material handles are written packed from index 0, skipping empty slots.
		msg.enchant_card = m_BaseContent.CardInfo.Handle;
		int matListIdx = 0;
		foreach (var mat in m_MatContentList)
		{
			if (mat.CardInfo != null)
				msg.resource_card[matListIdx++] = mat.CardInfo.Handle;
		}
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);

        // StepManager
        if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_ENCHANT12))
        {
            // The current tutorial state's display is hidden here, and ScreenCoverOff shows it
            // again during STEP_ENCHANT13.
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(false);
        }
	}

    /// <summary>
    /// The clover is hidden while the level-up effect plays and redrawn when the effect completes.
    /// </summary>
    private void StartLvUpEffect(int lv)
    {
        m_TwBaseClover.gameObject.SetActive(false);
        m_CardLvUpEffect.gameObject.SetActive(true);

        m_CardLvUpEffect.StartEffect(m_BaseContent, lv, () =>
        {
            PrintBaseClover();
        });
    }

    private void PrintGrowthValue(int val, UILabel targetLabel)
    {
        // Positive values show as +N; zero or negative values show blank.
        targetLabel.text = val > 0 ? string.Format("+{0}", val) : string.Empty;
    }

    private void StartPlusBonusResultEffect()
    {
        // The plus-count label hidden on the result path is restored even when no bonus was
        // attempted.
        m_BaseContent.m_PlusCntLabel.gameObject.SetActive(true);

        if (!m_PlusBonusResultInfo.IsTried)
        {
            return;
        }

        // The cover routes clicks to OnClickPlusBonusResult, and closing the result effect calls
        // ScreenCoverOff.
        SetScreenCoverClickFunc("OnClickPlusBonusResult");
        m_PlusBonusResultEffect.Open(m_PlusBonusResultInfo, ScreenCoverOff);
    }

    private void OnClickPlusBonusResult()
    {

    }

    /// <summary>
    /// Three branches on new_card: a positive value shows a new card and resets the screen, -1
    /// opens the disassemble popup and resets the screen, and any other value plays the enhancement
    /// effects.
    /// </summary>
    public void OnRecvEnchant(SC_Enchant msg)
    {
        if (msg.new_card > 0)
        {
            if (m_ShowEffect != null)
            {
                // Builds a display-only card from the returned card id.
                InvenCard card = new InvenCard(0L, msg.new_card, 1, 0, 0, 0, 0, 0, 0, 0, null, null, 0, 0, 0, false);
                m_ShowEffect.StartCardAni(card, () => { });
            }
            else
                MsgBoxManager.Instance.MsgBoxReward.OpenTradeResult(msg);


            // 승급 시 요소 수호자 능력치 효과가 업데이트 되는것을 화면을 나갔다가 들어와야지 확인할 수 있었음. 이는 버그로 간주.
            // 이를 방지하기 위해 승급 시에만 리로딩 처리를 해준다.
            m_CardListUI.LoadFromInven();
            SetStep(eEnchantStep.NOT_SELECT);
        }   
        else if(msg.new_card == -1)     // 능력치 승급 강화 결과 처리.
        {
            // Opens the popup with the updated base and the limit-break count from before the
            // request.
            m_CardDisassemblePopup.Open(m_BaseContent.CardInfo, m_PerformCard.LimitBreakCnt);
            // 방금 팝업 되지 않고 그냥 넘어갔었음. 
            m_CardListUI.LoadFromInven();
            SetStep(eEnchantStep.NOT_SELECT);
        }
        else
        {
            // Locks the list and shows the screen cover while the effects play.
            SetStep(eEnchantStep.SELECT_COMPLETE);

            m_BaseContent.m_PlusCntLabel.gameObject.SetActive(false);

            // 리스트 카드 중 삭제된 카드 정보를 갱신.
            m_BaseContent.CardInfo = Singleton<Inventory>.Instance.GetCard(msg.enchanted_card);

            // 강화 컨셉 변경으로 강화재료 투입 효과 일괄 적용으로 모든 강화재료 카드는 베이스 카드로 강화되므로 다른 이펙트 불필요.
            for (int idx = 0; idx < m_CurIdx; ++idx)
            {
                // 강화 이펙트 ai 재생 처리.
                m_MatContentList[idx].OnBeforePerfomStart();
                // Each slot starts 0.05 s after the previous one (slot 3 at 0.15 s). The first
                // slot's finish starts the base effect, which in turn starts EnchantResultRoutine.
                var behaviour = m_MatContentList[idx].GetComponent<EnchantMatPerfomBehaviour>();
                if (idx == 0)
                {
                    behaviour.OnFinished = () =>
                    {
                        m_BaseEnchantEffects.Play(m_CurIdx);
                    };
                }
                behaviour.Play(idx * 0.05f);
            }
        }
    }

	/// <summary>
	/// Stat plus-count gains from the last enhancement; IsTried records whether any bonus rate was
	/// expected.
	/// </summary>
	public class PlusBonusResultInfo
    {
        public PlusBonusResultInfo()
        {

        }

        public bool IsTried { get; set; }
        public int POWPlusCnt { get; set; }
        public int TECPlusCnt { get; set; }
        public int PHYPlusCnt { get; set; }
        public int SPDPlusCnt { get; set; }

        public void Clear()
        {
            IsTried = false;
            POWPlusCnt = 0;
            TECPlusCnt = 0;
            PHYPlusCnt = 0;
            SPDPlusCnt = 0;
        }

        public bool IsTrySuccess
        {
            get
            {
                // Success means a bonus was attempted and at least one stat gained.
                return IsTried && (POWPlusCnt + TECPlusCnt + PHYPlusCnt + SPDPlusCnt) > 0;
            }
        }
    }

    private enum eEnchantStep
    {
        NOT_SELECT = 0,
        BASE_SELECT = 1,
        MAT_SELECT = 2,
        SELECT_COMPLETE = 3,
    }

    /// <summary>
    /// Skips the result animation: the routine is stopped and the final state drawn. The level-up
    /// effect plays only if the level rose, and the clover is printed now only when no level-up
    /// effect is active, since its completion prints it.
    /// </summary>
    private void OnClickScreenCover()
    {
        StopAllCoroutines();

        ScreenCoverOff();

        InvenCard cardInfo = m_BaseContent.CardInfo;

        if (m_PerformCard.Lv < cardInfo.Lv)
        {
            StartLvUpEffect(cardInfo.Lv);
        }

        PrintBase(cardInfo, !m_CardLvUpEffect.gameObject.activeSelf);
        SetStep(eEnchantStep.BASE_SELECT);

        StartPlusBonusResultEffect();
    }

    /// <summary>
    /// UIButtonMessage calls the method named funcName on this object, so the strings passed in
    /// must match method names exactly.
    /// </summary>
    private void SetScreenCoverClickFunc(string funcName)
    {
        m_ScreenCoverBtnMsg.gameObject.SetActive(true);
        m_ScreenCoverBtnMsg.enabled = true;
        m_ScreenCoverBtnMsg.target = gameObject;
        m_ScreenCoverBtnMsg.functionName = funcName;
    }

    /// <summary>
    /// Fully detaches the cover so stray clicks reach no method.
    /// </summary>
    private void ScreenCoverOff()
    {
        m_ScreenCoverBtnMsg.target = null;
        m_ScreenCoverBtnMsg.functionName = null;
        m_ScreenCoverBtnMsg.enabled = false;
        m_ScreenCoverBtnMsg.gameObject.SetActive(false);

        // StepManager
        if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_ENCHANT13))
        {
            SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
        }
    }

    #region Perfoming, Effect Loop

    /// <summary>
    /// 연출 요구사항 :
    /// 1. 한계돌파 0.75초 카드 1장.
    /// 2. 레벨 끝 달성 시 까지 0.75초 / 레벨 - 최대 2장
    /// 3. 경험치 증가 막대기 360초 / 레벨(보정 없이 모든 강화 재료의 획득 경험치를 합산) - 최소 3장
    /// </summary>
    private IEnumerator EnchantResultRoutine()
    {
        // Works from the new card and the snapshot in m_PerformCard.
        var baseCardInfo = m_BaseContent.CardInfo;

        List<int> limitBreakIdxs = new List<int>();
        // Indices of the newly gained breaks: before 1 and after 3 gives [1, 2].
        int diffLimitBreak = baseCardInfo.LimitBreakCnt - m_PerformCard.LimitBreakCnt;
        for (int idx = 0; idx < diffLimitBreak; ++idx)
        {
            limitBreakIdxs.Add((int)m_PerformCard.LimitBreakCnt + idx);
        }

        m_BaseEnchantEffects.PlayLimitBreakEffect(limitBreakIdxs);

        m_PlusBonusResultInfo.Clear();
        // Read before Clear on the next lines zeroes ExpectedPlusBonusRate; this order is
        // required.
        m_PlusBonusResultInfo.IsTried = ExpectedPlusBonusRate > 0;
        if (m_PlusBonusResultInfo.IsTried)
        {
            m_PlusBonusResultInfo.POWPlusCnt = baseCardInfo.POWPlusCnt - m_PerformCard.POWPlusCnt;
            m_PlusBonusResultInfo.TECPlusCnt = baseCardInfo.TECPlusCnt - m_PerformCard.TECPlusCnt;
            m_PlusBonusResultInfo.PHYPlusCnt = baseCardInfo.PHYPlusCnt - m_PerformCard.PHYPlusCnt;
            m_PlusBonusResultInfo.SPDPlusCnt = baseCardInfo.SPDPlusCnt - m_PerformCard.SPDPlusCnt;
        }

        // Everything except Exp and level is copied over, so only exp and level are animated.
        m_PerformCard.LimitBreakCnt = baseCardInfo.LimitBreakCnt;
        m_PerformCard.POWPlusCnt = baseCardInfo.POWPlusCnt;
        m_PerformCard.TECPlusCnt = baseCardInfo.TECPlusCnt;
        m_PerformCard.PHYPlusCnt = baseCardInfo.PHYPlusCnt;
        m_PerformCard.SPDPlusCnt = baseCardInfo.SPDPlusCnt;
        m_PerformCard.CloverCnt = baseCardInfo.CloverCnt;

        // The exp gain is taken before the snapshot is advanced; Clear(false, false) keeps the
        // base but zeroes the totals.
        int remainExp = baseCardInfo.Exp - m_PerformCard.Exp;
        Clear(false, false);

        m_CardListUI.LoadFromInven();

        // isInit forces SELECT_COMPLETE again, marking the freshly loaded list entries used.
        SetStep(eEnchantStep.SELECT_COMPLETE, true);

        const float intervalPerLv = 0.75f; // SEC 단위

        float intervalPerLvForThisLoop = intervalPerLv;
        bool bNeedLvUp = false;
        int targetExpForThisLoop = 0;
        float targetTimeForThisLoop = 0;
        float prevExp;
        float expPerSec;
        float prevTime;

        // Tapping the cover during playback calls OnClickScreenCover to skip ahead.
        SetScreenCoverClickFunc("OnClickScreenCover");
        yield return null;

        while (true)
        {
            bNeedLvUp = baseCardInfo.Lv > m_PerformCard.Lv;
            // While the snapshot's level is below the new card's, each pass fills to the current
            // level's ReqExp; otherwise it adds what remains. The outer loop ends only once the
            // snapshot's Lv catches up.
            targetExpForThisLoop = bNeedLvUp ? m_PerformCard.ReqExp : m_PerformCard.Exp + remainExp;
            remainExp -= targetExpForThisLoop - m_PerformCard.Exp;
            prevExp = m_PerformCard.Exp;

            // A level-up pass is shortened by the fraction already filled, with a floor of 1
            // percent of 0.75 s: an ExpRate of 0.6 gives 0.3 s.
            intervalPerLvForThisLoop = bNeedLvUp ? intervalPerLv * Mathf.Max(1 - m_PerformCard.ExpRate, 0.01f) : intervalPerLv;
            // Linear rate for this pass; the inner loop advances Exp by this rate times the frame
            // delta.
            expPerSec = (targetExpForThisLoop - prevExp) / intervalPerLvForThisLoop;
            prevTime = Time.time;
            targetTimeForThisLoop = prevTime + intervalPerLvForThisLoop;

            while (true)
            {
                yield return null;
                float curTime = Time.time;

                bool isEnd = false;
                // The last frame snaps to the exact target, so float accumulation cannot overshoot
                // or fall short.
                if (curTime >= targetTimeForThisLoop)
                {
                    isEnd = true;
                    m_PerformCard.Exp = targetExpForThisLoop;
                }
                else
                {
                    prevExp += expPerSec * (curTime - prevTime);
                    m_PerformCard.Exp = (int)prevExp;

                    prevTime = curTime;
                }

                // The clover is left out while animating; StartLvUpEffect hides and later redraws
                // it.
                PrintBase(m_PerformCard, false);

                if (isEnd)
                    break;
            }

            if (bNeedLvUp)
            {
                StartLvUpEffect(m_PerformCard.Lv);
            }
            else
                break;
        }

        // Final redraw from the real card, then back to BASE_SELECT, which also shows the mission
        // reward popup.
        PrintBase(baseCardInfo, !m_CardLvUpEffect.gameObject.activeSelf);
        SetStep(eEnchantStep.BASE_SELECT);
        ScreenCoverOff();
        StartPlusBonusResultEffect();
    }
    #endregion
};
