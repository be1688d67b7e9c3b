/*
 * Base for cutscene steps: Reset and Boot do nothing by default, and SkipAtOnce only logs, so
 * subclasses extend them.
 */
using UnityEngine;

public class CS_Base : MonoBehaviour
{
    public virtual void Reset()
    {

    }

    public virtual void Boot()
    {

    }

    public virtual void SkipAtOnce()
    {
        Debug.Log("skipping " + this.name + "!");
    }
}
