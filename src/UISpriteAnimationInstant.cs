/*
 * Animates the attached UISprite by cycling through atlas sprite names that start with a prefix.
 * The prefix can first be localized through UIUtil. Names are sorted by text and then by trailing
 * number. Update steps frames at framesPerSecond and wraps at the last frame or at
 * AnimEndSpriteName. It counts loops and can pause for interval seconds between loops. After
 * loopCount loops it deactivates the GameObject and calls OnFinished. Reset restarts playback, and
 * a language change in OptionManager rebuilds the name list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// Very basic sprite animation. Attach to a sprite and specify a common prefix such as "Run" and it will cycle through them.
/// Sprites in the atlas must be in the Sprite Name + Number format (Run0, Run2, Run3, etc).
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(UISprite))]
[AddComponentMenu("NGUI/UI/Sprite Animation Instant")]
public class UISpriteAnimationInstant : MonoBehaviour
{
	#region Public Fields
	public Action OnFinished { get; set;}
	#endregion
	
	#region Private Fields
	[SerializeField]
	[HideInInspector]
	float mFPS = 30;
	
	/// <summary>
	/// Animation framerate.
	/// </summary>
	public float framesPerSecond { get { return mFPS; } set { mFPS = value; } }
	
	[SerializeField]
	[HideInInspector]
	string mPrefix = string.Empty;
	
	[SerializeField]
	[HideInInspector]
	string mAnimEndSpriteName = string.Empty;
	
	/// <summary>
	/// With 0 or less, the loop count is never checked and the animation repeats forever.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	int mLoopCount = 1;
	
	[HideInInspector]
	[SerializeField]
	float mInterval = 0;
	
	[HideInInspector]
	[SerializeField]
	bool mIsHideInInterval = true;
	
	[HideInInspector]
	[SerializeField]
	bool mHasPreInterval = false;
	
	[SerializeField]
	[HideInInspector]
	bool mIsLocalizeImage = false;
	
	[SerializeField]
	[HideInInspector]
	bool mIsFullLocalizeImage = false;
	
	UISprite mSprite = null;
	float mDelta = 0f;
	int mIndex = 0;
	int mCount = 0;
	bool mActive = true;
	List<string> mSpriteNames = new List<string>();
	#endregion
	
	#region Properites
	
	/// <summary>
	/// Number of frames in the animation.
	/// </summary>
	public int frames { get { return mSpriteNames.Count; } }
	public string namePrefix
	{
		get { return mPrefix; }
		set {
			if (mPrefix != value)
			{
				mPrefix = value;
				RebuildSpriteList();
			}
		}
	}
	
	public string AnimEndSpriteName
	{
		get { return mAnimEndSpriteName; }
		set { mAnimEndSpriteName = value; }
	}
	
	public int loopCount
	{
		get { return mLoopCount; }
		set { mLoopCount = value; }
	}
	
	public float interval
	{
		get { return mInterval; }
		set { mInterval = value; }
	}
	
	public bool isHideInInterval
	{
		get { return mIsHideInInterval; }
		set { mIsHideInInterval = value; }
	}
	
	public bool hasPreInterval
	{
		get { return mHasPreInterval; }
		set { mHasPreInterval = value; }
	}
	
	public bool isLocalizeImage
	{
		get { return mIsLocalizeImage; }
		set { mIsLocalizeImage = value; }
	}
	
	public bool isFullLocalizeImage
	{
		get { return mIsFullLocalizeImage; }
		set { mIsFullLocalizeImage = value; }
	}
	
	public bool isPlaying
	{
		get { return mActive; }
	}
	
	public bool isIntervaling { get; private set;}
	
	#endregion
	
	#region Methods
	
	eLanguage mCurLanguage = eLanguage.xu;

	void Start()
	{
		mCurLanguage = Singleton<OptionManager>.Instance.Language;
		RebuildSpriteList();
	}
	
	void Update ()
	{
		if (mCurLanguage != Singleton<OptionManager>.Instance.Language)
		{
			mCurLanguage = Singleton<OptionManager>.Instance.Language;
			RebuildSpriteList();
		}
		
		if (isIntervaling)
		{
			mDelta += Time.deltaTime;
			// Subtracting the interval keeps leftover time. While pausing, frames do not advance.
			if (interval <= mDelta)
			{
				mDelta -= interval;
				mSprite.enabled = true;
				mActive = true;
				isIntervaling = false;
			}
		}
		else if (mActive &&  mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0f)
		{
			mDelta += Time.deltaTime;
			float rate = 1f / mFPS;
			
			if (rate < mDelta)
			{
				// At most one frame advances per Update; extra time stays in mDelta for later
				// calls.
				mDelta = (rate > 0f) ? mDelta - rate : 0f;
				
				// The count is checked before the name, so the index never goes out of range.
				// Example: Run0–Run3 with end name "Run2". After Run1 the animation wraps, so Run2
				// and Run3 are never shown.
				if (++mIndex >= mSpriteNames.Count || mSpriteNames[mIndex] == AnimEndSpriteName)
				{
					mIndex = 0;
					
					if (loopCount > 0)
					{
						// With loopCount 2, the animation stops on the second wrap.
						if (++mCount >= loopCount)
						{
							mActive = false;
							gameObject.SetActive(false);
							enabled = false;
							
							if (OnFinished != null)
								OnFinished();
							
							return;
						}
					}
					// Before the pause, the first frame is set. mActive then turns false, so the
					// block below does not overwrite it.
					if (interval > 0)
					{
						mSprite.spriteName = mSpriteNames[0];
						mSprite.MakePixelPerfect();
						
						mSprite.enabled = !isHideInInterval;
						mActive = false;
						isIntervaling = true;
					}
				}
				
				if (mActive)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
					mSprite.MakePixelPerfect();
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuild the sprite list first.
	/// </summary>
	
	void RebuildSpriteList()
	{
		// The sprite is fetched here because namePrefix can trigger a rebuild before Start.
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		
		if (mSprite != null && mSprite.atlas != null)
		{
			List<UIAtlas.Sprite> sprites = mSprite.atlas.spriteList;
						
			for (int i = 0, imax = sprites.Count; i < imax;  ++i)
			{
				UIAtlas.Sprite sprite = sprites[i];

				if (isLocalizeImage)
				{
					if (string.IsNullOrEmpty(mPrefix))
					{
						mSpriteNames.Add(sprite.name);
					}
					else
					{
						string convertName = UIUtil.ConvertToLocalizeSpriteName(mPrefix, isFullLocalizeImage);
						if (sprite.name.StartsWith(convertName))
							mSpriteNames.Add(sprite.name);
					}
				}
				else
				{
					if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))
					{
						mSpriteNames.Add(sprite.name);
					}
				}
			}
			
			mSpriteNames.Sort(CompareSpriteNames);
			mSprite.enabled = !hasPreInterval;
		}
	}
	/// <summary>
	/// Orders names by their text part, then by the trailing number as a value.
	/// </summary>
	
	static int CompareSpriteNames(string a, string b)
	{
		// Example: "Run2" comes before "Run10" because the numbers compare by length first.
		// "Run02" and "Run2" tie on number and fall back to ordinal order.
		int ea = a.Length;
		while (ea > 0 && char.IsDigit(a[ea - 1])) --ea;
		int eb = b.Length;
		while (eb > 0 && char.IsDigit(b[eb - 1])) --eb;
		
		int c = string.Compare(a.Substring(0, ea), b.Substring(0, eb));
		if (c != 0) return c;
		
		string na = a.Substring(ea).TrimStart('0');
		string nb = b.Substring(eb).TrimStart('0');
		if (na.Length != nb.Length) return na.Length - nb.Length;
		c = string.CompareOrdinal(na, nb);
		return (c != 0) ? c : string.CompareOrdinal(a, b);
	}
	/// <summary>
	/// Reset to the first sprite.
	/// </summary>
	
	public void Reset()
	{
		gameObject.SetActive(true);
		mActive = !hasPreInterval;
		// With hasPreInterval, playback starts with an interval pause before the first frame
		// advance.
		isIntervaling = hasPreInterval;
		
		mIndex = 0;
		mCount = 0;
		mDelta = 0f;
		
		if (mSprite != null && mSpriteNames.Count > 0)
		{
			mSprite.spriteName = mSpriteNames[mIndex];
			mSprite.MakePixelPerfect();
			mSprite.enabled = !hasPreInterval;
		}	
		enabled = true;
	}
	#endregion
}
