/*
 * Fills and shows a popup for one active buff: days and hours:minutes left, the multiplier text
 * for its type, its total length in days, and one highlighted child under ParentTopType chosen by
 * buff type. ScreenClick hides it again.
 */
using System;
using UnityEngine;

public class MsgBoxBuff : MonoBehaviour {

    public UILabel LabelDay;
    public UILabel LabelDouble;
    public UILabel LabelHourMin;
    public UILabel LabelTopDay;
    public Transform ParentTopType;

    public void SetMsgBoxBuff(BasicBuffInfo _BuffInfo)
    {
        gameObject.SetActive(true);

        DBManager dbManager = DBManager.Instance;
        
        // The remaining time is measured against the local clock. Once the end time has passed,
        // every component is negative.
        TimeSpan EndTm = _BuffInfo.EndTime - DateTime.Now;

        BuffItem Item = null;        

        BasicBuff Buff = _BuffInfo.BuffInfo;

        Item = dbManager.GetBuffItem(Buff.buff_id);

        if(Item != null)
        {
            // Days go here and hours and minutes go to LabelHourMin. For example, 1 day 3 h 5 min
            // left shows "1" and "03:05".
            LabelDay.text = EndTm.Days.ToString();

            // Buff types other than EXP and GOLD leave LabelDouble with whatever text it already
            // had.
            if (Item.buff_type == (int)eBuffType.EXP)
                LabelDouble.text = string.Format(DBManager.Instance.GetText("ui_buffevent_exp_title"), Item.buff_multiple);
            else if (Item.buff_type == (int)eBuffType.GOLD)
                LabelDouble.text = string.Format(DBManager.Instance.GetText("ui_buffevent_gold_title"), Item.buff_multiple);

            LabelHourMin.text = string.Format("{0:d2}:{1:d2}", EndTm.Hours, EndTm.Minutes);

            // buff_time is divided by 24 with integer division, so 72 gives "3Day" and 30 gives
            // "1Day".
            LabelTopDay.text = string.Format("{0}Day", Item.buff_time / 24);

            // Every child is hidden, then only the child whose name equals the buff type's number
            // as a string is shown.
            foreach (Transform Child in ParentTopType)
            {
                Child.gameObject.SetActive(false);
            }
            ParentTopType.Find(Item.buff_type.ToString()).gameObject.SetActive(true);
        }
    }

	void ScreenClick () {
        gameObject.SetActive(false);
    }
}
