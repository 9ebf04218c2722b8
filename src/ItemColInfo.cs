using UnityEngine;
using System;

/// <summary> 아이템 컬렉션 스톤 정보 </summary>
public class ItemColInfo : MonoBehaviour
{
	/// <summary> 정령돌 </summary>
	public SpiritStoneBehaviour m_SpiritStone;

	public UISpriteAnimationInstant m_GlowAni;

	/// <summary> 아이템 정보 </summary>
	private Item m_Item;
	public Item ItemInfo
	{
		get{ return m_Item; }
		set
		{
			m_Item = value;
			if (m_Item == null)
			{
				m_SpiritStone.StoneInfo = null;
			}
			else
			{
				// Shown as a stone built from the item key.
				m_SpiritStone.StoneInfo = new SpiritStone(0, m_Item.Key, 1, false);

				// 레어 아이템인 경우
				if(m_Item.It_rare == 2)
				{
					m_GlowAni.enabled = true;
					m_GlowAni.GetComponent<UISprite>().alpha = 0.5f;
					m_GlowAni.OnFinished = () => { m_GlowAni.Invoke("Reset", 1);  }; }
			}
		}
	}

	/// <summary> 액션 </summary>
	public Action<Item> PopupOpenAction { get; set; }

	/// <summary> 아이템 클릭.  </summary>
	private void OnClickItemCollection()
	{
		if (PopupOpenAction != null && ItemInfo != null)
		{

			PopupOpenAction(ItemInfo);
		}
	}
}
