/*
 * Switches the scene-wide fog on or off, TurnOn also applying fogColor when changeFogColor is set,
 * and turnOffOnDisable turns fog off when this component is disabled.
 */
using UnityEngine;

public class TurnFogOnOff : MonoBehaviour
{
    public Color fogColor = Color.black;
    public bool changeFogColor = true;
    public bool turnOffOnDisable;

    public void TurnOn()
    {
        RenderSettings.fog = true;

        if(changeFogColor == true)
        {
            RenderSettings.fogColor = fogColor;
        }
        
    }

    public void TurnOff()
    {
        RenderSettings.fog = false;
    }

    private void OnDisable()
    {
        if(turnOffOnDisable)
        {
            TurnOff();
        }
    }
}
