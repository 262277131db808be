/*
 * Defines the editor's hidden object (HiddenItem) and its serialisable form (HiddenItemModel).
 * HiddenItemModel converts to and from WyrmTale.JSON using the keys ID, Sprite, Location,
 * Rotation, Scale, isInteractable and isMask. Vectors pass through the library's own Vector3
 * conversions, and Array turns a JSON array into models in the same order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HiddenItem
{
    /// <summary>
    /// Counter shared by all instances: the first item gets ID 0, the next gets 1, and it starts
    /// again at 0 each time the program starts.
    /// </summary>
    private static int AutoNumber = 0;

    public int ItemID;
	public Sprite ItemSprite;
	public string TextureName;
	public Vector3 Location;
	public Vector3 Rotation;
	public Vector3 Scale;
    public bool isInteractable;
    public bool isMask;
    public HiddenItem()
	{
        ItemID = AutoNumber;
        AutoNumber++;

	}

    private GameObject _ObjectPointer;
    public void SetGameObjectReference(GameObject obj)
    {
        _ObjectPointer = obj;
    }

    /// <summary>
    /// Only valid after SetGameObjectReference has been called.
    /// </summary>
    public RectTransform GetTransformReference()
    {
        return _ObjectPointer.GetComponent<RectTransform>();
    }
}

public class HiddenItemModel
{
	public int Id;
	public string Sprite;
	public Vector3 Location;
	public Vector3 Rotation;
	public Vector3 Scale;
    public bool isInteractable;
    public bool isMask;

    public HiddenItemModel(){}
	public static explicit operator HiddenItemModel(WyrmTale.JSON Rhs)
	{
		HiddenItemModel ret = new HiddenItemModel() {
			Id			= Rhs.ToInt("ID"),
			Sprite		= Rhs.ToString("Sprite"),
			Location	= (Vector3)Rhs.ToJSON("Location"),
			Rotation	= (Vector3)Rhs.ToJSON("Rotation"),
			Scale		= (Vector3)Rhs.ToJSON ("Scale"),
            isInteractable = Rhs.ToBoolean("isInteractable"),
            isMask = Rhs.ToBoolean("isMask")
		};

		return ret;
	}

	public static implicit operator WyrmTale.JSON(HiddenItemModel Rhs)
	{
		WyrmTale.JSON ret = new WyrmTale.JSON ();

		// The field is named Id, but both directions use the key "ID".
		ret ["ID"] = Rhs.Id;
		ret ["Sprite"] = Rhs.Sprite;
		ret ["Location"] = (WyrmTale.JSON)Rhs.Location;
		ret ["Rotation"] = (WyrmTale.JSON)Rhs.Rotation;
		ret ["Scale"] = (WyrmTale.JSON)Rhs.Scale;
		ret ["isInteractable"] = Rhs.isInteractable;
		ret ["isMask"] = Rhs.isMask;

		return ret;
	}

	public static HiddenItemModel[] Array(WyrmTale.JSON[] Rhs)
	{
		List<HiddenItemModel> retList = new List<HiddenItemModel> ();

		// An empty input array yields an empty result array.
		for (int i = 0; i < Rhs.Length; i++)
		{
			retList.Add ((HiddenItemModel)Rhs[i]);
		}

		return retList.ToArray ();
	}
}
