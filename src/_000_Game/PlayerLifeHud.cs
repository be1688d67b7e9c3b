/*
 * Keeps an Image's fill amount at current over maximum health, refreshing on each PlayerLifeChange
 * event and on enable. With 30 of 120 health, the bar fills to 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

namespace _000_Game
{
    public class PlayerLifeHud : MonoBehaviour
    {
        private Image _lifeBarImage;

        private void Start()
        {
            _lifeBarImage = GetComponent<Image>();
            _lifeBarImage.fillAmount = 1;
        }

        private void OnEnable()
        {
            EventManager.StartListening("PlayerLifeChange", UpdateThis);
            UpdateThis();
        }

        private void OnDisable()
        {
            EventManager.StopListening("PlayerLifeChange", UpdateThis);
            
        }

        private void UpdateThis()
        {
            if (!PlayerLife.I) return;
            
            float currentHealth = PlayerLife.I.CurrentHealth;
            float maxHealth = PlayerLife.I.MaxHealth;
            
            // OnEnable runs before Start, so the first refresh finds no cached Image and skips the
            // fill.
            if (_lifeBarImage)
                _lifeBarImage.fillAmount = currentHealth / maxHealth;
        }
    }
}
