using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spawns figures from both sides in pairs while the round timer runs.
/// </summary>
public class MasterDispatcherController : MonoBehaviour
{

    public BrokenHumanController humanObject;

    [Header("Start time")]
    public float startAtTimeMinRange = 0f;
    public float startAtTimeMaxRange = 3f;

    [Header("Generation rate")]
    public float repeatRateMinRange = 1.5f;
    public float repeatRateMaxRange = 10f;

    public List<GameObject> spawnListLeftSide;
    public List<GameObject> spawnListRightSide;

    [Header("Outline materials")]
    public Material blueOutline;
    public Material redOutline;

    private float startAtTime;
    private float repeatRate;

    /**
     * Called from displayer class (at startRound())
     * Method to dispatch the humans (left and right side)
     */
    public void NewRound()
    {
        // The interval is drawn once per round, so InvokeRepeating keeps one fixed rate for that
        // round.
        startAtTime = Random.Range(startAtTimeMinRange, startAtTimeMaxRange);
        repeatRate = Random.Range(repeatRateMinRange, repeatRateMaxRange);
        //Create human at X time
        InvokeRepeating("DispatchHuman", startAtTime, repeatRate);
        //Creates the three lines to be able to match
        //Get the transform point position from array
        List<float> ySpawnPointsLeft = new List<float>();
        // At least three left spawn points are needed; the lowest three y values after sorting
        // become the bottom, mid and top lines.
        foreach (GameObject spawnPoint in spawnListLeftSide)
        {
            ySpawnPointsLeft.Add(spawnPoint.transform.position.y);
        }
        //Sorts array
        ySpawnPointsLeft.Sort();
        //Asigns the y to the key lines
        GameController.bottomLine = ySpawnPointsLeft[0];
        GameController.midLine = ySpawnPointsLeft[1];
        GameController.topLine = ySpawnPointsLeft[2];
    
    }

    /**
    * Spawns / Instansiate the game object 
    * */
   System.Collections.IEnumerator Prometeo(Transform RowTransform, Side side, Affinity affinity)
    {
        // Each figure also waits a random delay up to the largest interval, so the two figures of
        // a pair appear at different times.
        float waitTime = Random.Range(0.0f, repeatRateMaxRange);
        yield return new WaitForSeconds(waitTime);
        var generatedHuman = Instantiate(humanObject, RowTransform.position, RowTransform.rotation);

        //Set Outline material
        generatedHuman.side = side;
        switch (side)
        {
            case Side.Left:
                generatedHuman.GetComponent<Image>().material = redOutline;
                break;
            case Side.Right:
                generatedHuman.GetComponent<Image>().material = blueOutline;
                break;
        }
        generatedHuman.affinity = affinity;
        generatedHuman.transform.SetParent(RowTransform); //make the spawn point to be the parent		
    }

    private void DispatchHuman()
    {
        // The repeat keeps running during the countdown but creates nothing until the timer
        // starts.
        if (Displayer.timeStarted)
        {

            Transform rowTransformLeft = getRandomSpawnPoint(spawnListLeftSide).transform;
            Transform rowTransformRight = getRandomSpawnPoint(spawnListRightSide).transform;


            Affinity affinityLeft = getRandomAffinity();
            Affinity affinityRight;


            //Choose a different affinity for right character
            if (Random.value <= 0.5f)
            {
                affinityRight = affinityLeft;
            }
            else
            {
                affinityRight = getRandomAffinity();
            }

            StartCoroutine(Prometeo(rowTransformLeft, Side.Left, affinityLeft));
            StartCoroutine(Prometeo(rowTransformRight, Side.Right, affinityRight));
         
       }
    }

    /**
     * Get a random affinity from Affinity enum
     */
    private Affinity getRandomAffinity()
    {
        int totalAffinities = System.Enum.GetNames(typeof(Affinity)).Length;
        // The upper bound is exclusive, so every member from 0 to 10 can be picked.
        int random = Random.Range(0, totalAffinities);
        System.Array values = System.Enum.GetValues(typeof(Affinity));
        Affinity randomAffinity = (Affinity)values.GetValue(random);
        return randomAffinity;
    }
    /*
     * Randomly get the spawn point to create a human
     */
    private GameObject getRandomSpawnPoint(List<GameObject> spawnList)
    {
        int random = Random.Range(0, spawnList.Count);
        return spawnList[random];
    }
}
