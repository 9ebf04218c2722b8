// What the Battle scene holds (the scene file is not written), added to the host's tables when the host
// starts: its objects' layout stands blank; the card slots its code walks, the tweens its list tweens
// play as the code indexes them, the popups it opens on demand and the auto button's target.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

static class BattleNeeds
{
    [ModuleInitializer]
    internal static void Add()
    {
        // Not the scene manager's own object: the code probes it for its states, which it carries only once
        // its state machine adds them (BattleCard.cs:1431, BattleAutoAIManager.cs:144, STEP_MATCH_4_7.cs:16,
        // CStateMachine.cs:45), where a blank object would answer with a new state.
        foreach (string name in Scenes.SceneObjects["Battle"]) SceneAssets.Blank.Add(name);
        // Each side's card parent holds c_nMaxCount slots "BattleCard{i}", each a BattleCard
        // (CardPanelManager.SetCardObject walks them, CreateBattleCardPrefabs fills each).
        SceneAssets.Slots["CardPanelManager"] = c => Enumerable.Range(0, CardPanelManager.c_nMaxCount)
            .SelectMany(i => new[] { "PlayerCards/BattleCard" + i, "RivalCards/BattleCard" + i })
            .Select(path => new KeyValuePair<string, string>(path, "BattleCard"));
        // Only the line-push copies of the cards ("BattleCard0" under PlayerLinePushCard and RivalLinePushCard,
        // CardPanelManager.GetLinePushCard, set by SetLinePushCard) carry BattleLinePushComponent: a fight won by
        // such a card passes the ball on (BattlePanelManager.cs:352), one won by an ordinary card goes back to origin.
        UnityEngine.Engine.PlaceholderLacks.Add(typeof(BattleLinePushComponent));
        SceneAssets.Layout("CardPanelManager", c =>
        {
            foreach (string side in new[] { "PlayerLinePushCard", "RivalLinePushCard" })
                InChildrenNeeds.Carry(c.transform.Find(side + "/BattleCard0"), typeof(BattleLinePushComponent));
        });
        // The duel: the cards move in (an action at tween 0), the ball moves in two TweenPositions
        // (SetStartBattleBallListTween casts TweenList[0] and [1]), the hit flashes once.
        SceneAssets.ListTweens["BattleCompeteEffect.ParentLeft"] = new[] { "TweenPosition" };
        SceneAssets.ListTweens["BattleCompeteEffect.BattleBall"] = new[] { "TweenPosition", "TweenPosition" };
        SceneAssets.ListTweens["BattleCompeteEffect.SprBattleBallHit2"] = new[] { "TweenAlpha" };
        // The goal's ball runs three tweens (the net shakes at the end of the third: AddAction(2, ...)).
        SceneAssets.ListTweens["BattleGoalEffect.BallListTween"] = new[] { "TweenPosition", "TweenPosition", "TweenPosition" };
        // The passed ball's tweens move the ball itself: the last hides the ball through its object
        // (CBallMove.EndBallMove), SetBallMove shows it again through its own.
        foreach (string tween in new[] { "TwPosCardToCard", "TwPosPutGround1", "TwPosPutGround2" }) SceneAssets.OnOwner.Add("CBallMove." + tween);
        // A command button's slide (CBattleCommand.TwPos) moves the command itself: its second leg reads the
        // positions from the tween's own object (MoveGoalPos), and the panel takes no tap while it runs
        // (CommandPanelManager.StealCommandClick, ...: CommandAttack.GetComponent<TweenPosition>().enabled).
        SceneAssets.OnOwner.Add("CBattleCommand.TwPos");
        // BattlePanelManager.Initialize hides all its children but FightEffect and ShootEffect; the shot
        // ball's tween (SetShootBallMove) runs on m_ParentBallShoot, which no code shows again.
        SceneAssets.Under["BattlePanelManager.m_ParentBallShoot"] = "ShootEffect";
        SceneAssets.Hidden.Add("PopupPanelManager.PresentSituationPopup");   // shown by ShowPresentSituationPopup only
        SceneAssets.Hidden.Add("SWFPanelManager.m_BattleGoalEffect");          // shown by PlayGoalEffect, hidden by StopGoalEffect
        // The auto button (BattleAutoAIManager.m_BtnAutoAI, its "Enable"/"Disable" marks shown by Start and
        // the click) messages its manager: AutoAIBtnClick, the button's event, which nothing else calls.
        SceneAssets.Layout("BattleAutoAIManager", c =>
        {
            UIButtonMessage auto = ((BattleAutoAIManager)c).m_BtnAutoAI;
            auto.target = c.gameObject;
            auto.functionName = "AutoAIBtnClick";
        });
    }
}
