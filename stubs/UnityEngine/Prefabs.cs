// Stand-in for the Unity engine (assets): a prefab whose written components a host knows. Such a
// prefab is no longer a blank placeholder: GetComponent of a class it does not carry answers null,
// as Unity's does (the story code probes every object of its scene for a scene card that way). A
// prefab that a scene points at is an asset, not an object of the scene (Asset).
namespace UnityEngine
{
    public static class Prefabs
    {
        /// <summary>Marks the asset as written: it carries the components it has now, and no others.</summary>
        public static GameObject Written(GameObject asset)
        {
            asset.m_Placeholder = false;
            return asset;
        }

        /// <summary>Makes a prefab that a scene points at (a blank placeholder, with what it holds now) an asset
        /// outside the scene, as Unity keeps one: it never wakes; Instantiate makes its live copies.</summary>
        public static GameObject Asset(GameObject prefab)
        {
            foreach (Transform t in prefab.transform.SelfAndDescendants()) t.gameObject.m_IsAsset = true;
            return prefab;
        }
    }
}
