/*
 * Flips currGameObject between active and inactive each time thisButton is pressed, or when
 * ToggleOnOff is called from elsewhere.
 */
using UnityEngine;

public class ToggleOnOffOnKeyDown : MonoBehaviour
{
    public KeyCode thisButton;

    public GameObject currGameObject;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(thisButton))
        {
            ToggleOnOff();
        }
    }

    public void ToggleOnOff()
    {
        if (currGameObject.activeSelf)
        {
            currGameObject.SetActive(false);
        }

        else
        {
            currGameObject.SetActive(true);
        }
    }
}
