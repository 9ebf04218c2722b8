/*
 * Shows the gold earned from wins while the player was away, with the balance before and after.
 * The popup waits in CPVPPopListManager's list until PVPPopListCall activates and fills it.
 * Disabling it takes it off that list, which brings up the next queued popup, and closing clears
 * PVPLeagueManager.AwayReward.
 */
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;

public class CPVPAwayWinPopup : MonoBehaviour
{
    public UILabel LabelDesc;
    public UILabel LabelGold;
    public UILabel LabelPrev;
    public UILabel LabelNext;

    void OnEnable()
    {
        if (!Singleton<CPVPPopListManager>.Instance.IsHaveObject(this))
        {
            AppBackButtonManager.Instance.AddObject(this);
        }
    }

    void OnDisable()
    {
        if (Singleton<CPVPPopListManager>.Instance.IsHaveObject(this))
        {
            Singleton<CPVPPopListManager>.Instance.Remove(this);
        }
    }


    public void PVPPopListCall()
    {
        gameObject.SetActive(true);

        LabelDesc.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_win_reward"), Singleton<PVPLeagueManager>.Instance.AwayRewardMsg.away_win_cnt);

        int addgold = Singleton<PVPLeagueManager>.Instance.AwayRewardMsg.total_gold_reward;

        LabelGold.text = addgold.ToString();
        // The current balance already includes the reward, so the earlier value is derived: a
        // balance of 1500 and a reward of 300 show 1200 before and 1500 after.
        LabelPrev.text = (SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Gold - addgold).ToString();
        LabelNext.text = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Gold.ToString();
    }

    void CloseBtnClick()
    {
        gameObject.SetActive(false);

        if (!Singleton<CPVPPopListManager>.Instance.IsHaveObject(this))
        {
            AppBackButtonManager.Instance.RemoveObject(this);
        }

        Singleton<PVPLeagueManager>.Instance.AwayReward = false;
        Destroy(gameObject);
    }

    public void AppBackButtonClick()
    {
        CloseBtnClick();
    }
}
