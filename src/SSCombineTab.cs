/*
 * Drives the spirit stone combine tab, where the player picks one base stone and then material
 * stones from a list. Picks are tracked by a running count m_CurIdx, with the base counted as 1,
 * and by a running enchant sum that adds Lv - 1 for each stone. The combine button is enabled only
 * when the count reaches LAST_SS_IDX. Confirming sends the base and material handles to the
 * server. OnRecvCombine plays the evolution effect, and OnFinishedEvol then shows the result
 * stone, resets the selection and reloads the list. CheckFuncOnBaseSelect is handed to the list
 * each time it refreshes its marks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SSCombineTab : MonoBehaviour
{
    /// <summary>
    /// Total number of picked stones, base included, at which the combine is ready.
    /// </summary>
    private const int LAST_SS_IDX = 5;
    /// <summary>
    /// Shown after the current sum label, for example "/0" when nothing is picked.
    /// </summary>
    private const string ENC_SUM_MAX = "/{0}";

    public SpiritStoneListUI m_StoneListUI;
    public UIButton m_CombineBtn;
    public UILabel m_NoticeLabel;
    public UILabel m_CombineGoldLabel;
    public UILabel m_EncSumLabel;
    public UILabel m_EncSumMaxLabel;
    public UILabel m_NoneLabel;
    public UILabel m_MiddleLabel;
    public UILabel m_LastLabel;
    public List<SpiritStoneBehaviour> m_ContentList;
    public SpiritStoneBehaviour m_FirstSelected;
    public UIButtonMessage m_ScreenCoverBtnMsg;
    public GameObject m_TitleGoldDisplay;    
    public GameObject m_EvolutionEffectPrefab;
    public ShowEffect m_ShowEffect;
    public GameObject m_CombineInfoPopup;
    public List<UILabel> m_InfoBefLabels = new List<UILabel>();
    public List<UILabel> m_InfoAftLabels = new List<UILabel>();
    /// <summary>
    /// Number of stones picked so far, base included; it is also the SelectNum given to the most
    /// recently picked stone.
    /// </summary>
    private int m_CurIdx;
    /// <summary>
    /// Sum of Lv - 1 over the picked stones; levels 3, 1 and 2 give 2 + 0 + 1 = 3.
    /// </summary>
    private int m_CurEncSum;
    private SpiritStone m_PerformStone;
    /// <summary>
    /// Holds the result stone from OnRecvCombine until the result animation callback has opened its
    /// info popup.
    /// </summary>
    private SpiritStone m_AfterStone;
    private StoneCollectionPopupBehaviour m_StoneInfoPopup;
    private EvolutionEffect m_EvolutionEffect;
    public static SSCombineTab Instance { get; private set; }
    
    private void OnDestroy()
    {
        Instance = null;
    }

    private void Start()
    {
        Instance = this;
        // Info label i describes the enchant entry keyed i + 1; ranks below 6 name the next rank,
        // and higher ranks show a fixed result text.
        for (int i = 0; i < m_InfoBefLabels.Count; i++)
        {
            Enchant enc = (Enchant)SingletonBehaviour<DBManager>.Instance.m_Enchants[i + 1];
            if (enc.Sp_Rank < 6)
            {
                m_InfoBefLabels[i].text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_combine_guide_info_enc1"), enc.Sp_Rank, enc.Sp_enc_sum);
                m_InfoAftLabels[i].text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_combine_guide_info_rst1"), enc.Sp_Rank + 1);
            }
            else
            {
                m_InfoBefLabels[i].text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_combine_guide_info_enc2"), enc.Sp_Rank, enc.Sp_enc_sum);
                m_InfoAftLabels[i].text = SingletonBehaviour<DBManager>.Instance.GetText("ui_item_combine_guide_info_rst2");
            }
        }
    }

    /// <summary>
    /// Created lazily on first access from the Resources prefab, parented to this tab and placed 50
    /// units back along z (local z -50).
    /// </summary>
    public StoneCollectionPopupBehaviour StoneInfoPopup
    {
        get
        {
            if (m_StoneInfoPopup == null)
            {
                var stoneInfoPopupObj = Instantiate(Resources.Load("Prefab/StoneInfoPopup")) as GameObject;
                stoneInfoPopupObj.transform.parent = this.gameObject.transform;
                stoneInfoPopupObj.transform.localPosition = Vector3.back * 50f;
                stoneInfoPopupObj.transform.localScale = Vector3.one;
                stoneInfoPopupObj.name = "StoneInfoPopup";
                m_StoneInfoPopup = stoneInfoPopupObj.GetComponent<StoneCollectionPopupBehaviour>();
            }
            return m_StoneInfoPopup;
        }
    }

    /// <summary>
    /// Created lazily from the assigned prefab in the same way, at local z -10.
    /// </summary>
    public EvolutionEffect EvolutionEff
    {
        get {
            if (m_EvolutionEffect == null)
            {
                var evEffObj = Instantiate(m_EvolutionEffectPrefab) as GameObject;
                evEffObj.transform.parent = this.gameObject.transform;
                evEffObj.transform.localPosition = Vector3.back * 10f;
                evEffObj.transform.localScale = Vector3.one;
                evEffObj.name = "Evolution";
                m_EvolutionEffect = evEffObj.GetComponent<EvolutionEffect>();
            }
            return m_EvolutionEffect;
        }
    }

    private void OnEnable()
    {
        // The handler is set before Clear, so list clicks reach this tab from the first refresh
        // on.
        m_StoneListUI.OnClickContentFunc = OnClickListContent;
        Clear();
        m_StoneListUI.CheckSelectedAndFavorite(CheckFuncOnBaseSelect);
        m_TitleGoldDisplay.SetActive(true);
    }

    private void OnDisable()
    {
        Clear();
        m_StoneListUI.UncheckAll();
        m_TitleGoldDisplay.SetActive(false);
        // Leaving the tab also closes the combine guide popup if it is open.
        if (m_CombineInfoPopup.activeSelf)
        {
            OnClickCombineInfoClose();
        }
    }

    private void OnClickCombineInfoBtn()
    {
        m_CombineInfoPopup.SetActive(true);
    }

    private void OnClickCombineInfoClose()
    {
        m_CombineInfoPopup.SetActive(false);
    }

    public void OnRefreshFavorite()
    {
        // Retries every half second through Invoke until the list has finished loading.
        if (!m_StoneListUI.IsLoaded)
        {
            Invoke("OnRefreshFavorite", 0.5f);
            return;
        }
        m_StoneListUI.CheckSelectedAndFavorite(CheckFuncOnBaseSelect);
    }

    /// <summary>
    /// With no base chosen, returns true for unique stones. After a base is chosen, returns true
    /// for stones whose It_Value differs from the base's.
    /// </summary>
    private bool CheckFuncOnBaseSelect(SpiritStone stone)
    {
        if (m_PerformStone == null)
        {
            return stone.ItemInfo.IsUnique;
        }
        return m_PerformStone.ItemInfo.It_Value != stone.ItemInfo.It_Value;
    }

    /// <summary>
    /// Only empties the slots and counters; unlike Remove(0), it does not reset the stones' IsUsed
    /// render flags.
    /// </summary>
    private void Clear()
    {
        foreach (var content in m_ContentList)
        {
            content.StoneInfo = null;            
        }
        m_CurIdx = 0;
        m_CurEncSum = 0;
        m_PerformStone = null;
        m_FirstSelected.StoneInfo = null;
        SetNoticeLabels();
    }

    private void SetNoticeLabels()
    {
        if (m_CurIdx < LAST_SS_IDX)
        {
            m_NoticeLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_combine_number"), m_CurIdx);
        }
        else
        {
            m_NoticeLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_combine_number_ready"), m_CurIdx);
        }
        // With no base or no picks, every figure reads zero and only the basic notice shows.
        if (m_PerformStone == null || m_CurIdx == 0)
        {
            m_CombineGoldLabel.text = 0.ToString();
            m_EncSumLabel.text = 0.ToString();
            m_EncSumLabel.GetComponent<TweenAlpha>().enabled = false;
            m_EncSumLabel.alpha = 1f;
            m_EncSumMaxLabel.text = string.Format(ENC_SUM_MAX, 0);
            m_NoneLabel.gameObject.SetActive(true);
            m_NoneLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_item_combine_notice_basic");
            m_MiddleLabel.gameObject.SetActive(false);
            m_LastLabel.gameObject.SetActive(false);
        }
        else
        {
            // The enchant entry keyed by the base stone's It_Value supplies the gold cost, the
            // target enchant sum and the rank.
            Enchant enc = (Enchant)SingletonBehaviour<DBManager>.Instance.m_Enchants[m_PerformStone.ItemInfo.It_Value];
            var chElement = Singleton<ResourceManager>.Instance.GetChElementText(m_PerformStone.ItemInfo.It_Element);

            var color = UIUtil.GetEncodeColor(SpiritStoneBehaviour.GetRuneColor(m_PerformStone.ItemInfo.It_Element));
            // Drops the first and the last character of the encoded color before it is put into
            // the notice text.
            color = color.Substring(1, color.Length - 2);

            m_CombineGoldLabel.text = UIUtil.ConvertToNumStrWithComma(enc.Sp_combine_cost);
            m_EncSumLabel.text = m_CurEncSum.ToString();
            m_EncSumMaxLabel.text = string.Format(ENC_SUM_MAX, enc.Sp_enc_sum);
            m_EncSumLabel.GetComponent<TweenAlpha>().Reset();
            m_EncSumLabel.GetComponent<TweenAlpha>().Play(true);
            // While the sum is below the target the middle notice shows; at or above it the last
            // notice shows, with rare or unique text chosen by rank below 6.
            if (m_CurEncSum < enc.Sp_enc_sum)
            {
                m_NoneLabel.gameObject.SetActive(false);
                m_MiddleLabel.gameObject.SetActive(true);
                if (enc.Sp_Rank < 6)
                {
                    m_MiddleLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_combine_notice_encsum"), chElement, enc.Sp_Rank + 1, color);
                }
                else
                {
                    m_MiddleLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_combine_notice_encsum6"), chElement, enc.Sp_Rank + 1, color);
                }
                m_LastLabel.gameObject.SetActive(false);
            }
            else
            {
                m_NoneLabel.gameObject.SetActive(false);
                m_MiddleLabel.gameObject.SetActive(false);
                m_LastLabel.gameObject.SetActive(true);
                if (enc.Sp_Rank < 6)
                {
                    m_LastLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_combine_notice_rare"), chElement, enc.Sp_Rank + 1, color);
                }
                else
                {
                    m_LastLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_combine_notice_unique"), chElement, enc.Sp_Rank + 1, color);
                }
            }
        }
        m_FirstSelected.m_StoneLv.GetComponent<TweenAlpha>().Reset();
        m_FirstSelected.m_StoneLv.GetComponent<TweenAlpha>().Play(true);
        foreach (var content in m_ContentList)
        {
            content.m_StoneLv.GetComponent<TweenAlpha>().Reset();
            content.m_StoneLv.GetComponent<TweenAlpha>().Play(true);
        }

        m_CombineBtn.SetEnableWithLabel(m_CurIdx == LAST_SS_IDX);
    }

    private void OnClickListContent(SpiritStoneListUIContent listContent)
    {
        // A stone that is used but not picked here ignores clicks. A picked stone is removed by
        // its SelectNum - 1, so 1 removes the base and 3 removes material slot 1. Any other stone
        // is added.
        if (listContent.IsUsed && listContent.SelectNum == 0)
        {
            return;
        }
        if (listContent.SelectNum != 0)
        {
            Remove(listContent.SelectNum - 1);
        } 
        else
        {
            PutIn(listContent);
        }
        OnRefreshFavorite();
    }

    /// <summary>
    /// The first pick becomes the base. Later picks go into material slot m_CurIdx - 1, so with
    /// m_CurIdx 2 the stone lands in slot 1 with SelectNum 3. Once the count is full, clicks return
    /// without changing labels.
    /// </summary>
    private void PutIn(SpiritStoneListUIContent listContent)
    {
        if (m_CurIdx == 0)
        {
            m_CurIdx++;
            listContent.StoneInfo.SSListRenderData.SelectNum = m_CurIdx;
            m_FirstSelected.StoneInfo = listContent.StoneInfo;
            m_PerformStone = listContent.StoneInfo;
            // A level 1 stone adds nothing to the sum.
            m_CurEncSum += listContent.StoneInfo.Lv - 1;            
        }
        else if (m_CurIdx < LAST_SS_IDX)
        {
            var matListContent = m_ContentList[m_CurIdx - 1];
            m_CurIdx++;
            listContent.StoneInfo.SSListRenderData.SelectNum = m_CurIdx;
            matListContent.StoneInfo = listContent.StoneInfo;
            m_CurEncSum += listContent.StoneInfo.Lv - 1;            
        }
        else
        {
            return;
        }
        SetNoticeLabels();
    }

    /// <summary>
    /// Index 0 drops the base and every material and clears their IsUsed flags. Index k drops
    /// material slot k - 1 and shifts later materials one slot left.
    /// </summary>
    private void Remove(int idx)
    {
        if (idx < 0)
        {
            return;
        }
        if (idx == 0)
        {
            m_PerformStone = null;
            m_FirstSelected.StoneInfo.SSListRenderData.IsUsed = false;
            m_FirstSelected.StoneInfo = null;            
            foreach (var content in m_ContentList)
            {
                if (content.StoneInfo == null)
                {
                    continue;
                }
                content.StoneInfo.SSListRenderData.IsUsed = false;
                content.StoneInfo = null;
            }
            m_CurIdx = 0;
            m_CurEncSum = 0;
        }
        else
        {
            var matListContent = m_ContentList[idx - 1];
            // Clicking an empty material slot changes nothing.
            if (matListContent.StoneInfo == null)
            {
                return;
            }
            m_CurEncSum -= matListContent.StoneInfo.Lv - 1;
            matListContent.StoneInfo.SSListRenderData.IsUsed = false;
            matListContent.StoneInfo = null;
            // 한개 제거하고 전부 당겨줌
            for (int i = idx - 1; i < m_ContentList.Count; i++)
            {
                if (i + 1 >= m_ContentList.Count || m_ContentList[i + 1].StoneInfo == null)
                {
                    m_CurIdx = i + 1;
                    break;
                }
                m_ContentList[i].StoneInfo = m_ContentList[i + 1].StoneInfo;
                m_ContentList[i].StoneInfo.SSListRenderData.SelectNum = i + 2;
                m_ContentList[i + 1].StoneInfo = null;
            }
        }
        SetNoticeLabels();
    }

    private void OnClickMainSS(GameObject cotentObj)
    {        
        Remove(0);
        OnRefreshFavorite();
    }

    private void OnClickMatSS(GameObject cotentObj)
    {
        // If the behaviour is not in the list, IndexOf gives -1, so the call becomes Remove(0) and
        // clears every pick.
        Remove(m_ContentList.IndexOf(cotentObj.GetComponent<SpiritStoneBehaviour>()) + 1);
        OnRefreshFavorite();
    }

    private void OnClickCombineBtn()
    {
        // The confirmation shows the cost text already on the gold label, and ConfirmCombine runs
        // on yes.
        MsgBoxManager.Instance.MsgBoxYN.OpenByFullStrDesc(ConfirmCombine, "ui_item_combine_title",
            string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_combine_info"), m_CombineGoldLabel.text));
    }

    private void OnFinishedEvol()
    {
        // The result animation's callback releases the back button that OnRecvCombine blocked and
        // opens the result's info popup. The effect is hidden, the selection reset and the list
        // reloaded right away.
        m_ShowEffect.StartStoneAni(m_AfterStone.ItemInfo, () => 
        {
            AppBackButtonManager.Instance.Waiting = false;
            StoneInfoPopup.OpenStoneInfo(m_AfterStone);
            m_AfterStone = null;
        });
        EvolutionEff.gameObject.SetActive(false);
        Clear();
        m_StoneListUI.LoadFromInven(false);
        m_StoneListUI.CheckSelectedAndFavorite(CheckFuncOnBaseSelect);
        Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
    }

    private void ConfirmCombine()
    {
        CS_Item_Combine csItemCombine = new CS_Item_Combine();
        int idx = 0;
        // Material handles are written in slot order after the base handle.
        csItemCombine.main_item_sid = m_PerformStone.Handle;
        foreach (var matSS in m_ContentList)
        {
            csItemCombine.resource_item_sid[idx++] = matSS.StoneInfo.Handle;
        }
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(csItemCombine);
    }

    public void OnRecvCombine(SpiritStone stone)
    {
        // The material stones are gathered before the effect starts, because OnFinishedEvol later
        // clears the slots.
        List<SpiritStone> matStoneList = new List<SpiritStone>();
        foreach (var content in m_ContentList)
        {
            matStoneList.Add(content.StoneInfo);
        }
        // Blocks back-button handling until the animation callback in OnFinishedEvol clears it.
        AppBackButtonManager.Instance.Waiting = true;
        EvolutionEff.gameObject.SetActive(true);
        m_AfterStone = stone;
        EvolutionEff.StartEvolutionEffect(m_PerformStone, stone, matStoneList, OnFinishedEvol);
    }
}
