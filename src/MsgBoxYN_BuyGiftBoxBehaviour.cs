/*
 * Shows a purchase box for a gift box, with the store price on the yes button, and opens it only
 * after the in-app purchase manager confirms it is initialized. Yes buys the product directly, or
 * for guests first offers a choice between buying anyway and binding the account.
 */
using UnityEngine;
public class MsgBoxYN_BuyGiftBoxBehaviour : MsgBoxYNBehaviour
{
	public UISprite m_GateKeeperSpr;

	public GameObject m_LebiBalanceObj;
	public UILabel m_LebiBalanceValueLabel;

	crystal m_GiftInfo;
	string m_strPrice;

	public void Open()
	{
		SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.CheckInitialized(ConfirmOpen);
	}

	void ConfirmOpen()
	{
		// The record is used without a null check, so GetPurchaseCashGiftBox must return one
		// whenever this box opens.
		m_GiftInfo = SingletonBehaviour<DBManager>.Instance.GetPurchaseCashGiftBox();
		m_strPrice = UIUtil.GetPriceText(m_GiftInfo.crystal_id);

		UIUtil.SetLebiBalance(m_LebiBalanceObj, m_LebiBalanceValueLabel);
		Open(OnBuyGiftBox, "ui_giftbox_title", null, m_strPrice, "ms_ui_close");
	}

	void Start()
	{
		// The thumbnail is set once in Start, not on each opening.
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_GateKeeperSpr, SingletonBehaviour<DBManager>.Instance.GetCharacter(10901));
	}
	
	void OnBuyGiftBox()
	{
		string pid = m_GiftInfo.product_id;
		Debug.Log(string.Format("GiftBox PID - {0}", pid));
		if (SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest)
		{
			MsgBoxManager.Instance.MsgBox2Btn_hub.Open(SingletonBehaviour<DBManager>.Instance.GetText("ui_hub_select_contents_title"),
				SingletonBehaviour<DBManager>.Instance.GetText("login_guest_purchase"), 
				SingletonBehaviour<DBManager>.Instance.GetText("ui_match_ui_continue"), 
				SingletonBehaviour<DBManager>.Instance.GetText("login_galrarex_hub_title"),
				delegate () { SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.BuyItem(pid); },
				delegate () { SingletonBehaviour<NetworkManager>.Instance.HubGuestBind(); } ) ;
		}
		else
		{
			SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.BuyItem(pid);
		}
	}
}
