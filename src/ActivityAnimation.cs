using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Moves obj (its local position) from "from" to "to" over 1/speed seconds, then calls m_event once.
/// </summary>
public class ActivityAnimation : MonoBehaviour
{
	public GameObject obj;
	public Vector3 from;
	public Vector3 to;
	public float speed;
	public UnityEvent m_event;

	float progress;

	void Update ()
	{
		progress += Time.deltaTime * speed;
		obj.transform.localPosition = Vector3.Lerp (from, to, progress);
		if (progress >= 1f) {
			enabled = false;
			if (m_event != null) {
				m_event.Invoke ();
			}
		}
	}
}
