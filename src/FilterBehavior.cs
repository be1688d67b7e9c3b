/*
 * Base for camera image effects: Start turns the component off when no shader is set or it is
 * unsupported, and the material property builds one material from that shader on first use.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("")]
public class FilterBehavior : MonoBehaviour
{
    public Shader shader;

    protected virtual void Start()
    {
        if (!shader || !shader.isSupported)
        {
            enabled = false;
            return;
        }
    }

    Material _Material;
    protected Material material
    {
        get
        {
            if (_Material == null)
            {
                _Material = new Material(shader);
                // HideAndDontSave keeps the material out of the hierarchy and out of saved scenes,
                // so OnDisable has to destroy it itself.
                _Material.hideFlags = HideFlags.HideAndDontSave;
            }
            return _Material;
        }
    }

    protected virtual void OnDisable()
    {
        if (_Material)
        {
            DestroyImmediate(_Material);
        }
    }
}
