using UnityEngine;

/// <summary>
/// Draws one card's slot in the battle situation list: its thumbnail, an ATB bar, a sort badge, and
/// a clock-style timer. Setting CardInfo loads the thumbnail and refreshes once. UpdateItemInfo
/// then picks one of three timer states: a death countdown, a skill cooldown, or no timer.
/// </summary>
public class CBattlePresentSituationItem : MonoBehaviour {

	public UILabel		LabelTime;
	public UILabel		LabelTimeType;

	public UISlider		ProgressATB;
	
	public Transform	ParentDeath;
	public UILabel		LabelDeathTime;
	public UILabel		LabelDeathTimeType;
	public UISprite		SprDeathRed;

	public Transform	ParentMinuteHand;
	public Transform	ParentSort;
	public UILabel		LabelSort;
	
	public UISprite		SprRoundBox;
	
	public UISprite		SprThumbnail;
	private Card		m_CardInfo;

	
	public Card CardInfo
	{
		set
		{
			m_CardInfo = value;
			SetItemInfo();
			// 최초 1회만 아이템 전체를 업데이트 시킨다.
			UpdateItemInfo(false, 0);
		}
		get { return m_CardInfo; }
	}
	
	private void SetItemInfo()
	{
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprThumbnail, m_CardInfo.data, true, null);
	}
	
	public void UpdateItemInfo(bool bEnable, int nSort)
	{
		// For example, an ATB of 1500 fills the bar to half.
		ProgressATB.sliderValue = CardInfo.ATB / 3000f;
		
		ParentSort.gameObject.SetActive(nSort == 0 ? false : true);
		LabelSort.text = nSort.ToString();
		
		
		ParentMinuteHand.gameObject.SetActive(true);
		SprRoundBox.gameObject.SetActive(true);
		
		// Computed before the branch, but only the cooldown branch uses it, and that branch
		// requires MaxSkillATB above 0.
		float rateSkillATB = (float)CardInfo.SkillATB / (float)CardInfo.MaxSkillATB;
		
		if(CardInfo.IsDie())
		{
			ParentDeath.gameObject.SetActive(true);
			ParentMinuteHand.gameObject.SetActive(true);
			SprRoundBox.gameObject.SetActive(false);
			
			LabelTime.text = string.Empty;
			LabelTimeType.text = string.Empty;
			
			
			
			string strTimeType = string.Empty;
			LabelDeathTime.text = BattlePlayManager.Instance.GetDeathTimeString(CardInfo.DeadTick, ref strTimeType).ToString();
			LabelDeathTimeType.text = strTimeType;
			
			
			float fLabelTimeWidth = LabelDeathTime.relativeSize.x * LabelDeathTime.transform.localScale.x;
			float fLabelTimeTypeWidth = LabelDeathTimeType.relativeSize.x * LabelDeathTimeType.transform.localScale.x;
			float fTotalWidth = fLabelTimeWidth + fLabelTimeTypeWidth;
			// Centres the value and unit labels as a pair. With widths 20 and 10, xPos is -5 and
			// the unit label lands at 10, so together they span -15..15. The unit label sits 10
			// lower.
			float xPos = 0 - fTotalWidth * 0.5f + fLabelTimeWidth * 0.5f;
			
			LabelDeathTime.transform.localPosition = Vector3.right * xPos + Vector3.back * 2.0f;
			LabelDeathTimeType.transform.localPosition = Vector3.right * (xPos + fLabelTimeWidth * 0.5f + fLabelTimeTypeWidth * 0.5f) + Vector3.up * -10.0f + Vector3.back * 2.0f;
			
			
			
			// A DeadTick equal to IncRoundTick gives a rate of 0.5, so the red fill is half and
			// the hand turns -180 degrees.
			float fRate = (float)CardInfo.DeadTick/(float)(2 * BattlePlayManager.Instance.IncRoundTick);
			SprDeathRed.fillAmount = fRate;
			ParentMinuteHand.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, (1.0f - fRate) * -360.0f);
		}
		else if(CardInfo.MaxSkillATB > 0)
		{
			ParentDeath.gameObject.SetActive(false);
			
			// A ratio of 1 or more means the skill is ready, so the timer text and hand are
			// hidden.
			if(rateSkillATB >= 1.0f)
			{
				LabelTime.text = string.Empty;
				LabelTimeType.text = string.Empty;
				
				ParentMinuteHand.gameObject.SetActive(false);
			}
			else
			{
				ParentMinuteHand.gameObject.SetActive(true);
				
				string strTimeType = string.Empty;
				LabelTime.text = BattlePlayManager.Instance.GetCoolTimeString(CardInfo.SkillATB, CardInfo.MaxSkillATB, ref strTimeType).ToString();
				LabelTimeType.text = strTimeType;
				
				
				float fLabelTimeWidth = LabelTime.relativeSize.x * LabelTime.transform.localScale.x;
				float fLabelTimeTypeWidth = LabelTimeType.relativeSize.x * LabelTimeType.transform.localScale.x;
				float fTotalWidth = fLabelTimeWidth + fLabelTimeTypeWidth;
				float xPos = 0 - fTotalWidth * 0.5f + fLabelTimeWidth * 0.5f;
				
				LabelTime.transform.localPosition = Vector3.right * xPos + Vector3.back * 2.0f;
				LabelTimeType.transform.localPosition = Vector3.right * (xPos + fLabelTimeWidth * 0.5f + fLabelTimeTypeWidth * 0.5f) + Vector3.up * -10.0f + Vector3.back * 2.0f;
				

				ParentMinuteHand.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, rateSkillATB * -360.0f);
			}
			
			// SkillATB 750 of 1000 gives a ratio of 0.75: the hand turns -270 degrees and the box
			// fills 0.25.
			float fRate = 1.0f - rateSkillATB;
			SprRoundBox.fillAmount = fRate;
			
		}
		else
		{
			ParentDeath.gameObject.SetActive(false);
			
			LabelTime.text = string.Empty;
			LabelTimeType.text = string.Empty;
			
			ParentMinuteHand.gameObject.SetActive(false);
			SprRoundBox.gameObject.SetActive(false);
		}
	}
	
	
	
	/// <summary>
	/// Shows the sort badge when bEnable is true. When bEnable is false and the card has LinePush
	/// set, it shows the badge anyway and restarts its fade from zero alpha.
	/// </summary>
	public void InitTeamInfoByLineMove(bool bEnable, int nSort)
	{
		ParentSort.gameObject.SetActive(bEnable);
		ParentSort.GetComponent<TweenAlpha>().tweenFactor = 0.0f;
		
		if(bEnable == false && m_CardInfo.LinePush)
		{
			ParentSort.gameObject.SetActive(true);
			ParentSort.GetComponent<TweenAlpha>().tweenFactor = 0.0f;
			ParentSort.GetComponent<TweenAlpha>().Reset();
		}
	}
}
