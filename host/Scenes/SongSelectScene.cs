/*
 * Builds the song select carousel, either for the story run or for the playlist, chosen by the
 * story flag. The story version adds the LevelManager with three levels, the PersistentDataManager
 * and the animated level display. Both versions share two preview audio sources given to
 * SongController with a two-second fade duration, the carousel menu and an exit prompt. Backing
 * out, through the submenu's local back or the prompt's No button, calls
 * SongSelectMenu.OnMenuBack. Yes raises GameReset and then loads the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The song select carousel; the story version (SongSelectScene) adds the level manager, the
/// persistent data and the level display, the playlist version (PlaylistScene) has neither.
/// </summary>
public static class SongSelectScene
{
    public static void Create(GameAssets a, bool story)
    {
        // The module's actions asset is reused by the menu's PlayerInput below.
        var module = Common.EventSystem();
        Build.Camera();
        Transform canvas = Common.Canvas();

        if (story)
        {
            // LevelManager gets the results continue and retry events, the interlude win and lose
            // events, and GameReset.
            Build.Go("LevelManager").Add<LevelManager>(("resultsContinueEventSO", a.ResultsContinue),
                ("resultsRetryEventSO", a.ResultsRetry), ("interludeWinEventSO", a.InterludeWin),
                ("interludeLoseEventSO", a.InterludeLose), ("gameResetEventSO", a.GameReset), ("numberOfLevels", 3));
            Build.Go("PersistentDataManager").Add<PersistentDataManager>(("songSelectedEventSO", a.SongSelected));
            LevelDisplay(canvas);
        }

        var source0 = Build.Go("PreviewSource0").AddComponent<AudioSource>();
        var source1 = Build.Go("PreviewSource1").AddComponent<AudioSource>();
        Build.Go("SongController").Add<SongController>(("source0", source0), ("source1", source1), ("fadeDuration", 2f));

        var content = Build.Ui("Content", canvas).GetComponent<RectTransform>();
        var menuGo = Build.Go("SongSelectMenu");
        menuGo.AddComponent<UnityEngine.InputSystem.PlayerInput>().actions = module.actionsAsset;
        // The submenu's sceneName is SongSelectScene or PlaylistScene to match the version being
        // built.
        var subMenu = menuGo.Add<MainSubMenu>(("sceneName", story ? "SongSelectScene" : "PlaylistScene"));
        // The prompt is built before the menu so it can be passed in as exitPrompt. The No button
        // comes back through the out parameter so it can be wired to the menu.
        ExitScreenPrompt prompt = ExitPrompt(a, canvas, out Button no);
        var menu = menuGo.Add<SongSelectMenu>(("songSelectedEventSO", a.SongSelected), ("songs", a.Songs),
            ("buttonPrefab", SongButton()), ("content", content), ("exitPrompt", prompt),
            ("heightsFromCenter", new[] { 300f, 220f, 160f, 120f }), ("physicalButtonsCount", 3),
            ("playerInput", menuGo.GetComponent<UnityEngine.InputSystem.PlayerInput>()));
        // Both ways back lead to OnMenuBack.
        subMenu.OnLocalBack.AddListener(menu.OnMenuBack);
        no.onClick.AddListener(menu.OnMenuBack);
    }

    private static void LevelDisplay(Transform canvas)
    {
        var sequence = Build.Ui("LevelDisplaySequence", canvas);
        // The level display sequence plays a two-second Play clip carrying EndAnimation.
        Common.Animator(sequence, GameAssets.Anim("Play", 2f, "EndAnimation"));
        sequence.AddComponent<LevelDisplaySequenceUI>();

        // Node and in-between prefabs are UI prefabs, and each node is at least 50 wide in layout.
        var node = Build.Prefab("LevelNode", ui: true);
        node.AddComponent<Image>();
        node.AddComponent<LayoutElement>().minWidth = 50;
        node.AddComponent<LevelNodeUI>();
        var between = Build.Prefab("NodeInBetween", ui: true);
        between.AddComponent<Image>().sprite = GameAssets.Sprite("LevelPath");

        var bar = Build.Ui("LevelDisplayBar", sequence.transform);
        // The bar gets the node prefabs, a container, a Fill image, and normal and boss level
        // sprites in plain and highlighted forms.
        bar.Add<LevelDisplayBar>(("nodePrefab", node.GetComponent<LevelNodeUI>()), ("nodeInBetweenPrefab", between),
            ("container", Build.Ui("Nodes", bar.transform).transform),
            ("fillBar", Build.Image("Fill", bar.transform, GameAssets.Sprite("LevelFill"))),
            ("normalLevelSprite", GameAssets.Sprite("Level")), ("normalLevelHighlightSprite", GameAssets.Sprite("LevelReached")),
            ("bossLevelSprite", GameAssets.Sprite("BossLevel")), ("bossLevelHighlightSprite", GameAssets.Sprite("BossLevelReached")));

        Build.Text("LevelText", sequence.transform).gameObject.AddComponent<LevelDisplayTextBox>();
    }

    private static ExitScreenPrompt ExitPrompt(GameAssets a, Transform canvas, out Button no)
    {
        var go = Build.Ui("ExitScreenPrompt", canvas);
        var panel = Build.Ui("ExitPanel", go.transform);
        Build.Text("Question", panel.transform, "Back to the main menu?");
        var transitioner = go.AddComponent<SceneTransitioner>();
        // Yes first raises GameReset, given when the button is made, and then loads MenuScene
        // through the prompt's own transitioner.
        var yes = Build.Button("YesButton", panel.transform, a.GameReset.RaiseEvent, "Yes");
        yes.gameObject.At(-50, 0);
        yes.onClick.AddListener(() => transitioner.LoadScene("MenuScene"));
        // No gets no handler here; the caller attaches OnMenuBack.
        no = Build.Button("NoButton", panel.transform, null, "No");
        no.gameObject.At(50, 0);
        // No is passed as firstSelected, and the panel, rather than the whole prompt object, is
        // passed as menu.
        return go.Add<ExitScreenPrompt>(("firstSelected", no.gameObject), ("menu", panel));
    }

    /// <summary>The carousel entry: cover, texts, and the submenu with difficulties, stats and play.</summary>
    private static SongSelectButton SongButton()
    {
        var prefab = Build.Prefab("SongSelectButton", ui: true);
        // The carousel entry is 200 by 200.
        prefab.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        prefab.AddComponent<Animator>();
        prefab.AddComponent<CanvasGroup>();
        var button = prefab.AddComponent<SongSelectButton>();
        Transform t = prefab.transform;

        // The cover is a button with an empty label that calls the entry's OnButtonClick.
        var cover = Build.Button("Cover", t, button.OnButtonClick, "");
        var submenu = Build.Ui("Submenu", t).transform;

        // Difficulty buttons are their own prefab, whose Button click forwards to
        // DifficultyButton.OnClick.
        var difficultyPrefab = Build.Prefab("DifficultyButton", ui: true);
        difficultyPrefab.AddComponent<Image>();
        var difficultyButton = difficultyPrefab.AddComponent<Button>();
        var difficulty = difficultyPrefab.Add<DifficultyButton>(("textBox", Build.Text("Label", difficultyPrefab.transform)));
        difficultyButton.onClick.AddListener(difficulty.OnClick);

        var icon = Build.Prefab("DifficultyIcon", ui: true);
        icon.AddComponent<Image>().sprite = GameAssets.Sprite("DifficultyIcon");

        // Fields are set by name. The texts on the entry show the song name, artist and art, while
        // those under the submenu show the sub name, artist, length, difficulties, high score, max
        // combo and rank.
        prefab.Add<SongSelectButton>(("coverButton", cover),
            ("songTextBox", Build.Text("SongName", t)), ("artistTextBox", Build.Text("Artist", t)),
            ("trackArtImage", Build.Image("TrackArt", t)),
            ("subSongTextBox", Build.Text("SubSongName", submenu)), ("subArtistTextBox", Build.Text("SubArtist", submenu)),
            ("songLengthTextBox", Build.Text("SongLength", submenu)),
            ("difficultyButtonPrefab", difficulty), ("difficultyButtonContainer", Build.Ui("Difficulties", submenu).transform),
            ("difficultyIconPrefab", icon), ("difficultyIconContainer", Build.Ui("DifficultyIcons", submenu).transform),
            ("highscoreTextBox", Build.Text("HighScore", submenu)), ("maxComboTextBox", Build.Text("MaxCombo", submenu)),
            ("rankTextBox", Build.Text("Rank", submenu)),
            ("playButton", Build.Button("PlayButton", submenu, button.SongChosen, "Play").gameObject));
        return button;
    }
}
