using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(RectTransform))]
[RequireComponent (typeof(Image))]

public class RaycastMask : MonoBehaviour,ICanvasRaycastFilter {
	public Sprite _sprite;

	void Start () {
		Updatesprite ();
	}
	/// <summary>
	/// The sprite is cached, so call this after changing the Image's sprite.
	/// </summary>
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
			RectTransformUtility.ScreenPointToLocalPointInRectangle ((RectTransform)transform, sp, eventCamera, out posOnImage);
			// From rect units to texture pixels.
			posOnImage.x *= _sprite.texture.width / r.rect.width;
			posOnImage.y *= _sprite.texture.height / r.rect.height;
			
			int tempX = (int)posOnImage.x;
			int tempY = (int)posOnImage.y;
			
			// Local coordinates are centred on the pivot and are shifted here into pixel
			// coordinates; GetPixel needs the texture to be readable.
			tempX += _sprite.texture.width / 2;
			tempY += _sprite.texture.height / 2;
			
			if (_sprite.texture.GetPixel (tempX, tempY).a > 0.9f) {
				TP_Manager.CurrentselectedTeapotLayer = this.gameObject;
			}
		}
		return true;
	}
}
