// Stand-in for NGUI's UIPanel: the container that would batch its widgets into draw calls. It
// keeps its alpha and clipping; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}
