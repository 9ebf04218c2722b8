/*
 * Flies one meteor diagonally and deactivates it at the end, so SkyPerformBehaviour can reuse
 * inactive meteors.
 */
using UnityEngine;

public class MeteorPerformBehaviour : MonoBehaviour
{
    public static float DefaultDuration = 1f;

    void Awake()
    {
        var tp = GetComponent<TweenPosition>();
        tp.onFinished = delegate(UITweener t) {
            gameObject.SetActive(false);
        };
    }

	public void Gen()
    {
        float scale = Random.Range(0.1f, 1f);
        transform.localScale = new Vector3(scale, scale, 1f);

        TweenPosition tp = GetComponent<TweenPosition>();
        tp.from.x = Random.Range(0f, 1138f);
        // Horizontal travel equals vertical travel, giving a 45-degree path.
        tp.to.x = tp.from.x + (tp.to.y - tp.from.y);

        // Smaller meteors move slower: scale 0.5 takes 2 seconds.
        tp.duration = DefaultDuration / scale;
        transform.localPosition = tp.from;
        gameObject.SetActive(true);

        tp.Reset();
        tp.Play(true);
    }
}
