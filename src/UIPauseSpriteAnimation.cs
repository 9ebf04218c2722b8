using UnityEngine;
using System;

/// <summary>
/// A sprite animation played once. On the pause frame it holds for m_PauseTime seconds and calls
/// the pause action; on the last frame it stops and calls the last-frame action. The pause frame
/// is m_PauseIndex, or that of a PauseSprAnimByFindIndex on the same object; -1 means no pause.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UIPauseSpriteAnimation : UISpriteAnimation
{
	[SerializeField] int m_PauseIndex = -1;
	[SerializeField] float m_PauseTime = 0.5f;

	Action m_ActionLastIndex;
	Action m_ActionPause;
	float m_PauseLeft;
	bool m_Paused;

	int PauseIndex
	{
		get
		{
			PauseSprAnimByFindIndex finder = GetComponent<PauseSprAnimByFindIndex>();
			return finder != null ? finder.m_PauseIndex : m_PauseIndex;
		}
	}

	public void SetActionLastIndex(Action lastIndexAction, Action pauseAction = null)
	{
		m_ActionLastIndex = lastIndexAction;
		m_ActionPause = pauseAction;
	}

	public override void Reset()
	{
		mLoop = false;
		m_Paused = false;
		m_PauseLeft = 0f;
		base.Reset();
	}

	protected override void Start()
	{
		mLoop = false;
		base.Start();
	}

	protected override void Update()
	{
		if (m_PauseLeft > 0f)
		{
			m_PauseLeft -= Time.deltaTime;
			if (m_PauseLeft > 0f) return;
			mDelta = 0f;
		}
		int before = mIndex;
		base.Update();
		if (!m_Paused && mIndex != before && mIndex == PauseIndex)
		{
			m_Paused = true;
			m_PauseLeft = m_PauseTime;
			if (m_ActionPause != null) m_ActionPause();
		}
	}

	protected override void OnLastFrame()
	{
		if (m_ActionLastIndex != null) m_ActionLastIndex();
	}
}
