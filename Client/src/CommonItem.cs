/*
 * Bundles inspector-set texture, sprite and label slots with an arbitrary attached data object.
 */
using UnityEngine;

public class CommonItem : MonoBehaviour
{
	public UITexture Texture1;

	public UISprite Sprite1;

	public UISprite Sprite2;

	public UILabel Label1;

	public UILabel Label2;

	public UILabel Label3;

	public object linkData;
}
