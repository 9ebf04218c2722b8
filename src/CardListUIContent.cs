/*
 * Shows one inventory card as a list cell: a thumbnail, a caption chosen by sort category, and the
 * plus count, selection number, deployed, new, favourite, cost-over and specialize-point markers.
 * Assigning CardInfo redraws the cell and resets its selection. Render also links the card's
 * CardListRenderData back to this cell and replays its stored state in a fixed order, so that data
 * object can push later changes here. IsUsed, SelectNum and CalcCost drive one another: a nonzero
 * selection number or a cost overrun dims the thumbnail, and clearing IsUsed zeroes the selection.
 */
using UnityEngine;

public class CardListUIContent : MonoBehaviour
{
		public UISprite m_ImgSpr;
		public UILabel m_TextLabel;
		public GameObject m_SelectNumObj;
		public GameObject m_FavoriteIconObj;
		public GameObject m_DeployLabelObj;
		public UILabel m_PlusCntLabel;

		public GameObject m_CostOverObj;
		public GameObject m_IsNewObj;
		public GameObject m_NoticeSpecializePointObj;

		public Transform m_ParentWeatherImmunity;
		public UISprite m_SprWeatherImmunity;

		private bool m_IsOnCardListUI;
		/// <summary>
		/// Only PrintRemainSpecializePoint reads this; while it is false the specialize-point
		/// marker stays hidden.
		/// </summary>
		public bool IsOnCardListUI
		{
				get { return m_IsOnCardListUI; }
				set { m_IsOnCardListUI = value; }
		}

		private InvenCard m_CardInfo;
		public virtual InvenCard CardInfo
		{
				get
				{
						return m_CardInfo;
				}
				// A null card hides the thumbnail and blanks the text, plus count, deployed, used,
				// new and cost-over markers. Either way the selection is then reset and the
				// specialize and favourite markers are recomputed from the new card.
				set
				{ 
						m_CardInfo = value; 
						m_ImgSpr.gameObject.SetActive(m_CardInfo != null);
						if (m_CardInfo != null)
						{
								Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_ImgSpr, m_CardInfo);
								PrintPlusCnt(m_CardInfo.TotalPlusCnt);
						}
						else
						{
								PrintText(string.Empty);
								PrintPlusCnt(0);
								IsDeployed = false;
								IsUsed = false;
								IsNew = false;

								UncheckCost();
						}
						// This runs for a non-null card too, so a reused cell never keeps the
						// previous card's selection number; Render restores the stored number
						// afterwards.
						SelectNum = 0;

						PrintRemainSpecializePoint();

						RefreshFavoriteIcon();
				}
		}

		public void Clear()
		{
				CardInfo = null;
		}

		private bool m_IsUsed = false;
		public virtual bool IsUsed
		{
				get
				{
						return m_IsUsed;
				}
				// This acts only on a change. A used cell is drawn at 0.30 alpha. Un-using also
				// zeroes SelectNum, whose own setter then sets IsUsed false again, which is a
				// no-op at that point and so ends the loop.
				set
				{
						if (m_IsUsed != value)
						{
								m_IsUsed = value;
								ImgAlpha = (value) ? 0.30f : 1.0f;

								if (!value)
								{
										SelectNum = 0;
								}
						}
				}
		}

		public float ImgAlpha
		{
				get
				{
						return m_ImgSpr.alpha;
				}
				// Applies the alpha to the thumbnail and, when a RarityStarsHelper with Stars sits
				// on the same object, to those stars as well, so both dim together.
				protected set
				{
						m_ImgSpr.alpha = value;

						RarityStarsHelper starsHelper = GetComponent<RarityStarsHelper>();
						if (starsHelper != null && starsHelper.Stars != null)
						{
								starsHelper.Stars.Alpha = value;
						}
				}
		}
		protected int m_SelectNum = 0;
		public virtual int SelectNum
		{
				get
				{
						return m_SelectNum;
				}
				// Nothing happens without m_SelectNumObj except storing the number. With it, a
				// nonzero number marks the cell used and shows the badge, so 3 shows "3"; setting
				// 0 hides the badge and, through IsUsed, restores full alpha.
				set
				{
						if (m_SelectNum != value)
						{
								m_SelectNum = value;

								if (m_SelectNumObj != null)
								{
										IsUsed = (value != 0);
										m_SelectNumObj.SetActive(IsUsed);

										if (m_SelectNumObj.activeSelf)
										{
												m_SelectNumObj.transform.Find("Label").GetComponent<UILabel>().text = value.ToString();
								}
						}
				}
		}
		}
	
		private bool m_IsDeployed;
		public bool IsDeployed
		{
				get
				{
						return m_IsDeployed;
				}
				set
				{
						if (m_IsDeployed != value)
						{ // 값이 바귈 경우에만
								m_IsDeployed = value;

								if (m_DeployLabelObj != null)
								{
										m_DeployLabelObj.SetActive(value);
										if (value)
										{
												m_DeployLabelObj.GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_title_use");
										}
								}
						}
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
						m_IsNew = value;
						if (m_IsNewObj == null) return;

						if (value)
						{
								m_IsNewObj.SetActive(true);
						}
						else
						{
								m_IsNewObj.SetActive(false);
						}
				}
		}


		/// <summary>
		/// Flags a card whose Ch_Cost exceeds remainCost and shows the shortfall. For example, cost
		/// 12 with remainCost 9 shows 3 and marks the cell used. Deployed cards never show the
		/// overlay. An affordable card hides it but stays used if it still holds a selection
		/// number.
		/// </summary>
		public void CalcCost(int remainCost)
		{
				if (m_CardInfo == null || m_CostOverObj == null) return;

				if (IsDeployed)
				{
						m_CostOverObj.SetActive(false);
						return;
				}

				if (remainCost >= m_CardInfo.CharInfo.Ch_Cost)
				{
						m_CostOverObj.SetActive(false);

						if (m_SelectNum == 0)
								IsUsed = false;
						return;
				}
				m_CostOverObj.SetActive(true);
				m_CostOverObj.transform.Find("ValueLabel").GetComponent<UILabel>().text = (m_CardInfo.CharInfo.Ch_Cost - remainCost).ToString();
				IsUsed = true;
		}

		public void UncheckCost()
		{
				if (m_CostOverObj != null && m_CostOverObj.activeSelf)
						m_CostOverObj.SetActive(false);
		}


		public void PrintCategory(CardListUI.eSortCategory category)
		{
				string str = string.Empty;

				if (CardInfo != null)
				{
						// The immunity icon is hidden first so that only the WEATHER case can show
						// it again.
						if (m_ParentWeatherImmunity != null)
								m_ParentWeatherImmunity.gameObject.SetActive(false);

						switch (category)
						{
								case global::CardListUI.eSortCategory.FAVORITE:
								case global::CardListUI.eSortCategory.GET:
								case global::CardListUI.eSortCategory.ELEMENT:
								case global::CardListUI.eSortCategory.LV:
								case global::CardListUI.eSortCategory.RARITY:
										// 일단 기본적으로 레벨을 보여준다.
										str = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_level"), CardInfo.Lv);
										break;
								case global::CardListUI.eSortCategory.POW: str = CardInfo.POW.ToString(); break;
								case global::CardListUI.eSortCategory.TEC: str = CardInfo.TEC.ToString(); break;
								case global::CardListUI.eSortCategory.PHY: str = CardInfo.PHY.ToString(); break;
								case global::CardListUI.eSortCategory.SPD: str = CardInfo.SPD.ToString(); break;
								case global::CardListUI.eSortCategory.COST: str = CardInfo.CharInfo.Ch_Cost.ToString(); break;
								case global::CardListUI.eSortCategory.CLOVER:
										PrintCloverCnt(CardInfo.CloverCnt);
										return; // return하여 일반적인 출력을 스킵
								case global::CardListUI.eSortCategory.WEATHER:
										PrintWeather();
										return; // return하여 일반적인 출력을 스킵
						}
				}

				// With no card, str stays empty and the caption is blanked.
				PrintText(str);
		}

		/// <summary>
		/// This reads CardInfo without a null check, so the cell must hold a card. Manager-position
		/// cards get a blank caption.
		/// </summary>
		public void PrintCloverCnt(int cloverCnt)
		{
				if (CardInfo.CharInfo.Ch_Position.IsManager())
						PrintText(string.Empty);
				else
						PrintText(string.Format("#[B7FB04]{0}", cloverCnt));
		}

		public void PrintWeather()
		{
				PrintText(string.Empty);

				// A Ch_Weather_immune1 of 0 means no immunity and hides the icon, but the effect
				// tween is replayed either way. Any other value picks a sprite, so 2 gives
				// "weatherCon_2".
				if (m_ParentWeatherImmunity != null && m_SprWeatherImmunity != null && !CardInfo.CharInfo.Ch_Position.IsManager())
				{
						bool bEnableImmnue = CardInfo.CharInfo.Ch_Weather_immune1 != 0;
						m_ParentWeatherImmunity.gameObject.SetActive(bEnableImmnue);

						TweenAlpha ta = m_ParentWeatherImmunity.Find("SprEffect").GetComponent<TweenAlpha>();
						ta.Reset();
						ta.Play(true);

						if (bEnableImmnue)
						{
								m_SprWeatherImmunity.spriteName = string.Format("weatherCon_{0}", CardInfo.CharInfo.Ch_Weather_immune1);
						}
				}
		}

		public virtual void PrintText(string txt)
		{
				m_TextLabel.text = txt;
		}

		private void PrintPlusCnt(int cnt)
		{
				if (m_PlusCntLabel != null)
				{
						m_PlusCntLabel.text = (cnt <= 0) ? string.Empty : string.Format("+{0}", cnt);
				}
		}

		public void PrintRemainSpecializePoint()
		{
				if (m_NoticeSpecializePointObj != null)
				{
						// The notice appears only inside a card list, for a card with a nonzero
						// Handle, a non-manager position and a positive remaining point count.
						if (CardInfo == null || IsOnCardListUI == false || CardInfo.Handle == 0 || CardInfo.CharInfo.Ch_Position.IsManager())
						{
								m_NoticeSpecializePointObj.gameObject.SetActive(false);
								return;
						}

						int remainPoint = CardInfo.CurRemainSpecializePoint;
						if (remainPoint > 0)
						{
								m_NoticeSpecializePointObj.gameObject.SetActive(true);
								m_NoticeSpecializePointObj.transform.Find("Label").GetComponent<UILabel>().text = remainPoint.ToString();
						}
						else
						{
								m_NoticeSpecializePointObj.gameObject.SetActive(false);
						}
				}
		}


		public void RefreshFavoriteIcon()
		{
				if (m_FavoriteIconObj != null)
				{
						m_FavoriteIconObj.SetActive(CardInfo != null && CardInfo.Favorite != 0);
				}
		}

		/// <summary>
		/// First detaches the previous card's render data if it still points here, so that data
		/// stops pushing into a cell now showing another card. IsUsed is cleared before SelectNum
		/// so dimming from the old card is not carried over. CalcCost may then mark the cell used,
		/// and data.IsUsed is applied only if nothing has already done so.
		/// </summary>
		public void Render(InvenCard card)
		{
				if (CardInfo != null && CardInfo.CardListRenderData.TargetContent == this)
						CardInfo.CardListRenderData.TargetContent = null;

				gameObject.SetActive(card != null);

				CardInfo = card;
				if (card == null) return;

				card.CardListRenderData.TargetContent = this;

				var data = card.CardListRenderData;
				IsUsed = false; 
				SelectNum = data.SelectNum;
				IsDeployed = data.IsDeployed;
				if (data.RemainCost == null)
						UncheckCost();
				else
						CalcCost(data.RemainCost.Value);
				
				PrintCategory(data.PrintCategory);

				if (IsUsed == false) // 강제로 선택한 것이 아니라면 덱 세팅에 들어가있는지 확인하여 선택처리한다.
						IsUsed = data.IsUsed;

				IsNew = card.IsNew;
		}

		/// <summary>
		/// Returns true when the card is in any team formation or is in use by ManagementManager.
		/// </summary>
		public bool IsDeployedBaseCard(InvenCard InvenCardInfo)
		{
				if (Singleton<TeamFormationManager>.Instance.HasCardAtAnyFormation(InvenCardInfo))
						return true;
				if (Singleton<ManagementManager>.Instance.IsCardUsing(InvenCardInfo))
						return true;
				return false;
		}
}
