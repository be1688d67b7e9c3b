using UnityEngine;

public class CutsceneElement : MonoBehaviour
{
    public CutsceneElement[] brothers;
    float lifetime;

    void Start()
    {
        
    }

    private void LateUpdate()
    {
        lifetime += Time.deltaTime;
    }

    internal virtual void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    internal virtual bool IsDone()
    {
        return false;
    }

    public bool ReadyToSkip()
    {
        return false;
    }

    internal virtual void SkipIt()
    {
        foreach (var item in brothers)
        {
            item.SkipIt();
        }
    }
}
