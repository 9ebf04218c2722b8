/*
 * A battle card for the user's side that leaves Awake to BattleCard.
 */
using UnityEngine;

public class UserPlayerCard : BattleCard {

    public override void Awake()
    {
        base.Awake();
    }
}
