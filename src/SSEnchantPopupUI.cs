/*
 * Shows a slide-in detail box for one spirit stone, where the player can equip, replace, favorite,
 * enchant or deterministically enchant it with material cards. Open stores the stone, card, slot
 * and callbacks, and RefreshBtns then picks which button groups appear and lays them out. Close
 * slides the box away and fires the close callbacks. Buttons send requests through NetworkManager,
 * and where a reply is handled here the receiver is registered before sending and deregistered in
 * the handler. Enchant replies go through OnRecvEnchant, which locks input and plays an effect;
 * RefreshTop and EffectEnd then update the view and unlock it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SSEnchantPopupUI : MonoBehaviour
{
	public GameObject m_BoxObj;

	/// <summary>
	/// Resting positions for the box when it opens on the right or on the left; Open starts the
	/// slide 700 units further out on that same side.
	/// </summary>
	public Vector3 m_BoxPosAtRight = new Vector3(0f, 0f, 0f);
	public Vector3 m_BoxPosAtLeft = new Vector3(0f, 0f, 0f);

	public GameObject m_Enchant;
	public UIButton m_EnchantBtn;
	public UIButton m_DefEnchantPopupBtn;
	public UILabel m_EnchantBtnLabel;
	public UILabel m_DefEnchantPopupBtnLabel;
	public UILabel m_EnchantDesc;
	public UILabel m_EnchantGold;

	public GameObject m_Equip;
	public UIButton m_EquipBtn;
	public UIButton m_UnEquipBtn;

	public SpiritStoneBehaviour m_StoneContent;

	public UISprite m_FavoriteBtnSpr;

	public SpiritStoneListUI m_StoneListUI;

	/// <summary>
	/// Set by Init so the message-box lookup and the inventory request run only on the first Open.
	/// </summary>
	bool m_IsInit = false;
	SpiritStone m_StoneInfo = null;
	InvenCard m_CardInfo = null;
	/// <summary>
	/// Slot of m_CardInfo that equip and replace act on; it keeps its previous value when Open gets
	/// a null slot index.
	/// </summary>
	int m_SlotIdx = 0;
	bool m_CanEnchant = false;
	Vector3 m_ContentOriginPos;
	System.Action m_OnSuccessCloseFunc = null;
	System.Action m_OnCloseFunc = null;
	System.Action m_OnReplaceFunc = null;
	System.Action<SpiritStone> m_OnRefesh = null;

	public GameObject m_DefPopupObj;
	public GameObject m_DefPopupBg;
	public Vector3 m_DefPopupAtRight = new Vector3(0f, 0f, 0f);
	public Vector3 m_DefPopupAtLeft = new Vector3(0f, 0f, 0f);

	public List<DefiniteEnchantItem> m_DefPopupCurs = new List<DefiniteEnchantItem>();
	public List<DefiniteEnchantItem> m_DefPopupFull = new List<DefiniteEnchantItem>();
	public List<UISprite> m_OwnDefMats = new List<UISprite>();
	public List<UILabel> m_OwnDefMatCnts = new List<UILabel>();
	/// <summary>
	/// Horizontal offsets for m_DefPopupCurParent, indexed by the number of active m_DefPopupCurs
	/// items minus one; for example, two active items give index 1 and x = -75.
	/// </summary>
	float[] m_DefCurPoss = new float[] {0, -75, -130};

	public GameObject m_DefPopupInfoPopupObj;

	public MsgBoxYNBehaviour m_MsgBoxYN;
	public MsgBoxYNBehaviour m_MsgBoxNotice;

	public static SSEnchantPopupUI Instance { get; private set; }

	bool IsCanSkipEnchantResultPerform { get; set; }

	public bool IsOpened { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject(this);
	}

	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject(this);

		NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_CARD_LOCK, this);
	}

	void Init()
	{
		if (m_IsInit == false)
		{
			if (m_MsgBoxYN == null)
				m_MsgBoxYN = MsgBoxManager.Instance.MsgBoxYN;
			if (m_MsgBoxNotice == null)
				m_MsgBoxNotice = MsgBoxManager.Instance.MsgBoxNotice;

			// Asks the server for the item list only while the spirit-stone inventory is not yet
			// filled; the reply is handled outside this class.
			if (Singleton<SpiritStoneInventory>.Instance.IsInit == false)
			{
				CS_Item_List send = new CS_Item_List();
				NetworkManager.Instance.ReqSendMsg(send);
			}

			m_IsInit = true;
		}
	}

	public void Open(SpiritStone stone, System.Action<SpiritStone> refresh, bool isRight = true,
		InvenCard card = null, int? slotIdx = null, bool canEnchant = false,
		System.Action onReplaceFunc = null,
		System.Action onSuccessCloseFunc = null,
		System.Action onCloseFunc = null)
	{
		// Init runs before the null check, so even a call with no stone does the first-time setup.
		Init();

		if (stone == null)
			return;

		// Only the slide-in, the side popup reset and the sound are gated here; calling Open while
		// already open just swaps in the new stone, callbacks and buttons.
		if (IsOpened == false || gameObject.activeSelf == false)
		{
			IsOpened = true;

			// The collider blocks input while the box slides in, and the tween's onFinished turns
			// it off again.
			collider.enabled = true;

			TweenPosition tp = m_BoxObj.GetComponent<TweenPosition>();
			tp.onFinished = (UITweener tw) =>
			{
				collider.enabled = false;
			};
			tp.to = isRight ? m_BoxPosAtRight : m_BoxPosAtLeft; 
			// Example: a right-side x of 100 gives a start x of 800, so the box enters from beyond
			// the right edge.
			float offPosX = isRight ? m_BoxPosAtRight.x + 700f : m_BoxPosAtLeft.x - 700f;
			tp.from.x = offPosX;
			tp.position = tp.from;

			tp.Play(true);
			tp.Reset();

			tp = m_DefPopupObj.GetComponent<TweenPosition>();
			// The deterministic-enchant popup is placed using the position for the opposite side
			// and starts hidden along with its background.
			tp.from = isRight ? m_DefPopupAtLeft : m_DefPopupAtRight;
			tp.to.x = isRight ? m_DefPopupAtLeft.x : m_DefPopupAtRight.x;
			m_DefPopupObj.transform.localPosition = tp.from;
			m_DefPopupObj.SetActive(false);
			m_DefPopupBg.SetActive(false);

			CSoundManager.Instance.PlaySound("snd_info_open", true);

			gameObject.SetActive(true);
		}

		m_OnRefesh = refresh;
		m_StoneInfo = stone;
		m_StoneContent.StoneInfo = stone;

		RefreshFavoriteBtnSpr();

		m_OnSuccessCloseFunc = onSuccessCloseFunc;
		m_OnCloseFunc = onCloseFunc;
		m_OnReplaceFunc = onReplaceFunc;
		m_CardInfo = card;
		m_CanEnchant = canEnchant;

		m_UniqueGetInfoPopupObj.SetActive(false);

		// A null slot index leaves m_SlotIdx from the earlier call.
		if (slotIdx != null)
			m_SlotIdx = slotIdx.Value;

		RefreshBtns();
	}

	/// <summary>
	/// One visible group is centred at x = 0, and two groups go to x = -162 (equip) and x = 55
	/// (enchant); posTarget ends up as the last group enabled, which is the only one when the count
	/// is 1.
	/// </summary>
	void RefreshBtns()
	{
		int btnCnt = 0;
		GameObject posTarget = null;

		if (m_CardInfo != null)
		{
			// The unequip-side button shows when a replace callback exists or the slot already
			// holds a stone; otherwise the equip button shows.
			if (m_OnReplaceFunc != null || m_CardInfo.GetSpiritStone(m_SlotIdx) != null)
			{
				m_UnEquipBtn.gameObject.SetActive(true);
				m_EquipBtn.gameObject.SetActive(false);
			}
			else
			{
				m_EquipBtn.gameObject.SetActive(true);
				m_UnEquipBtn.gameObject.SetActive(false);
			}

			++btnCnt;
			posTarget = m_Equip;
		}
		else
		{
			m_EquipBtn.gameObject.SetActive(false);
			m_UnEquipBtn.gameObject.SetActive(false);
		}

		if (m_CanEnchant)
		{
			ActiveEnchantBtn();

			m_Enchant.gameObject.SetActive(true);
			++btnCnt;
			posTarget = m_Enchant;
		}
		else
		{
			m_Enchant.gameObject.SetActive(false);
		}
	
		if (btnCnt == 1)
		{
			Vector3 pos = posTarget.transform.localPosition;
			pos.x = 0f;
			posTarget.transform.localPosition = pos;
		}
		else if (btnCnt == 2)
		{
			Vector3 pos = m_Equip.gameObject.transform.localPosition;
			pos.x = -162f;
			m_Equip.gameObject.transform.localPosition = pos;

			pos = m_Enchant.gameObject.transform.localPosition;
			pos.x = 55f;
			m_Enchant.gameObject.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Called from RefreshBtns and again from EffectEnd, so labels, cost and button states follow
	/// the stone's new level after each enchant; at max level the description and cost are blank
	/// and both buttons are disabled.
	/// </summary>
	void ActiveEnchantBtn()
	{
		m_EnchantBtnLabel.text = DBManager.Instance.GetText("ui_item_select_bt_enchant");
		m_DefEnchantPopupBtnLabel.text = DBManager.Instance.GetText("ui_item_justenc");

		string descTbl = null;
		// The extra description appears when (Lv - 1) % 3 == 2, that is at levels 3, 6, 9 and so
		// on, as long as the stone is not at max level.
		if (!m_StoneInfo.IsMaxLv && (m_StoneInfo.Lv - 1) % 3 == 2)
			descTbl = m_StoneInfo.ItemInfo.IsUnique || m_StoneInfo.ItemInfo.It_Evolution == 0 ?
				"ui_item_select_3_enc_info_unique" :
				"ui_item_select_3_enc_info";

		m_EnchantDesc.text = descTbl == null ? string.Empty : DBManager.Instance.GetText(descTbl);

		// The cost text is filled with the player's current gold and the enchant price, both
		// comma-grouped.
		m_EnchantGold.text = !m_StoneInfo.IsMaxLv ?
			string.Format(DBManager.Instance.GetText("ui_item_select_enc_cost"),
			UIUtil.ConvertToNumStrWithComma(PlayerAssetManager.Instance.Gold),
			UIUtil.ConvertToNumStrWithComma(NumValCalculator.CalcSpiritStoneEnchantPrice(m_StoneInfo))) : string.Empty;

		m_EnchantBtn.SetEnableWithLabel(!m_StoneInfo.IsMaxLv);
		m_DefEnchantPopupBtn.SetEnableWithLabel(!m_StoneInfo.IsMaxLv);

		// If the deterministic popup is open, it slides away at max level; otherwise its material
		// counts and current steps are rebuilt.
		if (m_DefPopupObj.activeSelf)
		{
			if (m_StoneInfo.IsMaxLv)
			{
				TweenPosition tp = m_DefPopupObj.GetComponent<TweenPosition>();
				tp.onFinished = (tw) =>
				{
					m_DefPopupObj.SetActive(false);
					m_DefPopupBg.SetActive(false);
				};
				tp.Play(false);
			}
			else
			{
				SetOwnMats();
				SetDefEnchantCurItem();
			}
		}
	}

	void RefreshFavoriteBtnSpr()
	{
		m_FavoriteBtnSpr.spriteName = m_StoneInfo.Favorite ? "icon_like_on" : "icon_like_off";
	}

	/// <summary>
	/// bCallOnCloseFunc gates only m_OnSuccessCloseFunc, while m_OnCloseFunc runs whenever it is
	/// set. bImmediately hides the box without the tween. Each callback is cleared after it runs,
	/// so it fires at most once per Open.
	/// </summary>
	public void Close(bool bCallOnCloseFunc = true, bool bImmediately = false)
	{
		IsOpened = false;

		if (bImmediately)
		{
			gameObject.SetActive(false);
		}
		else
		{
			collider.enabled = true;

			TweenPosition tp = m_BoxObj.GetComponent<TweenPosition>();
			tp.onFinished = (UITweener tw) =>
			{
				gameObject.SetActive(false);
				collider.enabled = false;
			};

			tp.Play(false);

			if (m_DefPopupObj.activeSelf)
			{
				tp = m_DefPopupObj.GetComponent<TweenPosition>();
				tp.onFinished = (tw) =>
				{
					m_DefPopupObj.SetActive(false);
					m_DefPopupBg.SetActive(false);
				};
				tp.Play(false);
			}
		}

		m_OnRefesh = null;
		m_OnReplaceFunc = null;

		if (m_OnSuccessCloseFunc != null && bCallOnCloseFunc)
		{
			m_OnSuccessCloseFunc();
			m_OnSuccessCloseFunc = null;
		}

		if (m_OnCloseFunc != null)
		{
			m_OnCloseFunc();
			m_OnCloseFunc = null;
		}
	}

	void OnClickCloseBtn()
	{
		// Passing false skips the success-close callback, so a plain close does not trigger what a
		// successful equip would.
		Close(false);
	}

	void ReplaceStone()
	{
		NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_ITEM_EQUIP, this);

		CS_Item_Equip send = new CS_Item_Equip();
		send.card_sid = m_CardInfo.Handle;
		send.slot = (byte)m_SlotIdx;
		send.item_sid = m_StoneInfo.Handle;

		NetworkManager.Instance.ReqSendMsg(send);
	}

	void EquipStone()
	{
		NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_ITEM_EQUIP, this);

		CS_Item_Equip send = new CS_Item_Equip();
		send.card_sid = m_CardInfo.Handle;
		send.slot = (byte)m_SlotIdx;
		// A stone already on a card is sent as item id 0 instead of its handle.
		if (m_StoneInfo.CardInfo == null)
			send.item_sid = m_StoneInfo.Handle;
		else
			send.item_sid = 0;
		
		NetworkManager.Instance.ReqSendMsg(send);
	}

	/// <summary>
	/// Deregisters first so only this one reply is handled. On success the box closes and the
	/// success callback runs. Lack of gold shows the shortage notice, and any other failure returns
	/// with the box still open.
	/// </summary>
	void OnRecv_SC_Item_Equip(SC_Item_Equip msg)
	{
		NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_ITEM_EQUIP, this);

		if (msg.result != (byte)RESULT.SUCCESS)
		{
			if (msg.result == (byte)RESULT.LACK_GOLD)
				MsgBoxManager.Instance.MsgBoxNotice.OpenShortageGoldNotice(MsgBoxManager.Instance.MsgBoxYN, "ui_item_none_gold", "ui_item_none_gold_enc_caution");

			return;
		}

		Close(true, false);
	}

	/// <summary>
	/// Acts only for a stone not on any card: it checks the slot rules, then asks for confirmation
	/// before EquipStone sends the request.
	/// </summary>
	void OnClickEquipBtn()
	{
		if (m_StoneInfo.CardInfo == null)
		{
			string errMsg;
			if (CheckStoneEquipable(m_StoneInfo.ItemInfo, out errMsg) == false)
			{
				m_MsgBoxNotice.Open(null, "ui_item_select_equip_nope", errMsg);
				return;
			}

			m_MsgBoxYN.Open(EquipStone,"ui_item_select_bt_equip", "ui_item_select_equip_caution","ui_item_select_bt_equip", null);
		}
	}

	/// <summary>
	/// For a free stone, the confirmation shows the refund gold computed for the stone now in the
	/// slot, which is null when the slot is empty. For a stone already on a card, it runs the
	/// replace callback and closes.
	/// </summary>
	void OnClickReplaceBtn()
	{
		if (m_StoneInfo.CardInfo == null)
		{
			string errMsg;
			if (CheckStoneEquipable(m_StoneInfo.ItemInfo, out errMsg) == false)
			{
				m_MsgBoxNotice.Open(null, "ui_item_select_equip_nope", errMsg);
				return;
			}

			SpiritStone curEquipedStone = null;
			if (m_CardInfo != null)
				curEquipedStone = m_CardInfo.GetSpiritStone(m_SlotIdx);

			long refundGold = NumValCalculator.CalcSpiritStoneUnequipPrice(curEquipedStone);

			m_MsgBoxYN.OpenByFullStrDesc(ReplaceStone, "ui_item_select_change_check", 
			string.Format(DBManager.Instance.GetText("ui_item_select_change_caution"), UIUtil.ConvertToNumStrWithComma(refundGold)),
			"ui_item_select_bt_change", "ui_ch_button_cancel");
		}
		else
		{
			if (m_OnReplaceFunc != null)
			{
				m_OnReplaceFunc();
				Close();
			}
		}
	}

	/// <summary>
	/// A non-unique stone may not share It_Icon_word with a stone in another slot, and the last
	/// slot skips that check. A unique stone is refused in the last slot and also when any other
	/// slot holds a unique stone. On refusal, msgDesc gets the text key to show.
	/// </summary>
	bool CheckStoneEquipable(Item item, out string msgDesc)
	{
		msgDesc = null;
		if (item.IsUnique == false)
		{
			int iconNum = item.It_Icon_word;

			//가장 마지막 슬롯은 중복 체크 안함
			if (m_SlotIdx == m_CardInfo.MaxSpiritStoneSlotCnt - 1)
				return true;

			// The scan stops before the last slot, so a stone there is never compared; for
			// example, with 4 slots and m_SlotIdx 1, slots 0 and 2 are checked.
			for (int i = 0; i < m_CardInfo.MaxSpiritStoneSlotCnt - 1; ++i)
			{
				if (i == m_SlotIdx)
					continue;

				SpiritStone otherStone = m_CardInfo.GetSpiritStone(i);
				if (otherStone != null && otherStone.ItemInfo != null)
					if (otherStone.ItemInfo.It_Icon_word == iconNum)
					{
						msgDesc = "ui_main_equip_nope";
						return false;
					}
			}
			return true;
		}
		else
		{
			if (m_SlotIdx == m_CardInfo.MaxSpiritStoneSlotCnt - 1)
			{
				msgDesc = "ui_main_equip_nope_unique_prism";
				return false;
			}

			// Unlike the non-unique case, every slot is scanned here, the last one included.
			for (int i = 0; i < m_CardInfo.MaxSpiritStoneSlotCnt; ++i)
			{
				if (i == m_SlotIdx)
					continue;

				SpiritStone otherStone = m_CardInfo.GetSpiritStone(i);
				if (otherStone != null && otherStone.ItemInfo != null)
					if (otherStone.ItemInfo.IsUnique == true)
					{
						msgDesc = "ui_main_equip_nope_unique";
						return false;
					}
			}
			return true;
		}
	}

	void OnClickFavoriteBtn()
	{
		NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_ITEM_LOCK, this);

		CS_ItemLock send = new CS_ItemLock();
		send.item_sid = m_StoneInfo.Handle;
		// Sends the flipped flag, but the local flag changes only when SC_ITEM_LOCK reports
		// success.
		send.iFavorite = !m_StoneInfo.Favorite;

		NetworkManager.Instance.ReqSendMsg(send);
	}

	void OnRecv_SC_ItemLock(SC_ItemLock msg)
	{
		NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_ITEM_LOCK, this);

		if (msg.result != (byte)RESULT.SUCCESS)
			return;

		// The flag is flipped locally instead of being read from the reply, so it must not change
		// between the request and the reply.
		m_StoneInfo.Favorite = !m_StoneInfo.Favorite;

		RefreshFavoriteBtnSpr();

		if (m_StoneListUI != null && m_StoneInfo.SSListRenderData.TargetContent != null)
			m_StoneInfo.SSListRenderData.TargetContent.RefreshFavoriteIcon();

		if (SpiritStoneManageMain.Instance != null)
			SpiritStoneManageMain.Instance.OnRefreshFavorite();
	}

	void OnClickEnchantBtn()
	{
		OnConfirmEnchant();
	}

	void OnConfirmEnchant()
	{
CS_Item_Enchant send = new CS_Item_Enchant();
send.item_sid = m_StoneInfo.Handle;

NetworkManager.Instance.ReqSendMsg(send);

// Waiting holds back the app back button until EffectEnd releases it after the result effect.
AppBackButtonManager.Instance.Waiting = true;
	}

	/// <summary>
	/// Uses the table row for the current level (Lv - 1). The first Je_material_number entries get
	/// free material handles from m_DefMatCards, and the rest are 0; for example, 2 needed in a
	/// 5-entry array gives two handles and three zeros. m_DefMatCards must already hold that
	/// element id, which SetOwnMats fills when the popup opens.
	/// </summary>
	void OnClickDefEnchantBtn()
	{
		CS_Just_Enchant send = new CS_Just_Enchant();
		send.item_sid = m_StoneInfo.Handle;

		Justenc defEnchantInfo = DBManager.Instance.GetDefinteEnchantInfo(m_StoneInfo.Lv - 1);
		List<InvenCard> ownMatCards = m_DefMatCards[defEnchantInfo.Je_element_id];
		int matCnt = defEnchantInfo.Je_material_number;
 
		for (int i = 0; i < send.resource_card.Length; ++i)
		{
			if (matCnt > 0)
			{
				send.resource_card[i] = ownMatCards[i].Handle;
				--matCnt;
			}
			else
			{
				send.resource_card[i] = 0;
			}
		}

		NetworkManager.Instance.ReqSendMsg(send);

		AppBackButtonManager.Instance.Waiting = true;
	}

	/// <summary>
	/// Toggles the popup. On the first open it caches one row per level-up and the distinct
	/// material ids in first-seen order. Both caches stay on the component for later stones.
	/// </summary>
	void OnClickDefEnchantPopupBtn()
	{
		if (m_DefPopupObj.activeSelf)
		{
			collider.enabled = true;
			TweenPosition tp = m_DefPopupObj.GetComponent<TweenPosition>();
			tp.onFinished = (tw) =>
			{
				m_DefPopupObj.SetActive(false);
				m_DefPopupBg.SetActive(false);
				collider.enabled = false;
			};
			tp.Play(false);
		}
		else
		{
			m_DefPopupObj.SetActive(true);
			m_DefPopupBg.SetActive(true);
			collider.enabled = true;

			if (m_DefEnchantItems == null)
			{
				m_DefEnchantItems = new List<Justenc>();
				m_DefMatIds = new List<int>();

				// Rows are read by index Lv - 1, so MaxLv - 1 rows cover every level-up from 1 to
				// MaxLv.
				for (int i = 0; i < m_StoneInfo.MaxLv - 1; ++i)
				{
					Justenc itemInfo = DBManager.Instance.GetDefinteEnchantInfo(i);
					m_DefEnchantItems.Add(itemInfo);
					if (m_DefMatIds.Contains(itemInfo.Je_element_id) == false)
						m_DefMatIds.Add(itemInfo.Je_element_id);
				}
			}

			SetFulDefinteItem();
			SetOwnMats();
			SetDefEnchantCurItem();

			TweenPosition tp = m_DefPopupObj.GetComponent<TweenPosition>();
			tp.onFinished = (tw) =>
			{
				collider.enabled = false;
			};
			tp.Play(true);
		}
	}

	/// <summary>
	/// Fills the current-step items with consecutive rows starting at the stone's level and shifts
	/// their parent by how many stay active. The button is enabled only below max level and when
	/// the free material count covers the row's Je_material_number.
	/// </summary>
	void SetDefEnchantCurItem()
	{
		int startLv = m_StoneInfo.Lv - 1;
		int itemPopupActivePos = -1;

		Justenc defEnchantInfo = DBManager.Instance.GetDefinteEnchantInfo(startLv);
		List<InvenCard> ownMatCards = m_DefMatCards[defEnchantInfo.Je_element_id];

		foreach (var item in m_DefPopupCurs)
		{
			item.SetData(DBManager.Instance.GetDefinteEnchantInfo(startLv++));
			// itemPopupActivePos starts at -1, so it ends as the active count minus one and
			// indexes m_DefCurPoss directly.
			if (item.gameObject.activeSelf)
				++itemPopupActivePos;
		}

		Vector3 pos = m_DefPopupCurParent.transform.localPosition;
		pos.x = m_DefCurPoss[itemPopupActivePos];
		m_DefPopupCurParent.transform.localPosition = pos;

		if (defEnchantInfo.Je_material_number > ownMatCards.Count)
		{
			m_DefEnchantBtnLabel.text = DBManager.Instance.GetText("ui_item_justenc_notenough");
		}
		else
		{
			m_DefEnchantBtnLabel.text = DBManager.Instance.GetText("ui_item_justenc");
		}

		m_DefEnchantBtn.SetEnableWithLabel(!m_StoneInfo.IsMaxLv && defEnchantInfo.Je_material_number <= ownMatCards.Count);
	}

	/// <summary>
	/// Icon slot i is paired with m_DefMatIds[i]. A placeholder card of that id supplies the
	/// thumbnail, and only owned cards of that id that are not in any team formation are counted
	/// and stored as the usable materials.
	/// </summary>
	void SetOwnMats()
	{
		for (int i = 0; i < m_OwnDefMats.Count; ++i)
		{
			UISprite sprite = m_OwnDefMats[i];
			int matId = m_DefMatIds[i];

			Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(sprite,
				new InvenCard(0, matId), true);

			List<InvenCard> ownMats = Singleton<Inventory>.Instance.GetCardsByID(matId);
			List<InvenCard> ownFreeMats = new List<InvenCard>();
			foreach (var item in ownMats)
			{
				if (Singleton<TeamFormationManager>.Instance.HasCardAtAnyFormation(item) == false)
					ownFreeMats.Add(item);
			}

			if (m_DefMatCards.ContainsKey(matId))
				m_DefMatCards.Remove(matId);
			m_DefMatCards[matId] = ownFreeMats;
			m_OwnDefMatCnts[i].text = ownFreeMats.Count.ToString();
		}
	}

	/// <summary>
	/// Each full-table row also gets its material's index in m_DefMatIds, which matches the icon
	/// order set up by SetOwnMats.
	/// </summary>
	void SetFulDefinteItem()
	{
		for (int i = 0; i < m_DefEnchantItems.Count; ++i)
		{
			m_DefPopupFull[i].SetData(m_DefEnchantItems[i], 
				m_DefMatIds.IndexOf(m_DefEnchantItems[i].Je_element_id));
		}
	}

	void OnClickDefInfoBtn()
	{
		m_DefPopupInfoPopupObj.SetActive(true);
	}
	void OnClickInfoCancleBtn()
	{
		m_DefPopupInfoPopupObj.SetActive(false);
	}
	void OnClickDefCancelBtn()
	{
		if (m_DefPopupObj.activeSelf)
		{
			collider.enabled = true;
			TweenPosition tp = m_DefPopupObj.GetComponent<TweenPosition>();
			tp.onFinished = (tw) =>
			{
				m_DefPopupObj.SetActive(false);
				m_DefPopupBg.SetActive(false);
				collider.enabled = false;
			};
			tp.Play(false);
		}
	}

	public void AppBackButtonClick()
	{
		Close(false, false);
	}

	public void OnRecvEnchant(SC_Item_Enchant msg)
	{
		IsCanSkipEnchantResultPerform = false;

		// Input and every action button stay locked until EffectEnd runs after the result effect.
		collider.enabled = true;

		if (m_EquipBtn.gameObject.activeSelf)
			m_EquipBtn.isEnabled = false;

		if (m_UnEquipBtn.gameObject.activeSelf)
			m_UnEquipBtn.isEnabled = false;
		m_EnchantBtn.isEnabled = false;
		m_DefEnchantPopupBtn.isEnabled = false;
		m_DefEnchantBtn.isEnabled = false;

		int optIdx = -1;
		// Example: option IDs [0, 12, 30] and msg.id 30 give an index of 1, because the zero ID is
		// skipped and only ID 12 adds one before the match.
		if (msg.id > 0)
		{
			//ID가 없는 경우 -1
			//ID가 있으나, 새로 생긴 경우, 마지막 인덱스 (Count인덱스가 아님.)
			//ID가 있으면서, 존재하는 경우, 옵션 인덱스

			optIdx = 0; 

			for (int i = 0; i < m_StoneInfo.StoneOptions.Count; ++i)
			{
				if (m_StoneInfo.StoneOptions[i].ID == 0)
					continue;

				if (msg.id == m_StoneInfo.StoneOptions[i].ID)
					break;

				++optIdx;
			}
		}

		// A result of 0 is taken as enchant success and a result of 1 as evolution success.
		EnchantResultRoutine(0 == msg.result, 1 == msg.result, optIdx, msg.value);
	}

	/// <summary>
	/// An option description is built only when the index falls inside ItemOptSkillLevels. Without
	/// evolution, SSEvolEffect calls RefreshTop midway and EffectEnd at the end; with evolution,
	/// ShowEffect ends in OnEvolEffectEnd, which calls both.
	/// </summary>
	void EnchantResultRoutine(bool enchantSuccess, bool evolSuccess, int addOptionIdx, int addOptValue)
	{
		Debug.Log("OnRecvEnchant " + enchantSuccess + " " + evolSuccess + " " + addOptionIdx + " " + addOptValue);

		SpiritStone stone = m_StoneInfo;

		string desc = null;
		if (addOptionIdx != -1 && addOptionIdx < stone.ItemOptSkillLevels.Count)
		{
			SkillLevel sklv = stone.ItemOptSkillLevels[addOptionIdx];
			desc = sklv.SkillData.GetDescStr(1, addOptValue); 
		}

		if (evolSuccess == false)
		{
			m_EvolEffect.ResetEffect();
			m_EvolEffect.StartEffect(stone, enchantSuccess, desc,
			() =>
			{
				RefreshTop(addOptionIdx);
			},
			EffectEnd);
		}
		else
		{
			m_ShowEffect.StartStoneAni(stone.ItemInfo,
			() =>
			{
				OnEvolEffectEnd(addOptionIdx);
			});
		}
	}

	void OnEvolEffectEnd(int addOptionIdx)
	{
		RefreshTop(addOptionIdx);
		EffectEnd();

		// The unique-acquired notice appears only for a unique stone opened with a card while the
		// unequip-side button is visible.
		if (m_StoneInfo.ItemInfo.IsUnique &&
			m_CardInfo != null &&
			m_UnEquipBtn.gameObject.activeSelf)
		{
			ShowUniqueGetInfo();
		}
	}

	void RefreshTop(int optIdx)
	{
		m_StoneContent.RefreshOptSkill(m_StoneInfo, optIdx);

		if (m_OnRefesh != null)
			m_OnRefesh(m_StoneInfo);
	}

	/// <summary>
	/// Undoes the locks set in OnRecvEnchant: ActiveEnchantBtn sets the enchant buttons by level,
	/// the visible equip buttons come back, the collider goes off and the back button is released.
	/// </summary>
	void EffectEnd()
	{
		ActiveEnchantBtn();

		if (m_EquipBtn.gameObject.activeSelf)
			m_EquipBtn.isEnabled = true;

		if (m_UnEquipBtn.gameObject.activeSelf)
			m_UnEquipBtn.isEnabled = true;
		collider.enabled = false;

		AppBackButtonManager.Instance.Waiting = false;
	}

	void ShowUniqueGetInfo()
	{
		m_UniqueGetInfoPopupObj.SetActive(true);
		m_NewUnique.StoneInfo = m_StoneInfo;
	}

	void OnClickUniqueInfoPopup()
	{
		m_UniqueGetInfoPopupObj.SetActive(true);
		Close();
	}

	void OnClickdd()
	{
		m_EvolEffect.ResetEffect();
		m_EvolEffect.StartEffect(new SpiritStone(0, 0, 1), true, "aldkfjalskdf");
	}

	public SSEvolEffect m_EvolEffect;
	public ShowEffect m_ShowEffect;

	public GameObject m_UniqueGetInfoPopupObj;
	public SpiritStoneBehaviour m_NewUnique;

	public UIButton m_DefEnchantBtn;
	public UILabel m_DefEnchantBtnLabel;

	public GameObject m_DefPopupCurParent;

	List<int> m_DefMatIds;
	List<Justenc> m_DefEnchantItems;

	/// <summary>
	/// Free material cards per material id, rebuilt by SetOwnMats and read by SetDefEnchantCurItem
	/// and OnClickDefEnchantBtn.
	/// </summary>
	Dictionary<int, List<InvenCard>> m_DefMatCards = new Dictionary<int, List<InvenCard>>();
}
