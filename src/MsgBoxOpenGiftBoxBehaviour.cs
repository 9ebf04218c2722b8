/*
 * Shows the gift box reward track, one slot per entry in m_RewardObjList, filled from
 * CashPriceManager's gift box history. Slots below History.Count show rewards already received.
 * The slot at History.Count is the next box and gets an open button once the cooldown has passed.
 * Every later slot is shown as locked. LoadInfo returns early while the box is hidden. The open
 * button only sends a use request and does not change the slots itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MsgBoxOpenGiftBoxBehaviour : MonoBehaviour
{
    public List<GameObject> m_RewardObjList;

    void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    public void Open()
    {
        gameObject.SetActive(true);
        LoadInfo();
    }

    public void AppBackButtonClick()
    {
        OnClickCloseBtn();
    }

    void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }

    public void LoadInfo()
    {
        if (!gameObject.activeSelf)
            return;
        
        List<RewardData> History = CashPriceManager.Instance.GiftBoxHistory;

        // Becomes true after the openable slot, so every slot after it is drawn as locked.
        bool isCloseSlot = false;
        Transform rwObjTran = null;
        Transform parentTran = null;

        for(int i = 0; i < m_RewardObjList.Count; i ++)
        {
            rwObjTran = m_RewardObjList[i].transform;

            if(isCloseSlot)
            {
                // Locked slots use the same "NONE" child as the openable slot. They differ in
                // having no open button, the "off" icon and half alpha.
                parentTran = rwObjTran.ActivateChildWithName("NONE");
                parentTran.Find("OpenBtn").gameObject.SetActive(false);
                
                var rewardIcon = parentTran.Find("RewardIcon").GetComponent<UISprite>();
                rewardIcon.spriteName = "giftBox_mini_off";
                rewardIcon.alpha = 0.5f;
            }
            // 해금슬롯
            else if(History.Count == i)
            {
                parentTran = rwObjTran.ActivateChildWithName("NONE");
                parentTran.Find("OpenBtn").gameObject.SetActive( 
                    CashPriceManager.Instance.GiftBoxCooldownTm.CompareTo(DateTime.Now) <= 0);
                
                UISprite rewardIcon = parentTran.Find("RewardIcon").GetComponent<UISprite>();
                rewardIcon.spriteName = "giftBox_mini_on";
                rewardIcon.alpha = 1f;

                isCloseSlot = true;
            }
            // 보상슬롯
            else
            {
                RewardData rdData = History[i];

                // The child to show is chosen by the reward type's enum name.
                parentTran = rwObjTran.ActivateChildWithName(rdData.RewardType.ToString());
                UILabel rwLabel = parentTran.Find("RewardLabel").GetComponent<UILabel>();

                if (parentTran != null && rwLabel != null)
                {
                    switch (rdData.RewardType)
                    {
                        case eRewardType.GOLD:
                            rwLabel.text = string.Format(DBManager.Instance.GetText("dailyevent_reward_Gold"), rdData.Val);
                            break;
                        case eRewardType.GP:
                            rwLabel.text = string.Format(DBManager.Instance.GetText("dailyevent_reward_GP"), rdData.Val);
                            break;
                        case eRewardType.CASH:
                            rwLabel.text = string.Format(DBManager.Instance.GetText("dailyevent_reward_CRY"), rdData.Val);
                            break;
                        case eRewardType.ITEM:
                            Item item = DBManager.Instance.GetItem(rdData.Val);
                            // An item reward is shown through a spirit-stone display with a count
                            // of 1.
                            parentTran.Find("RewardIcon").GetComponent<SpiritStoneBehaviour>().StoneInfo = new SpiritStone(0, item.Key, 1, false);
                            rwLabel.text = DBManager.Instance.GetText(item.It_na_id_Symbol);
                            break;
                        case eRewardType.CARD:
                            Character ch = DBManager.Instance.GetCharacter(rdData.Val);
                            ResourceManager.Instance.SetCharThumbnailImgSpr(parentTran.Find("RewardIcon").GetComponent<UISprite>(), ch, 0);
                            rwLabel.text = DBManager.Instance.GetText(ch.Ch_Name_ID_Symbol);
                            break;
                    }
                }
            }
        }
    }

    void OnClickOpenBtn()
    {
        // The request carries no fields.
        CS_UseGiftBox rqMsg = new CS_UseGiftBox();
        NetworkManager.Instance.ReqSendMsg(rqMsg);
    }
}
