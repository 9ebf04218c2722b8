// What the main scene holds (the scene file is not written), added to the host's tables when the host
// starts: the scene's other objects that the code reaches through their static Instance, and the boxes
// the scene keeps hidden until the code opens them.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

static class MainMenuNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // The main scene's sub-scene loader and shared boxes (SubSceneManager.Instance, MsgBoxManager.Instance).
        Scenes.SceneObjects["main"] = new[] { "SubSceneManager", "MsgBoxManager" };

        // Boxes and popups opened on demand only.
        foreach (FieldInfo f in typeof(MsgBoxManager).GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (typeof(Component).IsAssignableFrom(f.FieldType)) SceneAssets.Hidden.Add("MsgBoxManager." + f.Name);
        foreach (string popup in new[] { "m_MatchRankingPopup", "m_DailyEventPopup", "m_QuietDailyEventPopup", "TransMarketPopup", "GooglePlayBubble" })
            SceneAssets.Hidden.Add("MenuMain." + popup);
        SceneAssets.Hidden.Add("OptionInfoPopup.m_Parent");
        // The options popup sits under its m_Parent (MenuMain.ShowOptionInfoPopup shows m_Parent, and hiding it takes
        // the popup off the back-key list, OptionInfoPopup.OnDisable); each language and server entry is a checkbox
        // with its label (OptionInfoPopup.cs:129, 164, 279, 305).
        SceneAssets.Layout("OptionInfoPopup", c =>
        {
            var options = (OptionInfoPopup)c;
            options.m_Parent.transform.parent = options.transform.parent;
            options.transform.parent = options.m_Parent.transform;
            foreach (GameObject item in options.LangItemList.Concat(options.ServerList)) InChildrenNeeds.CheckboxWithLabel(item);
        });
        // The top bar: its user info (the stamina/spirit replies reset its count-up, NetworkManager_Recv.cs:866)
        // and the tween that slides it (MenuMain.cs:198).
        SceneAssets.Components["MenuMain.MainTopUserInfo"] = new[] { "TopUserInfo", "TweenPosition", "PlayerAssetUpdater" };
        // The top bar's values follow the player's assets through its PlayerAssetUpdater (TopUserInfo writes its
        // labels in Awake only; the stamina/spirit and exp replies take its count-up off before "the new values
        // land", NetworkManager_Recv.cs:845, and the client's refill raises ST, PlayerAssetManager.RefreshST):
        // each of the updater's fields that TopUserInfo has too is TopUserInfo's object; the others stay empty
        // (each is optional, PlayerAssetUpdater's summary), so the blank placeholders the host gave them go.
        SceneAssets.Layout("PlayerAssetUpdater", c =>
        {
            var updater = (PlayerAssetUpdater)c;
            TopUserInfo top = c.GetComponents<TopUserInfo>().FirstOrDefault();
            if (top == null) return;
            foreach (FieldInfo f in typeof(PlayerAssetUpdater).GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(updater) is UnityEngine.Object blank)
                {
                    UnityEngine.Object.DestroyImmediate(blank is Component part ? part.gameObject : blank);
                    f.SetValue(updater, null);
                }
            updater.m_LabelNameRank = top.LabelName;
            updater.m_GoldLabel = top.LabelGold;
            updater.m_CashLabel = top.LabelCash;
            updater.m_GpLabel = top.LabelGP;
            updater.m_STLabel = top.LabelST;
            updater.m_BPLabel = top.LabelBP;
            updater.m_DimensionStoneLabel = top.LabelDimensionStone;
            updater.m_ExpSlider = top.SliderRank;
            updater.m_STSlider = top.SliderST;
            updater.m_BPSlider = top.SliderBP;
            updater.m_SprPVPLeague = top.SprPVPLeague;
            updater.m_SprBossIcon = top.SprBossIcon;
            updater.m_UpdateGlobe = top.Globe;
        });
        // The background's pages, one a eMAINPAGE value, in its grid and named by their number
        // (MainBackground.OnDragFinished parses the name); the main page holds the main page's buttons.
        SceneAssets.Layout("MainBackground", c =>
        {
            var background = (MainBackground)c;
            for (int i = 0; i < (int)eMAINPAGE.MAX; i++) background.m_ContentObjs.Add(background.m_Grid.transform.Find(i.ToString()).gameObject);
            if (MenuMain.instance != null) MenuMain.instance.MainPageCtrls.transform.parent = background.m_ContentObjs[(int)eMAINPAGE.MAIN].transform;
        });
        // The daily login calendar's cells, "DailyEventItem0" to "27", each a DailyEventItem (DailyEventPopup.OnEnable).
        SceneAssets.Layout("DailyEventPopup", c =>
        {
            for (int i = 0; i < 28; i++) ((DailyEventPopup)c).m_ParentList.Find("DailyEventItem" + i).GetComponent<DailyEventItem>();
        });
        SceneAssets.Hidden.Add("SubSceneManager.m_LoadingSpinObject");      // shown while an async sub-scene loads
        // The package sub-scenes' boxes: each shown by its Open (with the package's end time) only.
        foreach (string box in new[] { "SubScene_BonusPackage.m_MsgBoxBonusPackage", "SubScene_MonthlyPackage.m_MsgBoxMonthlyPackage",
            "SubScene_DailyPackage.m_MsgBoxDailyPackage", "SubScene_1YearPackage.m_MsgBox1YearPackage", "SubScene_PurchasePackage.m_MsgBoxPurchasePackage" })
            SceneAssets.Hidden.Add(box);
    }
}
