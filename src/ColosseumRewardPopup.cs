/*
 * Fills a colosseum reward popup once in Awake. It builds one row per child of "InfoItem", each
 * row set from the CReward at the same index, and shows the champion card thumbnail taken from the
 * current match's hero. OnEnable registers with the back-button manager and replays the notice
 * bar's slide. Awake chains the end of that slide into an alpha fade, and the end of the fade
 * hides the bar again. The close button and the app back button both just deactivate the object,
 * and OnDisable then unregisters it.
 */
using System.Text;
using UnityEngine;

public class ColosseumRewardPopup : MonoBehaviour   
{
    const int c_nNormalGP = 1;
    const int c_nChampGP = 5;
    /// <summary>
    /// Rows 0 to 2 show a label sprite and rows 0 to 3 count as high rank. Reward indexes from 4 up
    /// are drawn as percentage ranges.
    /// </summary>
    const int c_nShowLabelIndex = 2;
    const int c_nHighRankDBIndex = 3;
    const int c_nRateRewardDBIndex = 4;
    const string c_strDescColor = "[FEE581]";
    const string c_strHighColor = "[FE7E00]";
    const string c_strUnHighColor = "[E0FE00]";

    /// <summary>
    /// Cached first in Awake because SetRewardItems searches under it.
    /// </summary>
    Transform m_transform = null;

	public UISprite SprChampRewardCard;

    public GameObject NoticeBar;

    /// <summary>
    /// Play followed by Reset restarts the slide from its start each time the popup opens. The fade
    /// is switched off and alpha forced to 1, so the bar stays fully visible until the slide's
    /// onFinished starts the fade.
    /// </summary>
    void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);

        NoticeBar.SetActive(true);
        TweenPosition tweenPos = NoticeBar.GetComponent<TweenPosition>();
        TweenAlpha tweenAlpha = NoticeBar.GetComponent<TweenAlpha>();

        tweenPos.Play(true);
        tweenPos.Reset();
        tweenAlpha.enabled = false;
        tweenAlpha.alpha = 1.0f;
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject( this );
        NoticeBar.SetActive(false);
    }

    void Awake()
    {
        m_transform = transform;

        Transform myTransform = m_transform.Find("Center");
        UILabel RewardNorGP = myTransform.Find("LabelRewardNorGP").GetComponent<UILabel>();
        RewardNorGP.text = string.Empty;
        UILabel RewardChampGP = myTransform.Find("LabelRewardChampGP").GetComponent<UILabel>();
        // The normal GP label is left empty. The champion label formats c_nChampGP into the
        // localized reward text.
        RewardChampGP.text = string.Format(DBManager.Instance.GetText("ui_arena_reward_gp"), c_nChampGP);

        TweenPosition tweenPos = NoticeBar.GetComponent<TweenPosition>();
        TweenAlpha tweenAlpha = NoticeBar.GetComponent<TweenAlpha>();

        // These handlers are attached once, so every later OnEnable replay runs the same slide,
        // then fade, then hide sequence.
        tweenPos.onFinished = (UITweener tween) =>
        {
            tweenAlpha.Play(true);
            tweenAlpha.Reset();
        };

        tweenAlpha.onFinished = (UITweener tween) =>
        {
            NoticeBar.SetActive(false);
        };

        SetRewardItems();
        SetChampReward();
    }

    void SetRewardItems()
    {
        Transform ItemContent = m_transform.Find("InfoItem");

        // Children must be named Item0, Item1 and so on with no gaps, because row i is paired with
        // DB reward i. A missing name makes Find return null, and the chained Find then throws.
        for (int i = 0; i < ItemContent.childCount; i++)
        {
            Transform ItemParent = ItemContent.Find(string.Format("Item{0}", i)).Find("ColosseumRewardInfoItem");
            SetRewardItem(ItemParent, i);
        }
    }

    void SetRewardItem(Transform ParentItem, int index)
    {
        CReward Reward = DBManager.Instance.GetCReward(index);

        Transform Rank = ParentItem.Find("Rank");
        // A creward_min of -1 marks a single-rank reward and selects the UnBetween layout. Any
        // other min selects the min~max layout.
        bool bRankBetween = IsBetween(Reward.creward_min, Reward.creward_max);
        Rank.Find("Between").gameObject.SetActive(bRankBetween);
        Rank.Find("UnBetween").gameObject.SetActive(!bRankBetween);

        Transform Label = ParentItem.Find("Label");
        // Only the SprLabel child whose number matches the row index is switched on. For example,
        // row 1 shows SprLabel1 and hides the others.
        bool bShowLabel = index <= c_nShowLabelIndex ? true : false;
        Label.gameObject.SetActive(bShowLabel);
        if (bShowLabel)
        {
            for (int i = 0; i < Label.childCount; i++)
            {
                GameObject SprLabel = Label.Find(string.Format("SprLabel{0}", i)).gameObject;
                if (index == i)
                {
                    SprLabel.SetActive(true);

                }
                else
                {
                    SprLabel.SetActive(false);
                }
            }
        }
        bool bHighRank = IsHighRank(index);

        if (bRankBetween)
        {
            UILabel RankMin = Rank.Find("Between").Find("LabelRank0").GetComponent<UILabel>();
            UILabel RankMax = Rank.Find("Between").Find("LabelRank1").GetComponent<UILabel>();

            // Rate rewards print the raw numbers with percent signs: min 10 and max 30 give "10%~"
            // and "30%". Other rows use the localized ranking texts.
            if (IsRateReward(Reward.creward_index))
            {
                RankMin.text = Reward.creward_min + "%~";
                RankMax.text = Reward.creward_max + "%";
            }
            else
            {
                RankMin.text = string.Format(DBManager.Instance.GetText("ui_arena_reward_ranking"), Reward.creward_min);
                RankMax.text = string.Format(DBManager.Instance.GetText("ui_arena_ranking"), Reward.creward_max);
            }
        }
        else //정확한 숫자로 표시
        {
            Rank.Find("UnBetween").Find("High").gameObject.SetActive(bHighRank);
            Rank.Find("UnBetween").Find("UnHigh").gameObject.SetActive(!bHighRank);

            // High-rank rows hide every child under High and then show only Rank{index}, so rows 0
            // to 3 each need a matching Rank0 to Rank3 child. Both branches show creward_max as
            // the exact rank.
            if (bHighRank)
            {
                Transform RootRankObjects = Rank.Find("UnBetween").Find("High");
                foreach (Transform childObj in RootRankObjects)
                {
                    childObj.gameObject.SetActive(false);
                }
                
                Transform RankParent = RootRankObjects.Find(string.Format("Rank{0}", index));
                RankParent.gameObject.SetActive(true);

                UILabel RankLabel = RankParent.Find("LabelRank").GetComponent<UILabel>();
                RankLabel.text = string.Format(DBManager.Instance.GetText("ui_arena_ranking"), Reward.creward_max);
            }
            else
            {
                UILabel RankLabel = Rank.Find("UnBetween").Find("UnHigh").Find("LabelRank").GetComponent<UILabel>();
                RankLabel.text = string.Format(DBManager.Instance.GetText("ui_arena_ranking"), Reward.creward_max);
            }
        }

        UILabel LabelDesc = ParentItem.Find("LabelDesc").GetComponent<UILabel>();

        // The first line is the crystal amount, with its text chosen by rate versus fixed reward.
        // The second line is a stone count derived from the same creward_value through
        // UIUtil.GetDimensionStoneCnt.
        StringBuilder str = new System.Text.StringBuilder();
        str.AppendFormat(DBManager.Instance.GetText(IsRateReward(Reward.creward_index) ? "ui_arena_crystal_reward2" : "ui_arena_crystal_reward1"), Reward.creward_value);
        str.Append('\n');
        str.AppendFormat(DBManager.Instance.GetText("ui_arena_crystal_reward_vipstone"), UIUtil.GetDimensionStoneCnt((uint)Reward.creward_value));

        LabelDesc.text = str.ToString();

        // High-rank rows 0 to 3 get the big reward art and all other rows the normal art.
        ParentItem.Find("Reward").Find("RewardBig").gameObject.SetActive(bHighRank);
        ParentItem.Find("Reward").Find("RewardNor").gameObject.SetActive(!bHighRank);
    }

	void SetChampReward()
	{
        // The current match id from ColosseumManager is looked up and cast to CMatch. Its
        // match_hero selects the character whose thumbnail fills SprChampRewardCard.
        CMatch match = DBManager.Instance.GetGameMatch( Singleton<ColosseumManager>.Instance.Match ) as CMatch;

        Character character = DBManager.Instance.GetCharacter( match.match_hero );
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprChampRewardCard, character, 0, true);
	}

    /// <summary>
    /// Only min is checked; max does not affect the result.
    /// </summary>
    bool IsBetween(int min, int max)
    {
        return (min != -1);
    }

    bool IsHighRank(int nIndex)
    {
        return (nIndex <= c_nHighRankDBIndex);
    }

    /// <summary>
    /// Receives creward_index from the DB record, whereas IsHighRank receives the row index.
    /// </summary>
    bool IsRateReward(int nIndex)
    {
        return (nIndex >= c_nRateRewardDBIndex);
    }

	void CloseBtnClick()
	{
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Takes the same path as the close button: hiding the object, which lets OnDisable remove it
	/// from the back-button manager.
	/// </summary>
	public void AppBackButtonClick()
	{		
	    CloseBtnClick();
	}
}
