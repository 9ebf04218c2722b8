/*
 * Displays one forum post row from a BBSData. Assigning BBSData calls RefreshInfo, which lays out
 * either a short MORE/NOMORE row or a full post row. It then sizes the background and collider to
 * the computed height and caches the ForumPanel targeted by the row's UIButtonMessage. Delete and
 * recommend clicks pass the row's BBSData to that panel and depend on a BBSData having been
 * assigned first.
 */
using System;
using System.Globalization;

using UnityEngine;

public class ForumListItem : MonoBehaviour
{
    const ushort MAX_RECCOMEND_CNT = 9999;

    public GameObject m_ContentP;
    public GameObject m_EndContentP;
    public UISprite m_Bg;
    
    public GameObject m_BestIconObj;
    public UISprite m_CharIcon;
    public GameObject m_DelBtnObj;
    public UILabel m_NicknameLabel;
    public UILabel m_RankLabel;
    public UILabel m_DescLabel;
    public UILabel m_ReccLabel;
    public UILabel m_MoreLabel;
    public UILabel m_DateLabel;
    public UIButtonMessage m_DelBtn;
    public UIButtonMessage m_ReccomendBtn;

    private ForumPanel m_PanelTarget;

    //Accessors
    private BBSData m_BBS;
    public BBSData BBSData
    {
        get { return this.m_BBS; }
        set
        {
            this.m_BBS = value;
            RefreshInfo();
        }
    }

    public void RefreshInfo()
    {
        float Height = 0;

        // A ListType equal to 0 gets a background at 0.4 alpha; any other value is transparent.
        this.m_Bg.alpha = (this.BBSData.ListType == 0) ? 0.4f : 0f;

        if (this.BBSData.DataType == eBBSDataType.MORE || this.BBSData.DataType == eBBSDataType.NOMORE)
        {
            m_ContentP.SetActive(false);
            m_EndContentP.SetActive(true);

            m_MoreLabel.text = this.BBSData.Message;

            Height = 50;
        }
        else
        {
            m_ContentP.SetActive(true);
            m_EndContentP.SetActive(false);

            this.m_BestIconObj.SetActive(this.BBSData.DataType == eBBSDataType.BEST);

            ResourceManager.Instance.SetCharThumbnailImgSpr(m_CharIcon, new InvenCard((long)0, this.BBSData.AceCardID, (ushort)1, 0, 0, 0, 0, 0, 0, 0, null, null, 0, 0, 0));
            // The delete button appears only when the post's account matches the current user
            // handle.
            this.m_DelBtnObj.SetActive(this.BBSData.AccountSID == PlayerAssetManager.Instance.AssetInfo.UserHandle);
            this.m_NicknameLabel.text = this.BBSData.Nickname;
            this.m_RankLabel.text = String.Format(DBManager.Instance.GetText("ui_friend_rank"), this.BBSData.Rank);
            this.m_DescLabel.text = this.BBSData.Message;
            // Counts above 9999 show as "9999+".
            this.m_ReccLabel.text = (this.BBSData.ReccomendCnt > MAX_RECCOMEND_CNT) ? MAX_RECCOMEND_CNT + ("+") : ((int)(this.BBSData.ReccomendCnt)).ToString();

            DateTime dt = DateTime.MinValue;
            // A +09:00 offset is appended before parsing, so the result is converted to the
            // device's local time. If parsing fails, dt stays DateTime.MinValue.
            DateTime.TryParseExact(BBSData.RegistDate + " +09:00", "yyyy-MM-dd HH:mm:ss zzz", CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.None, out dt);
            this.m_DateLabel.text = dt.ToString("yyyy-MM-dd HH:mm");

            // The rounded relativeSize.y is used as a line count, so three lines give 65 + 39 =
            // 104. The best icon then sits at +52 and the date at -52, the top and bottom edges.
            Height = 65f + (Mathf.Round(this.m_DescLabel.relativeSize.y) * 13);

            Vector3 ViscPos = this.m_BestIconObj.transform.localPosition;
            ViscPos.y = Height * 0.5f;
            this.m_BestIconObj.transform.localPosition = ViscPos;

            ViscPos = this.m_DateLabel.transform.localPosition;
            ViscPos.y = Height * -0.5f;
            this.m_DateLabel.transform.localPosition = ViscPos;
        }

        Vector3 ScalePos = this.m_Bg.transform.localScale;
        ScalePos.y = Height;
        this.m_Bg.transform.localScale = ScalePos;
        // The collider is 895 wide, with its height following the row height.
        this.gameObject.GetComponent<BoxCollider>().size = new Vector3(895f, Height, 0f);

        this.m_PanelTarget = this.gameObject.GetComponent<UIButtonMessage>().target.GetComponent<ForumPanel>();
    }

    private void OnClickDelBtn(GameObject obj)
    {
        m_PanelTarget.OnClickDelBtn(this.BBSData);
    }

    private void OnClickReccomendBtn(GameObject obj)
    {
        m_PanelTarget.OnClickReccomendBtn(this.BBSData);
    }


}
