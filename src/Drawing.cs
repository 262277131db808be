using UnityEngine;

/// <summary>
/// Painting into a texture's pixels (SpriteMask.cs cuts holes in its overlay with it).
/// </summary>
public static class Drawing
{
	/// <summary>
	/// Paints a disc of colour centred on pos (in texture pixels). Inside radius * hardness the colour
	/// replaces the pixel; towards the rim it blends in less. Call Apply on the texture afterwards.
	/// </summary>
	public static void Paint (Vector2 pos, float radius, Color color, float hardness, Texture2D texture)
	{
		Color[] pixels = texture.GetPixels ();
		int width = texture.width;
		float solid = radius * hardness;
		for (int y = Mathf.Max (0, Mathf.FloorToInt (pos.y - radius)); y <= Mathf.Min (texture.height - 1, Mathf.CeilToInt (pos.y + radius)); y++) {
			for (int x = Mathf.Max (0, Mathf.FloorToInt (pos.x - radius)); x <= Mathf.Min (width - 1, Mathf.CeilToInt (pos.x + radius)); x++) {
				float distance = Vector2.Distance (new Vector2 (x, y), pos);
				if (distance > radius) {
					continue;
				}
				float strength = distance <= solid ? 1f : 1f - (distance - solid) / (radius - solid);
				pixels [y * width + x] = Color.Lerp (pixels [y * width + x], color, strength);
			}
		}
		texture.SetPixels (pixels);
	}
}
