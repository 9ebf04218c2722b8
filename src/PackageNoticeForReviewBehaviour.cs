/*
 * Review-server version of the package notice, which lays out one entry per package in a grid
 * instead of rotating them. Refresh checks the cash price manager's bonus, superb, legend, daily
 * and one-year package data, shows each entry whose package is live, and then lays out the grid
 * again. The click handlers open the matching popup or message box with the package ID and end
 * time stored for review.
 */
using UnityEngine;
using System;

public class PackageNoticeForReviewBehaviour : MonoBehaviour
{
    public GameObject m_BonusPackageObj;
    public GameObject m_SuperbPackageObj;
    public GameObject m_LegendPackageObj;
    public GameObject m_DailyPackageObj;
    public GameObject m_1YearPackObj;
    public UIGrid m_Grid;

    public void Refresh()
    {
        // Does nothing outside review mode, so the entries stay as they were.
        if (Singleton<OptionManager>.Instance.IsReviewServer == false)
            return;

        // Puts the one-year entry back at y = 0 before the grid lays out the entries.
        var pos = m_1YearPackObj.transform.localPosition;
        pos.y = 0;
        m_1YearPackObj.transform.localPosition = pos;

        m_1YearPackObj.SetActive(Singleton<CashPriceManager>.Instance.OneYearPackageID != 0 &&
                                Singleton<CashPriceManager>.Instance.OneYearPackageRemainCnt > 0 &&
                                DateTime.Now <= Singleton<CashPriceManager>.Instance.OneYearPackageEndTime);
        // Sends the one-year button's messages to this object, so OnClick1YearPackBtn here handles
        // the click.
        if(m_1YearPackObj.activeSelf == true)
            m_1YearPackObj.GetComponent<UIButtonMessage>().target = gameObject;

        this.gameObject.SetActive(true);

        m_BonusPackageObj.SetActive(Singleton<CashPriceManager>.Instance.BonusPackageID != 0 && Singleton<CashPriceManager>.Instance.BonusPackageRemainCnt > 0 && DateTime.Now <= Singleton<CashPriceManager>.Instance.BonusPackageEndTime);
        
        m_SuperbPackageObj.SetActive(Singleton<CashPriceManager>.Instance.SuperbPackageID_ForReview != 0 && Singleton<CashPriceManager>.Instance.SuperbPackageRemainCnt_ForReview > 0 && DateTime.Now <= Singleton<CashPriceManager>.Instance.SuperbPackageEndTime_ForReview);
        m_LegendPackageObj.SetActive(Singleton<CashPriceManager>.Instance.LegendPackageID_ForReview != 0 && Singleton<CashPriceManager>.Instance.LegendPackageRemainCnt_ForReview > 0 && DateTime.Now <= Singleton<CashPriceManager>.Instance.LegendPackageEndTime_ForReview);
        // The daily entry depends only on a non-zero ID, with no count or end-time check.
        m_DailyPackageObj.SetActive(Singleton<CashPriceManager>.Instance.DailyPackageID_ForReview != 0);

        // Runs after all the toggles so the layout reflects the final set of active entries.
        m_Grid.Reposition();
    }

    public void Stop()
    {
        gameObject.SetActive(false);
    }

    public void StopAndReqInfo()
    {
        Stop();

        CS_DefaultPackage ReqMsg = new CS_DefaultPackage();
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(ReqMsg);
    }

    void OnClickBonus()
    {
        Singleton<CashPriceManager>.Instance.OpenBonusPackagePopup();
    }

    void OnClickSuperb()
    {
        MsgBoxMonthlyPackageExt.OpenSafe(MenuMain.instance.MsgBoxMonthlyPackage, Singleton<CashPriceManager>.Instance.SuperbPackageID_ForReview, Singleton<CashPriceManager>.Instance.SuperbPackageEndTime_ForReview);
    }

    void OnClickLegend()
    {
        MsgBoxMonthlyPackageExt.OpenSafe(MenuMain.instance.MsgBoxMonthlyPackage, Singleton<CashPriceManager>.Instance.LegendPackageID_ForReview, Singleton<CashPriceManager>.Instance.LegendPackageEndTime_ForReview);
    }

    void OnClickDaily()
    {
        MsgBoxDailyackageExt.OpenSafe(MenuMain.instance.MsgBoxDailyPackage, Singleton<CashPriceManager>.Instance.DailyPackageID_ForReview);
    }

    void OnClick1YearPackBtn()
    {
        Singleton<CashPriceManager>.Instance.Open1YearPackagePopup();
    }
}
