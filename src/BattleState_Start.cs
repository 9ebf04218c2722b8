/*
 * Opens a battle. Start clears both players' selection lists, hides the kick-off background,
 * creates the line push object, brings both teams' cards in, builds the action order and starts
 * passive skills. StartPlay then waits 1.5 seconds, sets every card's starting ATB, starts the
 * round tick and enters the fight state.
 */
using UnityEngine;
using System.Collections;

public class BattleState_Start : BattleState
{
    private const float c_fEnterCardDelay = 0.7f;
    private const float c_fControlStart = 1.5f;

    void Start()
    {
        Debug.Log("BattleState_Start");
        Singleton<BattleInfo>.Instance.UserPlayer.ClearSelectElementList();
        Singleton<BattleInfo>.Instance.RivalPlayer.ClearSelectElementList();



        BackBarPanelManager.Instance.HideKickOffBG();
        CardPanelManager.Instance.CreateLinePushObject();

        CardPanelManager.Instance.CardEnterScene(eCARDPLAYERINDEX.IDX_USER);
        CardPanelManager.Instance.CardEnterScene(eCARDPLAYERINDEX.IDX_RIVAL);

        CardPanelManager.Instance.SetActionOrderList();

        Singleton<BattleInfo>.Instance.UserPlayer.CreateStartPassiveSkill();
        Singleton<BattleInfo>.Instance.RivalPlayer.CreateStartPassiveSkill();

        StartCoroutine(StartPlay(null));
    }

    /// <summary>
    /// Overrides the base coroutine; TargetCard is not used here.
    /// </summary>
    public override IEnumerator StartPlay(BattleCard TargetCard = null)
    {
        yield return new WaitForSeconds(c_fControlStart);
        
        CardPanelManager.Instance.SetStartAllCardATB();
        BattlePlayManager.Instance.SetRoundTick(true);
        
        BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_FIGHT);
    }

    void EndZoomOut(UITweener tween)
    {
        BattlePanelManager.Instance.EnableZoomEffect(false);
    }
}
