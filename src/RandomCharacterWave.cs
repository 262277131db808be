/*
 * Hides every child, then shows one picked at random from the first five, indices 0 to 4.
 */
using UnityEngine;

public class RandomCharacterWave : MonoBehaviour
{

	void Start ()
	{
		DisplayCharacter ();
	}

	void DisplayCharacter ()
	{
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).gameObject.SetActive (false);
		}
		transform.GetChild (Random.Range (0, 5)).gameObject.SetActive (true);
	}
}
