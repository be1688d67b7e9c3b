/*
 * Shows a pulsing prize marker on a menu image only while the sneaker, Oh-My-Gochi or sniper prize
 * it stands for is still to be earned. Visibility is decided on each enable from unlock state, and
 * Update then scales the object around its cached original size.
 */
using UnityEngine;
using UnityEngine.UI;

public class SneakerPrizeOnMenu : MonoBehaviour
{
    bool initialized;
    Vector3 scal;
    public int sneakerIndex=2;
    public bool hideBeforeFirstEndlessSneaker;
    bool showCondition;
    public bool hideBeforeFinish = true;
    public bool isOhmyGoshiActually;
    public bool isSniperActually;

    private void OnEnable()
    {
        if (!initialized)
        {
            initialized = true;
            scal = transform.localScale;
        }
        // With hideBeforeFinish set, nothing shows until shoe 1 is unlocked; the inner test hides
        // the marker once its prize is already owned.
        if (hideBeforeFinish && GameDataHelper.ShoeIsUnlocked(1) || !hideBeforeFinish)
        {
            if (!isSniperActually && (isOhmyGoshiActually || GameDataHelper.ShoeIsUnlocked(sneakerIndex)) && (!isOhmyGoshiActually || MadMulletCopTM.IsOhMyGochiEnabled()) && (!isSniperActually || !GameDataHelper.i.SniperIsUnlocked()))
            {
                showCondition = false;
            }
            else
            {
                showCondition = true;
            }
        } else { showCondition = false; }
        
        // A sniper marker ignores the result above and shows only while the sniper is still
        // locked.
        if (isSniperActually)
        {
            showCondition = !GameDataHelper.i.SniperIsUnlocked();
        }

        if (isSniperActually)
        {
            Debug.Log("SNIPER UNLOCKED: " + GameDataHelper.i.SniperIsUnlocked() + " showcondition: " + showCondition);
        }
        // This replaces every earlier result.
        if (hideBeforeFirstEndlessSneaker)
        {
            showCondition = GameDataHelper.ShowEndlessSneakersCondition() && !GameDataHelper.ShoeIsUnlocked(sneakerIndex);
        }
        Image img = GetComponent<Image>();
        if (img)
        {
            img.enabled = showCondition;
        }
    }
    // Update is called once per frame
    float val;
    void Update()
    {
        if (!showCondition) { return; }
        val += Time.unscaledDeltaTime*1.5f;
        // Scale swings between 0.7 and 0.9 of the cached size, on unscaled time so it keeps
        // pulsing while timeScale is 0.
        transform.localScale = scal*(0.8f + Mathf.Sin(val)*0.1f);
    }
}
