/*
 * Fills one profile history row with a localized title and a date. SetHistoryItem turns the
 * numeric type into an eHISTORY case and reads value as a character id for cards or as a match id
 * for the other cases. It then builds the title from a DBManager text template. SetNoHistoryItem
 * blanks the row instead. A type the switch does not list gives an empty title.
 */
using UnityEngine;

public class ProfileHistoryItem : MonoBehaviour
{
	public void SetHistoryItem(ushort type, long value, int date)
	{
		this.LabelTitle.text = this.GetHistoryTitle(type, value);
		// The date arrives as an int and is formatted by Util.GetDateByInt with "/" as the
		// separator.
		this.LabelDate.text = Util.GetDateByInt(date, "/");
	}

	public void SetNoHistoryItem()
	{
		this.LabelTitle.text = string.Empty;
		this.LabelDate.text = string.Empty;
	}

	/// <summary>
	/// Every lookup narrows value to int, so ids must fit in 32 bits.
	/// </summary>
	private string GetHistoryTitle(ushort type, long value)
	{
		string result = string.Empty;
		switch ((eHISTORY)type)
		{
		case eHISTORY.CARD:
		{
			Character character = SingletonBehaviour<DBManager>.Instance.GetCharacter((int)value);
			// An unknown character id leaves the title empty instead of failing.
			if (character != null)
			{
				string cardValueName = this.GetCardValueName(character.Ch_Value);
				string text = SingletonBehaviour<DBManager>.Instance.GetText(character.Ch_Name_ID_Symbol);
				int curEvolStep = character.GetCurEvolStep(true);
				string evolutionCardStepString = this.GetEvolutionCardStepString(curEvolStep);
				// The "history_card" template takes the rarity name, the character name and the
				// evolution-step name, in that order.
				result = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("history_card"), cardValueName, text, evolutionCardStepString);
			}
			break;
		}
		case eHISTORY.RAID_LV50:
		{
			Match gameMatch = SingletonBehaviour<DBManager>.Instance.GetGameMatch((int)value);
			string text2 = SingletonBehaviour<DBManager>.Instance.GetText(gameMatch.match_na_id_Symbol);
			// The three raid cases share the "history_raid" template and differ only in the level
			// passed as its second argument: 50, 100 or 150.
			int num = 50;
			result = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("history_raid"), text2, num);
			break;
		}
		case eHISTORY.SMATCH:
		{
			Match gameMatch2 = SingletonBehaviour<DBManager>.Instance.GetGameMatch((int)value);
			string text3 = SingletonBehaviour<DBManager>.Instance.GetText(gameMatch2.match_na_id_Symbol);
			result = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("history_smatch"), text3);
			break;
		}
		case eHISTORY.RAID_LV100:
		{
			Match gameMatch3 = SingletonBehaviour<DBManager>.Instance.GetGameMatch((int)value);
			string text4 = SingletonBehaviour<DBManager>.Instance.GetText(gameMatch3.match_na_id_Symbol);
			int num2 = 100;
			result = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("history_raid"), text4, num2);
			break;
		}
		case eHISTORY.RAID_LV150:
		{
			Match gameMatch4 = SingletonBehaviour<DBManager>.Instance.GetGameMatch((int)value);
			string text5 = SingletonBehaviour<DBManager>.Instance.GetText(gameMatch4.match_na_id_Symbol);
			int num3 = 150;
			result = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("history_raid"), text5, num3);
			break;
		}
		}
		return result;
	}

	private string GetCardValueName(int CardValue)
	{
		// Only rarity values 5, 6 and 7 get a name. Any other value gives an empty string, which
		// still fills its slot in the card template.
		switch (CardValue)
		{
		case 5:
			return SingletonBehaviour<DBManager>.Instance.GetText("card_rare5");
		case 6:
			return SingletonBehaviour<DBManager>.Instance.GetText("card_rare6");
		case 7:
			return SingletonBehaviour<DBManager>.Instance.GetText("card_rare7");
		default:
			return string.Empty;
		}
	}

	private string GetEvolutionCardStepString(int nStep)
	{
		// Steps 0 to 2 map to text keys. Any other step gives an empty string.
		switch (nStep)
		{
		case 0:
			return SingletonBehaviour<DBManager>.Instance.GetText("history_normal");
		case 1:
			return SingletonBehaviour<DBManager>.Instance.GetText("history_arousal");
		case 2:
			return SingletonBehaviour<DBManager>.Instance.GetText("history_finality_arousal");
		default:
			return string.Empty;
		}
	}

	public UILabel LabelTitle;

	public UILabel LabelDate;
}
