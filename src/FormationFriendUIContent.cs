/*
 * Card slot whose frame sprite marks a hero or friend card. Setting CardInfo first runs Start's
 * one-time label clearing if Unity hasn't run it yet.
 */
using UnityEngine;

public class FormationFriendUIContent : CardListUIContent
{
    public UISprite m_Frame;

    bool m_IsStarted = false;

    public override InvenCard CardInfo
    {
        set
        {
            if (!m_IsStarted)
            {
                Start();
            }
            base.CardInfo = value;
        }
    }

    public bool IsHero
    {
        // Hero status is read back from the frame's sprite name itself.
        get { return m_Frame.spriteName == "thumbFrame_hero"; }
        set { m_Frame.spriteName = value ? "thumbFrame_hero" : "thumbFrame_friend"; }
    }

    private void Start()
    {
        if (m_IsStarted == false)
        {
            m_IsStarted = true;
            PrintText(string.Empty);
        }
    }
}
