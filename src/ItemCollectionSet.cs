using UnityEngine;
using System;

/// <summary> 아이템들 셋 </summary>
public class ItemCollectionSet : MonoBehaviour 
{
	/// <summary> 아이템 정보들 </summary>
	public ItemColInfo[] m_ItemColInfos;

	/// <summary> 실제 데이터 셋 </summary>
	public void SetData(int[] itemColSet, Action<Item> popupOpen)
	{
		// itemColSet must not be longer than m_ItemColInfos; extra slots keep their previous data.
		for (int i = 0; i < itemColSet.Length; ++i)
		{
			m_ItemColInfos[i].ItemInfo = SingletonBehaviour<DBManager>.Instance.GetItem(itemColSet[i]);
			m_ItemColInfos[i].PopupOpenAction = popupOpen;
		}
	}
}
