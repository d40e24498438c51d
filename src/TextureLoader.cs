using UnityEngine;

/// <summary>
/// Puts an icon texture (and its mask) on its object's material, tinted and with the shader asked.
/// </summary>
public class TextureLoader : MonoBehaviour
{
	public Color useColor = Color.white;
	public Shader useShader;
	public string textureName;

	private string _maskName;

	/// <summary>
	/// The textures shown before are let go, so a reused row holds only what it shows.
	/// </summary>
	public void SetTextureAndReload(string inTextureName, string inMaskName)
	{
		Renderer iconRenderer = GetComponent<Renderer>();
		if (iconRenderer == null)
		{
			textureName = inTextureName;
			return;
		}

		TextureManager textures = MonoSingleton<TextureManager>.instance;
		if (!string.IsNullOrEmpty(textureName))
			textures.UnloadTextureWithID(textureName);
		if (!string.IsNullOrEmpty(_maskName))
			textures.UnloadTextureWithID(_maskName);
		textureName = inTextureName;
		_maskName = inMaskName;

		Material material = iconRenderer.material;
		if (useShader != null)
			material.shader = useShader;
		material.SetTexture("_MainTex", textures.GetTextureWithID(inTextureName));
		if (!string.IsNullOrEmpty(inMaskName))
			material.SetTexture("_MaskTex", textures.GetTextureWithID(inMaskName));
		material.SetColor("_Color", useColor);
	}
}
