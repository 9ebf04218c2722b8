using UnityEngine;

public class GoldListItem : MonoBehaviour {
	/// <summary>
	/// Only the notice text shows this value; the sale price is computed separately with 0.8.
	/// </summary>
	public const int SaleEventPercent = 20; // 20%

	/// <summary> 갯수 </summary>
	public UILabel m_LabelCount;
	/// <summary> 가격 </summary>
	public UILabel m_LabelCost;
	/// <summary> 신 구분하는 아이콘 </summary>
	public UISprite m_IconGold;
	/// <summary> 보너스 수량 패런트 </summary>
	public Transform m_ParentBonus;
	/// <summary> 이벤트 오브젝트 </summary>
	public GameObject m_SaleEventObj;
	/// <summary> 이벤트 공지 라벨 </summary>
	public UILabel m_SaleEventNoticeLabel;
	/// <summary> 이벤트 적용 가격 라벨 </summary>
	public UILabel m_SaleEventOriginPriceLabel;

	/// <summary> 금의 정보 </summary>
	private Gold	m_Info;
	private int		m_Price;

	/// <summary>  데이터 지정 </summary>
	public void SetData(Gold GoldData, bool bSaleEvent)
	{
		m_Info				= GoldData;
		// Truncates toward zero, for example 1999 becomes 1599.
		m_Price				= bSaleEvent? (int)(GoldData.Gold_price*0.8f) : GoldData.Gold_price;
		m_LabelCount.text	= UIUtil.ConvertToNumStrWithComma(GoldData.Gold_number);
		m_LabelCost.text	= string.Format(SingletonBehaviour<DBManager>.Instance.GetText("dailyevent_reward3"), UIUtil.ConvertToNumStrWithComma(m_Price));
		m_IconGold.spriteName = Singleton<ResourceManager>.Instance.GetGoldSprName(GoldData.Gold_id);

		// The bonus group is always hidden.
		bool bBonus			= false;
		m_ParentBonus.gameObject.SetActive(bBonus);

		m_SaleEventObj.SetActive(bSaleEvent);
		if (bSaleEvent)
		{
			m_SaleEventNoticeLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_cashshop_gold_sale"), SaleEventPercent);
			m_SaleEventOriginPriceLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("dailyevent_reward3"), UIUtil.ConvertToNumStrWithComma(GoldData.Gold_price));
		}

		Singleton<ResourceManager>.Instance.SetSpriteOriginScale(m_IconGold);
	}

	/// <summary> 구입 버튼 누름 </summary>
	private void OnClickBuyBtn()
	{
		// Checks against the discounted price when a sale is on.
		if (SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Cash < m_Price)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, 
				"ui_cashshop_gold_buy",
				"ui_cashshop_gold_fail");
			return;
		}

		MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyGold(m_Info);
	}
}
