/*
 * Restarts the scale tween that returns the ball to its original size.
 */
using UnityEngine;

public class BattleGoalEffectBall : MonoBehaviour{
    public TweenScale TwScaleOrigin;

    public void StartBallScaleOrigin()
    {
        TwScaleOrigin.enabled = true;
        TwScaleOrigin.Reset();
    }
}
