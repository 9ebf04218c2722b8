/*
 * Shows one sponsor mission entry with a Normal and a Select child group. SetSelect toggles them
 * so only one is visible at a time. Awake resolves the children and starts the entry unselected,
 * so SetSponsorListItem must run after Awake. A click forwards the mission id to the main menu's
 * sponsor UI.
 */
using UnityEngine;

public class SponsorListItem : MonoBehaviour {

	Transform m_transform;
	Transform m_ParentNormal;
	Transform m_ParentSelect;
	public int m_MissionId;
	
    void Awake()
    {
        m_transform = transform;
        m_ParentNormal = m_transform.Find("Normal");
        m_ParentSelect = m_transform.Find("Select");
        
        m_ParentNormal.gameObject.SetActive(true);
        m_ParentSelect.gameObject.SetActive(false);
    }
	
	public void SetSponsorListItem(SMission MissionInfo)
	{
		m_MissionId = MissionInfo.mission_id;
        UISprite spriteLogo = m_transform.Find("Logo").GetComponent<UISprite>();
        spriteLogo.spriteName = "SMission_" + MissionInfo.mission_id;
        // The logo is scaled to the sprite's inner pixel size with z kept at 1. If the sprite is
        // missing, the scale is left unchanged.
        UIAtlas.Sprite MissionLogo = spriteLogo.atlas.GetSprite(spriteLogo.spriteName);
        if (null != MissionLogo)
        {
            // 로고 스프라이트 크기에 맞게 조정
            spriteLogo.transform.localScale = (Vector3.right * MissionLogo.inner.width) + (Vector3.up * MissionLogo.inner.height) + (Vector3.forward);
        }
        // Both groups get the same name, so toggling selection keeps the text.
        UILabel labelName = m_ParentNormal.Find("LabelName").GetComponent<UILabel>();
        labelName.text = DBManager.Instance.GetText("ma_na_" + MissionInfo.mission_id);

        labelName = m_ParentSelect.Find("LabelName").GetComponent<UILabel>();
        labelName.text = DBManager.Instance.GetText("ma_na_" + MissionInfo.mission_id);
	}
	
	void SponsorListItemClick()
	{
		MenuMain.instance.SponsorMissionObjectUI.SponsorItemClick(m_MissionId);
	}
	
	public void SetSelect(bool bSelect)
	{
		m_ParentSelect.gameObject.SetActive(bSelect);
		m_ParentNormal.gameObject.SetActive(!bSelect);
	}
}
