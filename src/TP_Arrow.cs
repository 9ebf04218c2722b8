/*
 * Places an arrow at a position and Z rotation, 6 units along -z, and loops its SprAnim animation
 * with a pause. After the last frame, the sprite is hidden for half a second, then shown and
 * restarted.
 */
using UnityEngine;
using System.Collections;

public class TP_Arrow : MonoBehaviour
{
    const float c_fRewindDelay = 0.5f;

    Transform m_SprAnim;

    float fRewindTime;

	public void SetPosAndRot(Vector3 Position, float fRotZ)
    {
        this.transform.localPosition = Vector3.back*6f + Position;
        this.transform.localRotation = Quaternion.Euler(0f, 0f, fRotZ);
        m_SprAnim = this.transform.Find("SprAnim");
        UIPauseSpriteAnimation pSprAnim = m_SprAnim.GetComponent<UIPauseSpriteAnimation>();
        if (pSprAnim != null)
        {
            pSprAnim.Reset();
            pSprAnim.SetActionLastIndex(EndActionLastIndex);
        }
	}

    private void EndActionLastIndex()
    {
        StartCoroutine(RewindSprAnim());
    }

    /// <summary>
    /// Hides the sprite for at least one frame, and until deltaTime adds up to c_fRewindDelay. It
    /// then shows the sprite and resets the animation, which reaches its last frame again and
    /// repeats the cycle.
    /// </summary>
    IEnumerator RewindSprAnim()
    {
        fRewindTime = 0f;
        m_SprAnim.GetComponent<UISprite>().enabled = false;
        yield return null;

        while (fRewindTime < c_fRewindDelay)
        {
            fRewindTime += Time.deltaTime;
            yield return null;
        }
        m_SprAnim.GetComponent<UISprite>().enabled = true;
        UIPauseSpriteAnimation PauseSprAnim = m_SprAnim.GetComponent<UIPauseSpriteAnimation>();
        if (PauseSprAnim != null)
        {
            PauseSprAnim.Reset();
        }
    }
}
