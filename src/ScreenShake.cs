/*
 * Jitters a transform's position and rotation every frame by an amount that starts at a set
 * intensity and drops by shakeDecay each frame until it is no longer positive. Both overloads do
 * the same work, and the first one starts at 0.3. The state lives in static fields, so shakes
 * running at the same time share one intensity and origin. isShaking is set true when a shake
 * starts and false when any loop ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenShake : MonoBehaviour {
    private static float shakeDecay = 0.002f;
    public static bool isShaking = false;
    static Vector3 originPosition;
    static Quaternion originRotation;
    static float shakeIntensity;
 
    public static IEnumerator Shake (Transform t) {
        isShaking=true;
        originPosition = t.position;
        originRotation = t.rotation;
        shakeIntensity = 0.3f;
 
        // Starting at 0.3 with a decay of 0.002, the loop runs 150 frames, and each yield return
        // false waits one frame.
        while (shakeIntensity > 0) {
            t.position = originPosition + Random.insideUnitSphere * shakeIntensity;
            t.rotation = new Quaternion(
                originRotation.x + Random.Range (-shakeIntensity, shakeIntensity) * .2f,
                originRotation.y + Random.Range (-shakeIntensity, shakeIntensity) * .2f,
                originRotation.z + Random.Range (-shakeIntensity, shakeIntensity) * .2f,
                originRotation.w + Random.Range (-shakeIntensity, shakeIntensity) * .2f);
            shakeIntensity -= shakeDecay;
            yield return false;
        }
        isShaking=false;
    }
 
    /// <summary>
    /// With i at zero or below, the loop is skipped and isShaking goes back to false at once.
    /// </summary>
    public static IEnumerator Shake (Transform t,float i) {
        isShaking=true;
        originPosition = t.position;
        originRotation = t.rotation;
        shakeIntensity = i;
 
        while (shakeIntensity > 0) {
            t.position = originPosition + Random.insideUnitSphere * shakeIntensity;
            t.rotation = new Quaternion(
                originRotation.x + Random.Range (-shakeIntensity, shakeIntensity) * .2f,
                originRotation.y + Random.Range (-shakeIntensity, shakeIntensity) * .2f,
                originRotation.z + Random.Range (-shakeIntensity, shakeIntensity) * .2f,
                originRotation.w + Random.Range (-shakeIntensity, shakeIntensity) * .2f);
            shakeIntensity -= shakeDecay;
            yield return false;
        }
        isShaking=false;
    }
}
