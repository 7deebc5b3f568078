/*
 * Accepts the human held in DragHandler.humanBeingDraged when its side matches this slot or
 * anySide is set, reparenting it and centring it on the slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class DropSlot : MonoBehaviour , IDropHandler {

	public bool anySide = false;
	public GameObject human;
	public Side side;

	public void OnDrop(PointerEventData eventData){
		GameObject dropedHuman = DragHandler.humanBeingDraged;
		Side droppedSide = dropedHuman.GetComponent<BrokenHumanController>().side;

		if(anySide || droppedSide == side){
			human = DragHandler.humanBeingDraged;
			human.transform.SetParent(transform);
			human.transform.position = transform.position;
		}

	}
}
