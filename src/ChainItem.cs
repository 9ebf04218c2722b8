/*
 * Shows one entry in a character's chain list. SetData looks up the character's chain record and
 * the mission at the given 1-based position, and hides the item when either is missing or empty.
 * Otherwise it shows the mission's first character, an effect icon lit or dimmed by completion and
 * a count badge; a click opens the chain popup only for owned characters.
 */
using UnityEngine;

public class ChainItem : MonoBehaviour
{
	public CharChainPopupBehaviour m_CharChainPopup;

	public UISprite m_CharImg;
	public UISprite m_EffectIcon;

	public GameObject m_NumObj;
	public UILabel m_NumLabel;


	public Character CharInfo { get; private set; }
	public CnMissionInfo EffectInfo { get; private set; }
	public byte Position { get; private set; }
	public bool IsCompleted { get; private set; }
	public bool IsOwned { get; private set; }

	public void SetData(Character charInfo, byte position, bool bCompleted, bool isOwned)
	{
		CharInfo = charInfo;
		Position = position;
		IsCompleted = bCompleted;
		IsOwned = isOwned;

		CharacterCh charChain = DBManager.Instance.GetCharacterCh(charInfo.Ch_Chain_Id);
		if (charChain == null)
		{
			gameObject.SetActive(false);
			return;
		}

		EffectInfo = charChain.GetMissionInfo(position - 1);
		if (EffectInfo == null || EffectInfo.Effect == 0 || EffectInfo.Characters[0] == 0)
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		ResourceManager.Instance.SetCharThumbnailImgSpr(m_CharImg, DBManager.Instance.GetCharacter(EffectInfo.Characters[0]));
		m_CharImg.alpha = bCompleted ? 1.0f : 0.4f;
		m_EffectIcon.spriteName = ResourceManager.Instance.GetChainEffIconSprName(EffectInfo.Effect, bCompleted, true);

		// Counts character IDs up to the first zero, e.g. {5, 7, 0, 9} gives 2; the badge is shown
		// only when two or more are listed.
		int num = 0;
		for (int i = 0; i < EffectInfo.Characters.Length; ++i)
		{
			if (EffectInfo.Characters[i] != 0)
			{
				++num;
			}
			else
			{
				break;
			}
		}
		m_NumObj.SetActive(1 < num);
		m_NumLabel.text = num.ToString();
	}

	private void OnClickItem()
	{
		if (!IsOwned)
		{
			return;
		}
		m_CharChainPopup.Open(this);
	}
}
