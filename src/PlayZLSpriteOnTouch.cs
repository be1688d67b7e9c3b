/*
 * Plays zlSprite's animation each time the BreakableSwap on the same object raises its wasTouched
 * event.
 */
using UnityEngine;

public class PlayZLSpriteOnTouch : MonoBehaviour
{
    public ZLSprite43 zlSprite;
    void Start()
    {
        this.GetComponent<BreakableSwap>().wasTouched += new BreakableSwap.WasTouched(this.WasTouched);
    }

    private void WasTouched() {
        zlSprite.PlayAnimation();
    }

    void Update()
    {
        
    }
}
