using UnityEngine;
using UnityEngine.Events;
using pan;

public class CutsceneMaster : MonoBehaviour
{
    public CutsceneElement[] parts;

    int currentScene;

    bool isPlaying;

    public UnityEvent onCutsceneEnd;
    public UnityEvent onCutsceneStart;
    void Start()
    {
        if (parts.Length > 0)
            ShowPart(0);
        onCutsceneStart.Invoke();
    }

    void ShowPart(int v)
    {
        parts[v].Show();
        currentScene = v;
        isPlaying = true;
    }

    private void Update()
    {
        if (isPlaying)
        {
            if (parts[currentScene].IsDone())
            {
                currentScene++;
                if (currentScene < parts.Length)
                {
                    ShowPart(currentScene);
                }
                else
                {
                    FinishPlay();
                }
            }
            else
            {
                if (SkipCondition())
                {
                    parts[currentScene].SkipIt();
                }
            }
        }
    }

    void FinishPlay()
    {
        isPlaying = false;
        if (onCutsceneEnd != null)
        {
            onCutsceneEnd.Invoke();
        }
    }
    bool SkipCondition()
    {
        return MadMulletCopTM.instance.PressedChatSkipButton();
    }
}
