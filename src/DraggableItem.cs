/*
 * Lets an editor item be dragged across the UI, selecting it in EditorMain on drag start or click.
 * Each new anchored position is written into its HiddenItem and passed to EditorMain.UpdateItem.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggableItem : MonoBehaviour, IDragHandler, IBeginDragHandler
{
    RectTransform m_DraggingPlane;

    private RectTransform rt;
    private EditorMain _editor;
    public HiddenItem Item;

    // Use this for initialization
    void Start()
    {
        _editor = GameObject.Find("Canvas").GetComponent<EditorMain>();
    }

    public void OnBeginDrag(PointerEventData data)
    {
        rt = GetComponent<RectTransform>();
        _editor.ItemSelect(Item);
    }

    public void OnDrag(PointerEventData data)
    {
        if (data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
            m_DraggingPlane = data.pointerEnter.transform as RectTransform;

        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, data.position, data.pressEventCamera, out globalMousePos))
        {
            // Keeps the current z so only x and y follow the pointer.
            rt.position = new Vector3(globalMousePos.x, globalMousePos.y, rt.position.z);
            Item.Location = rt.anchoredPosition;
            _editor.UpdateItem(Item);
        }
    }

    public void OnClick()
    {
        _editor.ItemSelect(Item);
    }
}
