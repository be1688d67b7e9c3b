/*
 * Shows a named instruction message while something is inside this trigger. The message hides
 * after three seconds, on exit, when the player dies, or when the component is disabled or
 * destroyed. An attached, enabled IngameCutscene starts once, on the first entry. The override
 * flag lets a collider that stays inside bring the message back after it timed out.
 */
using UnityEngine;

public class TutorialMessageTrigger : MonoBehaviour
{
    public string tutorialMessageName = "";
    bool showing;
    bool usesCutscene = false;
    public bool override3SecondsRule = false;
    IngameCutscene cutscene;
    /// <summary>
    /// Re-arms the one-shot cutscene flag, but only when the cutscene component exists and is
    /// enabled.
    /// </summary>
    public void DumbReset()
    {
        if (cutscene && cutscene.enabled)
        {
            usesCutscene = true;
        }
    }
    private void Awake()
    {
        cutscene = GetComponent<IngameCutscene>();
        DumbReset();
    }
    private void Update()
    {
        if (showing)
        {
            if (MainPlayer.instance && !MainPlayer.instance.IsAlive())
            {
                HideMessageAtAll();
            }
            // Entry sets lifetime to 3. When it counts down to zero, OnTriggerExit is called with
            // a null collider, which only hides the message.
            if (lifetime > 0)
            {
                lifetime -= Time.deltaTime;
                if (lifetime <= 0f)
                {
                    OnTriggerExit(null);
                }
            }
        }
    }

    float lifetime = 0f;
    private void OnTriggerEnter(Collider other)
    {
        // Any entering collider restarts the three-second timer, since the other collider is not
        // checked.
        lifetime = 3;
        InstructionTexts.instance.ShowMessage(tutorialMessageName, true);
        showing = true;
        
        if (usesCutscene)
        {
            // The flag is cleared before starting so that later entries do not replay the
            // cutscene.
            usesCutscene = false;
            cutscene.InitCutscene(0);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        InstructionTexts.instance.ShowMessage(tutorialMessageName, false);
        showing = false;
    }
    private void OnTriggerStay(Collider other)
    {
        // Without the override, a collider still inside after the timeout sees nothing until it
        // leaves and enters again.
        if (override3SecondsRule && !showing)
        {
            OnTriggerEnter(other);
        }
    }

    private void OnDisable()
    {
        HideMessageAtAll();
    }
    private void OnDestroy()
    {
        if (showing)
        {
            InstructionTexts.instance.ShowMessage(tutorialMessageName, false);
            showing = false;
        }
    }

    public void ForceDisableThisTut()
    {
        HideMessageAtAll();
        Collider col = GetComponent<Collider>();
        if (col)
        {
            col.enabled = false;
        }
    }
    private void HideMessageAtAll()
    {
        // The null check lets this run when no InstructionTexts instance exists, and showing is
        // cleared either way.
        if (InstructionTexts.instance)
        {
            InstructionTexts.instance.ShowMessage(tutorialMessageName, false);
        }
        showing = false;
    }
}
