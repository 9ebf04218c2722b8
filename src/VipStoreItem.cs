using UnityEngine;

/// <summary>
/// One category button of the premium store: shows the category's name, price and the purchases
/// left this term, and hands a click on to the store popup.
/// </summary>
public class VipStoreItem : MonoBehaviour
{
	/// <summary>
	/// The Vipstore category this button sells (Vipstores table key).
	/// </summary>
	public int m_Index;

	public UILabel m_NameLabel;

	public UILabel m_CostLabel;

	public UILabel m_RemainCntLabel;

	public UIButton m_BuyBtn;

	private int m_RemainCnt;

	private void OnEnable()
	{
		Vipstore vipStore = DBManager.Instance.GetVipStore(this.m_Index);
		if (vipStore != null)
		{
			this.m_NameLabel.text = DBManager.Instance.GetText(vipStore.Vip_category_name_Symbol);
			this.m_CostLabel.text = vipStore.Vip_cost.ToString();
		}
		this.UpdateRemainCnt(Singleton<CashPriceManager>.Instance.GetVipRemainBuyableCnt(this.m_Index));
	}

	public void UpdateRemainCnt(int remainCnt)
	{
		this.m_RemainCnt = remainCnt;
		Singleton<CashPriceManager>.Instance.VipRemainBuyableCntDic[this.m_Index] = remainCnt;
		this.m_RemainCntLabel.text = remainCnt.ToString();
		this.m_BuyBtn.isEnabled = (remainCnt > 0);
	}

	private void OnClickBuyBtn()
	{
		// A category sold out for this term takes no more clicks.
		if (this.m_RemainCnt <= 0 || MenuMain.instance == null || MenuMain.instance.MsgBoxVipStore == null)
		{
			return;
		}
		MenuMain.instance.MsgBoxVipStore.OnClickBuyBtn(this.m_Index);
	}
}
