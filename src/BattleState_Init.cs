/*
 * Sets up a battle in one pass. Awake initializes the panels and play managers, gives both teams
 * their starting spirits, builds the skills for both sides, prepares the cards' ATB and on-screen
 * objects, creates the AIs and zooms to the center. Start, which Unity runs after Awake, fills the
 * team info popup and only then switches to the intro state, so the intro begins after all of this
 * setup. Paired steps handle the user first, then the rival.
 */
using UnityEngine;

public class BattleState_Init : BattleState
{
    void Awake()
    {
        Debug.Log("BattleState_Init");

        // UnloadUnusedAssets는 해상도 변경 후 로딩할때만 호출 - 그래서 성능 저하. 자주 호출하지 마세요!
        Resources.UnloadUnusedAssets();

        // Sends a loading-complete message through NetworkManager before local setup continues.
        CS_LoadingComplete csReq = new CS_LoadingComplete();
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(csReq);

        // The managers are initialized first; the skill and card steps below call into them.
        BackBarPanelManager.Instance.Initialize();
        CardPanelManager.Instance.Initialize();
        BattlePanelManager.Instance.Initialize();
        CommandPanelManager.Instance.Initialize();
        PopupPanelManager.Instance.Initialize();
        BattlePlayManager.Instance.Initialize();
        Singleton<BattleCardManager>.Instance.Initialize();
        SWFPanelManager.Instance.Initialize();
        
        Singleton<BattleInfo>.Instance.UserPlayer.SetAllCardsInitSkillATB();
        Singleton<BattleInfo>.Instance.RivalPlayer.SetAllCardsInitSkillATB();

        // Default spirits for both sides; a tutorial can override them next.
        Singleton<BattleInfo>.Instance.UserPlayer.BattleSpirits = 100;
        Singleton<BattleInfo>.Instance.RivalPlayer.BattleSpirits = 100;

        // Tutorial values are in units of 100 and used once: e.g. UserPlayerSpirits 3 gives 300
        // spirits, then the stored value is reset to 0 so a later battle keeps the default. A
        // stored 0 leaves the default 100.
        if (TutorialManager.CreateInstance)
        {
            if (SingletonBehaviour<TutorialManager>.Instance.UserPlayerSpirits != 0)
            {
                Singleton<BattleInfo>.Instance.UserPlayer.BattleSpirits = SingletonBehaviour<TutorialManager>.Instance.UserPlayerSpirits * 100;
                SingletonBehaviour<TutorialManager>.Instance.UserPlayerSpirits = 0;
            }
            if (SingletonBehaviour<TutorialManager>.Instance.RivalPlayerSpirits != 0)
            {
                Singleton<BattleInfo>.Instance.RivalPlayer.BattleSpirits = SingletonBehaviour<TutorialManager>.Instance.RivalPlayerSpirits * 100;
                SingletonBehaviour<TutorialManager>.Instance.RivalPlayerSpirits = 0;
            }
        }

		// 날씨 면역 스킬 셋팅을 위해 내 팀과 상대팀 도시 ID는 배틀 초기화 시점에 세팅하도록 한다.
		BattleSkillManager.Instance.CreateWeatherImmunitySkill(Singleton<BattleInfo>.Instance.UserPlayer);
		BattleSkillManager.Instance.CreateWeatherImmunitySkill(Singleton<BattleInfo>.Instance.RivalPlayer);
		BattleSkillManager.Instance.CreateWeatherSkill ((int)Singleton<BattleInfo>.Instance.Weather);

        // PVP builds ace and passive skills for both teams from their own ace cards. Every other
        // content type takes the rival's ace skill from the match data, adds a friend ace skill
        // for the user only, and still gives both sides passives.
        switch (Singleton<BattleInfo>.Instance.m_eContentType)
        {
            case eCONTENT.PVP:
	            BattleSkillManager.Instance.CreatePVPAceSkill(Singleton<BattleInfo>.Instance.UserPlayer, Singleton<BattleInfo>.Instance.UserPlayer.GetAceCard());

	            BattleSkillManager.Instance.CreatePVPAceSkill(Singleton<BattleInfo>.Instance.RivalPlayer, Singleton<BattleInfo>.Instance.RivalPlayer.GetAceCard());
	            BattleSkillManager.Instance.CreateBattleAceSkill(Singleton<BattleInfo>.Instance.UserPlayer);
	            BattleSkillManager.Instance.CreateBattleAceSkill(Singleton<BattleInfo>.Instance.RivalPlayer);
	            BattleSkillManager.Instance.CreateBattlePassiveSkill(Singleton<BattleInfo>.Instance.UserPlayer);
	            BattleSkillManager.Instance.CreateBattlePassiveSkill(Singleton<BattleInfo>.Instance.RivalPlayer);

            break;

            default:
                BattleSkillManager.Instance.CreateBattleAceSkill(Singleton<BattleInfo>.Instance.UserPlayer);
                BattleSkillManager.Instance.CreateBattleAceSkillByMatch(Singleton<BattleInfo>.Instance.RivalPlayer, Singleton<BattleInfo>.Instance.BattleMatch.match_player_ace_skill);
                BattleSkillManager.Instance.CreateBattleFriendAceSkill(Singleton<BattleInfo>.Instance.UserPlayer);
                BattleSkillManager.Instance.CreateBattlePassiveSkill(Singleton<BattleInfo>.Instance.UserPlayer);
                BattleSkillManager.Instance.CreateBattlePassiveSkill(Singleton<BattleInfo>.Instance.RivalPlayer);

            break;
        }

        // Spirit stone and job skills are added for both sides whatever the content type.
        BattleSkillManager.Instance.CreateBattleSpiritStonesSkill(Singleton<BattleInfo>.Instance.UserPlayer);
        BattleSkillManager.Instance.CreateBattleSpiritStonesSkill(Singleton<BattleInfo>.Instance.RivalPlayer);
        BattleSkillManager.Instance.CreateBattleJobSkill(Singleton<BattleInfo>.Instance.UserPlayer);
        BattleSkillManager.Instance.CreateBattleJobSkill(Singleton<BattleInfo>.Instance.RivalPlayer);

        // Team affection data is initialized right before the affection skills are built; the
        // rival uses its own creation method.
        SingletonBehaviour<PlayerAssetManager>.Instance.InitTeamAffection();
        BattleSkillManager.Instance.CreateBattleTeamAffectionSkill(Singleton<BattleInfo>.Instance.UserPlayer);
        BattleSkillManager.Instance.CreateRivalBattleTeamAffectionSkill(Singleton<BattleInfo>.Instance.RivalPlayer);

        // The arena buff goes to the user only, and only in PVP arena battles.
        if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.ARENA)
        {
            BattleSkillManager.Instance.CreateArenaBuffSkill(Singleton<BattleInfo>.Instance.UserPlayer);
        }

        // Cards are initialized and given random starting ATB before their scene objects are
        // created and placed.
        Singleton<BattleInfo>.Instance.UserPlayer.InitAllCardsBeforeBattleStart();
        Singleton<BattleInfo>.Instance.RivalPlayer.InitAllCardsBeforeBattleStart();

        Singleton<BattleInfo>.Instance.UserPlayer.AllCardsInitRandomATB();
        Singleton<BattleInfo>.Instance.RivalPlayer.AllCardsInitRandomATB();

        CardPanelManager.Instance.SetPlayerCardObject(Singleton<BattleInfo>.Instance.UserPlayer);
        CardPanelManager.Instance.SetPlayerCardObject(Singleton<BattleInfo>.Instance.RivalPlayer);

        CardPanelManager.Instance.CreateAllEnterCard(Singleton<BattleInfo>.Instance.UserPlayer);
        CardPanelManager.Instance.CreateAllEnterCard(Singleton<BattleInfo>.Instance.RivalPlayer);
        CardPanelManager.Instance.InitAllCardsPosition(Singleton<BattleInfo>.Instance.UserPlayer);
        CardPanelManager.Instance.InitAllCardsPosition(Singleton<BattleInfo>.Instance.RivalPlayer);

        // An AI is created for each team after the cards exist on screen.
        BattleAIManager.Instance.Initialize();
        BattleAIManager.Instance.CreateAI(Singleton<BattleInfo>.Instance.UserPlayer);
        BattleAIManager.Instance.CreateAI(Singleton<BattleInfo>.Instance.RivalPlayer);

        BattleSceneManager.Instance.CenterZoomIn();
    }

    void Start()
    {
        PopupPanelManager.Instance.PresentSituationPopup.CreateTeamInfoItem();

        BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_INTRO);
    }
}
