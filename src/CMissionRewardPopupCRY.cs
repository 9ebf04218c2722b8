/*
 * CRY subclass of CMissionRewardPopup; Start and the setup override are empty.
 */
using System;
using UnityEngine;

public class CMissionRewardPopupCRY : CMissionRewardPopup
{
    void Start()
    {
    }

    public override void SetMissionRewardPopup(Byte RewardType, Int32 RewardValue)
    {
    }
}
