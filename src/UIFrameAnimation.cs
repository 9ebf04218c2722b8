using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Steps through m_FrameCount frames at m_FPS once from Reset, calling the action registered for
/// each frame as that frame is reached (frames counted from 0). With a UISpriteAnimation on the
/// same object, its frame is followed instead of the own clock.
/// </summary>
public class UIFrameAnimation : MonoBehaviour
{
	[SerializeField] int m_FrameCount = 10;
	[SerializeField] float m_FPS = 30f;

	Dictionary<int, Action> m_FrameEvents = new Dictionary<int, Action>();
	UISpriteAnimation m_SprAnim;
	float m_Time;
	int m_Frame = -1;
	bool m_Playing;

	void Awake()
	{
		m_SprAnim = GetComponent<UISpriteAnimation>();
	}

	public int GetFrameEventCnt()
	{
		return m_FrameEvents.Count;
	}

	public void SetFrameEvent(int frame, Action action)
	{
		if (m_FrameEvents.ContainsKey(frame)) m_FrameEvents[frame] += action;
		else m_FrameEvents[frame] = action;
	}

	public void Reset()
	{
		m_Time = 0f;
		m_Frame = -1;
		m_Playing = true;
		if (m_SprAnim != null) m_SprAnim.Reset();
		Step(0);
	}

	void Update()
	{
		if (!m_Playing) return;
		if (m_SprAnim != null)
		{
			Step(m_SprAnim.GetCurIndex());
			if (!m_SprAnim.isPlaying) m_Playing = false;
			return;
		}
		m_Time += Time.deltaTime;
		int frame = Mathf.FloorToInt(m_Time * m_FPS);
		if (frame >= m_FrameCount)
		{
			Step(m_FrameCount - 1);
			m_Playing = false;
			return;
		}
		Step(frame);
	}

	// Frames passed over between two updates still get their events, in order.
	void Step(int frame)
	{
		while (m_Frame < frame)
		{
			m_Frame++;
			Action action;
			if (m_FrameEvents.TryGetValue(m_Frame, out action) && action != null) action();
		}
	}
}
