/*
 * Shows a buff reward: it looks up the buff item by id, activates the Type child named after its
 * buff type, and writes "*" plus the multiple into that child's LabelValue.
 */
using UnityEngine;

public class BUFFRewardBehaviour : BaseRewardBehaviour 
{
    public override void SetData(int nValue)
    {
        BuffItem item = SingletonBehaviour<DBManager>.Instance.GetBuffItem(nValue);
        Transform Type = transform.Find("Type");

        if(item != null && Type != null)
        {
            Type.gameObject.SetActive(true);
            Transform typeObj = UIUtil.ActivateChildWithName(Type, item.buff_type.ToString());
            if (typeObj != null)
            {
                typeObj.Find("LabelValue").GetComponent<UILabel>().text = string.Format("*{0}", item.buff_multiple);
            }
        }
    }
}
