using UnityEngine;

/// <summary>
/// Exposes SetOn and SetOff so events can drive the animator bool named in boolName.
/// </summary>
public class SetAnimatorBool : MonoBehaviour
{
    Animator thisAnimator;
    [SerializeField]
    string boolName;
    // Start is called before the first frame update
    void Start()
    {
        thisAnimator = GetComponent<Animator>();
    }

    public void SetOn()
    {
        thisAnimator.SetBool(boolName, true);
    }

    public void SetOff()
    {
        thisAnimator.SetBool(boolName, false);
    }
}
