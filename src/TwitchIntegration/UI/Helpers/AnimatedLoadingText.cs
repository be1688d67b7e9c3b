/*
 * Animates a loading indicator by appending one character every interval seconds of unscaled time,
 * wrapping back to a single character once the text is longer than maxSize.
 */
using TMPro;
using UnityEngine;

namespace TwitchIntegration.UI.Helpers {
    public class AnimatedLoadingText : MonoBehaviour {

        [SerializeField]
        private TextMeshProUGUI text;

        [SerializeField]
        private float interval;

        [SerializeField]
        private char caracter;

        [SerializeField]
        private int maxSize;


        float time;

        void Start() {
            text.text = "";
        }


        void Update() {
            time += Time.unscaledDeltaTime;
            if (time >= interval) {
                time = 0;
                text.text += caracter;
                // For example, with maxSize 3 the text goes "", ".", "..", "...", and then "...."
                // is replaced by ".".
                if (text.text.Length > maxSize) {
                    text.text = caracter.ToString();
                }
            }
        }

    }
}
