using UnityEngine;

/// <summary>
/// The moving part of an endless list (EndlessScrollerManager): its local y is how far the list
/// has scrolled down, from 0 to totalHeight - windowHeight. Dragging its collider scrolls it, and
/// SetRatePosititon places it at a fraction of that range. The manager sets totalHeight and
/// cellHeight when it builds the list.
/// </summary>
public class EndlessScroller : MonoBehaviour
{
	public float windowHeight = 500f;
	public float totalHeight;
	public float cellHeight;

	Vector3 m_StartPos;
	bool m_HasStart;
	bool m_Started;

	float MaxScroll { get { return Mathf.Max(0f, totalHeight - windowHeight); } }

	void Awake()
	{
		TakeStart();
	}

	void TakeStart()
	{
		if (m_HasStart) return;
		m_HasStart = true;
		m_StartPos = transform.localPosition;
	}

	/// <summary>Back to the top with nothing to scroll.</summary>
	public void InitScroller()
	{
		TakeStart();
		m_Started = false;
		totalHeight = 0f;
		transform.localPosition = m_StartPos;
	}

	/// <summary>At the top, ready to be dragged.</summary>
	public void StartScroller()
	{
		TakeStart();
		m_Started = true;
		transform.localPosition = m_StartPos;
	}

	public void SetRatePosititon(float fRateY)
	{
		SetScroll(Mathf.Clamp01(fRateY) * MaxScroll);
	}

	void SetScroll(float y)
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x, m_StartPos.y + Mathf.Clamp(y, 0f, MaxScroll), pos.z);
	}

	void OnDrag(Vector2 delta)
	{
		if (!m_Started) return;
		SetScroll(transform.localPosition.y - m_StartPos.y + delta.y);
	}
}
