// Part of the host (the PVP sub-scene's objects): what the PVP screen (the GameListLEAGUEInfo on
// SubScene_PVP's own object) lays out as its code declares it, applied each time the program loads it:
// the arena's rows, each a CPVPArenaItem whose try part is its button; the arena's buttons; the streak
// popup's prefab with its script; the league reward popup's button; the all-star room's card popup.
// Nothing else of the layout is made up: the rest stands blank.
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

static class PvpNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // The PVP screen is the sub-scene's own object: GameListLEAGUE.AppBackButtonClick and
        // CPVPRewardPopup.ResetBtnClick fetch its GameListLEAGUEInfo from the loaded sub-scene's object
        // (GetComponent), the one SubScene_PVP.PVPLeagueInfo names.
        SceneAssets.OnOwner.Add("SubScene_PVP.PVPLeagueInfo");
        SceneAssets.Layout("GameListLEAGUEInfo", c =>
        {
            var info = (GameListLEAGUEInfo)c;
            // The arena's rows under its part: SetPVPArenaItemList (GameListLEAGUEInfo.cs:617-626) fills a
            // CPVPArenaItem a target of SC_ArenaInfo, as many as the server sends (ArenaList.Rows, which
            // tells why one). A row's try part (ParentTry, shown while the target is not yet tried) is its
            // button: its TryBtnClick (CPVPArenaItem.cs:99), which nothing else calls.
            if (info.PVPArenaItemList.Length == 0)
                info.PVPArenaItemList = Enumerable.Range(0, ArenaList.Rows).Select(i =>
                {
                    GameObject row = info.ParentPVPArena.Find("PVPArenaItem" + i).gameObject;
                    CPVPArenaItem item = row.AddComponent<CPVPArenaItem>();
                    SceneAssets.Message(item.ParentTry.gameObject, row, "TryBtnClick");
                    return item;
                }).ToArray();
            // The arena's refresh and streak info buttons: GameListLEAGUEInfo's ArenaRefreshBtnClick and
            // VictoriesInfoBtnClick, which nothing else calls, each a button of the arena's part named after it.
            foreach (string handler in new[] { "ArenaRefreshBtnClick", "VictoriesInfoBtnClick" })
                SceneAssets.Message(info.ParentPVPArena.Find(handler.Replace("Click", "")).gameObject, c.gameObject, handler);
            // The league's reward popup (AddLeagueRewardPopup: a copy of PrefabRewardPopup, whose
            // CPVPRewardPopup it fetches) takes the reward by its button: its RewardBtnClick; and takes it
            // and starts the league again by its other: its ResetBtnClick; nothing else calls either.
            foreach (string handler in new[] { "RewardBtnClick", "ResetBtnClick" })
                SceneAssets.Message(info.PrefabRewardPopup.transform.Find(handler.Replace("Click", "")).gameObject, info.PrefabRewardPopup, handler);
            // The streak popup's prefab (VictoriesInfoBtnClick instantiates it under ParentArenaPopup) is the
            // CPVPArenaVictoriesPopup's: its copy shows the streak as it wakes (Awake). The prefab is an asset,
            // not an object of the scene: only its copies wake.
            GameObject popup = info.PrefabArenaVictoriesPopup;
            if (popup.GetComponents<CPVPArenaVictoriesPopup>().Length == 0)
            {
                Prefabs.Asset(popup);
                popup.AddComponent<CPVPArenaVictoriesPopup>();
                Prefabs.Asset(popup);    // with the objects its fields were given
            }
        });

        // The all-star room's card popup (AllStarFormation.OnClickListContent opens it on the tapped card of
        // the room's card list) stands over that list (its m_CardListUI, CardManagePopupUI.cs:235, 249: the
        // formation's own) and shows the card in its parts (its card cell and stat rows, Open), whose objects
        // lie past the depth the host wires.
        SceneAssets.Layout("AllStarFormation", c =>
        {
            var formation = (AllStarFormation)c;
            CardManagePopupUI popup = formation.m_CardManagePopupUI;
            if (popup.m_CardListUI == formation.m_CardListUI) return;
            if (popup.m_CardListUI != null) Object.DestroyImmediate(popup.m_CardListUI.gameObject);
            popup.m_CardListUI = formation.m_CardListUI;
            foreach (MonoBehaviour part in popup.GetComponentsInChildren<MonoBehaviour>(true))
                if (part.GetType().Assembly == c.GetType().Assembly) Scenes.Wire(part, 1);
        });
    }
}
