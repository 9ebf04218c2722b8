/*
 * Fills one row of the arena opponent list from a BasicArenaPlayer record, and on a try either
 * opens a globe shop popup or asks the server for that opponent's details. SetArenaItem has to run
 * before TryBtnClick, because it stores the target sid, the receiver object and the game list that
 * TryBtnClick reads. A result of 0 shows the untried layout with its reward figures at full alpha.
 * Any other result shows the win/lose layout, dimmed to 0.75.
 */
using UnityEngine;

public class CPVPArenaItem : MonoBehaviour {

	public UILabel LabelName;
	public UILabel LabelRank;
	public UISprite SprCard;
	public UISprite SprPVPIcon;
	public UISprite SprCountryIcon;
	public UISprite SprTeamCapacity;
	public Transform ParentTry;
	public Transform ParentTryGold;
	public Transform ParentTryGP;
	public Transform ParentNotTry;
	public Transform ParentNotTryWin;
	public Transform ParentNOtTryLose;

	public GameObject CardXObject;
	public GameObject[] AlphaObjects;
	public int TargetSID = 0;

	UnityEngine.Object ReceiveObject;
	UnityEngine.Object ArenaGameList;

	public void SetArenaItem(BasicArenaPlayer ArenaPlayerInfo, UnityEngine.Object Receiver, GameList gamelist)
	{
		// These three values are kept only for TryBtnClick. If a try happens before this call,
		// TryBtnClick sends sid 0 and registers a null list.
		TargetSID = ArenaPlayerInfo.target_sid;
		ReceiveObject = Receiver;
		ArenaGameList = gamelist;
		
		
		Character ch = DBManager.Instance.GetCharacter(ArenaPlayerInfo.ace_card);
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprCard, ch, (int)ArenaPlayerInfo.special_enchant_lv, true);
		Singleton<ResourceManager>.Instance.SetSprTeamCapacity(SprTeamCapacity, ArenaPlayerInfo.ability);		
		LabelRank.text = ArenaPlayerInfo.rank.ToString() + "Rank";
		LabelName.text = Util.GetStringTrimNull(ArenaPlayerInfo.nickname);
		
		ePVPLEAGUE pvpleague = Singleton<PVPManager>.Instance.GetLeague(ArenaPlayerInfo.pvp_score);
		SprPVPIcon.spriteName = Singleton<PVPManager>.Instance.GetLeagueSpriteName(pvpleague);
		
		string strCountry = Util.GetStringTrimNull(ArenaPlayerInfo.country);
		// The country icon shows only on the global server and only when the trimmed country
		// string is non-empty. The activeSelf check then skips the sprite lookup for hidden icons.
		SprCountryIcon.gameObject.SetActive(OptionManager.Instance.IsGlobalServer && !string.IsNullOrEmpty(strCountry));
		if(SprCountryIcon.gameObject.activeSelf)
		{
			SprCountryIcon.spriteName = Singleton<ResourceManager>.Instance.GetCountryIconSprName(strCountry);
			SprCountryIcon.MakePixelPerfect();
		}
		
		// Only result 0 counts as untried. Among the other values only 1 is a win, so for example
		// result 2 shows the lose parent and hides the card X.
		bool bTry = ArenaPlayerInfo.result == 0;
		ParentTry.gameObject.SetActive(bTry);		
		ParentNotTry.gameObject.SetActive(!bTry);
		
		if(bTry)
		{	
			// The gold reward is looked up from the opponent's pvp_score. Each reward parent needs
			// a child named "Label", or Find returns null.
			PvpRewardLink reward = Singleton<PVPManager>.Instance.GetPVPRewardItem(ArenaPlayerInfo.pvp_score);					
						
			UILabel LabelGold = ParentTryGold.Find("Label").GetComponent<UILabel>();
			LabelGold.text = reward.Pr_Arena_Gold.ToString();
			
			UILabel LabelGP = ParentTryGP.Find("Label").GetComponent<UILabel>();				
			LabelGP.text = 1.ToString();
			
			// Both branches set alpha explicitly. Without that, a row filled again with a
			// different result would keep the previous 1.0 or 0.75.
			foreach(GameObject obj in AlphaObjects)
			{
				if(obj.GetComponent<UILabel>() != null)
					obj.GetComponent<UILabel>().alpha = 1.0f;
				if(obj.GetComponent<UISprite>() != null)
					obj.GetComponent<UISprite>().alpha = 1.0f;
			}				
		}
		else
		{
			bool bWinUI = ArenaPlayerInfo.result == 1;			
			ParentNotTryWin.gameObject.SetActive(bWinUI);
			ParentNOtTryLose.gameObject.SetActive(!bWinUI);
			
			CardXObject.SetActive( bWinUI );
			foreach(GameObject obj in AlphaObjects)
			{
				if( obj.GetComponent<UILabel>() != null)
					obj.GetComponent<UILabel>().alpha = 0.75f;
				if( obj.GetComponent<UISprite>() != null)
					obj.GetComponent<UISprite>().alpha = 0.75f;
			}						
		}
	}
	void TryBtnClick()
	{
		// With zero globes no request is sent. The shop popup is built under the arena popup
		// parent of ReceiveObject, so ReceiveObject must be a GameListLEAGUEInfo: the "as" cast
		// yields null otherwise.
		if(PlayerAssetManager.Instance.Globe == 0)
		{
			GameListLEAGUEInfo leagueinfo = ReceiveObject as GameListLEAGUEInfo;
			GameObject popup = Instantiate(leagueinfo.PrefabGlobeShopPopup)as GameObject;			
			popup.transform.parent = leagueinfo.ParentArenaPopup;
			// Setting transform.parent keeps the world transform, so the local scale and position
			// are set again afterwards.
			popup.transform.localScale = Vector3.one;
			popup.transform.localPosition	= new Vector3(0,0, -10);
			CPVPGlobeShopPopup globeshop = popup.GetComponent<CPVPGlobeShopPopup>();
			globeshop.NetworkReceiver = ReceiveObject;
			return;	
		}
		CS_ArenaTargetInfo p = new CS_ArenaTargetInfo();
		p.target_sid = TargetSID;

		// The receiver is registered before the send, so the SC_ARENA_TARGET_INFO reply is routed
		// to ArenaGameList. The sid is also stored on PVPArenaManager as the current match target.
		NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_ARENA_TARGET_INFO, ArenaGameList);
		NetworkManager.Instance.ReqSendMsg(p);
		Singleton<PVPArenaManager>.Instance.ArenaMatchTargetSID = TargetSID;
	}
}
