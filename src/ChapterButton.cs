/*
 * Chapter menu entry that plays open or reset animations when its selection changes, and fades its
 * title in while selected and out otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterButton : MonoBehaviour {

    public Text titleName;
    internal bool isSelected;
    private CanvasGroup cv;
    private Animator a;

    // Use this for initialization
    void Awake () {
        a = GetComponent<Animator>();
        if(titleName) {
            cv = titleName.gameObject.GetComponent<CanvasGroup>();
            cv.alpha = 0;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (cv == null) return;
        float desiredGroupAlpha = cv.alpha;
        if (isSelected) {
            // The title fades in over half a second and out over a full second, clamped to 0..1.
            desiredGroupAlpha += Time.deltaTime * 2;
        }
        else {
            desiredGroupAlpha -= Time.deltaTime;
        }

        desiredGroupAlpha = Mathf.Clamp01(desiredGroupAlpha);
        cv.alpha = desiredGroupAlpha;

    }

    public void SetSelected(bool selected) {
        a = GetComponent<Animator>();
        bool change = (selected != isSelected);
        isSelected = selected;
        // Triggers fire only on an actual change, so repeated calls with the same value don't
        // restart the animation.
        if(change) {
            if(isSelected) {
                a.SetTrigger("open");
            }
            else {
                a.SetTrigger("reset");
            }
        }
    }

    internal void Reset() {
    }

    internal void SetSelected() {
    }
}
