/*
 * Draws one day cell of the daily login calendar from a Dailyevent record: day number, reward text
 * and colour, reward icon, and check and mask state. The cell marked as today also gets a pulsing
 * highlight frame. GetTypeValue and GetTypeSpriteName map the reward content type to a localized
 * string and a sprite name. EnableByButtonClick later stops the today highlight.
 */
using System;
using UnityEngine;

public class DailyEventItem : MonoBehaviour
{
    public UILabel LabelDay;
    public UILabel LabelValue;
    public UISprite SprType;
    public UISprite SprMask;
    public UISprite SprTodayFrame;
    public Transform ParentCheck;

    public TweenAlpha TwAlpha;
    public TweenScale TwScale;
    public CSwitchOnOff2 Switchonoff;

    /// <summary>
    /// nTodayIndex is zero-based while DailyEventData.Index is one-based, hence the -1 in the check
    /// below. With nTodayIndex 2, days 1 to 3 are checked (2 &gt;= 0, 1, 2) and day 4 is not.
    /// </summary>
    public void SetEventItem(int nTodayIndex, Dailyevent DailyEventData, bool bToday)
    {
        LabelDay.text = DailyEventData.Index.ToString();
        LabelValue.text = GetTypeValue(DailyEventData);
        LabelValue.color = ResourceManager.Instance.GetRewardColor(DailyEventData.Content);
        // Box rewards get an outlined label in the colour ResourceManager returns for that box
        // type.
        if ((DailyEventData.Content == eMissionRewardType.ITEMBOX) || (DailyEventData.Content == eMissionRewardType.CARDBOX))
        {
            LabelValue.effectStyle = UILabel.Effect.Outline;
            LabelValue.effectColor = ResourceManager.Instance.GetRewardOutLineColor(DailyEventData.Content);
        }

        bool bCheck = (nTodayIndex >= (DailyEventData.Index - 1)) ? true : false;

        // The sprite is first reset to its original scale. CARD rewards get an empty name here and
        // are then replaced by the character thumbnail, pushed 0.1 along local z and scaled to
        // 79x79. Box rewards keep their sprite but are also scaled to 79x79.
        SprType.spriteName = GetTypeSpriteName(DailyEventData);
        ResourceManager.Instance.SetSpriteOriginScale(SprType);

        //카드 예외처리 
        if (DailyEventData.Content == eMissionRewardType.CARD)
        {
            Character _character = DBManager.Instance.GetCharacter(DailyEventData.Value);
            Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprType, _character);
            SprType.transform.localPosition += Vector3.forward * 0.1f;
            SprType.transform.localScale = new Vector3(79, 79, 1);
        }
        if ((DailyEventData.Content == eMissionRewardType.ITEMBOX) || (DailyEventData.Content == eMissionRewardType.CARDBOX))
        {
            SprType.transform.localScale = new Vector3(79, 79, 1);
        }

        ParentCheck.gameObject.SetActive(bCheck);
        SprMask.gameObject.SetActive(bCheck);

        SprTodayFrame.gameObject.SetActive(bToday);

        // Today's cell turns on the alpha, scale and switch effects. Its mask is hidden even
        // though bCheck is true, so today's reward stays uncovered.
        if (bToday)
        {
            TwAlpha.enabled = true;
            TwScale.enabled = true;
            Switchonoff.enabled = true;
            SprMask.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Undoes only the today effects and frame; the check mark and mask keep whatever SetEventItem
    /// set.
    /// </summary>
    public void EnableByButtonClick()
    {
        TwAlpha.enabled = false;
        TwScale.enabled = false;
        Switchonoff.enabled = false;
        SprTodayFrame.gameObject.SetActive(false);
    }

    /// <summary>
    /// BP, EXP and unlisted types give empty text. CARD looks up the character's name key and
    /// localizes it. Box types localize a key built from the box id. When the DB has no box for
    /// that value, they fall back to a singular text formatted with 0.
    /// </summary>
    private string GetTypeValue(Dailyevent DailyEventData)
    {
        switch (DailyEventData.Content)
        {
            case eMissionRewardType.BP:
            case eMissionRewardType.EXP:
                {
                    return string.Empty;
                }
            case eMissionRewardType.CRY:
                {
                    return string.Format(DBManager.Instance.GetText("dailyevent_reward_CRY"), DailyEventData.Value);
                }

            case eMissionRewardType.FP:
                {
                    return string.Format(DBManager.Instance.GetText("dailyevent_reward_FP"), DailyEventData.Value);
                }

            case eMissionRewardType.GOLD:
                {
                    return string.Format(DBManager.Instance.GetText("dailyevent_reward_Gold"), DailyEventData.Value);
                }

            case eMissionRewardType.GP:
                {
                    return string.Format(DBManager.Instance.GetText("dailyevent_reward_GP"), DailyEventData.Value);
                }

            case eMissionRewardType.CARD:
                {
                    return string.Format(DBManager.Instance.GetText("dailyevent_reward_CARD"), DBManager.Instance.GetText(DBManager.Instance.GetCharacter(DailyEventData.Value).Ch_Name_ID_Symbol));
                }

            case eMissionRewardType.CARDBOX:
                {
                    Box BoxData = DBManager.Instance.GetBox(DailyEventData.Value);
                    if (BoxData != null)
                    {
                        return DBManager.Instance.GetText(string.Format("box_name_character_{0}", BoxData.Box_id));
                    }
                    else
                    {
                        return string.Format(DBManager.Instance.GetText("ui_randombox_player_singular"), 0);
                    }
                }
            case eMissionRewardType.ITEMBOX:
                {
                    Boxitem BoxItemData = DBManager.Instance.GetBoxItem(DailyEventData.Value);
                    if (BoxItemData != null)
                    {
                        return DBManager.Instance.GetText(string.Format("box_name_item_{0}", BoxItemData.Box_id));
                    }
                    else
                    {
                        return string.Format(DBManager.Instance.GetText("ui_randombox_spirit_singular"), 0);
                    }
                }
            default:
                {
                    return string.Empty;
                }
        }
    }

    /// <summary>
    /// CARD returns an empty name because SetEventItem draws the character thumbnail in its place.
    /// </summary>
    private string GetTypeSpriteName(Dailyevent DailyEventData)
    {
        switch (DailyEventData.Content)
        {
            case eMissionRewardType.BP:
            case eMissionRewardType.CARD:
            case eMissionRewardType.EXP:
                {
                    return string.Empty;
                }
            case eMissionRewardType.CRY:
                {
                    return "crystal_icon_m2";
                }

            case eMissionRewardType.FP:
                {
                    return "friendShip_icon_s";
                }

            case eMissionRewardType.GOLD:
                {
                    return "MissonReward_txt_gold";
                }

            case eMissionRewardType.GP:
                {
                    return "honor_icon_s";
                }
            case eMissionRewardType.CARDBOX:
                {
                    return "randomBox_card";
                }
            case eMissionRewardType.ITEMBOX:
                {
                    return "randomBox_stone";
                }
            default:
                {   
                    return string.Empty;
                }
        }
    }

}
