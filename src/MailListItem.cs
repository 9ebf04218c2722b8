/*
 * Draws one mail row of a scroll list from a MailData. Assigning Mail, directly or through
 * UpdateScrollItem from the bound data object, redraws the whole row: the new icon, subject,
 * sender, receive button, dimming by seal state, remaining time, and a reward view picked by
 * matching a child's name to the reward type. Clicks on the row body or the receive button are
 * passed to the menu's mail panel.
 */
using System;
using UnityEngine;

public class MailListItem : UIScrollListItemBase {
	public UISprite m_Bg;
    public GameObject m_NewIconObj;
    public UILabel m_SubjectLabel;
    public UILabel m_NicknameLabel;
    public GameObject m_ReceiveBtnObj;
    public GameObject m_RewardObj;
    public UISprite m_ExpireTimeIcon;
    public UILabel m_ExpireTimeLabel;

    private MailData m_Mail;
    /// <summary>
    /// The setter redraws at once, and RefreshInfo reads Mail's fields, so the value assigned must
    /// not be null.
    /// </summary>
    public MailData Mail
    {
        get { return m_Mail; }
        set
        {
            m_Mail = value;
            RefreshInfo();
        }
    }

    /// <summary>
    /// dataObject is cast with as, so bound data that is not a MailData becomes null here.
    /// </summary>
    public override void UpdateScrollItem()
    {
        MailData data = dataObject as MailData;
        Mail = data;
    }

    public void RefreshInfo()
    {
        m_NewIconObj.SetActive(Mail.SealState == eMailSealState.NEW);
        m_SubjectLabel.text = Mail.Subject;
        m_NicknameLabel.text = Mail.Nickname;

        // The receive button shows only for NEW or READ mail that carries a reward. Any other
        // seal state hides it.
        m_ReceiveBtnObj.SetActive((Mail.SealState == eMailSealState.NEW || Mail.SealState == eMailSealState.READ) && Mail.RewardType != eRewardType.NONE);

        // Only NEW rows draw at full opacity. Every other state is dimmed to 0.3.
        float alpha = Mail.SealState == eMailSealState.NEW ? 1.0f : 0.3f;
		m_Bg.alpha = alpha;
        m_SubjectLabel.alpha = alpha;
        m_NicknameLabel.alpha = alpha;
        m_ExpireTimeIcon.alpha = alpha;
        m_ExpireTimeLabel.alpha = alpha;

        // A null ExpireTime means no time limit and shows the localized unlimited text; otherwise
        // the absolute expiry is formatted as remaining time.
        m_ExpireTimeLabel.text = Mail.ExpireTime == null ? SingletonBehaviour<DBManager>.Instance.GetText("ui_mail_remain_time_unlimited") : UIUtil.ConvertToRemainTimeForMail((DateTime)Mail.ExpireTime);

        // The child to show is found by the reward type's enum name; when the call returns null,
        // none of the reward details below are filled in.
        Transform rewardChild = UIUtil.ActivateChildWithName(m_RewardObj.transform, Mail.RewardType.ToString());
        if(rewardChild != null)
        {
            // 보상 갯수는 유형에 따라 갯수 앞에 X가 붙거나 안붙음
            var content = Mail.RewardCount.ToString();
            // For example, a count of 5 shows as "*5" for CARD, CASH, ITEM and VSTONE, and as "5"
            // for any other type.
            if (Mail.RewardType == eRewardType.CARD || Mail.RewardType == eRewardType.CASH 
                || Mail.RewardType == eRewardType.ITEM || Mail.RewardType == eRewardType.VSTONE)
            {
                content = "*" + content;
            }

            // The box branches below overwrite this same first label with the box name.
            rewardChild.GetComponentInChildren<UILabel>().text = content;

            if (Mail.RewardType == eRewardType.CARD)
            {
                // 보상타입에 따라 요구하는 정보가 다르므로 추가작업
                Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(rewardChild.GetComponentInChildren<UISprite>(),
                    SingletonBehaviour<DBManager>.Instance.GetCharacter(Mail.RewardCardID), 0);
            }
            else if (Mail.RewardType == eRewardType.ITEM)
            {
                rewardChild.GetComponentInChildren<SpiritStoneBehaviour>().StoneInfo = new SpiritStone(0, Mail.RewardCardID, 1, false);
            }
            else if (Mail.RewardType == eRewardType.ITEMBOX)
            {
                // 박스이름은 아이템마다 다른걸 써야한다.
                var item = SingletonBehaviour<DBManager>.Instance.GetBoxItem(Mail.RewardCardID);
                if (item != null)
                {
                    // The text key is built from the box id, e.g. Box_id 12 gives
                    // "box_name_item_12"; if no box is found, the label keeps the count.
                    rewardChild.GetComponentInChildren<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("box_name_item_{0}", item.Box_id));
                }
            }
            else if (Mail.RewardType == eRewardType.CARDBOX)
            {
                // 박스이름은 아이템마다 다른걸 써야한다.
                var item = SingletonBehaviour<DBManager>.Instance.GetBox(Mail.RewardCardID);
                if (item != null)
                {
                    rewardChild.GetComponentInChildren<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("box_name_character_{0}", item.Box_id));
                }
            }
            else if (Mail.RewardType == eRewardType.BUFF)
            {
                SetBuffMailItem(rewardChild, Mail);
            }
            else if (Mail.RewardType == eRewardType.EVENTBOX)
            {
                SetEventBoxMailItem(rewardChild, Mail);
            }
            
            // 읽음 & 수령 상태일때 보상정보 보이고 흐릿하게 처리
            var widgets = rewardChild.GetComponentsInChildren<UIWidget>();
            // Reward widgets are dimmed only for READ_AND_GET, separately from the row dimming
            // above, which covers every state but NEW.
            foreach(var widget in widgets)
            {
                widget.alpha = Mail.SealState == eMailSealState.READ_AND_GET ? 0.3f : 1.0f;
            }
        }
        
    }
    
    /// <summary>
    /// The buff row is looked up by RewardCount, not by the card id. Days are buff_time / 24 in
    /// integer division, e.g. 72 gives 3 and 30 gives 1. Only the Type child named after buff_type
    /// is left active, and nothing changes if there is no table row.
    /// </summary>
    private void SetBuffMailItem(Transform Parent, MailData MainInfo)
    {
        BuffItem TableData = SingletonBehaviour<DBManager>.Instance.GetBuffItem(MainInfo.RewardCount);
        
        if (TableData != null)
        {
            UILabel StrDay = Parent.Find("LabelDay").GetComponent<UILabel>();
            
            StrDay.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_buffevent_day_title"), TableData.buff_time / 24);
            
            UILabel StrDouble = Parent.Find("LabelDouble").GetComponent<UILabel>();
            
            StrDouble.text = string.Format("x{0}", TableData.buff_multiple);
            
            foreach (Transform ObjType in Parent.Find("Type"))
            {
                ObjType.gameObject.SetActive(false);
            }
            
            Parent.Find("Type").Find(TableData.buff_type.ToString()).gameObject.SetActive(true);
        }
    }
    
    // 이벤트 상자 정보 세팅
    private void SetEventBoxMailItem(Transform Parent, MailData MainInfo)
    {
        // The event box is looked up by RewardCardID; the name comes from the text table and the
        // icon from the event box atlas.
        EventBox TableData = SingletonBehaviour<DBManager>.Instance.GetEventBoxInfo(MainInfo.RewardCardID);
        
        if (TableData != null)
        {
            UILabel Name = Parent.Find("Label").GetComponent<UILabel>();
            
            Name.text = SingletonBehaviour<DBManager>.Instance.GetText(TableData.Eb_Name);
            
            UISprite Icon = Parent.Find("Img").GetComponent<UISprite>();
            
            Icon.atlas = SingletonBehaviour<ThumbnailAtlasManager>.Instance.GetEventBoxIconAtlas();
            Icon.spriteName = TableData.Eb_Icon;
            Icon.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Passes this row to the mail panel, which hands it on to the read tab.
    /// </summary>
    private void OnClickReceiveBtn()
    {
        MenuMain.instance.MailPanel.OnClickMailListItemReceiveBtn(this);
    }
	
	private void OnClickBody()
	{
		MenuMain.instance.MailPanel.OnClickMailListItemBody(this);
	}
}
