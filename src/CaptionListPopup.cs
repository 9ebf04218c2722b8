/*
 * Builds a scrollable history of the story captions shown so far. CaptionListPopup reads the
 * titles and every caption up to the current caption index from StoryEventManager, creates one
 * CaptionListItem per entry and stacks the items downward. Each item fills in its thumbnail,
 * speaker name and text, grows its collider for captions longer than four lines, and returns that
 * collider so the popup can use its height to place the next item. The popup rebuilds on Start and
 * on every later OnEnable, and CloseBtnClick destroys the items before hiding itself.
 */
using UnityEngine;

public class CaptionListItem : MonoBehaviour
{
  public UISprite SprThumbnail;
  public UILabel LabelName;
  public UILabel LabelCaption;
  public UISprite SprLine;

  public BoxCollider collider;

  const int c_nDefaultLine = 4;
  const int c_nOneLineSizeY = 26;

  #region method

  public BoxCollider SetCaptionListItem(Caption CaptionData)
  {
    Character ch = SingletonBehaviour<DBManager>.Instance.GetCharacter(CaptionData.CardID);
    Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprThumbnail, ch, 0, false, null);
    if (ch != null) { LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText(ch.Ch_Name_ID_Symbol); }
    else { LabelName.text = string.Empty; }
    LabelCaption.text = SingletonBehaviour<DBManager>.Instance.GetText(CaptionData.TextID);
    // ライン調整
    int rn = UIUtil.GetStringLineFeedCount(LabelCaption.processedText) + 1; // 実際の行数を算出
    // Only taller captions are adjusted, because the prefab is laid out for four lines; rn of 4 or
    // fewer leaves the item as it is.
    if (rn > c_nDefaultLine) { RevisionMaxLine(rn); }

    return collider;
  }

  #endregion

  void RevisionMaxLine(int LineCount)
  {
    // Counts the lines past four. For example, 6 lines gives cnt 2, which moves the separator down
    // 26 (half of 2 × 26) and sets the collider height to 6 × 26 + 6 = 162.
    int cnt = LineCount - c_nDefaultLine;
    
    // ライン調整
    SprLine.transform.localPosition += Vector3.down * c_nOneLineSizeY * cnt * 0.5f;

    // ON/OFFスイッチは、設定しているBoxCollider1種で制御しているので補正を入れる
    collider.size = new Vector3(collider.size.x, LineCount * c_nOneLineSizeY + 6);
  }
}

public class CaptionListPopup : MonoBehaviour
{
  //----------------------------------------------------
  // public

  public UILabel LabelMainTitle; // メインタイトル
  public UILabel LabelSubTitle;  // サブタイトル

  public UIDraggablePanel DragPanel;

  public Transform ParentChilds; 
  public GameObject PrefabCaptionListItem;

  bool m_Start = false;
  /// <summary>
  /// Running y of the bottom edge of the last placed item, reset to 400, the top of the list, on
  /// each rebuild.
  /// </summary>
  float m_TotalItemBottomPosY = 400;

  #region MonoBehaviour Event

  void OnEnable()
  {
    // OnEnable runs before Start on the first activation, so skipping it until Start has run keeps
    // the list from being built twice.
    if (!m_Start) { return; }

    SetPopup();
  }

  void Start()
  {
    m_Start = true;

    SetPopup();
  }

  #endregion

  #region method

  void SetPopup()
  {
    // タイトル
    LabelMainTitle.text = SingletonBehaviour<DBManager>.Instance.GetText(SingletonBehaviour<StoryEventManager>.Instance.m_MainTitle);
    LabelSubTitle.text = SingletonBehaviour<DBManager>.Instance.GetText(SingletonBehaviour<StoryEventManager>.Instance.m_SubTitle);

    // リスト
    m_TotalItemBottomPosY = 400;
    for (int i = 0; i < SingletonBehaviour<StoryEventManager>.Instance.m_CaptionDataList.Count; i++)
    {
      // 再生位置までのみ
      if (SingletonBehaviour<StoryEventManager>.Instance.CaptionIndex < i) { continue; }

      GameObject go = NGUITools.AddChild(ParentChilds.gameObject, PrefabCaptionListItem);

      BoxCollider bdoxcol = go.GetComponent<CaptionListItem>().SetCaptionListItem(SingletonBehaviour<StoryEventManager>.Instance.m_CaptionDataList[i]);

      // Places the item's centre half its collider height below the previous bottom. With a
      // collider 110 tall and a bottom at 400, y is 345 and the new bottom becomes 290.
      float yPos = -(bdoxcol.size.y * 0.5f) + m_TotalItemBottomPosY;
      go.transform.localPosition = Vector3.up * yPos + Vector3.back;

      // 最下位置 更新
      m_TotalItemBottomPosY = go.transform.localPosition.y + -(bdoxcol.size.y * 0.5f);
    }

    // ScrollView 調整
    DragPanel.ResetPosition();
    // After ResetPosition, a vertical drag amount of 1.0 moves to the far end of the list, and
    // only when the content is taller than the panel.
    if (DragPanel.shouldMoveVertically) { DragPanel.SetDragAmount(0.0f, 1.0f, false); }

  }

  void CloseBtnClick()
  {
    // Removes every built item so the next rebuild does not stack new items on top of old ones.
    foreach (Transform child in ParentChilds)
    {
      Destroy(child.gameObject);
    }
    gameObject.SetActive(false);
  }

  #endregion
}
