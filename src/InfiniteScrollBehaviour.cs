using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A looping carousel of m_ObjList: the current object stands at the centre and the others at
/// m_Spacing steps to either side, wrapping round, so there is always a next and a previous one.
/// Once Play has been called it moves on by itself every m_Interval seconds (0: never).
/// OnScrolledFunc hears the new current index after every move.
/// </summary>
public class InfiniteScrollBehaviour : MonoBehaviour
{
	public List<GameObject> m_ObjList = new List<GameObject>();
	public float m_Spacing = 600f;
	public float m_Interval = 5f;

	public Action<int> OnScrolledFunc;

	int m_CurIdx;
	bool m_Playing;
	float m_Elapsed;

	public int CurIdx { get { return m_CurIdx; } }

	public void Play(int startIdx)
	{
		m_Playing = true;
		MoveTo(startIdx);
	}

	public void MoveNext()
	{
		MoveTo(m_CurIdx + 1);
	}

	public void MovePrev()
	{
		MoveTo(m_CurIdx - 1);
	}

	void MoveTo(int idx)
	{
		int count = m_ObjList.Count;
		if (count == 0) return;
		m_CurIdx = ((idx % count) + count) % count;
		m_Elapsed = 0f;
		Arrange();
		if (OnScrolledFunc != null) OnScrolledFunc(m_CurIdx);
	}

	// Each object sits at its shortest signed distance from the current one round the ring.
	void Arrange()
	{
		int count = m_ObjList.Count;
		for (int i = 0; i < count; ++i)
		{
			GameObject obj = m_ObjList[i];
			if (obj == null) continue;
			int offset = ((i - m_CurIdx) % count + count) % count;
			if (offset > count / 2) offset -= count;
			Vector3 pos = obj.transform.localPosition;
			obj.transform.localPosition = new Vector3(offset * m_Spacing, pos.y, pos.z);
		}
	}

	void Update()
	{
		if (!m_Playing || m_Interval <= 0f || m_ObjList.Count < 2) return;
		m_Elapsed += Time.deltaTime;
		if (m_Elapsed >= m_Interval) MoveNext();
	}
}
