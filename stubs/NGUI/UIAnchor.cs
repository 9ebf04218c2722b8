// Stand-in for NGUI's UIAnchor: marks an object of the UI tree that NGUI keeps at a side of the
// screen. The project only looks anchors up (NGUITools.FindActive) to hang objects under them, so
// it carries no placement of its own here.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
