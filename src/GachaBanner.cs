/*
 * Fills one gacha banner with a character's details and plays that character's voice lines on
 * request. SetData looks the character up by ID and fills the skill and name labels. It picks the
 * voice callback list by whether the character is a manager and starts the banner texture load.
 * OnClickPlayVoiceBtn then steps through that list one entry per click, and the PlayVoiceIdx
 * setter wraps the index back to 0. The voice button colour comes from a static element-to-colour
 * table that every banner shares and that is filled on first use.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GachaBanner : MonoBehaviour {
    public UITexture m_Banner;
    public UILabel m_BonusColorLabel;
    public UILabel m_BonusColorNoticeLabel;
    public UILabel m_AceSkillTitleLabel;
    public UILabel m_AceSkillDescLabel;
    public UILabel m_ActiveSkillTitleLabel;
    public UILabel m_ActiveSkillDescLabel;
    public UILabel m_PlayVoiceBtnLabel;
    public UISprite m_PlayVoiceBtnBackground;
    int m_PlayVoiceIdx;

    /// <summary>
    /// Static, so all banners share it. It starts empty and is filled once by the first
    /// GetPlayVoiceBtnColor call.
    /// </summary>
    static Dictionary<eChElement, Color> m_DicPlayVoiceBtnColor = new Dictionary<eChElement, Color>();

	public Character CharInfo { get; private set; }
	private List<Action<int>> PlayVoiceFuncList { get; set; }
	/// <summary>
	/// Read by the click handler to choose the next voice callback.
	/// </summary>
	private int PlayVoiceIdx
	{
		get	{ return m_PlayVoiceIdx; }
		// Any value outside the list, or a null list, stores 0. With 3 callbacks, 2 followed by ++
		// gives 3, which is stored as 0, so clicks cycle through the list.
		set
		{
			if( null == PlayVoiceFuncList || value < 0 || PlayVoiceFuncList.Count <= value )
			{
				m_PlayVoiceIdx = 0;	
			}
			else
			{
				m_PlayVoiceIdx = value;
			}
		}
	}

    /// <summary>
    /// Fills the table only when it is empty, so later calls just look up. An element missing from
    /// the five keys makes the Dictionary indexer throw KeyNotFoundException.
    /// </summary>
    Color GetPlayVoiceBtnColor(eChElement element) {
        if (0 == m_DicPlayVoiceBtnColor.Count) {
            m_DicPlayVoiceBtnColor[eChElement.fire] = new Color32(255, 102, 66, 255);
            m_DicPlayVoiceBtnColor[eChElement.wind] = new Color32(172, 237, 46, 255);
            m_DicPlayVoiceBtnColor[eChElement.electric] = new Color32(106, 172, 255, 255);
            m_DicPlayVoiceBtnColor[eChElement.light] = new Color32(255, 187, 81, 255);
            m_DicPlayVoiceBtnColor[eChElement.darkness] = new Color32(160, 122, 255, 255);
        }
        return m_DicPlayVoiceBtnColor[element];
    }

	public void SetData( GachaSceneTab.eTabType tabType, int charID, string bannerName) {
		// May be null for an unknown ID. The skill labels and voice list are then left as they
		// were, but the banner texture still loads.
		CharInfo = SingletonBehaviour<DBManager>.Instance.GetCharacter( charID );

		// Bonus text and the button colour are set only on the RARE tab. Other tabs keep
		// whatever those labels already hold.
		if ( GachaSceneTab.eTabType.RARE == tabType ) {
			if (null != m_BonusColorLabel) {
				m_BonusColorLabel.text = ( null == CharInfo ) ? string.Empty :
					string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "Gachaelementalc" ), SingletonBehaviour<DBManager>.Instance.GetText(CharInfo.Ch_Name_ID_Symbol) );
				// The notice label follows the bonus label: it is emptied whenever no character
				// was found.
				if (null != m_BonusColorNoticeLabel) {
                    if (string.IsNullOrEmpty(m_BonusColorLabel.text)) {
                        m_BonusColorNoticeLabel.text = string.Empty;
                    }
                    else {
                        m_BonusColorNoticeLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("Gacha_info_Notice3");
                    }
				}
			}
            if (null != CharInfo) {
                m_PlayVoiceBtnBackground.color = GetPlayVoiceBtnColor(CharInfo.Ch_Element);
            }
		}

		if ( null != CharInfo ) {
            Skill skill = null;
            // Non-managers show their ace skill and use the player voice list. Managers show their
            // first talent skill and use the manager voice list.
            if (false == CharInfo.Ch_Position.IsManager()) {
                skill = SingletonBehaviour<DBManager>.Instance.GetSkill(CharInfo.Skill_Ace_ID);
                m_AceSkillTitleLabel.text = (null == skill) ? string.Empty : SingletonBehaviour<DBManager>.Instance.GetText(skill.Sk_na_id_Symbol);
                m_AceSkillDescLabel.text = (null == skill) ? string.Empty : skill.GetDescStr(1, 1);
                PlayVoiceFuncList = GachaSceneTab.PlayPlayerVoiceFuncList;
            }
            else {
                skill = SingletonBehaviour<DBManager>.Instance.GetSkill(CharInfo.Skill_Talant_ID1);
                m_AceSkillTitleLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(skill.Sk_na_id_Symbol);
                m_AceSkillDescLabel.text = skill.GetDescStr(1, 1);
                PlayVoiceFuncList = GachaSceneTab.PlayManagerVoiceFuncList;
            }

            skill = SingletonBehaviour<DBManager>.Instance.GetSkill(CharInfo.Skill_Main_ID);
            m_ActiveSkillTitleLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(skill.Sk_na_id_Symbol);
            m_ActiveSkillDescLabel.text = skill.GetDescStr(1, 1);
            m_PlayVoiceBtnLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(CharInfo.Ch_Name_ID_Symbol);
            // Resets so the first click after new data plays the first entry of the newly chosen
            // list.
            PlayVoiceIdx = 0;
		}

		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_Banner.gameObject, bannerName, typeof(UITexture), eASSETSHADER.NONE);
	}

	void OnClickPlayVoiceBtn() {
		// Nothing plays until SetData has found a character.
		if ( null == PlayVoiceFuncList || null == CharInfo ) {
			return;
		}

		// The voice-sound popup appears only when voice sound is off and its don't-show flag is
		// not set. The voice call below still runs either way.
		if (false == Singleton<OptionManager>.Instance.SndMentOn &&
			false == Singleton<OptionManager>.Instance.IsDontShowMentSoundPopupLastSee)
		{
			GameObject popup = Instantiate(GachaScenePanel.Instance.PrefabMentSoundPopup) as GameObject;
			popup.transform.parent = transform;
			popup.transform.localScale = Vector3.one;
			// Parented to this banner at unit scale and placed at z = -100 relative to it.
			popup.transform.localPosition = Vector3.back * 100f;                        
		}       		

		PlayVoiceFuncList[PlayVoiceIdx]( CharInfo.Key );
		// The setter wraps this past the last callback back to 0.
		PlayVoiceIdx++;
	}
}
