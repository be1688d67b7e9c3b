// Stand-in for small asset-store components (KriptoFX blood settings, Cartoon FX translate, cakeslice outline, FIMSpace
// tail animator, light flicker scripts): plain components with the settings the game sets; nothing moves or draws.
using UnityEngine;

public class BFX_BloodSettings : MonoBehaviour
{
    public float GroundHeight;
    public float LightIntensityMultiplier = 1f;
}

public class CFX_Demo_Translate : MonoBehaviour
{
}

public class LightFlicker : MonoBehaviour
{
}

public class LightFlickerEffect : MonoBehaviour
{
}

namespace cakeslice
{
    public class Outline : MonoBehaviour
    {
        public int color;
    }
}

namespace FIMSpace.FTail
{
    public class TailAnimator2 : MonoBehaviour
    {
    }
}
