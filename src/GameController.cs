using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Owns the shared static state: the round number, the sound clips and the three match lines.
/// </summary>
public class GameController : MonoBehaviour
{

    /**
     * Attributes for using it in inspector
     */
    public Displayer display;
    public GameObject player1;
    public GameObject player2;
    public static int round;
    public static SoundController soundCont;
    public SoundController _soundCont;

    //Key lines used to match humans
    public static float topLine;
    public static float bottomLine;
    public static float midLine;

    private void Awake()
    {
        // Must run in Awake so soundCont is set before any figure plays a sound.
        soundCont = _soundCont; //get the music controller	
        AudioSource audioSrc = GetComponent<AudioSource>();
        audioSrc.clip = soundCont.bgMusic1;

        //Hide cursor
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        //Create MaxScore variable at first time
        if (!PlayerPrefs.HasKey("MaxScore"))
        {
            PlayerPrefs.SetInt("MaxScore", 0);
        }
    }

    void Start()
    {
        round = 1; //Init rounds
        // The first round starts through the same four second countdown as later rounds.
        display.showRound(); //Show number of round
        startGame();
    }

    private void startGame()
    {
        player1.SetActive(true);
        player2.SetActive(true);
    }
}   
