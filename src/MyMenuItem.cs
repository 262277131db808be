using UnityEngine;
using UnityEngine.UI;

public class MyMenuItem : MonoBehaviour
{
    private EditorMain _main;

    // Use this for initialization
    void Awake()
    {
        _main = GameObject.Find("Canvas").GetComponent<EditorMain>();
    }

    public void OnClick()
    {
        HiddenItem Item = new HiddenItem();

        Item.ItemSprite = GetComponent<Image>().sprite;
        Item.Location = Vector3.zero;
        Item.Rotation = Vector3.zero;
        // Scale starts at zero, not one, just as location and rotation do.
        Item.Scale = Vector3.zero;
        // Drops only the last extension, e.g. "tree.big.png" becomes "tree.big"; a name with no
        // dot is kept whole.
        int dotIndex = Item.ItemSprite.name.LastIndexOf(".");
        Item.TextureName = dotIndex >= 0 ? Item.ItemSprite.name.Substring(0, dotIndex) : Item.ItemSprite.name;

        _main.AddItemToScene(Item);
    }
}
