// The engine's part: builds the scene in code from the scripts, every field the scripts read wired
// as the editor's scene would hold it, runs its frames (30 a second of game time) and passes a
// player's clicks, taps, typing and drags on to the scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds the built scene and drives it: Run turns one text command into a click, typing, a tap, a
/// drag or a wait, and then runs a frame. Show prints what the player would see. Both read the
/// player's hand through Hand.
/// </summary>
public class Host
{
    /// <summary>
    /// One frame of game time. Frames turns seconds into a count of these, so 2 seconds gives
    /// round(2 / (1/30)) = 60 frames.
    /// </summary>
    public const float STEP = 1f / 30;

    public readonly GameObject canvas;
    public readonly MenuManager menu;
    public readonly GameManager manager;
    public readonly AudioSource menuMusic;
    public readonly AudioSource gameSound;
    /// <summary>
    /// The playCount of gameSound at the last Show, so each Show reports only the card sounds
    /// played since the one before it.
    /// </summary>
    int soundsShown;

    public Host(string prefsPath)
    {
        // Clears the objects, behaviours, pending Invokes, quit flag and time, so a second Host
        // starts from an empty scene.
        Engine.Reset();
        PlayerPrefs.path = prefsPath;
        // Built under an inactive root, then set going at once, as a scene loads.
        canvas = new GameObject("canvas") { tag = "canvas" };
        // While the canvas is inactive, each AddComponent's refresh finds the new behaviour not
        // active in the hierarchy. So no OnEnable runs until SetActive(true) below, when every
        // field has been set.
        canvas.SetActive(false);
        menu = canvas.AddComponent<MenuManager>();
        menuMusic = Child(canvas, "Music").AddComponent<AudioSource>();
        menuMusic.clip = new AudioClip { name = "menu" };
        menu.menuMusic = menuMusic;
        menu.black = Child(canvas, "Black").AddComponent<Image>();
        // The order fixes the indices that loadLayer takes: 0 is the menu, 1 the game, 2 the stats
        // and 3 the rules. The game code below also depends on layer[1].
        menu.layer = new GameObject[] { Child(canvas, "Menu"), Child(canvas, "Game"), Child(canvas, "Stats"), Child(canvas, "Rules") };
        // One slot for each of layers 1 to 3: the side panel of layer i goes into slot i - 1.
        menu.hamburger = new GameObject[3];
        AddButton(menu.layer[0], "Play", () => menu.loadLayer(1));
        AddButton(menu.layer[0], "Stats", () => menu.loadLayer(2));
        AddButton(menu.layer[0], "Rules", () => menu.loadLayer(3));
        AddButton(menu.layer[0], "Quit", menu.quitGame);
        for (int i = 1; i <= 3; i++)
        {
            // Hidden so that only the menu layer is live at start.
            menu.layer[i].SetActive(false);
            AddButton(menu.layer[i], "Back", () => menu.loadLayer(0));
            GameObject panel = Child(menu.layer[i], "SideMenu");
            panel.SetActive(false);
            // side is declared inside the loop, so each layer's Side and Link buttons capture that
            // layer's own panel and not the last one made.
            Hamburger side = panel.AddComponent<Hamburger>();
            side.absSpeed = 800;
            side.hamburgerrScreen = panel;
            side.hamburgerButton = AddButton(menu.layer[i], "Side", side.manageHamburgerScreen);
            AddButton(panel, "Link", () => side.openURL("https://example.com/pirate-rummy"));
            menu.hamburger[i - 1] = panel;
        }

        GameObject game = menu.layer[1];
        // FindGameObjectsWithTag returns only objects active in the hierarchy, so this tag can be
        // found only while the game layer is showing.
        game.tag = "manager";
        manager = game.AddComponent<GameManager>();
        menu.gameManager = game;
        manager.Game = game;
        // Each suit array holds 13 sprites, ace first and king last; see Suit.
        manager.heart = Suit("H");
        manager.spade = Suit("S");
        manager.diamond = Suit("D");
        manager.clubs = Suit("C");
        manager.joker = new Sprite { name = "JK" };
        GameObject prefabs = Child(canvas, "Prefabs");
        // With Prefabs inactive, the template is skipped by GetComponentsInChildren and its card
        // behaviour never goes live. A clone copies the template's own active flag, which is true,
        // and it has no parent, so each clone is live at once.
        prefabs.SetActive(false);
        GameObject template = Child(prefabs, "card");
        template.tag = "card";
        template.AddComponent<card>();
        template.AddComponent<Image>();
        template.AddComponent<Button>();
        template.AddComponent<BoxCollider2D>().size = new Vector2(80, 110);
        manager.cardPrefab = template;
        GameObject sound = Child(game, "GameSound");
        gameSound = sound.AddComponent<AudioSource>();
        GameSound player = sound.AddComponent<GameSound>();
        player.clip = new AudioClip[] { new AudioClip { name = "draw" } };
        // Index into player.clip, whose only entry is the draw clip.
        player.DRAW = 0;
        manager.gameSound = gameSound;
        // Read from the folder of the running program; File.ReadAllText throws if playerNames.txt
        // is not there, and the Host is never built.
        manager.playerNames = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "playerNames.txt")));
        manager.mainText = AddText(game, "Main");
        manager.contractType = AddText(game, "Contract");
        manager.scoresText = AddText(game, "Scores");
        manager.timeText = AddText(game, "Timer");
        manager.deckSprite = Child(game, "DeckImage").AddComponent<Image>();
        manager.opNameDisplay = new Text[3];
        // Each opponent gets its own child object, Opponent1 to Opponent3, holding a Name text at
        // index 0 to 2.
        for (int i = 0; i < 3; i++)
        {
            manager.opNameDisplay[i] = AddText(Child(game, "Opponent" + (i + 1)), "Name");
        }
        InputField field = Child(game, "NameField").AddComponent<InputField>();
        field.textComponent = AddText(field.gameObject, "Text");
        field.placeholder = AddText(field.gameObject, "Placeholder", "Tap here to enter name!");
        // The type command writes into the first live InputField it finds, and this is the only
        // one built.
        manager.inputField = new InputField[] { field };
        manager.enterNames = AddButton(game, "Go", manager.finishEnterNames);
        AddButton(game, "Deck", () => manager.drawCardEditor(0));
        AddButton(game, "Pile", () => manager.drawCardEditor(1));
        manager.meldButton = AddButton(game, "Meld", manager.meldEditor);
        manager.goToDiscard = AddButton(game, "Skip", () => manager.changeStateTO(4));
        manager.extray = AddButton(game, "Yes", () => manager.extracardplayer0(true));
        manager.extran = AddButton(game, "No", () => manager.extracardplayer0(false));
        manager.gameEndMenu = Child(game, "GameOver");
        manager.finalMSG = AddText(manager.gameEndMenu, "Final");
        // Hidden only after finalMSG is added, so the text exists whenever the game turns the menu
        // on.
        manager.gameEndMenu.SetActive(false);

        StatsManager stats = menu.layer[2].AddComponent<StatsManager>();
        stats.generalInfo = AddText(menu.layer[2], "Greeting");
        Sprite[] badges = { new Sprite { name = "bronze" }, new Sprite { name = "silver" }, new Sprite { name = "gold" } };
        // All eight achievements share this one array: bronze, silver and gold at indices 0, 1 and
        // 2.
        stats.acv1 = stats.acv2 = stats.acv3 = stats.acv4 = stats.acv5 = stats.acv6 = stats.acv7 = stats.acv8 = badges;
        stats.curACV = new Image[8];
        stats.curText = new Text[8];
        // Badge1 and Achievement1 go at index 0, and so on up to index 7.
        for (int i = 0; i < 8; i++)
        {
            stats.curACV[i] = Child(menu.layer[2], "Badge" + (i + 1)).AddComponent<Image>();
            stats.curText[i] = AddText(menu.layer[2], "Achievement" + (i + 1));
        }

        // The refresh sends OnEnable to each behaviour now live: the menu and what sits under the
        // menu layer. Behaviours under the hidden layers, side panels, Prefabs and GameOver wait
        // until their own objects are turned on.
        canvas.SetActive(true);
        menuMusic.Play();
        // The first frame sends Start and then Update to each live behaviour.
        Engine.Frame(STEP);
    }

    /// <summary>
    /// Becomes true once a script calls Application.Quit. Frames then stops early, and the console
    /// loop ends.
    /// </summary>
    public bool quit { get { return Engine.quit; } }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // SetParent also refreshes the child, but under the inactive canvas nothing goes live yet.
        go.transform.SetParent(parent.transform);
        return go;
    }

    static Button AddButton(GameObject parent, string name, UnityAction onClick)
    {
        Button b = Child(parent, name).AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    static Text AddText(GameObject parent, string name, string text = "")
    {
        Text t = Child(parent, name).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // Placeholder faces: index 0 the ace, 1 to 12 the 2 to the king.
    static Sprite[] Suit(string suit)
    {
        string[] ranks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
        return Array.ConvertAll(ranks, r => new Sprite { name = r + suit });
    }

    public void Frames(float seconds)
    {
        // The count is rounded: 0.01 s gives round(0.3) = 0 frames, and a negative time runs none.
        for (int i = (int)Math.Round(seconds / STEP); i > 0 && !quit; i--)
        {
            Engine.Frame(STEP);
        }
    }

    // Runs one command and a frame after it; returns what it prints.
    public string Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The text after the first word, with the spaces inside it kept: "type Ann Bo" gives "Ann
        // Bo".
        string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length + 1) : "";
        List<GameObject> hand = Hand();
        int n = 0;
        float x = 0, y = 0, seconds = 0;
        // A 1-based position in the hand. With 7 cards, "tap 8" fails this test and falls through
        // to the help text.
        bool inHand = words.Length > 1 && int.TryParse(words[1], out n) && n >= 1 && n <= hand.Count;
        // Holds only for exactly four words: the card number and the two screen coordinates.
        bool point = words.Length == 4 && float.TryParse(words[2], out x) && float.TryParse(words[3], out y);
        string said = "";
        try
        {
            // A case whose when-test fails drops to default, so "wait x" or "drag 2" prints the
            // command list.
            switch (words.Length > 0 ? words[0] : "")
            {
                case "show":
                    said = Show();
                    break;
                case "click":
                    // Searches only live objects, in draw order, and takes the first button whose
                    // name matches. Card buttons are left out, so cards are reached only by tap
                    // and drag.
                    Button button = Array.Find(canvas.GetComponentsInChildren<Button>(), b => b.gameObject.name == rest && b.GetComponent<card>() == null);
                    if (button == null)
                    {
                        // Early returns like this one skip the frame at the end.
                        return "no button " + rest + "\n";
                    }
                    button.OnPointerClick(new PointerEventData());
                    break;
                case "type":
                    InputField[] fields = canvas.GetComponentsInChildren<InputField>();
                    if (fields.Length == 0)
                    {
                        return "no input field\n";
                    }
                    fields[0].text = rest;
                    break;
                case "tap" when inHand:
                    hand[n - 1].GetComponent<Button>().OnPointerClick(new PointerEventData());
                    break;
                case "drag" when inHand && point:
                    card dragged = hand[n - 1].GetComponent<card>();
                    // The drag starts where the card now is on screen. A frame runs after the
                    // start and after the move, so the scripts' Update sees each step as it would
                    // in a real drag.
                    dragged.OnBeginDrag(new PointerEventData { position = ScreenPoint(dragged.transform) });
                    Engine.Frame(STEP);
                    PointerEventData to = new PointerEventData { position = new Vector2(x, y) };
                    dragged.OnDrag(to);
                    Engine.Frame(STEP);
                    dragged.OnEndDrag(to);
                    break;
                case "wait" when float.TryParse(rest, out seconds):
                    Frames(seconds);
                    break;
                default:
                    return "commands: show, click NAME, type TEXT, tap N, drag N X Y, wait S, quit (N a card of the hand)\n";
            }
        }
        catch (Exception e)
        {
            // As the engine's event system does: the script's exception is logged and play goes on.
            Engine.exceptions++;
            Console.Error.WriteLine(e);
        }
        // Runs even after an exception, so Update and any due Invokes follow each command except
        // those that returned early.
        Engine.Frame(STEP);
        return said;
    }

    // The player's hand, empty until the game has started.
    List<GameObject> Hand()
    {
        // Takes the first list of manager.hand as the player's hand; Run and Show both number
        // cards from it.
        return manager.hand == null ? new List<GameObject>() : manager.hand[0];
    }

    // Pixels of the 1280 by 720 screen, 0 0 at bottom left; the canvas's centre is the screen's.
    public static Vector2 ScreenPoint(Transform t)
    {
        // Sums the parents' local positions through Transform.position, ignoring scale and
        // rotation: a card at 0,0 gives 640,360.
        return new Vector2(t.position.x + 640, t.position.y + 360);
    }

    static bool OnScreen(Vector2 p)
    {
        // Edges are included. A card at x = -1 lies off screen and is left out of the table.
        return p.x >= 0 && p.x <= 1280 && p.y >= 0 && p.y <= 720;
    }

    static string Face(card c)
    {
        Sprite s = c.GetComponent<Image>().sprite;
        // "?" marks a card with no sprite, and "^" a card flagged as a potential meld.
        return (s == null ? "?" : s.name) + (c.potentialMeld ? "^" : "");
    }

    static string At(Vector2 p)
    {
        // Rounds to whole pixels: 640.4,359.6 prints as "640,360".
        return (int)Math.Round(p.x) + "," + (int)Math.Round(p.y);
    }

    // Each visible text, the visible buttons, then the cards: the hand numbered from 1, and of the
    // cards lying on one spot the top one.
    public string Show()
    {
        StringBuilder screen = new StringBuilder();
        // Only live texts are listed, with line breaks shown as " / ".
        foreach (Text t in canvas.GetComponentsInChildren<Text>())
        {
            if (t.text.Trim().Length > 0)
            {
                screen.AppendLine("  " + t.text.Trim().Replace("\n", " / "));
            }
        }
        screen.Append("buttons:");
        foreach (Button b in canvas.GetComponentsInChildren<Button>())
        {
            if (b.GetComponent<card>() == null)
            {
                // "(off)" marks a button that is not interactable.
                screen.Append(" " + b.gameObject.name + (b.interactable ? "" : "(off)"));
            }
        }
        screen.AppendLine();
        string images = "";
        foreach (Image i in canvas.GetComponentsInChildren<Image>())
        {
            // Cards are left out here and listed under table or hand.
            if (i.sprite != null && i.GetComponent<card>() == null)
            {
                images += " " + i.gameObject.name + "=" + i.sprite.name;
            }
        }
        if (images.Length > 0)
        {
            screen.AppendLine("images:" + images);
        }
        List<GameObject> hand = Hand();
        Dictionary<string, string> table = new Dictionary<string, string>();
        foreach (card c in canvas.GetComponentsInChildren<card>())
        {
            Vector2 p = ScreenPoint(c.transform);
            if (OnScreen(p) && !hand.Contains(c.gameObject))
            {
                // Keyed by rounded position, and cards come in draw order. So when cards share a
                // spot, the one drawn last, the top card, overwrites the rest.
                table[At(p)] = c.GetComponent<Image>().sprite.name + "@" + At(p);
            }
        }
        if (table.Count > 0)
        {
            screen.AppendLine("table: " + string.Join(" ", table.Values));
        }
        // The hand is listed only while the game layer is live.
        if (hand.Count > 0 && manager.gameObject.activeInHierarchy)
        {
            screen.Append("hand:");
            for (int i = 0; i < hand.Count; i++)
            {
                screen.Append(" " + (i + 1) + ":" + Face(hand[i].GetComponent<card>()) + "@" + At(ScreenPoint(hand[i].transform)));
            }
            screen.AppendLine();
        }
        // For example, with playCount at 5 and 3 at the last Show, this prints 2.
        screen.AppendLine("music " + (menuMusic.isPlaying ? "on" : "off") + ", card sounds " + (gameSound.playCount - soundsShown));
        soundsShown = gameSound.playCount;
        return screen.ToString();
    }
}
