using System.Linq;
using UnityEngine;
using Xunit;

// The start's scenes as the host loads them: the patch scene (no CDN here), the loading scene, the
// login scene, the back key and the quit box; then the rules they rest on.
public class ScenesTests
{
    static T Start<T>() where T : Component
    {
        Engine.Reset();
        Scenes.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.LoadFirst();
        Engine.Run(600, () => Object.FindObjectOfType<T>() != null);
        Engine.Run(2);
        return Object.FindObjectOfType<T>();
    }

    [Fact]
    public void PatchSceneWithoutTheCdnShowsTheNetworkRetryBox()
    {
        UpdatePatchManager patch = Start<UpdatePatchManager>();
        Assert.NotNull(patch);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.False(string.IsNullOrEmpty(patch.m_LabelHeroin.text));

        Assert.True(Engine.Run(900, () => patch.m_MsgBoxNotice.gameObject.activeSelf));
        Assert.Equal(DBManager.Instance.GetText("error_network_1"), patch.m_MsgBoxNotice.m_DescLabel.text);
    }

    [Fact]
    public void TappingThePatchScreenShowsTheNextHeroineAndTip()
    {
        UpdatePatchManager patch = Start<UpdatePatchManager>();
        string heroine = patch.m_LabelHeroin.text, tip = patch.m_GameTip.text;

        patch.SendMessage("ExecuteTouchScreen");   // what the screen's button sends
        Assert.False(patch.m_BtnScreen.enabled);
        Engine.Run(10);

        Assert.NotEqual(heroine, patch.m_LabelHeroin.text);
        Assert.NotEqual(tip, patch.m_GameTip.text);
        Assert.True(patch.m_BtnScreen.enabled);
    }

    [Fact]
    public void BackKeyOpensTheQuitBoxWhoseExitButtonQuits()
    {
        Start<UpdatePatchManager>();
        MsgBoxExit quit = AppBackButtonManager.Instance.MsgExit;
        Assert.False(quit.gameObject.activeSelf);

        Input.KeysDown.Add(KeyCode.Escape);
        Engine.Run(1);
        Assert.True(quit.gameObject.activeSelf);
        Assert.Equal(DBManager.Instance.GetText("game_end_confirm"), quit.LabelDesc.text);

        quit.SendMessage("ExitBtnClick");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void LoadingSceneSwitchesToTheSceneAskedFor()
    {
        Start<UpdatePatchManager>();
        SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.LOGIN);

        Assert.True(Engine.Run(300, () => Object.FindObjectOfType<LoginManager>() != null));
        Assert.Equal(new[] { "UpdatePatch", "loading", "Login" }, Engine.SceneRequests);
        Assert.True(SingletonBehaviour<ThumbnailAtlasManager>.Instance.IsLoaded);
        Assert.Null(Object.FindObjectOfType<Loading>());
    }
}
