using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays a new game of mainScene as the example builds it.</summary>
public class GameTests
{
    public GameTests()
    {
        Displayer.timeStarted = false;
        Displayer.roundPoints = 0;
        Displayer.totalPoints = 0;
        Cursor.visible = true;
        foreach (string input in new[] { "Horizontal", "Vertical", "Grab", "Dialogue" })
        {
            Input.Set(input + "1", 0f);
            Input.Set(input + "2", 0f);
        }
        Random.InitState(7);
        SceneManager.scenes["mainScene"] = Program.BuildMainScene;
        SceneManager.LoadScene("mainScene");
        Program.Run(0.1f);
    }

    static string Shown(string name) => Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.gameObject.name == name && t.enabled)?.text;

    static GameObject Hand(int number) => number == 1 ? Object.FindObjectOfType<GameController>().player1 : Object.FindObjectOfType<GameController>().player2;

    static string SpriteOf(GameObject shown) => shown.GetComponent<Image>().sprite?.name;

    /// <summary>Creates a standing figure the way the dispatcher's Prometeo does.</summary>
    static BrokenHumanController Spawn(Side side, Affinity affinity, float x, float y)
    {
        MasterDispatcherController dispatcher = Object.FindObjectOfType<MasterDispatcherController>();
        BrokenHumanController human = Object.Instantiate(dispatcher.humanObject, new Vector3(x, y, 0f), new Quaternion());
        human.side = side;
        human.affinity = affinity;
        human.transform.SetParent(dispatcher.spawnListLeftSide[0].transform);
        Engine.Step();
        human.speed = 0f;
        return human;
    }

    [Fact]
    public void StartingShowsRoundOneThenStartsTheTimer()
    {
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(PlayerPrefs.HasKey("MaxScore"));
        Assert.Equal(1, GameController.round);
        Assert.Equal("Round 1 GO!", Shown("RoundCounterText"));
        Assert.Equal("background1", SpriteOf(Object.FindObjectOfType<Displayer>().background));
        Assert.True(Hand(1).activeSelf && Hand(2).activeSelf);
        Assert.False(Displayer.timeStarted);

        Program.Run(4f);
        Assert.Null(Shown("RoundCounterText"));
        Assert.True(Displayer.timeStarted);
    }

    [Fact]
    public void FiguresSpawnOnlyWhileTheTimerRunsAndWalk()
    {
        Program.Run(3.8f);
        Assert.Empty(Object.FindObjectsOfType<BrokenHumanController>());

        Program.Run(19.9f);
        BrokenHumanController[] figures = Object.FindObjectsOfType<BrokenHumanController>();
        Assert.Contains(figures, f => f.side == Side.Left);
        Assert.Contains(figures, f => f.side == Side.Right);
        foreach (BrokenHumanController figure in figures)
        {
            bool left = figure.side == Side.Left;
            Assert.Equal(left ? 40f : 1240f, figure.transform.parent.position.x);
            Assert.Equal(left ? "redOutline" : "blueOutline", figure.GetComponent<Image>().material.name);
            Assert.Equal(left ? 0f : 180f, figure.transform.rotation.eulerAngles.y);
            Assert.StartsWith("psj", SpriteOf(figure.gameObject));
            Assert.Equal("Human", figure.tag);
            Assert.True(left ? figure.speed > 0f : figure.speed < 0f);
        }
        BrokenHumanController walker = figures[0];
        float x = walker.transform.position.x;
        Program.Run(1f);
        Assert.Equal(x + walker.speed, walker.transform.position.x, 0.5f);
    }

    [Fact]
    public void HandsMoveOnTheirOwnAxesAndStayOnScreen()
    {
        Input.Set("Horizontal1", 1f);
        Input.Set("Vertical1", -1f);
        Program.Run(5f);
        Assert.Equal(new Vector3(1275f, 5f, 0f), Hand(1).transform.position);
        Assert.Equal(new Vector3(960f, 360f, 0f), Hand(2).transform.position);
        Assert.Null(Shown("Player1Label"));

        Input.Set("Horizontal1", -1f);
        Input.Set("Vertical1", 1f);
        Program.Run(5f);
        Assert.Equal(new Vector3(5f, 715f, 0f), Hand(1).transform.position);
    }

    [Fact]
    public void HandCarriesOnlyFiguresOfItsOwnSide()
    {
        Spawn(Side.Right, Affinity.CATS, 320f, 360f);
        BrokenHumanController left = Spawn(Side.Left, Affinity.CATS, 320f, 200f);
        Input.Set("Grab1", 1f);
        Program.Run(0.1f);
        Assert.Equal("openHand", SpriteOf(Hand(1)));

        Input.Set("Vertical1", -1f);
        Program.Run(0.5f);
        Input.Set("Vertical1", 0f);
        Input.Set("Horizontal1", 1f);
        Program.Run(0.5f);
        Assert.Equal("closedHand", SpriteOf(Hand(1)));
        Assert.InRange(left.transform.position.x, 440f, 475f);
        Assert.True(left.grabed);

        Input.Set("Grab1", 0f);
        Program.Run(0.5f);
        Assert.Equal("openHand", SpriteOf(Hand(1)));
        Assert.InRange(left.transform.position.x, 440f, 475f);
    }

    [Fact]
    public void DialogueButtonShowsTheHobbyForAMoment()
    {
        BrokenHumanController figure = Spawn(Side.Left, Affinity.PLANTS, 320f, 360f);
        Input.Set("Dialogue1", 1f);
        Program.Run(0.1f);
        Input.Set("Dialogue1", 0f);
        Assert.True(figure.dialog.activeSelf);
        Assert.Equal("PLANTS", figure.iconDialog.sprite.name);
        Assert.Equal("showIcon", figure.GetComponent<AudioSource>().clip.name);
        Assert.True(figure.GetComponent<AudioSource>().isPlaying);

        Program.Run(1.6f);
        Assert.False(figure.dialog.activeSelf);
    }

    [Theory]
    [InlineData(Affinity.CATS, 1, "correct", "match")]
    [InlineData(Affinity.ART, -1, "wrong", "missMatch")]
    public void CarryingAFigureOntoTheOtherSideScoresThePairOnce(Affinity rightAffinity, int points, string icon, string clip)
    {
        BrokenHumanController left = Spawn(Side.Left, Affinity.CATS, 320f, 360f);
        BrokenHumanController right = Spawn(Side.Right, rightAffinity, 500f, 360f);
        left.speed = 10f;
        right.speed = -10f;
        Input.Set("Grab1", 1f);
        Input.Set("Horizontal1", 1f);
        Program.Run(0.5f);

        Assert.Equal(points, Displayer.roundPoints);
        Assert.Equal(clip, left.GetComponent<AudioSource>().clip.name);
        Assert.Equal("openHand", SpriteOf(Hand(1)));
        Program.Run(0.5f);
        foreach (BrokenHumanController figure in new[] { left, right })
        {
            Assert.Equal(icon, figure.iconDialog.sprite.name);
            Assert.False(figure.GetComponent<BoxCollider2D>().enabled);
            Assert.Equal(points > 0, figure.transform.position.y > 360f);
        }
        Assert.Equal(points, Displayer.roundPoints);
    }

    [Theory]
    [InlineData(false, 0)]
    [InlineData(true, 1)]
    public void APairMeetingScoresOnlyWhenOneIsHeld(bool rightHeld, int points)
    {
        BrokenHumanController left = Spawn(Side.Left, Affinity.CATS, 640f, 300f);
        BrokenHumanController right = Spawn(Side.Right, Affinity.CATS, 800f, 300f);
        right.grabed = rightHeld;
        right.transform.position = new Vector3(660f, 300f, 0f);
        Program.Run(0.1f);
        Assert.Equal(points, Displayer.roundPoints);
        Assert.Equal(rightHeld ? "out" : "normal", left.movement);
    }

    [Fact]
    public void CountdownAndScoresAreShown()
    {
        Program.Run(10f);
        Assert.Equal("14", Shown("CountDownText"));
        Assert.Equal(Color.white, Object.FindObjectsOfType<Text>().Single(t => t.gameObject.name == "CountDownText").color);
        Displayer.roundPoints = 2;
        Displayer.totalPoints = 3;
        PlayerPrefs.SetInt("MaxScore", 7);
        Program.Run(8f);
        Assert.Equal("6", Shown("CountDownText"));
        Assert.Equal(Color.red, Object.FindObjectsOfType<Text>().Single(t => t.gameObject.name == "CountDownText").color);
        Assert.Equal("Score: 2", Shown("RoundPointsText"));
        Assert.Equal("Total Score: 3\nTop score: 7", Shown("TotalPointsText"));
    }

    [Theory]
    [InlineData(10f, 9.5f, 3f)]
    [InlineData(0.3f, 0.1f, 1f)]
    public void ARoundWithPointsLeadsToAFasterNextRound(float maxRate, float nextMaxRate, float nextStartMax)
    {
        MasterDispatcherController dispatcher = Object.FindObjectOfType<MasterDispatcherController>();
        dispatcher.repeatRateMaxRange = maxRate;
        Program.Run(23.7f);
        Spawn(Side.Left, Affinity.CATS, Hand(1).transform.position.x, Hand(1).transform.position.y);
        Program.Run(0.1f);
        Assert.Equal("closedHand", SpriteOf(Hand(1)));
        Displayer.roundPoints = 2;
        Program.Run(0.2f);

        Assert.Equal("Round 2 GO!", Shown("RoundCounterText"));
        Assert.Equal(2, Displayer.totalPoints);
        Assert.Equal(0, Displayer.roundPoints);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Human"));
        Assert.Equal("openHand", SpriteOf(Hand(1)));
        Assert.Equal("background2", SpriteOf(Object.FindObjectOfType<Displayer>().background));
        Program.Run(3.5f);
        Assert.False(Displayer.timeStarted);
        Assert.Equal(maxRate, dispatcher.repeatRateMaxRange);

        Program.Run(0.5f);
        Assert.True(Displayer.timeStarted);
        Assert.Null(Shown("RoundCounterText"));
        Assert.Equal(nextMaxRate, dispatcher.repeatRateMaxRange, 0.001f);
        Assert.Equal(nextStartMax, dispatcher.startAtTimeMaxRange);
    }

    [Theory]
    [InlineData(0, 3, 5)]
    [InlineData(-1, 9, 9)]
    public void ARoundWithoutPointsEndsTheGameAndKeepsTheTopScore(int roundPoints, int topScore, int keptTopScore)
    {
        PlayerPrefs.SetInt("MaxScore", topScore);
        Displayer.totalPoints = 5;
        Displayer.roundPoints = roundPoints;
        Program.Run(24.2f);
        Assert.Equal("Game over!", Shown("RoundCounterText"));
        Assert.Equal(5 + roundPoints, Displayer.totalPoints);
        Assert.Equal(keptTopScore, PlayerPrefs.GetInt("MaxScore"));

        Program.Run(5f);
        Assert.Equal(1, GameController.round);
        Assert.Equal("Round 1 GO!", Shown("RoundCounterText"));
        Assert.Equal("Total Score: 0\nTop score: " + keptTopScore, Shown("TotalPointsText"));
    }

    [Fact]
    public void MusicFollowsTheRound()
    {
        AudioSource music = Object.FindObjectOfType<MusicManager>().musicSource1;
        Assert.Equal("track1", music.clip.name);
        Assert.True(music.isPlaying);
        foreach ((int round, string track) in new[] { (2, "track2"), (5, "track5") })
        {
            GameController.round = round;
            Program.Run(0.02f);
            Assert.Equal(track, music.clip.name);
            Assert.True(music.isPlaying);
        }
    }

    [Theory]
    [InlineData(320f, 640f, false, "DropSlotLeft")]
    [InlineData(960f, 640f, true, "DropSlotRight")]
    [InlineData(960f, 640f, false, "SpawnLeft")]
    [InlineData(640f, 100f, false, "SpawnLeft")]
    public void DroppingAFigureOnASlotKeepsItOnlyOnItsSide(float x, float y, bool anySide, string parent)
    {
        foreach (DropSlot slot in Object.FindObjectsOfType<DropSlot>())
        {
            slot.anySide = anySide;
        }
        BrokenHumanController figure = Spawn(Side.Left, Affinity.CATS, 500f, 300f);
        Program.Drag(new Vector2(500f, 300f), new Vector2(x, y));
        Assert.Equal(parent, figure.transform.parent.gameObject.name);
        Assert.Equal(parent == "SpawnLeft" ? new Vector3(500f, 300f, 0f) : new Vector3(x, y, 0f), figure.transform.position);
    }

    [Theory]
    [InlineData(500f, 540f)]
    [InlineData(350f, 360f)]
    [InlineData(450f, 180f)]
    public void NearestLineFallsToTheBottomOnATie(float y, float line)
    {
        Program.Run(4f);
        Assert.Equal(line, Spawn(Side.Left, Affinity.CATS, 640f, y).checkNearestY());
    }
}
