// What the Battle scene holds for the matches the tutorial plays (the scene file is not written): the
// scene's objects wake in the order the scene gives them; the command buttons message their panel.
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

static class TutorialBattleNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // BackBarPanelManager.Awake: "CardPanelManager.Instance must already exist when this Awake runs"
        // (its GK status rows copy CardPanelManager's tween factor): the card panel wakes first.
        string[] battle = Scenes.SceneObjects["Battle"];
        Scenes.SceneObjects["Battle"] = battle.Where(n => n == "CardPanelManager").Concat(battle.Where(n => n != "CardPanelManager")).ToArray();
        // PopupPanelManager.Awake hides the team info (CTeamInfo.ShowBtn(false) in the tutorial), whose own Awake keeps
        // the transform that its popup's close moves (ShowPopup(false), each goal): in the scene it wakes first. Taken out of
        // its manager (wired inactive) and put back, it wakes alone (Awake, OnEnable, OnDisable) before the manager does.
        SceneAssets.Layout("PopupPanelManager", c =>
        {
            Transform info = ((PopupPanelManager)c).m_CTeamInfo.transform;
            info.parent = null;
            info.parent = c.transform;
        });
        // The command panel's buttons (Command/<command>/BattleCommandBtn, CommandPanelManager.Awake, CBattleCommand.Awake)
        // message the panel: CBattleCommand.SetEnable names the panel's handler (AttackCommandClick, ...) on their UIButtonMessage.
        SceneAssets.Layout("CommandPanelManager", c =>
        {
            foreach (string command in new[] { "CommandAttack", "CommandPass", "CommandSkill", "CommandShoot", "CommandWait", "CommandLongPass" })
                c.transform.Find("Command/" + command + "/BattleCommandBtn").GetComponent<UIButtonMessage>().target = c.gameObject;
        });
    }
}
