/*
 * Fills one shop-package entry from a BasicCash record and keeps the buy callback for its button.
 * SetData writes the labels and then passes each reward widget through a set of helpers. These all
 * go through SetActiveWithValue, so a zero count hides the widget and a nonzero one shows it
 * before its labels are filled. Finally the bonus grid is re-centred over whatever stayed active.
 * OnClickBuyBtn hands the stored record back to the callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PackageItem : MonoBehaviour
{
	public UILabel m_SetNumLabel;
	public UILabel m_CrystalCntLabel;
	public UIGrid m_BonusGrid;

	public List<GameObject> m_CardObjList = new List<GameObject>();

	public GameObject m_BuffObj;
	public GameObject m_StObj;
	public GameObject m_BpObj;

	public List<GameObject> m_ItemBoxObjList = new List<GameObject>();
	public List<GameObject> m_CardBoxObjList = new List<GameObject>();

	public GameObject m_TicketObj;
	public GameObject m_GoldObj;
	public GameObject m_GpObj;

	public UILabel m_PriceLabel;

	public UILabel m_DimensionStoneCntLabel;

	public BasicCash ItemInfo{
		get; private set;
	}
	public System.Action<BasicCash> OnBuyFunc{ get; private set; }

	public void SetData(BasicCash info, System.Action<BasicCash> onBuyFunc = null, int idx = 0, int cardStartIdx = 0, int cardBoxStartIdx = 0, int itemBoxStartIdx = 0)
	{
		// Stored before the null check, so a null info replaces ItemInfo but leaves the callback
		// and all widgets as they were.
		ItemInfo = info;

		if( info == null) return;

		OnBuyFunc = onBuyFunc;

		if(m_SetNumLabel != null){
			// Shown one-based: idx 0 displays "1".
			m_SetNumLabel.text = (idx + 1).ToString();
		}
		
		m_CrystalCntLabel.text = UIUtil.ConvertToNumStrWithComma(info.stone);

		m_PriceLabel.text = UIUtil.GetPriceText(info.id);

		if(m_DimensionStoneCntLabel != null){
			// Shows base plus bonus. For example, 100 stone and 20 bonus display 120.
			UIUtil.SetDimensionStoneCnt(info.stone + info.bonus, m_DimensionStoneCntLabel);
		}

		SetBuff(m_BuffObj, (int)info.buff, info.buff_cnt);
		SetAmountAndCnt(m_StObj, info.st, info.st_cnt);
		SetAmountAndCnt(m_BpObj, info.bp, info.bp_cnt);

		SetValueWithMultiSign(m_TicketObj, info.ticket);
		SetValueWithComma(m_GoldObj, info.gold);
		SetValueWithComma(m_GpObj, info.gp);

		// The start index skips leading widgets while the info arrays are still read from 0. With
		// 3 card widgets and cardStartIdx 1, widgets 1 and 2 get entries 0 and 1. The arrays must
		// hold at least that many entries.
		for (int i = 0; i + cardStartIdx < m_CardObjList.Count; i++)
		{
			SetCard(m_CardObjList[i + cardStartIdx], (int)info.card_id[i], info.card_cnt[i]);
		}
		for(int i = 0; i + itemBoxStartIdx < m_ItemBoxObjList.Count; i++)
		{
			SetItemBox(m_ItemBoxObjList[i + itemBoxStartIdx], (int)info.item_box[i], info.item_box_count[i]);
		}
		for(int i = 0; i + cardBoxStartIdx < m_CardBoxObjList.Count; i++)
		{
			SetCardBox(m_CardBoxObjList[i + cardBoxStartIdx], (int)info.card_box[i], info.card_box_count[i]);
		}

		// Runs after every widget has been toggled, so centring uses the final active set.
		UIGridExt.SetPosCenter( m_BonusGrid );

	}

	/// <summary>
	/// Returns false for a missing object without touching anything; otherwise the object is active
	/// exactly when val is nonzero.
	/// </summary>
	private bool SetActiveWithValue(GameObject obj, uint val)
	{
		if(obj == null) return false;

		bool bActive = (val != 0);

		obj.SetActive(bActive);
		return bActive;
	}

	private bool SetValueWithComma(GameObject obj, uint val)
	{
		if(SetActiveWithValue(obj, val))
		{
			obj.transform.Find("CntLabel").GetComponent<UILabel>().text = UIUtil.ConvertToNumStrWithComma(val);
			return true;
		}

		return false;
	}

	private bool SetValueWithMultiSign(GameObject obj, uint val)
	{
		if(SetActiveWithValue(obj,val))
		{
			// A count of 5 shows "*5".
			obj.transform.Find("CntLabel").GetComponent<UILabel>().text = string.Format("*{0}", val);
			return true;
		}
		return false;
	}

	/// <summary>
	/// A widget without a NameLabel child is left unchanged.
	/// </summary>
	private void SetNameText(GameObject obj, string name)
	{
		var transform = obj.transform.Find("NameLabel");
		if(transform != null){
			var label = obj.transform.Find("NameLabel").GetComponent<UILabel>();
			if(label != null){
				label.text = name;
			}
		}
	}

	private void SetBuff(GameObject obj, int buffID, uint cnt)
	{
		// A buff id of 0 forces the count to 0, which hides the buff widget even when buff_cnt is
		// nonzero.
		if(buffID == 0)
			cnt = 0;

		if( SetValueWithMultiSign(obj, cnt) )
		{
			BuffItem buffItem = SingletonBehaviour<DBManager>.Instance.GetBuffItem(buffID);
			if(buffItem != null)
			{
				var img = obj.transform.Find("Buff");
				var day = img.Find("LabelDay").GetComponent<UILabel>();
				// buff_time is divided by 24 in integers: 72 gives 3 and 36 gives 1.
				day.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_buffevent_day_title"), buffItem.buff_time / 24);
				var double_ = img.Find("LabelDouble").GetComponent<UILabel>();
				double_.text = string.Format("x{0}", buffItem.buff_multiple);

				// Hides every type icon first, so only the child named after buff_type stays
				// visible.
				foreach (Transform child in img.Find("Type")) {
					child.gameObject.SetActive(false);
				}

				img.Find("Type").Find(buffItem.buff_type.ToString()).gameObject.SetActive(true);
			}
		}
	}

	private void SetAmountAndCnt(GameObject obj, uint amount, uint cnt)
	{
		if(SetValueWithMultiSign(obj,cnt))
		{
			obj.transform.Find("AmountLabel").GetComponent<UILabel>().text = amount.ToString();
		}
	}

	private void SetCard(GameObject obj, int cardID, uint cnt)
	{
		if(SetValueWithMultiSign(obj,cnt))
		{
			Character ch = SingletonBehaviour<DBManager>.Instance.GetCharacter(cardID);
			if(ch != null)
			{
				// A temporary InvenCard carrying only the card id is built so the thumbnail lookup
				// can run. If the id has no character, the widget still shows its count but gets
				// no image or name.
				Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(obj.transform.Find("Img").GetComponent<UISprite>(), new InvenCard(0, cardID, 1, 0, 0, 0, 0, 0, 0, 0, null, null, 0, 0, 0, false), true);
				SetNameText(obj, SingletonBehaviour<DBManager>.Instance.GetText(ch.Ch_Name_ID_Symbol));
			}
		}
	}

	private void SetItemBox(GameObject obj, int itemboxID, uint cnt)
	{
		if(SetValueWithMultiSign(obj,cnt))
		{
			SetNameText(obj, SingletonBehaviour<DBManager>.Instance.GetText(string.Format("box_name_item_{0}",itemboxID)));
		}
	}

	private void SetCardBox(GameObject obj, int cardboxID, uint cnt)
	{
		if(SetValueWithMultiSign(obj,cnt))
		{
			SetNameText(obj, SingletonBehaviour<DBManager>.Instance.GetText(string.Format("box_name_character_{0}", cardboxID)));
		}
	}

	private void OnClickBuyBtn()
	{
		if(OnBuyFunc != null){
			// Passes the stored package to the callback; nothing happens when none was set.
			OnBuyFunc(ItemInfo);
		}
	}
}
