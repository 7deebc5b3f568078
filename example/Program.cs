using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds mainScene's objects as the scene would hold them, then plays from typed
/// lines: "NAME VALUE" holds an input, "wait SECONDS" runs the game and prints the screen,
/// "drag X1 Y1 X2 Y2" drags with the pointer.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            Random.InitState(int.Parse(args[0]));
        }
        SceneManager.scenes["mainScene"] = BuildMainScene;
        SceneManager.LoadScene("mainScene");
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            float[] numbers = System.Array.ConvertAll(words[1..], word => float.Parse(word, CultureInfo.InvariantCulture));
            if (words[0] == "wait")
            {
                Run(numbers[0]);
                PrintScreen();
            }
            else if (words[0] == "drag")
            {
                Drag(new Vector2(numbers[0], numbers[1]), new Vector2(numbers[2], numbers[3]));
            }
            else
            {
                Input.Set(words[0], numbers[0]);
            }
        }
    }

    public static void Run(float seconds)
    {
        for (int step = 0; step < System.Math.Round(seconds / Time.deltaTime); step++)
        {
            Engine.Step();
        }
    }

    /// <summary>What the EventSystem and a figure's drag events do for one pointer drag.</summary>
    public static void Drag(Vector2 from, Vector2 to)
    {
        foreach (DragHandler figure in Object.FindObjectsOfType<DragHandler>())
        {
            if (figure.GetComponent<BoxCollider2D>().OverlapPoint(from))
            {
                figure.beingDragged();
                figure.Drag(new Vector3(to.x, to.y, 0f));
                foreach (DropSlot slot in Object.FindObjectsOfType<DropSlot>())
                {
                    if (slot.GetComponent<BoxCollider2D>().OverlapPoint(to))
                    {
                        slot.OnDrop(new PointerEventData());
                        break;
                    }
                }
                figure.endDrag();
                return;
            }
        }
    }

    static void PrintScreen()
    {
        System.Console.WriteLine("t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            if (text.enabled && !string.IsNullOrEmpty(text.text))
            {
                System.Console.WriteLine("  text " + text.gameObject.name + ": " + text.text.Replace("\n", " | ") + (text.color == Color.red ? " (red)" : ""));
            }
        }
        foreach (Image image in Object.FindObjectsOfType<Image>())
        {
            if (image.sprite != null)
            {
                Vector3 p = image.transform.position;
                System.Console.WriteLine("  image " + image.gameObject.name + " (" + p.x.ToString("0", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0", CultureInfo.InvariantCulture) + ") " + image.sprite.name
                    + (image.material != null ? " " + image.material.name : "") + (image.transform.rotation.eulerAngles.y != 0f ? " flipped" : ""));
            }
        }
        foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
        {
            if (source.isPlaying)
            {
                System.Console.WriteLine("  sound " + source.gameObject.name + ": " + source.clip.name);
            }
        }
    }

    public static void BuildMainScene()
    {
        GameObject gameControllerObject = Make("GameController", null, 0f, 0f);
        gameControllerObject.AddComponent<AudioSource>();
        GameController gameController = gameControllerObject.AddComponent<GameController>();

        SoundController sound = Make("SoundController", null, 0f, 0f).AddComponent<SoundController>();
        sound.bgMusic1 = Clip("bgMusic1");
        sound.bgMusic2 = Clip("bgMusic2");
        sound.bgMusic3 = Clip("bgMusic3");
        sound.bgMusic4 = Clip("bgMusic4");
        sound.bgMusic5 = Clip("bgMusic5");
        sound.match = Clip("match");
        sound.missMatch = Clip("missMatch");
        sound.grab = Clip("grab");
        sound.showIcon = Clip("showIcon");
        gameController._soundCont = sound;

        Displayer display = Make("Displayer", null, 0f, 0f).AddComponent<Displayer>();
        display.countDown = Panel("CountDown", 640f, 690f);
        display.showTotalPoints = Panel("TotalPoints", 1100f, 690f);
        display.roundCounter = Panel("RoundCounter", 640f, 360f);
        display.showRoundPoints = Panel("RoundPoints", 180f, 690f);
        display.showRealPoints = Panel("RealPoints", 180f, 660f);
        display.background = Make("Background", null, 640f, 360f);
        display.background.AddComponent<Image>();
        display.backgroundImages = new List<Sprite> { Art("background1"), Art("background2"), Art("background3"), Art("background4") };
        display.timeLimit = 20f;
        gameController.display = display;

        MasterDispatcherController dispatcher = Make("Dispatcher", null, 0f, 0f).AddComponent<MasterDispatcherController>();
        dispatcher.redOutline = new Material { name = "redOutline" };
        dispatcher.blueOutline = new Material { name = "blueOutline" };
        dispatcher.spawnListLeftSide = new List<GameObject>();
        dispatcher.spawnListRightSide = new List<GameObject>();
        foreach (float y in new[] { 180f, 360f, 540f })
        {
            dispatcher.spawnListLeftSide.Add(Make("SpawnLeft", null, 40f, y));
            dispatcher.spawnListRightSide.Add(Make("SpawnRight", null, 1240f, y));
        }

        // The prefab sits under an inactive holder, so it is not part of the running scene.
        GameObject prefabs = Make("Prefabs", null, 0f, 0f);
        prefabs.SetActive(false);
        GameObject figure = Make("Human", prefabs.transform, 0f, 0f);
        figure.tag = "Human";
        figure.AddComponent<Image>();
        figure.AddComponent<Rigidbody2D>();
        figure.AddComponent<BoxCollider2D>();
        figure.AddComponent<AudioSource>();
        figure.AddComponent<CanvasGroup>();
        figure.AddComponent<DragHandler>();
        BrokenHumanController human = figure.AddComponent<BrokenHumanController>();
        human.dialog = Make("Dialog", figure.transform, 0f, 70f);
        human.iconDialog = human.dialog.AddComponent<Image>();
        human.dialog.SetActive(false);
        dispatcher.humanObject = human;

        gameController.player1 = Hand(1, Side.Left, 320f);
        gameController.player2 = Hand(2, Side.Right, 960f);

        MusicManager music = Make("MusicManager", null, 0f, 0f).AddComponent<MusicManager>();
        music.musicSource1 = music.gameObject.AddComponent<AudioSource>();
        music.arrayTracks = new[] { Clip("track0"), Clip("track1"), Clip("track2"), Clip("track3"), Clip("track4"), Clip("track5") };

        Slot(Side.Left, 320f);
        Slot(Side.Right, 960f);
    }

    static GameObject Make(string name, Transform parent, float x, float y)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent);
        made.transform.position = new Vector3(x, y, 0f);
        return made;
    }

    static Image Panel(string name, float x, float y)
    {
        GameObject panel = Make(name, null, x, y);
        Make(name + "Text", panel.transform, x, y).AddComponent<Text>();
        return panel.AddComponent<Image>();
    }

    static GameObject Hand(int number, Side side, float x)
    {
        GameObject hand = Make("Player" + number, null, x, 360f);
        PlayerController player = hand.AddComponent<PlayerController>();
        player.speed = 300f;
        player.horizontal = "Horizontal" + number;
        player.vertical = "Vertical" + number;
        player.grab = "Grab" + number;
        player.dialogue = "Dialogue" + number;
        player.side = side;
        player.openHandImage = Art("openHand");
        player.closedHandImage = Art("closedHand");
        hand.AddComponent<Rigidbody2D>();
        hand.AddComponent<Image>().sprite = player.openHandImage;
        hand.AddComponent<BoxCollider2D>().size = new Vector2(40f, 40f);
        Make("Player" + number + "Label", hand.transform, x, 400f).AddComponent<Text>().text = "Player " + number;
        hand.SetActive(false);
        return hand;
    }

    static void Slot(Side side, float x)
    {
        GameObject slot = Make("DropSlot" + side, null, x, 640f);
        slot.AddComponent<DropSlot>().side = side;
        slot.AddComponent<BoxCollider2D>().size = new Vector2(80f, 80f);
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static Sprite Art(string name) => new Sprite { name = name };
}
