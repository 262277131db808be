/*
 * Static tutorial-progress helpers that return fixed answers: completion gives 1 or false, string
 * lookups give an empty string, JSON reads give null, and AddTutorialStep and WriteDataToJSON do
 * nothing.
 */
using System.Collections;
using UnityEngine;

public class TutorialDataCollection
{	
	
	public TutorialDataCollection()
	{	
	}
	
	public static int IsTutorialCompleted()
	{
		return 1;
	}

	public static bool IsHUBTutorialCompleted()
	{
		return false;
	}
	
	private static string AddCompletedTutorialStepInfoIntoList(string id)
	{
		return string.Empty;
	}
	
	public static bool isTutorialStepCompleted(string _id)
	{
		return false;
	}
	
	public static string GetCompletedTutorialSteps()
	{
			return string.Empty;
	}
	
	private static Hashtable GetFormattedListJsonData(string friendId)
	{
		return null;
	}

	public static void AddTutorialStep(string _id)
	{
	}

	public static Hashtable GetDataFromJSON()
	{
		return null;
	}

	public static void WriteDataToJSON(Hashtable data)
	{
	}
}
