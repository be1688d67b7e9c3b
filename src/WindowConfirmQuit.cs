/*
 * Quits the application on request, logging the call first.
 */
using UnityEngine;

public class WindowConfirmQuit : BaseWindowUI
{
    public void QuitGame()
    {
        Debug.Log("Quit Game Call");
        Application.Quit();
    }
}
