// Stand-in for NGUI's UIAtlas: a list of named sprites (pixel rectangles on one texture) and the
// material that would draw them; alphaMap is this copy's separate alpha texture.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [System.Serializable]
    public class Sprite
    {
        public string name = "Unity Bug";
        public Rect outer = new Rect(0f, 0f, 1f, 1f);
        public Rect inner = new Rect(0f, 0f, 1f, 1f);
    }

    [SerializeField] Material material;
    [SerializeField] List<Sprite> sprites = new List<Sprite>();
    [SerializeField] Texture mAlphaMap;

    public Material spriteMaterial { get { return material; } set { material = value; } }
    public List<Sprite> spriteList { get { return sprites; } set { sprites = value ?? new List<Sprite>(); } }
    /// <summary>Non-stock: the atlas's alpha texture, kept apart from the colour texture.</summary>
    public Texture alphaMap { get { return mAlphaMap; } set { mAlphaMap = value; } }

    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (Sprite s in sprites)
            if (s != null && s.name == name) return s;
        return null;
    }
}
