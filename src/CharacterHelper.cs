/*
 * Empty component with no members; attaching it adds no behaviour.
 */
using JetBrains.Annotations;
using UnityEngine;

public class CharacterHelper : MonoBehaviour
{
}
