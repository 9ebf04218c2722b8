/*
 * Cycles notices from PlayerAssetManager's EventBannerNoticeList through one label. A single
 * TweenAlpha alternates fade-in and fade-out, with each phase's onFinished pointing to the other.
 * The list is read again on every change, so later edits to it are picked up.
 */
using System.Collections.Generic;

public class EventBanner : SimpleComeOutBehaviour
{
    public UILabel LabelNotice;
    private TweenAlpha TwAlphaLabel;

    public List<string> NoticeList { get; set; }
    private int m_CurNoticeIdx = 0;

    protected new void Awake()
    {
        base.Awake();

        TwAlphaLabel = LabelNotice.GetComponent<TweenAlpha>();
        // The loop starts only if notices exist at Awake. ChangeNotice runs here and again inside
        // StartFadeIn, so with three notices the first one visible is index 1; with one notice it
        // is index 0.
        if (SingletonBehaviour<PlayerAssetManager>.Instance.EventBannerNoticeList.Count > 0)
        {
            ChangeNotice();
            StartFadeIn();
        }
    }

    public override void setOpen()
    {
        base.setOpen();
    }

    public override void setClose()
    {
        if (IsOpen)
            base.setClose();
    }

    public void ClearList()
    {
        m_CurNoticeIdx = 0;
    }

    void ChangeNotice()
    {
        NoticeList = SingletonBehaviour<PlayerAssetManager>.Instance.EventBannerNoticeList;

        if (NoticeList.Count == 0)
        {
            LabelNotice.text = string.Empty;
        }
        else
        {
            LabelNotice.text = NoticeList[m_CurNoticeIdx];
            m_CurNoticeIdx += 1;
            // Wraps back to the first notice after the last one.
            if (m_CurNoticeIdx >= NoticeList.Count)
                m_CurNoticeIdx = 0;

        }
    }

    public void StartFadeIn(UITweener tween = null)
    {
        ChangeNotice();
        TwAlphaLabel.onFinished = new UITweener.OnFinished(StartFadeOut);
        TwAlphaLabel.delay = 0f;
        TwAlphaLabel.Play(true);
        TwAlphaLabel.Reset();
    }

    private void StartFadeOut(UITweener tween = null)
    {
        TwAlphaLabel.onFinished = new UITweener.OnFinished(StartFadeIn);
        // The fade-out waits 5 seconds before it starts, which keeps each notice fully visible
        // that long.
        TwAlphaLabel.delay = 5f;
        TwAlphaLabel.Play(false);
        TwAlphaLabel.Reset();
    }
}
