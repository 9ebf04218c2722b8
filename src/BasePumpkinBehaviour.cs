using UnityEngine;
using pumpkin.display;
using pumpkin.swf;

/// <summary>
/// Base of the battle's SWF clip scripts. The clip is the one shown by the MovieClipBehaviour on the
/// same object (one is added when the object has none). OnStart runs once, from Start, when the clip
/// is ready; subclasses look up its children and hang their frame scripts there.
/// </summary>
public class BasePumpkinBehaviour : MonoBehaviour
{
    private MovieClip m_Root;

    public MovieClip root
    {
        get
        {
            if (m_Root == null)
            {
                MovieClipBehaviour mcb = GetComponent<MovieClipBehaviour>();
                if (mcb == null)
                    mcb = gameObject.AddComponent<MovieClipBehaviour>();
                m_Root = mcb.movieClip;
            }
            return m_Root;
        }
    }

    void Start()
    {
        OnStart();
    }

    /// <summary>
    /// The hook a subclass overrides; the clip (root) is ready when it runs.
    /// </summary>
    public virtual void OnStart()
    {
    }

    /// <summary>
    /// Empties what the clip shows (e.g. card art of the previous play).
    /// </summary>
    protected void setClear(MovieClip mc)
    {
        mc.graphics.clear();
    }

    /// <summary>
    /// Shows the sprite's picture in the clip: its rectangle of the atlas, centred on the clip.
    /// </summary>
    protected void setTexture(MovieClip mc, UISprite sprite)
    {
        UIAtlas.Sprite spriteInfo = sprite.atlas.GetSprite(sprite.spriteName);
        Material mat = sprite.atlas.spriteMaterial;
        Rect outer = spriteInfo.outer;
        Rect uv = outer;
        Texture tex = mat != null ? mat.mainTexture : null;
        if (tex != null && tex.width > 0 && tex.height > 0)
        {
            // Atlas pixels (top-down) to texture coordinates (bottom-up).
            uv = new Rect(outer.x / tex.width, 1f - (outer.y + outer.height) / tex.height, outer.width / tex.width, outer.height / tex.height);
        }
        mc.graphics.drawRectUV(mat, uv, new Rect(-outer.width * 0.5f, -outer.height * 0.5f, outer.width, outer.height), 1f);
    }

    /// <summary>
    /// Shows the whole texture of the material in the clip, in the rectangle (x, y, width, height), at the given alpha.
    /// </summary>
    protected void SetMaterial(MovieClip mc, Material mat, float fWidth, float fHeight, float fOffsetX, float fOffsetY, float fAlpha)
    {
        mc.graphics.drawRectUV(mat, new Rect(0f, 0f, 1f, 1f), new Rect(fOffsetX, fOffsetY, fWidth, fHeight), fAlpha);
    }
}
