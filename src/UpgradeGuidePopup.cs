/*
 * A popup with four guide rows filled once in Awake; while enabled it is registered with the
 * back-button manager, so the back button closes it.
 */
using UnityEngine;

public class UpgradeGuidePopup : MonoBehaviour
{
	public UpgradeGuideItem[] arGuideItems = new UpgradeGuideItem[4];

	void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject(this);
	}

	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
	}

	void Awake()
	{
		arGuideItems[0].SetItem(2, 12109, 11218);
		arGuideItems[1].SetItem(3, 13116, 14106);
		arGuideItems[2].SetItem(4, 14212, 10103);
		arGuideItems[3].SetItem(5, 11201, 13123);
	}

	// Android戻るボタン処理
	public void AppBackButtonClick()
	{
		UpgradeCloseBtnClick();
	}

	private void UpgradeCloseBtnClick()
	{
		this.gameObject.SetActive(false);
	}
}
