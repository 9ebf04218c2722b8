// Stand-in for NGUI's UIFont: a bitmap font that labels refer to. Labels measure their text with
// a fixed advance (half the size for narrow, whole size for wide characters); no glyph is kept.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
