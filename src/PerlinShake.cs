/*
 * Shakes the main camera with two-axis Perlin noise for duration seconds, then puts it back where
 * it started. PlayShake may be called while a shake is running: it stops that coroutine and
 * restores the saved rest position first, so the new shake does not start from an offset. Setting
 * test triggers one shake on the next Update.
 */
using UnityEngine;
using System.Collections;

public class PerlinShake : MonoBehaviour
{

    public float magnitude = 0.1f;
    public float speed = 1;
    public float duration = 0.5f;
    public bool isAutoStart = false;
    public bool test = false;

    private bool isShaking = false;
    private Vector3 restCamPos;

	// Use this for initialization
	void Start () {
	    if(isAutoStart)
        {
            PlayShake();
        }
	}

    public void PlayShake()
    {
        StopAllCoroutines(); 
        if (isShaking)
        {
            Camera.main.transform.position = restCamPos;
        }
        StartCoroutine("Shake");
    }

    void Update()
    {
        if(test)
        {
            test = false;
            PlayShake();
        }
    }
       
    IEnumerator Shake()
    {
        float elapsed = 0.0f;
        Vector3 originalCamPos = Camera.main.transform.position;
        restCamPos = originalCamPos;
        isShaking = true;
        // A random start point makes each shake sample a different stretch of the noise.
        float randomStart = BattleRandom.CommonRange(-1000f, 1000f);
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / duration;
            // The damper stays 1 for the first half and then falls linearly to 0; at 75% complete
            // it is 1 - 0.5 = 0.5.
            float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f); 
            float alpha = randomStart + speed * percentComplete;
            float x = Mathf.PerlinNoise(alpha, 0.0f) * 2.0f - 1.0f;
            float y = Mathf.PerlinNoise(0.0f, alpha) * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;
            Camera.main.transform.position = originalCamPos + new Vector3(x, y, 0);
            yield return null;
        }
        Camera.main.transform.position = originalCamPos;
        isShaking = false;
    }
}
