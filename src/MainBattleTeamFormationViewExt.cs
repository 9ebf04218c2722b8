/*
 * Extension methods that let callers drive the team preview view whether or not its subscene is
 * loaded yet. Each Safe method calls the view directly when the reference is non-null. When it is
 * null, the method stores a callback in SubScene_TeamPreview.OpenFunc and asks SubSceneManager to
 * load the TEAM_PREVIEW subscene under the main scene root, so the same call can run on the view
 * once it exists.
 */
using UnityEngine;

// 코드가 너무 지저분하니, 쓸만한 메소드는 빼서 확장 메소드로 미리 만들어두자.
public static class MainBattleTeamFormationViewExt
{
    public static void SetViewSafe(this MainBattleTeamFormationView view, eCONTENT gameType, eCHAPTER ChapterType, Chapter chapter, Match match, FriendInfo friend,
                                   TeamFormation team = null, bool isForCreateAllStarMatch = false, string Background = "")
    {
        // 디폴트 값에 변경값 넣어주기
        if (view != null) {
            view.SetView(gameType, ChapterType, chapter, match, friend, team, isForCreateAllStarMatch, Background);
        } else {
            // The lambda captures every argument, so they reach SetView unchanged after the load.
            // Assigning OpenFunc replaces any callback stored earlier.
            SubScene_TeamPreview.OpenFunc = delegate(MainBattleTeamFormationView v) {
                v.SetView(gameType, ChapterType, chapter, match, friend, team, isForCreateAllStarMatch, Background);
            };
            SubSceneManager.Instance.LoadSubScene(eSUBSCENE.TEAM_PREVIEW, MenuMain.instance.MainSceneRootTrans);
        }
    }

    public static void SetPVPViewSafe(this MainBattleTeamFormationView view, string Background)
    {
        // 디폴트 값에 변경값 넣어주기
        if (view != null) {
            view.SetPVPView(Background);
        } else {
            SubScene_TeamPreview.OpenFunc = (MainBattleTeamFormationView v) => {
                v.SetPVPView(Background);
            };
            SubSceneManager.Instance.LoadSubScene(eSUBSCENE.TEAM_PREVIEW, MenuMain.instance.MainSceneRootTrans);
        }
    }

    public static void setCloseSafe(this MainBattleTeamFormationView view)
    {
        // Close 시에는 null이라면 해줄 필요가 없음.
        if (view != null && view.IsOpen) {
            view.setClose();
        }
    }

    public static void OnGameStartSafe(this MainBattleTeamFormationView view)
    {
        // 디폴트 값에 변경값 넣어주기
        if (view != null) {
            view.OnGameStart();
        } else {
            SubScene_TeamPreview.OpenFunc = (MainBattleTeamFormationView v) => {
                v.OnGameStart();
            };
            SubSceneManager.Instance.LoadSubScene(eSUBSCENE.TEAM_PREVIEW, MenuMain.instance.MainSceneRootTrans);
        }
    }
}
