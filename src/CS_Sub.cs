/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using FMODUnity;

public class CS_Sub : MonoBehaviour
{
    
}
