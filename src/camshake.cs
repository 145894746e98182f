/*
 * Shake runs as a coroutine: each frame it jitters the local position by up to magnitude on x and
 * y until duration has passed, then returns to the local origin.
 */
using System.Collections;
using UnityEngine;

public class camshake : MonoBehaviour
{
    public IEnumerator Shake(float duration, float magnitude)
    {
        var timeCheckd = 0f;
        while (timeCheckd < duration)
        {
            var x = Random.Range(-1f, 1f) * magnitude;
            var y = Random.Range(-1f, 1f) * magnitude;

            transform.localPosition = new Vector3(x, y, 0);

            timeCheckd += Time.deltaTime;

            yield return null;
        }

        transform.localPosition = new Vector3(0, 0, 0);
    }
}
