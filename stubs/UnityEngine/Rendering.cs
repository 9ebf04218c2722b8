// Stand-in for the Unity engine's drawing and physics components: Renderer, Collider, BoxCollider,
// Camera, Light, ParticleSystem, Animation and the fonts' CharacterInfo. Nothing is drawn: they keep
// the values they are given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }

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
        public static Camera main { get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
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

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        string m_Playing;
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { return m_Playing != null; } }
        public AnimationState this[string name] { get { return m_States.FirstOrDefault(s => s.name == name); } }
        public void AddClip(AnimationClip clip, string newName) { m_States.Add(new AnimationState { name = newName, clip = clip }); }
        public bool Play() { return Play(clip != null ? clip.name : null); }
        public bool Play(string animation) { if (animation == null) return false; m_Playing = animation; return true; }
        public void Stop() { m_Playing = null; }
        public bool IsPlaying(string name) { return m_Playing == name; }
        public IEnumerator GetEnumerator() { return m_States.GetEnumerator(); }
    }

    public class Font : Object { }

    public struct CharacterInfo
    {
        public int index;
        public Rect uv, vert;
        public float width;
    }
}
