// Stand-in for the Unity engine's namespaces UnityEngine.SceneManagement and UnityEngine.Assertions,
// which src names in `using` lines: SceneManager.LoadScene is a scene request to the player loop
// (Engine), as Application.LoadLevel is.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>src names the namespace only; no assertion is called.</summary>
    public static class Assert { }
}
