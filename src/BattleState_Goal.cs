/*
 * Tears down the field after a goal. Awake freezes ATB charging and the round tick and sends both
 * teams' cards out of the scene, then DestroyAllCards waits one second for that exit before
 * destroying the battle cards and closing battle popups and buttons.
 */
using UnityEngine;
using System.Collections;

public class BattleState_Goal : BattleState
{
    void Awake()
    {
        CardPanelManager.Instance.SetStopAllCardATB();

        BattlePlayManager.Instance.SetRoundTick( false );
        
        CardPanelManager.Instance.CardLeaveInScene( Singleton<BattleInfo>.Instance.UserPlayer );
        CardPanelManager.Instance.CardLeaveInScene( Singleton<BattleInfo>.Instance.RivalPlayer );
        
        StartCoroutine( DestroyAllCards()  );
    }

    IEnumerator DestroyAllCards()
    {
        yield return new WaitForSeconds(1.0f);
        
        CardPanelManager.Instance.DestoryAllBattleCard( Singleton<BattleInfo>.Instance.UserPlayer );
        CardPanelManager.Instance.DestoryAllBattleCard( Singleton<BattleInfo>.Instance.RivalPlayer );

        // The menu object is destroyed only if it was created, while the card info popup is just
        // hidden.
        if (PopupPanelManager.Instance.CreatedObjectMenu)
        {
            Destroy(PopupPanelManager.Instance.TransformMenu.gameObject);
        }

        if (PopupPanelManager.Instance.IsShowBattleCardInfo())
        {
            PopupPanelManager.Instance.TransformBattleCardInfo.gameObject.SetActive(false);
        }

        PopupPanelManager.Instance.ClosePresentSituationBtnClick();
        PopupPanelManager.Instance.HideGuideBtn();
        // BTS-3506 팀정보 버튼 노출 오류 수정
        PopupPanelManager.Instance.HideTeamInfoBtn();
    }
}
