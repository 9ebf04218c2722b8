/*
 * Shows a read-only copy of an inventory card in a card list cell, on top of the base list-cell
 * behaviour. Assigning a card through Copy or CardInfo resets the overlays: text, limit-break
 * marker, disassemble animations, deployed flag and bonus-rate label. This keeps a reused cell
 * from carrying state over from its previous card. Selection numbers go both to the on-screen
 * badge and back into the card's render data, so the copy and the card's list entry stay in step.
 * The disassemble animations loop because each finish callback schedules a restart one second
 * later, and that restart only plays while disassemble mode is still on.
 */
using UnityEngine;

public class CardListUIContentCopy : CardListUIContent {
	public GameObject m_LimitBreakObj;
	public GameObject m_ExpSprObj;
	public UISpriteAnimationInstant m_TradeAni;
	public UISpriteAnimationInstant m_TradeAniTxt;
	public UISpriteAnimationInstant m_DisassembleAniTxt;
	public TweenAlphaGroup m_PlusBonusRateEff;

	private bool m_IsFictional;
	private int m_PlusBonusRate;
	private bool m_IsDisassembleOn;

	/// <summary>
	/// Set by every PrintText call, so Start does not wipe text that was printed before the
	/// component started.
	/// </summary>
	private bool IsTextPrinted { get; set; }

	/// <summary>
	/// With bCopySelectNum false the cell keeps the SelectNum it already had, because the CardInfo
	/// setter does not touch it.
	/// </summary>
	public void Copy(InvenCard target, bool bCopySelectNum = false)
	{
		CardInfo = target;

		if (bCopySelectNum)
		{
			SelectNum = target.CardListRenderData.SelectNum;
		}
	}

	public override InvenCard CardInfo
	{
		set
		{
			base.CardInfo = value;
			PrintText(string.Empty);
			IsLimitBreakOn = false;
			IsDisassembleOn = false;
			IsDeployed = false;
			PlusBonusRate = 0;
		}
	}

	void Start()
	{
		if (!IsTextPrinted)
		{
			PrintText(string.Empty);
		}
	}

	public override bool IsUsed
	{
		// A copy cell always reports not used and ignores writes, so the used state of the
		// original card is never changed through it.
		get { return false; }
		set { }
	}

	public override int SelectNum
	{
		set
		{
			// Equal values are skipped, which avoids repeated label lookups; a value of zero hides
			// the badge instead of showing "0".
			if (m_SelectNum != value)
			{
				m_SelectNum = value;

				if (m_SelectNumObj != null)
				{
					m_SelectNumObj.SetActive(value != 0);

					if (m_SelectNumObj.activeSelf)
					{
						m_SelectNumObj.transform.Find("Label").GetComponent<UILabel>().text = value.ToString();
					}
				}

				if (CardInfo != null)
				{
					CardInfo.CardListRenderData.SelectNum = value;
				}
			}
		}
	}

	public bool IsFictional
	{
		get { return m_IsFictional; }
		set
		{
			if (m_IsFictional != value)
			{
				m_IsFictional = value;
				ImgAlpha = value ? 0.3f : 1f;
			}
		}
	}

	public int PlusBonusRate
	{
		get { return m_PlusBonusRate; }
		set
		{
			m_PlusBonusRate = value;

			if (m_PlusBonusRateEff != null)
			{
				if (value > 0)
				{
					m_PlusBonusRateEff.gameObject.SetActive(true);
					// Only the label is clamped: a rate of 150 shows "100%", while PlusBonusRate
					// still returns 150.
					m_PlusBonusRateEff.GetComponentInChildren<UILabel>().text = string.Format("{0}%", Mathf.Min(value, 100));
					m_PlusBonusRateEff.Play(true);
					m_PlusBonusRateEff.Reset();
				}
				else
				{
					m_PlusBonusRateEff.enabled = false;
					m_PlusBonusRateEff.gameObject.SetActive(false);
				}
			}
		}
	}

	public void Clear(bool bUnselectOrigin = true)
	{
		if (CardInfo != null && bUnselectOrigin)
		{
			CardInfo.CardListRenderData.IsUsed = false;
		}

		CardInfo = null;
	}

	public void OnBeforePerfomStart()
	{
		PrintText(string.Empty);
		IsLimitBreakOn = false;
		IsDisassembleOn = false;
		m_SelectNumObj.SetActive(false);
	}

	public override void PrintText(string txt)
	{
		IsTextPrinted = true;
		base.PrintText(txt);

		// Non-empty text leaves the experience sprite as it was; only an empty string hides it.
		if (m_ExpSprObj != null && txt.Length == 0)
		{
			m_ExpSprObj.SetActive(false);
		}
	}

	public bool IsLimitBreakOn
	{
		get { return m_LimitBreakObj != null ? m_LimitBreakObj.activeSelf : false; }
		set
		{
			if (m_LimitBreakObj != null)
			{
				m_LimitBreakObj.SetActive(value);
			}
		}
	}

	void StartTradeEffAni()
	{
		// The flag is checked again because this may run from a delayed Invoke after disassemble
		// mode was switched off.
		if (m_IsDisassembleOn && m_TradeAni != null)
		{
			m_TradeAni.Reset();
		}
	}

	public bool IsDisassembleOn
	{
		get { return m_IsDisassembleOn; }
		set
		{
			m_IsDisassembleOn = value;

			if (m_TradeAni != null)
			{
				m_TradeAni.gameObject.SetActive(value);

				if (value)
				{
					// The callback is attached only once, so turning the mode off and on again
					// does not stack more delayed restarts.
					if (m_TradeAni.OnFinished == null)
					{
						m_TradeAni.OnFinished = () => {
							Invoke("StartTradeEffAni", 1f);
						};
					}

					StartTradeEffAni();
				}
				else
				{
					m_TradeAni.enabled = false;
				}
			}

			if (m_DisassembleAniTxt != null)
			{
				m_DisassembleAniTxt.gameObject.SetActive(value);

				if (value)
				{
					if (m_DisassembleAniTxt.OnFinished == null)
					{
						m_DisassembleAniTxt.OnFinished = () => {
							Invoke("StartDisassembleEffAniTxt", 1f);
						};
					}

					StartDisassembleEffAniTxt();
				}
				else
				{
					m_DisassembleAniTxt.enabled = false;
				}
			}
		}
	}

	void StartDisassembleEffAniTxt()
	{
		if (m_IsDisassembleOn && m_DisassembleAniTxt != null)
		{
			m_DisassembleAniTxt.Reset();
		}
	}
}
