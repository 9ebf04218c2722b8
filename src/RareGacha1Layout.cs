/*
 * Shows how a single pull will be paid and counts down to the next free pull. When enabled, a
 * forced UpdateFreeGachaTime runs first, and if a free pull is available it draws that state and
 * stops. Otherwise the rare tab shows ticket or cash depending on the ticket count, and the friend
 * tab shows FP. Ticket mode hands the value label to the scene's PlayerAssetUpdater, which writes
 * the ticket count into it; cash and mileage modes take the label back by clearing that reference.
 * FixedUpdate keeps the countdown current.
 */
using UnityEngine;
using System;

public class RareGacha1Layout : MonoBehaviour
{   
    public GachaSceneTab.eTabType m_TabType;
    public eChElement m_TabColor;
    public GameObject m_MileageIconObj;
    public GameObject m_CashIconObj;
    public GameObject m_FriendIconObj;
    public GameObject m_TicketIconObj;
    public GameObject m_MileageTitleObj;
    public GameObject m_NormalTitleObj;
    public GameObject m_TicketTitleObj;
    public UISlider m_FreeProgressBar;
    public TweenAlpha m_FreeProgressBarTw;
    public UILabel m_FreeProgressBarLabel;
    public GameObject m_FreeIconObj;
    public TweenAlphaGroup m_FreeIconTw;
    public UILabel m_FreeIconLabel;
    public UILabel m_ValueLabel;
    
    static Color CashColor = new Color(112 / 255f, 165 / 255f, 254 / 255f);
    static Color TicketColor = new Color(245 / 255f, 65 / 255f, 29 / 255f);
    static Color FriendColor = new Color(203 / 255f, 254 / 255f, 0 / 255f);
    static Color MileageColor = new Color(253 / 255f, 239 / 255f, 1 / 255f);

	void Start()
    {
    }

    void FixedUpdate()
    {
        UpdateFreeGachaTime();
    }

    void OnEnable()
    {
        if (UpdateFreeGachaTime(true))
            return;

        // Off calls come before the single On call because m_NormalTitleObj is shared by cash and
        // friend; an Off after an On would hide it again.
        if (m_TabType == GachaSceneTab.eTabType.RARE)
        {
            if (SingletonBehaviour<PlayerAssetManager>.Instance.GachaTicket > 0)
            {
                MileageOnOff(false);
                NormalCashOnOff(false);
                FriendOnOff(false);
                TicketOnOff(true);
            }
            else
            {
                MileageOnOff(false);
                TicketOnOff(false);
                FriendOnOff(false);
                NormalCashOnOff(true);
            }
        }
        else
        {
            MileageOnOff(false);
            TicketOnOff(false);
            NormalCashOnOff(false);
            FriendOnOff(true);
        }
    }

    void FriendOnOff(bool flag)
    {           
        if (flag)
        {
            m_FriendIconObj.SetActive(true);
            m_NormalTitleObj.SetActive(true);
            m_ValueLabel.text = GachaSceneTab.GachaFPCost.ToString();
            m_ValueLabel.color = FriendColor;
        }
        else
        {
            m_FriendIconObj.SetActive(false);
            m_NormalTitleObj.SetActive(false);
        }
    }

    void NormalCashOnOff(bool flag)
    {
        if (flag)
        {
            m_CashIconObj.SetActive(true);
            m_NormalTitleObj.SetActive(true);
            var updater = GachaScenePanel.Instance.GetComponent<PlayerAssetUpdater>();
            // Detaching the label stops the updater from writing the ticket count over the cash
            // price.
            updater.m_GachaTicketLabel = null;
            m_ValueLabel.text = GachaSceneTab.GachaCashCost.ToString();
            m_ValueLabel.color = CashColor;
        }
        else
        {
            m_CashIconObj.SetActive(false);
            m_NormalTitleObj.SetActive(false);
        }
    }

    void TicketOnOff(bool flag)
    {
        if (flag)
        {
            m_TicketIconObj.SetActive(true);
            m_TicketTitleObj.SetActive(true);
            var updater = GachaScenePanel.Instance.GetComponent<PlayerAssetUpdater>();
            // The ticket label text comes from the updater's UpdateData, not from a constant.
            updater.m_GachaTicketLabel = m_ValueLabel;
            updater.UpdateData();
            m_ValueLabel.color = TicketColor;
        }
        else
        {
            m_TicketIconObj.SetActive(false);
            m_TicketTitleObj.SetActive(false);
        }
    }

    void MileageOnOff(bool flag)
    {
        if (flag)
        {
            m_MileageIconObj.SetActive(true);
            m_MileageTitleObj.SetActive(true);
            var updater = GachaScenePanel.Instance.GetComponent<PlayerAssetUpdater>();
            updater.m_GachaTicketLabel = null;
            m_ValueLabel.text = "1";
            m_ValueLabel.color = MileageColor;
        }
        else
        {
            m_MileageIconObj.SetActive(false);
            m_MileageTitleObj.SetActive(false);
        }
    }

    /// <summary>
    /// Unforced calls return true without refreshing while, outside the tutorial, the free icon is
    /// already shown and the bar is at zero. A forced call first clears the free display and shows
    /// the value label. The bar spans 3 days (259200 s) for rare or 1 day (86400 s) for friend. The
    /// tutorial never counts as free time.
    /// </summary>
    bool UpdateFreeGachaTime(bool bForced = false)
    {
        if (!bForced)
        {
            if (!TutorialManager.CreateInstance && m_FreeProgressBar.sliderValue <= 0f && m_FreeIconObj.activeSelf)
                return true;
        }
        else
        {
            m_FreeIconObj.SetActive(false);
            m_FreeProgressBarTw.alpha = 1f;
            m_FreeProgressBarTw.enabled = false;
            m_ValueLabel.gameObject.SetActive(true);
        }

        DateTime freeSpan = (m_TabType == GachaSceneTab.eTabType.RARE) ? 
            GachaScenePanel.FreeGachaTime : GachaScenePanel.FreeFriendGachaTime;

        uint freeTotalSec = (uint)((m_TabType == GachaSceneTab.eTabType.RARE) ? 60 * 60 * 24 * 3 : 60 * 60 * 24);
        bool freeGachaTime = (m_TabType == GachaSceneTab.eTabType.RARE) ? 
            GachaScenePanel.IsFreeGachaTime : GachaScenePanel.IsFreeFriendGachaTime;

        if (TutorialManager.CreateInstance)
        {
            freeGachaTime = false;
        }

        UIUtil.SetRemainTime(m_FreeProgressBar, freeSpan, freeTotalSec, true);

        if (freeGachaTime)
        {
            m_FreeProgressBarLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_pull_free_basic");
            m_FreeIconObj.SetActive(true);
            m_FreeIconLabel.text = SingletonBehaviour<DBManager>.Instance.GetText((m_TabType == GachaSceneTab.eTabType.RARE) ? "ui_pull_free_3_5" : "ui_pull_free_2_5");
            m_FreeIconTw.Play(true);
            m_FreeIconTw.Reset();
            m_FreeProgressBarTw.Play(true);
            m_FreeProgressBarTw.Reset();

            // In free time, every payment option and the value label are hidden; the title is
            // shown again afterwards because the Off calls hide it.
            m_ValueLabel.gameObject.SetActive(false);
            FriendOnOff(false);
            NormalCashOnOff(false);
            TicketOnOff(false);
            MileageOnOff(false);

            m_NormalTitleObj.SetActive(true);
            m_ValueLabel.gameObject.SetActive(false);
        }
        else
            m_FreeProgressBarLabel.text = UIUtil.ConvertToRemainTimeForFreeGacha(freeSpan);

        return freeGachaTime;
    }
}
