using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashReachesTheUpdateSceneWithTheStartManagersInPlace()
    {
        // Both resets come first, so no state from an earlier test reaches this run.
        Engine.Reset();
        Scenes.Reset();
        Scenes.LoadFirst();

        // The splash gets up to 600 frames to request the update scene.
        Assert.True(Engine.Run(600, () => Engine.SceneRequests.Contains("UpdatePatch")));
        Assert.NotNull(CSoundManager.Instance);
        Assert.NotNull(AppBackButtonManager.Instance);
    }
}
