/*
 * Pistol that spreads its shots over several child weapon parts. Both fire methods share
 * nextFinger, which runs from 0 up to the number of parts. Each index fires that part, the index
 * equal to the count fires this pistol itself, and the following call wraps back to 0. With two
 * parts, shots go part 0, part 1, pistol, part 0. The string SetAnimatorTrigger and both
 * SetTrigger overloads are repeated on every non-null part.
 */
using UnityEngine;

public class GRI_Multi : GRI_Pistol
{
    public GRI_Base[] multiParts;

    private int nextFinger;

    public override void GRIOnEnable()
    {
        base.GRIOnEnable();
        foreach (GRI_Base part in multiParts)
        {
            if ((bool)part)
            {
                part.gameObject.SetActive(value: true);
            }
        }
    }

    internal override void SetFireAnimationC()
    {
        if (nextFinger < multiParts.Length)
        {
            multiParts[nextFinger].SetFireAnimationC();
        }
        else
        {
            base.SetFireAnimationC();
        }
        nextFinger++;
        if (nextFinger > multiParts.Length)
        {
            nextFinger = 0;
        }
    }

    internal override void SetFireAnimation()
    {
        if (nextFinger < multiParts.Length)
        {
            multiParts[nextFinger].SetFireAnimation();
        }
        else
        {
            base.SetFireAnimation();
        }
        nextFinger++;
        if (nextFinger > multiParts.Length)
        {
            nextFinger = 0;
        }
    }

    public override void SetAnimatorTrigger(string key)
    {
        base.SetAnimatorTrigger(key);
        foreach (GRI_Base part in multiParts)
        {
            if ((bool)part)
            {
                part.SetAnimatorTrigger(key);
            }
        }
    }

    public override void SetTrigger(string trigger)
    {
        base.SetTrigger(trigger);
        foreach (GRI_Base part in multiParts)
        {
            if ((bool)part)
            {
                part.SetTrigger(trigger);
            }
        }
    }

    public override void SetTrigger(int trigger)
    {
        base.SetTrigger(trigger);
        foreach (GRI_Base part in multiParts)
        {
            if ((bool)part)
            {
                part.SetTrigger(trigger);
            }
        }
    }
}
