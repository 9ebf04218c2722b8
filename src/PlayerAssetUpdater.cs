/*
 * Binds UI widgets to PlayerAssetManager values. Each enabled instance registers with the manager
 * and redraws at once, so later manager setters call UpdateData, which refreshes whichever labels,
 * sliders and sprites are assigned and skips the null ones. FixedUpdate separately redraws the
 * three refill countdowns each physics step from the manager's display timers and ticks the
 * remaining time of the buff list. Disabling the component deregisters it, so hidden panels stop
 * being redrawn.
 */
using UnityEngine;
using System.Linq;

public class PlayerAssetUpdater : MonoBehaviour {

	/* UI elements to be updated in the game */
	public UILabel m_LabelNameRank;
	public UILabel m_GoldLabel;
	public UILabel m_CashLabel;
    public UILabel m_GpLabel;
    public UILabel m_FpLabel;
    public UILabel m_GachaTicketLabel;
    public UILabel m_STLabel;
    public UILabel m_BPLabel;

    public UILabel m_OnlyLPLabel;

	public UILabel m_LevelLabel;

    public UILabel m_RemainST;
    public UILabel m_RemainBP;
    public UILabel m_RemainGlobe;

    public GameObject m_BossPointObj;
    public UILabel m_BossPointLabel;

    public UILabel m_DimensionStoneLabel;

    public UISlider m_STSlider;
    public UISlider m_BPSlider;
    public UISlider m_ExpSlider;
    public CUpdateGlobe m_UpdateGlobe;

    public GameObject m_BuffObjectList;

    public UISprite m_SprBossIcon;

		public UISprite m_SprPVPLeague;

    /// <summary>
    /// Full bar lengths passed to UIUtil.GetSlicedProgressBarValue for the stamina and spirit
    /// sliders.
    /// </summary>
    public float m_fProgressBarSTFullSize = 186.0f;
    public float m_fProgressBarBPFullSize = 186.0f;

    void Awake()
    {
    }

    void OnEnable()
    {
        // Registering before drawing means a panel enabled after a change still shows current
        // values.
        PlayerAssetManager.Instance.RegisterUpdater(this);
        UpdateData();
    }
    void OnDisable()
    {
        PlayerAssetManager.Instance.DeregisterUpdater(this);
    }

    void FixedUpdate()
    {
        if (m_RemainST != null)
        {
            // Milliseconds are turned into whole seconds floored at zero; for example, 65400 gives
            // 65.
            int nTime = (int)Mathf.Max(0, PlayerAssetManager.Instance.ShowRemainSTTime / 1000);
            m_RemainST.text = UIUtil.ConvertToCoolTimeStr(nTime);

            // The stamina countdown is hidden at or above the maximum; below it, an empty
            // converter result is shown as "00:00".
            if (PlayerAssetManager.Instance.ST >= PlayerAssetManager.Instance.AssetInfo.MaxStamina)
            {
                m_RemainST.text = string.Empty;
            }
            else
            {
                if (m_RemainST.text == string.Empty)
                    m_RemainST.text = "00:00";
            }
        }

        if (m_RemainBP != null)
        {
            int nTime = (int)Mathf.Max(0, PlayerAssetManager.Instance.ShowRemainSPTime / 1000);
            m_RemainBP.text = UIUtil.ConvertToCoolTimeStr(nTime);

            // The spirit and globe countdowns hide only when the value equals its maximum exactly.
            if (PlayerAssetManager.Instance.BP == PlayerAssetManager.Instance.AssetInfo.MaxSpirit)
            {
                m_RemainBP.text = string.Empty;
            }
            else
            {
                if (m_RemainBP.text == string.Empty)
                    m_RemainBP.text = "00:00";
            }
        }

        if (m_RemainGlobe != null)
        {
            int nTime = (int)Mathf.Max(0, PlayerAssetManager.Instance.ShowRemainGlobeTime / 1000);
            m_RemainGlobe.text = UIUtil.ConvertToCoolTimeStr(nTime);

            if (PlayerAssetManager.Instance.Globe == PlayerAssetManager.c_nMaxGlobe)
            {
                m_RemainGlobe.text = string.Empty;
            }
            else
            {
                if (m_RemainGlobe.text == string.Empty)
                    m_RemainGlobe.text = "00:00";
            }
        }

        if (m_BuffObjectList != null)
        {
            // m_BuffObjectList must carry a CMainBuffItemList, which is fetched every physics
            // step.
            m_BuffObjectList.GetComponent<CMainBuffItemList>().UpdateBuffItemRemainTime();
        }
    }

    /// <summary>
    /// Virtual, so subclasses may replace or extend the redraw.
    /// </summary>
    public virtual void UpdateData() {

		/* Update the UI values from PlayerAssetManager */

		if (m_LabelNameRank != null)
		{
            // Builds "[" + the rank text formatted with HomeLv + "]" followed by the nickname.
            m_LabelNameRank.text = Util.GetAppendString( 
                                        "[", 
                                        string.Format(DBManager.Instance.GetText("ui_friend_rank"), PlayerAssetManager.Instance.AssetInfo.HomeLv), 
                                        "]", 
                                        PlayerAssetManager.Instance.NickName);

		}
		if (m_GoldLabel != null) {
            m_GoldLabel.text = UIUtil.ConvertToNumStrWithComma(PlayerAssetManager.Instance.Gold);
		}
        if (m_CashLabel != null)
        {
            m_CashLabel.text = UIUtil.ConvertToNumStrWithComma(PlayerAssetManager.Instance.Cash);			
        }
        if (m_GpLabel != null)
        {
            m_GpLabel.text = UIUtil.ConvertToNumStrWithComma(PlayerAssetManager.Instance.GP);
        }
        if (m_FpLabel != null)
        {
            m_FpLabel.text = UIUtil.ConvertToNumStrWithComma(PlayerAssetManager.Instance.FP);
        }
        if (m_GachaTicketLabel != null)
        {
            m_GachaTicketLabel.text = PlayerAssetManager.Instance.GachaTicket.ToString();
        }
        if (m_STLabel != null)
        {
            m_STLabel.text = PlayerAssetManager.Instance.AssetInfo.Stamina + 
                "/" + PlayerAssetManager.Instance.AssetInfo.MaxStamina;
        }
        if (m_STSlider != null)
        {
            float fValue1 = PlayerAssetManager.Instance.AssetInfo.Stamina;
            float fValue2 = PlayerAssetManager.Instance.AssetInfo.MaxStamina;

            // Min keeps stamina above the maximum drawn as a full bar, and a maximum of 0 forces
            // an empty slider.
            float slicedValue = UIUtil.GetSlicedProgressBarValue(m_STSlider.transform, m_fProgressBarSTFullSize, Mathf.Min(fValue1, fValue2), fValue2);
            slicedValue = Mathf.Clamp(slicedValue, 0, 1.0f);

            if (fValue2 > 0)
            {
                m_STSlider.sliderValue = slicedValue;
            }
            else
            {
                m_STSlider.sliderValue = 0;
            }
        }
        if (m_BPLabel != null)
        {
            m_BPLabel.text = PlayerAssetManager.Instance.AssetInfo.Spirit + 
                "/" + 
                PlayerAssetManager.Instance.AssetInfo.MaxSpirit;
        }
        if (m_OnlyLPLabel != null)
        {
            m_OnlyLPLabel.text = PlayerAssetManager.Instance.AssetInfo.Spirit.ToString();
        }
        if (m_BPSlider != null)
        {
            float fValue3 = PlayerAssetManager.Instance.AssetInfo.Spirit;
            float fValue4 = PlayerAssetManager.Instance.AssetInfo.MaxSpirit;

            // Spirit is not limited here because the BP setter already caps it at MaxSpirit.
            float slicedValue = UIUtil.GetSlicedProgressBarValue(m_BPSlider.transform, m_fProgressBarBPFullSize, fValue3, fValue4);
            slicedValue = Mathf.Clamp(slicedValue, 0, 1.0f);

            if (fValue4 > 0)
            {
                m_BPSlider.sliderValue = slicedValue;
            }
            else
            {
                m_BPSlider.sliderValue = 0;
            }
        }
        if (m_LevelLabel != null)
        {
            m_LevelLabel.text = PlayerAssetManager.Instance.AssetInfo.HomeLv.ToString();
        }
        if (m_ExpSlider != null)
        {
            // Shows progress within the current level: with totals of 1000 for this level and 1500
            // for the next and HomeExp 1200, the slider is (1200 − 1000) / 500 = 0.4.
            int m_nCurrExp = DBManager.Instance.GetTotalReqExp(PlayerAssetManager.Instance.AssetInfo.HomeLv);
            int m_nMaxExp = DBManager.Instance.GetTotalReqExp(PlayerAssetManager.Instance.AssetInfo.HomeLv + 1);
            float nSubMaxExp = m_nMaxExp - m_nCurrExp;
            float nSubCurExp = (int)PlayerAssetManager.Instance.AssetInfo.HomeExp - m_nCurrExp;
            float sliderValue = nSubCurExp / nSubMaxExp;
            sliderValue = Mathf.Clamp(sliderValue, 0, 1.0f);
            m_ExpSlider.sliderValue = sliderValue;
        }
        if (m_UpdateGlobe != null)
        {
            // Passes Globe − 1, which is −1 for no globes and 3 at the cap of 4.
            m_UpdateGlobe.UpdateEnableGlobe(PlayerAssetManager.Instance.Globe - 1);
        }

        if (m_BossPointObj != null)
        {
            // The boss point object is shown only while the boss is open.
            m_BossPointObj.SetActive(PlayerAssetManager.Instance.IsBossOpen);
        }

        if (m_BossPointLabel != null)
        {
            m_BossPointLabel.text = UIUtil.ConvertToNumStrWithComma(PlayerAssetManager.Instance.BossPoint);
        }
        if (m_DimensionStoneLabel != null)
        {
            m_DimensionStoneLabel.text = UIUtil.ConvertToNumStrWithComma(PlayerAssetManager.Instance.DimensionStone);
        }

        if (m_SprBossIcon != null)
        {
            ResourceManager.Instance.SetBossPointIconSpr(m_SprBossIcon);
        }

				if (m_SprPVPLeague != null)
				{
						// The league sprite comes from PVPManager's own score, not
						// PlayerAssetManager.PVPScore.
						m_SprPVPLeague.spriteName = PVPManager.Instance.GetLeagueSpriteName(PVPManager.Instance.GetLeague(PVPManager.Instance.PVPScore));
				}
    }
}
