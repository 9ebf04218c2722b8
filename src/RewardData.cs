/*
 * Reward display components, one per reward kind, each driven through SetReward(int) by
 * MissionListItem.SetRewardInfo on the node it activates. Awake caches the transform. Most
 * subclasses then find a named child label and write the number. Others use RewardRate as an id to
 * look up a box, box item or character, or write to a label set in the inspector.
 */
using UnityEngine;

public class CRewardType : MonoBehaviour {

	protected Transform m_transform;

	// Use this for initialization
	void Awake () {
		// SetReward relies on this cached transform, so it must not be called before this
		// component's Awake.
		m_transform = transform;
	}

    /// <summary>
    /// The base version does nothing, so a node with a plain CRewardType shows no amount.
    /// </summary>
    public virtual void SetReward(int RewardRate){ }
}

public class CRewardTypeBP : CRewardType
{
    public override void SetReward(int RewardRate)
    {
        UILabel Rate = m_transform.Find("LabelBP").GetComponent<UILabel>();
        Rate.text = RewardRate.ToString();
    }
}

public class CRewardTypeCARDBOX : CRewardType
{
    public override void SetReward(int RewardRate)
    {
        // RewardRate is a box id here. An unknown id leaves the label unchanged.
        Box boxdata = DBManager.Instance.GetBox(RewardRate);
        if (boxdata != null)
        {
            UILabel Label = m_transform.Find("Label").GetComponent<UILabel>();
            Label.text = DBManager.Instance.GetText(string.Format("box_name_character_{0}", boxdata.Box_id));
        }
    }
}

public class CRewardTypeCard : CRewardType
{
    public override void SetReward(int RewardRate)
    {
        // RewardRate is a character id here.
        Character chInfo = DBManager.Instance.GetCharacter(RewardRate);
        UISprite CardImg = m_transform.Find("Card").GetComponent<UISprite>();
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(CardImg, chInfo);
    }
}

public class CRewardTypeExp : CRewardType
{
    public override void SetReward(int RewardRate)
    {
        UILabel Rate = m_transform.Find("LabelExp").GetComponent<UILabel>();
        Rate.text = RewardRate.ToString();
    }
}

public class CRewardTypeFP : CRewardType
{
    public override void SetReward(int RewardRate)
    {
        UILabel Rate = m_transform.Find("LabelFP").GetComponent<UILabel>();
        Rate.text = RewardRate.ToString();
    }
}

public class CRewardTypeGP : CRewardType
{
    public override void SetReward(int RewardRate)
    {
        UILabel Rate = m_transform.Find("LabelGP").GetComponent<UILabel>();
        Rate.text = RewardRate.ToString();
    }
}

public class CRewardTypeGlobe : CRewardType
{
	public UILabel LabelGlobe;

    public override void SetReward(int RewardRate)
    {
		// Written with a "*" prefix, so 5 becomes "*5".
		LabelGlobe.text = "*" + RewardRate.ToString();
    }
}

public class CRewardTypeGold : CRewardType
{
    public override void SetReward(int RewardRate)
    {
        UILabel Rate = m_transform.Find("LabelGold").GetComponent<UILabel>();
        Rate.text = RewardRate.ToString();
    }
}

public class CRewardTypeITEMBOX : CRewardType
{
    public override void SetReward(int RewardRate)
    {
        // RewardRate is a box item id here. An unknown id leaves the label unchanged.
        Boxitem boxdata = DBManager.Instance.GetBoxItem(RewardRate);
        if (boxdata != null)
        {
            UILabel Label = m_transform.Find("Label").GetComponent<UILabel>();
            Label.text = DBManager.Instance.GetText(string.Format("box_name_item_{0}", boxdata.Box_id));
        }
    }
}

public class CRewardTypeItem : CRewardType
{
	public SpiritStoneBehaviour m_Stone;

    public override void SetReward(int RewardRate)
    {
		// RewardRate is passed as the second constructor argument of the stone.
		m_Stone.StoneInfo = new SpiritStone(0, RewardRate, 1);
    }
}

public class CRewardTypeLP : CRewardType
{
    public override void SetReward(int RewardRate)
    {
        UILabel Rate = m_transform.Find("LabelLP").GetComponent<UILabel>();
        Rate.text = RewardRate.ToString();
    }
}

public class CRewardTypeST : CRewardType
{
	/// <summary>
	/// ST and Globe write to labels set in the inspector instead of finding children.
	/// </summary>
	public UILabel LabelST;

    public override void SetReward(int RewardRate)
    {
		LabelST.text = RewardRate.ToString();
    }
}

public class CRewardTypeStone : CRewardType
{
    public override void SetReward(int RewardRate)
    {
        UILabel Rate = m_transform.Find("LabelStone").GetComponent<UILabel>();
        Rate.text = RewardRate.ToString();
        UISprite Stone = m_transform.Find("Stone").GetComponent<UISprite>();
    }
}

public class CRewardTypeTicket : CRewardType
{
    public override void SetReward(int RewardRate)
    {
        UILabel Rate = m_transform.Find("LabelTicket").GetComponent<UILabel>();
        Rate.text = RewardRate.ToString();
    }
}
