using UnityEngine;

#region For Localize Image Sprite(Number Count Adjustment)
/*
	- fullLocalize를 체크하면 이미지가 로컬라이징시 "/ko" 가 붙어서 : ko/Icon_Star_2 s로 바뀐다.
	- fullLocalize를 체크해지하면 이미지가 로컬라이징시 "ko" 가 붙어서 : koIcon_Star_2 s로 바뀐다.
*/

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/LocalizeSprite")]
public class UILocalizeSprite : UISprite
{
	[SerializeField][HideInInspector]
	private bool fullLocalize = false;

	[SerializeField][HideInInspector]
	private bool makePixelPerfect = true;

	private string mLanguage;
	
	private string mOrgSpriteName;
	
    #region prooerty
	/// <summary>
	/// The unlocalized name is kept in mOrgSpriteName so the sprite can be localized again when the
	/// language changes. In the editor the raw name is shown.
	/// </summary>
	public override string spriteName { get { return base.spriteName; } set {
		
		mOrgSpriteName = value;
		if(Application.isPlaying == true) {
			base.spriteName = UIUtil.ConvertToLocalizeSpriteName(mOrgSpriteName
				, isFullLocalize);
		}
		else {
			base.spriteName = mOrgSpriteName;
		} }
	}
	#endregion
	
	#region methods
	/// <summary>
	/// At play start the name set in the inspector becomes the base name before it is first
	/// localized.
	/// </summary>
	protected override void OnStart ()
	{
		base.OnStart();		
		if (Application.isPlaying == false)	return;
		if (mOrgSpriteName == null) mOrgSpriteName = spriteName;
		Localize();
	}

	protected override void OnEnable() {
		base.OnEnable();
		if (Application.isPlaying == false)	return;
		// Re-localizes on enable only once a base name exists, because OnStart handles the first
		// time.
		if (mOrgSpriteName != null) Localize();
	}
	
	void OnLocalize () {
		Localize();
	}
	
	public void Localize()
	{
		// The base name is captured only once, so later calls never localize an already localized
		// name.
		if (mOrgSpriteName == null) mOrgSpriteName = spriteName;
		base.spriteName = UIUtil.ConvertToLocalizeSpriteName(mOrgSpriteName
			, isFullLocalize);
	
		if (ismakePixelPerfect) MakePixelPerfect();
	}
	#endregion // end of methods
	
	#region fileds of serialize
	/// <summary>
	/// for keep patch The scripts and contents included in the binding of Script class can recognize on the Unity
	/// </summary>
	public bool isFullLocalize
	{
		get	{ return fullLocalize; }
		set	{ fullLocalize = value; }
	}
	
	/// <summary>
	/// For keep playing same pixel
	/// if bool value is false, image blurry
	/// default value is true
	/// </summary>
	public bool ismakePixelPerfect
	{
		get { return makePixelPerfect; }
		set {makePixelPerfect = value;}
	}
	
	#endregion // end of fileds of serialize
    
}
#endregion
