/*
 * A PropertyAttribute that stores a label width, passed as an int and kept as a float.
 */
using UnityEngine;

public class FPD_WidthAttribute : PropertyAttribute
{
    public float LabelWidth;

    public FPD_WidthAttribute(int labelWidth)
    {
        LabelWidth = labelWidth;
    }
}
