using UnityEngine;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Stateless helpers for NGUI widgets and display text; text ids are resolved through DBManager.
/// </summary>
public static class UIUtil
{
	/// <summary>
	/// Fixed en-US casing rules, so ConvertToTitleCase gives the same result whatever the device
	/// culture is.
	/// </summary>
	private static TextInfo m_TextInfo = new CultureInfo("en-US", false ).TextInfo;

	/// <summary>
	/// 어태치할 부모 객체를 찾아 어태치해준다.
	/// </summary>
	/// <param name="tr"> 어태치할 객체의 Transform 
	/// <param name="depth"> 깊이값
	public static void AttachNGUIAnchor(Transform tr, float depth = 150f)
	{
		// Attaches under the first active UIAnchor found. If there is none, the transform is left
		// unchanged.
		UIAnchor[] an = NGUITools.FindActive<UIAnchor>();
		if(an.Length != 0)
		{
			tr.parent = an[0].transform;
			// Pulls the object toward the camera by depth along -z, so it draws over siblings at z
			// 0.
			tr.localPosition = Vector3.back * depth;
			tr.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// 정수값을 문자열로 바꾸면서 천 단위 표시 쉼표를 붙여준다.
	/// </summary>
	/// <param name="val"> 변경할 정수값
	/// <returns> 변경된 문자열
	public static string ConvertToNumStrWithComma(int val)
	{
		// The "n0" format uses the current culture's group separator and no decimals, e.g. 1234567
		// gives "1,234,567" under en-US.
		return string.Format("{0:n0}", val);
	}

	public static string ConvertToNumStrWithComma(long val)
	{
		return string.Format("{0:n0}", val);
	}

	/// <summary>
	/// TimeSpan형을 쿨타임에 맞는 문자열로 변경시킨다.
	/// </summary>
	/// <param name="tm"> 지속 시간
	/// <returns> 변경된 문자열
	/// <remarks>
	/// 1시간 이상 남았으면 xh 형태로 표시하고, 분이나 초가 남았으면 +를 붙인다.
	/// (예) 2h+
	/// 1시간 미만 남았으면 mm:ss 형태로 표시한다.
	/// (예) 42:04
	/// </remarks>
	public static string ConvertToCoolTimeStr(ref TimeSpan tm)
	{
		// A zero or negative span gives an empty string, so an expired timer shows nothing.
		if(tm.TotalSeconds <= 0)
			return string.Empty;

		// Days are folded into hours, e.g. 1 day 2 h 5 s gives "26h+". With an exact number of
		// hours there is no "+", e.g. "3h".
		if(tm.Days > 0 || tm.Hours > 0)
			return string.Format("{0}h{1}", tm.Days * 24 + tm.Hours, 
				(tm.Minutes > 0 || tm.Seconds > 0) ? "+" : string.Empty);
		else
			return string.Format("{0:d2}:{1:d2}", tm.Minutes, tm.Seconds);
	}
	public static string ConvertToCoolTimeStr(int sec)
	{
		// Negative seconds produce a negative span, which the overload returns as empty.
		TimeSpan tm = new TimeSpan(0, 0, sec);
		return ConvertToCoolTimeStr(ref tm);
	}

	/// <summary>
	/// < 남은 시간을 DB text를 참조하여 문자열로 변환한다.
	/// </summary>
	/// <param name="endTime"> 종료 시간
	/// <returns> 변환된 문자열
	public static string ConvertToRemainTime(string strDB, int mins)
	{
		// The minutes are normalised into days, hours and minutes, e.g. 1500 gives 1, 1, 0. The DB
		// text picks which of {0}-{2} it shows.
		TimeSpan tm = new TimeSpan(0, mins, 0);

		return string.Format(DBManager.Instance.GetText(strDB), tm.Days, tm.Hours, tm.Minutes);
	}
	public static string ConvertToRemainTime(DateTime endTime, string day_txt_id, string hour_txt_id, string min_txt_id)
	{
		string result = string.Empty;
		// The remaining time is measured against local DateTime.Now, so endTime must also be local
		// time.
		TimeSpan ts = endTime - System.DateTime.Now;
		// Only the largest unit is shown, e.g. 1 day 5 h shows only the day text. Under one
		// minute, or past the end, the minute text gets 0 because of the clamp.
		if (ts.Days > 0)
			result = string.Format(DBManager.Instance.GetText(day_txt_id), ts.Days);
		else if (ts.Hours > 0)
			result = string.Format(DBManager.Instance.GetText(hour_txt_id), ts.Hours);
		else
			result = string.Format(DBManager.Instance.GetText(min_txt_id), Mathf.Max(ts.Minutes, 0));
		return result;
	}


	public static string ConvertToRemainTimeBuff(TimeSpan RemainTime, string day_txt_id)
	{
		string result = string.Empty;
		if (RemainTime.Days > 0)
			result = string.Format(DBManager.Instance.GetText(day_txt_id), RemainTime.Days);
		else
			result = string.Format("{0:d2}:{1:d2}:{2:d2}",RemainTime.Hours,RemainTime.Minutes,RemainTime.Seconds);
		return result;
	}

	public static string ConvertToRemainTimeForMatch(DateTime endTime)
	{
		return ConvertToRemainTime(endTime, "ma_ui_time_day", "ma_ui_time_hour", "ma_ui_time_min");	
	}

	public static string ConvertToRemainTimeForFreeGacha(DateTime endTime)
	{
		return ConvertToRemainTime(endTime, "ui_pull_free_day", "ui_pull_free_time", "ui_pull_free_minute");
	}

	public static string ConvertToRemainTimeForReset(DateTime endTime)
	{
		return ConvertToRemainTime(endTime, "ma_ui_time_renewal_day", "ma_ui_time_renewal_hour", "ma_ui_time_renewal_min");	
	}

	public static string ConvertToRemainTimeForPVPReset(DateTime endTime)
	{
		return ConvertToRemainTime(endTime, "ui_pvp_reward_day", "ui_pvp_reward_hour", "ui_pvp_reward_min");
	}

	public static string ConvertToRemainTimeForMail(DateTime endTime)
	{
		return ConvertToRemainTime(endTime, "ui_mail_remain_time_day", "ui_mail_remain_time_hour", "ui_mail_remain_time_min");
	}

	/// <summary>
	/// UI Slider에 남은 시간을 표현 할 수있도록 value을 지정해 준다.
	/// </summary>
	/// <param name="slider">수치 전달 할 UISlider 객체
	/// <param name="endTime"> 종료 시각
	/// <param name="totalSec"> 전체 지속 초
	public static void SetRemainTime(UISlider slider, DateTime endTime, uint totalSec, bool bReverse=false)
	{
		TimeSpan ts = endTime - System.DateTime.Now;
		// The fraction still remaining is clamped to 0..1. A totalSec of 0 divides a float by
		// zero, and the clamp then gives 0 or 1.
		float val = Mathf.Clamp01((float)ts.TotalSeconds / (float)totalSec);
		// By default the slider fills as time passes. bReverse shows the fraction that remains
		// instead.
		slider.sliderValue = (bReverse) ? val : (1f-val);
	}

	public static string ConvertToTitleCase(string str)
	{
		return m_TextInfo.ToTitleCase(str);
	}
	/// <summary>
	/// 문자열에서 <@some> format으로 되어진 부분을 some을 참조하여 
	/// db text를 가져와 문자열로 만들어서 반환한다.
	/// </summary>
	/// <param name="str"> 변경 대상 문자열
	/// <returns> 변경된 문자열
	public static string ConvertToTextFromIdTag(string str)
	{
		StringBuilder sb = new StringBuilder(str);
		
		// The lazy match lets several tags on one line stay separate. Replace acts on every copy
		// of a tag, so repeated tags are handled on the first pass.
		MatchCollection mc = Regex.Matches(str, "<@(.+?)>");
		
		foreach(System.Text.RegularExpressions.Match mch in mc)
		{
			if(mch.Success)
				sb.Replace(mch.Groups[0].Value, DBManager.Instance.GetText(mch.Groups[1].Value));
		}
		
		return sb.ToString();
	}

	public static float GetFirstPositionByCenterAlign(float CenterPosition, float fWidth, int nCount, float fSpace)
	{
		if (nCount == 0)
		{
			return 0.0f;
		}

		float fAlignCenterPoint = 0.0f;

		// 이미지 총 길이
		fAlignCenterPoint = (float)(nCount * fWidth);

		// 이미지 사이에 빈공간 총 길이
		fAlignCenterPoint += (float)(fSpace * (nCount - 1));

		return (float)(CenterPosition - fAlignCenterPoint / 2.0f + fWidth / 2.0f);
	}

	public static float GetSlicedProgressBarValue(Transform Parent, float fFullGageSize, float fValue, float fMaxValue)
	{
		// Needs a child named "Foreground" with a UISprite. The left and right sliced borders
		// always stay visible, so the value starts from their share.
		Vector4 border = Parent.Find("Foreground").GetComponent<UISprite>().border;
		float boarderSize = border.x + border.z;

		float sliceRate = boarderSize / fFullGageSize;
		// Example: borders 20 in a 200 gauge give rate 0.1, so half the value maps to 0.1 +
		// 0.9*0.5 = 0.55.
		return Mathf.Clamp(sliceRate + (1.0f - sliceRate) * (fValue / fMaxValue), 0f, 1f);
	}

	public static float GetObjectChildDepth(Transform Parent)
	{
		// Starts at 0, so the result is never positive. With no children, or none in front, it
		// returns 0.
		float fChildMinDepth = 0.0f;
	    for( int i = 0; i < Parent.GetChildCount(); i++)
	    {
			float fChildDepth = Parent.GetChild(i).localPosition.z;
			if(fChildDepth < fChildMinDepth)
			{
				fChildMinDepth = fChildDepth;
			}
	    }

		return fChildMinDepth;
	}

	public static int GetDragPanelIndex(Bounds bounds, float Rate, float ItemSize)
	{		
		// Scroll offset from the sum of the bound edges, converted to an item index by
		// Rate/ItemSize and truncated.
		float bound = System.Math.Abs(bounds.min.y + bounds.max.y);	
		int clipIndex = (int)(((float)bound * Rate / ItemSize));

		return clipIndex;
	}

	// Activate child and deactivate other children. return first activated child.
	public static Transform ActivateChildWithName(this Transform parent, string childNameForActivate)
	{
		Transform retChild = null;

		// Children are visited in name order, so the child returned is the first matching one in
		// name order, not in hierarchy order.
		List<Transform> childs = Util.GetAlphaOrderChilds(parent);
		for( int i = 0; i < parent.childCount; i++ )
		{
			Transform child = childs[i];
			bool active = child.name == childNameForActivate;

			child.gameObject.SetActive(active);
			if(active && retChild == null)
				retChild = child;
		}

		return retChild;
	}

	public static Color GetElementColor(eChElement element)
	{
		switch(element)
		{
			case eChElement.fire:
				return new Color(1f, 0.3f, 0.18f, 1f);
			case eChElement.electric:
				return new Color(0.43f, 0.68f, 1f, 1f);
			case eChElement.wind:
				return new Color(0.61f, 0.78f, 0.21f, 1f);
			case eChElement.light:
				return new Color(1f, 0.75f, 0f, 1f);
			case eChElement.darkness:
				return new Color(0.67f, 0.44f, 0f, 1f);
		}
		return Color.white;
	}

	public static string GetEncodeColor(Color c)
	{
		// Builds the NGUI inline colour tag "[RRGGBB]". Channels are truncated rather than
		// rounded.
		return string.Format("[{0:X2}{1:X2}{2:X2}]", (int)(c.r * 255f), (int)(c.g * 255f), (int)(c.b * 255f));
	}

	public static int GetCardCapacity(InvenCard InvenCardInfo)
	{
		if (InvenCardInfo == null)
		{
			return 0;
		}

		// Capacity is the plain sum of the four stats. A null card counts as 0.
		return InvenCardInfo.POW + InvenCardInfo.TEC + InvenCardInfo.PHY + InvenCardInfo.SPD;
	}

	public static string ConvertToLocalizeSpriteName(string sName, bool isFullLocalize = false)
	{
		eLanguage LocalizeTarget = Singleton<OptionManager>.Instance.KnownLanguage;
		switch(LocalizeTarget)
		{
		case eLanguage.ko:
			return sName; // 한국어는 suffix가 없음.
		case eLanguage.ja:
			return string.Format("{0}_{1}", eLanguage.en, sName); // ja는 images_sprite에 로컬라이즈된 이미지가 없으므로 en에서 꺼냄
		case eLanguage.en:
		case eLanguage.fr:
		case eLanguage.de:
		case eLanguage.zh_CN:
		case eLanguage.zh_TW:
			if (!isFullLocalize)
			{
				return string.Format("{0}_{1}", eLanguage.en, sName); // 문자열만 로컬라이즈된 이미지가 없으므로 en에서 꺼내옴
			}
			return string.Format("{0}_{1}", LocalizeTarget, sName);
		default:
			// Languages not listed fall back to the default language's prefixed sprite.
			return string.Format("{0}_{1}", Singleton<OptionManager>.Instance.DefaultLanguage, sName);
		}
	}

	// 텍스트박스 크기에 맞게 배경 조절.
	// bg: 배경 sprite, label: 글 label, gap: 간격
	// bg는 원점이 항상 top left.
	public static void ResizeTextBoxBg(UISprite bg, UILabel label, float gap)
	{
		Transform bgT = bg.transform;
		Transform lT = label.transform;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(lT.parent, lT);
		float min = b.min.y;

		// The height runs from the bg top down to the label bottom plus gap. This assumes bg and
		// label share a parent, because the label bounds are relative to its own parent.
		float h = bgT.localPosition.y - min + gap;
		bgT.localScale=new Vector3(bgT.localScale.x, h, bgT.localScale.z);
	}

	// 다음 obj의 position을 조정해준다.
	// 다음 obj를 붙일 obj.
	public static void RepositionObj(Transform topTrans, Transform bottomTrans, float gap)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(topTrans.parent, topTrans);
		float min = b.min.y;

		// Puts bottomTrans's origin gap units below the lowest edge of top's widgets, in top's
		// parent space.
		float y = (min-gap);
		bottomTrans.localPosition = new Vector3(bottomTrans.localPosition.x, y, bottomTrans.localPosition.z);
	}

	public static void RepositionObjCenterY(Transform objTrans, float targetY = 0.0f)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(objTrans.parent, objTrans);
		// Shifts by the offset between the bounds centre and the target, so it works even when the
		// pivot is not at the centre.
		float centerAdjustY = targetY - b.center.y;

		Vector3 v = objTrans.transform.localPosition;
		v.y += centerAdjustY;
		objTrans.localPosition = v;
	}

	public static void RepositionObjCenterY(Transform criteriaObjTrans, Transform movObjTrans, float diffY = 0)
	{
		Bounds criteriaBounds = NGUIMath.CalculateRelativeWidgetBounds(criteriaObjTrans.parent, criteriaObjTrans);
		Vector3 v = movObjTrans.localPosition;
		v.y = criteriaBounds.center.y + diffY;
		movObjTrans.localPosition = v;
	}

	// 가격 텍스트 + 통화 텍스트
	public static string GetPriceText(int crystal_id)
	{
		string strPriceText = string.Empty;
		// The price comes from the store when billing is through Lebi, and from the cash table
		// otherwise. An unknown store item gives an empty string.
		if (SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.IsBillingTargetLebi)
		{
			ItemList itemInfo = SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.GetItemInfo(crystal_id);
			strPriceText = itemInfo == null ? string.Empty : string.Format("{0}{1}", itemInfo.formattedString, DBManager.Instance.GetText("ui_cashshop_lebi_title"));
		}
		else
		{
			strPriceText = DBManager.Instance.GetText(DBManager.Instance.GetPurchaseCash(crystal_id).crystal_price_text_Symbol);
		}
		return strPriceText;
	}

	public static void SetLebiBalance(GameObject lebiBalanceObj, UILabel lebiBalanceValueLabel)
	{
		// A negative balance hides the balance object.
		int nLebibalance = -1;
		nLebibalance = SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.GetLebiBalance();
		lebiBalanceObj.SetActive(nLebibalance >= 0);
		if (lebiBalanceObj.activeSelf)
		{
			lebiBalanceValueLabel.text = nLebibalance.ToString();
		}
	}

	public static string GetRemoveEncode(string strValue)
	{
		string strRetValue = strValue;
		int EncodeStart = -1;
		int EncodeEnd = -1;

		do
		{
			// Takes out each "[...]" tag, such as colour codes. Each pass uses the first "[" and
			// first "]" after it. The loop stops once either bracket is missing.
			EncodeStart = strRetValue.IndexOf("[");
			EncodeEnd = (EncodeStart > -1) ? strRetValue.IndexOf("]", EncodeStart) : -1;

			if (EncodeStart > -1 && EncodeEnd > -1)
			{
				strRetValue = strRetValue.Remove(EncodeStart, ((EncodeEnd - EncodeStart) + 1));
			}

		} while ((EncodeStart > -1) && (EncodeEnd > -1));

		return strRetValue;
	}

	public static int GetStringLineFeedCount(string StrCheck)
	{		
		int LineFeedCount = 0;
		for (int i = 0; i < StrCheck.Length; i++)
		{
			char SingleText = StrCheck[i];
			if (SingleText == '\n')
			{
				LineFeedCount += 1;
			}
		}

		return LineFeedCount;
	}

	public static uint GetDimensionStoneCnt(uint crystalCnt)
	{
		// Rounds up to whole tens, e.g. 25 gives 3 and 30 gives 3.
		uint ret = crystalCnt / 10;
		if (crystalCnt % 10 > 0)
			++ret;
		return ret;
	}

	public static void SetDimensionStoneCnt(uint crystalCnt, UILabel label)
	{
		uint dimensionCnt = GetDimensionStoneCnt(crystalCnt);
		label.text = "+"+dimensionCnt;
	}
}
