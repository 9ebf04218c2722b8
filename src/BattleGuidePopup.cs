/*
 * Paged guide popup showing five localized images, with a "don't show again" checkbox saved to
 * PlayerPrefs and a close step that destroys the popup and clears the manager's reference to it.
 */
using UnityEngine;

public class BattleGuidePopup : MonoBehaviour {

	public UICheckbox	m_DontShowBtn;
	public UILabel		m_LabelCurPage;
	public UILabel		m_LabelTotalPage;
	public UITexture	m_TexGuide;

	private int	m_nCurPage;
	private int	m_nTotalPage;

	void OnEnable() 
	{ 
		AppBackButtonManager.Instance.AddObject( this );
	}
	
	void OnDisable() 
	{ 
		AppBackButtonManager.Instance.RemoveObject( this );
	}

	void Awake()
	{
		m_DontShowBtn.isChecked	= false;
		m_nCurPage				= 0;
		// This is the last zero-based page index, so pages run 0 to 4 and the total label reads 5.
		m_nTotalPage			= 4;
		m_LabelTotalPage.text	= (m_nTotalPage + 1).ToString();

		UpdateSprGuide();
		UpdatePageLabel();
	}

	private void UpdateSprGuide()
	{
		AssetBundleManager.Instance.ExecutePlayTextureAssetLoad(
			m_TexGuide.gameObject,
			GetGuideSprName( m_nCurPage ),
			typeof(UITexture),
			eASSETSHADER.NONE
			);
	}

	private void UpdatePageLabel()
	{
		m_LabelCurPage.text	= (m_nCurPage + 1).ToString();
	}

	private string GetGuideSprName( int nCurPage )
	{
		// Page 0 loads GuidePopup_01, and page 4 loads GuidePopup_05.
		string szImageName = string.Format( "GuidePopup_{0:d2}", nCurPage + 1 );
		return UIUtil.ConvertToLocalizeSpriteName( szImageName, true );
	}

	private void OnActivate()
	{
		PlayerPrefs.SetInt("BattleGuide", (m_DontShowBtn.isChecked) ? 1 : 0);
	}

	private void LeftPageBtnClick()
	{
		m_nCurPage--;

		if (m_nCurPage <= 0)
			m_nCurPage = 0;

		UpdateSprGuide();
		UpdatePageLabel();

	}

	private void RightPageBtnClick()
	{
		m_nCurPage++;

		if (m_nCurPage > m_nTotalPage)
			m_nCurPage = m_nTotalPage;

		UpdateSprGuide();
		UpdatePageLabel();
	}

	private void CloseBtnClick()
	{
		gameObject.SetActive(false);

		PopupPanelManager.Instance.CloseGuideBtnClick();

        // A checked box also hides the guide button through the manager before the object is
        // destroyed.
        if (m_DontShowBtn.isChecked)
            PopupPanelManager.Instance.HideGuideBtn();

        Object.Destroy(this.gameObject);
		// Clearing the manager's reference keeps it from pointing at the destroyed popup.
		PopupPanelManager.Instance.BattleGuidePopup	= null;
	}

}
