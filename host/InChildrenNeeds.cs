// Part of the host (the scenes' and prefabs' objects): the components that the code fetches with
// GetComponentInChildren and uses without a check. The engine stand-in answers that look-up as the
// scene does, null where none of the objects holds one (the code checks for a component that way,
// e.g. NetworkManager.OnRecv_SC_Maintenance), so the scene's or prefab's object carries these.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

static class InChildrenNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // Buttons and boxes whose label the code writes through the object (GetComponentInChildren<UILabel>).
        foreach (string box in new[] { "SpiritStoneListUI.m_SortCategoryBtn", "CardListUI.m_SortCategoryBtn", "SpiritStonePopup.m_ChangeBtn",
            "ManagementSelection.m_SelectionBtn", "MatchButtonInfoALLSTAR.m_MatchBtn", "UpgradeTap.m_NoticeBarTw",
            "CardListUIContentCopy.m_PlusBonusRateEff", "CardManagePopupUI.m_NoticeSpecializePointObj",
            "FriendListPanel.m_ReqCounterObj", "FriendListPanel.m_FriendCounterObj" })
            SceneAssets.Components[box] = new[] { "UILabel" };
        // Sprites the code draws through the object (GetComponentInChildren<UISprite>).
        foreach (string sprite in new[] { "CardInfoPopup.m_FavoriteBtnObj", "EvolutionEffect.m_befCha", "EvolutionEffect.m_aftCha", "CardViewPopup.cardLevelStar" })
            SceneAssets.Components[sprite] = new[] { "UISprite" };
        SceneAssets.Components["EvolutionEffect.m_befSS"] = new[] { "SpiritStoneBehaviour" };             // EvolutionEffect.cs:106
        SceneAssets.Components["EvolutionEffect.m_aftSS"] = new[] { "SpiritStoneBehaviour" };             // EvolutionEffect.cs:108
        // A chat row's underline prefab: its clicks go to the row, its sprite takes the link's colour (ChatListItem.CreateNewItem).
        SceneAssets.Components["ChatListItem.m_UnderlinePrefab"] = new[] { "UIButtonMessageForLongPress", "UIButtonMessage", "UISprite" };

        // The ball-owner mark under a battle card plays a sprite animation (BattleCard.EnableBallOwnAnim).
        SceneAssets.Layout("BattleCard", c => Carry(c.transform.Find("BattleCard/BallOwn"), typeof(UISpriteAnimation)));
        // The card's position points ("FW0" ... "DF2", "GK0") show a sprite and their position's name (CardInfoPopup.SetPosition, OnPressPositionPoint).
        SceneAssets.Layout("CardInfoPopup", c =>
        {
            Transform points = ((CardInfoPopup)c).m_PositionPointsObj.transform;
            foreach (string pos in new[] { "FW", "MF", "DF" })
                for (int i = 0; i < 3; i++) Carry(points.Find(pos + i), typeof(UISprite), typeof(UILabel));
            Carry(points.Find("GK0"), typeof(UISprite), typeof(UILabel));
        });
        // The formation tab's teams sit in its drag panel, whose finished drag snaps to a team (FormationTap.Awake).
        SceneAssets.Layout("FormationTap", c => Carry(c.transform, typeof(UIDraggablePanel)));
        // A text field shows its text through its label (UIInput.label, found under it as it wakes; LoginManager.OpenInputBox writes it).
        SceneAssets.Layout("UIInput", c => Carry(c.transform.Find("Label"), typeof(UILabel)));
        // The patch scene's choice box: each option a checkbox with its label (MsgBoxOptionSelect.Open).
        SceneAssets.Layout("MsgBoxOptionSelect", c => { foreach (GameObject item in ((MsgBoxOptionSelect)c).OptionItemList) CheckboxWithLabel(item); });
    }

    /// <summary>The object carries these components (a blank placeholder child wires its own).</summary>
    public static void Carry(Transform t, params Type[] types)
    {
        if (t == null) return;
        foreach (Type type in types)
            if (t.GetComponents(type).Length == 0) t.gameObject.AddComponent(type);
    }

    /// <summary>A list entry that is a checkbox with its label (the code checks the one and names the other).</summary>
    public static void CheckboxWithLabel(GameObject item)
    {
        Carry(item.transform.Find("Checkbox"), typeof(UICheckbox));
        Carry(item.transform.Find("Label"), typeof(UILabel));
    }
}
