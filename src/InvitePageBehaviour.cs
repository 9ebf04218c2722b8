/*
 * Builds the friend invitation page, which has two columns. The reward column lists invite-count
 * milestones from the event table. The friend column switches between a Kakao share button and a
 * paged Facebook friend list. Open fills the reward rows once, lays out the columns by language,
 * selects Kakao and requests the invite count; the reply marks each milestone reached. Choosing
 * Facebook clears the list and requests invitable friends. The callback stores them, computes the
 * page count and fills a fixed set of FriendInviteContent rows, each loading its own picture and
 * inviting by uid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One reusable row of the Facebook friend list, holding the friend's uid, name and picture url.
/// </summary>
public class FriendInviteContent : MonoBehaviour
{
    public UILabel m_NameLabel;
    public UITexture m_Picture;

    string UID { get; set; }
    string Name { get { return m_NameLabel.text; } set { m_NameLabel.text = value; } }
    string PicUrl { get; set; }

    /// <summary>
    /// 친구 초대 버튼
    /// </summary>
    void OnClickInviteBtn()                                                     // invite 버튼 클릭
    {
		SingletonBehaviour<C2SHubManager>.Instance.RequestFBAppInvitation(UID);
    }

    public void SetData(JSONObject jsonFriendObj)
    {
        UID = jsonFriendObj.GetField("uid").str;
        Name = jsonFriendObj.GetField("name").str;
        PicUrl = jsonFriendObj.GetField("picture").str;

		// Hiding the picture first means a row reused for another friend shows no old image while
		// the new one downloads. If the url is empty, the row shows no picture at all.
		m_Picture.gameObject.SetActive(false);
        if (!string.IsNullOrEmpty(PicUrl))
        {
			Debug.Log(string.Format("Facebook PicUrl - {0}", PicUrl));
            StartCoroutine(LoadFriendPictureRoutine(PicUrl));
        }
    }

    /// <summary>
    /// Waits for the download to finish before showing the picture object and assigning the
    /// downloaded texture.
    /// </summary>
    IEnumerator LoadFriendPictureRoutine(string url)
    {
        var www = new WWW(url);
        yield return www;
		m_Picture.gameObject.SetActive(true);
		m_Picture.mainTexture = www.texture;
    }
}

public class InvitePageBehaviour : MonoBehaviour
{

    public GameObject m_RewardBox;
    public GameObject m_FriendBox;

    public UILabel m_RewardSubTitleLabel;
    public UILabel m_InviteCountLabel;

    public List<GameObject> m_RewardContentList;

    public UILocalizeSprite m_FacebookRadioBtnBg;
    public UISprite m_KakaoRadioBtnBg;

    public GameObject m_FacebookObj;
    public GameObject m_KakaoObj;

    public UILabel m_FriendBoxTitleLabel;
    public UIGrid m_FacebookFriendGrid;
    public GameObject m_FriendInviteContentPrefab;
    public List<FriendInviteContent> m_FacebookFriendContentList;

    public UIButton m_FacebookFriendPrevBtn;
    public UIButton m_FacebookFriendNextBtn;
    public UILabel m_FacebookFriendPageLabel;

    bool m_IsInit = false;

    #region SELECT APP
    enum eINVITE_APP_TYPE
    {
        FACEBOOK = 0,
        KAKAO    = 1
    }

    /// <summary>
    /// Open always switches to Kakao, so this starting value only matters before the first Open.
    /// </summary>
    eINVITE_APP_TYPE m_CurAppType = eINVITE_APP_TYPE.KAKAO;

    static Color KakaoTitleColor    = new Color(0xfe / 255.0f, 0xfb / 255.0f, 0x6f / 255.0f);
    static Color FacebookTitleColor = new Color(0x6a / 255.0f, 0xa3 / 255.0f, 0xd4 / 255.0f);
    #endregion

    #region Facebook Page
    /// <summary>
    /// Pages are 1-based. RefreshFacebookPage keeps the current page within 1 and the max page.
    /// </summary>
    int m_FacebookCurPage = 1;
    int m_FacebookMaxPage = 1;
    #endregion
        
    List<JSONObject> m_FacebookFriendInfoList = new List<JSONObject>();

    /// <summary>
    /// Entries with a negative count are skipped, and an entry with count 0 only sets the subtitle.
    /// Positive counts fill the reward rows in order. For example, counts {0, 1, 3, 5} give the
    /// subtitle from the first entry and rows 0–2 for 1, 3 and 5. OnResponseInviteCount walks the
    /// same list with the same filter, so its row index matches.
    /// </summary>
    void Init()
    {
        if (!m_IsInit)
        {
            List<Vevent> reward_list = SingletonBehaviour<DBManager>.Instance.VeventList;
            int i = 0;
            foreach (Vevent info in reward_list)
            {
                if (info.count < 0)
                    continue;
                else if(info.count == 0)
                {
                    m_RewardSubTitleLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("friend_invitation_chronostone"), info.Value);
                    continue;
                }

                SetContentInfo(info, m_RewardContentList[i++]);
                
            }
            m_IsInit = true;
        }
    }

    void SetContentInfo(Vevent info, GameObject targetObj)
    {
        UILabel _label = targetObj.transform.Find("InviteLabel").GetComponent<UILabel>();

        // 보상
        Transform _rewardRoot = targetObj.transform.Find("RewardInfo");
        GameObject _cashIcon = _rewardRoot.Find("CashIcon").gameObject;
        UISprite _cardImg = _rewardRoot.Find("CardImg").GetComponent<UISprite>();
        UILabel _cntLabel = _rewardRoot.Find("CntLabel").GetComponent<UILabel>();
        GameObject _cardBoxObj = _rewardRoot.Find("CARDBOX").gameObject;
        GameObject _itemBoxObj = _rewardRoot.Find("ITEMBOX").gameObject;

        _label.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("friend_invitation_result"), info.count);

        // Every reward shows "x 1" except crystal rewards, whose Value is the amount shown.
        int cnt = 1;
        if (info.Content == eMissionRewardType.CRY)
        {
            _cashIcon.SetActive(true);
            cnt = info.Value;
        }
        else if (info.Content == eMissionRewardType.CARD)
        {
            _cardImg.gameObject.SetActive(true);
            // For card rewards, Value is a character id. For box rewards, Value is the suffix of
            // the text key used for the box name.
            Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(_cardImg, SingletonBehaviour<DBManager>.Instance.GetCharacter(info.Value));
        }
        else if (info.Content == eMissionRewardType.CARDBOX)
        {
            _cardBoxObj.SetActive(true);
            _cardBoxObj.transform.Find("Label").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("box_name_character_" + info.Value);
        }
        else if (info.Content == eMissionRewardType.ITEMBOX)
        {
            _itemBoxObj.SetActive(true);
            _itemBoxObj.transform.Find("Label").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("box_name_item_" + info.Value);
        }

        _cntLabel.text = string.Format("x {0}", cnt);
    }

    public void Open()
    {
        Init();

        // For zh_CN the friend column is hidden and the reward box is centred at x = 0. Otherwise
        // it moves to x = -324 to make room. SelectAppType then does nothing for zh_CN.
        if (Singleton<OptionManager>.Instance.Language == eLanguage.zh_CN)
        {
            m_FriendBox.SetActive(false);

            Vector3 _pos = m_RewardBox.transform.localPosition;
            _pos.x = 0;
            m_RewardBox.transform.localPosition = _pos;
        }
        else
        {
            m_FriendBox.SetActive(true);

            Vector3 _pos = m_RewardBox.transform.localPosition;
            _pos.x = -324;
            m_RewardBox.transform.localPosition = _pos;
        }

        SelectAppType(eINVITE_APP_TYPE.KAKAO);

        // The receiver is registered before the request is sent, so the reply has a handler when
        // it arrives.
        SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_RECOMMEND_COUNT, this);
        CS_RecommendCount _cRecommendCount = new CS_RecommendCount();
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(_cRecommendCount);
    }

    void OnRecv_SC_RecommendCount(SC_RecommendCount msg)            // 초대 회우너 수 받음 주간 카운트
    {
        // Deregistering on the first reply means each Open handles exactly one count message.
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_RECOMMEND_COUNT, this);
        OnResponseInviteCount(msg.count);
    }

    void OnResponseInviteCount(int cnt)
    {
        // active
        gameObject.SetActive(true);

        m_InviteCountLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("friend_invitation_success"), cnt);

        // check invite condition
        List<Vevent> reward_list = SingletonBehaviour<DBManager>.Instance.VeventList;
        int i = 0;
        foreach (Vevent info in reward_list)
        {
            // This filter skips the same entries as Init, so i points at the same row. For
            // example, cnt 3 with counts 1, 3, 5 checks the first two rows.
            if (info.count <= 0)
                continue;

            GameObject _targetObj = m_RewardContentList[i++];
            _targetObj.transform.Find("GetCheck").gameObject.SetActive(cnt >= info.count);
            
        }
    }
    
    /// <summary>
    /// 공유하기 버튼
    /// </summary>
    void OnClickKakaoInviteBtn()
    {
        // Shows an error notice when sending the Kakao app link reports failure.
        if (!Util.SendKakaoAppLink())
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, "friend_invitation_main", "friend_invitation_kakaotalk_error", null, null, false);
        }
    }

    #region OnClickRadioButton
    void OnClickFacebookRadioBtn()
    {
        SelectAppType(eINVITE_APP_TYPE.FACEBOOK);
    }
    void OnClickKakaoRadioBtn()
    {
        SelectAppType(eINVITE_APP_TYPE.KAKAO);
    }
    /// <summary>
    /// Kakao swaps the tab sprites and title text and colour, and shows the Kakao panel. Facebook
    /// does the same for its own tab, then hides every row, resets paging to 1 / 1 and requests the
    /// friend list. Rows stay hidden until OnRecvFBInvitationList prints page one.
    /// </summary>
    void SelectAppType(eINVITE_APP_TYPE appType)
    {
        #region chinase exception
        if (Singleton<OptionManager>.Instance.Language == eLanguage.zh_CN)
        {
            return;
        }
        #endregion

        if(appType == eINVITE_APP_TYPE.KAKAO)
        {
            m_KakaoRadioBtnBg.spriteName = "frind_invite_tab_cacaotalk_sel";
            m_KakaoRadioBtnBg.MakePixelPerfect();
            m_FacebookRadioBtnBg.spriteName = "frind_invite_tab_facebook";
            m_FacebookRadioBtnBg.MakePixelPerfect();
            m_FriendBoxTitleLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("friend_invitation_kakaotalk");
            m_FriendBoxTitleLabel.color = KakaoTitleColor;
            m_FacebookObj.SetActive(false);
            m_KakaoObj.SetActive(true);
        }
        else if (appType == eINVITE_APP_TYPE.FACEBOOK)
        {
            m_KakaoRadioBtnBg.spriteName = "frind_invite_tab_cacaotalk";
            m_KakaoRadioBtnBg.MakePixelPerfect();
            m_FacebookRadioBtnBg.spriteName = "frind_invite_tab_facebook_sel";
            m_FacebookRadioBtnBg.MakePixelPerfect();
            m_FriendBoxTitleLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("friend_invitation_facebook");
            m_FriendBoxTitleLabel.color = FacebookTitleColor;
            m_FacebookObj.SetActive(true);
            m_KakaoObj.SetActive(false);

            foreach (var item in m_FacebookFriendContentList)
            {
                item.gameObject.SetActive(false);
            }

            m_FacebookCurPage = 1;
            m_FacebookMaxPage = 1;
            // Nothing is printed here because no friend data has arrived yet; this call only
            // resets the buttons and the "1 / 1" label.
            RefreshFacebookPage(true, false);

            // 페이스북 초대친구 리스트 요청
            SingletonBehaviour<C2SHubManager>.Instance.RequestFBInvitationList(OnRecvFBInvitationList);
        }
    }
    #endregion

    #region Page Relative
    /// <summary>
    /// The max page is raised to at least 1, and the current page is clamped into 1..max. Prev is
    /// enabled when the current page is above 1, and Next when it is below max. For example,
    /// current 4 with max 3 becomes 3, Next is disabled and the label reads "3 / 3".
    /// </summary>
    void RefreshFacebookPage(bool isInit, bool bPrintPage)
    {
        m_FacebookMaxPage = Mathf.Max(m_FacebookMaxPage, 1);

        if (m_FacebookCurPage < 1)
        {
            m_FacebookCurPage = 1;
        }
        else if (m_FacebookCurPage > m_FacebookMaxPage)
        {
            m_FacebookCurPage = m_FacebookMaxPage;
        }

        UIButtonExt.SetEnableWithOtherWidgets(m_FacebookFriendPrevBtn, (m_FacebookCurPage > 1), isInit);
        UIButtonExt.SetEnableWithOtherWidgets(m_FacebookFriendNextBtn, (m_FacebookCurPage < m_FacebookMaxPage), isInit);
        m_FacebookFriendPageLabel.text = string.Format("{0} / {1}", m_FacebookCurPage, m_FacebookMaxPage);

        if (bPrintPage)
            PrintCurPage();
    }
    /// <summary>
    /// Next and Prev only shift the page number; the clamp in RefreshFacebookPage keeps it in range
    /// at either end.
    /// </summary>
    void OnClickNextBtn()
    {
        ++m_FacebookCurPage;
        RefreshFacebookPage(false, true);
    }
    void OnClickPrevBtn()
    {
        --m_FacebookCurPage;
        RefreshFacebookPage(false, true);
    }
    /// <summary>
    /// Each page holds as many friends as there are rows, and row i shows friend rows × (page − 1)
    /// + i. For example, with 6 rows, page 2 shows friends 6 to 11. Rows past the end of the list
    /// are hidden.
    /// </summary>
    void PrintCurPage()
    {
        int perPageCnt = m_FacebookFriendContentList.Count;
        int max = m_FacebookFriendContentList.Count;

        for (int i = 0; i < max; ++i)
        {
            FriendInviteContent targetContent = m_FacebookFriendContentList[i];
            int arrIndex = perPageCnt * (m_FacebookCurPage - 1) + i;

            if (m_FacebookFriendInfoList.Count > arrIndex)
            {
                targetContent.gameObject.SetActive(true);
                targetContent.SetData(m_FacebookFriendInfoList[arrIndex]);
            }
            else
            {
                targetContent.gameObject.SetActive(false);
            }
        }
    }
    #endregion


    void OnRecvFBInvitationList(JSONObject jsonObject)
    {
        JSONObject jsonFriendList = jsonObject.GetField("users");
        m_FacebookFriendInfoList.Clear();

        // 리스트에 추가.
        foreach (JSONObject friendInfo in jsonFriendList.list)
        {
            m_FacebookFriendInfoList.Add(friendInfo);
        }

        // 페이지 최대 수 재계산
        int userCntSum = m_FacebookFriendInfoList.Count;
        int perPageCnt = m_FacebookFriendContentList.Count;
        // This is ceiling division. For example, 13 friends with 6 rows gives 13 / 6 = 2, and the
        // remainder of 1 adds a third page. With no friends the result is 0, and
        // RefreshFacebookPage raises it to 1.
        m_FacebookMaxPage = userCntSum / perPageCnt;
        if (m_FacebookFriendInfoList.Count % perPageCnt > 0)
            ++m_FacebookMaxPage;    // 꽉차지 않은 페이지는 +1.

        // 1페이지를 보여준다.
        m_FacebookCurPage = 1;
        RefreshFacebookPage(false, true);
    }

}
