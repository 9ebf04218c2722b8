/*
 * Gates entry to PVP on the formation fetched with index 5. If the first slot of its PVP line is
 * empty, or its valid card count is not exactly 11, a notice opens and false is returned. The
 * notice's OK loads the card-management sub-scene and sets it up for PVP formation. Otherwise
 * PVPManager sends the PVP info request with the PVP list as receiver.
 */
using UnityEngine;

public class GameMenuPVP : GameMenu
{
	/// <summary> GameMenu 셋팅.  </summary>
    public override bool SetGameMenu(Chapter ChapterData = null)
    {
		TeamFormation teamInfo			  = Singleton<TeamFormationManager>.Instance.GetFormation(5);
		InvenCard[] currInfo              = teamInfo.GetLineInfo(eChPosition.PVP);

		if (currInfo[0] == null)
		{
			MsgBoxManager.Instance.MsgBoxPVPEnterNotice.Open(OKOpenCardManage);
			return false;
		}
		
		// Any count other than 11, fewer or more, blocks entry.
		if (teamInfo.GetValidCardsCount() != 11)
		{
			// 카드도 없는데 해당 진을 선택 했다.
			MsgBoxManager.Instance.MsgBoxPVPEnterNotice.Open(OKOpenCardManage);
			return false;
		}

		Singleton<PVPManager>.Instance.SendPVPInfoMsg( GetGameList(eCONTENT.PVP)  );
		return true;
    }

	/// <summary> 카드매니지창을 띄운다. </summary>
	private void OKOpenCardManage()
	{
		Singleton<MsgOverScenesManager>.Instance.PutMsg("SelectFormation", null );
		// The message is put before the sub-scene load starts.
		SubSceneManager.Instance.LoadSubScene(eSUBSCENE.CARDMANAGE, MenuMain.instance.AnchorTrans, CompleteLoadCardManage, MenuMain.instance.MainSceneRootTrans.gameObject);
	}

	/// <summary> 카드매니지창을 불려졌을 때 실행되는 내부 함수이다. </summary>
	private void CompleteLoadCardManage(SubScene SubSceneMono)
	{
		SubScene_CardManage CardManageSubSceneMono  = (SubScene_CardManage)SubSceneMono;
		CardManageSubSceneMono.SetPVPTeamFormatiton();
	}
}
