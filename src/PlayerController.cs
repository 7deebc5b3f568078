/*
 * Moves one player's hand from its named input axes, keeps it on screen and lets it grab humans of
 * its own side. A trigger contact stores the first human touched. While the grab button is held,
 * FixedUpdate pulls that human along and sets its grabed flag, which BrokenHumanController
 * requires before scoring a pair. The grip ends when the hand leaves that human, when the human's
 * collider is switched off after scoring, or when Displayer calls UnDrag between rounds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{

    public float speed;
    public string horizontal;
    public string vertical;
    public string grab;
    public Side side;

    private float maxWidth;
    private float maxHeight;
    private bool isColliding;
    private Image image;
    private Rigidbody2D rigidBody;

    private BrokenHumanController grabbedHuman;
    public Sprite openHandImage;
    public Sprite closedHandImage;

    public string dialogue;

    private bool stopDragging;
    private bool startDragging = true;

    private void Awake()
    {
        grabbedHuman = null;
        rigidBody = GetComponent<Rigidbody2D>();
        image = GetComponent<Image>();
    }

    void Start()
    {
        isColliding = false;
        // Screen size is sampled once here; Update compares the transform position against these
        // pixel limits.
        maxWidth = Screen.width;
        maxHeight = Screen.height;
        StartCoroutine(hidePlayer());
    }

    public System.Collections.IEnumerator hidePlayer()
    {
        //hide the player's label after 5 seconds
        yield return new WaitForSeconds(5);
        GetComponentInChildren<Text>().enabled = false;
    }

    void Update()
    {
        float moveHorizontal = Input.GetAxis(horizontal);
        float moveVertical = Input.GetAxis(vertical);
        rigidBody.velocity = new Vector3(moveHorizontal * speed, moveVertical * speed, 0);

        // Scoring disables both humans' colliders as they are sent off, so the hand lets go
        // instead of following one out.
        if (grabbedHuman != null && !grabbedHuman.GetComponent<BoxCollider2D>().enabled)
        {
            UnDrag();
        }

        //Check and fix boundaries
        if (transform.position.x >= maxWidth)
        {
            // A position past an edge is pushed 5 units back inside, e.g. x = maxWidth + 3 becomes
            // maxWidth - 5.
            transform.position = new Vector3(maxWidth - 5, transform.position.y, transform.position.z);
        }
        if (transform.position.x < 0)
        {
            transform.position = new Vector3(5, transform.position.y, transform.position.z);
        }
        if (transform.position.y >= maxHeight)
        {
            transform.position = new Vector3(transform.position.x, maxHeight - 5, transform.position.z);
        }
        if (transform.position.y < 0)
        {
            transform.position = new Vector3(transform.position.x, 5, transform.position.z);
        }
    }
    /**
   * Draggs the human
   */
    private void Drag()
    {
        grabbedHuman.GetComponent<DragHandler>().Drag(this.transform.position);
        grabbedHuman.grabed = true;
    }

    /**
     * Stop draggin the human
     */
    public void UnDrag()
    {
        grabbedHuman = null;
        isColliding = false;
        image.sprite = openHandImage;
    }

    /**
     * Executed every physics step
     * Checks grabing and dragging status
     */
    void FixedUpdate()
    {
        // Dragging needs an active contact and a stored human as well as the held button;
        // releasing the button only stops the movement, and the grip stays stored.
        if (isColliding && grabbedHuman != null && Input.GetButton(grab))
        {
            Drag();
        }

        if (isColliding && Input.GetButton(dialogue) && grabbedHuman != null)
        {
            BrokenHumanController human = grabbedHuman;
            human.ShowDialog();   // Muestro el cuadro de dialogo
            // Each physics step with the button held starts another coroutine, and each one hides
            // the dialog 1.5 seconds after its own start.
            StartCoroutine(autHideDialogue(human));//Inicio la corrutina para ocultarlo en 1.5s
        }
    }

    private System.Collections.IEnumerator autHideDialogue(BrokenHumanController human)
    {
        yield return new WaitForSeconds(1.5f);
        human.HideDialog();
    }

    //Detects if player is touching a human
    void OnTriggerStay2D(Collider2D other)
    {
        // GetComponentInParent finds the human whether the touched collider is on the human itself
        // or on a child.
        BrokenHumanController thisHuman = other.gameObject.GetComponentInParent<BrokenHumanController>();

        if (thisHuman != null)
        {
            if (thisHuman.side != side){
                return;
            }
            // Only the first human touched is taken; others are ignored until UnDrag clears
            // isColliding.
            if (!isColliding)
            {
                isColliding = true;
                grabbedHuman = thisHuman;
                image.sprite = closedHandImage;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        BrokenHumanController thisHuman = other.gameObject.GetComponentInParent<BrokenHumanController>();
        if (thisHuman != null)
        {
            if (thisHuman.side != side)
            {
                return;
            }
            // Leaving some other human keeps the current grip.
            if (isColliding && thisHuman == grabbedHuman)
            {
                UnDrag();
                thisHuman.HideDialog();
            }
        }
    }
}
