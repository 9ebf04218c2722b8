/*
 * Scrolls the sky texture sideways and spawns meteors at random. OnEnable reseeds the generator
 * and starts both coroutines. StartMove stops running coroutines first, so a repeated call does
 * not double the speed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkyPerformBehaviour : MonoBehaviour
{
    public UITexture m_SkyTexture;
    public List<MeteorPerformBehaviour> m_MeteorList;

    public float m_MovSkyPixelPerSec = 20f;
    public float m_MeteorGenInterval = 3f;
    public int m_MeteorGenPercent = 40;
    public int m_DoubleMeteorPercent = 25;

    void OnEnable()
    {
        var dt = System.DateTime.Now; // time 값이 불규칙해서...
        UnityEngine.Random.seed = dt.Millisecond + dt.Second;
        StartMove();
    }

    public void StartMove()
    {
        StopAllCoroutines();
        StartCoroutine(MoveRoutine());
        StartCoroutine(MeteorGenRoutine());
    }

    IEnumerator MoveRoutine()
    {
        while (true)
        {
            yield return null;

            var uvRect = m_SkyTexture.uvRect;
            // 20 / 1138 gives about 0.0176 UV per second; %= 1 wraps the offset.
            uvRect.x += (m_MovSkyPixelPerSec / 1138f) * Time.deltaTime;
            uvRect.x %= 1f;
            m_SkyTexture.uvRect = uvRect;
        }
    }

    IEnumerator MeteorGenRoutine()
    {
        while (true)
        {
            // Every 3 s there is a 40% chance of a spawn, and 25% of spawns release two meteors.
            yield return new WaitForSeconds(m_MeteorGenInterval);

            if (Util.CheckPercent(m_MeteorGenPercent))
                GenMeteor(Util.CheckPercent(m_DoubleMeteorPercent) ? 2 : 1);
        }
    }

    /// <summary>
    /// Starts up to cnt inactive meteors; if fewer are free, fewer start.
    /// </summary>
    void GenMeteor(int cnt)
    {
        foreach (var item in m_MeteorList)
        {
	        if (!item.gameObject.activeSelf)
	        {
	            item.Gen();

				if (--cnt <= 0)
	                return;
		    }
        }
    }
}
