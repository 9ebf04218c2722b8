/*
 * Hands a profile's play statistics to its group panels. SetPlayInfo walks the value array and
 * treats each index as an ePROFILE value. It offers every entry to each panel whose IsThisGroup
 * accepts it. Finally it calls SetPlayEnd on all panels so they can add derived rows.
 */
using UnityEngine;

public class ProfilePlay : MonoBehaviour
{
	private void Start()
	{
		this.LabelTitle.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_play_main_title");
	}

	public void SetPlayInfo(ulong[] ProfilePlayValue, int CollectionCount)
	{
		this.m_arPlayValue = ProfilePlayValue;
		this.m_CollectionCount = CollectionCount;
		// Index order matters when one panel writes a row from another type's value, because a
		// later index can overwrite that row.
		for (ulong num = 0UL; num < (ulong)((long)this.m_arPlayValue.Length); num += 1UL)
		{
			for (int i = 0; i < this.arProfilePlay.Length; i++)
			{
				ProfilePlayBase profilePlayBase = this.arProfilePlay[i];
				ePROFILE eType = (ePROFILE)num;
				// The collection count is copied before the group check, so every panel has it by
				// the time SetPlayEnd runs. With an empty value array this copy never happens and
				// panels keep their earlier count.
				profilePlayBase.m_CollectionCount = this.m_CollectionCount;
				if (profilePlayBase.IsThisGroup(eType))
				{
					profilePlayBase.SetPlayItem(eType, this.m_arPlayValue[(int)num]);
				}
			}
		}
		// This runs only after all values have been placed.
		for (int j = 0; j < this.arProfilePlay.Length; j++)
		{
			ProfilePlayBase profilePlayBase2 = this.arProfilePlay[j];
			profilePlayBase2.SetPlayEnd();
		}
	}

	private Transform m_transform;

	public UILabel LabelTitle;

	private ulong[] m_arPlayValue;

	private int m_CollectionCount;

	public ProfilePlayBase[] arProfilePlay = new ProfilePlayBase[6];
}
