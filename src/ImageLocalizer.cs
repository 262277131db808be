/*
 * Sets a UI Image's or SpriteRenderer's sprite to the variant for the current language, on Awake
 * and whenever Refresh is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageLocalizer : MonoBehaviour {

	private Image localizationImage;
    public string _imageName;

    private SpriteRenderer localizationImageSpriteRender;

	void Awake()
	{
		localizationImage = transform.GetComponent<Image> ();
        localizationImageSpriteRender = transform.GetComponent<SpriteRenderer>();
		Refresh ();
	}

	/// <summary>
    /// Invokes when laguage changes.
    /// </summary>
	public void Refresh()
	{
        // The Image takes precedence: the SpriteRenderer is used only when no Image is on this
        // object, and nothing happens when neither is present.
        if (localizationImage != null)
        {
            string imageText = LocalizationText.GetImageText(_imageName);
            localizationImage.sprite = Resources.Load<Sprite>("SpritesArt/HUB/Signs/LANGUAGES/" + imageText);
        }
        else if (localizationImageSpriteRender != null)
        {
            string imageText = LocalizationText.GetImageText(_imageName);
            localizationImageSpriteRender.sprite= Resources.Load<Sprite>("SpritesArt/HUB/Signs/LANGUAGES/" + imageText);
        }
	}
}
