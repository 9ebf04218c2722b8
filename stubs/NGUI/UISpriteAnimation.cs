// Stand-in for NGUI's UISpriteAnimation: cycles its sprite through the atlas's sprites whose
// names start with namePrefix (in name order) at framesPerSecond, looping or stopping at the last
// frame. GetCurIndex/SetIndex are this copy's own.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;

    protected UISprite mSprite;
    protected float mDelta;
    protected int mIndex;
    protected bool mActive = true;
    protected List<string> mSpriteNames = new List<string>();

    public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }
    public bool isPlaying { get { return mActive; } }

    protected virtual void Start() { RebuildSpriteList(); }

    protected virtual void Update()
    {
        if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0) return;
        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        while (mActive && rate < mDelta)
        {
            mDelta -= rate;
            if (mIndex + 1 >= mSpriteNames.Count)
            {
                if (mLoop) SetFrame(0);
                else { mActive = false; OnLastFrame(); }
            }
            else SetFrame(mIndex + 1);
        }
    }

    /// <summary>Called when a non-looping animation has shown its last frame and stops.</summary>
    protected virtual void OnLastFrame() { }

    protected void SetFrame(int index)
    {
        mIndex = index;
        if (mSprite != null && index >= 0 && index < mSpriteNames.Count) mSprite.spriteName = mSpriteNames[index];
    }

    protected void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite == null || mSprite.atlas == null) return;
        foreach (UIAtlas.Sprite s in mSprite.atlas.spriteList)
            if (string.IsNullOrEmpty(mPrefix) || s.name.StartsWith(mPrefix)) mSpriteNames.Add(s.name);
        mSpriteNames.Sort(System.StringComparer.Ordinal);
    }

    /// <summary>Plays again from the first frame.</summary>
    public virtual void Reset()
    {
        mActive = true;
        mDelta = 0f;
        if (mSpriteNames.Count == 0) RebuildSpriteList();
        SetFrame(0);
    }

    /// <summary>Non-stock: the frame shown now.</summary>
    public int GetCurIndex() { return mIndex; }

    /// <summary>Non-stock: jumps to the given frame.</summary>
    public void SetIndex(int index)
    {
        if (mSpriteNames.Count == 0) RebuildSpriteList();
        SetFrame(Mathf.Clamp(index, 0, Mathf.Max(0, mSpriteNames.Count - 1)));
        mDelta = 0f;
    }
}
