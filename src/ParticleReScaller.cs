using UnityEngine;

/// <summary>
/// Reapplies uniform scale to this particle system and its parent every frame, so inspector or
/// slider edits show up live.
/// </summary>
public class ParticleReScaller : MonoBehaviour
{
    ParticleSystem ps;
    public ParticleSystemScalingMode scaleMode;
    public float sliderValue = 1;
    public float parentSliderValue = 1;
    // Start is called before the first frame update
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        ps.transform.localScale = new Vector3(sliderValue, sliderValue, sliderValue);
        if(ps.transform.parent != null)
        {
            ps.transform.parent.localScale = new Vector3(parentSliderValue, parentSliderValue, parentSliderValue);
        }
        var main = ps.main;
        // main is a struct handle; assigning through the copy still writes to the system.
        main.scalingMode = scaleMode;
    }
}
