using UnityEngine;

/// <summary>
/// A texture with the materials that draw it, in colour and in grey.
/// </summary>
public class MUITextureAsset : ScriptableObject
{
	public Texture2D texture;
	public Material material;
	public Material grayMaterial;

	/// <summary>
	/// The alpha travels in the mesh's vertex colours, so one material serves every alpha.
	/// </summary>
	public Material GetMat(bool isGray, float alpha)
	{
		if (isGray && grayMaterial != null)
			return grayMaterial;
		return material;
	}
}
