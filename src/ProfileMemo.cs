/*
 * Shows a profile memo decoded from bytes, falls back to a localized default text when the memo is
 * empty, and toggles the memo edit button.
 */
using UnityEngine;

public class ProfileMemo : MonoBehaviour
{
	public void SetMemo(byte[] szMemo)
	{
		this.LabelEdit.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_modify");
		// Util.GetStringTrimNull turns the bytes into a string. An empty result selects the
		// "ui_profile_memo_basic" text.
		string stringTrimNull = Util.GetStringTrimNull(szMemo, 0, 0);
		if (stringTrimNull == string.Empty)
		{
			this.LabelMemo.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_memo_basic");
		}
		else
		{
			this.LabelMemo.text = stringTrimNull;
		}
	}

	public void MemoUpdate(string Memo)
	{
		this.LabelMemo.text = Memo;
	}

	public void EnableEditMemoBtnObject(bool bEnable)
	{
		this.EditMemoBtnObject.SetActive(bEnable);
	}

	public UILabel LabelMemo;

	public UILabel LabelEdit;

	public GameObject EditMemoBtnObject;
}
