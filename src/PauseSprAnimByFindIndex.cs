/*
 * Only stores a pause index. Update is empty, so nothing here reads it.
 */
using UnityEngine;


public class PauseSprAnimByFindIndex : MonoBehaviour
{
	Transform m_transform = null;

	public int m_PauseIndex;
	
	void Awake()
	{
		m_transform = transform;
	}

	public void SetPauseIndex(int index)
	{
		m_PauseIndex = index;
	}

	void Update()
	{
	}
}
