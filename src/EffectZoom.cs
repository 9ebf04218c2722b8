/*
 * Plays a one-shot sprite animation and destroys its own GameObject when the animation reports it
 * has finished.
 */
using UnityEngine;

public class EffectZoom : MonoBehaviour
{
  #region SerializeField
  public UISpriteAnimationInstant SprAnimInstant;
  #endregion

  // Use this for initialization
  void Start()
  {
    SprAnimInstant.OnFinished = EndSprAnimInstant;
  }

  void EndSprAnimInstant()
  {
    Destroy(gameObject);
  }
}
