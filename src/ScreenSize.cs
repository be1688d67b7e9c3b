/*
 * Refreshes a TextMeshPro label about once per real second with the monitor resolution, the game
 * window size and the current weapon's sprite size.
 */
using UnityEngine;
using TMPro;

public class ScreenSize : MonoBehaviour {

    private TextMeshProUGUI _txt;

    private float _delay;

    void Start()
    {
        _txt = GetComponent<TextMeshProUGUI>();
    }
    
    void Update()
    {
        // Realtime ignores timeScale, so the label also updates while the game is paused.
        if (Time.realtimeSinceStartup >= _delay + 1f)
        {
            _delay = Time.realtimeSinceStartup;
            _txt.text = $"Monitor: {Screen.currentResolution}" +
                        $"\nGame: {Screen.width}x{Screen.height}" +
                        $"\n\nTex size: {TemporarySwitchWeapon.I.GetCurrentSpriteSize()}";
        }
    }
}
