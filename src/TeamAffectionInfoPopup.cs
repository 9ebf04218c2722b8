/*
 * Shows a card's team affection: the description of skill 961 with the affection value filled in,
 * and up to three hearts named Enable0 to Enable2, each filled by that value. When there is no
 * affection data, the text uses 0 and all hearts are hidden.
 */
using UnityEngine;

public class TeamAffectionInfoPopup : MonoBehaviour {

	public Transform ParentHeart;
	public UILabel LabelEffect;

	public void Open(InvenCard InvenCardInfo)
	{
		BasicTeamAffection bas = SingletonBehaviour<PlayerAssetManager>.Instance.GetBasicTeamAffection(InvenCardInfo.CharInfo.Ch_Number);
		if( bas != null )
		{
			Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(961);
			int intNow = bas.love;
			LabelEffect.text = skill.GetDescStr(1, intNow);

			float floatNow = (float)intNow;
			for (int i=0; i< 3; i++)
			{
				UISprite heartSprite = ParentHeart.Find("Enable" + i).GetComponent<UISprite>();
				// Each heart covers 10 points. With love 15, heart 0 gets 15 and fill 1.5, heart 1
				// gets 5 and fill 0.5, and heart 2 gets -5 and is hidden.
				float temp = floatNow - i*10;
				if (temp > 0)
				{
					heartSprite.gameObject.SetActive(true);
					float fillTemp = temp*0.1f;
					heartSprite.fillAmount = fillTemp;
				}
				else
				{
					heartSprite.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(961);
			LabelEffect.text = skill.GetDescStr(1, 0);
			for (int i=0; i< 3; i++)
			{
				UISprite heartSprite = ParentHeart.Find("Enable" + i).GetComponent<UISprite>();
				heartSprite.gameObject.SetActive(false);
			}
		}
	}

	void CancelBtnClick()
	{
		this.gameObject.SetActive(false);
	}
}
