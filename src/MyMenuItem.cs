/*
 * Turns a click on a menu image into a new HiddenItem for EditorMain, so each click adds another
 * item with a fresh ID.
 */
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
        HiddenItem item = new HiddenItem();

        item.ItemSprite = GetComponent<Image>().sprite;
        item.Location = Vector3.zero;
        item.Rotation = Vector3.zero;
        item.Scale = Vector3.zero;
        int dotIndex = item.ItemSprite.name.LastIndexOf(".");
        // Cuts at the last dot: "a.b.c" gives "a.b", and a name without a dot is kept whole.
        item.TextureName = dotIndex >= 0 ? item.ItemSprite.name.Substring(0, dotIndex) : item.ItemSprite.name;

        _main.AddItemToScene(item);
    }
}
