/*
 * Pages a row of child items left and right. Each child goes into a group of trayCapacity by its
 * position. The arrows or ScrollToItem move the whole transform by targetDistance times
 * trayCapacity per group, lerped over scrollTime in a coroutine. isScrollCompleted blocks new
 * scrolls until that coroutine ends, and OnScrollToItemEnd runs after every finished scroll.
 * InitialiseTray builds the item list and must run before the item lookups or ResetTrayItemGroups;
 * Start calls it only in the MINIGAME scene for CAMILLE.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public struct TrayItemInfo
{
	public string itemName;
	public int groupNumber;
}

public class TrayScrollHandler : MonoBehaviour 
{
	public UnityEngine.Events.UnityAction OnScrollToItemEnd;

	[SerializeField]public Button LeftArrow;
	[SerializeField]public Button RightArrow;
	[Tooltip("The total elements that can be seen in the tray.")]
	[SerializeField]public int trayCapacity;
	[Tooltip("The time in which the tray scrolling should happen.")]
	[SerializeField]public float scrollTime;
	[Tooltip("The size of each tray item including the distance between two tray items. \n This distance will be multiplied by tray capacity.")]
	[SerializeField]public int targetDistance;
	 /// <summary>
	 /// Starts at 1 after InitialiseTray and is set to the target group as soon as a scroll starts,
	 /// not when it ends.
	 /// </summary>
	 int currentTrayGroup;
	private int totalTrayItems;
	public int totalTrayGroups;
	public bool isScrollCompleted;
	List<TrayItemInfo>TrayItems;

	void Start () 
	{
		if(MySceneManager.sharedInstance.GetCurrentLevel()==ESCENES.MINIGAME)
		{
			if(SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.CAMILLE)
			{
				 InitialiseTray();
			}
		}
	}

	public void InitialiseTray()
	{
		GetComponent<RectTransform>().anchoredPosition3D=Vector3.zero;
		totalTrayItems = transform.childCount;
		// Example: 10 children with a capacity of 4 give ceil(2.5) = 3 groups.
		totalTrayGroups = Mathf.CeilToInt((float)totalTrayItems/trayCapacity);
		TrayItems = new List<TrayItemInfo>();

		for(int i =0;i<transform.childCount;i++)
		{
			TrayItemInfo itemInfo = new TrayItemInfo();
			itemInfo.itemName = transform.GetChild(i).name;
			// Groups start at 1: sibling index 5 with a capacity of 4 gives ceil(6/4) = 2.
			itemInfo.groupNumber = Mathf.CeilToInt((float)(transform.GetChild(i).GetSiblingIndex()+1)/trayCapacity);
          
            TrayItems.Add(itemInfo);
		}

		// In COLLECTIONS the old listeners are removed first, so calling this again does not stack
		// handlers; in other scenes each call adds another pair of listeners.
		if(MySceneManager.sharedInstance.GetCurrentLevel()==ESCENES.COLLECTIONS)
		{
			RightArrow.onClick.RemoveAllListeners();
			LeftArrow.onClick.RemoveAllListeners();
		}

		LeftArrow.onClick.AddListener(()=>{OnClickLeftArrow();});
		RightArrow.onClick.AddListener(()=>{OnClickRightArrow();});
		currentTrayGroup = 1;
		isScrollCompleted = true;
		UpdateArrows();
	}

	public void ResetTrayItemGroups()
	{
		TrayItems.Clear();
		totalTrayItems = transform.childCount;
		totalTrayGroups = Mathf.CeilToInt((float)totalTrayItems/trayCapacity);
		for(int i =0;i<totalTrayItems;i++)
		{
			TrayItemInfo itemInfo = new TrayItemInfo();
			itemInfo.itemName = transform.GetChild(i).name;
		    itemInfo.groupNumber = Mathf.CeilToInt((float)(i+1)/trayCapacity);         
			TrayItems.Add(itemInfo);
		}
		isScrollCompleted = true;
		UpdateArrows();
		int childrenCount = 0;
		// If the group in view has lost all its items, the tray steps back one group; for example,
		// at capacity 4, 9 items shrinking to 8 while group 3 is shown.
		for(int i=0;i<TrayItems.Count;i++)
		{
			if(TrayItems[i].groupNumber==currentTrayGroup)
			{
				childrenCount++;
			}
		}
		if(childrenCount==0)
		{
			ScrollToGroup(currentTrayGroup-1);
		}
	}

	public void ScrollToItem(string itemName, UnityEngine.Events.UnityAction onScrollComplete)
	{
		
		// The callback stays in the field, so it also runs after later arrow scrolls until it is
		// replaced.
		OnScrollToItemEnd = onScrollComplete;
		Debug.Log("when scroll to item : "+currentTrayGroup);
		ScrollToGroup(GetTrayGroupFromItem(itemName));
	}

	public List<TrayItemInfo>GetTrayItemsList()
	{
		return TrayItems;
	}

	public int GetTrayGroupFromItem(string itemName)
	{
		// Find on a list of structs returns a default entry when no name matches, so an unknown
		// item yields group 0.
		return TrayItems.Find((pdata)=> (pdata.itemName==itemName)).groupNumber;
	}

	public int GetCurrentTrayGroup()
	{
		return currentTrayGroup;
	}

	public int GetTrayCapacity()
	{
		return trayCapacity;
	}

	void UpdateArrows()
	{
		// The left arrow hides on group 1 and the right arrow on the last group or beyond; both
		// hide when everything fits in one group.
		if(totalTrayGroups>1)
		{
			if(currentTrayGroup==1)
			{
				HandleArrows(false,true);
			}
			else if(currentTrayGroup>=totalTrayGroups)
			{
				HandleArrows(true,false);
			}
			else
			{
				HandleArrows(true,true);
			}
		}
		else
		{
			HandleArrows(false,false);
		}
	}

	public void OnClickLeftArrow()
	{
		if(isScrollCompleted)
		{
			// The tap sound plays whenever no scroll is running, even if the tray then does not
			// move.
			SoundManager.Instance.PlayClip("Sounds/Tap");
			if(MySceneManager.sharedInstance.GetCurrentLevel()==ESCENES.COLLECTIONS)
			{
				if(gameObject.activeSelf)
				{
					if(currentTrayGroup > 0)
					{
						ScrollToGroup(currentTrayGroup-1);             
					}
					else
					{
						isScrollCompleted=true;
					}
				}
			}
			else
			{
				if(currentTrayGroup > 0)
				{
					ScrollToGroup(currentTrayGroup-1);             
				}
				else
				{
					isScrollCompleted=true;
				}
			}
		}
	}
	public void OnClickRightArrow()
	{
		if(isScrollCompleted)
		{
			SoundManager.Instance.PlayClip("Sounds/Tap");
			if(MySceneManager.sharedInstance.GetCurrentLevel()==ESCENES.COLLECTIONS)
			{
				if(gameObject.activeSelf)
				{
					if(currentTrayGroup < totalTrayGroups)
					{
						ScrollToGroup(currentTrayGroup+1);
					}
					else
					{
						isScrollCompleted=true;
					}
				}
			}
			else
			{
				if(currentTrayGroup < totalTrayGroups)
				{
					ScrollToGroup(currentTrayGroup+1);
				}
				else
				{
					isScrollCompleted=true;                
				}
			}
		}
	}
    void ScrollToGroup(int groupNumber)
    {
		if(isScrollCompleted)
		{
			isScrollCompleted=false;
	        // The direction picks the coroutine, and the distance in groups is passed along, so a
	        // jump over several groups is one animation.
	        if(groupNumber>currentTrayGroup)
	        {
	            StartCoroutine(RightArrowClick(groupNumber-currentTrayGroup));
	        }
	        else if(groupNumber<currentTrayGroup)
	        {
	            StartCoroutine(LeftArrowClick(currentTrayGroup-groupNumber));
	        }
	        else
	        {
	            // When the target is the same group nothing moves, so the arrow refresh and the
	            // callback happen at once.
	            isScrollCompleted=true;
	            UpdateArrows();
				if(OnScrollToItemEnd!=null)
				OnScrollToItemEnd();	        
	        }
	        currentTrayGroup=groupNumber;
		}
    }

   

    IEnumerator LeftArrowClick(int numberOfGroups)
    {
		float time = 0;
		float totalTime = scrollTime;
		Vector3 startPos = transform.localPosition;
		// Raising x brings earlier groups into view; with targetDistance 200, capacity 4 and 2
		// groups, the shift is 1600.
		Vector3 targetPos = new Vector3(transform.localPosition.x+targetDistance*trayCapacity*numberOfGroups,transform.localPosition.y,transform.localPosition.z);
		while(time<totalTime)
		{
			time+=Time.deltaTime;
			// Lerp clamps its factor at 1, so the last frame lands exactly on the target even when
			// time overshoots scrollTime.
			transform.localPosition = Vector3.Lerp(startPos,targetPos,time/totalTime);
			yield return true;
		}
		isScrollCompleted=true;
        if(OnScrollToItemEnd!=null)
        OnScrollToItemEnd();
		UpdateArrows();
    }

    IEnumerator RightArrowClick(int numberOfGroups)
    {
        float time = 0;
		float totalTime = scrollTime;
		Vector3 startPos = transform.localPosition;
		// Mirror of the left scroll: lowering x brings later groups into view.
		Vector3 targetPos = new Vector3(transform.localPosition.x-targetDistance*trayCapacity*numberOfGroups,transform.localPosition.y,transform.localPosition.z);
		while(time<totalTime)
		{
			time+=Time.deltaTime;
			transform.localPosition = Vector3.Lerp(startPos,targetPos,time/totalTime);
			yield return true;
		}
		isScrollCompleted=true;
        if(OnScrollToItemEnd!=null)
            OnScrollToItemEnd();
		UpdateArrows();
    }
    void HandleArrows(bool isLeftEnabled, bool isRightEnabled)
    {
        // The arrows are hidden by deactivating their objects, not by making the buttons
        // non-interactable.
        LeftArrow.gameObject.SetActive(isLeftEnabled);
        RightArrow.gameObject.SetActive(isRightEnabled);
    }
}
