/*
 * Each Shake overload starts an independent DoShake coroutine that runs on real time, so shakes
 * still play while timeScale is 0. Every frame the coroutine moves localPosition by a fresh random
 * offset, and the size of that offset fades out over the last quarter of the duration. At the end
 * the coroutine removes the last offset it applied.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{

    // How long the object should shake for.
    public float duration = 1.0f;
    public float magnitude = 2.5f;

    public void Shake() {
        StartCoroutine (DoShake (duration, magnitude));
    }

    public void Shake(float d) {
        StartCoroutine (DoShake (d, magnitude));
    }

    public void Shake(float d, float m) {
        StartCoroutine (DoShake (d, m));
    }

    IEnumerator DoShake(float duration, float magnitude)
    {
        float elapsed = 0.0f;

        Vector3 offset = Vector3.zero;

        // The loop ends on real time, while elapsed only drives the fade.
        float endShakeTime = Time.realtimeSinceStartup + duration;

        while (Time.realtimeSinceStartup < endShakeTime)
        {
            elapsed += Time.unscaledDeltaTime;          

            float percentComplete = elapsed / duration;         
            // The shake runs at full strength for the first 75%: percentComplete 0.5 gives 4*0.5-3
            // = -1, clamped to 0, so damper is 1; 0.875 gives damper 0.5; 1.0 gives damper 0.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            // Only this shake's own offset is swapped, so overlapping shakes add up and undo.
            transform.localPosition += new Vector3(x, y, 0) - offset;
            offset = new Vector3(x, y, 0);

            yield return null;
        }

        // Subtracting the last applied offset puts the transform back where it would be without
        // this shake.
        transform.localPosition -= offset;
    }
}
