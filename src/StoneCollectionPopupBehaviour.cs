/*
 * Fills a collection popup for a spirit stone item, showing one box chosen by the item's rarity.
 * Open hides all three boxes and hands off to the common, rare or unique filler. Each filler sets
 * a top stone from the item id and fills its slots from the passed stone list by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoneCollectionPopupBehaviour : MonoBehaviour {
	public GameObject m_CommonBox;
	public GameObject m_RareBox;
	public GameObject m_UniqueBox;

	public SpiritStoneBehaviour m_CmnTop;
	public UILabel m_CmnTitle;
	public List<SpiritStoneBehaviour> m_CmnStones;

	public SpiritStoneBehaviour m_RareTop;
	public UILabel m_RareTitle;
	public List<SpiritStoneBehaviour> m_RareStones;
	public UIStaticLabel m_RareCanUnique;
	public SpiritStoneBehaviour m_RareUnique;

	public SpiritStoneBehaviour m_UniqueTop;
	public SpiritStoneBehaviour m_UniqueRare;
	public UILabel m_UniqueBaseRare;

	public void Open(Item item, List<SpiritStone> itemList){
		gameObject.SetActive (true);

		// Activated before the null check, so a null item opens and immediately closes the popup.
		if (item == null) {
			Close();
			return;
		}

		m_CommonBox.SetActive(false);
		m_RareBox.SetActive(false);
		m_UniqueBox.SetActive(false);

		switch ((eSpiritRare)item.It_rare) {
		case eSpiritRare.COMMON:
			OpenCommon (item, itemList);
			break;
		case eSpiritRare.RARE:
			OpenRare (item, itemList);
			break;
		case eSpiritRare.UNIQUE:
			OpenUnique (item, itemList);
			break;
		// An unlisted rarity leaves all three boxes hidden.
		default:
			break;
		}
	}

	void OpenCommon(Item item, List<SpiritStone> itemList){
		m_CommonBox.SetActive (true);
		m_CmnTop.StoneInfo = new SpiritStone(0L, item.It_ID, 1, false);
		// Key ends in the icon word padded to two digits; icon word 3 gives
		// ui_item_collect_ref_zodiac_03.
		m_CmnTitle.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_item_collect_ref_zodiac_" + string.Format("{0:d2}", item.It_Icon_word));
		m_CmnTitle.color = SpiritStoneBehaviour.GetRuneColor (item.It_Element);
		// itemList needs at least as many entries as m_CmnStones, since slots are filled by index.
		for (int cnt = 0; cnt < m_CmnStones.Count; ++cnt) {
			m_CmnStones[cnt].StoneInfo = itemList[cnt];
		}
	}

	void OpenRare(Item item, List<SpiritStone> itemList){
		m_RareBox.SetActive (true);
		m_RareTop.StoneInfo = new SpiritStone (0L, item.It_ID, 1, false);
		m_RareTitle.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_item_collect_ref_zodiac_" + string.Format("{0:d2}", item.It_Icon_word));
		m_RareTitle.color = SpiritStoneBehaviour.GetRuneColor (item.It_Element);

		int uniqueId = 0;

		for (int cnt = 0; cnt < m_RareStones.Count; ++cnt) {
			m_RareStones[cnt].StoneInfo = itemList[cnt];
            
            // When several stones have an evolution target, the last one in the list wins; with
            // none, the unique slot is hidden.
            if (itemList[cnt].ItemInfo.EvolUniqueItem != null)
            {
                uniqueId = itemList[cnt].ItemInfo.EvolUniqueItem.It_ID;
            }
		}

		m_RareCanUnique.color = SpiritStoneBehaviour.GetRuneColor (item.It_Element);

        if (uniqueId != 0)
        {
            m_RareUnique.gameObject.SetActive(true);
            m_RareUnique.StoneInfo = new SpiritStone(0L, uniqueId, 1, false);
        }
        else
        {
            m_RareUnique.gameObject.SetActive(false);
        }
	}

	void OpenUnique(Item item, List<SpiritStone> itemList){
		m_UniqueBox.SetActive (true);
		m_UniqueTop.StoneInfo = new SpiritStone (0L, item.It_ID, 1, false);
		// Only the first stone in the list is used, as the base rare stone whose symbol name and
		// element colour fill the label.
		m_UniqueRare.StoneInfo = itemList [0];

		m_UniqueBaseRare.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_item_collect_ref_origin"), SingletonBehaviour<DBManager>.Instance.GetText(itemList [0].ItemInfo.It_na_id_Symbol));
		m_UniqueBaseRare.color = SpiritStoneBehaviour.GetRuneColor(itemList[0].ItemInfo.It_Element);
	}

	public void OpenStoneInfo(SpiritStone stone){
		if ( stone == null )
			return;
		
		gameObject.SetActive (true);
		// Only the unique top stone is set; box visibility is left as the previous Open call left
		// it.
		m_UniqueTop.StoneInfo = stone;
	}

	public void Close(){
		gameObject.SetActive (false);
	}

	void OnClickCloseBtn(){
		Close ();
	}
}
