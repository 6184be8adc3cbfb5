/*
 * Copies the sprite of a hidden SpriteRenderer into an NGUI UI2DSprite on the same object every
 * LateUpdate while playing, so sprite changes made on the renderer are drawn by NGUI.
 */
using UnityEngine;

[RequireComponent(typeof(UI2DSprite))]
[RequireComponent(typeof(SpriteRenderer))]
public class UI2DSpriteHelper : MonoBehaviour
{
	private SpriteRenderer mUnitySpriteRdr;
	private UI2DSprite mNguiSprite;

	private void Awake()
	{
		mUnitySpriteRdr = GetComponent<SpriteRenderer>();
		mNguiSprite = GetComponent<UI2DSprite>();
		// The renderer is hidden so the sprite is drawn only once, by NGUI.
		mUnitySpriteRdr.enabled = false;
	}

	private void LateUpdate()
	{
		if(Application.isPlaying)
		{
			mNguiSprite.sprite2D = mUnitySpriteRdr.sprite;
		}
	}
}
