/*
 * Checks whether an Animator's controller declares a parameter with exactly this name, scanning
 * every parameter in order and returning false if none matches.
 */
using UnityEngine;

namespace _000_Game
{
    public class AnimatorParameterCheck : MonoBehaviour 
    {
        public static bool ContainsParam(Animator anim, string paramName)
        {
            foreach (AnimatorControllerParameter param in anim.parameters)
            {
                if (param.name == paramName)
                    return true;
            }
            return false;
        }
    }
}
