using UnityEngine;
using UnityEngine.UI;

public class CumulativeShotHud : MonoBehaviour
{
    public GameObject[] incrementalHud;
    public string[] shotDegrees;
    public GameObject bar;
    public Text text;
    private void Update()
    {
        int c = WeaponShotgun.hardcodedCumulativeShots;

        if(c < 0 || c >= shotDegrees.Length)
        {
            text.text = "*";
        }
        else
        {
            if(c == shotDegrees.Length - 1)
            {
                text.text = StringMap.getText(shotDegrees[c]);
            }
            else
            {
                text.text = shotDegrees[c];
            }
        }
    }

}
