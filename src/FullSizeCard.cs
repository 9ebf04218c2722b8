using UnityEngine;

/// <summary>
/// The large card face of CardInfoPopup and EvolutionPopupBehaviour. Setting CardInfo renders the
/// name, level, cost, stars and frame of the card with its small artwork; StartTextureDownLoad
/// fetches the high-resolution artwork for the full-screen view, and HighImgTextureClear drops it.
/// </summary>
public class FullSizeCard : MonoBehaviour
{
    public UILabel m_NameLabel;
    public UILabel m_CostLabel;
    public UISprite m_CostBarSpr;
    public UITexture m_ImgTexture;
    public UITexture m_HighImgTexture;
    public UISprite m_FrameTexture;
    public UISprite m_SprBG;
    public RarityStarsHelper m_RarityStars;
    public GameObject m_NewObj;
    public GameObject m_RareEffLayerObj;

    InvenCard m_CardInfo;
    bool m_IsNew;
    CDownloadTexture m_Download;
    GameObject m_LockedBtnObj;

    public InvenCard CardInfo
    {
        get { return m_CardInfo; }
        set
        {
            m_CardInfo = value;
            RenderCard();
        }
    }

    public bool IsNew
    {
        get { return m_IsNew; }
        set
        {
            m_IsNew = value;
            if (m_NewObj != null)
            {
                m_NewObj.SetActive(value);
            }
        }
    }

    public bool IsDownloading { get; private set; }

    /// <summary>
    /// The rare effect layer is hidden on every render. A null card only blanks the labels and
    /// hides the artwork; frame, background, stars and cost bar keep the last card's look.
    /// </summary>
    void RenderCard()
    {
        if (m_RareEffLayerObj != null)
        {
            m_RareEffLayerObj.SetActive(false);
        }
        if (m_CardInfo == null)
        {
            m_NameLabel.text = string.Empty;
            m_CostLabel.text = string.Empty;
            m_ImgTexture.gameObject.SetActive(false);
            return;
        }
        Character charInfo = m_CardInfo.CharInfo;
        bool isManager = charInfo.Ch_Position.IsManager();
        // Managers have no cost, so the label is blank and the cost bar is hidden.
        m_CostLabel.text = isManager ? string.Empty : charInfo.Ch_Cost.ToString();
        if (m_CostBarSpr != null)
        {
            m_CostBarSpr.gameObject.SetActive(!isManager);
        }
        m_NameLabel.text = string.Format("[FEF26D][{0}][-] {1}", string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_level"), m_CardInfo.Lv), SingletonBehaviour<DBManager>.Instance.GetText(charInfo.Ch_Name_ID_Symbol));
        m_ImgTexture.gameObject.SetActive(true);
        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_ImgTexture.gameObject, Singleton<ResourceManager>.Instance.GetCardImageCSName(charInfo), typeof(UITexture));
        if (m_RarityStars != null)
        {
            // Special cards show the character's base value with no evolution step. Other cards
            // show the card's total value and current step.
            if (charInfo.Ch_Sorttype_Enum == eChSortType.SPECIAL_CARD)
            {
                m_RarityStars.SetValue(charInfo.Ch_Value, 0);
            }
            else
            {
                m_RarityStars.SetValue(m_CardInfo.TotalValue, charInfo.GetCurEvolStep());
            }
        }
        m_FrameTexture.spriteName = Singleton<ResourceManager>.Instance.GetCharCardFrameImgSprName(charInfo.Ch_Element, charInfo.Ch_Value, isManager);
        m_SprBG.spriteName = Singleton<ResourceManager>.Instance.GetCardFrameBackSpriteName(charInfo.Ch_Element, charInfo.Ch_Value, isManager);
    }

    /// <summary>
    /// Downloads the high-resolution artwork of the current card. The given button (the other
    /// form's mode button) is locked until the download ends, well or not.
    /// </summary>
    public void StartTextureDownLoad(GameObject lockBtnObj)
    {
        // A call made while a download runs is ignored. UpdateNewTextureDownLoad clears
        // IsDownloading first to get past this check.
        if (m_CardInfo == null || IsDownloading)
        {
            return;
        }
        // Clear first, because it unlocks the previous call's button. It must run before the new
        // button is stored and locked.
        HighImgTextureClear();
        IsDownloading = true;
        m_LockedBtnObj = lockBtnObj;
        SetBtnEnable(false);
        // Without a high-resolution texture, the artwork goes into the small one.
        GameObject target = (m_HighImgTexture != null) ? m_HighImgTexture.gameObject : m_ImgTexture.gameObject;
        m_Download = target.GetComponent<CDownloadTexture>();
        if (m_Download == null)
        {
            m_Download = target.AddComponent<CDownloadTexture>();
        }
        // One handler serves both success and failure, so the button is unlocked either way.
        m_Download.SetDownLoad(Singleton<ResourceManager>.Instance.GetCardImageCOName(m_CardInfo.CharInfo), OnDownloadEnd, OnDownloadEnd);
    }

    /// <summary>
    /// The card was swapped for its other form while in full screen: fetch that form's artwork.
    /// </summary>
    public void UpdateNewTextureDownLoad(GameObject lockBtnObj)
    {
        IsDownloading = false;
        StartTextureDownLoad(lockBtnObj);
    }

    public void HighImgTextureClear()
    {
        if (m_Download != null)
        {
            Destroy(m_Download);
            m_Download = null;
        }
        IsDownloading = false;
        SetBtnEnable(true);
    }

    void OnDownloadEnd()
    {
        IsDownloading = false;
        SetBtnEnable(true);
    }

    void SetBtnEnable(bool enable)
    {
        if (m_LockedBtnObj == null)
        {
            return;
        }
        // Only the collider is switched off, so the button looks unchanged but takes no touches
        // while locked.
        Collider col = m_LockedBtnObj.GetComponent<Collider>();
        if (col != null)
        {
            col.enabled = enable;
        }
    }
}
