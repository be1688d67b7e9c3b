/*
 * Shows the clothes manager's display name in this TextMeshPro text and hides the parent canvas
 * group when that name is empty.
 */
using _000_Game.Interface;
using TMPro;
using UnityEngine;

namespace _000_Game
{
    [RequireComponent(typeof(OnPlayerUpdate))]
    public class DisplayNameUpdate : MonoBehaviour, IUpdatePlayerAvatar
    {
        public void OnUpdateThis()
        {
            var name = PlayerClothesManager.instance.GetDisplayName();
            GetComponent<TMP_Text>().text = name;
            GetComponentInParent<CanvasGroup>().alpha = name == "" ? 0 : 1;
        }
    }
}
