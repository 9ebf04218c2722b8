/*
 * Fills the detailed buff or debuff entry shown when a card is selected. Beside the icon it sets
 * the skill name and a description, each coloured by whether the effect is a buff. The description
 * comes either from effect values that BattleSkillManager computes for this card into
 * arEffectValue, or from the effect's card and skill levels, chosen by the skill's Sk_buff_check.
 * Item-applied effects always use computed values. Count labels and the fade-in work as in the
 * compact icon.
 */
using UnityEngine;

/// <summary>
/// BattleBuffSkillIcon2.cs
/// 배틀 버프 스킬 아이콘 ( 카드 선택 시 뜨는 정보 )
/// </summary>
public class BattleBuffSkillIcon2 : MonoBehaviour 
{
	private const string c_strActiveCountColor = "{0}[C4C4C4]/{1}";
	
	public UISprite SprBG;
	public UISprite SprBuffIcon;
	public UISprite SprSkillIcon;
	public UISprite SprItemIcon;
	public UILabel LabelName;
	public UILabel LabelDesc;
	public UILabel LabelAddCount;
	public UILabel LabelActiveCount;
	
	/// <summary>
	/// Card passed to SetSkillEffectValue; kept from the latest call.
	/// </summary>
	Card m_CardInfo;
	/// <summary>
	/// Reallocated on each use, sized to the skill's effect info list, and filled by reference.
	/// </summary>
	float[] arEffectValue;
	
	public void SetBattleBuffSkillIcon(Card CardInfo, SKCardEffect CardEffectInfo, bool realtime)
	{
		m_CardInfo = CardInfo;
		// LabelDesc is not cleared here, so a branch that sets no description leaves the earlier
		// text.
		LabelAddCount.text = string.Empty;
		LabelActiveCount.text = string.Empty;
		
		Skill EffectSkill = SingletonBehaviour<DBManager>.Instance.GetSkill(CardEffectInfo.SkillId);
		SprBuffIcon.spriteName = Singleton<ResourceManager>.Instance.GetBuffIconName(CardEffectInfo.eSkillEffect);

		bool IsBuff = BattleSkillManager.Instance.IsSkillEffectBuff(CardEffectInfo.eSkillEffect);

		LabelName.effectColor = Singleton<ResourceManager>.Instance.GetBuffTypeOutLineColor(IsBuff);
		LabelDesc.effectColor = Singleton<ResourceManager>.Instance.GetBuffTypeOutLineColor(IsBuff);
		LabelDesc.color = Singleton<ResourceManager>.Instance.GetBuffTypeTextColor(IsBuff);
		
		LabelName.text = UIUtil.GetRemoveEncode(SingletonBehaviour<DBManager>.Instance.GetText(EffectSkill.Sk_na_id_Symbol));

        Skill HasSkill = CardEffectInfo.EffectOwnCard.data.GetHaveSkill(CardEffectInfo.SkillId);

        if(HasSkill != null)
        {
            SprItemIcon.gameObject.SetActive(false);
            SprBG.gameObject.SetActive(true);
            SprSkillIcon.gameObject.SetActive(true);

			Singleton<ResourceManager>.Instance.SetSkillIconSpr(SprSkillIcon, EffectSkill.Sk_icon);
   
   			// 0 describes values computed for this card, 1 describes by card and skill level, and
   			// any other value leaves LabelDesc unchanged.
   			if(HasSkill.Sk_buff_check == 0)
   			{
				arEffectValue = new float[EffectSkill.SkEffectInfoList.Length];
				BattleSkillManager.Instance.SetSkillEffectValue(m_CardInfo, CardEffectInfo, ref arEffectValue);
				// Entries 0 to 4 of the computed values fill the description.
				LabelDesc.text = EffectSkill.GetDescStrBySKCardEffect(arEffectValue[0], arEffectValue[1], arEffectValue[2], arEffectValue[3], arEffectValue[4]);
			}
			else if(HasSkill.Sk_buff_check == 1)
			{
				LabelDesc.text = EffectSkill.GetDescStr(CardEffectInfo.EffectCardLevel, CardEffectInfo.EffectSkillLevel);
			}
        }
        else
        {
			SprSkillIcon.gameObject.SetActive(false);
            SprBG.gameObject.SetActive(false);
			SprItemIcon.gameObject.SetActive(true);

			Item EffectItem = SingletonBehaviour<DBManager>.Instance.GetItem(CardEffectInfo.ItemID);

            if (EffectItem != null)
            {
				SprItemIcon.spriteName = EffectItem.It_Icon_image;
            }
            
			// Effects applied by an item always use values computed for this card.
			arEffectValue = new float[EffectSkill.SkEffectInfoList.Length];
			BattleSkillManager.Instance.SetSkillEffectValue(m_CardInfo, CardEffectInfo, ref arEffectValue);
			LabelDesc.text = EffectSkill.GetDescStrBySKCardEffect(arEffectValue[0], arEffectValue[1], arEffectValue[2], arEffectValue[3], arEffectValue[4]);
        }
		
		if(EffectSkill.Sk_skill_addon == 1)
		{
			LabelAddCount.effectColor = Singleton<ResourceManager>.Instance.GetBuffTypeOutLineColor(IsBuff);
			LabelAddCount.text = CardEffectInfo.AddOnCount.ToString();
		}

		// Shown as current count over the skill's Sk_Count, e.g. 1 of 3.
		if(BattleSkillManager.Instance.IsEffectActiveCountMaintainSkill(EffectSkill) == true || BattleSkillManager.Instance.IsEffectActiveCountExecuteSkill(EffectSkill) == true)
		{
			LabelActiveCount.text = string.Format(c_strActiveCountColor, CardEffectInfo.EffectCount, EffectSkill.Sk_Count);
		}
		
		// Rewinding each tween to factor 0 restarts its fade; realtime updates keep the current
		// alpha.
		if (realtime == false)
		{
			TweenAlpha tween = SprBuffIcon.GetComponent<TweenAlpha>();
			tween.Reset();
			tween.tweenFactor = 0;
			tween.enabled = true;
			
			tween = LabelAddCount.GetComponent<TweenAlpha>();
			tween.Reset();
			tween.tweenFactor = 0;
			tween.enabled = true;
			
			tween = LabelActiveCount.GetComponent<TweenAlpha>();
			tween.Reset();
			tween.tweenFactor = 0;
			tween.enabled = true;
		}
	}
}
