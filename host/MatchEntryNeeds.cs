// Part of the host (the scenes' objects): what the main scene's battle page carries that the way into
// a match fetches with GetComponent and uses without a check (see SceneAssets.Components).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

static class MatchEntryNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // The game list's info bar slides with a TweenPosition and shows the content's GameListInfo
        // (GameList.SetGameListInfo, ShowFriendList).
        SceneAssets.Components["GameList.GameListInfoObject"] = new[] { "TweenPosition", "GameListInfo" };
        // The list's panel clips and drags its rows (GameList.ClearItemList, ListInsertChapterItem).
        SceneAssets.Components["GameList.PanelObject"] = new[] { "UIPanel", "UIDraggablePanel" };
        // The battle page's event banner and the sub-content background open and close with the
        // lists (GameList.ShowFriendList, MenuMain.SetGameList).
        SceneAssets.Components["MenuMain.eventBanner"] = new[] { "EventBanner" };
        SceneAssets.Components["MenuMain.subContentsMenuBg"] = new[] { "SubContentsMenuBackground" };
        // The normal list's challenge button takes its clicks through a UIButtonMessage
        // (MatchButtonInfoNORMAL.RefreshGameListInfo).
        SceneAssets.Components["MatchButtonInfoNORMAL.m_ChallengeModeRadioBtn"] = new[] { "UIButtonMessage" };
        // The match info's battle panels: a child of ParentBattleInfo named by each eCHAPTER, the
        // chapter's MatchInfoBattle (MainMatchInfo.SetMatchBattleInfo, BattleGoButtonClick).
        SceneAssets.Slots["MainMatchInfo"] = c => Enum.GetNames(typeof(eCHAPTER))
            .Where(n => Type.GetType("MatchInfoBattle" + n + ", Assembly-CSharp") != null)
            .Select(n => new KeyValuePair<string, string>("ParentBattleInfo/" + n, "MatchInfoBattle" + n));
        // The special schedule's scene is its SpecialSchedule (SubScene_SpecialSchedule adds nothing of
        // its own); each of its rows is made from the row prefab's SpecialScheduleItem (UpdateItems).
        Scenes.SceneObjects["special_schedule"] = new[] { "SpecialSchedule" };
        SceneAssets.Components["SpecialSchedule.PrefabSpecialScheduleItem"] = new[] { "SpecialScheduleItem" };
    }
}
