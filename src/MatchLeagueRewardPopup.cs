/*
 * Caches its transform and looks up the NORMAL-content chapter for the given id, returning early
 * when the lookup yields null.
 */
using UnityEngine;

public class MatchLeagueRewardPopup : MonoBehaviour {

	Transform m_transform;

	public void SetLeagueReward( int ChapterId )
	{
		m_transform = transform;
		Chapter ChapterData = SingletonBehaviour<DBManager>.Instance.GetGameChapter( ChapterId, eCONTENT.NORMAL );
		if( ChapterData == null )
			return;
	}
}
