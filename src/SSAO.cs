using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the material is marked DontSave and destroyed immediately.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class SSAO : MonoBehaviour {

	#region Public properties

	/// <summary>
	/// SSAO Shader
	/// </summary>
	public Shader ssaoShader;

	Shader m_shader;

	/// <summary>
	/// The camera on which the effect is attached to.
	/// </summary>
	Camera m_camera;

	/// <summary>
	/// The current SSAO post-processing material.
	/// </summary>
	Material m_material;

	/// <summary>
	/// Noise texture. Used to create normals.
	/// </summary>
	public Texture2D NoiseTexture;

	/// <summary>
	/// Bias. Used to remove selfshadowing noise.
	/// </summary>
	[Range(0.001f, 0.5f)]
	public float bias = 0.25f;
	
	/// <summary>
	/// Scale of hemisphere the normals are created in.
	/// </summary>
	[Range(0.01f, 3.0f)]
	public float scale = 1f;
	
	/// <summary>
	/// A multipler for the ambient occlusion.
	/// </summary>
	[Range(0.5f, 10.0f)]
	public float intensity = 2f;
	

	/// <summary>
	/// The radius of the area that's sampled.
	/// Higher radius makes larger affected area.
	/// </summary>
	[Range(0.001f, 1f)]
	public float radius = 0.45f;


	/// <summary>
	/// Gets the material.
	/// </summary>
	/// <value>The material.</value>
	public Material Material
	{
		get
		{
			// Created lazily on first use; ssaoShader must be assigned before this.
			if (m_material == null)
			{
				m_material = new Material(ssaoShader);
				// DontSave keeps the material out of the scene and avoids leaks in edit mode.
				m_material.hideFlags = HideFlags.DontSave;
			}

			return m_material;
		}
	}
	#endregion

	#region Unity functions

	/// <summary>
	/// Called at the start of the scene.
	/// </summary>
	void Start()
	{
		// Disable if we don't support image effects
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}

		// Disable if the shader can't run on the users graphics card
		if (!ssaoShader || !Material.shader.isSupported)
		{
			enabled = false;
			return;
		}
	}

	/// <summary>
	/// Standard Unity function.
	/// </summary>
	public void OnEnable()
	{
		// Fetch the camera component
		m_camera = GetComponent<Camera>();

		// Set the camera to render a depth texture
		m_camera.depthTextureMode |= DepthTextureMode.Depth;
		// The shader needs both depth and depth-normal textures from the camera.
		m_camera.depthTextureMode |= DepthTextureMode.DepthNormals;
	}

	/// <summary>
	/// Standard Unity function. Called when the effect is removed.
	/// </summary>
	public void OnDestroy()
	{
		// Destroy the material if we've got one.
		if (m_material)
		{
			DestroyImmediate(m_material);
		}
	}

	/// <summary>
	/// Called by the camera to apply the image effect.
	/// </summary>
	/// <param name="source">The source render texture.</param>
	/// <param name="destination">The destination render texture.</param>
	public void OnRenderImage(RenderTexture source, RenderTexture destination)
	{

		// Set the effect parameters which will be applied in the shader
		Material.SetMatrix("_ProjectionInverse", m_camera.projectionMatrix.inverse);
		Material.SetFloat("_Scale", scale);
		Material.SetFloat("_Intensity", intensity);
		Material.SetFloat("_Bias", bias);
		Material.SetFloat("_Radius", radius);
		Material.SetTexture("_NormalNoiseTex", NoiseTexture);
		// Falls back to size 1 when no noise texture is set, which avoids dividing by zero in the
		// shader.
		Material.SetFloat("_NoiseTextureSize", NoiseTexture == null ? 1 : NoiseTexture.width);

		// Blit the source texture, applying the shader on that
		Graphics.Blit(source, destination, Material, 0);
	}
	#endregion
}
