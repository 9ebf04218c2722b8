/*
 * Shows the ten-pull price for the tab type that GachaSceneTab sets before activation. The rare
 * tab shows the cash icon with 300 in blue; the friend tab shows the friend icon with 2000 in
 * green. Both setups write the same value label, so OnEnable turns the other set off first and the
 * chosen one on last.
 */
using UnityEngine;

public class RareGacha10Layout : MonoBehaviour
{   
    public GachaSceneTab.eTabType m_TabType;
    public GameObject m_CashIconObj;
    public GameObject m_FriendIconObj;
    public GameObject m_NormalTitleObj;
    public GameObject m_FriendTitleObj;
    public UILabel m_ValueLabel;

    /// <summary>
    /// Colour channels are 0-255 values scaled to 0-1.
    /// </summary>
    static Color CashColor = new Color(112 / 255f, 165 / 255f, 254 / 255f);
    static Color FriendColor = new Color(203 / 255f, 254 / 255f, 0 / 255f);

    void OnEnable()
    {
        if (m_TabType == GachaSceneTab.eTabType.RARE)
        {
            FriendOnOff(false);
            NormalCashOnOff(true);
        }
        else
        {
            NormalCashOnOff(false);
            FriendOnOff(true);
        }
    }

    void FriendOnOff(bool flag)
    {           
        if (flag)
        {
            m_FriendIconObj.SetActive(true);
            m_FriendTitleObj.SetActive(true);
            m_ValueLabel.text = (GachaSceneTab.GachaFPCost * 10).ToString();
            m_ValueLabel.color = FriendColor;
        }
        else
        {
            m_FriendIconObj.SetActive(false);
            m_FriendTitleObj.SetActive(false);
        }
    }

    void NormalCashOnOff(bool flag)
    {
        if (flag)
        {
            m_CashIconObj.SetActive(true);
            m_NormalTitleObj.SetActive(true);
            m_ValueLabel.text = (GachaSceneTab.GachaCashCost * 10).ToString();
            m_ValueLabel.color = CashColor;
        }
        else
        {
            m_CashIconObj.SetActive(false);
            m_NormalTitleObj.SetActive(false);
        }
    }
}
