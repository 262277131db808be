/*
 * Keeps a static flag that is true while the pointer is over any Trash object; DragDrop reads it
 * when a drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Trash : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public static bool Intrash = false;

    public static void SetEnable()
    {

    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        
        Intrash = true;

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Intrash = false;

    }
}
