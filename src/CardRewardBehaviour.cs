/*
 * Shows a card received as a reward: its thumbnail, a level number tinted and given a font by the
 * card's element, its name and plus count, plus a blinking "new" marker and a "*count" label for
 * multiple copies. Element fonts and colours come from ResourceManager and are cached once in
 * static dictionaries shared by every instance. Init fills them on Awake and again at the start of
 * SetData. Assigning CardInfo stores the card and calls SetData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class CardRewardBehaviour : BaseRewardBehaviour
{
		public UISprite m_CharImg;
		public UISprite m_LevelSpr;
		public UILabel m_LevelValLabel;
		public UILabel m_NameLabel;
		public GameObject m_IsNewObj;
		public UILabel m_PlusCntLabel;
		public UILabel m_CardCntLabel;

		/// <summary>
		/// Keys are every eChElement except nothing and MAX, so a card with either of those
		/// elements makes the lookups in SetData throw KeyNotFoundException.
		/// </summary>
		private static Dictionary<eChElement, UIFont> m_ElementFontDic = new Dictionary<eChElement, UIFont>();
		private static Dictionary<eChElement, Color> m_ElementColorDic = new Dictionary<eChElement, Color>();

		public static Dictionary<eChElement, UIFont> ElementFontDic { get { return m_ElementFontDic; } }
		public static Dictionary<eChElement, Color> ElementColorDic { get { return m_ElementColorDic; } }

		private InvenCard m_CardInfo;
		public InvenCard CardInfo
		{
				get
				{
						return m_CardInfo;
				}
				set
				{
						m_CardInfo = value;
						SetData(value);
				}
		}

		private bool m_IsNew;
		public bool IsNew
		{
				get
				{
						return m_IsNew;
				}
				set
				{
						// Reset after Play restarts the blink from its beginning each time the
						// marker is shown.
						m_IsNew = value;
						TweenAlpha ta = m_IsNewObj.GetComponent<TweenAlpha>();
						if (value)
						{
								m_IsNewObj.SetActive(true);
								ta.Play(true);
								ta.Reset();
						}
						else
						{
								m_IsNewObj.SetActive(false);
								ta.enabled = false;
						}
				}
		}

		private ushort m_CardCnt;
		public ushort CardCnt
		{
				get
				{
						return m_CardCnt;
				}
				// A positive count with a label present hides the level frame and value and shows,
				// for example, "*3". A count of 0 only stores the value and leaves the display as
				// it was.
				set
				{
						m_CardCnt = value;

						if (m_CardCntLabel != null && m_CardCnt > 0)
						{
								Transform frameTs = transform.Find("LevelSpr");
								if (frameTs != null) frameTs.gameObject.SetActive(false);
								if (m_LevelValLabel != null) m_LevelValLabel.gameObject.SetActive(false);

								m_CardCntLabel.gameObject.SetActive(true);
								m_CardCntLabel.text = string.Format("*{0}", m_CardCnt);
						}
				}
		}

		public static void Init()
		{
				// The early return keeps the fill to one pass, since both dictionaries are static.
				if (m_ElementFontDic.Count > 0 && m_ElementColorDic.Count > 0) return;

				System.Array arrEnum = System.Enum.GetValues(typeof(eChElement));
				foreach (eChElement val in arrEnum)
				{
						// nothing and MAX are bounds, not real elements, so they get no font or
						// colour.
						if (val == eChElement.nothing || val == eChElement.MAX) continue;

						m_ElementFontDic.Add(val, Singleton<ResourceManager>.Instance.GetElementNumFont(val));
						m_ElementColorDic.Add(val, Singleton<ResourceManager>.Instance.GetElementColor(val));
				}
		}

		void Awake()
		{
				Init();
		}

		// 보상 정보를 세팅한다.
		public override void SetData(InvenCard card)
		{
				Init();

				Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_CharImg, card);
				m_LevelSpr.color = m_ElementColorDic[card.CharInfo.Ch_Element];
				m_LevelValLabel.font = m_ElementFontDic[card.CharInfo.Ch_Element];
				m_LevelValLabel.text = card.Lv.ToString();

				StringBuilder sb = new StringBuilder();
				if (m_NameLabel != null)
				{
						m_NameLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(card.CharInfo.Ch_Name_ID_Symbol);
				}
				if (m_PlusCntLabel != null)
				{
						PrintPlusCnt(card.TotalPlusCnt);
				}
		}

		/// <summary>
		/// The blink tween runs only for a positive count, so 2 shows a blinking "+2"; 0 or less
		/// clears the text and stops the tween.
		/// </summary>
		private void PrintPlusCnt(int cnt)
		{
				if (m_PlusCntLabel != null)
				{
						m_PlusCntLabel.text = (cnt <= 0) ? string.Empty : string.Format("+{0}", cnt);
						TweenAlpha ta = m_PlusCntLabel.GetComponent<TweenAlpha>();
						if (cnt > 0)
						{
								ta.Play(true);
								ta.Reset();
						}
						else
						{
								ta.enabled = false;
						}
				}
		}
}
