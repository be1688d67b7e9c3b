/*
 * On-screen debug console. A quote or backquote key toggles the panel that holds consoleText, and
 * CommitCommand turns the typed line into a SendMessage call on objectToSendMessageTo. Output
 * lines are appended to consoleText through the instance print or the static Print.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace pan
{
public class Console : MonoBehaviour
{
    public Text consoleText;
    public InputField inputField;
    public static Console instance;
    public GameObject objectToSendMessageTo;

    private void Awake()
    {
        // The last console to wake becomes the one Print writes to.
        instance = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Quote) || Input.GetKeyDown(KeyCode.DoubleQuote) || Input.GetKeyDown(KeyCode.BackQuote))
        {
            ToggleConsoleVisibility();
        }
    }

    private void ToggleConsoleVisibility()
    {
        // The panel is the parent of consoleText, and its own active flag decides the toggle.
        bool isPanelActive = !consoleText.transform.parent.gameObject.activeSelf;
        // Toggle the visibility of the entire console panel
        consoleText.transform.parent.gameObject.SetActive(isPanelActive);

        if (isPanelActive)
        {
            FocusOnInputField();
        }
    }

    void FocusOnInputField()
    {
        // Clearing first makes the field get a fresh selection even if it was already selected.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(inputField.gameObject);
    }

    public void CommitCommand()
    {
        if(!consoleText.transform.parent.gameObject.activeSelf || inputField.text == "") return;

        string value = inputField.text;
        // The first word names the method and the second is its string argument; later words are
        // dropped. For example, "SetSpeed 5 fast" calls SetSpeed("5").
        string[] pair = inputField.text.Split(' ');

        if (objectToSendMessageTo != null)
        {
            try
            {
                if (pair.Length > 1)
                {
                    objectToSendMessageTo.SendMessage(pair[0], pair[1]);
                }
                else
                {
                    if (pair.Length == 1)
                    {
                        objectToSendMessageTo.SendMessage(pair[0]);
                    }
                    else
                    {
                        objectToSendMessageTo.SendMessage(value);
                    }
                }
            }
            catch
            {
                // This print is the class's own instance method, so the line goes to the on-screen
                // console.
                print("Message " + pair[0] + " not recognized, or anything like that");
            }
        }
        else
        {
            print("No object to send message to...");
        }

        inputField.text = "";
        FocusOnInputField();
    }

    internal static void Print(string v)
    {
        // With no console in the scene, output falls back to the Unity log.
        if(instance == null) 
        {
            Debug.Log("Console: " + v);
            return;
        }

        instance.print(v);
    }

    public void print(string text)
    {
        consoleText.text += "\n" + text;
    }
}
}
