/*
 * Fills one cash shop row from a BasicCash record and opens the purchase confirmation for that
 * record when its buy button is clicked.
 */
using UnityEngine;

public class CashListItem : MonoBehaviour
{
    public UILabel m_CntLabel;
    public UISprite m_CashIcon;
    public UILabel m_CostLabel;

    public Transform m_ParentBonus;

    public UILabel m_DimensionStoneCntLabel;

    private BasicCash m_Info;

    public void SetData(BasicCash data)
    {
        m_Info = data;

        // The count label shows the base stones only; the optional total label below adds the
        // bonus.
        m_CntLabel.text = data.stone.ToString();

        m_CostLabel.text = UIUtil.GetPriceText(data.id);                

        m_CashIcon.spriteName = Singleton<ResourceManager>.Instance.GetCashSprName( data.id );        

        if (m_DimensionStoneCntLabel != null)
        {            
            UIUtil.SetDimensionStoneCnt(data.stone + data.bonus, m_DimensionStoneCntLabel);
        }
        
        // The bonus row appears only for a non-zero bonus. For example, 100 stones with a bonus of
        // 20 shows 100, a total of 120 and the bonus text with 20.
        bool boolBonus = (data.bonus != 0 ? true : false);
        m_ParentBonus.gameObject.SetActive( boolBonus );
        if (boolBonus)
        {
            UILabel label = (UILabel)m_ParentBonus.Find("LabelAdd1").GetComponent<UILabel>();
            label.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_cashshop_chrono_add_2"), data.bonus);            
        }
        
        // The icon is rescaled after its sprite name is set.
        Singleton<ResourceManager>.Instance.SetSpriteOriginScale(m_CashIcon);
    }

    void OnClickBuyBtn()
    {
        MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyCash(m_Info);
    }
}
