/*
 * Logs a console message on each pointer click, enter and exit over this object's UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class NewBehaviourScript : MonoBehaviour, IPointerClickHandler,IPointerEnterHandler,IPointerExitHandler {

	public void OnPointerClick(PointerEventData eventData)
	{
		Debug.Log("click");
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		Debug.Log("enter");
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		Debug.Log("Exit");
	}

}
