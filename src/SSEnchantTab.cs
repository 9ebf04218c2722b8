/*
 * Lets the player pick a stone from a list to enchant it, or to equip it into a given card slot.
 * SetEquipInfo sets the card, slot and notice text; OnEnable sends list clicks to
 * OnClickListContentForSelectBase, which opens SSEnchantPopupUI with them; OnDisable closes that
 * popup and unchecks the list.
 */
using UnityEngine;

public class SSEnchantTab : MonoBehaviour
{
	public SSEnchantPopupUI m_SSEnchantPopupUI;
	public SpiritStoneListUI m_StoneListUI;

	public GameObject m_BaseNoticeBarObj;
	public UIButtonMessage m_ScreenCoverBtnMsg;
	public UISprite m_NoticeBg;
	public UILabel m_NoticeLabel;

	public SpiritStoneManageMain m_MainPopup;

	SpiritStone m_PerformStone = null;

	InvenCard m_CardInfo = null;
	int m_SlotIdx;

	public static SSEnchantTab Instance
	{
		get;
		private set;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void Start()
	{
		Instance = this;
		m_NoticeBg.alpha = 0.3f;
	}

	void OnEnable()
	{
		m_StoneListUI.OnClickContentFunc = OnClickListContentForSelectBase;
		m_StoneListUI.CheckEnchantableAndEquipable(true, m_CardInfo, m_SlotIdx);
	}

	void OnDisable()
	{
		if (m_SSEnchantPopupUI.IsOpened)
			m_SSEnchantPopupUI.Close(true, false);

		m_StoneListUI.UncheckAll();
	}

	public void OnRefreshFavorite()
	{
		if (m_StoneListUI.IsLoaded == false)
		{
			// Retries every half second until the list is loaded, then marks entries again.
			Invoke("OnRefreshFavorite", 0.5f);
			return;
		}

		m_StoneListUI.CheckEnchantableAndEquipable(false, m_CardInfo, m_SlotIdx);
	}

	void OnClickListContentForSelectBase(SpiritStoneListUIContent listContent)
	{
		if (listContent.IsUsed == true)
			return;

		m_PerformStone = listContent.StoneInfo;

		// With a card set, a successful equip closes the main popup through the success-close
		// callback.
		if (m_CardInfo != null)
			m_SSEnchantPopupUI.Open(listContent.StoneInfo,
			(s) =>
			{
				listContent.Render(s);
				OnRefreshFavorite();
			},
			true,
			m_CardInfo, m_SlotIdx, true, null,
			() =>
			{
				m_MainPopup.Close();
			});
		else 
			m_SSEnchantPopupUI.Open(listContent.StoneInfo,
			(s) =>
			{
				listContent.Render(s);
				OnRefreshFavorite();
			},
			true, null, null, true);
	}

	public void SetEquipInfo(InvenCard card, int? idx = null)
	{
		m_CardInfo = card;
	
		string desc = string.Empty;
		if (m_CardInfo != null)
		{
			desc = "ui_item_select_equip_info";
			// idx must have a value whenever a card is given, because .Value throws on null.
			m_SlotIdx = idx.Value;
		}
		else
		{
			desc = "ui_item_select_enc_info";
		}

		m_NoticeLabel.text = DBManager.Instance.GetText(desc);
	}
}
