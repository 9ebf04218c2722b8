/*
 * Null-tolerant helpers for the bonus popup. When no instance exists, OpenSafe stores the
 * arguments in SubScene_BonusPackage.OpenFunc and loads the PACKAGE_BONUS sub-scene under the main
 * menu root instead of opening directly.
 */
using System;

public static class MsgBoxBonusPackageExt
{
	public static void OpenSafe(this MsgBoxBonusPackage msgBox, int packageID, DateTime endTime, int remainCnt)
	{
		if (msgBox != null)
		{
			msgBox.Open(packageID, endTime, remainCnt);
		}
		else
		{
			SubScene_BonusPackage.OpenFunc = delegate(MsgBoxBonusPackage m)
			{
				m.Open(packageID, endTime, remainCnt);
			};
			SubSceneManager.Instance.LoadSubScene(eSUBSCENE.PACKAGE_BONUS, MenuMain.instance.MainSceneRootTrans, null, null);
		}
	}

	public static bool UpdateRemainCntSafe(this MsgBoxBonusPackage msgBox, int remainCnt)
	{
		// Unity's overloaded != treats a destroyed box as null, so a missing box reports true,
		// like a box that has just closed.
		return !(msgBox != null) || msgBox.UpdateRemainCnt(remainCnt);
	}

	public static void RefreshFirstPurchaseSafe(this MsgBoxBonusPackage msgBox)
	{
		if (msgBox != null)
		{
			msgBox.RefreshFirstPurchase();
		}
	}
}
