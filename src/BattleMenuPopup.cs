/*
 * In-battle menu popup that registers itself with the back-button manager while enabled and fills
 * the ace-skill panels for both sides on Start. Play or back closes and destroys it, resuming the
 * battle. Stop resets the cards, sends a zero-score completion message chosen by content and
 * chapter type, then loads the main scene.
 */
using UnityEngine;

public class BattleMenuPopup : MonoBehaviour
{
	public Transform m_ParentUser;
	public Transform m_ParentRival;

	public MatchWeather m_MatchWeather;

	void OnEnable() {
		// Paired with RemoveObject in OnDisable, so the popup is registered only while it is
		// active.
		AppBackButtonManager.Instance.AddObject( this );
	}

	void OnDisable() {
		AppBackButtonManager.Instance.RemoveObject(this);
	}

	// Use this for initialization
	void Start ()
	{
		UILabel Label_0 = m_ParentUser.Find("LabelAce").GetComponent<UILabel>();
		Label_0.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_match_menu_ace_ally");
		UILabel Label_1 = m_ParentRival.Find("LabelAce").GetComponent<UILabel>();
		Label_1.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_match_menu_ace_enemy");

		// 내 팀 정보.
		User user = Singleton<BattleInfo>.Instance.UserPlayer;
		// 상대 팀 정보.
		User rival = Singleton<BattleInfo>.Instance.RivalPlayer;

		SetAceSkillInfo(m_ParentUser, user, Singleton<BattleInfo>.Instance.Friend);
		// No friend is passed for the rival, so its second slot "Ace1" is always hidden.
		SetAceSkillInfo(m_ParentRival, rival);

		m_MatchWeather.SetWeather(Singleton<BattleInfo>.Instance.Weather, false, true, true);
	}

	private void SetAceSkillInfo(Transform Parent, User player, FriendInfo Friend = null) {
		/////////////////
		// 선출 스킬 //
		/////////////////
		Transform TrAceCard_0 = Parent.Find("Ace0");
		// The player must have an ace card, since its data is read unconditionally for the
		// thumbnail.
		Card AceCard = player.GetAceCard();
		UISprite SprThumb = TrAceCard_0.Find("SprThumb").GetComponent<UISprite>();
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprThumb, AceCard.data, true, null);
		UILabel Label_0 = TrAceCard_0.Find("LabelName").GetComponent<UILabel>();
		UILabel Label_1 = TrAceCard_0.Find("LabelDesc").GetComponent<UILabel>();
		// Player instances use their own card's skill at the card's level. Other users take the
		// skill from the card in PVP, otherwise from the match's ace skill id, and describe it at
		// level 1.
		if (player is Player) {
			if (AceCard.data.AceSkill != null) {
				Label_0.text = SingletonBehaviour<DBManager>.Instance.GetText(AceCard.data.AceSkill.Sk_na_id_Symbol);
				Label_1.text = AceCard.data.AceSkill.GetDescStr(AceCard.data.Lv, 1);
			} else {
				// The slot is hidden when the card has no ace skill, and its labels keep their
				// current text.
				TrAceCard_0.gameObject.SetActive(false);
			}
		} else {
			Skill AceSkill = null;
			if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP) {
				AceSkill	= player.GetAceCard().data.AceSkill;
			} else {
				AceSkill	= SingletonBehaviour<DBManager>.Instance.GetSkill(Singleton<BattleInfo>.Instance.BattleMatch.match_player_ace_skill);
			}

			if (AceSkill != null) {
				Label_0.text = SingletonBehaviour<DBManager>.Instance.GetText(AceSkill.Sk_na_id_Symbol);
				Label_1.text = AceSkill.GetDescStr(1, 1);
				// Set active explicitly because the same panel may have been hidden in an earlier
				// pass.
				TrAceCard_0.gameObject.SetActive(true);
			} else {
				Label_0.text = string.Empty;
				Label_1.text = string.Empty;
				TrAceCard_0.gameObject.SetActive(false);
			}
		}

		/////////////////////////
		// 어드벤처 파트너 스킬 //
		/////////////////////////
		Transform TrAceCard_1 = Parent.Find("Ace1");
		// The partner slot appears only when a friend is given, its state is not ADVENTURER and
		// its card has an ace skill.
		if (Friend != null && Friend.State != FriendInfo.FriendState.ADVENTURER) {
			TrAceCard_1.gameObject.SetActive(true);
			SprThumb = TrAceCard_1.Find("SprThumb").GetComponent<UISprite>();
			Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprThumb, Friend.CardInfo, true, null);
			Label_0 = TrAceCard_1.Find("LabelName").GetComponent<UILabel>();
			Label_1 = TrAceCard_1.Find("LabelDesc").GetComponent<UILabel>();

			if (Friend.CardInfo.AceSkill != null) {
				Label_0.text = SingletonBehaviour<DBManager>.Instance.GetText(Friend.CardInfo.AceSkill.Sk_na_id_Symbol);
				Label_1.text = Friend.CardInfo.AceSkill.GetDescStr(Friend.CardInfo.Lv, 1);
			} else {
				TrAceCard_1.gameObject.SetActive(false);
			}
		} else {
			TrAceCard_1.gameObject.SetActive(false);
		}
	}

	void StopBtnClick() {
		gameObject.SetActive(false);
		Singleton<BattleInfo>.Instance.InitAllCards();
		// Sent after the cards are reset and before the scene change, while BattleInfo still holds
		// the content type, match id and team index read here.
		SendBattleStopResult();
		SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.MAIN);
		Resources.UnloadUnusedAssets();
	}

	void PlayBtnClick() {
		gameObject.SetActive(false);
		// SetActive(false) first triggers OnDisable, which unregisters the popup from the
		// back-button manager before it is destroyed.
		Destroy(gameObject);

		// Clears the panel manager's menu reference so it no longer points at the destroyed popup.
		PopupPanelManager.Instance.TransformMenu = null;
	}

	/// <summary>
	/// Application back button click와 동일.
	/// </summary>
	public void AppBackButtonClick() {
		// The back button resumes play; it does not stop the match.
		PlayBtnClick();
	}

	/// <summary>
	/// 경기 중단 메뉴버튼 터치로 게임을 종료했을 때 처리.
	/// </summary>
	private void SendBattleStopResult() {
		// Each branch builds a different message type with all scores and points at zero. The team
		// id is SelectedTeamIdx minus one cast to byte, so index 1 sends 0.
		if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.COLOSSEUM) {
			CS_ColosseumComplete Send = new CS_ColosseumComplete();
			Send.match_id = Singleton<ColosseumManager>.Instance.BattleMatchId;
			Send.point = 0;
			Send.lose_point = 0;
			Send.score = 0;
			Send.first_score = 0;
			Send.team_id = (byte)(Singleton<BattleInfo>.Instance.SelectedTeamIdx - 1);

			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(Send);
		} else if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.LEAGUE) {
			CS_GalaxyMatchComplete BattleComplete = new CS_GalaxyMatchComplete();
			// The result value 2 is sent as is, and the same value is used in the arena branch.
			BattleComplete.result = 2;
			BattleComplete.target_sid = Singleton<PVPLeagueManager>.Instance.GetMatchTargetSlotInfo().sid;
			BattleComplete.match_score = 0;
			BattleComplete.first_score = 0;
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(BattleComplete);
			// Only the two PVP branches clear the last played partner.
			Singleton<FriendListManager>.Instance.LastPlayedPartner = null;
		} else if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.ARENA) {
			CS_ArenaMatchComplete Send = new CS_ArenaMatchComplete();
			Send.target_sid = Singleton<PVPArenaManager>.Instance.ArenaMatchTargetSID;
			Send.match_score = 0;
			Send.first_score = 0;
			Send.result = 2;
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(Send);
			Singleton<FriendListManager>.Instance.LastPlayedPartner = null;
		} else {
			CS_MatchComplete BattleComplete = new CS_MatchComplete();
			BattleComplete.match_id = Singleton<BattleInfo>.Instance.BattleMatch.match_id;
			BattleComplete.point = 0;
			BattleComplete.lose_point = 0;
			BattleComplete.score = 0;
			BattleComplete.first_score = 0;
			BattleComplete.team_id = (byte)(Singleton<BattleInfo>.Instance.SelectedTeamIdx - 1);
			BattleComplete.ismvp = 0;
			BattleComplete.isletha_finish = 0;
			BattleComplete.isspeedgame = 0;
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(BattleComplete);
		}
	}
}
