// Stand-in for NGUI's UITexture: a widget showing a whole texture (or the part of it in uvRect)
// with a material and shader; it keeps them, nothing is drawn.
using UnityEngine;

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;
    [SerializeField] Shader mShader;
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture
    {
        get { return mMat != null && mMat.mainTexture != null ? mMat.mainTexture : mTexture; }
        set { mTexture = value; if (mMat != null) mMat.mainTexture = value; }
    }
    public Shader shader { get { return mMat != null ? mMat.shader : mShader; } set { mShader = value; if (mMat != null) mMat.shader = value; } }
    public Rect uvRect { get { return mRect; } set { mRect = value; } }

    public override void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        if (tex != null)
            transform.localScale = new Vector3(Mathf.Round(tex.width * mRect.width), Mathf.Round(tex.height * mRect.height), transform.localScale.z);
        base.MakePixelPerfect();
    }
}
