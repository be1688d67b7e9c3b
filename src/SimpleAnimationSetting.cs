/*
 * Steps through a serialized list of Animator trigger names, firing the next one each time the 1
 * key is pressed and wrapping back to the first.
 */
using UnityEngine;

public class SimpleAnimationSetting : MonoBehaviour
{

    [SerializeField]
    string[] _arrTriggers;
    int _triggerIndex;
    Animator _anim;

    void Awake()
    {
        // The Animator must sit on this same GameObject; it is looked up once here.
        _anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (Input.GetKeyDown (KeyCode.Alpha1))
        {
            PlayAnimTrigger(_arrTriggers[_triggerIndex]);
            _triggerIndex++;
            // With three triggers, successive presses fire indices 0, 1, 2 and then 0 again.
            if (_triggerIndex >= _arrTriggers.Length)
            {
                _triggerIndex = 0; 
            }
        }
    }

    void PlayAnimTrigger(string s)
    {
        _anim.SetTrigger(s);
    }

    void PlayAnimBool(string boolName, bool boolValue)
    {
        _anim.SetBool(boolName, boolValue);
    }
    
}
