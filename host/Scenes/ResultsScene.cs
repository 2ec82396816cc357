/*
 * Builds the results scene around one ResultsScreen object. Its Animator plays a half-second
 * default clip carrying the StartAnimation event. The component gets text boxes for the song
 * details and hit counts, a splash image with great, good and bad sprites, and the continue and
 * retry event assets. The Continue button calls ResultsScreen.Continue and is selected when the
 * scene starts.
 */
using UnityEngine;

/// <summary>
/// ResultsScreen: the results card, counted up by its default clip's StartAnimation event.
/// </summary>
public static class ResultsScene
{
    public static void Create(GameAssets a)
    {
        Common.EventSystem();
        Build.Camera();
        Transform canvas = Common.Canvas();

        var go = Build.Ui("ResultsScreen", canvas);
        Transform t = go.transform;
        Common.Animator(go, GameAssets.Anim("default", 0.5f, "StartAnimation"));
        var results = go.Add<ResultsScreen>(
            ("songNameTextBox", Build.Text("SongName", t)), ("artistNameTextBox", Build.Text("ArtistName", t)),
            ("songDifficultyTextBox", Build.Text("Difficulty", t)), ("trackArt", Build.Image("TrackArt", t)),
            ("ratingTextBox", Build.Text("Rating", t)), ("fullComboTextBox", Build.Text("FullCombo", t, "Full Combo!")),
            ("scoreTextBox", Build.Text("Score", t)), ("maxComboTextBox", Build.Text("MaxCombo", t)),
            ("accuracyTextBox", Build.Text("Accuracy", t)),
            ("perfectTextBox", Build.Text("Perfects", t)), ("greatTextBox", Build.Text("Greats", t)),
            ("goodTextBox", Build.Text("Goods", t)), ("okTextBox", Build.Text("OKs", t)), ("missTextBox", Build.Text("Misses", t)),
            ("sunthiaSplashImage", Build.Image("Splash", t)),
            ("greatSprite", GameAssets.Sprite("SplashGreat")), ("goodSprite", GameAssets.Sprite("SplashGood")),
            ("badSprite", GameAssets.Sprite("SplashBad")),
            ("resultsContinueEventSO", a.ResultsContinue), ("resultsRetryEventSO", a.ResultsRetry));

        var continueButton = Build.Button("ContinueButton", t, results.Continue, "Continue");
        // The button's label text can only be found once the button exists, so it is assigned to
        // ResultsScreen by field name after the list above.
        Build.Set(results, "continueButtonTextBox", continueButton.GetComponentInChildren<TMPro.TextMeshProUGUI>());
        var start = Build.Go("OnStart");
        var select = start.AddComponent<SelectGameObject>();
        // Selecting the button from OnStart means a controller can confirm Continue at once.
        start.AddComponent<OnStartEvent>().onStart.AddListener(() => select.Select(continueButton.gameObject));
    }
}
