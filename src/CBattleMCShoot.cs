/*
 * Drives the shoot animation: SetObject records the attacker and up to three targets. At the
 * White_P1 frame the cards flash, the camera shakes, and every card in CardPanelManager's target
 * list takes its damage. The snd_match_shoot frame plays the shot sound.
 */
using UnityEngine;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.events;
using System.Collections.Generic;

public class CBattleMCShoot : BasePumpkinBehaviour
{
    protected GameObject m_AtkObject;
    protected GameObject[] m_arTargetObject = new GameObject[3];
    
    public override void OnStart()
    {
        base.OnStart();

        root.addFrameScript("White_P1", WhiteFrameCallBack);
        root.addFrameScript("snd_match_shoot", PlaySound);
	}

    /// <summary>
    /// Damage goes to CardPanelManager's target list, not to the targets stored by SetObject; those
    /// are only used for the flash.
    /// </summary>
    protected virtual void WhiteFrameCallBack(CEvent e)
    {
        WhiteFlash(e);

        //Shaking occurs after the card hits.
        BackBarPanelManager.Instance.GetComponent<CCameraShake>().enabled = true;
        BackBarPanelManager.Instance.GetComponent<CCameraShake>().Shake(false);
        BackGroundPanelManager.Instance.EnableCameraShake();
        bool bCriticaled = false;

        for (int i = 0; i < CardPanelManager.Instance.m_TargetObjectList.Count; i++)
        {
            GameObject theTargetObj = CardPanelManager.Instance.m_TargetObjectList[i];

            BattleCard theBattleCard = theTargetObj.GetComponent<BattleCard>();

            // However many cards were hit critically, bCriticaled limits the critical log entry to
            // one per shot.
            if ((theBattleCard.IsHaveCriticaled() == true || theBattleCard.m_CardInfo.AttackedCritical == true) )
            {
                if (bCriticaled == false)
                {
                    bCriticaled = true;
                    BattleLogManager.Instance.CreateLog( null, CardPanelManager.Instance.m_BattleActionCard.m_Owner, eBATTLELOG.LOG_Critical, 0, 0, 0);
                }
            }

            theBattleCard.DecreaseHPByDamage();
        }
    }

    /// <summary>
    /// Slots past TargetList.Count are set to null so targets from an earlier shot do not flash
    /// again. For example, two targets fill slots 0 and 1 and clear slot 2. Entries past the third
    /// are ignored.
    /// </summary>
    public void SetObject(GameObject AtkObject, List<GameObject> TargetList)
    {
		m_AtkObject = AtkObject;

        for (int i = 0; i < m_arTargetObject.Length; i++)
        {
            if (i < TargetList.Count)
            {
                m_arTargetObject[i] = TargetList[i];
            }
            else
            {
                m_arTargetObject[i] = null;
            }
        }
    }

    /// <summary>
    /// Null slots and a null attacker are skipped, so a shot with fewer than three targets is fine.
    /// </summary>
    public virtual void WhiteFlash(CEvent e)
    {
        if (m_AtkObject != null)
        {
            m_AtkObject.GetComponent<BattleCard>().SetFightWhiteFlash();
        }

        for (int i = 0; i < m_arTargetObject.Length; i++)
        {
            if (m_arTargetObject[i] != null)
            {
                m_arTargetObject[i].GetComponent<BattleCard>().SetFightWhiteFlash();
            }
        }
	}

    public virtual void PlaySound(CEvent e)
    {
        CSoundManager.Instance.PlaySound("snd_match_shoot");
    }
}
