/*
 * Shows the player's arena win streak, the bonus that goes with it, and a live countdown to the
 * end of the buff. Awake fills the streak labels and then calls SetIncreaseInfo. Both pick the
 * bonus row by capping the win count at the largest bonus key. FixedUpdate refreshes the timer on
 * each fixed step from PVPArenaManager.EndBuffTime. The popup is registered with
 * AppBackButtonManager while enabled, and both the close and back buttons end in CloseBtnClick,
 * which destroys it.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

public class CPVPArenaVictoriesPopup : MonoBehaviour
{
    public UILabel LabelTime;
    public UILabel LabelVictories;
    public UILabel LabelVictoriesTxt;

    public Transform ParentIncEff;
    public Transform ParentIncGP;
    public Transform ParentIncGold;
    public UILabel LabelNextVictories;

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so the back-button manager only holds this popup
        // while it is active.
        AppBackButtonManager.Instance.AddObject(this);
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    void Awake()
    {
        LabelVictories.text = Singleton<PVPArenaManager>.Instance.Victories.ToString();
        if (Singleton<PVPArenaManager>.Instance.Victories >= 1)
        {
            LabelVictoriesTxt.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_arena_successive");
        }
        else
        {
            LabelVictoriesTxt.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_arena_successive_zero");
        }

        ArenaBonus nextisbonus = SingletonBehaviour<DBManager>.Instance.GetMaxArenaBonus();
        // Caps the streak at the highest bonus key so the lookup never goes past the table. With a
        // largest key of 10, a streak of 13 uses row 10 and a streak of 3 uses row 3.
        int victory = nextisbonus.Key > Singleton<PVPArenaManager>.Instance.Victories ? Singleton<PVPArenaManager>.Instance.Victories : nextisbonus.Key;
        nextisbonus = SingletonBehaviour<DBManager>.Instance.GetArenaBonus(victory);
        // A null row or a bonus text of "0" means there is nothing to announce, and either leaves
        // the label empty.
        if (nextisbonus != null && nextisbonus.AB_Bonus_Text != "0")
        {
            LabelNextVictories.text = SingletonBehaviour<DBManager>.Instance.GetText(nextisbonus.AB_Bonus_Text_Symbol);
        }
        else
        {
            LabelNextVictories.text = string.Empty;
        }

        SetIncreaseInfo();
    }

    void FixedUpdate()
    {
        // Once the end time has passed, the label is pinned to zeros instead of showing a negative
        // span.
        if (Singleton<PVPArenaManager>.Instance.EndBuffTime > DateTime.Now)
        {
            TimeSpan ts = Singleton<PVPArenaManager>.Instance.EndBuffTime - DateTime.Now;
            if (ts.TotalSeconds > 0)
            {
                LabelTime.text = UIUtil.ConvertToRemainTimeBuff(ts, "ui_buffevent_day_title");
            }
        }
        else
        {
            LabelTime.text = "00:00:00";
        }
    }

    void SetIncreaseInfo()
    {
        //1. Effect
        //2. GP, Gold
        string victoresEff = string.Empty;
        string victoresGP = string.Empty;
        string victoresGold = string.Empty;
        
        ArenaBonus increaseEffect = SingletonBehaviour<DBManager>.Instance.GetMaxArenaBonus();

        int victory = increaseEffect.Key > Singleton<PVPArenaManager>.Instance.Victories ? Singleton<PVPArenaManager>.Instance.Victories : increaseEffect.Key;
        increaseEffect = SingletonBehaviour<DBManager>.Instance.GetArenaBonus(victory);

        if (increaseEffect != null)
        {
            // A row whose GP, Gold and buff are all zero has no bonus, so every group switches to
            // its invalid label and no text is written.
            if (increaseEffect.AB_Bonus_GP == 0 && increaseEffect.AB_Bonus_Gold == 0 && increaseEffect.AB_Bonus_Buff == 0)
            {
                SetInvalidEffect();
                return;
            }

            // The buff value is used as a skill id. If no skill matches, only the effect group
            // turns invalid, GP and Gold still show, and victoresEff stays empty.
            Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(increaseEffect.AB_Bonus_Buff);
            if (skill != null)
            {
                victoresEff = skill.GetDescStr(1, 1);
            }
            else
            {
                ParentIncEff.Find("Label").gameObject.SetActive(false);
                ParentIncEff.Find("Symbol").gameObject.SetActive(false);
                ParentIncEff.Find("LabelInvaild").gameObject.SetActive(true);
            }

            victoresGP = "GP +" + increaseEffect.AB_Bonus_GP;
            victoresGold = "Gold +" + increaseEffect.AB_Bonus_Gold;

        }
        else
        {
            SetInvalidEffect();
            return;
        }

        SetVictoresLabel(ParentIncEff, victoresEff);
        SetVictoresLabel(ParentIncGP, victoresGP);
        SetVictoresLabel(ParentIncGold, victoresGold);
    }

    void SetVictoresLabel(Transform Parent, string strLabel)
    {
        UILabel Label = Parent.Find("Label").GetComponent<UILabel>();
        Label.text = strLabel;
    }

    void SetInvalidEffect()
    {
        ParentIncEff.Find("Label").gameObject.SetActive(false);
        ParentIncEff.Find("Symbol").gameObject.SetActive(false);
        ParentIncEff.Find("LabelInvaild").gameObject.SetActive(true);

        ParentIncGP.Find("Label").gameObject.SetActive(false);
        ParentIncGP.Find("Symbol").gameObject.SetActive(false);
        ParentIncGP.Find("LabelInvaild").gameObject.SetActive(true);

        ParentIncGold.Find("Label").gameObject.SetActive(false);
        ParentIncGold.Find("Symbol").gameObject.SetActive(false);
        ParentIncGold.Find("LabelInvaild").gameObject.SetActive(true);
    }



    void CloseBtnClick()
    {
        // Deactivating first runs OnDisable at once, which unregisters from the back-button
        // manager before Destroy, which Unity carries out after the current update loop.
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public void AppBackButtonClick()
    {
        CloseBtnClick();
    }
}
