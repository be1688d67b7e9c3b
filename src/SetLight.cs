/*
 * Flashes the attached Light briefly. SetLightOn scales the light's default intensity by a
 * screen-flash setting and turns it on, and Update counts down and turns it off.
 */
using UnityEngine;
using System.Collections;

public class SetLight : MonoBehaviour {

    [SerializeField]
    private float timeToDisable = 0.05f;

    private Light _light;
    private WaitForSeconds _wait = default;
    private Coroutine _coroutine = default;

    private bool nolightfound = false;

    private float lightDefaultIntensity;

    private bool initialized = false;

    private float timer = 0;

    void Awake() {
        boot();
    }

    private void boot() {
        // The guard lets SetLightOn run before Awake and still cache the light only once.
        if(initialized){return;}
        initialized = true;

        _light = GetComponent<Light>();
        // Without a Light, nolightfound makes every later SetLightOn do nothing.
        if(_light) {
            lightDefaultIntensity = _light.intensity;
        } else {
            nolightfound = true;
        }

        _wait = new WaitForSeconds(timeToDisable);
    }

    public void SetLightOn() {
        boot();
        if(nolightfound) {return;}
        // Calling again during a flash restarts the countdown.
        timer = timeToDisable;
        _light.intensity = lightDefaultIntensity * MadMulletCopTM.instance.GetPropertyFloat(MadMulletCopTM.PropertyType.screenFlashes);
        _light.enabled = true;
    }

    void Update() {
        if(timer > 0) {
            timer -= Time.deltaTime;
            // Example: with 0.05 s and 0.02 s frames the timer goes 0.03, 0.01, -0.01, so the
            // light turns off on the third frame.
            if(timer <= 0f) {
                _light.enabled = false;
            }
        }
    }

    private IEnumerator LightCoroutine() {
        _light.enabled = true;
        yield return _wait;
        _light.enabled = false; _coroutine = null;
    }

    private void StopLightCoroutine() {
        if(_coroutine == null) return;

        StopCoroutine(_coroutine);
        _coroutine = null;
    }
}
