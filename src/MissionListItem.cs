/*
 * Fills one mission row in an NGUI list with a title, a description, an optional progress bar and
 * one reward node picked from the children of "Type". Awake caches the row's transform and the
 * "Type" child, so the public setters only work after Awake has run. Each of the three public
 * setters takes a different mission kind: plain, by mission id and index, or chain with an
 * optional title symbol. Each one hands the text and progress part to the matching
 * SetTitleDescInfo overload and then calls SetRewardInfo. Subclasses react to button clicks
 * through ReceiveBtnClick.
 */
using System;
using UnityEngine;

public class MissionListItem : MonoBehaviour
{
    /// <summary>
    /// Prefix of the localisation key for a mission title. The enum name is appended and the whole
    /// key is lower-cased before lookup.
    /// </summary>
    public const string c_strTypeTitle = "mm_na_";
    /// <summary>
    /// Prefix of the description key, built the same way. The looked-up text is used as a format
    /// string with the target as {0}, so WIN gives the key "mm_sc_win".
    /// </summary>
    public const string c_strTypeDesc = "mm_sc_";

	protected Transform m_transform;
    /// <summary>
    /// The "Type" child holds reward nodes named "Type0", "Type1" and so on. SetRewardInfo searches
    /// under it, so a row without this child cannot show a reward.
    /// </summary>
    protected Transform ParentType;

	// Use this for initialization
	protected virtual void Awake() {
		m_transform = transform;
        ParentType = m_transform.Find("Type");
	}

    /// <summary>
    /// Empty hook for subclasses that handle buttons inside the row. The base class ignores every
    /// click.
    /// </summary>
    public virtual void ReceiveBtnClick(GameObject SendObject) { }

    public void SetMissonInfo(eMissionType Type, int target, eMissionRewardType RewardType, int RewardRate, int val, byte status)
    {
        SetTitleDescInfo(Type, target, val, status);
        // 보상 정보 세팅
        SetRewardInfo(RewardType, RewardRate);
    }

    /// <summary>
    /// In this variant the title key comes from missionid and index instead of from the mission
    /// type.
    /// </summary>
    public void SetSMissonInfo(eMissionType Type, int target, eMissionRewardType RewardType, int RewardRate, int val, int missionid, int index, byte status)
    {
        SetTitleDescInfo(Type, target, val, missionid, index, status);
        // 보상 정보 세팅
        SetRewardInfo(RewardType, RewardRate);
	}

    /// <summary>
    /// When titleSymbol is given it replaces the type-based title key.
    /// </summary>
    public void SetCMissionInfo(eCMISSION_TYPE Type, int target, eMissionRewardType RewardType, int RewardRate, int val, byte status, Symbol titleSymbol = null)
    {
        SetTitleDescInfo(Type, target, val, status, titleSymbol);
        // 보상 정보 세팅
        SetRewardInfo(RewardType, RewardRate);
    }

    /// <summary>
    /// Shows the reward node whose name matches the reward enum value and hides the other nodes
    /// named Type0 to Type15. For example, a RewardType with value 3 activates "Type3" and passes
    /// RewardRate to its CRewardType. It then deactivates Type0–Type2 and Type4–Type15 where they
    /// exist. If no node matches, nothing is shown or hidden, so the row keeps whatever reward
    /// nodes were active before.
    /// </summary>
    private void SetRewardInfo(eMissionRewardType RewardType, int RewardRate)
    {
        Transform RewardInfo = ParentType.Find(string.Format("Type{0}", (int)RewardType));
        if (RewardInfo != null)
        {
            RewardInfo.gameObject.SetActive(true);
            // The node must carry a CRewardType subclass. That subclass decides whether RewardRate
            // is shown as an amount or used as a box or character id.
            RewardInfo.GetComponent<CRewardType>().SetReward(RewardRate);
            int i;
            // The loop covers only the names Type0 to Type15.
            for (i = 0; i < 16; i++)
            {
                Transform child = ParentType.Find(string.Format("Type{0}", i));
                if (child != null)
                {
                    if (RewardInfo != child)
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The progress bar appears only for counting mission types with a target above 1. Because of
    /// that guard, the division below never divides by zero.
    /// </summary>
    protected void SetTitleDescInfo(eMissionType Type, int target, int val, byte status)
    {
        string strTitleKey = c_strTypeTitle + Type.ToString();
        string strDescKey = c_strTypeDesc + Type.ToString();

        Transform sliderValue = m_transform.Find("SliderValue");
        UILabel Title = m_transform.Find("LabelTitle").GetComponent<UILabel>();

        if (IsCompleteCountMission(Type) && target > 1)
        {
            Title.text = DBManager.Instance.GetText(strTitleKey.ToLower());
            sliderValue.gameObject.SetActive(true);

            // Progress is clamped to the target, and status 1 or 2 forces it to full. With val 7
            // and target 5 the value becomes 5, so the slider is 1.0 and the label reads "5/5".
            // With val 2, target 5 and status 0 the slider is 0.4 and the label reads "2/5".
            if (val > target)
                val = target;

            if (status == 1 || status == 2)
            {
                val = target;
            }
            UISlider progressbar = m_transform.Find("SliderValue").GetComponent<UISlider>();
            progressbar.sliderValue = (float)val / (float)target;
            UILabel Value = progressbar.transform.Find("Label").GetComponent<UILabel>();
            // The NGUI colour tag tints the value and the slash, and "[-]" ends the colour before
            // the target.
            Value.text = "[d4fe1e]" + val + "/[-]" + target;
        }
        else
        {
            Title.text = DBManager.Instance.GetText(strTitleKey.ToLower());
            sliderValue.gameObject.SetActive(false);
        }
        UILabel Desc = m_transform.Find("LabelDesc").GetComponent<UILabel>();
        // The description text may use {0} for the target. A text with a higher placeholder such
        // as {1} would make string.Format throw.
        Desc.text = string.Format(DBManager.Instance.GetText(strDescKey.ToLower()), target);
    }

    protected void SetTitleDescInfo(eMissionType Type, int target, int val, int missionid, int index, byte status)
    {
        // The title key is built from the mission id and position, so missionid 3 and index 4 give
        // "ma_tt_305". Unlike the other overloads, this key is not lower-cased.
        string strTitleKey = string.Format("ma_tt_{0}", missionid * 100 + index + 1);
        string strDescKey = c_strTypeDesc + Type.ToString();

		Transform sliderValue = m_transform.Find("SliderValue");
		UILabel Title = m_transform.Find("LabelTitle").GetComponent<UILabel>();

		// Same progress rules as the plain overload; only the title source differs.
		if (IsCompleteCountMission(Type) && target > 1)
		{
			Title.text = DBManager.Instance.GetText(strTitleKey);
            sliderValue.gameObject.SetActive(true);

            if (val > target)
                val = target;

            if (status == 1 || status == 2)
            {
                val = target;
            }
            UISlider progressbar = m_transform.Find("SliderValue").GetComponent<UISlider>();
			progressbar.sliderValue = (float)val / (float)target;
			UILabel Value = progressbar.transform.Find("Label").GetComponent<UILabel>();
			Value.text = "[d4fe1e]" + val + "/[-]" + target;
		}
        else
        {
            Title.text = DBManager.Instance.GetText(strTitleKey);
            sliderValue.gameObject.SetActive(false);
        }
        UILabel Desc = m_transform.Find("LabelDesc").GetComponent<UILabel>();
        Desc.text = string.Format(DBManager.Instance.GetText(strDescKey.ToLower()), target);
    }

    /// <summary>
    /// Chain-mission version that checks the eCMISSION_TYPE counting list. A non-null titleSymbol
    /// replaces the type-based title in both branches.
    /// </summary>
    protected void SetTitleDescInfo(eCMISSION_TYPE Type, int target, int val, byte status, Symbol titleSymbol = null)
    {
        string strTitleKey = c_strTypeTitle + Type.ToString();
        string strDescKey = c_strTypeDesc + Type.ToString();

        Transform sliderValue = m_transform.Find("SliderValue");
        UILabel Title = m_transform.Find("LabelTitle").GetComponent<UILabel>();

        if (IsCompleteCountMission(Type) && target > 1)
        {
            if (titleSymbol != null)
                Title.text = DBManager.Instance.GetText(titleSymbol);
            else
                Title.text = DBManager.Instance.GetText(strTitleKey.ToLower());
            sliderValue.gameObject.SetActive(true);

            if (val > target)
                val = target;

            if (status == 1 || status == 2)
            {
                val = target;
            }
            UISlider progressbar = m_transform.Find("SliderValue").GetComponent<UISlider>();
            progressbar.sliderValue = (float)val / (float)target;
            UILabel Value = progressbar.transform.Find("Label").GetComponent<UILabel>();
            Value.text = "[d4fe1e]" + val + "/[-]" + target;
        }
        else
        {
            if (titleSymbol != null)
                Title.text = DBManager.Instance.GetText(titleSymbol);
            else
                Title.text = DBManager.Instance.GetText(strTitleKey.ToLower());
            sliderValue.gameObject.SetActive(false);
        }
        UILabel Desc = m_transform.Find("LabelDesc").GetComponent<UILabel>();
        Desc.text = string.Format(DBManager.Instance.GetText(strDescKey.ToLower()), target);
    }

    /// <summary>
    /// Lists the plain mission types whose progress is a count shown as a bar. Any type not listed
    /// returns false and gets only a title and description.
    /// </summary>
    public bool IsCompleteCountMission(eMissionType Type)
    {
        switch (Type)
        {
            case eMissionType.GOAL2:
            case eMissionType.WIN:
            case eMissionType.WIN2:
            case eMissionType.GETGP:
            case eMissionType.GCHF:
            case eMissionType.GCHS:
            case eMissionType.GCHF2:
            case eMissionType.GCHS3:
            case eMissionType.GCHF3:
            case eMissionType.GCHS4:
            case eMissionType.GCHF4:
            case eMissionType.GCHS5:
            case eMissionType.ENCCO:
            case eMissionType.GETGD:
            case eMissionType.MATHF:
            case eMissionType.SCOUT:
            case eMissionType.MATMC:
            case eMissionType.MATSC:
            case eMissionType.EVLCO:
            case eMissionType.COLCC:
            case eMissionType.COLGP:
            case eMissionType.ACTF:
            case eMissionType.GETR3:
            case eMissionType.SPEED:
            case eMissionType.MSKU:
            case eMissionType.GETFP:
            case eMissionType.PVPWIN:
            case eMissionType.PVPTWIN:
            case eMissionType.PVPGD:
            case eMissionType.ITENC:
            case eMissionType.ITSEL:
            case eMissionType.ITGET:
            case eMissionType.ITGETF:
            case eMissionType.ITEVOL:
            case eMissionType.ARNWIN:
			case eMissionType.ARNWIN2:
            case eMissionType.PLAYSTORY:
            case eMissionType.PLAYHARD:
            case eMissionType.PLAYSPACE:
            case eMissionType.PLAYGALAXY:
            case eMissionType.PLAYCOLO:
            case eMissionType.DAILYCLEAR:
                return true;
            default:
                return false;
        }
    }
    /// <summary>
    /// Same list for chain missions, except that chain wins and goals use CWIN and CGOAL2 and there
    /// is no WIN2 entry.
    /// </summary>
    public bool IsCompleteCountMission(eCMISSION_TYPE Type)
    {
        switch (Type)
        {
            case eCMISSION_TYPE.CWIN:
            case eCMISSION_TYPE.CGOAL2:
            case eCMISSION_TYPE.GETGP:
            case eCMISSION_TYPE.GCHF:
            case eCMISSION_TYPE.GCHS:
            case eCMISSION_TYPE.GCHF2:
            case eCMISSION_TYPE.GCHS3:
            case eCMISSION_TYPE.GCHF3:
            case eCMISSION_TYPE.GCHS4:
            case eCMISSION_TYPE.GCHF4:
            case eCMISSION_TYPE.GCHS5:
            case eCMISSION_TYPE.ENCCO:
            case eCMISSION_TYPE.GETGD:
            case eCMISSION_TYPE.MATHF:
            case eCMISSION_TYPE.SCOUT:
            case eCMISSION_TYPE.MATMC:
            case eCMISSION_TYPE.MATSC:
            case eCMISSION_TYPE.EVLCO:
            case eCMISSION_TYPE.COLCC:
            case eCMISSION_TYPE.COLGP:
            case eCMISSION_TYPE.ACTF:
            case eCMISSION_TYPE.GETR3:
            case eCMISSION_TYPE.SPEED:
            case eCMISSION_TYPE.MSKU:
            case eCMISSION_TYPE.GETFP:
            case eCMISSION_TYPE.PVPWIN:
            case eCMISSION_TYPE.PVPTWIN:
            case eCMISSION_TYPE.PVPGD:
            case eCMISSION_TYPE.ITENC:
            case eCMISSION_TYPE.ITSEL:
            case eCMISSION_TYPE.ITGET:
            case eCMISSION_TYPE.ITGETF:
            case eCMISSION_TYPE.ITEVOL:
            case eCMISSION_TYPE.ARNWIN:
            case eCMISSION_TYPE.ARNWIN2:
            case eCMISSION_TYPE.PLAYSTORY:
            case eCMISSION_TYPE.PLAYHARD:
            case eCMISSION_TYPE.PLAYSPACE:
            case eCMISSION_TYPE.PLAYGALAXY:
            case eCMISSION_TYPE.PLAYCOLO:
            case eCMISSION_TYPE.DAILYCLEAR:
                return true;
            default:
                return false;
        }
    }
}
