/*
 * Displays one active buff and loops an alpha tween with a one second pause between runs.
 * CreateBuffItem picks the icon child that matches the buff's type and fills the remaining time
 * and multiplier labels. UpdateRemainTime rewrites only the time label, using a span supplied by
 * the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.Assertions;

public class MainBuffItem : MonoBehaviour
{
	public Transform ParentType;
	public TweenAlphaGroup TwAlphaGroup;
	public UILabel LabelDay;
	public UILabel LabelDouble;

	public BasicBuffInfo m_BuffInfo;

	public void CreateBuffItem(BasicBuffInfo _BuffInfo)
    {
		m_BuffInfo = _BuffInfo;

		TwAlphaGroup.Reset();
		TwAlphaGroup.enabled = true;
		TwAlphaGroup.onFinished = EndAlpha;

		BuffItem buff_item = DBManager.Instance.GetBuffItem(_BuffInfo.BuffInfo.buff_id);

		if (buff_item != null)
		{
			// All type icons are hidden first, so only the child named after buff_type stays
			// visible.
			foreach (Transform child in ParentType)
			{
				child.gameObject.SetActive(false);
			}

			ParentType.Find(buff_item.buff_type.ToString()).gameObject.SetActive(true);

    		TimeSpan RemainTime = _BuffInfo.EndTime - System.DateTime.Now;
    		LabelDay.text = UIUtil.ConvertToRemainTimeBuff(RemainTime, "ui_buffevent_day_title");

    		LabelDouble.text = string.Format("x{0}", buff_item.buff_multiple);
    	}
	}

	public void UpdateRemainTime(TimeSpan RemainTime)
	{
		LabelDay.text = UIUtil.ConvertToRemainTimeBuff(RemainTime, "ui_buffevent_day_title");
	}

	void EndAlpha(UITweener tween)
	{
		StartCoroutine(ReEnableTwAlpha());
	}

	IEnumerator ReEnableTwAlpha()
	{
		// Clearing the callback during the wait keeps the tween from rescheduling itself until it
		// is restarted below.
		TwAlphaGroup.onFinished = null;
		yield return new WaitForSeconds(1.0f);
		TwAlphaGroup.Reset();
		TwAlphaGroup.enabled = true;
		TwAlphaGroup.onFinished = EndAlpha;
	}

	void BuffItemClick()
	{
		MsgBoxManager.Instance.MsgBoxBuffPopup.SetMsgBoxBuff(m_BuffInfo);
	}
}
