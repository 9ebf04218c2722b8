/*
 * Shows the local player's rank and nickname, a progress bar toward the next rank, and the
 * experience still needed. All of these values are read from PlayerAssetManager, with requirements
 * and texts from DBManager.
 */
using UnityEngine;

public class ProfileNextRankup : MonoBehaviour
{
	public void SetAccountInfo(BasicProfileAccount accountinfo)
	{
		this.LabelNameRank.text = Util.GetAppendString(new string[]
		{
			"[",
			string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_friend_rank"), SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv),
			"] ",
			SingletonBehaviour<PlayerAssetManager>.Instance.NickName
		});
		int curTotalExp = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv);
		int nextTotalExp = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv + 1);
		int rankExp = nextTotalExp - curTotalExp;
		// Progress is measured within the current rank. If the cumulative requirement is 1000 at
		// HomeLv and 1500 at HomeLv+1, and HomeExp is 1200, then rankExp is 500, ratio is 0.4 and
		// remainExp is 300. The clamp keeps the bar within 0 to 1.
		float ratio = (float)((int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - curTotalExp) / (float)rankExp;
		this.SliderExp.sliderValue = Mathf.Clamp(ratio, 0f, 1f);
		int remainExp = nextTotalExp - (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp;
		this.LabelNextRankup.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_next_rank"), UIUtil.ConvertToNumStrWithComma(remainExp));
	}

	public UILabel LabelNameRank;

	public UILabel LabelNextRankup;

	public UISlider SliderExp;
}
