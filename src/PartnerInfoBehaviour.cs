/*
 * Shows whether a partner is a friend or an adventurer, and how many points they give. SetInfo
 * sets the icon, colour and texts and starts an alpha ping-pong tween; each ping-pong callback
 * flips the label between the state text and the points text.
 */
using UnityEngine;

public class PartnerInfoBehaviour : MonoBehaviour
{
    public UISprite m_Icon;
    public UILabel m_Label;

    string m_StateStr;
    string m_FPStr;
    bool m_PingPongFlag = false;

    public void SetInfo(bool isFriend)
    {
        if (isFriend == true)
        {
            m_Icon.spriteName = "global_icon_friend";
            m_StateStr = SingletonBehaviour<DBManager>.Instance.GetText("ui_friend_friend");
            m_FPStr = "+10 Point";

            // Colour channels are given as 0–255 values divided by 255 to get Unity's 0–1 range.
            m_Label.color = new Color(254.0f / 255.0f, 199.0f / 255.0f, 68.0f / 255.0f);
        }
        else
        {
            m_Icon.spriteName = "global_icon_adventurer";
            m_StateStr = SingletonBehaviour<DBManager>.Instance.GetText("ui_friend_adventurer");
            m_FPStr = "+5 Point";

            m_Label.color = new Color(215.0f / 255.0f, 215.0f / 255.0f, 215.0f / 255.0f);
        }

        m_Label.text = m_StateStr;

        var pingPong = m_Label.GetComponent<TweenAlpha>();
        pingPong.onPingPonged = OnPingPonged;
        // Cleared so the first ping-pong always switches to the points text.
        m_PingPongFlag = false;
        pingPong.Play(true);
        pingPong.Reset();
    }

    void OnPingPonged(UITweener tween)
    {
        m_Label.text = m_PingPongFlag == true ? m_StateStr : m_FPStr;
        m_PingPongFlag = !m_PingPongFlag;
    }
}
