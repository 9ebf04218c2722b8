/// <summary>
/// Opens the VIP store when it exists; otherwise it only loads the VIP_STORE sub-scene, without
/// queuing an Open call.
/// </summary>
public static class MsgBoxVipStoreExt
{
	public static void OpenSafe(this MsgBoxVipStore msgBox)
	{
		if (msgBox != null)
		{
			msgBox.Open();
		}
		else
		{
			SubSceneManager.Instance.LoadSubScene(eSUBSCENE.VIP_STORE, MenuMain.instance.MainSceneRootTrans, null, null);
		}
	}
}
