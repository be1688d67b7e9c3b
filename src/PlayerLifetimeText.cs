using UnityEngine;
using TMPro;

public class PlayerLifetimeText : MonoBehaviour
{
    public TextMeshPro text;

    // Update is called once per frame
    void Update()
    {
        var livit = HudPhone.instance.GetHealthPercent();
        text.text = livit;
    }
}
