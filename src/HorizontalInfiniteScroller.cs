/*
 * Keeps a row of equal-width child items looping as the parent moves sideways. Start lays the
 * children out centred on the parent, and Update checks the parent's local x against a moving
 * threshold each frame. When the parent moves one item width, plus its starting x offset, past
 * that threshold, the item at one end of itemList moves to the other end and the threshold shifts
 * by one width.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorizontalInfiniteScroller : MonoBehaviour
{
	List<GameObject> 	itemList;
	GameObject 			objectToChange;
	Vector3 			positionToChangeAt;
	float 				itemWidth;
	int 				xDistanceFactor;
	int 				itemNumber;

	void Start()
	{
		itemList = new List<GameObject>();
		itemNumber = 0;
		xDistanceFactor = (int)transform.localPosition.x;
		itemWidth = transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x;
		positionToChangeAt = transform.localPosition;

		for(int i = 0; i < transform.childCount; i++)
		{
			itemList.Add(transform.GetChild(i).gameObject);
		}

		ArrangeItems();
	}

	void Update()
	{
		if(transform.localPosition.x <= positionToChangeAt.x - itemWidth - xDistanceFactor)
		{
			ScrollLeft();
		}
		if(transform.localPosition.x >= positionToChangeAt.x + itemWidth + xDistanceFactor)
		{
			ScrollRight();
		}
	}

	void ArrangeItems()
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			// With 5 items of width 100, Count/2 is 2, so the children sit at -200, -100, 0, 100
			// and 200.
			transform.GetChild(i).localPosition = new Vector3(-1 * ( (itemList.Count / 2) * itemWidth) + (i * itemWidth), 0, 0);
		}
	}

	void ScrollLeft()
	{
		itemNumber++;
		positionToChangeAt = new Vector3(-1 * itemNumber * itemWidth, 0, 0);

		//set position
		itemList[0].transform.localPosition = new Vector3(itemList[itemList.Count - 1].transform.localPosition.x + itemWidth , 0, 0);
		objectToChange = itemList[0];

		//replace element
		itemList.RemoveAt(0);
		itemList.Add(objectToChange);
	}

	void ScrollRight()
	{
		itemNumber--;
		positionToChangeAt = new Vector3(-1 * itemNumber * itemWidth, 0, 0);

		//set position
		itemList[itemList.Count - 1].transform.localPosition = new Vector3(itemList[0].transform.localPosition.x - itemWidth, 0, 0);
		objectToChange = itemList[itemList.Count - 1];

		//replace element
		itemList.RemoveAt(itemList.Count - 1);
		itemList.Insert(0, objectToChange);
	}
}
