/*
 * Fills the local player's arena panel: the ace card image and frames, the league icon, the
 * nickname, the win count and the bonus for the current streak. The bonus row is chosen by the
 * streak, capped at the key of the largest bonus row. Each bonus parent (effect, GP, Gold) needs
 * children named "Label", "Symbol" and "LabelInvaild". SetEnableEffect either restarts the pulse
 * tweens or dims an entry to 0.5, and SetInvalidEffect swaps all three entries for their invalid
 * label.
 */
using UnityEngine;

public class CPVPArenaUserInfo : MonoBehaviour {

	public UITexture CardImgTexture;
	public UISprite SprCardBg;
	public UISprite SprFrame;
	public UILabel LabelName;
	public UILabel LabelVictories;
	public UISprite SprPVPIcon;	
	public Transform ParentEffect;
	
	public Transform ParentIncEff;
	public Transform ParentIncGP;
	public Transform ParentIncGold;
	
	
	
	public void SetPVPArenaUserInfo()
	{
		Character ch = DBManager.Instance.GetCharacter(Singleton<PVPManager>.Instance.PVPAceCard.CharInfo.Ch_ID);
		
		string strTexConvert = Singleton<ResourceManager>.Instance.GetCardImageCSName(ch);
		CardImgTexture.enabled = false;
		AssetBundleManager.Instance.ExecutePlayTextureAssetLoad(CardImgTexture.gameObject, strTexConvert, typeof(UITexture), eASSETSHADER.NONE);					
		Singleton<ResourceManager>.Instance.AdjustPositionFriendListCardImg(CardImgTexture.transform, ch);
		
		SprCardBg.spriteName 		= Singleton<ResourceManager>.Instance.GetCardFrameBackSpriteName(ch.Ch_Element, ch.Ch_Value);		
		SprFrame.spriteName			= Singleton<ResourceManager>.Instance.GetFriendElementFrameSprName(ch.Ch_Element);	
		SprPVPIcon.spriteName 		= Singleton<PVPManager>.Instance.GetLeagueSpriteName(Singleton<PVPManager>.Instance.GetLeague(Singleton<PVPManager>.Instance.PVPScore));
		LabelName.text				= Util.GetStringTrimNull(PlayerAssetManager.Instance.AssetInfo.NickName);
		LabelVictories.text			= Singleton<PVPArenaManager>.Instance.Victories.ToString();	
		// The streak effect shows only after at least one victory.
		ParentEffect.gameObject.SetActive(Singleton<PVPArenaManager>.Instance.Victories > 0);
		
		string strTempEff = string.Empty;
		string strTempGP = string.Empty;
		string strTempGold = string.Empty;
		ArenaBonus arenabonus = DBManager.Instance.GetMaxArenaBonus();
		// This takes the smaller of the streak and the top bonus key. With a top key of 10, 3
		// victories gives row 3 and 15 victories reuses row 10.
		int victories = arenabonus.Key > Singleton<PVPArenaManager>.Instance.Victories ? Singleton<PVPArenaManager>.Instance.Victories : arenabonus.Key;
		arenabonus = DBManager.Instance.GetArenaBonus(victories);
		// A missing row, for example 0 victories when the table has no row 0, gives the same
		// all-invalid display as an all-zero row.
		if(arenabonus != null)
		{
			if( arenabonus.AB_Bonus_GP == 0 && arenabonus.AB_Bonus_Gold == 0 && arenabonus.AB_Bonus_Buff == 0 )
			{
				SetInvalidEffect();
				return;
			}

			Skill	skill = DBManager.Instance.GetSkill(arenabonus.AB_Bonus_Buff);
			// When no skill matches the buff id, only the effect entry switches to its invalid
			// label. GP and Gold are still shown.
			if(skill != null)
			{
				strTempEff	= skill.GetDescStr(1,1);
				SetEnableEffect(ParentIncEff, true);
			}else
			{
				ParentIncEff.Find("Label").gameObject.SetActive(false);
				ParentIncEff.Find("Symbol").gameObject.SetActive(false);
				ParentIncEff.Find("LabelInvaild").gameObject.SetActive(true);
			}
			strTempGP 	= "GP +" + arenabonus.AB_Bonus_GP;
			strTempGold = "Gold +" + arenabonus.AB_Bonus_Gold;
			
			// A positive amount pulses. A zero amount is dimmed but still reads "GP +0" or "Gold
			// +0".
			SetEnableEffect(ParentIncGP, arenabonus.AB_Bonus_GP > 0);
			SetEnableEffect(ParentIncGold, arenabonus.AB_Bonus_Gold > 0);
				
		}else
		{
			SetInvalidEffect();
			return;
		}
		
		// Labels are written only after every check passes. The early returns above leave the old
		// text under the hidden labels.
		SetVictoresLabel(ParentIncEff, strTempEff);
		SetVictoresLabel(ParentIncGP, strTempGP);
		SetVictoresLabel(ParentIncGold, strTempGold);
	}

	void SetVictoresLabel(Transform Parent, string strLabel)
	{
		UILabel LabelVictories = Parent.Find("Label").GetComponent<UILabel>();
		LabelVictories.text = strLabel;		
	}
	
	void SetEnableEffect(Transform Parent, bool bEnable)
	{
		if(bEnable)
		{
			// Reset restarts each TweenAlpha, so the label and the symbol pulse in step.
			TweenAlpha refTweenAlpha = Parent.Find("Label").GetComponent<TweenAlpha>();
			refTweenAlpha.enabled = true;
			refTweenAlpha.Reset();
				
			
			refTweenAlpha = Parent.Find("Symbol").GetComponent<TweenAlpha>();
			refTweenAlpha.enabled = true;
			refTweenAlpha.Reset();
		}else
		{
			Parent.Find("Label").GetComponent<UILabel>().alpha = 0.5f;
			Parent.Find("Symbol").GetComponent<UISprite>().alpha = 0.5f;
		}
	}
	void SetInvalidEffect()
	{
		// Label and Symbol are deactivated here, and SetEnableEffect never reactivates them.
		ParentIncEff.Find("Label").gameObject.SetActive(false);
		ParentIncEff.Find("Symbol").gameObject.SetActive(false);
		ParentIncEff.Find("LabelInvaild").gameObject.SetActive(true);
		ParentIncGP.Find("Label").gameObject.SetActive(false);
		ParentIncGP.Find("Symbol").gameObject.SetActive(false);
		ParentIncGP.Find("LabelInvaild").gameObject.SetActive(true);
		ParentIncGold.Find("Label").gameObject.SetActive(false);
		ParentIncGold.Find("Symbol").gameObject.SetActive(false);
		ParentIncGold.Find("LabelInvaild").gameObject.SetActive(true);	
	}
}
