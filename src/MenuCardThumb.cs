/*
 * Two thumbnail variants for the match lineup override the base Init. Each copies the card data
 * and flags into the base fields, draws the character thumbnail, and shows a weather-immunity
 * marker when the card's character is immune to the match weather. The user variant shows the ace
 * mark and drops its friend animation reference. The friend variant drops the ace mark reference
 * instead and drives a notice label from its entrance animation.
 */
using UnityEngine;

/// <summary>
/// 카드의 썸네일 포지션.
/// </summary>
public class MenuCardThumb : MenuCardThumbBase
{    
    /**  썸네일 초기화.
      @param InvenCardData 카드 정보
      @return none  */
    public override void Init(InvenCard InvenCardData, int pos, int nIdx, bool bAce, bool friend, bool bUser, eWEATHER eMatchWeather, bool bForum = true)
    {
        m_InvenCard     = InvenCardData;
        m_nPos          = pos;
        m_nIndex        = nIdx;
        m_bAce          = bAce;
        m_bFriend       = friend;
        m_bUser         = bUser;
        m_bForum        = bForum;

        AceMarkObject.SetActive(m_bAce);
        FriendLineAni   = null;

        ResourceManager.Instance.SetCharThumbnailImgSpr(SprTexCard.GetComponent<UISprite>(), m_InvenCard, true);

        bool isImmunity = MatchManager.Instance.IsWeatherImmunity(m_InvenCard.CharInfo, eMatchWeather);
        ParentWeatherImmunity.gameObject.SetActive(isImmunity);
        // The immunity icon is set from the match weather whether or not the marker above is
        // shown, e.g. weather value 2 gives weatherCon_2.
        SprWeatherImmunity.spriteName = string.Format("weatherCon_{0}", (int)eMatchWeather);
    }
}

/// <summary>
/// 친구카드의 썸네일 포지션.
/// </summary>
public class MenuCardThumbFriend : MenuCardThumbBase
{
    public GameObject m_NoticeLabelObj;


    /**  썸네일 초기화.
      @param InvenCardData 카드 정보
      @return none  */
    public override void Init(InvenCard InvenCardData, int pos, int nIdx, bool bAce, bool friend, bool bUser, eWEATHER eMatchWeather, bool bForum = true)
    {
        m_InvenCard = InvenCardData;
        m_nPos = pos;
        m_nIndex = nIdx;
        m_bAce = bAce;
        m_bFriend = friend;
        m_bUser = bUser;
        m_bForum = bForum;

        AceMarkObject = null;

        m_NoticeLabelObj.gameObject.SetActive(true);

        // Frame events are added only while the animation has none, so running Init again on a
        // reused thumbnail does not stack duplicates. Frame 4 hides the notice label and frame 7
        // shows it again.
        if (FriendLineAni.GetFrameEventCnt() == 0)
        {
            FriendLineAni.SetFrameEvent(4, () => { m_NoticeLabelObj.gameObject.SetActive(false); });
            FriendLineAni.SetFrameEvent(7, () => { m_NoticeLabelObj.gameObject.SetActive(true); });
        }
        // Restarts the entrance animation each time Init runs, after the label has been made
        // visible above.
        FriendLineAni.Reset();

        ResourceManager.Instance.SetCharThumbnailImgSpr(SprTexCard.GetComponent<UISprite>(), m_InvenCard, true);

        bool isImmunity = MatchManager.Instance.IsWeatherImmunity(m_InvenCard.CharInfo, eMatchWeather);
        ParentWeatherImmunity.gameObject.SetActive(isImmunity);
        SprWeatherImmunity.spriteName = string.Format("weatherCon_{0}", (int)eMatchWeather);
    }
}
