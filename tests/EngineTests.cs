// Tests of the project's classes that lean on the engine's rules: singletons kept across scene
// loads, and coroutines driven by the player loop.
using UnityEngine;
using Xunit;

public class EngineTests
{
    [Fact]
    public void SingletonIsBuiltOnFirstUseAndKeptAcrossASceneLoad()
    {
        Engine.Reset();
        var sceneObject = new GameObject("SceneObject");
        DRATADEXPushManager first = DRATADEXPushManager.Instance;
        Assert.NotNull(first);
        Assert.Same(first, DRATADEXPushManager.Instance);

        // The level loads at the next frame, hence the Engine.Frame before any check.
        Application.LoadLevel("main");
        Engine.Frame();

        Assert.Equal("main", Application.loadedLevelName);
        // Unity's == treats a destroyed object as null, which Assert.Null would not see.
        Assert.True(sceneObject == null);
        Assert.True(first != null);
        Assert.Same(first, DRATADEXPushManager.Instance);
    }

    [Fact]
    public void ShakeWaitsForItsStepsThenItsCoroutineReturnsToTheOrigin()
    {
        Engine.Reset();
        var go = new GameObject("Shaken");
        go.transform.localPosition = new Vector3(3f, 4f, 5f);
        var shake = go.AddComponent<CShakePosition>();
        bool ended = false;
        shake.SetEndCameraShakeAction(() => ended = true);
        shake.StartShake(10f);

        Engine.Frame();
        Assert.False(ended);
        Assert.NotEqual(new Vector3(3f, 4f, 5f), go.transform.localPosition);
        // The shake moves x and y only, so z stays at 5.
        Assert.Equal(5f, go.transform.localPosition.z);

        Assert.True(Engine.Run(20, () => ended));
        Assert.Equal(new Vector3(3f, 4f, 5f), go.transform.localPosition);
        // At its end the component disables itself as well as calling the end action.
        Assert.False(shake.enabled);
    }
}
