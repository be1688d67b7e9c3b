/*
 * Multiplies the start size of each particle system on this object's direct children by scaleSize
 * whenever setChanges is ticked, including in edit mode; the object's own system is not scaled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleRescaller2 : MonoBehaviour
{
    [SerializeField]
    ParticleSystem thisParticle;
    ParticleSystem[] childParticles;
    [SerializeField]
    float scaleSize;
    public bool setChanges;

    // Start is called before the first frame update
    void Start()
    {
        thisParticle = gameObject.GetComponent<ParticleSystem>();

        childParticles = new ParticleSystem[thisParticle.transform.childCount];
        print(childParticles.Length);

        for(int i = 0; i < childParticles.Length; i++)
        {
            childParticles[i] = thisParticle.transform.GetChild(i).GetComponent<ParticleSystem>();
        }
    }

    void SetParticleScale()
    {
        for (int i = 0; i < childParticles.Length; i++)
        {
            childParticles[i].startSize *= scaleSize;
        }
    }
    // Update is called once per frame
    void Update()
    {

        if(setChanges)
        {
            SetParticleScale();
            // Clearing the flag limits the scaling to once per tick, but ticks compound: two ticks
            // with scaleSize 2 make sizes four times larger.
            setChanges = false;
        }

    }
}
