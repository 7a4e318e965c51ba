/*
 * Jitters this transform's rotation after Shake is called, then restores it. Shake sets the timer
 * to intensity × deltaTime, and Update subtracts decay × deltaTime each frame. For example,
 * intensity 0.3 at deltaTime 0.02 gives a timer of 0.006. With decay 0.002 and the same frame
 * time, that lasts 150 frames.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour {

    private float shakeIntensity = .3f;
    private float shakeDecay = .002f;
    private float timer = 0;
    private Quaternion orgRotation;
    private bool shaking = false;
    private static ScreenShake instance;
    private Quaternion startRotation;

    [SerializeField] private float intensity = .05f;
    [SerializeField] private float decay = 0.0032f;

    // Update is called once per frame
    void Update()
    {
        if (timer > 0 && shaking) {
            // Each quaternion component moves by up to ±0.2 × intensity.
            transform.rotation = new Quaternion(orgRotation.x + Random.Range(-shakeIntensity, shakeIntensity) * .2f,
                orgRotation.y + Random.Range(-shakeIntensity, shakeIntensity) * .2f,
                orgRotation.z + Random.Range(-shakeIntensity, shakeIntensity) * .2f,
                orgRotation.w + Random.Range(-shakeIntensity, shakeIntensity) * .2f);
            timer -= shakeDecay * Time.deltaTime;
        }
        else if (shaking) {
            transform.rotation = startRotation;
            shaking = false;
        }
    }
    public void Shake(float intensity, float decay)
    {
        orgRotation = transform.rotation;
        shakeIntensity = intensity;
        shakeDecay = decay;
        timer = intensity * Time.deltaTime;
        // A repeat call during a shake restarts the timer but keeps the first saved rotation.
        if (shaking) { return; }
        startRotation = transform.rotation;
        shaking = true;
    }
}
