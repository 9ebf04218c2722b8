// Part of the host (the scenes' objects): what the social and progression screens hold as their code
// declares it (the scene files are not written): the chat's, mail's and forum's come-out parts, the
// chat's channel field wired to its handler, the mail tabs' classes and rows, the tab buttons that are
// radio groups (mail, friends, collection), the invite page's reward rows, the forum rows' buttons, the
// sponsor popup and its mission lists' rows, the management scene's slots and root, the skill popup's
// tweens, the main menu's buff slots; applied each time the program loads them (SceneAssets.Layout, after
// other parts').
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;

static class SocialNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // The chat popup (MsgBoxManager.ChatPopup): its come-out part, element 0 of which closes the panel
        // (ChatPanel.Init); the channel field submits to OnSubmitChNum through the input's submit message
        // (only the line field's onSubmit is set in code, ChatPanel.Init). Its lines' table lies in the
        // dragged panel, whose vertical scroll bar the code reads (AddItemCouroutine, OnRepositionTable). The
        // line field takes at most what a line's packet holds (OnValidateChatContents refuses every key at
        // maxChars; C2C_Talk.chat, 1024 bytes).
        SceneAssets.Layout("ChatPanel", c =>
        {
            var chat = (ChatPanel)c;
            ComeOut(chat, chat.m_ComeOutObjList);
            chat.m_DragTable.transform.parent = chat.m_DragPanel.transform;
            GameObject bar = Engine.Placeholder("ScrollBar");
            bar.transform.parent = chat.transform;
            chat.m_DragPanel.verticalScrollBar = bar.AddComponent<UIScrollBar>();
            chat.m_ChNum.eventReceiver = chat.gameObject;
            chat.m_ChNum.functionName = "OnSubmitChNum";
            chat.m_Write.maxChars = typeof(C2C_Talk).GetField("chat").GetCustomAttribute<MarshalAsAttribute>().SizeConst;
        });
        // The mail sub-scene's panel: its come-out part (MailPanel.Init: element 0's close unloads the
        // sub-scene); each tab page is hidden until its radio button opens it (TabPageBehaviour.OnStateChange)
        // and carries its tab's class (MailPanel: m_ReadMailTab.GetComponent<Mail_ReadTab>()); the two tab
        // buttons are one radio group (Open(false) lets both be unchecked for a moment), the read tab's the
        // one checked by Open ("기본탭은 메일열람"), the write tab's unchecked at the start.
        SceneAssets.Layout("MailPanel", c =>
        {
            var mail = (MailPanel)c;
            ComeOut(mail, mail.m_ComeOutObjList);
            Tab(mail.m_ReadMailTab, typeof(Mail_ReadTab));
            Tab(mail.m_WriteMailTab, typeof(Mail_WriteTab));
            mail.m_ReadMailRadioBtn.radioButtonRoot = mail.m_WriteMailRadioBtn.radioButtonRoot = mail.transform;
            mail.m_WriteMailRadioBtn.startsChecked = false;
        });
        // The friend list's four tab buttons are one radio group, the list's the one checked at the start
        // (FriendListPanel.Open checks it when opened with no tab; each tab's button opens its page).
        SceneAssets.Layout("FriendListPanel", c =>
        {
            var friends = (FriendListPanel)c;
            foreach (UICheckbox tab in new[] { friends.m_FriendListRadioBtn, friends.m_FriendReqRadioBtn, friends.m_FriendFindRadioBtn, friends.m_FriendInviteRadioBtn })
            {
                tab.radioButtonRoot = friends.transform;
                tab.startsChecked = tab == friends.m_FriendListRadioBtn;
            }
        });
        // The collection's element tabs are one radio group, the fire tab's the one checked by Open (the spirit
        // stone tab's when opened for it), none at the start.
        SceneAssets.Layout("CollectionPanel", c =>
        {
            var collection = (CollectionPanel)c;
            foreach (UICheckbox tab in new[] { collection.m_FireRadioBtn, collection.m_WindRadioBtn, collection.m_ElectricRadioBtn, collection.m_LightRadioBtn,
                collection.m_DarknessRadioBtn, collection.m_SpecialRadioBtn, collection.m_SpiritStoneRadioBtn })
            {
                tab.radioButtonRoot = collection.transform;
                tab.startsChecked = false;
            }
        });
        // The invite page: a reward row for each invite reward of a positive count, in the table's order
        // (InvitePageBehaviour.Init, Open: m_RewardContentList[i++]); a row's parts are found by name.
        SceneAssets.Layout("InvitePageBehaviour", c =>
        {
            var page = (InvitePageBehaviour)c;
            int rows = SingletonBehaviour<DBManager>.Instance.VeventList.Count(v => v.count > 0);
            for (int i = page.m_RewardContentList.Count; i < rows; i++)
            {
                GameObject row = Engine.Placeholder("RewardRow" + i);
                row.transform.parent = page.transform;
                page.m_RewardContentList.Add(row);
            }
        });
        // The read tab's list makes its rows from its item prefab, each a MailListItem (Mail_ReadTab.ReloadList;
        // MailListItem.UpdateScrollItem takes the row's MailData).
        SceneAssets.Layout("Mail_ReadTab", c => RowPrefab(((Mail_ReadTab)c).m_DragPanel, typeof(MailListItem)));
        // The sponsor popup's mission lists (the chain missions of the fixed sponsor, a sponsor's missions) make
        // their rows from their panel's item prefab: a mission row (UIScrollListMissionItem takes the row's data
        // and shows it through the row's CMissionListItem; the lists add each row's reward message).
        SceneAssets.Layout("CMissionItemList", c => RowPrefab(((MissionItemList)c).ItemListPanel, typeof(UIScrollListMissionItem), typeof(CMissionListItem)));
        SceneAssets.Layout("SMissionItemList", c => RowPrefab(((MissionItemList)c).ItemListPanel, typeof(UIScrollListMissionItem), typeof(CMissionListItem)));
        // The character forum (MsgBoxManager.CharForumPopup): its come-out part (ForumPanel.Init), and its
        // list's table under the clipped, dragged panel that Open and ClearList take from the table's parent.
        SceneAssets.Layout("ForumPanel", c =>
        {
            var forum = (ForumPanel)c;
            ComeOut(forum, forum.m_ComeOutObjList);
            GameObject scroll = Engine.Placeholder("Scroll");
            scroll.transform.parent = forum.transform;
            scroll.AddComponent<UIPanel>();
            scroll.AddComponent<UIDraggablePanel>();
            forum.m_DragTable.transform.parent = scroll.transform;
        });
        // A forum row's delete and recommend buttons send their message to the row (ForumListItem.OnClickDelBtn,
        // OnClickReccomendBtn take the button's object, which hands the row's post to the panel); the delete
        // button stands in the part shown on the player's own posts only (ForumListItem.RefreshInfo: m_DelBtnObj).
        SceneAssets.Layout("ForumListItem", c =>
        {
            var row = (ForumListItem)c;
            row.m_DelBtn.transform.parent = row.m_DelBtnObj.transform;
            foreach (UIButtonMessage button in new[] { row.m_DelBtn, row.m_ReccomendBtn })
                button.target = row.gameObject;
            row.m_DelBtn.functionName = "OnClickDelBtn";
            row.m_ReccomendBtn.functionName = "OnClickReccomendBtn";
        });
        // The sponsor screen's mission popup is its m_MissionPopup's SponsorMissionPopup (SponsorMissionUI:
        // m_MissionPopup.GetComponent<SponsorMissionPopup>(); shown by Show, it shows itself in its OnEnable),
        // with its three sponsor logos, the fixed one first (SetSponsorLogo: m_LogoList[0..2]), each a button
        // that sends its SponsorLogoBtnClick to itself (the logo then tells the popup its sponsor).
        SceneAssets.Components["SponsorMissionUI.m_MissionPopup"] = new[] { "SponsorMissionPopup" };
        SceneAssets.Layout("SponsorMissionPopup", c =>
        {
            var popup = (SponsorMissionPopup)c;
            for (int i = popup.m_LogoList.Count; i < 3; i++)
            {
                GameObject logo = Engine.Placeholder("SponsorLogo" + i);
                logo.transform.parent = popup.transform;
                logo.SetActive(false);
                UIButtonMessage button = logo.AddComponent<UIButtonMessage>();
                button.target = logo;
                button.functionName = "SponsorLogoBtnClick";
                popup.m_LogoList.Add(logo.AddComponent<SponsorLogo>());
                logo.SetActive(true);
            }
        });
        // The management scene's slots, each its position and type as its field names it, reporting taps
        // to the ManagementMain (ManagerSlotBehaviour.SendClickMsgToParent: OnClickSlot, OnClickUseBtn). The
        // tutorial finds the panel as "Management" under the sub-scene, and the trainer slot's button as
        // "Slot/SlotBtn" under the slot (STEP_MANAGER11).
        SceneAssets.Layout("ManagementMain", c =>
        {
            var management = (ManagementMain)c;
            management.name = "Management";
            Transform slotPart = Engine.Placeholder("Slot").transform;
            slotPart.parent = management.m_TrainerSlot.transform;
            management.m_TrainerSlot.m_SlotBtn.transform.parent = slotPart;
            management.m_TrainerSlot.m_SlotBtn.name = "SlotBtn";
            Slot(management, management.m_SponsorSlot, eChPosition.SP, eManagerType.MAIN);
            Slot(management, management.m_SubSponsorSlot, eChPosition.SP, eManagerType.SUB);
            Slot(management, management.m_TrainerSlot, eChPosition.TR, eManagerType.MAIN);
            Slot(management, management.m_SubTrainerSlot, eChPosition.TR, eManagerType.SUB);
            Slot(management, management.m_ScouterSlot, eChPosition.CT, eManagerType.MAIN);
            Slot(management, management.m_SubScouterSlot, eChPosition.CT, eManagerType.SUB);
        });
        // The main scene's root of the sub-scenes ("메인씬 최상위 칸", where the management sub-scene loads:
        // ManagementMainExt.OpenSafe) is "MainSceneRoot" in the main UI's anchor, where the tutorial finds the
        // management sub-scene (STEP_MANAGER11/12: TutorialManager.Instance.transform.parent.Find("MainSceneRoot")).
        SceneAssets.Layout("MenuMain", c =>
        {
            var main = (MenuMain)c;
            main.MainSceneRootTrans.name = "MainSceneRoot";
            main.MainSceneRootTrans.parent = main.AnchorTrans;
        });
        // A skill info's slot has its parts however deep the info sits in its popup (the manager skill's use box:
        // MsgBoxYN_UseManagerSkillBehaviour.Render, SkillInfoBehaviour.SetSkill -> SkillSlotBehaviour.SetSkill
        // shows its lock, active, passive and time parts unchecked).
        SceneAssets.Layout("SkillInfoBehaviour", c => { if (((SkillInfoBehaviour)c).m_SkillSlot != null) Scenes.Wire(((SkillInfoBehaviour)c).m_SkillSlot, 1); });
        // The main menu's buff slots are its buff list object's CMainBuffItemList (MenuMain, PlayerAsset:
        // BuffItemListObject.GetComponent<CMainBuffItemList>().UpdateMainBuffItemList()).
        SceneAssets.Components["MenuMain.BuffItemListObject"] = new[] { "CMainBuffItemList" };
        // The skill popup's main and bottom parts move in, then out, each by its two position tweens
        // (ManagerUseSkillPopup.Init: index 0 the in tween, index 1 the out tween).
        SceneAssets.Layout("ManagerUseSkillPopup", c =>
        {
            var popup = (ManagerUseSkillPopup)c;
            foreach (GameObject part in new[] { popup.m_MainObj, popup.m_BottomObj })
                while (part.GetComponents<TweenPosition>().Length < 2) part.AddComponent<TweenPosition>();
        });
    }

    /// <summary>A panel's come-out part: a child that slides by its TweenPosition (SimpleComeOutBehaviour.Awake).</summary>
    static void ComeOut(Component panel, List<SimpleComeOutBehaviour> list)
    {
        if (list.Count > 0) return;
        GameObject part = Engine.Placeholder("ComeOut");
        part.transform.parent = panel.transform;
        part.SetActive(false);
        part.AddComponent<TweenPosition>();
        list.Add(part.AddComponent<SimpleComeOutBehaviour>());
        part.SetActive(true);
    }

    /// <summary>The row prefab of a list (UIDraggablePanel2's item prefab, a scene field) carries the row's class;
    /// a template, not a row of the list (the list shows its copies: UpdateCurrentPosition).</summary>
    static void RowPrefab(UIDraggablePanel2 list, params Type[] row)
    {
        FieldInfo f = typeof(UIDraggablePanel2).GetField("m_ItemPrefab", BindingFlags.Instance | BindingFlags.NonPublic);
        var prefab = (GameObject)f.GetValue(list);
        if (prefab == null) f.SetValue(list, prefab = Engine.Placeholder(row[0].Name));
        prefab.SetActive(false);
        foreach (Type t in row)
            if (prefab.GetComponent(t) == null) Scenes.Wire(prefab.AddComponent(t), 1);
    }

    /// <summary>A tab page, hidden until opened, with its tab's class on its object.</summary>
    static void Tab(TabPageBehaviour page, Type tab)
    {
        page.gameObject.SetActive(false);
        if (page.GetComponent(tab) == null) Scenes.Wire(page.gameObject.AddComponent(tab), 1);
    }

    static void Slot(ManagementMain management, ManagerSlotBehaviour slot, eChPosition position, eManagerType type)
    {
        slot.m_Position = position;
        slot.m_Type = type;
        slot.m_ParentBehaviour = management;
    }
}
