/*
 * Holds one sponsor logo button, which stands for either an S-mission sponsor or a C-mission
 * sponsor. The setters fill the ID fields and label, and a click reports GetSponsorId to the
 * owning SponsorPopup. When no S-mission info or record exists, the S id becomes the negated
 * index.
 */
using UnityEngine;


public class SponsorLogo : MonoBehaviour
{
	public UILabel LabelName;
	public SponsorPopup m_EnableScript;
	public int SMissionSponsorId;
	public int CMissionSponsorId;


	/// <summary>
	/// Clears both ids and the owner so the S setup starts from a blank state.
	/// </summary>
	void Init()
	{
		CMissionSponsorId = 0;
		SMissionSponsorId = 0;
		m_EnableScript = null;
	}
	public void SetSMissionSponsor(SponsorPopup CallScript, BasicSponsorMission? info, int index)
	{
		Init();
		m_EnableScript = CallScript;

		if (info != null)
		{
			BasicSponsorMission temp = (BasicSponsorMission)info;
			SMission sMission = SingletonBehaviour<DBManager>.Instance.GetSMission(temp.sponsor_id);

			if (sMission != null)
			{
				CMissionSponsorId = 0;
				SMissionSponsorId = temp.sponsor_id;
				eMission mType = eMission.SMISSION;
				// A start day of 0 uses the one-day label; otherwise the mission's own text is
				// shown.
				if (sMission.mission_start_day == 0)
				{//저스트 원데이
					mType = eMission.SMISSION;
					LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_sp_oneday");
				}
				else
				{//시즌미션
					mType = eMission.SMISSION_SEASON;
					LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText(sMission.mission_na_id2_Symbol);
				}
			}
			else
			{
				CMissionSponsorId = 0;
				SMissionSponsorId = -index;
			}
		}
		else
		{
			CMissionSponsorId = 0;
			SMissionSponsorId = -index;

		}
	}

	/// <summary>
	/// Unlike the S setup, this sets the ids directly rather than calling Init.
	/// </summary>
	public void SetCMissionSponsor(SponsorPopup CallScript, int cMissionSponsorId, string strName)
	{
		CMissionSponsorId = cMissionSponsorId;
		SMissionSponsorId = 0;
		m_EnableScript = CallScript;
		LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_sp_continuity");
	}

	void SponsorLogoBtnClick()
	{
		if (m_EnableScript != null)
		{
			// Passes this logo's id so the popup can act on the chosen sponsor.
			m_EnableScript.GetComponent<SponsorPopup>().UpdateSponsorLogoBtn(GetSponsorId());
		}

	}

	public void EnableSponsorLogo(bool bOn)
	{
		// Toggles the selection highlight at the child path Button/sel.
		base.transform.Find("Button").Find("sel").gameObject.SetActive(bOn);
	}

	public int GetSponsorId()
	{
		// A non-zero C id takes precedence; otherwise the S id is returned, which may be negative
		// or 0.
		return (CMissionSponsorId != 0) ? CMissionSponsorId : SMissionSponsorId;
	}
}
