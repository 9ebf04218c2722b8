/*
 * One second after the state starts, resets card positions, hides the background and switches the
 * SWF panel to its shoot state.
 */
using UnityEngine;
using System.Collections;

public class BattleState_Shoot : BattleState
{
    private const float c_fShootDelay = 1f;

    private Card FWCard;

    void Awake()
    {
    }

    void Start()
    {
        StartCoroutine(SetShootState());
    }

    IEnumerator SetShootState()
    {
        yield return new WaitForSeconds(c_fShootDelay);

        CardPanelManager.Instance.InitCardListPosition();

        BattlePanelManager.Instance.BGHide();

        SWFPanelManager.Instance.ChangeSWFState(eBATTLESWFSTATE.SWF_SHOOT);
    }
}
