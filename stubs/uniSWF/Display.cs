// Stand-in for uniSWF's display tree (pumpkin.display): DisplayObject, DisplayObjectContainer, Sprite,
// Graphics, Stage and MovieClip. Nothing is drawn; objects keep their values (position, scale, what
// their Graphics hold).
//
// No SWF file exists, so a clip's timeline and children are made from what the code asks of it:
// - A new clip has one unnamed block of SwfTimeline.FramesPerLabel frames (frames 1..N).
// - A label not known yet (addFrameScript(label, ...)) is appended as a new block of N frames,
//   the label on its first frame; so totalFrames = N * (1 + labels) and the clip's end is
//   reached after its last label's block.
// - Frames are numbered from 1: goto to a frame below 1 goes to frame 1 (gotoAndPlay(0) restarts),
//   above totalFrames to the last frame.
// - Each frame holds at most one frame script (a new one replaces the old); entering a frame, by
//   playing or by goto, runs it with a CEvent whose target is the clip.
// - A playing clip moves one frame per engine frame (driven by its MovieClipBehaviour); after its
//   last frame it goes back to frame 1 and plays on, as a timeline loops. Child clips play with it.
// - A child asked for by name (getChildByName) that the clip does not have yet is made then: a
//   MovieClip, which serves for a DisplayObject too, so both lookups of one name give one object.
using System;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.swf;
using UnityEngine;

namespace pumpkin
{
    /// <summary>The stand-in's timeline rule (see pumpkin.display.MovieClip).</summary>
    public static class SwfTimeline
    {
        public static int FramesPerLabel = 10;
    }
}

namespace pumpkin.display
{
    public class DisplayObject
    {
        public string name;
        public float x;
        public float y;
        public float scaleX = 1f;
        public DisplayObjectContainer parent;
    }

    public class DisplayObjectContainer : DisplayObject
    {
        readonly List<DisplayObject> m_Children = new List<DisplayObject>();
        internal List<DisplayObject> children { get { return m_Children; } }

        public DisplayObject addChild(DisplayObject child)
        {
            child.parent?.m_Children.Remove(child);
            m_Children.Add(child);
            child.parent = this;
            return child;
        }

        public T getChildByName<T>(string childName) where T : DisplayObject
        {
            DisplayObject found = m_Children.Find(c => c.name == childName);
            if (found == null)
            {
                found = typeof(T).IsAssignableFrom(typeof(MovieClip)) ? new MovieClip() : (DisplayObject)Activator.CreateInstance(typeof(T));
                found.name = childName;
                addChild(found);
            }
            return found as T;
        }
    }

    /// <summary>What a Sprite shows: a rectangle of a material's texture (uv in 0..1), at a place and size, with an alpha.</summary>
    public class Graphics
    {
        public Material material;
        public Rect uv;
        public Rect rect;
        public float alpha;

        public void clear()
        {
            material = null;
            uv = rect = new Rect(0f, 0f, 0f, 0f);
            alpha = 0f;
        }

        public void drawRectUV(Material mat, Rect uvRect, Rect place, float a)
        {
            material = mat;
            uv = uvRect;
            rect = place;
            alpha = a;
        }
    }

    public class Sprite : DisplayObjectContainer
    {
        public readonly Graphics graphics = new Graphics();
    }

    /// <summary>The top of a display tree, shown by a component (host).</summary>
    public class Stage : DisplayObjectContainer
    {
        public Component host;
    }

    public class MovieClip : Sprite
    {
        readonly List<string> m_Labels = new List<string>();
        readonly Dictionary<int, MovieClipPlayer.FrameCallback> m_Scripts = new Dictionary<int, MovieClipPlayer.FrameCallback>();
        int m_Frame = 1;
        bool m_Playing = true;

        public int currentFrame { get { return m_Frame; } }
        public int totalFrames { get { return SwfTimeline.FramesPerLabel * (1 + m_Labels.Count); } }

        int LabelFrame(string label)
        {
            int i = m_Labels.IndexOf(label);
            if (i < 0) { m_Labels.Add(label); i = m_Labels.Count - 1; }
            return SwfTimeline.FramesPerLabel * (i + 1) + 1;
        }

        public void addFrameScript(string label, MovieClipPlayer.FrameCallback callback) { addFrameScript(LabelFrame(label), callback); }

        public void addFrameScript(int frame, MovieClipPlayer.FrameCallback callback) { m_Scripts[frame] = callback; }

        public void gotoAndPlay(int frame) { m_Playing = true; Enter(frame); }

        public void gotoAndStop(int frame) { m_Playing = false; Enter(frame); }

        void Enter(int frame)
        {
            m_Frame = Math.Max(1, Math.Min(frame, totalFrames));
            if (m_Scripts.TryGetValue(m_Frame, out MovieClipPlayer.FrameCallback script) && script != null)
                script(new CEvent(CEvent.FRAME_SCRIPT, this));
        }

        /// <summary>One engine frame: a playing clip enters its next frame (after the last: frame 1); its child clips follow.</summary>
        internal void Advance()
        {
            if (m_Playing) Enter(m_Frame >= totalFrames ? 1 : m_Frame + 1);
            foreach (DisplayObject child in children.ToArray())
                (child as MovieClip)?.Advance();
        }
    }
}
