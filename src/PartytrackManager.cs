/*
 * Reports tutorial, level, challenge-mode and purchase events to the Partytrack SDK through its
 * static calls. Init starts the tracker and turns off advertisement optimization.
 */
using UnityEngine;

public class PartytrackManager : Singleton<PartytrackManager>
{
	#region Dynamic Constant
	/// <summary>
	/// Ids passed to Partytrack.sendEvent; SendEventLv maps levels 5, 7, 10, 15, 20 and 50 onto the
	/// EVENT_LV ones.
	/// </summary>
	const int EVENT_CLEAR_TUTORAIL = 27493;
	const int EVENT_LV5 = 31838;
	const int EVENT_LV7 = 27494;
	const int EVENT_LV10 = 27495;
	const int EVENT_OPEN_CHALLENGE_MODE = 27496;
	const int EVENT_LV15 = 31839;
	const int EVENT_LV20 = 31840;
	const int EVENT_LV50 = 27497;
	#endregion

	#region Public Function
	/// <summary>
	/// 초기화
	/// </summary>
	public void Init()
	{
		Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");
		Partytrack.disableAdvertisementOptimize();
	}

	/// <summary>
	/// 결제 트랙킹
	/// </summary>
	/// <param name="crystal_id"></param>
	public void SendPayment(int crystal_id)
	{
		ItemList item = DRATADEXInAppPurchaseManager.Instance.GetItemInfo(crystal_id);
		crystal crystalInfo = SingletonBehaviour<DBManager>.Instance.GetPurchaseCash(crystal_id);

		// Sent only when both the store item and the crystal row exist. crystal_price_iOS is
		// parsed as an integer and scaled by 0.01, so "499" is reported as 4.99 with quantity 1.
		if (item != null && crystalInfo != null)
			Partytrack.sendPayment(item.localizedTitle, 1, "USD", int.Parse(crystalInfo.crystal_price_iOS) * 0.01f);
	}

	/// <summary>
	/// 튜토리얼 완료
	/// </summary>
	public void SendEventClearTutorial()
	{
		Partytrack.sendEvent(EVENT_CLEAR_TUTORAIL);
	}
	
	/// <summary>
	/// 레벨 업
	/// </summary>
	/// <param name="lv"></param>
	public void SendEventLv(int lv)
	{
		int Key = 0;
		switch (lv)
		{
			case 5: Key = EVENT_LV5; break;
			case 7: Key = EVENT_LV7; break;
			case 10: Key = EVENT_LV10; break;
			case 15: Key = EVENT_LV15; break;
			case 20: Key = EVENT_LV20; break;
			case 50: Key = EVENT_LV50; break;
		}
		// Other levels leave Key at 0, so level 6, for example, sends nothing.
		if (Key != 0)
			Partytrack.sendEvent(Key);
	}

	/// <summary>
	/// 도전 모드 오픈
	/// </summary>
	public void SendEventOpenChallengeMode()
	{
		Partytrack.sendEvent(EVENT_OPEN_CHALLENGE_MODE);
	}
	#endregion
}
