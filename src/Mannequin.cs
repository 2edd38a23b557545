using UnityEngine;

/// <summary>
/// A copy of the animal shown in a shop item, rendered into its own texture.
/// </summary>
public class Mannequin : Animal
{
	public RenderTexture texture;
	public CustomizeAbillity mainCustomize;

	public static Mannequin CreateMannequin(ShopItem item)
	{
		Mannequin mannequin = Instantiate(GamePrefabs.Instance.mannequin, item.mannequinTarget);
		mannequin.gameObject.SetActive(true);
		mannequin.texture = new RenderTexture(256, 256, 16);
		if (item.camera)
		{
			item.camera.targetTexture = mannequin.texture;
		}
		item.mannequin = mannequin;
		return mannequin;
	}
}
