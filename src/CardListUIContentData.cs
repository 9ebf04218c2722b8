/// <summary>
/// Holds a card's list-cell state (selection number, deployed flag, remaining cost, caption
/// category and used flag) so it survives cell reuse. When the static IsImmediatelyApply is true
/// and TargetContent is set (CardListUIContent.Render sets it), each setter forwards the new value
/// to that cell at once; otherwise only the stored value changes until the next Render. A nonzero
/// SelectNum sets the used flag, and setting IsUsed false zeroes SelectNum.
/// </summary>
public class CardListUIContentData
{
		public CardListUIContentData(int selectNum = 0, bool isDeployed = false, int? remainCost = null,
						CardListUI.eSortCategory printCategory = CardListUI.eSortCategory.LV, bool isUsed = false)
		{
				TargetContent = null;
				m_SelectNum = selectNum;
				m_IsDeployed = isDeployed;
				m_RemainCost = remainCost;
				m_PrintCategory = printCategory;
				m_IsUsed = isUsed;
		}
		/// <summary>
		/// Being static, this switch pauses or resumes forwarding for every card's data at once.
		/// </summary>
		private static bool m_IsImmediatelyApply = true;
		public static bool IsImmediatelyApply
		{
				get { return m_IsImmediatelyApply; }
				set { m_IsImmediatelyApply = value; }
		}

		public CardListUIContent TargetContent { get; set; }

		private int m_SelectNum;
		public int SelectNum
		{
				get { return m_SelectNum; }
				set 
				{ 
						m_SelectNum = value; 
						if (IsImmediatelyApply && TargetContent != null)
						{
								TargetContent.SelectNum = value;
						}
						m_IsUsed = value != 0;
				}
		}

		private bool m_IsDeployed;
		public bool IsDeployed
		{
				get { return m_IsDeployed; }
				set
				{
						m_IsDeployed = value;
						if (IsImmediatelyApply && TargetContent != null)
						{
								TargetContent.IsDeployed = value;
						}
				}
		}

		private int? m_RemainCost;
		public int? RemainCost
		{
				get { return m_RemainCost; }
				set
				{
						m_RemainCost = value;
						if (IsImmediatelyApply && TargetContent != null)
						{
								if (m_RemainCost == null) TargetContent.UncheckCost();
								else TargetContent.CalcCost(m_RemainCost.Value);
						}
				}
		}
		private CardListUI.eSortCategory m_PrintCategory;
		public CardListUI.eSortCategory PrintCategory
		{
				get { return m_PrintCategory; }
				set
				{
						m_PrintCategory = value;
						if (IsImmediatelyApply && TargetContent != null)
						{
								TargetContent.PrintCategory(value);
						}
				}
		}

		private bool m_IsUsed = false;
		public bool IsUsed
		{
				get
				{
						return m_IsUsed;
				}
				set
				{
						m_IsUsed = value;
						if (value == false)
						{ // 사용하지 않는 다면 선택번호도 당연히 0으로.
								SelectNum = 0;
						}
						if (IsImmediatelyApply && TargetContent != null)
						{
								TargetContent.IsUsed = value;
						}
				}
		}
}
