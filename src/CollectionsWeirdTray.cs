/*
 * Pages a horizontal tray of item groups with two arrow buttons, sliding it one group width per
 * click over half a second. Init must run first: it rebinds the buttons, starts at group 1 and
 * sets which arrows show. isScrolling blocks clicks while a slide runs. Each coroutine changes
 * currentGroup and the arrows only after its slide ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CollectionsWeirdTray : MonoBehaviour {

    public Button leftArrow;
    public Button rightArrow;

    public int totalGroups;

    private int currentGroup;
    /// <summary>
    /// The width of one group in local units: moving left adds 2300 to x, and moving right
    /// subtracts 2300.
    /// </summary>
    private float moveDistance;
    private bool isScrolling;

    public void Init()
    {
        moveDistance = 2300;
        // Removing the old listeners first keeps repeated Init calls from adding the handlers more
        // than once.
        leftArrow.onClick.RemoveAllListeners();
        rightArrow.onClick.RemoveAllListeners();

        leftArrow.onClick.AddListener(OnClickLeftArrow);
        rightArrow.onClick.AddListener(OnClickRightArrow);

        currentGroup = 1;
        HandleArrows();
        isScrolling = false;
    }

    public void OnClickLeftArrow()
    {
        if (!isScrolling)
        {
            // With currentGroup at 1 there is nothing to the left, so the click does nothing.
            if (currentGroup > 1)
            {
                isScrolling = true;
                StartCoroutine(MoveTrayLeft());
            }
            else
            {
                isScrolling = false;
            }
        }
    }

    IEnumerator MoveTrayLeft()
    {
        float time = 0;
        float totalTime = 0.5f;

        Vector3 startPos = this.transform.localPosition;
        // The end point sets y and z to 0, whatever they were at the start.
        Vector3 endpos = new Vector3(startPos.x + moveDistance, 0, 0);

        while (time < totalTime)
        {
            // Lerp clamps t to 1, so the last frame lands exactly on endpos even when time passes
            // 0.5.
            time += Time.deltaTime;
            this.transform.localPosition = Vector3.Lerp(startPos, endpos, time / totalTime);
            yield return true;
        }

        isScrolling = false;
        currentGroup = currentGroup - 1;
        HandleArrows();
    }

    public void OnClickRightArrow()
    {
        if (!isScrolling)
        {
            // With 3 groups, a right click moves the tray only from group 1 or group 2.
            if (currentGroup < totalGroups)
            {
                isScrolling = true;
                StartCoroutine(MoveTrayRight());
            }
            else
            {
                isScrolling = false;
            }
        }
    }

    IEnumerator MoveTrayRight()
    {
        float time = 0;
        float totalTime = 0.5f;

        Vector3 startPos = this.transform.localPosition;
        Vector3 endpos = new Vector3(startPos.x - moveDistance, 0, 0);

        while (time < totalTime)
        {
            time += Time.deltaTime;
            this.transform.localPosition = Vector3.Lerp(startPos, endpos, time / totalTime);
            yield return true;
        }
        isScrolling = false;
        currentGroup = currentGroup + 1;
        HandleArrows();
    }

    private void HandleArrows()
    {
        // With one group the first branch wins, and there is no group to its right.
        if (currentGroup == 1)
        {
            leftArrow.gameObject.SetActive(false);
            rightArrow.gameObject.SetActive(totalGroups > 1);
        }
        else if (currentGroup == totalGroups)
        {
            leftArrow.gameObject.SetActive(true);
            rightArrow.gameObject.SetActive(false);
        }
        else
        {
            leftArrow.gameObject.SetActive(true);
            rightArrow.gameObject.SetActive(true);
        }
    }
}
