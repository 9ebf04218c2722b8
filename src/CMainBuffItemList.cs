/*
 * Shows up to four buff slots on the main screen from the player's buff list.
 * UpdateMainBuffItemList hides every slot, then fills the slots in list order.
 * UpdateBuffItemRemainTime passes each shown buff its time left.
 */
using UnityEngine;

public class CMainBuffItemList : MonoBehaviour
{
    public GameObject[] arBuffItem = new GameObject[c_nMaxBuffCount];

    /// <summary>
    /// Buffs past the fourth in the list are not shown.
    /// </summary>
    public const int c_nMaxBuffCount = 4;      
    //=======================================================================================
    public void UpdateMainBuffItemList()
    {        
        // 클리어
        foreach (GameObject obj in arBuffItem)
        {
            obj.gameObject.SetActive(false);
        }
        
        // 버프리스트 클라이언트 소유        
        for (int i = 0; i < SingletonBehaviour<PlayerAssetManager>.Instance.BuffList.Count; ++i)
        {
            if (i >= c_nMaxBuffCount)
            {
                return;
            }
            
            BasicBuffInfo localBuffIfo  = SingletonBehaviour<PlayerAssetManager>.Instance.BuffList[i];
            GameObject localBuffObj     = arBuffItem[i];

            localBuffObj.gameObject.SetActive(true);
            localBuffObj.GetComponent<MainBuffItem>().CreateBuffItem(localBuffIfo);
        }        
    }

    public void UpdateBuffItemRemainTime()
    {
        for (int i = 0; i < SingletonBehaviour<PlayerAssetManager>.Instance.BuffList.Count; ++i)
        {
            if (i >= c_nMaxBuffCount)
            {
                return;
            }

            BasicBuffInfo localBuffIfo  = SingletonBehaviour<PlayerAssetManager>.Instance.BuffList[i];
            GameObject localBuffObj     = arBuffItem[i];

            // End time minus the local clock, so the value goes negative once a buff is past its
            // end.
            System.TimeSpan remainTime = localBuffIfo.EndTime - System.DateTime.Now;
            localBuffObj.GetComponent<MainBuffItem>().UpdateRemainTime(remainTime);

        }
    }
    

}
