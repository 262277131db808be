/*
 * Covers the whole screen with a black overlay at 0.7 alpha, stretched every OnGUI from a 200x200
 * texture. CreateMasks passes Color.clear, pixelPos and radius to Drawing.Paint on that texture,
 * then calls Apply so the change shows.
 */
using UnityEngine;

public class SpriteMask : MonoBehaviour {

	public Texture2D baseTexture;
	public Vector3 ObjectPos;
	public Vector2 pixelPos;
	public int radius;
	public float factor = 0;

	// Use this for initialization
	void Start () {
		CreateBaseTexture ();
	}

	void CreateBaseTexture()
	{
		baseTexture = new Texture2D(200,200);
		Color[] c = baseTexture.GetPixels();
		for(int i =0;i<c.Length;i++)
		{
			c[i] = new Color (0f, 0f, 0f, 0.7f);
		}
		baseTexture.SetPixels(c);
		baseTexture.Apply();
	}

	void OnGUI()
	{
		GUI.DrawTexture (new Rect(0,0,Screen.width,Screen.height), baseTexture);
	}

	public void CreateMasks()
	{
		Vector3 pos1 = Camera.main.WorldToScreenPoint (ObjectPos);
		Debug.Log (pos1);
		Drawing.Paint(pixelPos, radius, Color.clear, 1f, baseTexture);
		baseTexture.Apply();
	}

}
