/*
 * Represents one spirit stone slot of a card. SetData stores the element, slot index and stone,
 * then sets the background sprite, equip button, effect and lock according to whether this is the
 * last slot (index 4) and whether stones are enabled. StoneInfo reads through to the child stone
 * behaviour. Clicks pass the slot index to the parent card popup.
 */
using UnityEngine;

public class SpiritStoneSlotBehaviour : MonoBehaviour
{
	public CardInfoPopup m_Parent;
	public UISprite m_Bg;

	public GameObject m_LastSlotLock;
	public GameObject m_EquipBtnObj;
    private UILabel m_EquipBtnLabel;
	/// <summary>
	/// The slot at this index is treated specially and gets the MAX element when stones are
	/// enabled.
	/// </summary>
	const int LAST_SLOT_IDX = 4;

	public SpiritStoneBehaviour m_Stone;
	public UISpriteAnimationInstant m_Effect;

    public eChElement Element { get; private set; }
    public byte SlotIdx { get; private set; }
	public SpiritStone StoneInfo
	{
		get
		{
			return m_Stone.StoneInfo;
		}
	}

	/// <summary>
	/// With stoneEnable false the element is forced to nothing. The last slot, when enabled, shows
	/// its equip button only if it is empty and lastOpen is set, and shows its lock only if it is
	/// empty and not open.
	/// </summary>
	public void SetData(eChElement element, SpiritStone stone, byte slotIdx, bool lastOpen = false, bool stoneEnable = true)
	{
		if (stoneEnable)
		{
			Element = element;
		}
		else
		{
			Element = eChElement.nothing;
		}

		SlotIdx = slotIdx;
		m_Stone.StoneInfo = stone;

		if (SlotIdx == LAST_SLOT_IDX)
		{
			if (stoneEnable == true)
			{
				Element = eChElement.MAX;
				SetEquipBtnState(stone == null && lastOpen);
                if (m_Effect != null)
				{
					m_Effect.Reset();
				}
				m_Bg.spriteName = GetBgSprName(Element);

				if (m_LastSlotLock != null)
				{
					m_LastSlotLock.SetActive(stone == null && lastOpen == false);
				}
			}
			else
			{
				SetEquipBtnState(false);
				m_Bg.spriteName = GetBgSprName(Element);

				if (m_Effect != null)
				{
					m_Effect.enabled = false;
					m_Effect.gameObject.SetActive(false);
				}

				if (m_LastSlotLock != null)
				{
					m_LastSlotLock.SetActive(false);

				}
			}

		}
		else
		{
			// An ordinary slot offers equip only when it has an element and no stone.
			SetEquipBtnState(Element != eChElement.nothing && stone == null);
			m_Bg.spriteName = GetBgSprName(Element);

			if (m_Effect != null)
			{
				if (Element == eChElement.nothing)
				{
					m_Effect.enabled = false;
					m_Effect.gameObject.SetActive(false);
				}
				else
				{
					m_Effect.Reset();
				}
			}
		}
	}

	string GetBgSprName(eChElement element)
	{
		// Sprite name is the element's name in title case followed by "_itemSlot".
		return string.Format("{0}_itemSlot", UIUtil.ConvertToTitleCase(element.ToString()));
	}

	void OnClickSlot()
	{
		// Ignored with no parent or no element; the last slot is also ignored while its lock is
		// visible.
		if (m_Parent != null && Element != eChElement.nothing)
		{
			if (Element == eChElement.MAX && m_LastSlotLock != null && m_LastSlotLock.activeSelf == true)
			{
				return;
			}
			m_Parent.OnClickSpiritStoneSlot(SlotIdx);
		}
	}

	public void SetEquipBtnState(bool activeF)
	{
		if (m_EquipBtnObj == null)
		{
			return;
		}

		// The label is looked up under the button and cached; a null equip object makes the whole
		// call a no-op.
		if (m_EquipBtnLabel == null)
		{
			Transform tr = m_EquipBtnObj.transform.Find("EquipBtnLabel");
			if (tr != null)
			{
				m_EquipBtnLabel = tr.GetComponent<UILabel>();
			}
		}

		m_EquipBtnObj.SetActive(activeF);

		if (activeF && m_EquipBtnLabel != null)
		{
			string textSymbol = "ui_item_select_bt_equip";
			if (StoneInfo != null)
			{//장착 공석이지만 이미 장착하고 있어서 합성만 가능
				textSymbol = "ui_item_select_bt_empty";
			}
			m_EquipBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(textSymbol);
		}
	}

	public bool GetEquipBtnState()
	{
		if (m_EquipBtnObj == null)
		{
			return false;
		}
		return m_EquipBtnObj.activeSelf;
	}
}
