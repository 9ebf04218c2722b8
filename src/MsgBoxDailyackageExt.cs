/// <summary>
/// Opens the daily package popup when it exists; otherwise stores the package ID in
/// SubScene_DailyPackage.OpenFunc and loads the PACKAGE_DAILY sub-scene under the main menu root.
/// </summary>
public static class MsgBoxDailyackageExt
{
	public static void OpenSafe(this MsgBoxDailyPackage msgBox, int packageID)
	{
		if (msgBox != null)
		{
			msgBox.Open(packageID);
		}
		else
		{
			SubScene_DailyPackage.OpenFunc = delegate(MsgBoxDailyPackage m)
			{
				m.Open(packageID);
			};
			SubSceneManager.Instance.LoadSubScene(eSUBSCENE.PACKAGE_DAILY, MenuMain.instance.MainSceneRootTrans, null, null);
		}
	}
}
