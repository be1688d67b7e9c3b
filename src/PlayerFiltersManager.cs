/*
 * Keeps one shared instance that drives the camera filter components on its own GameObject:
 * saturation, manga, grayscale and broken glass. SetFiltersIntensity leaves the dreamworld state
 * and maps one intensity value onto saturation and manga fade. SetDreamworld switches the
 * dreamlandEffects behaviours on or off and lowers playerCamSat saturation.
 */
using UnityEngine;

public class PlayerFiltersManager : MonoBehaviour
{
    public static PlayerFiltersManager instance;
    private CameraFilterPack_Color_BrightContrastSaturation saturationFilter;
    private CameraFilterPack_Drawing_Manga manga;
    private CameraFilterPack_Color_GrayScale grayscale;
    private CameraFilterPack_TV_BrokenGlass brokenGlass;
    public float mangaEffectScale = 1f;
    private bool buut;

    public CameraFilterPack_Color_BrightContrastSaturation playerCamSat;

    private bool onDreamworld;
    public MonoBehaviour[] dreamlandEffects;

    internal void Initialize()
    {
        this.Awake();
    }

    void Awake()
    {
        // The buut flag lets Initialize run this before Unity's own Awake without repeating it; a
        // second copy disables itself and the first stays as instance.
        if (buut)
        {
            return;
        }
        buut = true;
        if (instance)
        {
            enabled = false;
            return;
        }
        instance = this;
        this.manga = GetComponent<CameraFilterPack_Drawing_Manga>();
        saturationFilter = GetComponent<CameraFilterPack_Color_BrightContrastSaturation>();
        brokenGlass = GetComponent<CameraFilterPack_TV_BrokenGlass>();
        grayscale = GetComponent<CameraFilterPack_Color_GrayScale>();
    }

    public static void SetFiltersIntensity(float intensity)
    {
        // Leaving dreamworld first switches off any dreamland effects before the new ratio is
        // applied.
        SetDreamworld(false);
        instance.SetFiltersRatio(intensity);
    }

    public void EnableBrokenGlass(bool enableIt)
    {
        brokenGlass.enabled = enableIt;
    }

    private void SetFiltersRatio(float intensity)
    {
        instance.playerCamSat.Saturation = 1f;
        saturationFilter.Saturation = intensity;
        // Intensity 1 gives full saturation and no manga; intensity 0.25 with scale 1 gives Fade
        // 0.75.
        manga.Fade = (1f - intensity) * mangaEffectScale;
    }

    internal static void SetDreamworld(bool v, float rat = 0.01f)
    {
        if (v)
        {
            if (rat != instance.playerCamSat.Saturation)
            {
                instance.playerCamSat.Saturation = rat;
            }
        }
        // Effects are toggled only when the state changes, so repeated calls with the same flag
        // leave the behaviours as they are.
        if (v != instance.onDreamworld)
        {
            instance.onDreamworld = v;
            if (v) instance.manga.Fade = 0f;
            foreach (var item in instance.dreamlandEffects)
            {
                item.enabled = v;
            }
        }
        
    }
}
