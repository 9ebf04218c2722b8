// Stand-in for the Unity engine's physics and camera components: Collider, BoxCollider, Camera and
// ParticleSystem. Nothing is drawn: they keep the values they are given; the camera maps between
// the world and the screen as an orthographic UI camera does.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main { get { foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c; return null; } }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        /// <summary>Renders once into targetTexture: nothing is drawn here.</summary>
        public void Render() { }

        // An orthographic view (the UI's cameras) whose half-height is one world unit, as NGUI sets it.
        const float HalfHeight = 1f;
        static float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            return new Vector3((local.x / (HalfHeight * Aspect) + 1f) * 0.5f * Screen.width, (local.y / HalfHeight + 1f) * 0.5f * Screen.height, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3((position.x / Screen.width * 2f - 1f) * HalfHeight * Aspect, (position.y / Screen.height * 2f - 1f) * HalfHeight, position.z);
            return transform.TransformPoint(local);
        }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
