/*
 * Builds a fixed hierarchy of game objects and components, and keeps references to the parts that
 * Program prints and the tests drive. Start names layer 8 and registers the constructor as the
 * engine's scene builder, so every load, whatever its index, runs the constructor again and
 * replaces Current. The constructor must finish all wiring before it returns, because Engine.Load
 * runs Awake and Start on the new behaviours right after it. Set writes fields by reflection, and
 * Overlay builds the four-group death and win screens.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the one scene the scripts expect, with the names, tags, layers and
/// components they look up, and sets serialized fields by name as Unity's scene loading does.
/// Sprites are blank placeholders with names.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Names the layer and also places the Floor object on it, so LayerMask.GetMask("Floor") gives
    /// 1 &lt;&lt; 8 = 256 and raycasts with that mask see the floor.
    /// </summary>
    const int FloorLayer = 8;

    /// <summary>
    /// Engine.Load clears the object list before building, so a GameScene kept from before a load
    /// points at objects that are no longer updated.
    /// </summary>
    public static GameScene Current { get; private set; }

    public PlayerController Player;
    public Transform Camera, Notice;
    public Image[] HealthDigits, Cooldowns;
    public Text HealthText, PersonName, DialogText;
    public CanvasGroup Pause, Dialog;
    public CanvasGroup[] Death, Win;
    public TextTyper Typer;
    public EventSystem EventSystem;
    public GameObject Menu;
    public LoadScene LoadButton;
    public RestartLevel RestartButton;
    public QuitGame QuitButton;

    // Declares the project's settings, then loads scene 0 as Unity does at start.
    public static void Start()
    {
        Engine.Layers[FloorLayer] = "Floor";
        // The index is ignored: LoadScene(2) builds this same scene, and only the reported build
        // index differs.
        Engine.BuildScene = index => Current = new GameScene();
        SceneManager.LoadScene(0);
    }

    GameScene()
    {
        // Objects join the engine's list in creation order, which is the order in which their
        // behaviours get Awake, Start and Update.
        GameObject player = Add("Player");
        player.tag = "Player";
        Player = player.AddComponent<PlayerController>();
        Add("Floor").layer = FloorLayer;

        GameObject camera = Add("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();
        Camera = camera.transform;
        Camera.position = new Vector3(-6.71f, 11.03f, -11.64f);

        GameObject notice = Add("Notice");
        NoticeTween tween = notice.AddComponent<NoticeTween>();
        Set(tween, "deltaHeight", 0.5f);
        Set(tween, "animSpeed", 2f);
        Notice = notice.transform;
        Notice.position = new Vector3(2, 1, 3);

        GameObject hud = Add("HUD");
        // Sprite i is named i.ToString(), so the sprite names on the digit images read as the
        // shown number.
        hud.AddComponent<HealthGUI>().sprites = Enumerable.Range(0, 10).Select(i => Blank(i.ToString())).ToArray();
        HealthDigits = new[] { "HealthHundreds", "HealthTens", "HealthOnes" }.Select(n => Add(n, hud).AddComponent<Image>()).ToArray();
        CooldownBarBehaviour bar = hud.AddComponent<CooldownBarBehaviour>();
        foreach (string field in new[] { "noAbility", "pusherOn", "pusherOff", "dashOn", "dashOff" })
            Set(bar, field, Blank(field));
        // Index order matters: Program and the tests read 0 and 1 as the pusher front and back,
        // and 2 and 3 as the dash pair.
        Cooldowns = new[] { "CooldownPusherFront", "CooldownPusherBack", "CooldownDashFront", "CooldownDashBack" }
            .Select(n => Add(n, hud).AddComponent<Image>()).ToArray();
        // Only the dash images get sprites here; the pusher images keep a null sprite, printed as
        // none, until one is assigned.
        Cooldowns[2].sprite = bar.dashOn;
        Cooldowns[3].sprite = bar.dashOff;
        GameObject healthText = Add("HealthText", hud);
        HealthText = healthText.AddComponent<Text>();
        healthText.AddComponent<HealthGUI2>();

        GameObject dialog = Add("DialogPanel");
        Dialog = dialog.AddComponent<CanvasGroup>();
        Typer = dialog.AddComponent<TextTyper>();
        Typer.defaultAvatarSprite = Blank("avatar");
        PersonName = Add("PersonName", dialog).AddComponent<Text>();
        DialogText = Add("DialogText", dialog).AddComponent<Text>();
        DialogText.text = "Find the way out.";
        Add("DialogImage", dialog).AddComponent<Image>();

        GameObject pause = Add("PauseScreen");
        Pause = pause.AddComponent<CanvasGroup>();
        Set(pause.AddComponent<PauseScreenBehaviour>(), "cg", Pause);
        Death = Overlay(Add("DeathScreen").AddComponent<DeathScreenBehaviour>());
        Win = Overlay(Add("WinScreen").AddComponent<WinScreenBehaviour>());

        EventSystem = Add("EventSystem").AddComponent<EventSystem>();
        Menu = Add("Menu");
        LoadButton = Add("PlayButton", Menu).AddComponent<LoadScene>();
        RestartButton = Add("RestartButton", Menu).AddComponent<RestartLevel>();
        QuitButton = Add("QuitButton", Menu).AddComponent<QuitGame>();
        // All three navigation scripts sit on Menu and NavigateInputt is added last, so its Update
        // runs last and its selection wins when the vertical scripts act in the same frame.
        NavigateInputHorizontal horizontal = Menu.AddComponent<NavigateInputHorizontal>();
        horizontal.eventSystem = EventSystem;
        horizontal.selectedObject = LoadButton.gameObject;
        NavigateInputVertical vertical = Menu.AddComponent<NavigateInputVertical>();
        vertical.eventSystem = EventSystem;
        vertical.selectedObject = RestartButton.gameObject;
        NavigateInputt verticalToo = Menu.AddComponent<NavigateInputt>();
        verticalToo.eventSystem = EventSystem;
        verticalToo.selectedObject = QuitButton.gameObject;
    }

    // A full-screen group with black, context and panel layers, wired to the screen's script.
    static CanvasGroup[] Overlay(MonoBehaviour screen)
    {
        // The screen's own object comes first, so groups[0] is the whole screen, and its
        // interactable flag is the one Program prints.
        CanvasGroup[] groups = new[] { screen.gameObject }
            .Concat(new[] { "Black", "Context", "Panel" }.Select(n => Add(n, screen.gameObject)))
            .Select(o => o.AddComponent<CanvasGroup>()).ToArray();
        Set(screen, "cg", groups[0]);
        Set(screen, "black", groups[1]);
        Set(screen, "context", groups[2]);
        Set(screen, "panel", groups[3]);
        return groups;
    }

    static GameObject Add(string name, GameObject parent = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent?.transform);
        return gameObject;
    }

    static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    static void Set(object component, string field, object value)
    {
        // NonPublic lets private [SerializeField] fields be set; a misspelt name makes GetField
        // return null and this throw NullReferenceException, and a value of the wrong type throws
        // ArgumentException.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }
}
