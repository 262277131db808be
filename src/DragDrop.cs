/*
 * Moves a UI element with the pointer in one of two modes, chosen by Minigame. In garden mode,
 * dragging works only while DailyActivityManager.isGardenOpen is set. On release, the element
 * either drops into the bin when the static Trash.Intrash flag is set, or snaps back to starpos.
 * In minigame mode, each drag updates dragdistance to destination. Once that distance is within
 * 100 units, m_event fires and further dragging stops until Reset is called.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class DragDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler {
	Vector3 startPosition;
	public Canvas myCanvas;
	public UnityEngine.Events.UnityEvent m_event;
	public Vector3 offset = new Vector3(225, -100, 0);
	public Vector3 starpos;
	public bool Minigame;
	public float dragdistance;
    public Vector3 destination;
    bool stopdrag;
    void Start()
    {
        myCanvas = GameObject.Find("Canvas").GetComponent<Canvas>();
		// Local position recorded once at start; every snap-back returns here.
		starpos = transform.localPosition;
    }
	public void OnBeginDrag(PointerEventData eventData)
	{
	}
    public void  OnPointerEnter(PointerEventData eventData){
        if (!Minigame)
        {
            DailyActivityManager.instance.StopSwipe();
        }
    }

	public void OnDrag(PointerEventData eventData)
	{
        if (!Minigame)
        {
            if (DailyActivityManager.isGardenOpen)
            {
                Vector2 pos;
                // Uses Input.mousePosition rather than eventData.position, converting it to
                // canvas-local coordinates and then back to world space.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);
                transform.position = myCanvas.transform.TransformPoint(pos);

            }
            else
                return;

        }
        else
        {
            if (stopdrag)
            {
                return;
            }
            Vector2 pos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);
            transform.position = myCanvas.transform.TransformPoint(pos);

            // Tests the distance measured on the previous drag call, because dragdistance is only
            // updated after this branch runs.
            if (dragdistance <= 100)
            {
                if (m_event != null)
                {
                    m_event.Invoke();
                }
                stopdrag=true;
            }
        }
                        dragdistance = Vector3.Distance(destination, transform.localPosition);
        }

        public void OnEndDrag(PointerEventData eventData) {
            if (!Minigame)
            {
                if (Trash.Intrash) //State 5 : when drag to bin
                {
                    if (DailyActivityManager.isGardenOpen)
                    {
                        this.enabled = false;
                        // Random.Range with int arguments excludes the upper bound, so x lands
                        // somewhere from 300 to 339.
                        transform.localPosition = new Vector3(Random.Range(300, 340), -42.2f, 0);
                        if (m_event != null)
                        {
                            m_event.Invoke();
                        }
                    }
                }
                else if (!stopdrag) // State 9 : Normal -> drag out of screen but not bin
                {
                    transform.localPosition = starpos;
                }
            }
            else if (dragdistance <= 100 && !stopdrag)
            {
                if (m_event != null)
                {
                    m_event.Invoke();
                }
            }
            else if (!stopdrag)
            {
                transform.localPosition = starpos;
            }
        }

        public void Reset()
        {
            // Large starting value so the <= 100 check cannot fire before the first real distance
            // is measured.
            dragdistance = 99999;
            stopdrag = false;
        }
    
}
