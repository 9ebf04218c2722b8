// Stand-in for uniSWF's player side (pumpkin.swf): the frame-script delegate and MovieClipBehaviour, the
// component that shows a clip. The behaviour's clip sits on a Stage whose host is the behaviour, and
// plays one frame per engine frame (Update) while the behaviour is active. See Display.cs for the
// timeline rule.
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

namespace pumpkin.swf
{
    public class MovieClipPlayer
    {
        public delegate void FrameCallback(CEvent e);
    }

    public class MovieClipBehaviour : MonoBehaviour
    {
        MovieClip m_MovieClip;

        public MovieClip movieClip
        {
            get
            {
                if (m_MovieClip == null)
                {
                    var stage = new Stage { host = this };
                    m_MovieClip = new MovieClip();
                    stage.addChild(m_MovieClip);
                }
                return m_MovieClip;
            }
        }

        void Update()
        {
            movieClip.Advance();
        }
    }
}
