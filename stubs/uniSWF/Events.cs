// Stand-in for uniSWF's events (pumpkin.events): the event a clip hands to its frame scripts.
namespace pumpkin.events
{
    public class CEvent
    {
        /// <summary>Sent to a frame script when its clip enters that frame.</summary>
        public const string FRAME_SCRIPT = "frameScript";

        public string type;
        /// <summary>The clip that sent the event.</summary>
        public object target;

        public CEvent(string type, object target)
        {
            this.type = type;
            this.target = target;
        }
    }
}
