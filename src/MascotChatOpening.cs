using UnityEngine;
using TMPro;

public class MascotChatOpening : MonoBehaviour
{
    public string[] chatKeys; //keys for the texts to be talked
    public MascotSys mascotSystem; //needed for talking and voice playing        
    /// <summary>
    /// index must be within chatKeys. Each call restarts the mascot's typing from the first letter.
    /// </summary>
    public void PlayChat(int index)
    {
        string fmodKey = "";
        string newTextToTalk = StringMap.GetText(chatKeys[index], out fmodKey);

        // Prepare OpeningMascot For New Speech
        mascotSystem.TalkAgain(newTextToTalk, fmodKey);
    }
}
