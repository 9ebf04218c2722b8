// Stand-in for NGUI's UISprite (and UISlicedSprite): a widget showing one named sprite of an atlas.
// It keeps the atlas, the sprite name and the fill amount, and reports the sprite's border and
// texture coordinates from the atlas; nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    [SerializeField] float mFillAmount = 1f;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public virtual string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

    public override Material material
    {
        get { return mAtlas != null ? mAtlas.spriteMaterial : base.material; }
        set { base.material = value; }
    }

    UIAtlas.Sprite CurrentSprite { get { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; } }

    /// <summary>Left, bottom, right, top widths (pixels) between the sprite's outer and inner rectangles.</summary>
    public Vector4 border
    {
        get
        {
            UIAtlas.Sprite s = CurrentSprite;
            if (s == null) return Vector4.zero;
            Rect o = s.outer, i = s.inner;
            return new Vector4(i.x - o.x, (o.y + o.height) - (i.y + i.height), (o.x + o.width) - (i.x + i.width), i.y - o.y);
        }
    }

    /// <summary>The sprite's outer rectangle as 0..1 texture coordinates (bottom-up).</summary>
    public Rect outerUV
    {
        get
        {
            UIAtlas.Sprite s = CurrentSprite;
            if (s == null) return new Rect(0f, 0f, 1f, 1f);
            Texture tex = material != null ? material.mainTexture : null;
            if (tex == null || tex.width <= 0 || tex.height <= 0) return s.outer;
            Rect o = s.outer;
            return new Rect(o.x / tex.width, 1f - (o.y + o.height) / tex.height, o.width / tex.width, o.height / tex.height);
        }
    }

    /// <summary>Scales the widget to the sprite's pixel size.</summary>
    public override void MakePixelPerfect()
    {
        UIAtlas.Sprite s = CurrentSprite;
        if (s != null)
        {
            Vector3 scale = transform.localScale;
            transform.localScale = new Vector3(Mathf.Round(s.outer.width), Mathf.Round(s.outer.height), scale.z);
        }
        base.MakePixelPerfect();
    }
}

/// <summary>Stand-in for NGUI's UISlicedSprite: the older name of a sliced UISprite.</summary>
public class UISlicedSprite : UISprite { }
