/*
 * Shows one caption line at depth -7 with the speaker's name and text revealed by a typewriter
 * effect, whose end notifies StoryEventManager. A click while the text is typing shows the full
 * text at once, and a click after typing advances the story through NextClick. The caption data is
 * kept so the full text can be shown again.
 */
using UnityEngine;

public class SP_Caption : SP_Common
{
  const float c_fDepthZ = -7f;

  #region method

  public Caption m_CaptionData { get; set; }
  public int Index { get; set; }

  public override void SetData(object data1, int index)
  {
    // 位置
    m_transform = transform;
    m_transform.localPosition = Vector3.forward * c_fDepthZ;

    Caption data = data1 as Caption;

    m_CaptionData = data;
    Index = index;

    // データ
    Character ch = SingletonBehaviour<DBManager>.Instance.GetCharacter(data.CardID);
    if (ch != null) { LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText(ch.Ch_Name_ID_Symbol); }
    else { LabelName.text = string.Empty; }

    // キャプションの入力を行う
    LabelCaption.text = SingletonBehaviour<DBManager>.Instance.GetText(data.TextID);
    // The label is disabled and the typewriter enabled so that the effect handles the text
    // display.
    LabelCaption.enabled = false;
    WriterEffect.enabled = true;
    WriterEffect.EndActionEffect = SingletonBehaviour<StoryEventManager>.Instance.EndActionCaptionTypeWirterEffect;
  }

  void CaptionClick()
  {
    // タイプエフェクトが有効中
    if (WriterEffect != null && WriterEffect.enabled)
    {
      WriterEffect.Disablebyforce();
      // 全文章を表示させる
      LabelCaption.text = SingletonBehaviour<DBManager>.Instance.GetText(m_CaptionData.TextID);
      // 全文字が表示されるまでは、次の文章への振り分けを行わない
      if (WriterEffect.AutoSlice && WriterEffect.EndAutoSlice == false)
      {
        // If auto slicing has not finished, the forced slice is applied before the effect is
        // switched off.
        WriterEffect.ForceAutoSlice();
      }

      WriterEffect.enabled = false;
    }
    else
    {
      // タイプライターエフェクトが存在している且つ、開始されていない
      if (WriterEffect != null && WriterEffect.StartEffect == false) { return; }
      // Reached only after typing is done or when there is no writer effect; a click before the
      // effect has started is ignored.
      SingletonBehaviour<StoryEventManager>.Instance.NextClick();
    }
  }

  #endregion

  #region SerializeField
  public UILabel LabelName;
  public UILabel LabelCaption;
  public TypewriterEffect WriterEffect;
  #endregion

}
