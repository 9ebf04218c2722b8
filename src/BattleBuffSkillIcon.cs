/*
 * Fills one compact buff or debuff icon from an SKCardEffect. The effect type picks the buff
 * sprite. The icon shows the skill icon when the effect's owning card has the skill, and otherwise
 * the icon of the item that applied it. Labels show the add-on count and the active-count progress
 * only for skills that use them. When not realtime, the icon and labels fade in again.
 */
using UnityEngine;

/// <summary>
/// BattleBuffSkillIcon.cs
/// 배틀 버프 스킬 아이콘
/// </summary>
public class BattleBuffSkillIcon : MonoBehaviour 
{
	/// <summary>
	/// Current count, then the colour tag and the maximum, e.g. count 2 of 3 gives "2[C4C4C4]/3".
	/// </summary>
	private const string c_strActiveCountColor = "{0}[C4C4C4]/{1}";

	public UISprite SprBG;
	public UISprite SprBuffIcon;
	public UISprite SprSkillIcon;
	public UISprite SprItemIcon;
	
	public UILabel LabelAddCount;
	public UILabel LabelActiveCount;

	public void SetBattleBuffSkillIcon(SKCardEffect CardEffectInfo, bool realtime)
	{
		// Cleared first so both labels stay empty when the later conditions do not apply.
		LabelAddCount.text = string.Empty;
		LabelActiveCount.text = string.Empty;
		
		Skill EffectSkill = SingletonBehaviour<DBManager>.Instance.GetSkill(CardEffectInfo.SkillId);
		bool IsBuff = BattleSkillManager.Instance.IsSkillEffectBuff(CardEffectInfo.eSkillEffect);
		
		SprBuffIcon.spriteName = Singleton<ResourceManager>.Instance.GetBuffIconName(CardEffectInfo.eSkillEffect);

        Skill HasSkill = CardEffectInfo.EffectOwnCard.data.GetHaveSkill(CardEffectInfo.SkillId);

        // If the item lookup below returns null, the item sprite keeps its previous name.
        if(HasSkill != null)
        {
            SprItemIcon.gameObject.SetActive(false);
            SprBG.gameObject.SetActive(true);
            SprSkillIcon.gameObject.SetActive(true);

			Singleton<ResourceManager>.Instance.SetSkillIconSpr(SprSkillIcon, EffectSkill.Sk_icon);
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
        }
		
		// Add-on count is outlined in the buff or debuff colour.
		if(EffectSkill.Sk_skill_addon == 1)
		{
			LabelAddCount.effectColor = Singleton<ResourceManager>.Instance.GetBuffTypeOutLineColor(IsBuff);
			LabelAddCount.text = CardEffectInfo.AddOnCount.ToString();
		}
		
		if(BattleSkillManager.Instance.IsEffectActiveCountMaintainSkill(EffectSkill) == true || BattleSkillManager.Instance.IsEffectActiveCountExecuteSkill(EffectSkill) == true)
		{
			LabelActiveCount.text = string.Format(c_strActiveCountColor, CardEffectInfo.EffectCount, EffectSkill.Sk_Count);
		}
        
        if (realtime == false)
        {
            // Rewinding each TweenAlpha to factor 0 and enabling it restarts the fade from the
            // beginning; realtime updates skip this and keep the current alpha.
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
