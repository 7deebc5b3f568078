/*
 * Runs the round clock and score labels, and drives the round cycle. Update counts down only while
 * the static timeStarted is set, which the spawner also checks before creating humans. When time
 * runs out it adds the static roundPoints, which humans change on each match or mismatch, into
 * totalPoints and advances GameController.round. A round worth zero or fewer points ends the game
 * and reloads the scene after five seconds; otherwise the screen is cleared and startRound shows a
 * four-second banner before restarting the clock and the spawner.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Threading;

public class Displayer : MonoBehaviour
{

    public static SoundController soundCont;
    public SoundController _soundCont;
    public float timeLimit = 20f;
    public float currentTime;
    public static bool timeStarted = false;
    public static int totalPoints = 0;
    public static int roundPoints = 0;
    public static string seconds = "";
    public GameObject[] totalHumans;

    public Image countDown;
    public Image showTotalPoints;
    public Image roundCounter;
    public Image showRoundPoints;
    public Image showRealPoints;
    public List<Sprite> backgroundImages;

    public GameObject background;
    private MasterDispatcherController dispatcherController;
    private PlayerController[] players;

    private Text countDownText;
    private Text roundPointsText;
    private Text totalPointsText;
    private Text roundCounterText;

    private void Awake()
    {
        dispatcherController = FindObjectOfType<MasterDispatcherController>();
        countDownText = countDown.GetComponentInChildren<Text>();
        roundPointsText = showRoundPoints.GetComponentInChildren<Text>();
        totalPointsText = showTotalPoints.GetComponentInChildren<Text>();
        roundCounterText = roundCounter.GetComponentInChildren<Text>();
    }

    void Start()
    {

        currentTime = timeLimit;

    }

    void Update()
    {
        if (timeStarted)
        {
            currentTime -= Time.deltaTime;
        }
        // The number turns red below six seconds; because ToString("0") rounds, 5.6 seconds
        // already shows as a red 6.
        if (currentTime < 6f)
        {
            countDownText.color = Color.red;
        }
        else
        {
            countDownText.color = Color.white;
        }
        if (currentTime < 0f)
        { //Timer has ended
            timeStarted = false; //stop the timer with this boolean
            seconds = "0";
            GameController.round++; //Increment round number
            // The clock is refilled now but stays frozen, since timeStarted remains false until
            // startRound's banner finishes.
            currentTime = timeLimit; //restart the timer
            // roundPoints is added first, so a losing round also lowers the total that EndGame
            // compares against the stored top score.
            totalPoints += roundPoints; //Update score
            if (roundPoints <= 0)
            {
                EndGame();
                return;
            }

            nextRound();

        }
        else
        {
            seconds = currentTime.ToString("0");
        }


        countDownText.text = seconds; //Shows the time in the 
        roundPointsText.text = "Score: " + roundPoints; //Shows round points
        totalPointsText.text = "Total Score: " + totalPoints + "\nTop score: " + PlayerPrefs.GetInt("MaxScore"); //Shows  Total score
    }
    //Restarts the game
    private void reStart()
    {

        currentTime = timeLimit;
        totalPoints = 0;
        roundPoints = 0;
        timeStarted = true;
        GameController.round = 1;
    }
    /**
     * Moves the player to next round
     */
    private void nextRound()
    {

        roundPoints = 0;
        // Humans are only deactivated, not destroyed; FindGameObjectsWithTag skips inactive
        // objects, so they are not picked up again.
        totalHumans = GameObject.FindGameObjectsWithTag("Human"); //get all human on the screen
        foreach (GameObject human in totalHumans)
        {
            human.SetActive(false);//Kill it
        }
        // CancelInvoke stops the repeating DispatchHuman call, and StopAllCoroutines drops humans
        // still waiting out their random spawn delay.
        dispatcherController.CancelInvoke(); //Stop creating humans
        dispatcherController.StopAllCoroutines(); // Stop coroutines

        // Players are looked up once and cached; UnDrag clears each hand's grip so none keeps a
        // deactivated human.
        if (players == null)
        {
            players = FindObjectsOfType<PlayerController>();
        }

        foreach (PlayerController player in players)
        {
            player.UnDrag();
        }

        showRound();
    }

    /**
     * Show next round information and wait 4 seconds to start 
     * */
    public void showRound()
    {
        StartCoroutine(startRound());
    }

    public System.Collections.IEnumerator startRound()
    {
        // Round numbers start at 1, so subtracting one gives index 0 first; with three
        // backgrounds, round 4 wraps back to the first image.
        int round = GameController.round - 1;
        int bgImgIndex = round % backgroundImages.Count;
        background.GetComponent<Image>().sprite = backgroundImages[bgImgIndex];

        roundCounter.gameObject.SetActive(true);
        roundCounterText.text = "Round " + GameController.round + " GO!";

        yield return new WaitForSeconds(4);
        roundCounter.gameObject.SetActive(false);
        timeStarted = true;

        //Increase dispacher creating rate or max value
        if (GameController.round > 1)  {
            // With the default maximum of 10, this drops by 0.5 per round (9.5 in round 2) and
            // reaches 0 in round 21; from then on it is pinned at 0.1 and start delays are capped
            // at 1 second.
            dispatcherController.repeatRateMaxRange -= 0.5f;
            // RESET repeat rate to high frequency spawn new human
            if (dispatcherController.repeatRateMaxRange < 0.1f) {
                dispatcherController.startAtTimeMaxRange = 1.0f;
                dispatcherController.repeatRateMaxRange = 0.1f;
            }
        }

        dispatcherController.NewRound();
    }

    System.Collections.IEnumerator WaitAndLoad(int seconds)
    {
        yield return new WaitForSeconds(seconds);

        //Restart variables
        totalPoints = 0;
        // Static scores survive the scene load, so they are zeroed here before the reload.
        roundPoints = 0;

        SceneManager.LoadScene("mainScene");
    }

    private void EndGame()
    {
        // Show end game text
        roundCounter.gameObject.SetActive(true);
        roundCounterText.text = "Game over!";

        //if total score is greater than MaxScore record update it PlayerPrefs
        if (PlayerPrefs.GetInt("MaxScore") < totalPoints)
        {
            PlayerPrefs.SetInt("MaxScore", totalPoints);
        }

        StartCoroutine(WaitAndLoad(5));
    }
}
