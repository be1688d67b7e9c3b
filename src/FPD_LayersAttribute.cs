/*
 * An empty PropertyAttribute subclass that carries no data, so it only marks a field.
 */
using UnityEngine;

public class FPD_LayersAttribute : PropertyAttribute
{

}
