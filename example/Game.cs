// Does Unity's part: lays out the game's one scene and runs it a frame at a time on commands read from stdin.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Built once by the static constructor before any scene loads, so the engine keeps them out of
    /// every scene and LoadScene never removes them.
    /// </summary>
    static GameObject projectile1, projectile2, chocolate;

    /// <summary>
    /// Runs before Game is first used, so layer names, prefabs and Build, registered as scene 0,
    /// exist before Load asks for scene 0.
    /// </summary>
    static Game()
    {
        LayerMask.layers[8] = "Ground";
        LayerMask.layers[9] = "Player1";
        LayerMask.layers[10] = "Player2";
        projectile1 = Prefab<Projectile>("Projectile", 0.3f);
        projectile2 = Prefab<Projectile2>("Projectile2", 0.3f);
        chocolate = Prefab<spawnObject>("Chocolate", 0.5f);
        SceneManager.scenesInBuild.Add(Build);
    }

    public static void Main()
    {
        Console.WriteLine(Load());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Console.WriteLine(Do(line.Trim()));
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                // Reached for an empty line (words[0] out of range), a key name KeyCode lacks
                // (Enum.Parse) or a count that is not an integer (int.Parse); any other exception
                // ends the program.
                Console.WriteLine("commands: KEYS [N], start, restart");
            }
        }
    }

    public static string Load()
    {
        SceneManager.LoadScene(0);
        Engine.Frame();
        return Status();
    }

    public static string Do(string command)
    {
        // Each word acts only while its screen is up: start needs the menu, restart needs a win
        // screen; otherwise the call only runs one keyless frame.
        if (command == "start" || command == "restart")
        {
            var menu = Object.FindFirstObjectByType<Menu>();
            var hearts1 = Object.FindFirstObjectByType<HeartManager>();
            var hearts2 = Object.FindFirstObjectByType<HeartManager2>();
            if (command == "start" && menu.menuUI.activeSelf)
                menu.StartGame();
            else if (command == "restart" && hearts1.ellezaWin.activeSelf)
                hearts1.RestartGame();
            else if (command == "restart" && hearts2.dravorioWin.activeSelf)
                hearts2.RestartGame();
            // This frame lets behaviours created by the action receive Start and Update before
            // Status reads them.
            Engine.Frame();
            return Status();
        }
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // '+' joins keys held together and '-' means none, so "D+X 20" holds D and X for 20
        // frames; since the same set is passed every frame, GetKeyDown fires only in the first.
        var keys = words[0] == "-" ? new KeyCode[0] : words[0].Split('+').Select(Enum.Parse<KeyCode>).ToArray();
        // A count of zero or less runs no frame.
        for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0; i--)
            Engine.Frame(keys);
        return Status();
    }

    public static string Status()
    {
        var shoot1 = Object.FindFirstObjectByType<playerShoot1>();
        var shoot2 = Object.FindFirstObjectByType<playerShoot2>();
        var hearts1 = Object.FindFirstObjectByType<HeartManager>();
        var hearts2 = Object.FindFirstObjectByType<HeartManager2>();
        var choco = Object.FindFirstObjectByType<spawnObject>();
        // Elleza's screen is checked first, so Elleza is reported if both show.
        var win = hearts1.ellezaWin.activeSelf ? "Elleza" : hearts2.dravorioWin.activeSelf ? "Dravorio" : "none";
        return FormattableString.Invariant($"menu={(Object.FindFirstObjectByType<Menu>().menuUI.activeSelf ? "on" : "off")} time={Time.timeScale} ")
            + $"P1={Position(shoot1)} ammo1={shoot1.currentAmmo} sugar1={shoot1.ScoreText.text} "
            + $"P2={Position(shoot2)} ammo2={shoot2.currentAmmo} sugar2={shoot2.ScoreText.text} "
            + $"hearts={Left(hearts1.heart1, hearts1.heart2, hearts1.heart3)}/{Left(hearts2.heart1, hearts2.heart2, hearts2.heart3)} "
            + $"chocolate={(choco ? Position(choco) : "none")} win={win}";
    }

    static string Position(Component c) => FormattableString.Invariant($"({c.transform.position.x:F1},{c.transform.position.y:F1})");

    /// <summary>
    /// A destroyed heart converts to false, so this counts hearts still standing: with heart2
    /// destroyed it gives 2.
    /// </summary>
    static int Left(params GameObject[] hearts) => hearts.Count(h => h);

    static void Build()
    {
        // Ground is 20 wide and 1 high, centred at y = -0.5, so its top is at y = 0, where the
        // 1-high players centred at y = 0.5 stand.
        Box("Ground", 0, -0.5f, 20, 1).layer = 8;
        // Elleza starts at x = -6 with the shoot point 0.8 to the right and Dravorio at x = 6 with
        // it 0.8 to the left, so each aims at the other.
        var elleza = Player<playerMovement1, playerShoot1>("Elleza", "Player1", 9, -6, 0.8f, projectile1);
        var dravorio = Player<playerMovement2, playerShoot2>("Dravorio", "Player2", 10, 6, -0.8f, projectile2);
        Wire(new GameObject("Menu").AddComponent<Menu>(), ("menuUI", new GameObject("MenuPanel")), ("players", new[] { elleza, dravorio }));
        Hearts<HeartManager>("ellezaWin");
        Hearts<HeartManager2>("dravorioWin");
        var spawner = new GameObject("ChocoSpawner").AddComponent<chocoSpawner>();
        spawner.transform.position = new Vector3(0, 5);
        spawner.chocoPrefab = chocolate;
        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        Wire(audio, ("musicSource", audio.gameObject.AddComponent<AudioSource>()), ("background", new AudioClip { name = "background" }));
    }

    static Rigidbody2D Player<TMove, TShoot>(string name, string tag, int layer, float x, float shootX, GameObject prefab)
        where TMove : MonoBehaviour, new() where TShoot : MonoBehaviour, new()
    {
        var player = Box(name, x, 0.5f, 1, 1);
        player.tag = tag;
        player.layer = layer;
        var rb = player.AddComponent<Rigidbody2D>();
        rb.bodyType = RigidbodyType2D.Kinematic;
        player.AddComponent<Animator>();
        var shoot = player.AddComponent<TShoot>();
        // The strip, 0.8 by 0.2, straddles the box's bottom edge; as a trigger it is left out of
        // Step's collisions.
        var groundCheck = Child(player, 0, -0.5f).AddComponent<BoxCollider2D>();
        groundCheck.size = new Vector2(0.8f, 0.2f);
        groundCheck.isTrigger = true;
        // 1 << 8 is mask 256, which matches only layer 8, the ground.
        Wire(player.AddComponent<TMove>(), ("rb", rb), ("groundCheck", groundCheck), ("groundLayer", (LayerMask)(1 << 8)), ("playerShoot", shoot));
        var sugar = new GameObject(name + "Sugar").AddComponent<Text>();
        sugar.text = "1";
        // As a child, the shoot point moves with the player, and Transform mirrors its x offset
        // while the player's localScale.x is negative, so it flips side when the player turns.
        Wire(shoot, ("shootPoint", Child(player, shootX, 0).transform), ("projectilePrefab", prefab), ("ScoreText", sugar));
        return rb;
    }

    /// <summary>
    /// The win screen starts inactive, so Status reads win=none until it is shown.
    /// </summary>
    static void Hearts<T>(string win) where T : MonoBehaviour, new()
    {
        var winScreen = new GameObject(win);
        winScreen.SetActive(false);
        Wire(new GameObject(typeof(T).Name).AddComponent<T>(),
            ("heart1", new GameObject("Heart")), ("heart2", new GameObject("Heart")), ("heart3", new GameObject("Heart")), (win, winScreen));
    }

    static GameObject Prefab<T>(string name, float size) where T : MonoBehaviour, new()
    {
        var prefab = Box(name, 0, 0, size, size);
        prefab.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        prefab.AddComponent<T>();
        return prefab;
    }

    static GameObject Box(string name, float x, float y, float width, float height)
    {
        var box = new GameObject(name);
        box.transform.position = new Vector3(x, y);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    static GameObject Child(GameObject parent, float x, float y)
    {
        var child = new GameObject(parent.name + "Child");
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, y);
        return child;
    }

    /// <summary>
    /// Assigns fields by name through reflection, public or private. A name the type lacks makes
    /// GetField return null and SetValue throw NullReferenceException; a value of the wrong type
    /// makes SetValue throw ArgumentException.
    /// </summary>
    static void Wire(object component, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }
}
