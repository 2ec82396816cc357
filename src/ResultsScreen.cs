/*
 * Fills in the end-of-song results panel when ScoreManager.SendResults fires, stores per-song
 * bests in PlayerPrefs and raises OnResultsInitialized. The count-up animation is built as one
 * DOTween sequence, and a click skips to its end. Initialize must run before StartAnimation,
 * because the animation reads the results stored there. Continue leaves the screen, either by
 * loading the playlist scene or by raising the continue or retry event.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class ResultsScreen : MonoBehaviour
{
    [Header("Text Boxes")]
    [SerializeField] private TextMeshProUGUI songNameTextBox;
    [SerializeField] private TextMeshProUGUI artistNameTextBox;
    [SerializeField] private TextMeshProUGUI songDifficultyTextBox;
    [SerializeField] private Image trackArt;

    [Space(5)]
    [SerializeField] private TextMeshProUGUI ratingTextBox;
    [SerializeField] private TextMeshProUGUI fullComboTextBox;
    [SerializeField] private TextMeshProUGUI scoreTextBox;
    [SerializeField] private TextMeshProUGUI maxComboTextBox;
    [SerializeField] private TextMeshProUGUI accuracyTextBox;

    [Space(5)]
    [SerializeField] private TextMeshProUGUI perfectTextBox;
    [SerializeField] private TextMeshProUGUI greatTextBox;
    [SerializeField] private TextMeshProUGUI goodTextBox;
    [SerializeField] private TextMeshProUGUI okTextBox;
    [SerializeField] private TextMeshProUGUI missTextBox;

    [Space(5)]
    [SerializeField] private TextMeshProUGUI continueButtonTextBox;

    [Space(5)]
    [SerializeField] private Image sunthiaSplashImage;

    [Header("SunthiaResultsSprites")]
    [SerializeField] private Sprite greatSprite;
    [SerializeField] private Sprite goodSprite;
    [SerializeField] private Sprite badSprite;

    [Header("Animation Settings")]
    private Sequence resultsSequence;
    /// <summary>
    /// True from the moment the sequence is built until its OnComplete runs; mouse clicks skip the
    /// animation only while this is set.
    /// </summary>
    private bool isAnimating;

    [Header("Events - Broadcast")]
    [SerializeField] private VoidEventSO resultsContinueEventSO;
    [SerializeField] private VoidEventSO resultsRetryEventSO;

    /// <summary>
    /// Set in Initialize and read later by Continue to choose between the continue and retry
    /// events.
    /// </summary>
    private bool wasBossDefeated;

    private SongResults results;
    /// <summary>
    /// Lower bounds for each rating, as a fraction of the maximum judgement points; DetermineRating
    /// compares with a strict greater-than.
    /// </summary>
    private const float S_PERCENTAGE = 0.9f;
    private const float A_PERCENTAGE = 0.8f;
    private const float B_PERCENTAGE = 0.7f;
    private const float C_PERCENTAGE = 0.6f;
    private const float D_PERCENTAGE = 0.54f;
    /// <summary>
    /// Appended to a "songName_difficulty_" prefix to form the PlayerPrefs keys.
    /// </summary>
    private const string HIGHSCORE_KEY = "HighScore";
    private const string MAXCOMBO_KEY = "MaxCombo";
    private const string RANK_KEY = "Rank";

    /// <summary>
    /// Raised at the end of Initialize, once the texts are reset and the data is saved.
    /// </summary>
    public static UnityAction OnResultsInitialized;

    private void OnEnable()
    {
        ScoreManager.SendResults += Initialize;
    }

    private void OnDisable()
    {
        ScoreManager.SendResults -= Initialize;
        // Stops a running sequence so its tweens do not write to the panel while it is disabled.
        resultsSequence?.Kill();
    }

    /// <summary>
    /// Sets static labels and art, resets every counter to "[0]" and hides the rating and
    /// full-combo texts so the animation can reveal them. The scores are saved whether or not the
    /// boss was defeated.
    /// </summary>
    private void Initialize(SongSO song, SongDifficulty difficulty, SongResults songResults, bool bossDefeated)
    {
        wasBossDefeated = bossDefeated;
        SongRating rating = DetermineRating(songResults);
        // A run without a boss defeat shows "DNF" in place of the computed letter.
        ratingTextBox.text = bossDefeated ? rating.ToString() : "DNF";
        songNameTextBox.text = "[" + song.name + "]";
        songDifficultyTextBox.text = "[" + difficulty.ToString() + "]";
        artistNameTextBox.text = "[" + song.ArtistName + "]";
        if (song.TrackArt)
        {
            trackArt.sprite = song.TrackArt;
            trackArt.enabled = true;
        }
        else
        {
            trackArt.enabled = false;
        }
        // S maps to greatSprite, A to C to goodSprite, and everything else to badSprite; an
        // undefeated boss always gets badSprite.
        sunthiaSplashImage.sprite = bossDefeated ? (rating switch {
            SongRating.S => greatSprite,
            SongRating.A => goodSprite,
            SongRating.B => goodSprite,
            SongRating.C => goodSprite,
            SongRating.D => badSprite,
            SongRating.F => badSprite,
            SongRating.DNF => badSprite,
            _ => badSprite
        }) : badSprite;
        // Counters start at zero so the panel does not flash old values before the animation
        // starts.
        scoreTextBox.text = "[0]";
        maxComboTextBox.text = "[0]";
        accuracyTextBox.text = "[0]";
        perfectTextBox.text = "[0]";
        greatTextBox.text = "[0]";
        goodTextBox.text = "[0]";
        okTextBox.text = "[0]";
        missTextBox.text = "[0]";
        // Scale zero hides the rating until PlayResultsAnimation sets it to 5 and shrinks it back
        // to 1.
        ratingTextBox.transform.localScale = Vector3.zero;
        fullComboTextBox.gameObject.SetActive(false);
        fullComboTextBox.transform.localScale = Vector3.zero;
        results = songResults;
        // Saving uses the stored results, so the best values are stored even if the animation is
        // never played.
        SaveSongData(song, difficulty, results);
        OnResultsInitialized?.Invoke();
    }

    private void Update()
    {
        // A click during the animation skips the sequence to its end.
        if (isAnimating && Input.GetMouseButtonDown(0))
        {
            resultsSequence.Complete();
        }
    }

    private void StartAnimation()
    {
        PlayResultsAnimation(results);
    }

    /// <summary>
    /// Append steps run one after another and Join steps run at the same time as the step before
    /// them. The order is score, max combo, accuracy, each judgement box, an optional full-combo
    /// pop, and then the rating drop with a camera shake.
    /// </summary>
    private void PlayResultsAnimation(SongResults results)
    {
        isAnimating = true;
        resultsSequence = DOTween.Sequence();
        // The score counts up over 1 second while it gets a punch scale of the same length.
        resultsSequence.Append(AnimateNumber(scoreTextBox, 0, results.Score, 1f));
        resultsSequence.Join(scoreTextBox.transform.DOPunchScale(Vector3.one * 0.1f, 1f, 5, 0.5f));
        resultsSequence.Append(AnimateNumber(maxComboTextBox, 0, results.MaxCombo, 0.8f));
        resultsSequence.Join(maxComboTextBox.transform.DOPunchScale(Vector3.one * 0.1f, 0.8f, 5, 0.5f));
        resultsSequence.Append(AnimateAccuracy(accuracyTextBox, 0f, results.Accuracy, 0.8f));
        TextMeshProUGUI[] textBoxes = new TextMeshProUGUI[] { perfectTextBox, greatTextBox, goodTextBox, okTextBox, missTextBox };
        foreach (var box in textBoxes)
        {
            Vector3 originalPosition = box.transform.localPosition;
            // Each box starts 50 units to the left and transparent, then slides back to its
            // captured position with OutBack over 0.2 s while its count runs for 0.3 s.
            box.transform.localPosition += new Vector3(-50, 0, 0);
            box.alpha = 0;
            resultsSequence.Append(box.transform.DOLocalMove(originalPosition, 0.2f).SetEase(Ease.OutBack));
            resultsSequence.Join(box.DOFade(1, 0.2f));
            resultsSequence.Join(box.transform.DOPunchScale(Vector3.one * 0.2f, 0.2f, 10, 1));
            int value = GetValueForText(box, results);
            resultsSequence.Join(AnimateNumber(box, 0, value, 0.3f)); 
        }
        // Full combo needs zero misses and at least one combo, so a run with no notes hit gets no
        // banner.
        if (results.Misses == 0 && results.MaxCombo > 0)
        {
            resultsSequence.AppendCallback(() => fullComboTextBox.gameObject.SetActive(true));
            resultsSequence.Append(fullComboTextBox.transform.DOScale(1, 0.5f).SetEase(Ease.OutElastic));
            resultsSequence.Join(fullComboTextBox.DOFade(1, 0.2f).From(0));
            resultsSequence.Join(
                fullComboTextBox.transform.DOPunchRotation(new Vector3(0, 0, 15), 0.5f, 10, 1));
            resultsSequence.AppendInterval(0.2f);
        }
        // The rating starts five times its size and invisible, then shrinks to scale 1 with InBack
        // in 0.2 s after a 0.3 s pause.
        ratingTextBox.transform.localScale = Vector3.one * 5;
        ratingTextBox.alpha = 0;
        resultsSequence.AppendInterval(0.3f);
        resultsSequence.Append(ratingTextBox.transform.DOScale(1f, 0.2f).SetEase(Ease.InBack));
        resultsSequence.Join(ratingTextBox.DOFade(1, 0.1f));
        resultsSequence.AppendCallback(() =>
        {
            Camera.main.transform.DOShakePosition(0.3f, 10f, 20);
        });
        // Clears the flag so clicks no longer try to complete a finished sequence.
        resultsSequence.OnComplete(() =>
        {
            isAnimating = false;
        });
    }

    /// <summary>
    /// The getter and setter share the captured start variable, so the tween moves it from start to
    /// end and writes it as "[n]" on each step; for example, 0 to 1200 over 1 s with OutQuad passes
    /// most values early on.
    /// </summary>
    private Tween AnimateNumber(TextMeshProUGUI textTarget, int start, int end, float duration)
    {
        return DOTween.To(() => start, x =>
        {
            start = x;
            textTarget.text = "[" + start.ToString() + "]";
        }, end, duration).SetEase(Ease.OutQuad);
    }

    /// <summary>
    /// Same pattern as AnimateNumber but for floats, shown with two decimals and a percent sign,
    /// for example "[87.50%]".
    /// </summary>
    private Tween AnimateAccuracy(TextMeshProUGUI textTarget, float start, float end, float duration)
    {
        return DOTween.To(() => start, x =>
        {
            start = x;
            textTarget.text = "[" + start.ToString("F2") + "%]";
        }, end, duration).SetEase(Ease.OutQuad);
    }

    /// <summary>
    /// Maps a judgement text box to its count by reference equality.
    /// </summary>
    private int GetValueForText(TextMeshProUGUI box, SongResults res)
    {
        if (box == perfectTextBox) return res.Perfects;
        if (box == greatTextBox) return res.Greats;
        if (box == goodTextBox) return res.Goods;
        if (box == okTextBox) return res.OKs;
        // Any box that is none of the first four, including missTextBox, gets the miss count.
        return res.Misses;
    }

    /// <summary>
    /// Without a LevelManager the screen returns to PlaylistScene, with the transition effect if a
    /// SceneTransitionManager exists and a direct load otherwise. With a LevelManager, a defeated
    /// boss raises the continue event and anything else raises the retry event.
    /// </summary>
    public void Continue()
    {
        if (LevelManager.Instance == null) 
        {
            if (SceneTransitionManager.Instance) SceneTransitionManager.Instance.LoadScene("PlaylistScene");
            else UnityEngine.SceneManagement.SceneManager.LoadScene("PlaylistScene");
            return;
        }
        if (wasBossDefeated) resultsContinueEventSO.RaiseEvent();
        else resultsRetryEventSO.RaiseEvent();
    }

    private void SaveSongData(SongSO song, SongDifficulty difficulty, SongResults songResults)
    {
        // The keys are split per song name and difficulty, so each chart keeps its own best
        // values.
        string songKeyPrefix = $"{song.name}_{difficulty}_";

        // High Score
        int currentHighScore = PlayerPrefs.GetInt(songKeyPrefix + HIGHSCORE_KEY, 0);
        if (songResults.Score > currentHighScore)
        {
            PlayerPrefs.SetInt(songKeyPrefix + HIGHSCORE_KEY, songResults.Score);
        }

        // Max Combo
        int currentMaxCombo = PlayerPrefs.GetInt(songKeyPrefix + MAXCOMBO_KEY, 0);
        if (songResults.MaxCombo > currentMaxCombo)
        {
            PlayerPrefs.SetInt(songKeyPrefix + MAXCOMBO_KEY, songResults.MaxCombo);
        }

        // Rank
        int currentRank = (int)DetermineRating(songResults);
        int savedRank = PlayerPrefs.GetInt(songKeyPrefix + RANK_KEY, (int)SongRating.F);
        if (currentRank < savedRank)
        {
            PlayerPrefs.SetInt(songKeyPrefix + RANK_KEY, currentRank);
        }
    }

    /// <summary>
    /// Each judged note is worth at most 4 points: Perfect 4, Great 3, Good 2, OK 1, Miss 0. For
    /// example, 8 Perfects and 2 Misses give 32 of 40 points, which is 0.8; that is not above
    /// A_PERCENTAGE, so the result is B.
    /// </summary>
    private SongRating DetermineRating(SongResults songResults)
    {
        int maxPoints = (songResults.Perfects + songResults.Greats + songResults.Goods + songResults.OKs + songResults.Misses) * 4;
        float achievedPoints =
            songResults.Perfects * 4 +
            songResults.Greats * 3 +
            songResults.Goods * 2 +
            songResults.OKs;
        // maxPoints is an int but achievedPoints is a float, so this is a float division; with no
        // notes it is 0/0, which gives NaN, every comparison fails and F is returned.
        float percentage = achievedPoints / maxPoints;
        if (percentage > S_PERCENTAGE) return SongRating.S;
        if (percentage > A_PERCENTAGE) return SongRating.A;
        if (percentage > B_PERCENTAGE) return SongRating.B;
        if (percentage > C_PERCENTAGE) return SongRating.C;
        if (percentage > D_PERCENTAGE) return SongRating.D;
        return SongRating.F;
    }
}
