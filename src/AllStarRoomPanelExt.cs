/*
 * Extension methods that open the room panel whether or not it exists yet. With a panel, they call
 * it directly. Without one, they store the same call in SubScene_AllStar.OpenFunc and then load
 * the all-star sub-scene under the main scene root.
 */
using UnityEngine;

public static class AllStarRoomPanelExt
{
    public static void OpenForJoinRoomSafe(this AllStarRoomPanel panel, BasicAllStarRoomInfo roomInfo)
    {
        if(panel != null)
        {
            panel.OpenForJoinRoom(roomInfo);
        }
        else
        {
            // The lambda captures roomInfo, which converts to the nullable form OpenForJoinRoom
            // takes.
            SubScene_AllStar.OpenFunc = p => p.OpenForJoinRoom(roomInfo);
            SubSceneManager.Instance.LoadSubScene(eSUBSCENE.ALLSTAR, MenuMain.instance.MainSceneRootTrans);
        }
    }

    public static void OpenForCreateRoomSafe(this AllStarRoomPanel panel, int matchID, int raidLv, bool isHero)
    {
        if (panel != null)
        {
            panel.OpenForCreateRoom(matchID, raidLv, isHero);
        }
        else
        {
            SubScene_AllStar.OpenFunc = p => p.OpenForCreateRoom(matchID, raidLv, isHero);
            SubSceneManager.Instance.LoadSubScene(eSUBSCENE.ALLSTAR, MenuMain.instance.MainSceneRootTrans);
        }
    }
}
