using UnityEngine;
using UnityEngine.UI;

/**
 * Side: Represents the side of the screen where the character spawns
 */
public enum Side { Right, Left };

/// <summary>
/// One walking figure. Left and right figures meet, and the pair is scored once when either one is
/// being held.
/// </summary>
public class BrokenHumanController : MonoBehaviour
{

    public GameObject dialog;
    public Image iconDialog;
    public float speed = 1.2f;
    public Side side = Side.Left;

    [Header("Set the number of human's pngs")]
    public int availableImages = 12;
    public Affinity affinity;

    public string movement = "normal"; //normal=fixed in x-axis, out, moves in y-axis

    public bool grabed = false;

    private Rigidbody2D rigidBody;
    private Image characterImage;

    private int collisions = 0;

    void Awake()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        characterImage = GetComponent<Image>();
    }

    void Start()
    {
        // The random part only adds speed, so every figure walks toward the other side.
        var randomSpeed = Random.Range(0f, 15f); //Random velocity between range
        speed += randomSpeed;

        if (this.side == Side.Right) //if the human is created in the right side, its speed is negative to flip it
            speed = -speed;

        // Right-side figures get both a negated speed and a 180 degree flip, so they walk left
        // while still facing the way they move.
        if (this.side == Side.Right) //If it is created by the right, rotate in counterclockwise direction to flip it
            this.transform.Rotate(new Vector3(0f, 180f, 0f));  //ruffle rotation				

        // The upper bound is exclusive, so with availableImages 12 only sprites psj1 to psj11 are
        // picked.
        int random = Random.Range(1, availableImages);
        characterImage.sprite = Resources.Load<Sprite>("psj" + random); //Load a random project char image
        Vector3 vector = new Vector3(1.7f, 1.7f, 1f); //rescale image to show it wider     
        this.characterImage.transform.localScale = vector; //Apply                     
        this.gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(-0.5f, 11f);
        this.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(46, 40);  //Size of human collider      
    }

    void Update()
    {
        if (movement == "normal") //move player in x-axis
        {
            rigidBody.velocity = new Vector3(speed, 0f, 0f);
        }
        else //move out in y-axis
        {
            // After scoring, the sign of speed set by goTop or goDown decides whether the figure
            // leaves upward or downward, at double speed.
            rigidBody.velocity = new Vector3(0f, speed * 2, 0f);
        }
    }

    /**
     * Hides the panel that contains the descripton (dialog box)
     */
    public void HideDialog()
    {
        dialog.SetActive(false);
    }

    /**
     * Shows the panel that contains the descripton (dialog box)
     */
    public void ShowDialog()
    {
        // The enum name, for example "CATS", is the resource path of the hobby icon.
        Sprite hobbieSprite = Resources.Load<Sprite>(affinity + "");
        iconDialog.sprite = hobbieSprite;
        dialog.SetActive(true);

        AudioSource ShowIcon = GetComponent<AudioSource>();
        ShowIcon.clip = GameController.soundCont.showIcon;
        if (!ShowIcon.isPlaying)
        {
            ShowIcon.Play();
        }
    }

    public void ShowDialog(string spriteName)
    {
        Sprite hobbieSprite = Resources.Load<Sprite>(spriteName);
        iconDialog.sprite = hobbieSprite;
        dialog.SetActive(true);
    }

    /**
     * OnTriggerEnter2D
     * When the game object fires with other, it get the triggered object and checks if it is a human
     * @param the collider 
     */
    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.gameObject.GetComponent<BrokenHumanController>() != null &&
        col.tag == "Human" && this.tag == "Human")
        {
            BrokenHumanController otherHuman = col.gameObject.GetComponent<BrokenHumanController>();

            // Only the left figure of a pair reacts, so a pair is scored once and not by both
            // triggers; collisions stays 1 after that.
            if ((this.collisions == 0) && (this.side == Side.Left) && (otherHuman.side == Side.Right) && (this.grabed || otherHuman.grabed))
            {
                checkAffinity(this, otherHuman);
                this.collisions = 1;
            }
        }
    }

    /**
     * Checks the affinity of both humans     
     * */
    private void checkAffinity(BrokenHumanController humanLeft, BrokenHumanController humanRight)
    {
        AudioSource MusicHuman = this.GetComponent<AudioSource>();
        if (humanLeft.affinity == humanRight.affinity)
        {

            Displayer.roundPoints++;
            MusicHuman.clip = GameController.soundCont.match;
            MusicHuman.Play();
            goTop(humanLeft);
            goTop(humanRight);
        }
        else
        {

            Displayer.roundPoints--;
            MusicHuman.clip = GameController.soundCont.missMatch;
            MusicHuman.Play();
            goDown(humanLeft);
            goDown(humanRight);
        }
        // Turning the colliders off stops a leaving pair from scoring again, and makes
        // PlayerController release its grip.
        humanLeft.GetComponent<BoxCollider2D>().enabled = false; // hacemos que los humanos pierdan la colisión al moverse hacia fuera
        humanRight.GetComponent<BoxCollider2D>().enabled = false; // hacemos que los humanos pierdan la colisión al moverse hacia fuera
    }

    /**
     * Called when both human were identified by the affinity box
     * @param human: the human to move out
     */
    private void goTop(BrokenHumanController human)
    {
        // Forcing a positive speed makes the figure leave upward whichever side it came from.
        if (human.speed < 0f)
        {
            human.speed *= -1f;
        }
        human.movement = "out";
        human.ShowDialog("correct");

    }
    /**
     * Called when both human were identified by the affinity box
     * @param human: the human to move out
     */
    private void goDown(BrokenHumanController human)
    {
        // Forcing a negative speed makes the figure leave downward.
        if (human.speed > 0f)
        {
            human.speed *= -1f;
        }
        human.movement = "out";
        human.ShowDialog("wrong");
    }

    /**
    * Checks which line (top, mid or bottom) is nearest to the human's y value
    */
    public float checkNearestY()
    {
        float diff_top = Mathf.Abs(GameController.topLine - this.transform.position.y);
        float diff_mid = Mathf.Abs(GameController.midLine - this.transform.position.y);
        float diff_down = Mathf.Abs(GameController.bottomLine - this.transform.position.y);

        // Strict comparisons mean a tie, or a figure exactly between two lines, falls through to
        // the bottom line.
        if ((diff_top < diff_mid) && (diff_top < diff_down)) //top line is nearest than others triggers
        {
            return GameController.topLine;
        }
        else if ((diff_mid < diff_top) && (diff_mid < diff_down))//mid line is nearest than others triggers
        {
            return GameController.midLine;
        }
        else
        {
            return GameController.bottomLine;
        }
    }
}
