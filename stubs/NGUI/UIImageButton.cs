// Stand-in for NGUI's UIImageButton: a button that swaps its sprite's name for the normal, hover
// and pressed states.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    [SerializeField] UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;

    void Awake() { if (target == null) target = GetComponentInChildren<UISprite>(); }
    void OnEnable() { SetSprite(normalSprite); }
    void OnHover(bool isOver) { if (enabled) SetSprite(isOver ? hoverSprite : normalSprite); }
    void OnPress(bool pressed) { if (enabled) SetSprite(pressed ? pressedSprite : normalSprite); }

    void SetSprite(string name)
    {
        if (target != null && !string.IsNullOrEmpty(name)) target.spriteName = name;
    }
}
