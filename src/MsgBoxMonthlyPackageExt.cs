/*
 * When no monthly popup instance exists, OpenSafe stores the ID and end time in
 * SubScene_MonthlyPackage.OpenFunc and loads the PACKAGE_MONTHLY sub-scene under the main menu
 * root.
 */
using System;

public static class MsgBoxMonthlyPackageExt
{
	public static void OpenSafe(this MsgBoxMonthlyPackage msgBox, int packageID, DateTime endTime)
	{
		if (msgBox != null)
		{
			msgBox.Open(packageID, endTime);
		}
		else
		{
			SubScene_MonthlyPackage.OpenFunc = delegate(MsgBoxMonthlyPackage m)
			{
				m.Open(packageID, endTime);
			};
			SubSceneManager.Instance.LoadSubScene(eSUBSCENE.PACKAGE_MONTHLY, MenuMain.instance.MainSceneRootTrans, null, null);
		}
	}
}
