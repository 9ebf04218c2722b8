/*
 * Fills one row of the season reward table for the league index passed in. The index is used both
 * as an ePVPLEAGUE value and inside text keys.
 */
using System.Security.Cryptography;
using UnityEngine;

public class CPVPRewardInfoItem : MonoBehaviour
{
    public UISprite SprIcon;
    public UILabel LabelLeague;
    public UILabel LabelItem;
    public UILabel LabelGold;
    public UILabel LabelVS;

    public GameObject RewardCard;
    public UISprite RewardCardImg;
    public UILabel RewardCardCnt;

    public GameObject NoReward;

    public void SetRewardInfo(int nLeague)
    {
        SprIcon.spriteName = Singleton<PVPManager>.Instance.GetLeagueSpriteName((ePVPLEAGUE)nLeague);
        
        // The rank key is one-based, while the item and gold keys use the index as is. League 0
        // reads "ui_pvp_reward_Rank_1", "ui_pvp_reward_item0" and "ui_pvp_reward_gold0".
        LabelLeague.text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("ui_pvp_reward_Rank_{0}", nLeague + 1));
        LabelItem.text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("ui_pvp_reward_item{0}", nLeague));

        PVPSeasonReward Reward = Singleton<PVPLeagueManager>.Instance.PVPSeasonRewards[(ePVPLEAGUE)nLeague];

        LabelGold.text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("ui_pvp_reward_gold{0}", nLeague));

        // A cost count of 3 reads "x3". With no cost, the label's parent is hidden.
        if (Reward.CostCnt > 0)
        {
            LabelVS.text = string.Format("x{0}", Reward.CostCnt);
        }
        else
        {
            LabelVS.transform.parent.gameObject.SetActive(false);
        }
        

        // A positive card count shows the reward card's thumbnail and a count such as "*2".
        // Otherwise the no-reward marker takes its place.
        if (Reward.Cnt > 0)
        {
            RewardCard.SetActive(true);
            NoReward.SetActive(false);

            Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(RewardCardImg,
                SingletonBehaviour<DBManager>.Instance.GetCharacter(Reward.CardId), 0, false, null);

            RewardCardCnt.text = string.Format("*{0}", Reward.Cnt);
        }
        else
        {
            RewardCard.SetActive(false);
            NoReward.SetActive(true);
        }
    }
}
