/*
 * Fires OnLongPress once per press when the pointer stays down on this UI element for longer than
 * m_fDurationThreshold seconds, checked each frame in Update. Releasing the pointer, leaving the
 * element or starting a drag cancels the wait, and a new press resets both the timer and the
 * one-shot flag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LongPressTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IBeginDragHandler
{

	public float 			m_fDurationThreshold 	= 0.5f;

	public UnityEvent 		OnLongPress 			= new UnityEvent();

	private bool 	m_bIsPointerDown		  	= false;
	private bool 	m_bLongPressTriggered 		= false;
	private float 	m_fTimePressStarted;
	private bool 	isDragging 					= false;

	void Update()
	{
		if (m_bIsPointerDown && !m_bLongPressTriggered && !isDragging)
		{
			if (Time.time - m_fTimePressStarted > m_fDurationThreshold)
			{
				// This is set before the invoke so that one press fires at most once.
				m_bLongPressTriggered = true;
				OnLongPress.Invoke();
			}
		}
	}

	public void OnBeginDrag (PointerEventData data)
	{
		isDragging = true;
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		isDragging = false;
		m_fTimePressStarted = Time.time;
		m_bIsPointerDown = true;
		m_bLongPressTriggered = false;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		m_bIsPointerDown = false;
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		m_bIsPointerDown = false;
	}
}
