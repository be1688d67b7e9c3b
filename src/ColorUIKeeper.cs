using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ColorUIKeeper : MonoBehaviour
{
    public MaskableGraphic reference;
    MaskableGraphic own;
    private void Awake()
    {
        own = GetComponent<MaskableGraphic>();
    }

    void Update()
    {
    }
}
