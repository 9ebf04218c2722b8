// Part of the host (the scenes' objects): what the main scene's battle page carries that the way into
// a match fetches with GetComponent and uses without a check (see SceneAssets.Components), and what
// the scenes lay out as their code declares it (SceneAssets.Layout, applied each time the program
// loads them): the battle page's lists, each with its content's class and its info bar's match
// buttons; the match info's scroll bar
// and story popup; the league's ranking rows; the friend list's parts and rows; the colosseum's and
// the PVP screens' parts; the all-star room panel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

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
        // The match info's drops scroll sideways in PanelDrag, whose horizontal scroll bar dims the
        // arrows at either end every frame (MainMatchInfo.UpdateDropScrollBtnAlpha, from FixedUpdate).
        SceneAssets.Layout("MainMatchInfo", c =>
        {
            var info = (MainMatchInfo)c;
            if (info.PanelDrag.horizontalScrollBar == null)
                info.PanelDrag.horizontalScrollBar = info.PanelDrag.transform.Find("HorizontalScrollBar").GetComponent<UIScrollBar>();
        });
        // Its story popup opens by the story button only (StoryButtonClick; its OK and cancel hide it).
        SceneAssets.Hidden.Add("MainMatchInfo.PopupStoryEvent");
        // The special schedule's scene is its SpecialSchedule (SubScene_SpecialSchedule adds nothing of
        // its own); each of its rows is made from the row prefab's SpecialScheduleItem (UpdateItems).
        Scenes.SceneObjects["special_schedule"] = new[] { "SpecialSchedule" };
        SceneAssets.Components["SpecialSchedule.PrefabSpecialScheduleItem"] = new[] { "SpecialScheduleItem" };

        // The battle page's lists: gameList holds a child named after each of the first five eCONTENT
        // values (MenuMain.SetGameList, CurGameList, AllInitGameList walk them by name and ask each for its
        // GameList), carrying the list class whose ContentType is that content.
        SceneAssets.Layout("MenuMain", c =>
        {
            GameObject lists = ((MenuMain)c).gameList;
            foreach (KeyValuePair<eCONTENT, Type> list in Lists)
            {
                GameObject child = lists.transform.Find(list.Key.ToString()).gameObject;
                if (child.GetComponents(list.Value).Length == 0) child.AddComponent(list.Value);
            }
        });
        // The info bar's content shows its content's group under its UnlockGroup, "Group<content>" with
        // its "Lock" and "UnLock" (MenuContent.init, SetShowLockByRank), and resets the match button
        // under that group, found under the content's "UnLockGroup" (GameListInfo.cs:25): the same object.
        // Each group's "UnLock" holds its content's MatchButtonInfo class, the info bar's own
        // (m_IsGameListInfo: the normal one's mode buttons rebuild the list, the all-star one's match button shows).
        SceneAssets.Layout("GameListInfo", c =>
        {
            GameObject unlockGroup = ((GameListInfo)c).m_Content.UnlockGroup;
            unlockGroup.name = "UnLockGroup";
            foreach (KeyValuePair<eCONTENT, Type> button in InfoButtons)
            {
                GameObject unlock = unlockGroup.transform.Find("Group" + button.Key + "/UnLock").gameObject;
                if (unlock.GetComponents(button.Value).Length == 0) unlock.AddComponent(button.Value);
            }
            unlockGroup.GetComponentInChildren<MatchButtonInfoNORMAL>(true).m_IsGameListInfo = true;
            unlockGroup.GetComponentInChildren<MatchButtonInfoALLSTAR>(true).m_IsGameListInfo = true;
        });
        // The special button's guerrilla label blinks (MatchButtonInfoSPECIAL.OnRecvInfo plays it), the
        // normal button's icon spins in challenge mode (RefreshGameListInfo shows it): the fields are
        // declared UITweener, the scene's objects a fading and a turning tween.
        SceneAssets.Layout("MatchButtonInfoSPECIAL", c =>
        {
            var button = (MatchButtonInfoSPECIAL)c;
            if (button.m_GuerrillaLabelTw == null) button.m_GuerrillaLabelTw = Tween<TweenAlpha>("m_GuerrillaLabelTw", c.transform, typeof(UILabel));
        });
        // Its normal and challenge buttons are a radio pair, neither checked until its Reset checks the
        // mode's (Reset: "Both buttons in the same state means nothing has been chosen yet").
        SceneAssets.Layout("MatchButtonInfoNORMAL", c =>
        {
            var button = (MatchButtonInfoNORMAL)c;
            if (button.m_MainIconSpinEff == null) button.m_MainIconSpinEff = Tween<TweenRotation>("m_MainIconSpinEff", c.transform);
            foreach (UICheckbox radio in new[] { button.m_NormalModeRadioBtn, button.m_ChallengeModeRadioBtn })
            {
                radio.startsChecked = false;
                radio.radioButtonRoot = c.transform;
            }
        });
        // The normal and special lists page their chapters through their panel, whose row prefab is a
        // chapter row (GameList.SetChapterItemSlideMove, GameListNORMAL.ListInsertChapterItem cast each
        // row to MenuChapterListItem).
        SceneAssets.Layout("GameListNORMAL", c => ChapterRows((GameList)c));
        SceneAssets.Layout("GameListSPECIAL", c => ChapterRows((GameList)c));
        // The colosseum's info screen is its list object's GameListColosseumInfo (GameListCOLOSSEUM.SetGameList,
        // OnRecv_SC_ColosseumInfo).
        SceneAssets.Components["GameListCOLOSSEUM.GameListObject"] = new[] { "GameListColosseumInfo" };
        // Its battle start button (GameListColosseumInfo.SetBattleInfo: ParentBattleInfo's
        // "GroupBtn/BtnBattleStart", enabled through its collider) starts the colosseum's match: the
        // list's StartBtnClick, which nothing else calls.
        SceneAssets.Layout("GameListCOLOSSEUM", c =>
        {
            var list = (GameListCOLOSSEUM)c;
            Transform start = list.GameListObject.GetComponent<GameListColosseumInfo>().ParentBattleInfo.Find("GroupBtn/BtnBattleStart");
            if (start.GetComponents<UIButtonMessage>().Length > 0) return;
            UIButtonMessage click = start.gameObject.AddComponent<UIButtonMessage>();
            click.target = list.gameObject;
            click.functionName = "StartBtnClick";
        });
        // The PVP screen's arena and league tabs start unchecked: the code checks the one it shows
        // (GameListLEAGUEInfo.UpdatePVPLeagueInfo, UpdatePVPArenaInfo), which their state change follows.
        SceneAssets.Layout("GameListLEAGUEInfo", c =>
        {
            var info = (GameListLEAGUEInfo)c;
            info.BtnRadioArena.startsChecked = false;
            info.BtnRadioLeague.startsChecked = false;
        });

        AllStarRoom();
        // The league's ranking popup: a row a side of the league, the player and the league's teams
        // (MatchManager.SortMatchRank; arTeamLeagueResult holds the teams' results), each a
        // MatchRankListItem (SetRankList).
        SceneAssets.Layout("MatchRankingPopup", c =>
        {
            var popup = (MatchRankingPopup)c;
            if (popup.m_arRankObjList.Length > 0) return;
            popup.m_arRankObjList = Enumerable.Range(0, 1 + MatchManager.Instance.arTeamLeagueResult.Length).Select(i =>
            {
                GameObject row = Engine.Placeholder("Rank" + i);
                row.transform.parent = popup.transform;
                row.AddComponent<MatchRankListItem>();
                return row;
            }).ToArray();
        });

        // The friend list (the friend sub-scene's panel; a match's helper is chosen there, then
        // GameList.FriendClick): its parts slide in and out, each a SimpleComeOutBehaviour (on its
        // TweenPosition) - the rows' grid first, whose close ends the panel (FriendListPanel.Init:
        // m_ComeOutObjList[0] unloads the sub-scene; the rows show in every state, the title bar not in
        // WRITE_MAIL; the list's panel slides its own TweenPosition a page at a time, OnChangePage), and
        // the title bar (OnResponseFriendList leaves it open on a reopen). A page
        // shows m_FriendListItems.Length rows (FriendCntPerPage, never 0): the rows under its grid,
        // five a page as MaxPage tells of it. A row's tap is its FriendClick (the only way to
        // GameList.FriendClick, MenuFriendListItem.cs:401), its hold its FriendLongPress (the tutorial
        // turns the row's UIButtonMessageForLongPress off, MenuFriendListItem.cs:133).
        SceneAssets.Layout("FriendListPanel", c =>
        {
            var panel = (FriendListPanel)c;
            foreach (GameObject part in new[] { panel.m_Grid.gameObject, panel.m_TitleBarObj })
                panel.m_ComeOutObjList.Add(part.GetComponents<SimpleComeOutBehaviour>().FirstOrDefault() ?? part.AddComponent<SimpleComeOutBehaviour>());
            if (panel.m_FriendListItems.Length > 0) return;
            panel.m_FriendListItems = Enumerable.Range(0, FriendRows).Select(i =>
            {
                GameObject row = panel.m_Grid.transform.Find("FriendListItem" + i).gameObject;
                row.AddComponent<UIButtonMessage>().functionName = "FriendClick";
                row.AddComponent<UIButtonMessageForLongPress>().functionName = "FriendLongPress";
                MenuFriendListItem item = row.AddComponent<MenuFriendListItem>();
                // A row's extra info is the child named after the panel's state (MenuFriendListItem.init
                // shows it by name: SELECTION's partner mark, MANAGEMENT's child named after the friend's state).
                foreach (FriendListPanel.FriendListState state in new[] { FriendListPanel.FriendListState.MANAGEMENT,
                    FriendListPanel.FriendListState.SELECTION, FriendListPanel.FriendListState.WRITE_MAIL })
                    item.m_AdditionalInfoObj.transform.Find(state.ToString());
                item.m_AdditionalInfoObj.transform.Find(FriendListPanel.FriendListState.SELECTION.ToString()).gameObject.AddComponent<PartnerInfoBehaviour>();
                foreach (FriendInfo.FriendState state in Enum.GetValues(typeof(FriendInfo.FriendState)))
                    if (state != FriendInfo.FriendState.NONE && state != FriendInfo.FriendState.MAX)
                        item.m_AdditionalInfoObj.transform.Find(FriendListPanel.FriendListState.MANAGEMENT + "/" + state);
                return item;
            }).ToArray();
        });
    }

    /// <summary>The all-star room panel (the allstar sub-scene's, hidden until a room's reply or the making
    /// of a room opens it) and its formation: the panel slides in and out by its come-out part, the
    /// first of which hides it as its close ends (AllStarRoomPanel.Init); the formation's cells under m_FormationParentObj are named by position and index, FW/MF/DF 0-2 and
    /// GK0 (AllStarFormation.LoadPos, FindChild(pos + idx)), each a FormationUIContent of that position and
    /// index (FormationFocusOn, OnClickContent read them).</summary>
    static void AllStarRoom()
    {
        SceneAssets.Hidden.Add("SubScene_AllStar.m_AllStarRoomPanel");   // shown by its Open only
        SceneAssets.Layout("AllStarRoomPanel", c =>
        {
            var panel = (AllStarRoomPanel)c;
            if (panel.m_ComeOutObjList.Count > 0) return;
            GameObject part = Engine.Placeholder("ComeOut");
            part.transform.parent = panel.transform;
            part.SetActive(false);
            part.AddComponent<TweenPosition>();
            panel.m_ComeOutObjList.Add(part.AddComponent<SimpleComeOutBehaviour>());
            part.SetActive(true);
        });
        SceneAssets.Layout("AllStarFormation", c =>
        {
            Transform cells = ((AllStarFormation)c).m_FormationParentObj.transform;
            foreach (eChPosition pos in new[] { eChPosition.FW, eChPosition.MF, eChPosition.DF, eChPosition.GK })
                for (int i = 0; i < (pos == eChPosition.GK ? 1 : 3); i++)
                {
                    FormationUIContent cell = cells.Find(pos.ToString() + i).GetComponent<FormationUIContent>();
                    cell.m_Position = pos;
                    cell.m_Index = i;
                }
        });
    }

    /// <summary>The friend list's rows a page.</summary>
    const int FriendRows = 5;

    /// <summary>Each content's list class, by the content it names (its ContentType).</summary>
    static readonly Dictionary<eCONTENT, Type> Lists = new Dictionary<eCONTENT, Type>
    {
        { eCONTENT.NORMAL, typeof(GameListNORMAL) }, { eCONTENT.SPECIAL, typeof(GameListSPECIAL) },
        { eCONTENT.COLOSSEUM, typeof(GameListCOLOSSEUM) }, { eCONTENT.PVP, typeof(GameListLEAGUE) },
        { eCONTENT.ALLSTAR, typeof(GameListALLSTAR) },
    };

    /// <summary>Each content's match button class on the info bar, by the content it shows.</summary>
    static readonly Dictionary<eCONTENT, Type> InfoButtons = new Dictionary<eCONTENT, Type>
    {
        { eCONTENT.NORMAL, typeof(MatchButtonInfoNORMAL) }, { eCONTENT.SPECIAL, typeof(MatchButtonInfoSPECIAL) },
        { eCONTENT.COLOSSEUM, typeof(MatchButtonInfoCOLOSSEUM) }, { eCONTENT.PVP, typeof(MatchButtonInfoLEAGUE) },
        { eCONTENT.ALLSTAR, typeof(MatchButtonInfoALLSTAR) },
    };

    /// <summary>A tween on a child object of its own, idle until the code plays it.</summary>
    static T Tween<T>(string name, Transform parent, params Type[] also) where T : UITweener
    {
        GameObject go = Engine.Placeholder(name);
        go.transform.parent = parent;
        foreach (Type t in also) go.AddComponent(t);
        T tween = go.AddComponent<T>();
        tween.enabled = false;
        return tween;
    }

    /// <summary>The list's panel's row prefab carries the chapter row's script.</summary>
    static void ChapterRows(GameList list)
    {
        var prefab = (GameObject)typeof(UIDraggablePanel2).GetField("m_ItemPrefab", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list.DragPanel);
        if (prefab != null && prefab.GetComponents<MenuChapterListItem>().Length == 0) Scenes.Wire(prefab.AddComponent<MenuChapterListItem>(), 1);
    }

}
