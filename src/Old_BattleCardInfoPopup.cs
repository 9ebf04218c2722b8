/*
 * Fills a battle card popup with the card's name, thumbnail, stats, main skill details and a
 * comma-separated line of current buff effects. ShowBattleCardInfo records whether the card has a
 * main skill. That flag picks the visible skill panel and the panel whose buff label receives the
 * text. Labels are found by child name under the assigned parents.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System.Linq;

public class Old_BattleCardInfoPopup : MonoBehaviour
{
	Transform m_transform = null;

	public Transform m_ParentCardInfo;
	public Transform m_ParentCardActiveSkill;
	public Transform m_ParentCardNonActiveSkill;
	public Transform m_ParentGameStat;

	bool ValidActiveSkill = false;

	void Awake()
	{
		m_transform = transform;
	}

	public void ShowBattleCardInfo( Card CardInfo )
	{
		gameObject.SetActive( true );

		Skill skillMain = SingletonBehaviour<DBManager>.Instance.GetSkill( CardInfo.data.CharInfo.Skill_Main_ID );
		// Must be set before SetCardSkill and SetBuffSkillEffect, which both read it.
		ValidActiveSkill = (skillMain != null) ? true : false;
		SetCardInfo( CardInfo );
		SetCardSkill( CardInfo );

		SetBuffSkillEffect( CardInfo );
	}

	void SetCardInfo(Card CardInfo)
	{
		UILabel Name = m_transform.Find("LabelTitle").GetComponent<UILabel>();
		Name.text = SingletonBehaviour<DBManager>.Instance.GetText( CardInfo.data.CharInfo.Ch_Name_ID_Symbol );

		UISprite Thumb = m_ParentCardInfo.Find("Texture").GetComponent<UISprite>();
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr( Thumb, CardInfo.data, true );

		SetGameStat(m_ParentGameStat.Find("ActionSpeed"),	CardInfo.ActionSpeed);
		SetGameStat(m_ParentGameStat.Find("Attack"),		CardInfo.ATK);
		// Rates are fractions shown as percentages, e.g. 0.25 displays as "25.0%".
		SetGameStat(m_ParentGameStat.Find("CounterResist"),	CardInfo.RateCounterResist * 100.0f, true);
		SetGameStat(m_ParentGameStat.Find("Critical"),		CardInfo.CriticalChance * 100.0f, true);
		// Shown as a 50 percent base plus the card's bonus, e.g. PlusCritical 0.2 displays
		// "70.0%".
		SetGameStat(m_ParentGameStat.Find("CriticalDamage"), (0.5f + CardInfo.PlusCritical) * 100.0f, true );
		SetGameStat(m_ParentGameStat.Find("CriticalResist"),	CardInfo.RateCriticalResist * 100.0f, true);
		SetGameStat(m_ParentGameStat.Find("Defence"),		CardInfo.DEF);
		// The cast truncates and selects the integer overload.
		SetGameStat(m_ParentGameStat.Find("HitPoint"),		(int) CardInfo.MaxHP );
		SetGameStat(m_ParentGameStat.Find("Pass"),			CardInfo.PASS);
		SetGameStat(m_ParentGameStat.Find("Recovery"),		string.Format("{0:f2}", CardInfo.Mental));
		// With three arguments only the float overload fits, so e.g. 0.0123 becomes 12 and
		// displays "12.0" without a percent sign.
		SetGameStat(m_ParentGameStat.Find("Reflexes"),		(int) ( CardInfo.CounterChance * 1000.0f ), false );
		SetGameStat(m_ParentGameStat.Find("Steal"),			CardInfo.STEAL);
	}

	void SetCardSkill( Card CardInfo )
	{
		Skill skillMain = SingletonBehaviour<DBManager>.Instance.GetSkill( CardInfo.data.CharInfo.Skill_Main_ID );

		// Exactly one of the two panels is visible.
		m_ParentCardActiveSkill.gameObject.SetActive( ValidActiveSkill );
		m_ParentCardNonActiveSkill.gameObject.SetActive( !ValidActiveSkill );

		// These labels come from the active panel even when it is hidden, and are then cleared.
		UILabel SkillName = m_ParentCardActiveSkill.Find("LabelName").GetComponent<UILabel>();
		UILabel SkillDesc = m_ParentCardActiveSkill.Find("LabelDesc").GetComponent<UILabel>();
		UILabel SkillCoolTime = m_ParentCardActiveSkill.Find("LabelCoolTime").GetComponent<UILabel>();

		if( skillMain != null )
		{
			SkillName.text = SingletonBehaviour<DBManager>.Instance.GetText( "ui_ch_active_skill" ) + " : " + SingletonBehaviour<DBManager>.Instance.GetText( skillMain.Sk_na_id_Symbol );
			SkillDesc.text = skillMain.GetDescStr( CardInfo.data.Lv, CardInfo.data.MainSkLv );
			SkillCoolTime.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "ui_talant_cooltime" ), skillMain.Sk_Cool );
		}
		else
		{
			SkillName.text = string.Empty;
			SkillDesc.text = string.Empty;
			SkillCoolTime.text = string.Empty;
		}
	}

	void SetGameStat(Transform Parent, float fValue, bool bPercent = true)
	{
		UILabel ValLabel = Parent.Find("ValLabel").GetComponent<UILabel>();
		ValLabel.text = string.Format( bPercent ? "{0:f1}%" : "{0:f1}", fValue );
	}

	void SetGameStat(Transform Parent, int nValue)
	{
		UILabel ValLabel = Parent.Find("ValLabel").GetComponent<UILabel>();
		ValLabel.text = nValue.ToString();
	}

	void SetGameStat(Transform Parent, string strValue)
	{
		UILabel ValLabel = Parent.Find("ValLabel").GetComponent<UILabel>();
		ValLabel.text = strValue;
	}

	void SetBuffSkillEffect(Card CardInfo)
	{
		System.Text.StringBuilder StrBuf = new System.Text.StringBuilder();
		List<int> CheckSkillList = new List<int>();

		var normalSkillList = CardInfo.ListSKEffect.Where(prop => prop.IsValidConditionList() );

		foreach( SKCardEffect eff in normalSkillList )
		{
			Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill( eff.SkillId );

			// Non-active skills are listed only when their buff-effect field is nonzero.
			if( eff.SkillType != eSkType.active
				&& skill.Sk_skill_buffeffect == 0 )
				continue;

			bool bDoubleFind = false;

			// CheckSkillList records the IDs already written. A skill therefore appears once
			// across both effect lists, and a non-empty list means a separator is needed.
			foreach( int id in CheckSkillList )
			{
				if( id == skill.Sk_ID )
					bDoubleFind = true;
			}

			if( bDoubleFind == false )
			{
				if( BattleSkillManager.Instance.IsSkillEffectBuff( eff.eSkillEffect ) )
				{
					if( CheckSkillList.Count > 0 )
						StrBuf.Append(", ");

					// Count-maintain skills show their count, e.g. "Name(3)". Count-execute skills
					// are left out here and not recorded, since the stack list below lists them.
					if( BattleSkillManager.Instance.IsEffectActiveCountMaintainSkill( skill ) )
						StrBuf.Append(string.Format("{0}({1})", SingletonBehaviour<DBManager>.Instance.GetText( skill.Sk_na_id_Symbol ), eff.EffectCount));
					else if( BattleSkillManager.Instance.IsEffectActiveCountExecuteSkill( skill ) )
						continue;
					else
						StrBuf.Append(SingletonBehaviour<DBManager>.Instance.GetText( skill.Sk_na_id_Symbol ));

					CheckSkillList.Add( skill.Sk_ID );
				}
			}
		}

		// Round-tick effects pass through the same filters and share the ID list, so skills
		// already named above are not repeated.
		var roundTickSkillList = CardInfo.ListRoundTickEffect.Where(prop => prop.IsValidConditionList() );

		foreach( SKCardRoundTickEffect eff in roundTickSkillList )
		{
			Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(eff.SkillId);

			if( eff.SkillType != eSkType.active
			    && skill.Sk_skill_buffeffect == 0 )
				continue;

			bool bDoubleFind = false;

			foreach( int id in CheckSkillList )
			{
				if( id == skill.Sk_ID )
					bDoubleFind = true;
			}

			if( bDoubleFind == false )
			{
				if( BattleSkillManager.Instance.IsSkillEffectBuff( eff.eSkillEffect ) )
				{
					if( CheckSkillList.Count > 0 )
						StrBuf.Append(", ");

					if( BattleSkillManager.Instance.IsEffectActiveCountMaintainSkill( skill ) )
						StrBuf.Append(string.Format("{0}({1})", SingletonBehaviour<DBManager>.Instance.GetText( skill.Sk_na_id_Symbol ), eff.EffectCount));
					else if( BattleSkillManager.Instance.IsEffectActiveCountExecuteSkill( skill ) )
						continue;
					else
						StrBuf.Append(SingletonBehaviour<DBManager>.Instance.GetText( skill.Sk_na_id_Symbol ));

					CheckSkillList.Add( skill.Sk_ID );
				}
			}
		}

		// Each stack entry is appended with its count, with no buff or duplicate check.
		foreach( ActiveCountExeSkill stack in CardInfo.ListActCountExeSkill )
		{
			Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(stack.SkillId);

			if( CheckSkillList.Count > 0 )
				StrBuf.Append( ", ");

			StrBuf.Append( string.Format("{0}({1})", SingletonBehaviour<DBManager>.Instance.GetText( skill.Sk_na_id_Symbol ), stack.SkillCount) );
			CheckSkillList.Add( skill.Sk_ID );
		}

		UILabel SkillBuff = null;

		if( ValidActiveSkill )
			SkillBuff = m_ParentCardActiveSkill.Find("LabelBuff").GetComponent<UILabel>();
		else
			SkillBuff = m_ParentCardNonActiveSkill.Find("LabelBuff").GetComponent<UILabel>();

		// With no qualifying effects, only the heading text is shown.
		SkillBuff.text = SingletonBehaviour<DBManager>.Instance.GetText( "ui_talent_effectnow" ) + StrBuf.ToString();
	}
}
