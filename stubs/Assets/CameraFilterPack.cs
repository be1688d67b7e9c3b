// Stand-in for the Camera Filter Pack asset's effects (global namespace): plain components keeping their settings;
// nothing is drawn.
using UnityEngine;

public class CameraFilterPack_Blur_Bloom : MonoBehaviour
{
}

public class CameraFilterPack_Blur_Focus : MonoBehaviour
{
}

public class CameraFilterPack_Color_BrightContrastSaturation : MonoBehaviour
{
    public float Brightness = 1f;
    public float Saturation = 1f;
    public float Contrast = 1f;
}

public class CameraFilterPack_Color_GrayScale : MonoBehaviour
{
}

public class CameraFilterPack_Colors_Adjust_PreFilters : MonoBehaviour
{
}

public class CameraFilterPack_Drawing_Manga : MonoBehaviour
{
    public float Fade = 1f;
}

public class CameraFilterPack_FX_Drunk : MonoBehaviour
{
}

public class CameraFilterPack_Glow_Glow_Color : MonoBehaviour
{
    public float Intensity = 1f;
}

public class CameraFilterPack_Lut_Simple : MonoBehaviour
{
}

public class CameraFilterPack_Real_VHS : MonoBehaviour
{
}

public class CameraFilterPack_TV_BrokenGlass : MonoBehaviour
{
}

public class CameraFilterPack_Vision_SniperScore : MonoBehaviour
{
    public float Fade = 1f;
}
