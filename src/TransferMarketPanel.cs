using UnityEngine;

/// <summary>
/// The transfer market page of the management screen. The normal market lists the cards and
/// stones the server offers for GP (SC_TransferUpdate, five slots, unopened slots locked); the
/// event market lists the event scout cards bought with boss points (SC_EventScoutInfo, six slots).
/// Each slot is a MenuFriendListItem, which sends the buy / open-slot requests itself.
/// </summary>
public class TransferMarketPanel : MonoBehaviour
{
	public enum eTransferMarketType
	{
		NORMAL,
		EVENT
	}

	public StoneCollectionPopupBehaviour m_StonePopup;

	public MenuFriendListItem[] m_Slots;

	public UILabel m_ReloadFreeLabel;

	public UILabel m_RemainTimeLabel;

	public eTransferMarketType MarketType { get; private set; }

	private System.DateTime m_EndTime;

	private int m_ReloadFree;

	/// <summary>
	/// Shows or hides the page. Opening asks the server for the chosen market's slots; bRefresh
	/// marks a page that was already loaded and is only shown again.
	/// </summary>
	public void Open(bool flag, eTransferMarketType marketType, bool bRefresh = false)
	{
		NetworkManager net = SingletonBehaviour<NetworkManager>.Instance;
		if (!flag)
		{
			net.DeregMsgReceiver(MSG_COMMAND.SC_TRANSFER_UPDATE, this);
			net.DeregMsgReceiver(MSG_COMMAND.SC_EVENT_SCOUT_INFO, this);
			gameObject.SetActive(false);
			return;
		}

		MarketType = marketType;
		gameObject.SetActive(true);
		if (bRefresh)
			ClearSlots();

		// Both receivers stay registered while the page is open: a purchase on either market is
		// followed by the server's new list.
		net.RegMsgReceiver(MSG_COMMAND.SC_TRANSFER_UPDATE, this);
		net.RegMsgReceiver(MSG_COMMAND.SC_EVENT_SCOUT_INFO, this);
		if (marketType == eTransferMarketType.EVENT)
			net.ReqSendMsg(new CS_EventScoutInfo());
		else
			net.ReqSendMsg(new CS_TransferMarket());
	}

	private void ClearSlots()
	{
		for (int i = 0; i < m_Slots.Length; i++)
			m_Slots[i].gameObject.SetActive(false);
	}

	void OnRecv_SC_TransferUpdate(SC_TransferUpdate msg)
	{
		if (MarketType != eTransferMarketType.NORMAL)
			return;

		m_EndTime = System.DateTime.Now.AddSeconds(msg.remain_second);
		m_ReloadFree = msg.reload_free;
		m_ReloadFreeLabel.text = msg.reload_free.ToString();

		// Slots below msg.slot are open; the first closed one can be bought, the rest stay locked.
		for (int i = 0; i < m_Slots.Length; i++)
		{
			MenuFriendListItem slot = m_Slots[i];
			slot.gameObject.SetActive(true);
			Transfer transfer = (i < msg.transfer_id.Length) ? DBManager.Instance.GetTransfer(msg.transfer_id[i]) : null;

			if (i >= msg.slot)
				slot.InitTransferMarketSlot(i, eTransferMarketSlotState.LOCK, null, null, 0, i == msg.slot);
			else if (transfer == null)
				slot.InitTransferMarketSlot(i, eTransferMarketSlotState.EMPTY, null);
			else if (transfer.Trans_Type_Enum == eTransType.SPIRIT_STONE)
				slot.InitTransferMarketSlot(i, eTransferMarketSlotState.AVAILABLE, null, new SpiritStone(0L, transfer.Trans_CardID, 1, false), transfer.Trans_Price);
			else
				slot.InitTransferMarketSlot(i, eTransferMarketSlotState.AVAILABLE, new InvenCard(0L, transfer.Trans_CardID, 1), null, transfer.Trans_Price);
		}
	}

	void OnRecv_SC_EventScoutInfo(SC_EventScoutInfo msg)
	{
		SingletonBehaviour<PlayerAssetManager>.Instance.IsBossOpen = msg.isOpen;
		SingletonBehaviour<PlayerAssetManager>.Instance.BossPointIcon = msg.icon;
		if (MarketType != eTransferMarketType.EVENT)
			return;

		m_EndTime = System.DateTime.Now.AddSeconds(msg.remain_second);

		for (int i = 0; i < m_Slots.Length; i++)
		{
			MenuFriendListItem slot = m_Slots[i];
			slot.gameObject.SetActive(true);
			if (i >= msg.list.Length || msg.list[i].card_id == 0 || !msg.isOpen)
				slot.InitTransferMarketSlot(i, eTransferMarketSlotState.EMPTY_EVENT, null);
			else
				slot.InitTransferMarketSlot(i, eTransferMarketSlotState.AVAILABLE_EVENT, new InvenCard(0L, msg.list[i].card_id, 1), null, msg.list[i].price, false, msg.list[i].remain_count);
		}
	}

	void FixedUpdate()
	{
		m_RemainTimeLabel.text = UIUtil.ConvertToRemainTimeForReset(m_EndTime);
	}

	/// <summary>
	/// New offers for the normal market: free while reloads remain, otherwise paid.
	/// </summary>
	void OnClickReloadBtn()
	{
		MsgBoxManager.Instance.MsgBoxYN.Open(OnConfirmReload, "ui_transfer_reset_title", "ui_transfer_reset");
	}

	void OnConfirmReload()
	{
		CS_TransferReload req = new CS_TransferReload();
		req.usetype = (m_ReloadFree > 0) ? 0 : 1;
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(req);
	}

	void OnClickCloseBtn()
	{
		if (MenuMain.instance != null)
			MenuMain.instance.onGotoBack();
		else
			Open(false, MarketType);
	}
}
