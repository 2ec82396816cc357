using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/*
	Simple class for using events between Unity objects
*/
public class OnSelectEvent : MonoBehaviour, ISelectHandler
{
	/// <summary>
	/// Relays EventSystem selection of this object to listeners set in the inspector.
	/// </summary>
	public UnityEvent OnObjectSelect;

	public void OnSelect(BaseEventData eventData) 
	{
		OnObjectSelect?.Invoke(); // Invokes unity event only if it is not null
	}
}
