/*
 * Tracks the slide-in state of one tutorial object. liveTime runs from 0 (hidden position) to 1
 * (original position) at 6 per second, so a full slide takes about a sixth of a second.
 */
using UnityEngine;

[System.Serializable]
public class TutorialDataHelp
{
    public float liveTime = 0;
    public bool isOn = false;
    public Transform transform;
    public string name = "";
    public Vector3 originalPos = Vector3.zero;
    public float val = 1;
    public bool upperOne = false;


	public TutorialDataHelp(GameObject gameObject)
    {
        name = gameObject.name;
        originalPos = gameObject.transform.localPosition;
        transform = gameObject.transform;

        // Objects placed above their parent's origin flip the offset, moving their hidden point
        // 350,000 units up instead of 350 down.
        if (originalPos.y > 0)
        {
            
        
            val = -1000;
            upperOne = true;
         
        }

       

    }

    Vector3 HiddenPos()
    {
        return originalPos + (Vector3.down * 350 * val);
    }

    public void SetOn(bool newState)
    {
        isOn = newState;
        if (isOn)
            transform.gameObject.SetActive(true);
    }

    public float Update()
    {
        if (!isOn && liveTime > 0)
        {
            liveTime -= Time.deltaTime * 6;
            transform.localPosition = Vector3.Lerp(HiddenPos(), originalPos, liveTime);
            // Deactivated once fully slid out; SetOn(true) reactivates it.
            if (liveTime <= 0)
            {
                transform.gameObject.SetActive(false);
            }
        }
        else if (isOn)
        {
            liveTime += Time.deltaTime * 6;
            if (liveTime > 1)
                liveTime = 1;
            transform.localPosition = Vector3.Lerp(HiddenPos(), originalPos, liveTime);
        }
        // Upper objects report 0, so they never move InstructionTexts' top bar.
        if (upperOne)
        {
            return 0;
        }
        return liveTime;
    }
}
