/*
 * Shows rank-up reward values. For the stamina, friend, cost and BP rows it writes the previous
 * and next rank maxima from the rank table, plus their difference. Static labels are filled once
 * in Awake, after which the object hides itself until SetRankReward activates it. OK and the back
 * button destroy the popup and clear PopupPanelManager's reference, so the next show rebuilds it.
 */
using UnityEngine;


public class RankUpRewardPopup : MonoBehaviour
{
	private Transform	m_transform;
	
	public Transform	m_ParentStamina;
	public Transform	m_ParentFriend;
	public Transform	m_ParentCost;
	public Transform	m_ParentBP;

	void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject(this);
	}

	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
	}

	// Use this for initialization
	void Awake()
	{
		m_transform	= transform;
		SetStaticText();

		gameObject.SetActive( false );
	}
	
	void SetStaticText()
	{
		// Child paths such as BtnOk/Label and LabelText are found by name, so renaming them in the
		// prefab makes Find return null here.
		UILabel label = m_transform.Find( "BtnOk/Label" ).GetComponent< UILabel >();
		label.text = DBManager.Instance.GetText( "ui_ch_array_confirm" );
		
		UILabel obj = null;

		obj = m_ParentStamina.Find( "LabelText" ).GetComponent< UILabel >();
		obj.text = DBManager.Instance.GetText( "ui_rankup_stamina" );
		
		obj = m_ParentFriend.Find( "LabelText" ).GetComponent< UILabel >();
		obj.text = DBManager.Instance.GetText( "ui_rankup_friend" );
		
		obj = m_ParentCost.Find( "LabelText" ).GetComponent< UILabel >();
		obj.text = DBManager.Instance.GetText( "ui_rankup_cost" );
		
		obj = m_ParentBP.Find( "LabelText" ).GetComponent< UILabel >();
		obj.text = DBManager.Instance.GetText( "ui_rankup_bp" );
	}
	
	public void SetRankReward( int nPrevRank, int nNextRank)
	{
		gameObject.SetActive( true );
		// Both rank rows are dereferenced, so each rank number passed in must have a row in the
		// table.
		Rank prvRank = DBManager.Instance.GetRank( nPrevRank );
		Rank nxtRank = DBManager.Instance.GetRank( nNextRank );
		
		SetValue( m_ParentStamina, prvRank.Pl_Max_St, nxtRank.Pl_Max_St);
		SetValue( m_ParentFriend, prvRank.Pl_Max_Friend, nxtRank.Pl_Max_Friend);
		SetValue( m_ParentCost, prvRank.Pl_Max_Cost, nxtRank.Pl_Max_Cost);
		SetValue( m_ParentBP, prvRank.Pl_Max_Sp, nxtRank.Pl_Max_Sp);
		
		UILabel label = m_transform.Find( "LabelRank" ).GetComponent< UILabel >();
		label.text = nNextRank.ToString();
	}
	
	private void SetValue( Transform Parent, int nPrevValue, int nNextValue)
	{
		UILabel obj = null;
		
		obj = Parent.Find( "LabelPrevValue" ).GetComponent< UILabel >();
		obj.text = nPrevValue.ToString();
		
		UILabel nextLabel = Parent.Find( "LabelNextValue" ).GetComponent< UILabel >();
		nextLabel.text = nNextValue.ToString();
		
		obj = Parent.Find( "LabelValue" ).GetComponent< UILabel >();
		// Shows next minus previous: values of 50 and 55 give 5, and equal values give 0.
		obj.text = (nNextValue - nPrevValue).ToString();

		// An unchanged value dims the next label to half alpha and stops its flash. A changed
		// value enables the flash.
		if (nPrevValue == nNextValue)
		{
			nextLabel.alpha = 0.5f;
			nextLabel.GetComponent<CLabelColorAlphaFlash>().enabled = false;
		}
		else
		{
			nextLabel.GetComponent<CLabelColorAlphaFlash>().enabled = true;
		}
			
	}
	
	private void OkBtnClick()
	{
		gameObject.SetActive( false );
		Destroy (gameObject);
		PopupPanelManager.Instance.TransformRankupReward = null;
	}
	
	public void AppBackButtonClick()
	{
		OkBtnClick();
	}
}
