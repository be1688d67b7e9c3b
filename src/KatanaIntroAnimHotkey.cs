using UnityEngine;

/// <summary>
/// Pressing P returns the intro animator to its pickup state.
/// </summary>
public class KatanaIntroAnimHotkey : MonoBehaviour
{
    Animator thisAnimator;

    // Start is called before the first frame update
    void Start()
    {
        thisAnimator = gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.P))
        {
            ResetAnimator();
        }
    }

    /// <summary>
    /// Both bools are cleared before the trigger so transitions that check them cannot fire.
    /// </summary>
    void ResetAnimator()
    {
        thisAnimator.SetBool("onBoomerang", false);
        thisAnimator.SetBool("_fastintro", false);
        thisAnimator.SetTrigger("GoPickup");
    }
}
