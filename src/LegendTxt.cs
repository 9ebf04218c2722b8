/*
 * Destroys its own GameObject as soon as it is disabled.
 */
using UnityEngine;

public class LegendTxt : MonoBehaviour
{
    private void OnDisable()
    {
        Destroy(gameObject);
    }
}
