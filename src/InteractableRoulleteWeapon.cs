/*
 * A pickup that bobs upward and falls back, removes itself after 9 seconds, and shows its outline
 * while OnRollover keeps being called.
 */
using UnityEngine;
using cakeslice;

public class InteractableRoulleteWeapon : MonoBehaviour {

    public int weaponIndex = 3;
    public Sprite upgradedVer;
    public SpriteRenderer iconRenderer;
    public Outline outline;

    float rollovertimeout = 0;

	// Use this for initialization
	void Start () {
        outline.enabled = false;

        Destroy(gameObject, 9);
    }

    float jumpSpeed = 1.1f;

    
    // Update is called once per frame
    void Update () {
        transform.position += Vector3.up * jumpSpeed * Time.deltaTime;
        // Speed drops by 2 per second, so it rises for 0.55 seconds, about 0.3 units, then sinks.
        jumpSpeed -= Time.deltaTime * 2;

        if (rollovertimeout > 0)
        {
            rollovertimeout -= Time.deltaTime;
            if (rollovertimeout <= 0)
                outline.enabled = false;
        }
    }


    public void OnRollover()
    {
        // The outline turns off once 0.025 seconds pass without another call.
        rollovertimeout = .025f;
        outline.enabled = true;

    }

    internal string GetInteractionText()
    {
        return this.name;
    }
}
