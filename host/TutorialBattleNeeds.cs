// What the Battle scene's load order holds for the matches the tutorial plays (the scene file is not
// written): the scene's objects wake in the order the scene gives them.
using System.Linq;
using System.Runtime.CompilerServices;

static class TutorialBattleNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // BackBarPanelManager.Awake: "CardPanelManager.Instance must already exist when this Awake runs"
        // (its GK status rows copy CardPanelManager's tween factor): the card panel wakes first.
        string[] battle = Scenes.SceneObjects["Battle"];
        Scenes.SceneObjects["Battle"] = battle.Where(n => n == "CardPanelManager").Concat(battle.Where(n => n != "CardPanelManager")).ToArray();
    }
}
