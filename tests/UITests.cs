using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Tests of the project's own UI classes that rest on the UI library's rules (tweens running with
// the frame loop, sprite animation frames, draggable panels scrolling a clipped view).
public class UITests
{
    class Row : UIScrollListItemBase
    {
        public object Shown;
        /// <summary>
        /// Keeps the data the list gave this row, so a test can see which data the row shows.
        /// </summary>
        public override void UpdateScrollItem() { Shown = dataObject; }
    }

    static GameObject Sprite(Transform parent, string name)
    {
        var go = new GameObject(name);
        // Without a parent, the sprite sits at the scene root.
        if (parent != null) go.transform.parent = parent;
        go.AddComponent<UISprite>();
        return go;
    }

    [Fact]
    public void TweenFillRunsTheSpriteFillToItsEndAndCallsOnFinished()
    {
        Engine.Reset();
        GameObject go = Sprite(null, "gauge");
        bool finished = false;
        TweenFill tw = TweenFill.Begin(go, 0.5f, 0.25f);
        tw.onFinished = t => finished = true;

        // After eight frames the fill must be partway, neither at its start nor yet at 0.25.
        Engine.Run(8);
        float midway = go.GetComponent<UISprite>().fillAmount;
        Assert.True(Engine.Run(60, () => finished));
        Assert.InRange(midway, 0.26f, 0.99f);
        Assert.Equal(0.25f, go.GetComponent<UISprite>().fillAmount, 3);
        // A finished tween disables itself.
        Assert.False(tw.enabled);
    }

    [Fact]
    public void TweenAlphaGroupFadesEveryWidgetUnderItAndPlaysBack()
    {
        Engine.Reset();
        GameObject root = new GameObject("group");
        GameObject a = Sprite(root.transform, "a"), b = Sprite(root.transform, "b");
        TweenAlphaGroup tw = TweenAlphaGroup.Begin(root, 0.3f, 0f);
        int finished = 0;
        tw.onFinished = t => finished++;

        Assert.True(Engine.Run(60, () => finished == 1));
        Assert.Equal(0f, a.GetComponent<UISprite>().alpha, 3);
        Assert.Equal(0f, b.GetComponent<UISprite>().alpha, 3);

        // Play(false) runs the fade back to full alpha, and onFinished fires a second time.
        tw.Play(false);
        Assert.True(Engine.Run(60, () => finished == 2));
        Assert.Equal(1f, b.GetComponent<UISprite>().alpha, 3);
    }

    [Fact]
    public void PauseSpriteAnimationPausesOnItsFrameThenReportsTheLastOne()
    {
        Engine.Reset();
        var atlasGo = new GameObject("atlas");
        UIAtlas atlas = atlasGo.AddComponent<UIAtlas>();
        for (int i = 0; i < 5; i++) atlas.spriteList.Add(new UIAtlas.Sprite { name = "eff" + i });
        GameObject go = Sprite(null, "ImgBack");
        go.GetComponent<UISprite>().atlas = atlas;
        // The animation pauses when it reaches frame index 2, which is eff2.
        go.AddComponent<PauseSprAnimByFindIndex>().SetPauseIndex(2);
        UIPauseSpriteAnimation anim = go.AddComponent<UIPauseSpriteAnimation>();
        anim.namePrefix = "eff";

        var events = new List<string>();
        anim.Reset();
        anim.SetActionLastIndex(() => events.Add("last " + go.GetComponent<UISprite>().spriteName),
                                () => events.Add("pause " + go.GetComponent<UISprite>().spriteName));

        Assert.True(Engine.Run(120, () => events.Count == 2));
        // Of the five sprites, the pause callback fires at eff2 first, then the last-frame
        // callback at eff4.
        Assert.Equal(new[] { "pause eff2", "last eff4" }, events);
        // After its last frame the animation stops.
        Assert.False(anim.isPlaying);
    }

    [Fact]
    public void DraggablePanel2ShowsTheRowsInViewWithFewItemObjects()
    {
        Engine.Reset();
        var panelGo = new GameObject("List");
        UIPanel panel = panelGo.AddComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        // The view is 300 by 300, centred at y -100.
        panel.clipRange = new Vector4(0f, -100f, 300f, 300f);
        var grid = new GameObject("Grid");
        grid.transform.parent = panelGo.transform;
        UIDraggablePanel2 list = panelGo.AddComponent<UIDraggablePanel2>();

        var template = new GameObject("RowTemplate");
        template.SetActive(false);
        Sprite(template.transform, "Bg");
        template.AddComponent<Row>();

        for (int i = 0; i < 20; i++) list.AddDataObject("row" + i);
        list.Init(template, null);
        Engine.Run(2);

        // Twenty data rows need only five row objects to fill the view.
        Assert.Equal(5, list.mList.Count);
        Assert.Equal("row0", ((Row)list.mList[0]).Shown);

        // Dragged to the vertical end, the same objects must now show row19 and no longer row0.
        list.SetDragAmount(0f, 1f, false);
        Engine.Run(2);
        var shown = new List<object>();
        foreach (UIScrollListItemBase item in list.mList) shown.Add(((Row)item).Shown);
        Assert.Contains("row19", shown);
        Assert.DoesNotContain("row0", shown);
    }
}
