/*
 * Represents one formation slot built on a card list entry, with its own position and index. It
 * shows a focus highlight, a position bonus badge, an ace mark, a lock icon and chain-effect
 * icons. Setters call Start lazily, so they work even before Unity has started the slot. Setting a
 * card clears the ace mark, so the ace must be marked again after a card changes.
 */
using UnityEngine;

public class FormationUIContent : CardListUIContent
{
	[SerializeField] public UISprite		m_Bg;
	[SerializeField] public GameObject		m_FocusOnObj;
	[SerializeField] public UISprite		m_BgFocusOn;
	[SerializeField] public UISprite		m_BonusOn;
	[SerializeField] public UISprite		m_AceMark;
	[SerializeField] public UISprite		m_LockIcon;
	

	[SerializeField] public UIGrid      m_ChainEffGrid;
	
	[SerializeField] public eChPosition	m_Position;
	[SerializeField] public int		m_Index;
	

	bool			m_IsStarted;
	bool			m_IsFocused;
	public bool		IsFocused
	{
		get { return m_IsFocused; }
		set
		{
			if(!m_IsStarted) Start();
			
			// Setting true restarts the fade every time, even when the slot is already focused.
			// Setting false acts only on a change: it resets alpha to 1, stops the tween and hides
			// the highlight.
			if(m_IsFocused != value || value == true)
			{
				if( value )
				{
					m_FocusOnObj.SetActive(true);
					var tween = m_FocusOnObj.GetComponent<TweenAlpha>();
					tween.Play(true);
					tween.Reset();
				}
				else
				{
					var tween = m_FocusOnObj.GetComponent<TweenAlpha>();
					tween.alpha = 1.0f;
					tween.enabled = false;
					m_FocusOnObj.SetActive(false);
				}
				m_IsFocused = value;
			}
		}
	}

	public void CheckPositionBonus(Character charInfo)
	{
		// Grades below 1, or a null character, hide the badge; grade 2, for example, shows the
		// sprite bonusCap_2plus.
		int bonusGrade = charInfo == null ? 0 : (int)charInfo.GetPositionBonus(m_Position, m_Index);
		if(bonusGrade < 1)
			m_BonusOn.gameObject.SetActive(false);
		else
		{
			m_BonusOn.gameObject.SetActive(true);
			m_BonusOn.spriteName = string.Format("bonusCap_{0}plus", bonusGrade);
		}
	}
	
	public bool IsAce
	{
		get { return m_AceMark.gameObject.activeSelf; }
		set
		{
            if(!m_IsStarted) Start();

            // An empty slot can never show the ace mark; the getter reads the mark's active state,
            // not stored data.
            if (CardInfo == null)
                value = false;

			m_AceMark.gameObject.SetActive(value);
		}
	}
	
	public bool IsLock
	{
		get { return m_LockIcon.gameObject.activeSelf; }
		set
		{
            if(!m_IsStarted) Start();
			m_LockIcon.gameObject.SetActive(value);
		}
	}

	public override InvenCard CardInfo
	{
		set
		{
            if(!m_IsStarted) Start();

			base.CardInfo = value;
			m_AceMark.gameObject.SetActive(false);

			if( value == null )
            {
                if (m_ParentWeatherImmunity != null)
                {
                    m_ParentWeatherImmunity.gameObject.SetActive(false);
                }
            }

			bool hasValue = (base.CardInfo != null);

			// The optional LabelPVP child is visible only while the slot is empty.
			if(this.transform.Find("LabelPVP") != null)
				this.transform.Find("LabelPVP").gameObject.SetActive( !hasValue );
		}
	}
	
	void Start()
	{
		if(!m_IsStarted)
		{
			m_IsStarted = true;
			
			PrintText(string.Empty);
			if(m_Bg != null) 
			{
				// The sprite name comes from the position: MF gives CA_formation_mf_dummy, and the
				// focus sprite uses the same name without _dummy.
				m_Bg.spriteName = "CA_formation_" + m_Position.ToString().ToLower() + "_dummy";
				m_BgFocusOn.spriteName = m_Bg.spriteName.Replace("_dummy", string.Empty);
			}
			m_FocusOnObj.SetActive(false);
			m_AceMark.gameObject.SetActive(false);
			m_LockIcon.gameObject.SetActive(false);

            if (m_ParentWeatherImmunity != null)
            {
                m_ParentWeatherImmunity.gameObject.SetActive(false);
            }

		}
	}

	void ClearChainEff()
	{
		Transform grid = this.m_ChainEffGrid.transform;
        for (int i = 0; i < grid.childCount; ++i)
		{
        	grid.GetChild(i).gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// Hides every chain icon, then has the card compute its chains against the team and shows the
	/// grid child named by each effect key. Each key therefore needs a child of that name.
	/// </summary>
	public void UpdateChainEff( TeamFormation team )
	{
		ClearChainEff();

		if(CardInfo != null)
		{
			CardInfo.CalcChainEff( team );

			Transform grid = this.m_ChainEffGrid.transform;

			var chainList = this.CardInfo.ChainEffList;
			foreach( var effInfo in chainList )
			{
				grid.FindChild(effInfo.Key.ToString()).gameObject.SetActive(true);
			}

			this.m_ChainEffGrid.Reposition();
		}
	}
}
