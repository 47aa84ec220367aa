// The host's part of the Unity player: builds the two scenes in code (there are no scene files), turns each
// typed command into the player's clicks and keys, and prints one status line of what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static state shared by the scene builders, Command and Status; Start must run first, since
/// Status reads objects that MakeAssets and the first menu scene make.
/// </summary>
public static class Example
{
    private static Sprite cookieIcon, fireIcon, pauseIcon;
    private static AudioClip[] clips;
    private static Material overlay, grayFilter;
    /// <summary>
    /// Made in MakeAssets while Host.scene is -1, so these objects stay assets: they are outside
    /// Host.objects, get no Awake, Start or Update, and serve only as originals for Instantiate to
    /// copy.
    /// </summary>
    private static GameObject iconRow, icon, crumbs;

    // What the commands and the status line reach: the persistent objects that survive, and the scene's own.
    public static GameObject background, patternContainer, gradientsMenu, gradientsGame;
    /// <summary>
    /// Taken from the first menu build of each run; later menu builds leave these pointing at the
    /// first objects.
    /// </summary>
    public static AudioSource music;
    /// <summary>
    /// Rebuilt by MakeCookie in both scenes, so they point at the cookie of whichever scene was
    /// built last.
    /// </summary>
    public static GameObject cookie, cookieSprite, rotation, biteMask1, biteMask2, crumbContainer;
    /// <summary>
    /// gameUI, pauseUI and the two pause buttons come only from GameScene, and playButton only from
    /// the menu; once their scene is gone they point at destroyed objects, which compare equal to
    /// null, so Status prints "-" and Push refuses them.
    /// </summary>
    public static GameObject playButton, resumeButton, menuButton, gameUI, pauseUI;
    public static TMP_Text scoreText, levelText;
    public static Slider levelSlider;
    public static RectTransform followFill;

    /// <summary>
    /// Prints the status once after the first frame, then once after each command, until input
    /// ends.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// A new run: the assets, then scene 0 loaded by the first frame.
    /// </summary>
    public static void Start()
    {
        // Reset comes first: it destroys the previous run's objects and sets Host.scene back to
        // -1, so MakeAssets makes assets rather than scene objects.
        Host.Reset();
        MakeAssets();
        // The list index is the build index: 0 is the menu, 1 the game.
        Host.scenes.Add(MainMenuScene);
        Host.scenes.Add(GameScene);
        // LoadScene only queues the load; the Frame below builds scene 0, runs Awake for it, then
        // Start and Update.
        SceneManager.LoadScene(0);
        Host.Frame();
    }

    public static void Command(string line)
    {
        // An empty or blank line gives no words, so FirstOrDefault is null and the default branch
        // reports it.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click":
                Click(cookie);
                break;
            case "background":
                Click(background);
                break;
            case "esc":
                // The key counts as pressed for this one frame only; Frame clears it at its end.
                Host.Press(KeyCode.Escape);
                Host.Frame();
                break;
            case "play":
                Push(playButton, () => playButton.GetComponent<MainMenu>().StartGame());
                break;
            case "resume":
                Push(resumeButton, () => The.gameUI.UnpauseGame());
                break;
            case "menu":
                Push(menuButton, () => The.gameUI.MainMenu());
                break;
            // Advances seconds times 60 frames, rounded: "wait 0.5" runs 30 frames, "wait 0.01"
            // rounds 0.6 up to 1 frame, and a negative time runs none. A missing or unparsable
            // number falls through to the default branch.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++)
                    Host.Frame();
                break;
            default:
                Console.WriteLine("unknown command: " + line + " (click, background, esc, play, resume, menu, wait S)");
                break;
        }
    }

    public static string Status()
    {
        // The first icon of the first pattern row, or null while there are no rows.
        Transform firstIcon = patternContainer.transform.childCount > 0 ? patternContainer.transform.Cast<Transform>().First().Cast<Transform>().First() : null;
        Color color = background.GetComponent<Image>().color;
        // Entries for objects the loaded scene lacks print "-"; numbers print with two decimals,
        // except timescale, which prints as it is, e.g. "1" rather than "1.00".
        return string.Join(" ",
            "scene=" + Host.scene,
            "state=" + GameLogic.gameState,
            "score=" + (scoreText == null ? "-" : scoreText.text),
            "level=" + (levelText == null ? "-" : levelText.text),
            "bar=" + (levelSlider == null ? "-" : Number(levelSlider.value)),
            "bites=" + (cookie == null ? "-" : new[] { biteMask1, biteMask2 }.Count(mask => mask.activeSelf).ToString()),
            "cookie=" + (cookie == null ? "-" : Number(cookieSprite.transform.localScale.x)),
            "crumbs=" + (cookie == null ? "-" : crumbContainer.transform.childCount.ToString()),
            "rows=" + patternContainer.transform.childCount,
            "icon=" + (firstIcon == null ? "-" : firstIcon.GetComponent<Image>().sprite.name),
            "iconsize=" + (firstIcon == null ? "-" : Number(firstIcon.localScale.x)),
            "gradients=" + (gradientsGame.activeSelf ? "game" : "menu"),
            "color=" + string.Join(",", Number(color.r), Number(color.g), Number(color.b)),
            "gray=" + Number(grayFilter.GetFloat("_GrayValue")),
            "pitch=" + Number(music.pitch),
            "timescale=" + Time.timeScale.ToString(CultureInfo.InvariantCulture),
            "ui=" + (gameUI == null ? "-" : pauseUI.activeSelf ? "pause" : "game"));
    }

    /// <summary>
    /// Presses and releases the mouse over the target: a press frame, then a release frame.
    /// </summary>
    private static void Click(GameObject target)
    {
        // The pointer stays on the target for both frames, so it gets OnMouseOver twice and
        // OnMouseDown only on the first; the second frame reports the button as released.
        Host.pointerOver = target;
        Host.MouseButton(true);
        Host.Frame();
        Host.MouseButton(false);
        Host.Frame();
        // Cleared so that later frames send no more mouse messages to the target.
        Host.pointerOver = null;
    }

    /// <summary>
    /// Moves onto the button, presses, clicks and moves off, then runs its onClick; one frame follows.
    /// </summary>
    private static void Push(GameObject button, Action onClick)
    {
        // activeInHierarchy also rejects a button whose own flag is on but whose parent is hidden,
        // and a destroyed button compares equal to null.
        if (button == null || !button.activeInHierarchy)
        {
            Console.WriteLine("that button is not on the screen");
            return;
        }
        Button script = button.GetComponent<Button>();
        // One event object serves all four pointer calls.
        PointerEventData pointer = new PointerEventData();
        script.OnPointerEnter(pointer);
        // A frame after enter and another after down let Update run in each state before the next
        // event.
        Host.Frame();
        script.OnPointerDown(pointer);
        Host.Frame();
        script.OnPointerClick(pointer);
        script.OnPointerExit(pointer);
        // The command's action takes the place of the button's listeners and runs after the
        // pointer has left.
        onClick();
        Host.Frame();
    }

    private static void MakeAssets()
    {
        cookieIcon = new Sprite { name = "cookie" };
        fireIcon = new Sprite { name = "fire" };
        pauseIcon = new Sprite { name = "pause" };
        // Order matters: MainMenuScene takes indexes 0 to 3 as the named sounds and everything
        // from index 4 on as crunch sounds.
        clips = new[] { "hover", "click", "fire", "level up", "crunch 1", "crunch 2", "crunch 3" }.Select(name => new AudioClip { name = name }).ToArray();
        overlay = new Material { name = "overlay" };
        grayFilter = new Material { name = "gray filter" };
        // Starts at 1; Status prints this value as gray.
        grayFilter.SetFloat("_GrayValue", 1);

        // Originals for Instantiate; they have RectTransforms so their copies do too, since Copy
        // keeps the transform type.
        iconRow = new GameObject("Icon row", typeof(RectTransform));
        icon = new GameObject("Icon", typeof(RectTransform));
        icon.AddComponent<Image>().sprite = cookieIcon;
        crumbs = new GameObject("Crumbs");
        // The crumbs original carries a Crumbs script configured here; as an asset it gets no
        // messages itself, only its copies do.
        Set(crumbs.AddComponent<Crumbs>(), "crumbAmount", 6, "crumbSpawnRange", 0.3f, "minForceUp", 2f, "maxForceUp", 4f,
            "minGravityMultiplier", 0.8f, "maxGravityMultiplier", 1.2f, "scaleLerpSpeed", 2f, "destroyDelay", 2f, "grayFilterMaterial", grayFilter,
            "crumbSprites", Enumerable.Range(1, 3).Select(i => new Sprite { name = "crumb " + i }).ToArray());
    }

    private static void MainMenuScene()
    {
        Make("Camera").AddComponent<Camera>();

        // Three AudioSources share this object; the first one added is the music source, the next
        // two are the sound sources.
        GameObject audio = Make("AudioManager");
        AudioSource musicSource = audio.AddComponent<AudioSource>();
        Set(audio.AddComponent<AudioManager>(), "soundSource1", audio.AddComponent<AudioSource>(), "soundSource2", audio.AddComponent<AudioSource>(),
            "musicSource", musicSource, "buttonHoverSound", clips[0], "buttonClickSound", clips[1], "fireSound", clips[2], "levelUpSound", clips[3],
            "crunchSounds", clips.Skip(4).ToArray());

        // A UI root, so the children Make creates under it get RectTransforms too.
        GameObject canvas = Make("Background", ui: true);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1600, 900);
        canvas.AddComponent<CanvasScaler>();
        Color defaultColor = new Color(0.98f, 0.9f, 0.75f);
        canvas.AddComponent<Image>().color = defaultColor;
        canvas.AddComponent<BoxCollider2D>();
        Gradient gameGradient = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(0.95f, 0.85f, 0.7f), 0), new GradientColorKey(new Color(1f, 0.6f, 0.3f), 1) } };
        Set(canvas.AddComponent<BackgroundColor>(), "overlayMaterial", overlay, "defaultColor", defaultColor, "streakColor", new Color(1f, 0.45f, 0.2f),
            "pauseColor", new Color(0.45f, 0.45f, 0.5f), "gameGradient", gameGradient);
        GameObject container = Make("Pattern", canvas), menuGradients = Make("Gradients menu", canvas), gameGradients = Make("Gradients game", canvas);
        // Hidden at first, so Status reports "menu" until something activates it.
        gameGradients.SetActive(false);
        Set(canvas.AddComponent<BackgroundPattern>(), "canvas", canvas.AddComponent<Canvas>(), "patternGap", 1.5f, "patternMoveSpeed", 1f, "patternAngle", 45f,
            "patternContainer", container, "iconRowPrefab", iconRow, "iconPrefab", icon, "iconLerpSpeed", 10f, "gradientsMainMenu", menuGradients,
            "gradientsGame", gameGradients, "cookieIconSprite", cookieIcon, "fireIconSprite", fireIcon, "pauseIconSprite", pauseIcon);

        // The copies made on a return to the menu destroy themselves in Awake; the first ones stay.
        if (music == null)
        {
            // music == null also holds after Host.Reset, because the previous run's destroyed
            // source compares equal to null, so each run takes its own first menu objects.
            music = musicSource;
            background = canvas;
            patternContainer = container;
            gradientsMenu = menuGradients;
            gradientsGame = gameGradients;
        }

        // Set writes fields right after AddComponent, and Host runs Awake only once the builder
        // returns, so every script sees its fields already in Awake.
        Set(Make("GameLogic").AddComponent<GameLogic>(), "currentState", GameState.MainMenu);
        MakeCookie();
        // A null parent makes Play a top-level UI object.
        playButton = MakeButton("Play", null);
        playButton.AddComponent<MainMenu>();
    }

    private static void GameScene()
    {
        Set(Make("GameLogic").AddComponent<GameLogic>(), "currentState", GameState.GamePlay);
        MakeCookie();

        GameObject hud = Make("HUD", ui: true);
        gameUI = Make("Game UI", hud);
        scoreText = Make("Score", gameUI).AddComponent<TMP_Text>();
        ScoreScale scoreScale = scoreText.gameObject.AddComponent<ScoreScale>();

        GameObject progress = Make("Progress", hud);
        levelSlider = Make("Level", progress).AddComponent<Slider>();
        // fillRect has to be set before anything writes levelSlider.value, since the value setter
        // moves fillRect's anchor.
        levelSlider.fillRect = (RectTransform)Make("Fill", levelSlider.gameObject).transform;
        GameObject follow = Make("Follow fill", levelSlider.gameObject);
        // Follow fill is a RectTransform because its parent, the slider object, has one.
        followFill = (RectTransform)follow.transform;
        Set(follow.AddComponent<FollowFill>(), "fillRect", levelSlider.fillRect, "fillSpeed", 3f, "speedMultiplier", 4f);
        GameObject repeating = Make("Repeating fill", levelSlider.fillRect.gameObject);
        ((RectTransform)repeating.transform).sizeDelta = new Vector2(400, 80);
        Set(repeating.AddComponent<RepeatingFill>(), "moveSpeed", 20f);
        levelText = Make("Level text", progress).AddComponent<TMP_Text>();
        LevelScale levelScale = levelText.gameObject.AddComponent<LevelScale>();
        GameObject progressScore = Make("Progress score", progress);
        TMP_Text progressScoreText = Make("Text", progressScore).AddComponent<TMP_Text>();
        // Starts hidden.
        progressScore.SetActive(false);

        pauseUI = Make("Pause UI", hud);
        pauseUI.AddComponent<PauseMenu>();
        resumeButton = MakeButton("Resume", pauseUI);
        menuButton = MakeButton("Menu", pauseUI);

        // Made after the HUD texts: their Start reads the default sizes before GameUI.Start pops them.
        Set(Make("GameUI").AddComponent<GameUI>(), "scoreText", scoreText, "sliderText", levelText, "levelSlider", levelSlider, "gameUI", gameUI,
            "pauseUI", pauseUI, "progress", progress, "progressScore", progressScore, "progressScoreText", progressScoreText,
            "progressPauseLerpSpeed", 8f, "progressPauseScale", 1.4f, "progressPauseAddY", 120f, "grayFilterMaterial", grayFilter, "grayValueSpeed", 5f,
            "scoreScale", scoreScale, "levelScale", levelScale);
    }

    private static void MakeCookie()
    {
        // Cookie holds Rotation, which holds Sprite and Bites with two masks, and Crumb container
        // sits directly under Cookie; Status reads the sprite's scale, the masks' flags and the
        // container's child count.
        cookie = Make("Cookie");
        cookie.AddComponent<CircleCollider2D>();
        rotation = Make("Rotation", cookie);
        rotation.AddComponent<Rotation>();
        cookieSprite = Make("Sprite", rotation);
        cookieSprite.AddComponent<SpriteRenderer>().sprite = cookieIcon;
        GameObject bites = Make("Bites", rotation);
        biteMask1 = Make("Bite mask 1", bites);
        biteMask1.transform.localPosition = new Vector3(0.8f, 0.5f);
        // Both masks start hidden, so a new cookie shows bites=0.
        biteMask1.SetActive(false);
        biteMask2 = Make("Bite mask 2", bites);
        biteMask2.transform.localPosition = new Vector3(-0.7f, -0.6f);
        biteMask2.SetActive(false);
        crumbContainer = Make("Crumb container", cookie);
        Set(cookie.AddComponent<Cookie>(), "cookieSprite", cookieSprite, "bites", bites, "biteMasks1", biteMask1, "biteMasks2", biteMask2,
            "crumbPrefab", crumbs, "crumbContainer", crumbContainer, "timeBetweenClicks", 0.4f, "clicksForStreak", 10, "newCookieScale", 0.5f,
            "scaleLerpSpeed", 10f);
    }

    private static GameObject MakeButton(string name, GameObject parent)
    {
        GameObject button = Make(name, parent, ui: true);
        Set(button.AddComponent<Button>(), "addHoverScale", 0.1f, "addDownScale", 0.2f, "lerpSpeed", 12f);
        return button;
    }

    /// <summary>
    /// A scene object; under a UI parent, or when asked, a UI object with a RectTransform.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, bool ui = false)
    {
        // E.g. Make("Fill", slider object) gets a RectTransform because the slider's object has
        // one, so the cast in GameScene holds; with no parent and ui false it gets a plain
        // Transform.
        GameObject obj = ui || parent?.transform is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        obj.transform.SetParent(parent?.transform);
        return obj;
    }

    /// <summary>
    /// Sets serialized fields by name, as a scene file would: name, value, name, value...
    /// </summary>
    private static T Set<T>(T component, params object[] fields)
    {
        // Looks each name up on T with GetField, which finds T's own fields of any access and
        // public inherited ones but not private fields of a base class; a name it cannot find
        // returns null and SetValue then throws.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }

    /// <summary>
    /// Two decimals in invariant culture: 0.98 prints "0.98", 1 prints "1.00".
    /// </summary>
    private static string Number(float value) => value.ToString("0.00", CultureInfo.InvariantCulture);
}
