/*
 * A UI card that shows a vote share on a slider and as a whole-percent label. It also holds one
 * cloned prefab inside its slot. Placing a new prefab first resets the card, so the slot never
 * keeps an earlier clone. The description text is taken from the clone's BaseShopButton when both
 * exist.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CardItem : MonoBehaviour
{
    [SerializeField]
    private Slider votePercentageView;

    [SerializeField]
    private GameObject slotReference;

    [SerializeField]
    private TextMeshProUGUI text;

    [SerializeField]
    private Vector3 defaultScale;

    public Text descriptionText;

    public void SetPercentage(float value)
    {
        votePercentageView.value = value;
        // P0 multiplies by 100 with no decimals, so 0.25 is shown as 25 percent.
        text.text = string.Format("{0:P0}", value);
    }

    public void PlaceSlotImage(GameObject gameObject)
    {
        ResetCard();
        var result = Instantiate(gameObject, slotReference.transform);
        // Position and scale are forced, so the clone sits at the slot's anchor at defaultScale
        // whatever the prefab had.
        result.transform.rotation = new Quaternion(0, 0, 0, 0);
        result.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        result.transform.localScale = this.defaultScale;
        if (descriptionText)
        {
            descriptionText.text = "";
            var boolSh = result.GetComponent<BaseShopButton>();
            if (boolSh)
            {
                descriptionText.text = boolSh.GetText(" - ");
            }
        }
    }

    public void ResetCard()
    {
        SetPercentage(0);
        // Destroy is deferred to the end of the frame, so childCount stays stable while this loop
        // walks the children.
        for (var i = 0; i < slotReference.transform.childCount; i++)
        {
            Destroy(slotReference.transform.GetChild(i).gameObject);
        }
    }
}
