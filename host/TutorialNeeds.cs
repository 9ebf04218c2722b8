// What the main scene holds for the tutorial (the scene and prefab files are not written): the
// tutorial's prefabs (Resources/Prefab/Tutorial) with the classes its code fetches from their copies and
// the buttons whose messages reach them, and the main UI's anchor the tutorial goes under (the card
// management scene's tabs: host/CardsNeeds.cs).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class TutorialNeeds
{
    /// <summary>Prefab name (under Prefab/Tutorial) to the components its object carries.</summary>
    public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
    {
        // STEP_CHARACTER_SEL.Awake: the starter choice, whose buttons message it (below).
        { "STEP_CHARACTER_SEL", new[] { "TP_CharacterSelect" } },
        // TT_TouchScreen: the screen's tap moves the step on (TP_TouchScreen.ScreenTouch, its button message).
        { "TP_TouchScreen", new[] { "TP_TouchScreen", "UIButtonMessage" } },
        // TT_SkipStepStart: the skip button (TP_SkipStep.SkipBtnClick, its button message).
        { "TP_SkipStep", new[] { "TP_SkipStep", "UIButtonMessage" } },
        // TT_Arrow: GetComponent<TP_Arrow>().SetPosAndRot; BeginnerManager.CreateBattleInfoArrow likewise.
        { "TP_Arrow", new[] { "TP_Arrow" } },
        { "TP_GuideArrow", new[] { "TP_Arrow" } },
        // TT_DescLeft/Right, TT_ImgLeft/Right(Gray): GetComponent<TP_...>().Set...
        { "TP_DescLeft", new[] { "TP_DescLeft" } },
        { "TP_DescRight", new[] { "TP_DescRight" } },
        { "TP_ImgLeft", new[] { "TP_ImgLeft" } },
        { "TP_ImgRight", new[] { "TP_ImgRight" } },
        { "TP_ImgLeftGray", new[] { "TP_ImgLeftGray" } },
        { "TP_ImgRightGray", new[] { "TP_ImgRightGray" } },
        // TutorialManager.Awake: GetComponent<TutorialAtlasList>() (its two atlases, one a starter).
        { "TutorialAtlasList", new[] { "TutorialAtlasList" } },
    };

    /// <summary>The main scene starts the tutorial (and the beginner's arrow); its steps go on in the Battle
    /// scene and the sub-scenes loaded under main.</summary>
    [ModuleInitializer]
    internal static void AddPrefabs() { Scenes.Loading += scene => { if (scene == "main" || scene == "Battle") Load(); }; }

    /// <summary>Puts the components on the loaded prefabs (as the prefab files hold them).</summary>
    public static void Load()
    {
        StoryNeeds.Put("Prefab/Tutorial/", Prefabs, (name, asset) =>
        {
            // The touch screen and the skip button are buttons that message their own object.
            if (name == "TP_TouchScreen") SceneAssets.Message(asset, asset, "ScreenTouch");
            if (name == "TP_SkipStep") SceneAssets.Message(asset, asset, "SkipBtnClick");
        });
        // The starter choice's buttons message its TP_CharacterSelect: the sides' main buttons (their
        // functionName swapped with BackBtnClick by EndRightMove/EndMoveRightInfo/EndMoveLeftInfo) and the
        // info panels' start buttons (SetStaticChildText names the four; the handlers send the choice).
        GameObject sel = (GameObject)Resources.Load("Prefab/Tutorial/STEP_CHARACTER_SEL");
        TP_CharacterSelect choice = sel.GetComponent<TP_CharacterSelect>();
        SceneAssets.Message(choice.m_ParentLeft.Find("BtnMainLeft").gameObject, sel, "MainLeftBtnClick");
        SceneAssets.Message(choice.m_ParentRight.Find("BtnMainRight").gameObject, sel, "MainRightBtnClick");
        SceneAssets.Message(choice.m_ParentLeftInfo.Find("BtnLeftSelect").gameObject, sel, "LeftSelectBtnClick");
        SceneAssets.Message(choice.m_ParentRightInfo.Find("BtnRightSelect").gameObject, sel, "RightSelectBtnClick");
        // TP_Arrow.SetPosAndRot: its "SprAnim" child plays a UIPauseSpriteAnimation, hidden between its
        // cycles (RewindSprAnim: its UISprite); BeginnerManager.SetActiveBattleInfoArrow resets it.
        foreach (string arrow in new[] { "TP_Arrow", "TP_GuideArrow" })
            ((GameObject)Resources.Load("Prefab/Tutorial/" + arrow)).transform.Find("SprAnim").GetComponent<UIPauseSpriteAnimation>();
        // TutorialManager.CreatePossibleBG: the touchable hole's black mask panel and the four blocks round it.
        Transform back = ((GameObject)Resources.Load("Prefab/Tutorial/Tutorial_PossibleBack")).transform;
        back.Find("BlackMask").GetComponent<UIPanel>();
        foreach (string block in new[] { "Block_Left", "Block_Right", "Block_Top", "Block_Bottom" }) back.Find(block);
    }

    [ModuleInitializer]
    internal static void Add()
    {
        // The main UI's anchor: TutorialManager.AttachNGUIAnchor puts the tutorial under the first
        // active UIAnchor, and its steps find the sub-scenes loaded under MenuMain.AnchorTrans
        // (CardManageSubMenu: LoadSubScene(CARDMANAGE, AnchorTrans)) through that parent
        // (STEP_FORMAION8: TutorialManager.Instance.transform.parent.Find("SubScene_CardManage")).
        SceneAssets.Components["MenuMain.AnchorTrans"] = new[] { "UIAnchor" };
    }
}
