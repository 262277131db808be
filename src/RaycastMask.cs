/*
 * Filters UI raycasts on an Image by the alpha of its sprite texture. A press or release that
 * lands on a pixel with alpha above 0.9 records this object as the selected layer. Raycasts pass
 * in every case except a click while no sprite is cached.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(RectTransform))]
[RequireComponent (typeof(Image))]

public class RaycastMask : MonoBehaviour,ICanvasRaycastFilter {
	public Sprite _sprite;

	void Start () {
		Updatesprite ();
	}
	public void Updatesprite()
	{
		_sprite = GetComponent<Image> ().sprite;
	}
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera){
		if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonUp(0)) {
			
			if (_sprite == null) {
				return false;
			}

			RectTransform r = (RectTransform)transform;
			Vector2 posOnImage;
			RectTransformUtility.ScreenPointToLocalPointInRectangle (r, sp, eventCamera, out posOnImage);
			// From rect units to texture pixels.
			posOnImage.x *= _sprite.texture.width / r.rect.width;
			posOnImage.y *= _sprite.texture.height / r.rect.height;
			
			int pixelX = (int)posOnImage.x;
			int pixelY = (int)posOnImage.y;
			
			// The local point is measured from the pivot, so adding half the texture size turns it
			// into pixel indices. For example, on a 200-pixel-wide texture, local x of -100
			// becomes 0.
			pixelX += _sprite.texture.width / 2;
			pixelY += _sprite.texture.height / 2;
			
			if (_sprite.texture.GetPixel (pixelX, pixelY).a > 0.9f) {
				TP_Manager.CurrentselectedTeapotLayer = this.gameObject;
			}
		}
		return true;
	}
}
