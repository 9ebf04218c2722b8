/*
 * Shows profile history entries five to a page in fixed item slots. SetHistory counts entries
 * whose type and value are both nonzero, goes back to the first page, works out the last page
 * index and redraws. The arrow handlers move one page, clamped to the valid range, and redraw.
 */
using UnityEngine;

public class ProfileHistory : MonoBehaviour
{
	public	UILabel			LabelTitle;
	public	UILabel			LabelPage;
	public	UIButtonMessage	BtnLeft;
	public	UIButtonMessage	BtnRight;

	public	ProfileHistoryItem[] ar_HistoryItem = new ProfileHistoryItem[5];

	private const int	c_nMaxCountPage = 5;
	private	BasicHistory[]	m_History;
	private int		m_nCurPage = 0;				// 0 Based Index, 1 Page == 5 History
	private int		m_nTotalPage = 0;			// 0 Based Index
	private int		m_nValidDataLengh = 0;		// 실제로 표시될 History 데이터 개수

	private void Start()
	{
		LabelTitle.text = SingletonBehaviour<DBManager>.Instance.GetText("history_main_title");
	}


	////////////////////////////////////////////////////////////////////////////////////////////


	public void SetHistory(BasicHistory[] ProfileHistory)
	{
		LabelPage		= transform.Find("LabelPage").GetComponent<UILabel>();

		m_History = ProfileHistory;
		m_nValidDataLengh = 0;
		for(int i = 0 ; i < m_History.Length ; ++i)
			if(m_History[i].type != 0 && m_History[i].value != 0)
				m_nValidDataLengh ++;

		m_nCurPage = 0;
		// 12 valid entries give 11/5 = 2, which is three pages. Zero entries give -1/5, which
		// truncates to 0, so "1/1" is shown.
		m_nTotalPage = ((m_nValidDataLengh - 1) / c_nMaxCountPage);

		UpdateHistoryPage();
	}

	private void UpdateHistoryPage()
	{
		// j is the absolute entry index for slot i. Slots past the valid count are shown as empty.
		for(int i = 0, j = m_nCurPage * c_nMaxCountPage; i < c_nMaxCountPage; ++i, ++j)
		{
			if(j < m_nValidDataLengh)
				ar_HistoryItem[i].SetHistoryItem(m_History[j].type, m_History[j].value, m_History[j].date);
			else
				ar_HistoryItem[i].SetNoHistoryItem();
		}

		LabelPage.text = (m_nCurPage + 1) + "/" + (m_nTotalPage + 1);

		// The enable marker is off on the first page for the left button and on the last page for
		// the right.
		bool withEnable = m_nCurPage == 0? false : true;
		BtnLeft.transform.Find("Enable").gameObject.SetActive(withEnable);
		withEnable = m_nCurPage == m_nTotalPage? false : true;
		BtnRight.transform.Find("Enable").gameObject.SetActive(withEnable);
	}

	private void LeftBtnClick()
	{
		--m_nCurPage;

		// Clamps at the first page so extra clicks only redraw it.
		if(m_nCurPage <= 0)
			m_nCurPage = 0;

		UpdateHistoryPage();
	}

	private void RightBtnClick()
	{
		++m_nCurPage;

		if(m_nCurPage >= m_nTotalPage)
			m_nCurPage = m_nTotalPage;

		UpdateHistoryPage();
	}
}
