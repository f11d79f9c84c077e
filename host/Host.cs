// The host: does the engine's part. It builds the game's scenes as the scene files would hold them,
// runs frames, takes typed commands from standard input and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using ChartboostSDK;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the stub engine from a text console. Main boots scene 0, then sends each input line to
/// Run, which applies the command, steps frames until the board settles and prints View. Shared
/// state lives in the engine statics and in startColors, which Game sets each time it builds a
/// board.
/// </summary>
public static class Host
{
    /// <summary>
    /// Caps the settling loop in Run, so a move that never finishes still hands control back to the
    /// prompt.
    /// </summary>
    const int MaxFrames = 3000; // 60 simulated seconds

    // The colours of the game's starting players: player 1 is the first.
    static Color[] startColors;

    public static void Main()
    {
        Boot();
        Console.Write(View());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>Starts the game afresh: registers the scenes, loads scene 0 and runs its first frame.</summary>
    public static void Boot()
    {
        // Reset comes first, so objects, prefs and scenes from an earlier run are gone before the
        // scenes are registered again.
        Engine.Reset();
        // These static SDK callbacks are not cleared by Engine.Reset, so handlers attached during
        // an earlier run are dropped here; otherwise they would still be called after a reboot.
        StoreEvents.OnSoomlaStoreInitialized = null;
        Chartboost.didFailToLoadRewardedVideo = null;
        AdColony.OnV4VCResult = null;
        Engine.AddScene(0, "Main Menu", MainMenu);
        Engine.AddScene(1, "Single Player", Game);
        Engine.AddScene(2, "Multi Player", Game);
        Engine.Load(0);
        // Load builds scene 0 at once, and this Step runs Start on every active script, so the
        // first View shows a started screen.
        Engine.Step();
    }

    /// <summary>
    /// A root object is made inactive before AddComponent, so the script is created without Awake;
    /// the caller wires its fields and Show later runs Awake and OnEnable with them set. Children
    /// stay active themselves and wake together with their parent.
    /// </summary>
    static T Make<T>(string name, Component parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent == null)
            go.SetActive(false);
        else
            go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    static void Show(params Component[] components)
    {
        foreach (Component c in components) c.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only the camera, data, splash and main panel are shown; the solo, multi and purchase panels
    /// stay inactive until something calls SetActive on them through the main panel's references.
    /// </summary>
    static void MainMenu()
    {
        Camera camera = Make<Camera>("Main Camera");
        PersistentData data = Make<PersistentData>("PersistentData");
        Image splash = Make<Image>("Splash");
        splash.gameObject.AddComponent<SplashControl>();
        MainPanelController main = Make<MainPanelController>("MainPanel");

        SoloPanelController solo = Make<SoloPanelController>("SoloPanel");
        solo.PlayerColorImage = Make<Image>("PlayerColor", solo);
        solo.AIColorImage = Make<Image>("AIColor", solo);
        solo.AIColorImage.color = Color.green;
        solo.Title = Make<Text>("Title", solo);
        solo.Name = Make<InputField>("SoloName", solo);
        solo.Name.text = "Gaming Freak";
        solo.MainMenu = main.gameObject;

        MultiPanelController multi = Make<MultiPanelController>("MultiPanel");
        multi.ComboBox = Make<StyledComboBox>("ComboBox", multi);
        multi.ColorPickerImage = Make<Image>("ColorPicker", multi);
        multi.ColorPickerImage.color = Color.red;
        multi.Name = Make<InputField>("MultiName", multi);
        multi.RedSlider = Make<Slider>("Red", multi);
        multi.GreenSlider = Make<Slider>("Green", multi);
        multi.BlueSlider = Make<Slider>("Blue", multi);
        multi.AlphaSlider = Make<Slider>("Alpha", multi);
        multi.Message = Make<Text>("Message", multi);
        multi.MainMenu = main.gameObject;

        PuchasePanelController purchase = Make<PuchasePanelController>("PurchasePanel");
        purchase.MainPanel = main.gameObject;

        main.SoloColourPicker = solo.gameObject;
        main.MultiColourPicker = multi.gameObject;
        main.PurchasesPanel = purchase.gameObject;
        Show(camera, data, splash, main);
    }

    static void Game()
    {
        Show(Make<Camera>("Main Camera"));
        GameController game = Make<GameController>("GameController");
        // An 8 by 6 board: View prints 8 lines of 6 cells, and click takes a row from 0 to 7 and a
        // column from 0 to 5.
        game.rows = 8;
        game.columns = 6;
        game.txtName = Make<Text>("Turn", game);
        game.txtUndo = Make<Text>("Rewind", game);
        game.lineMat = new Material(Shader.Find("Diffuse"));
        Show(game);
        // This is read right after Show and before any Step, so it holds what Awake and OnEnable
        // left; Start has not run yet. Index i here becomes player number i+1 in View.
        startColors = game.players.Select(p => p.mat.color).ToArray();
    }

    /// <summary>Carries out one typed line, runs the frames it takes and prints the view.</summary>
    public static void Run(string line)
    {
        // Splits into at most three words, and the value keeps its spaces, e.g. "SoloName text
        // Gaming Freak" gives the value "Gaming Freak".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string scene = Application.loadedLevelName;
        try
        {
            Do(words);
        }
        catch (Exception e)
        {
            // Reflection wraps an exception thrown inside the invoked member, so the inner
            // exception carries the useful message. A failed command still runs the frames below.
            Console.WriteLine("cannot do that: " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
        Engine.Step();
        // Load happens at the end of a Step, after that frame's Start calls, so a new scene's
        // scripts only start in the next Step.
        if (Application.loadedLevelName != scene) Engine.Step(); // the new scene's Start
        // Starts at 1 because the Step above already ran, so this loop adds at most 2999 more
        // frames.
        for (int i = 1; i < MaxFrames && Moving(); i++) Engine.Step();
        Console.Write(View());
    }

    static void Do(string[] words)
    {
        if (words.Length == 0) return;
        if (words.Length < 2) throw new ArgumentException("write OBJECT MEMBER [VALUE], key KEYCODE, click ROW COL or wait SECONDS");
        switch (words[0])
        {
            case "key":
                // The name is matched case-insensitively, e.g. "key escape". GetKeyDown sees the
                // key only in Run's next Step, which then clears it.
                Engine.Press(Enum.Parse<KeyCode>(words[1], true));
                return;
            case "wait":
                // Steps one frame fewer than the time needs, because Run's own Step makes up the
                // last one: "wait 1" gives 1 / 0.02 = 50 frames, 49 here and 1 in Run.
                for (int i = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); i > 1; i--)
                    Engine.Step();
                return;
            case "click":
                if (GameController.instance == null) throw new InvalidOperationException("there is no board in this scene");
                if (words.Length < 3) throw new ArgumentException("write click ROW COL");
                GameController.instance.blocks[int.Parse(words[1]), int.Parse(words[2])].gameObject.SendMessage("OnMouseUpAsButton");
                return;
        }
        // Takes the first active object with that name in creation order, so an inactive one, such
        // as a hidden panel, cannot be addressed.
        GameObject target = Engine.Objects.FirstOrDefault(o => o.name == words[0] && o.activeInHierarchy)
            ?? throw new ArgumentException("no active object " + words[0]);
        string value = words.Length > 2 ? words[2] : "";
        // Components are tried in order, Transform first. Within a component a method wins over a
        // writable property, which wins over a field. An overloaded method name makes GetMethod
        // throw, and Run reports that.
        foreach (Component c in target.GetComponents<Component>())
        {
            Type type = c.GetType();
            MethodInfo method = type.GetMethod(words[1]);
            PropertyInfo property = type.GetProperty(words[1]);
            FieldInfo field = type.GetField(words[1]);
            if (method != null)
            {
                ParameterInfo[] parameters = method.GetParameters();
                // Only the first parameter gets a value. Without a VALUE the empty string is
                // converted, which throws for number types.
                method.Invoke(c, parameters.Length == 0 ? null : new[] { Convert(value, parameters[0].ParameterType) });
                return;
            }
            if (property != null && property.CanWrite)
            {
                property.SetValue(c, Convert(value, property.PropertyType));
                return;
            }
            if (field != null)
            {
                field.SetValue(c, Convert(value, field.FieldType));
                return;
            }
        }
        throw new ArgumentException(words[0] + " has no public member " + words[1]);
    }

    static object Convert(string value, Type type)
    {
        // Other types go through ChangeType with the invariant culture, so "0.5" parses the same
        // everywhere. A type that is not IConvertible, such as Color, cannot be set this way.
        return type == typeof(string) ? value : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Whether a move is under way in a game scene: an orb in flight, a move pending or
    /// the computer's reply not done, while the game is not over.</summary>
    static bool Moving()
    {
        GameController game = GameController.instance;
        if (game == null || Engine.quit || game.isGameOver) return false;
        return game.hasPlayed || game.pool.count > 0 || game.AIMove;
    }

    public static string View()
    {
        StringBuilder view = new StringBuilder("scene: " + Application.loadedLevelName + "\n");
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            StyledComboBox combo = o.GetComponent<StyledComboBox>();
            // The first of these component kinds found on the object decides what is shown, and
            // objects with none of them are left out. The selected combo item is bracketed, e.g.
            // "a [b] c".
            string value = o.GetComponent<Text>()?.text ?? o.GetComponent<InputField>()?.text
                ?? o.GetComponent<Image>()?.color.ToString()
                ?? o.GetComponent<Slider>()?.value.ToString(CultureInfo.InvariantCulture)
                ?? (combo == null ? null : string.Join(" ", combo.Items.Select((item, i) => i == combo.SelectedIndex ? "[" + item.Text + "]" : item.Text)));
            if (value != null) view.Append(o.name + ": " + value + "\n");
        }
        GameController game = GameController.instance;
        if (game == null) return view.ToString();
        for (int r = 0; r < game.rows; r++)
        {
            string[] cells = new string[game.columns];
            for (int c = 0; c < game.columns; c++)
            {
                Block block = game.blocks[r, c];
                // An empty cell prints "."; any other prints count/player, e.g. 2/1 for two orbs
                // of player 1. A colour not in startColors shows player 0, because IndexOf returns
                // -1.
                cells[c] = block.count == 0 ? "." : block.count + "/" + (Array.IndexOf(startColors, block.color) + 1);
            }
            view.Append(string.Join(" ", cells.Select(cell => cell.PadRight(3))).TrimEnd() + "\n");
        }
        if (game.isGameOver) view.Append("Game over\n");
        return view.ToString();
    }
}
