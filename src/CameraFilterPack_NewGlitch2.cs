/*
 * Post-processing glitch effect that blits each rendered frame through a material built from a
 * shader found by name in Start, passing time, speed, red fade and screen resolution as shader
 * parameters. Without the shader the image is copied through unchanged, and disabling the
 * component destroys the material, which the property rebuilds on its next use.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Camera Filter Pack/Glitch/NewGlitch2")]
public class CameraFilterPack_NewGlitch2 : MonoBehaviour
{

	#region Variables

	public Shader SCShader;
	float TimeX = 1.0f;
	private Material SCMaterial;
	[Range(0.0f, 1.0f)]
	public float __Speed = 1.0f;
	[Range(0.0f, 1.0f)]
	public float _RedFade = 1.0f;
	#endregion

	#region Properties
	Material material
	{
		get
		{
			if (SCMaterial == null)
			{
				SCMaterial = new Material(SCShader);
				// HideAndDontSave keeps the material out of the scene and out of saved data, so
				// OnDisable frees it explicitly.
				SCMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return SCMaterial;
		}
	}

	#endregion

	// Start
	void Start()
	{
		SCShader = Shader.Find("CameraFilterPack/CameraFilterPack_NewGlitch2");
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}
	}

	void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
	{
		if (SCShader != null)
		{
			TimeX += Time.deltaTime;
			// The accumulated time goes back to 0 once it passes 100 seconds.
			if (TimeX > 100) TimeX = 0;
			material.SetFloat("_TimeX", TimeX);
			material.SetFloat("_Speed", __Speed);
			material.SetFloat("RedFade", _RedFade);
			material.SetVector("_ScreenResolution", new Vector4(sourceTexture.width, sourceTexture.height, 0.0f, 0.0f));
			Graphics.Blit(sourceTexture, destTexture, material);
		}
		else
		{
			Graphics.Blit(sourceTexture, destTexture);
		}
	}
	// Update
	void Update()
	{

	}

	// OnDisable
	void OnDisable()
	{
		if (SCMaterial)
		{
			DestroyImmediate(SCMaterial);
		}

	}
}
