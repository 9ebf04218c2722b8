// Stand-in for NGUI's UIDrawCall: only its Clipping kinds, which panels keep; no draw call is made.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}
