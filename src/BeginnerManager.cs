/*
 * Treats a player whose home level is below 5 as a beginner. For such a player outside the
 * tutorial, it places one guide arrow over the direct league button on the main screen and lets
 * callers show or hide it.
 */
using UnityEngine;

public class BeginnerManager : Singleton<BeginnerManager>
{
    /// <summary>
    /// Levels below this count as beginners: home level 4 is a beginner, 5 is not.
    /// </summary>
    public const int BeginnerLevel = 5;    
    public GameObject BattleArrowObject;
    
    public bool Beginner
    {
        get
        {            
            return SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv < BeginnerLevel;
        }
    }    

    public void Initialize()
    {
    }

    // Main 배틀 화살표 생성
    public void CreateBattleInfoArrow()
    {     
        // 튜토리얼이 진행중이면 실행하지 않는다.
        if (TutorialManager.CreateInstance)
        {
            return;
        }

        // 초보자가 아니면 실행하지 않는다.
        if (!Beginner)
        {
            return;
        }

        // 만약을위해 중복체크
        if (BattleArrowObject != null)
        {
            return;
        }

        // The stored arrow is what the duplicate check above tests, so at most one arrow is made
        // while it exists.
        BattleArrowObject = Object.Instantiate(Resources.Load("Prefab/Tutorial/TP_GuideArrow")) as GameObject;
        BattleArrowObject.name = "BeginnerArrow";

        // The arrow goes under the main background's second content object.
        GameObject content = MenuMain.instance.background.GetComponent<MainBackground>().m_ContentObjs[1];
        Transform ParentTransform = content.transform;
        if (ParentTransform != null)
        {
            BattleArrowObject.transform.parent = ParentTransform;
            BattleArrowObject.transform.localScale = new Vector3( 1, 1, 1 );

            Transform btnTransform = ParentTransform.Find("MainPageCtrls").Find("BtnDirectLeague");
            if (btnTransform != null)
            {
                // Takes x and y from the button and fixes z at 5.
                Vector3 arrowLocalPos = new Vector3(btnTransform.transform.localPosition.x, btnTransform.transform.localPosition.y, 5);
                BattleArrowObject.GetComponent<TP_Arrow>().SetPosAndRot(arrowLocalPos, 0f);
            }
        }
    }

    public void SetActiveBattleInfoArrow( bool bActive )
    {
        if (BattleArrowObject != null)
        {
            BattleArrowObject.gameObject.SetActive(bActive);
            if (bActive)
            {
                // Showing the arrow restarts its sprite animation from the beginning.
                BattleArrowObject.GetComponentInChildren<UIPauseSpriteAnimation>().Reset();
            }
        }
    }    
}
