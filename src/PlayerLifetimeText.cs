using UnityEngine;
using TMPro;

public class PlayerLifetimeText : MonoBehaviour
{
    public TextMeshPro text;

    // Update is called once per frame
    void Update()
    {
        text.text = HudPhone.instance.GetHealthPercent();
    }
}
