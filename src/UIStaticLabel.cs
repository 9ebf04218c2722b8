/*
 * A label whose initial text is a localization ID tag. In play mode, on start and on OnLocalize,
 * it converts the tag to display text and restarts any LabelScroller on the same object.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/StaticLabel")]
public class UIStaticLabel : UILabel
{
	private string mLanguage;
	
	private string mIDTag;
	
	protected override void OnStart ()
	{
		base.OnStart();
		
		if (Application.isPlaying) // -- 에디터 경우에는 적용 안됩니다.
		{
			// The tag is captured once, so later localizations convert the tag and not the
			// converted text.
			if (mIDTag == null) mIDTag = text;
			text = UIUtil.ConvertToTextFromIdTag(mIDTag);

			CheckScroller();
		}
	}
		
	void OnLocalize ()
	{
		Localize();
	}
	
	public void Localize()
	{			
		eLanguage language = Singleton<OptionManager>.Instance.Language;
		
		if (mIDTag == null) mIDTag = text;			
		text = UIUtil.ConvertToTextFromIdTag(mIDTag);

		CheckScroller();
	}
	
	public void SetIdTag(string id)
	{
		mIDTag = id;
		Localize();
	}
	void CheckScroller()
	{
		LabelScroller scriptScroller = GetComponent<LabelScroller>();
		if (scriptScroller != null)
		{
			// The scroller is reinitialized because the text length may have changed.
			scriptScroller.Init(true);
			if (scriptScroller.enabled)
				scriptScroller.Play();
		}
	}
}
