using System.Collections;
using UnityEngine;

/// <summary>
/// On each ring's Dot, at the ring's centre; its child Empty marks the top of the ring, where the
/// gap (or the ring's base) sits before the Dot is turned.
/// </summary>
public class DotPosition : MonoBehaviourHelper
{
    public Transform dotTransform;

    public void DoPosition()
    {
        // At least 30 degrees from the top, so no gap starts under the ball.
        transform.eulerAngles = new Vector3(0, 0, Random.Range(30f, 330f));
        StartCoroutine(Grow(dotTransform, dotTransform.localScale, 0.2f));
    }

    IEnumerator Grow(Transform target, Vector3 scale, float duration)
    {
        float t = 0;
        target.localScale = Vector3.zero;
        while (t < duration)
        {
            yield return null;
            t += Time.deltaTime;
            target.localScale = scale * Mathf.Min(t / duration, 1f);
        }
    }

    public bool isLeftOfScreen()
    {
        float z = transform.eulerAngles.z;
        return z >= 0 && z < 180;
    }
}
