/*
 * Shows a rotating package notice on the main menu, or hands every call to the review-server
 * variant when the review flag is set. Refresh reads the cash price manager's monthly, bonus and
 * one-year package data; each counts only if it has a non-zero ID, a remaining count above zero
 * and an end time not yet passed. With one live pack it simply shows; with two, the coroutine,
 * SwitchPack and StartPerform hand control back and forth through tween finish callbacks. Stop
 * tears this loop down, and Refresh calls it first so it always starts from a known state.
 */
using UnityEngine;
using System.Collections;
using System;

public class PackageNoticeBehaviour : MonoBehaviour
{
    public GameObject m_RotateEffObj;
    public TweenScale m_TwMonthlyPack;
    public TweenScale m_TwBonusPack;

    public UISprite m_MonthlyIcon;
    public UILabel m_MonthlyLabel;

    public GameObject m_1YearPackObj;

    /// <summary>
    /// Receives every public call instead of this component when the review-server option is on.
    /// </summary>
    public PackageNoticeForReviewBehaviour m_PackageNoticeForReview;

    /// <summary>
    /// The pack currently shown and the one waiting to be swapped in; both are null when no pack is
    /// live, and m_NextPack is null when only one is.
    /// </summary>
    private TweenScale m_CurPack;
    private TweenScale m_NextPack;

    public void Refresh()
    {
        if (Singleton<OptionManager>.Instance.IsReviewServer == true)
        {
            m_PackageNoticeForReview.Refresh();
            return;
        }

        // Passing false keeps the one-year object as it is, since its visibility is set right
        // below.
        Stop(false);
        this.gameObject.SetActive(true);
        m_1YearPackObj.SetActive(
                                    Singleton<CashPriceManager>.Instance.OneYearPackageID != 0
                                && Singleton<CashPriceManager>.Instance.OneYearPackageRemainCnt > 0
                                && DateTime.Now <= Singleton<CashPriceManager>.Instance.OneYearPackageEndTime
                                );

        m_CurPack = null;
        m_NextPack = null;

        if (Singleton<CashPriceManager>.Instance.MonthlyPackageID != 0 && Singleton<CashPriceManager>.Instance.MonthlyPackageRemainCnt > 0 && DateTime.Now <= Singleton<CashPriceManager>.Instance.MonthlyPackageEndTime)
        {
            m_CurPack = m_TwMonthlyPack;
            // Only IDs 10 and 11 change the icon and label; any other monthly ID keeps whatever
            // sprite and text were there before.
            if (Singleton<CashPriceManager>.Instance.MonthlyPackageID == 10)
            {
                m_MonthlyIcon.spriteName = "package_mainNavi03";
                m_MonthlyLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_crystal_icon_litre");
            }
            else if (Singleton<CashPriceManager>.Instance.MonthlyPackageID == 11)
            {
                m_MonthlyIcon.spriteName = "package_mainNavi04";
                m_MonthlyLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_crystal_icon_legend");
            }
        }

        if (Singleton<CashPriceManager>.Instance.BonusPackageID != 0 && Singleton<CashPriceManager>.Instance.BonusPackageRemainCnt > 0 && DateTime.Now <= Singleton<CashPriceManager>.Instance.BonusPackageEndTime)
        {
            // When the monthly pack is already live, the bonus pack becomes the second pack in the
            // rotation rather than the shown one.
            if (m_CurPack != null)
                m_NextPack = m_TwBonusPack;
            else
                m_CurPack = m_TwBonusPack;
        }

        if (m_CurPack != null)
        {
            m_RotateEffObj.SetActive(true);

            // The shown pack starts at its from scale and the waiting one at its to scale, so the
            // forward play of one and the reverse play of the other line up into a swap.
            m_CurPack.scale = m_CurPack.from;
            if (m_NextPack != null)
            {
                m_NextPack.scale = m_NextPack.to;
                m_CurPack.gameObject.SetActive(true);
                StartPerform();
            }
            else
            {
                m_CurPack.gameObject.SetActive(true);
            }
        }
        else
        {
            // No live pack, so the notice hides again; the one-year object keeps the state set
            // above.
            Stop(false);
        }
    }

    /// <summary>
    /// Cancels the pending wait and clears both finish callbacks, so a tween that finishes later
    /// cannot restart the rotation.
    /// </summary>
    public void Stop(bool bInclude1YearPack = true)
    {
        if (Singleton<OptionManager>.Instance.IsReviewServer == true)
        {
            m_PackageNoticeForReview.Stop();
            return;
        }

        StopAllCoroutines();

        m_TwMonthlyPack.onFinished = null;
        m_TwMonthlyPack.scale = m_TwMonthlyPack.from;
        m_TwMonthlyPack.enabled = false;
        m_TwMonthlyPack.gameObject.SetActive(false);

        m_TwBonusPack.onFinished = null;
        m_TwBonusPack.scale = m_TwBonusPack.from;
        m_TwBonusPack.enabled = false;
        m_TwBonusPack.gameObject.SetActive(false);

        m_CurPack = null;
        m_NextPack = null;

        m_RotateEffObj.SetActive(false);

        gameObject.SetActive(false);

        if (bInclude1YearPack == true)
            m_1YearPackObj.SetActive(false);
    }

    /// <summary>
    /// Hides everything, including the one-year object, then asks the server for package data with
    /// a CS_DefaultPackage message.
    /// </summary>
    public void StopAndReqInfo()
    {
        if (Singleton<OptionManager>.Instance.IsReviewServer == true)
        {
            m_PackageNoticeForReview.StopAndReqInfo();
            return;
        }

        Stop();

        CS_DefaultPackage ReqMsg = new CS_DefaultPackage();
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(ReqMsg);
    }

    /// <summary>
    /// Runs when the shown pack's forward tween ends: it hides that pack, plays the waiting one in
    /// reverse with StartPerform as its finish callback, then swaps the two fields so the cycle
    /// repeats with the roles swapped.
    /// </summary>
    void SwitchPack(UITweener tween = null)
    {
        m_CurPack.onFinished = null;
        m_CurPack.enabled = false;
        m_CurPack.gameObject.SetActive(false);

        m_NextPack.gameObject.SetActive(true);
        m_NextPack.onFinished = StartPerform;
        m_NextPack.Play(false);
        m_NextPack.Reset();

        TweenScale swap = m_CurPack;
        m_CurPack = m_NextPack;
        m_NextPack = swap;
    }

    void StartPerform(UITweener tween = null)
    {
        StartCoroutine(PerformRoutine());
    }

    /// <summary>
    /// Keeps the current pack on screen for 3.5 seconds, then plays it forward with SwitchPack as
    /// the finish callback.
    /// </summary>
    IEnumerator PerformRoutine()
    {
        yield return new WaitForSeconds(3.5f);
        m_CurPack.onFinished = SwitchPack;
        m_CurPack.Play(true);
        m_CurPack.Reset();
        yield break;
    }

    /// <summary>
    /// Opens the popup for whichever pack is showing at the moment of the click, and does nothing
    /// without a main menu instance.
    /// </summary>
    void OnClickBtn()
    {
        if (m_CurPack != null && MenuMain.instance != null)
        {
            if (m_CurPack == m_TwMonthlyPack)
            {
                Singleton<CashPriceManager>.Instance.OpenMonthlyPackagePopup();
            }
            else if (m_CurPack == m_TwBonusPack)
            {
                Singleton<CashPriceManager>.Instance.OpenBonusPackagePopup();
            }
        }
    }

    void OnClick1YearPackBtn()
    {
        Singleton<CashPriceManager>.Instance.Open1YearPackagePopup();
    }
}
