/*
 * Moves a human to the position it is given and records it in the static humanBeingDraged, which
 * DropSlot reads on drop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragHandler : MonoBehaviour {

	public static GameObject humanBeingDraged;

	private Vector3 startPosition;
	private Transform startParent;
	private CanvasGroup canvasGroup;

	void Start(){
		canvasGroup = GetComponent<CanvasGroup>();
	}

	public void Drag(Vector3 currentPosition){
		transform.position = currentPosition;
	}
	public void beingDragged(){
		humanBeingDraged = gameObject;
		startPosition = transform.position;
		startParent = transform.parent;
		canvasGroup.blocksRaycasts = false;
	}
	public void endDrag(){
		humanBeingDraged = null;
		canvasGroup.blocksRaycasts = true;
		// An unchanged parent means no DropSlot took the human, so it snaps back to where the drag
		// began.
		if(transform.parent == startParent){
			transform.position = startPosition;
			transform.SetParent(startParent);
		}
	}
}
