/*
 * Sets up one content tile in the main menu. init stores the lock flag and content type, and
 * forces a lock when the player's home level is below that content's requirement. It then shows
 * the lock overlay and leaves active only the UnlockGroup child named Group plus the content name.
 * SetShowLockByRank switches that child's Lock and UnLock sub-objects, driven by the level check
 * alone.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 컨텐츠 공통 컴포넌트
/// </summary>
public class MenuContent : MonoBehaviour
{
    // -------------------------------
    //         cached Objects

    /// <summary>
    /// 잠김 표시
    /// </summary>
    public GameObject lockObj;                      // 잠김 표시

    /// <summary>
    /// 컨텐츠 이미지들의 기본 부모 클래스.
    /// </summary>
    public GameObject UnlockGroup;

    /// <summary>
    /// 각각의 컨텐츠 이미지들.
    /// </summary>
    public GameObject GroupNormal;
    public GameObject GroupSpecial;
    public GameObject GroupStory;
    public GameObject GroupLeague;
    public GameObject GroupColosseum;


    /// <summary>
    /// 실제 잠금여부.
    /// </summary>
    public bool isLock;

    /// <summary>
    /// 컨텐츠 타입
    /// </summary>
    public eCONTENT ContentType { get; private set; }

    // implementation

    /** Start.
      @param none
      @return none  */
    void Start()
    {
    }


    public void init(bool bLock, eCONTENT content)
    {
        isLock = bLock;
        this.ContentType = content;

        // Only the home-level check sets this. A lock passed in by the caller shows lockObj but
        // leaves the group's UnLock child visible.
        bool bRankLocked = false;

        var home_lv = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv;

        // The level thresholds are 8 for colosseum, 10 for PVP and 5 for special; for example,
        // home level 7 locks colosseum but not special.
        if (content == eCONTENT.COLOSSEUM && home_lv < 8)
        {
            this.isLock = true;
            bRankLocked = true;
        }
        else if (content == eCONTENT.PVP && home_lv < 10)
        {
            this.isLock = true;
            bRankLocked = true;
        }
        else if (content == eCONTENT.SPECIAL && home_lv < 5)
        {
            this.isLock = true;
            bRankLocked = true;
        }

        lockObj.SetActive(isLock);

        // The child name comes from the enum name, so COLOSSEUM gives GroupCOLOSSEUM.
        string nodeName = string.Format("Group{0}", content.ToString());

        GameObject foundObj = UnlockGroup.transform.Find(nodeName).gameObject;

        // All siblings of the matched child are hidden, so a group shown by an earlier init does
        // not stay visible.
        for (int i = 0; i < UnlockGroup.transform.GetChildCount(); i++)
        {
            var target = UnlockGroup.transform.GetChild(i).gameObject;

            if (target == foundObj)
            {
                target.SetActive(true);
            }
            else
            {
                target.SetActive(false);
            }
        }

        SetShowLockByRank(nodeName, bRankLocked);
    }

    IEnumerator StartLeagueEffectRoutine()
    {
        yield return null;
    }

    /// <summary>
    /// 잠김,열림을 컨텐츠들에 대입합니다.
    /// </summary>
    /// <param name="childName"></param>
    /// <param name="bLock"></param>
    private void SetShowLockByRank(string childName, bool bLock)
    {
        GameObject child = UnlockGroup.transform.Find(childName).gameObject;
        child.transform.Find("Lock")   .gameObject.SetActive(bLock);
        child.transform.Find("UnLock") .gameObject.SetActive(!bLock);
    }
}
