using UnityEngine;

/// <summary>
/// Puts an icon texture (and its mask) on its object's material, tinted and with the shader asked.
/// </summary>
public class TextureLoader : MonoBehaviour
{
	public Color useColor = Color.white;
	public Shader useShader;
	public string textureName;

	public void SetTextureAndReload(string inTextureName, string inMaskName)
	{
		textureName = inTextureName;
		Renderer iconRenderer = GetComponent<Renderer>();
		if (iconRenderer == null)
			return;

		Material material = iconRenderer.material;
		if (useShader != null)
			material.shader = useShader;
		material.SetTexture("_MainTex", MonoSingleton<TextureManager>.instance.GetTextureWithID(inTextureName));
		if (!string.IsNullOrEmpty(inMaskName))
			material.SetTexture("_MaskTex", MonoSingleton<TextureManager>.instance.GetTextureWithID(inMaskName));
		material.SetColor("_Color", useColor);
	}
}
