/*
 * Drives a draggable, resizable sticker on a UI canvas, and behaves differently in the minigame
 * scene. In the minigame, the resize tools start hidden, the sticker's grandparent is the object
 * deleted, and movement goes through GetPotentialDrag followed by MoveImage. Elsewhere, OnDrag
 * moves the sticker itself and scrolls the background by 860 units when the sticker is dragged
 * near a screen edge. Tapping opens the resize tools and registers with StickersManager, which
 * closes the previously selected sticker. A press outside the tools closes them, and outside the
 * minigame that also saves the item through CollectionsDataHandler. While the tools are open,
 * Update clamps the sticker inside the bounds found by FindEndpoints.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections;

public class Sticker : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IInitializePotentialDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject resizeToolsRef;
    private Transform thisObjectTransform;
    private RectTransform mainImageRectTransformRef;

    private float minX, maxX, minY, maxY;

    public StickersManager stickerHandler { get; set; }

    private Vector3 fashionOffset;
    void Start()
    {
        mainImageRectTransformRef = transform.parent.GetComponent<RectTransform>();
        thisObjectTransform = gameObject.GetComponent<RectTransform>();

        // The scene check has to run before FindEndpoints, because isMiniGameScene decides where
        // the bounds come from.
        if (MySceneManager.sharedInstance.GetCurrentLevel() == ESCENES.MINIGAME)
        {
            resizeToolsRef.SetActive(false);
            isMiniGameScene = true;
            prefabObject = thisObjectTransform.parent.parent;

            // prefabObjectRect is set here only when a "Resiziers" child exists.
            if (prefabObject.FindChild("Resiziers"))
            {
                prefabObjectRect = prefabObject.FindChild("Resiziers").GetComponent<RectTransform>();
            }
        }
        else
        {
            imageRectTransform = transform.FindChild("Image").GetComponent<RectTransform>();
            prefabObject = transform;
            prefabObjectRect = thisObjectTransform;

            BgContent = transform.root.FindChild("ScrollRect/BgContent").gameObject;
            characterContent = transform.root.Find("ScrollRect/CollectionContent");
            canvas = transform;
        }

        FindEndpoints();
    }

    void Update()
    {
        if (isResizerOpen)
        {
            ClampingSticker();
        }

        // A mouse press outside prefabObjectRect while the tools are visible closes them without a
        // sound.
        if (resizeToolsRef.activeSelf && Input.GetMouseButtonDown(0) && !RectTransformUtility.RectangleContainsScreenPoint((RectTransform)prefabObjectRect, Input.mousePosition, Camera.main))
        {
            DisableResizingTool(false);
        }

    }

    private Vector3 offset;
    public void OnDrag(PointerEventData data)
    {
        if (!isMiniGameScene)
        {
            // Subtracting the grab offset stored by OnInitializePotentialDrag keeps the sticker at
            // the same place under the pointer. Depth is then forced to 60.
            Vector3 currentPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - offset;
            currentPos.z = 60;
            thisObjectTransform.position = currentPos;


            Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);

            // isScrolling lets only one background scroll coroutine run at a time. The sticker is
            // reparented to the root and, in every branch, put back under characterContent.
            if (!isScrolling)
            {
                isScrolling = true;
                transform.SetParent(transform.root);
                transform.SetSiblingIndex(1);

                // Within 100 pixels of the right edge the background content slides 860 units
                // left. Near the left edge it slides 860 units right.
                if (screenPos.x >= Screen.width - 100)
                {
                    StartCoroutine(MoveBgContent(BgContent.GetComponent<RectTransform>().anchoredPosition3D + new Vector3(-860, 0, 0), BgContent));
                    transform.SetParent(characterContent);
                }
                else if (screenPos.x <= 100)
                {
                    StartCoroutine(MoveBgContent(BgContent.GetComponent<RectTransform>().anchoredPosition3D + new Vector3(860, 0, 0), BgContent));
                    transform.SetParent(characterContent);
                }
                else
                {
                    isScrolling = false;
                    transform.SetParent(characterContent);
                }
            }
        }
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (!isMiniGameScene && transform.root.FindChild("Collections").GetComponent<CollectionManager>().isCollectionTrayOpen)
        {
            // With the collection tray open, a sticker dropped below y -350 is lifted: a character
            // goes to -349 and any other type to -200. For example, a character at y -400 ends at
            // -349.
            if (GetComponent<RectTransform>().anchoredPosition3D.y < -350)
            {
                // for character
                if (GetComponent<CollectionItem>().collectionType == COLLECTION_TYPE.CHARACTERS)
                {
                    GetComponent<RectTransform>().anchoredPosition3D = new Vector3(GetComponent<RectTransform>().anchoredPosition3D.x, -349, 0);
                }
                else
                { // for bg
                    GetComponent<RectTransform>().anchoredPosition3D = new Vector3(GetComponent<RectTransform>().anchoredPosition3D.x, -200, 0);
                }
            }
        }
    }

    /// <summary>
    /// Each frame lerps from the current position with fraction time/totalTime, so the movement
    /// eases out. Lerp clamps the fraction at 1, so the last frame lands exactly on targetPos after
    /// about one second.
    /// </summary>
    IEnumerator MoveBgContent(Vector3 targetPos, GameObject obj)
    {
        float time = 0f;
        float totalTime = 1f;

        while (time < totalTime)
        {
            Debug.Log(transform.GetComponent<RectTransform>().anchoredPosition3D + ".....");
            time += Time.deltaTime;
            var currentPos = obj.GetComponent<RectTransform>().anchoredPosition3D;
            obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(currentPos, targetPos, time / totalTime);
            yield return true;
        }

        // Clearing isScrolling lets a later edge drag start a new scroll. The same tray clamp as
        // in OnEndDrag follows.
        isScrolling = false;
        transform.SetParent(characterContent);

        if (transform.root.FindChild("Collections").GetComponent<CollectionManager>().isCollectionTrayOpen)
        {
            if (transform.GetComponent<RectTransform>().anchoredPosition3D.y < -350)
            {
                // for character
                if (transform.GetComponent<CollectionItem>().collectionType == COLLECTION_TYPE.CHARACTERS)
                {
                    transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(transform.GetComponent<RectTransform>().anchoredPosition3D.x, -349, 0);
                }
                else
                { // for bg
                    transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(transform.GetComponent<RectTransform>().anchoredPosition3D.x, -200, 0);
                }
            }
        }
    }

    private bool isScrolling = false;

    public void OnInitializePotentialDrag(PointerEventData data)
    {
        // The grab offset is the distance between the pointer's world point and the sticker.
        // OnDrag overwrites the depth afterwards.
        offset = Camera.main.ScreenToWorldPoint(GetMouseScreenPoint()) - thisObjectTransform.position;
        offset.z = 60;
    }

    Vector3 GetMouseScreenPoint()
    {
        Vector3 vec = Input.mousePosition;
        // The sticker's own z is used as the depth for ScreenToWorldPoint.
        vec.z = thisObjectTransform.position.z;
        return vec;
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (!isMiniGameScene)
        {
            EnableResizerTools(false);
        }
    }

    private bool isMiniGameScene;
    private GameObject BgContent;
    private Transform characterContent;
    private Transform canvas;

    public void EnableResizerTools(bool playSound)
    {
        // Outside the minigame, the tools do not open while CollectionManager reports an object
        // being dragged.
        if (!isMiniGameScene && CollectionManager.draggingObject != null)
        {
            return;
        }

        if (playSound)
        {
            SoundManager.Instance.PlayClip("Sounds/CheckMark", 0.5f, false);
        }

        // Bounds are recomputed before the tools open. The manager closes the previously selected
        // sticker, and moving this one to the last sibling draws it on top.
        FindEndpoints();
        isResizerOpen = true;
        resizeToolsRef.SetActive(true);
        stickerHandler.SetResizingControls(gameObject);
        transform.SetAsLastSibling();
    }

    public void OnPointerUp(PointerEventData data)
    {
        // In the minigame, pointer up is passed to the RotateImage child so its handle eases back.
        if (isMiniGameScene)
        {
            if (resizeToolsRef.activeSelf)
            {
                resizeToolsRef.GetComponentInChildren<RotateImage>().pointerUp();
            }
        }
    }

    //LimitPosToView
    private void ClampingSticker()
    {
        // Clamps x and y to the current bounds and fixes z at 60. In the minigame the resize tools
        // follow the clamped position.
        Vector3 clamp = thisObjectTransform.position;
        clamp.x = Mathf.Clamp(thisObjectTransform.position.x, minX, maxX);
        clamp.y = Mathf.Clamp(thisObjectTransform.position.y, minY, maxY);
        clamp.z = 60;
        thisObjectTransform.position = clamp;
        if (isMiniGameScene)
        {
            resizeToolsRef.transform.position = clamp;
        }
    }

    private void FindEndpoints()
    {
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that order. So
        // corner 1 gives minX and maxY, and corner 3 gives maxX and minY.
        Vector3[] corners = new Vector3[4];

        if (isMiniGameScene)
        {
            mainImageRectTransformRef.GetWorldCorners(corners);
        }
        else
        {
            corners = stickerHandler.GetCornerPoints();
        }

        minX = corners[1].x;
        minY = corners[3].y;
        maxX = corners[3].x;
        maxY = corners[1].y;
    }

    public void DeleteSticker()
    {
        SoundManager.Instance.PlayClip("Sounds/Tap", 1.0f, false);

        // The saved-list entry is removed only when idInSavedList is non-zero. The destroyed
        // object is the grandparent in the minigame and the sticker itself elsewhere.
        if (!isMiniGameScene && GetComponent<CollectionItem>().idInSavedList != 0)
        {
            CollectionsDataHandler.sharedInstance.RemoveItemFromList(this.gameObject);

            if (transform.GetComponent<FashionManager>() != null)
            {
                transform.GetComponent<FashionManager>().RemoveCharacterFromScene();
            }
        }

        Destroy(prefabObject.gameObject);
    }

    public void MoveImage()
    {
        if (isMiniGameScene && isResizerOpen)
        {
            // Moves both MainParentRectTransform and the sticker to the pointer minus
            // fashionOffset, so GetPotentialDrag should be called first.
            Vector3 currentPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - fashionOffset;
            currentPos.z = 60;

            MainParentRectTransform.position = currentPos;

            thisObjectTransform.position = currentPos;
        }
    }

    public RectTransform MainParentRectTransform;
    public RectTransform imageRectTransform;

    public void GetPotentialDrag()
    {
        fashionOffset = Camera.main.ScreenToWorldPoint(GetMouseScreenPoint()) - thisObjectTransform.position;
        fashionOffset.z = 60;
    }

    private Transform prefabObject;
    private Transform prefabObjectRect;
    public bool isResizerOpen;

    public void DisableResizingTool(bool playSound)
    {
        if (playSound)
        {
            SoundManager.Instance.PlayClip("Sounds/CheckMark", 0.5f, false);
        }

        isResizerOpen = false;
        resizeToolsRef.SetActive(false);

        // Outside the minigame, closing the tools records the sticker in the saved list.
        if (!isMiniGameScene)
        {
            CollectionsDataHandler.sharedInstance.AddItemToList(this.gameObject);
        }
    }
}
