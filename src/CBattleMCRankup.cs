using UnityEngine;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;

public class CBattleMCRankup : BasePumpkinBehaviour
{
    public MovieClip MCRankup;
    public UILabel m_LabelRank;

	//OnStart is called once the SWF has been downloaded and prepared for display
	//as well as completely loaded.
	public override void OnStart()
	{
		base.OnStart();
        root.addFrameScript("Num_P", ShowRank);
    }

    void ShowRank(CEvent e)
    {
        m_LabelRank.gameObject.SetActive(true);
        // Shows HomeLv as it is when the Num_P frame plays.
        m_LabelRank.text = PlayerAssetManager.Instance.AssetInfo.HomeLv.ToString();
    }

    void OnDisable()
    {
        // Hidden on disable so the next play starts without the number.
        m_LabelRank.gameObject.SetActive(false);
    }
}
