/*
 * Starts a long pass. Awake moves the ball owner and the opposing side to new lines and picks a
 * receiver on the owner's new line. It stores the passer and the receiver on BattlePlayManager,
 * zooms the camera toward where the receiver will enter, and moves the current cards out.
 * SetMoveInCardByLongPass is the public follow-up: it rebuilds both players' card objects, moves
 * them back in and recreates their AI. EndLongPassLineMove is the zoom's finish callback and has
 * an empty body.
 */
using UnityEngine;

public class BattleState_LongPassMove : BattleState
{
    void Awake()
    {
        User Owner = BattlePlayManager.Instance.BallOwnCard.m_Owner;
        User Other = BattlePlayManager.Instance.GetLongPassEnemy(BattlePlayManager.Instance.BallOwnCard.m_Owner);

        eBATTLEPLAY_POSITION MoveLine = BattlePlayManager.Instance.GetLongPassLine(BattlePlayManager.Instance.BallOwnCard);
        eBATTLEPLAY_POSITION OtherMoveLine = BattlePlayManager.Instance.GetLongPassLineEnemy(MoveLine);

        // Read before the positions change so the minimap can show old and new lines; it is always
        // the user's position, whether the user is the owner or the other side.
        eBATTLEPLAY_POSITION prevPosition = Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition;

        Owner.m_CurrentPosition = MoveLine;
        Other.m_CurrentPosition = OtherMoveLine;

        BattlePanelManager.Instance.ShowMiniMap(true, Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition, prevPosition);

        // The cards of MoveLine are the slots from CardIndex to CardIndex + CardCount - 1, where
        // CardIndex comes from the formation total of the line before MoveLine.
        int CardCount = Owner.GetFormationCardCont(MoveLine);
        int CardIndex = Owner.GetFormationTotalCount(MoveLine - 1);
        Card NextCard = null;
        int CardATB = 0;
        int CardPos = 0;
        eDETAILPOS CardDetailPos = eDETAILPOS.CENTER;
        for (int idx = 0; idx < CardCount; idx++)
        {
            Card Target = Owner.GetCard(CardIndex + idx);
            // Only alive, non-blacked-out cards qualify. Because the test is <=, a later card with
            // equal highest ATB replaces an earlier one, e.g. ATB 30, 50, 50 picks the third.
            if (CardATB <= Target.ATB && Target.IsAlive() == true && Target.IsBlackOut() == false)
            {
                NextCard = Target;
                CardATB = Target.ATB;
                CardPos = idx;
                CardDetailPos = CardPanelManager.Instance.GetDetailPos(CardPos, CardCount);
            }
        }

        // Fallback when no card on the line qualifies: the card at offset 1 is taken, restored to
        // respawn HP if its HP is 0 or below, and set to ATB 1. This needs the line to hold at
        // least two cards.
        if (NextCard == null)
        {
            Card Target = Owner.GetCard(CardIndex + 1);
            if (Target.HP <= 0)
            {
                Target.HP = BattlePlayManager.Instance.GetRespawnHP(Target);
            }
            Target.ATB = 1;
            
            NextCard = Target;
            CardATB = Target.ATB;
            CardPos = 1;
            CardDetailPos = CardPanelManager.Instance.GetDetailPos(CardPos, CardCount);
        }

        // BattleState_LongPassMoveEnd reads these two fields and clears them.
        BattlePlayManager.Instance.LongPassCard = BattlePlayManager.Instance.BallOwnCard.m_CardInfo;
        BattlePlayManager.Instance.LongPassReceiveCard = NextCard;

        eCARDPLAYERINDEX plIndex = (Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? eCARDPLAYERINDEX.IDX_USER : eCARDPLAYERINDEX.IDX_RIVAL;
        float FirstPosX = CardPanelManager.Instance.GetFirstPosX(plIndex, CardCount);
        Vector3 ReceiveCardOriginPos = CardPanelManager.Instance.GetCardEnterMovePos(plIndex, CardPos, CardCount, FirstPosX, MoveLine, CardDetailPos);
        BattleSceneManager.Instance.LongPassReceiveCardPositionZoomIn(ReceiveCardOriginPos, new UITweener.OnFinished(EndLongPassLineMove));
        
        CardPanelManager.Instance.MoveOutByLongPass(Singleton<BattleInfo>.Instance.UserPlayer);
        CardPanelManager.Instance.MoveOutByLongPass(Singleton<BattleInfo>.Instance.RivalPlayer);

        // A ball owner that holds line push loses the flag and the LINEPUSH status bit, leaves the
        // action order list, and is moved out as well.
        if (BattlePlayManager.Instance.BallOwnCard.LinePush == true)
        {
            BattleCard LinePushBattleCard = BattlePlayManager.Instance.BallOwnCard;

            LinePushBattleCard.LinePush = false;
            LinePushBattleCard.m_CardInfo.m_Status &= ~CARDSTATUS.LINEPUSH;

            CardPanelManager.Instance.m_ActionOrderList.Remove(LinePushBattleCard.m_CardInfo);
            CardPanelManager.Instance.MoveOutByLongPass(LinePushBattleCard);
        }

        CSoundManager.Instance.PlaySound("snd_match_pass_part1");
    }

    void EndLongPassLineMove(UITweener tween)
    {        
    }

    public void SetMoveInCardByLongPass()
    {
        BattlePlayManager.Instance.UpdateInitPlayer();

        CardPanelManager.Instance.InitCardListPosition();
        CardPanelManager.Instance.SetPlayerCardObject(Singleton<BattleInfo>.Instance.UserPlayer);
        CardPanelManager.Instance.SetPlayerCardObject(Singleton<BattleInfo>.Instance.RivalPlayer);

        Singleton<BattleInfo>.Instance.UserPlayer.AllCardsClearEffectShow();
        CardPanelManager.Instance.MoveInByLongPass(Singleton<BattleInfo>.Instance.UserPlayer);
        CardPanelManager.Instance.MoveInByLongPass(Singleton<BattleInfo>.Instance.RivalPlayer);

        // The AI is rebuilt after the cards move in, so it is created for both players in their
        // new line-up.
        BattleAIManager.Instance.Initialize();
        BattleAIManager.Instance.CreateAI(Singleton<BattleInfo>.Instance.UserPlayer);
        BattleAIManager.Instance.CreateAI(Singleton<BattleInfo>.Instance.RivalPlayer);
    }
}
