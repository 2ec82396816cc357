/*
 * Plays the game from MenuScene through scripts of newline-separated commands (wait, click, press,
 * down/up, scroll, until, gamepad) and checks the printed screen lines, PlayerPrefs and private
 * fields. ToStory and ToPlaylist reach the two selection scenes. PlaySunriseNormal plays one whole
 * song and is appended to them. Several tests cut that script with Split or Replace so that they
 * stop at a chosen moment of the song. Static events get listeners only for the span of the
 * commands being checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>
/// The song loop played from MenuScene: song select, level display, a song, results and their branches.
/// </summary>
public class SongLoopTests
{
    /// <summary>
    /// Neither route ends with a newline, so callers join them to further commands with "\n". Each
    /// starts with half a second of waiting before the click.
    /// </summary>
    public const string ToStory = "wait 0.5\nclick StoryButton\nuntil SongSelectScene\nwait 2.5";
    public const string ToPlaylist = "wait 0.5\nclick PlaylistButton\nuntil PlaylistScene\nwait 0.5";

    /// <summary>Sunrise Drive on Normal: every kind hit on time, beat 24 and the top of beat 26 missed.</summary>
    public const string PlaySunriseNormal = @"press enter
press rightArrow
press enter
press enter
until SampleScene
wait 5
press f
wait 0.47
press j
wait 0.48
press f
wait 0.48
press j
wait 0.48
press f
press j
wait 0.97
down f
wait 0.98
up f
wait 0.98
down j
wait 0.98
up j
wait 1.08
press f
wait 0.18
press f
wait 0.18
press f
wait 0.18
press f
wait 1.28
press f
wait 0.48
press j
wait 0.98
press j
wait 0.48
press f
until ResultsScreen
wait 6";

    /// <summary>
    /// The story list holds Sunrise Drive and Night Market but not Last Verse. Two right presses
    /// therefore wrap back to Sunrise Drive, and the previews cross-fade: 0.1 s after a move the
    /// new song is near volume 0 and the old one near 0.9.
    /// </summary>
    [Fact]
    public void SongSelectWrapsAroundByKeysHoldAndWheel()
    {
        using var play = new Play();
        play.Do(ToStory);
        Assert.Contains("audio: Sunrise Drive volume 1 (PreviewSource1)", play.Screen);
        Assert.DoesNotContain(play.Screen, l => l.Contains("Last Verse"));

        play.Do("press rightArrow\nwait 0.1");
        Assert.Contains(play.Screen, l => l.StartsWith("audio: Night Market volume 0.0"));
        Assert.Contains(play.Screen, l => l.StartsWith("audio: Sunrise Drive volume 0.9"));
        play.Do("wait 2\npress rightArrow\nwait 2.2");
        Assert.All(play.Screen.Where(l => l.StartsWith("audio:")), l => Assert.StartsWith("audio: Sunrise Drive", l));

        play.Do("scroll 1\nwait 3");
        Assert.Contains(play.Screen, l => l.StartsWith("audio: Night Market volume 1"));

        // Holding leftArrow for 0.6 s raises OnButtonSelect three times, which shows that a held
        // key repeats the move. The listener is removed before the assertion so that it does not
        // stay on the static event.
        int shifts = 0;
        UnityEngine.Events.UnityAction<SongSO> count = _ => shifts++;
        SongSelectButton.OnButtonSelect += count;
        play.Do("down leftArrow\nwait 0.6");
        SongSelectButton.OnButtonSelect -= count;
        Assert.Equal(3, shifts);
    }

    [Fact]
    public void SubmenuOffersDifficultiesStatsAndTheExitPrompt()
    {
        using var play = new Play();
        // Enter opens the submenu with focus on a difficulty button. A song never played shows a
        // zero score and an N/A rank.
        play.Do(ToStory + "\npress enter");
        Assert.EndsWith("Difficulties/DifficultyButton(Clone)", play.Line("selected"));
        Assert.Equal("Canvas/Content/SongSelectButton(Clone)/Submenu/HighScore: \"[000000]\"", play.Line("HighScore"));
        Assert.Equal("Canvas/Content/SongSelectButton(Clone)/Submenu/Rank: \"[N/A]\"", play.Line("Rank"));
        Assert.Equal(1, play.Screen.Count(l => l.EndsWith("image DifficultyIcon")));

        // Each right press moves along the difficulties. After two presses a second icon is shown,
        // and the second song button's private currentDifficulty is Normal.
        play.Do("press rightArrow\nwait 0.1\npress rightArrow\nwait 0.1");
        Assert.Equal(2, play.Screen.Count(l => l.EndsWith("image DifficultyIcon")));
        Assert.Equal(SongDifficulty.Normal, Build.Get<SongDifficulty>(Build.Get<System.Collections.Generic.List<SongSelectButton>>(play.Find<SongSelectMenu>(), "buttons")[1], "currentDifficulty"));

        // Escape backs out one step at a time: from the submenu to the cover, then to the exit
        // prompt with No selected. Enter on No closes the prompt and stays in the scene.
        play.Do("press escape\nwait 0.1");
        Assert.EndsWith("SongSelectButton(Clone)/Cover", play.Line("selected"));
        play.Do("press escape\nwait 0.1");
        Assert.Equal("Canvas/ExitScreenPrompt/ExitPanel/Question: \"Back to the main menu?\"", play.Line("Question"));
        Assert.EndsWith("NoButton", play.Line("selected"));
        play.Do("press enter");
        Assert.Null(play.Line("Question"));

        // Confirming Yes returns to MenuScene, and no LevelManager instance survives.
        play.Do("press escape\nwait 0.1\npress escape\nwait 0.1\nclick YesButton\nuntil MenuScene\nwait 0.1");
        Assert.True(LevelManager.Instance == null);
    }

    [Fact]
    public void LevelDisplayShowsTheLevelAndHoldsInputDuringItsIntro()
    {
        using var play = new Play();
        // The right press comes during the level intro and has no effect: Sunrise Drive still
        // plays, no Night Market preview starts, and the menu stays inactive until one more second
        // has passed.
        play.Do("wait 0.5\nclick StoryButton\nuntil SongSelectScene\nwait 1\npress rightArrow\nwait 0.5");
        Assert.Contains(play.Screen, l => l.StartsWith("audio: Sunrise Drive"));
        Assert.DoesNotContain(play.Screen, l => l.StartsWith("audio: Night Market"));
        Assert.EndsWith("LevelText: \"One\"", play.Line("LevelText"));
        // The nodes are read in screen order: the reached level, a plain level, then the boss
        // level.
        Assert.Equal(new[] { "LevelReached", "Level", "BossLevel" },
            play.Screen.Where(l => l.Contains("LevelNode(Clone)")).Select(l => l.Split(' ').Last()));
        Assert.EndsWith("image LevelFill fill 0", play.Line("Fill"));
        Assert.False(SongSelectMenu.IsActive);
        play.Do("wait 1");
        Assert.True(SongSelectMenu.IsActive);
    }

    [Fact]
    public void PlayingASongJudgesEveryNoteKindAndShowsTheResults()
    {
        using var play = new Play();
        play.Do(ToStory + "\n" + PlaySunriseNormal);
        // There are 13 Perfects and 2 Misses out of 15 judgements, which gives 13/15 = 86.67%
        // accuracy and an A rating.
        string[] expected =
        {
            "Rating: \"A\"", "Score: \"[1300]\"", "MaxCombo: \"[11]\"", "Accuracy: \"[86.67%]\"", "Perfects: \"[13]\"",
            "Greats: \"[0]\"", "Goods: \"[0]\"", "OKs: \"[0]\"", "Misses: \"[2]\"", "Difficulty: \"[Normal]\""
        };
        foreach (string line in expected) Assert.Contains("Canvas/ResultsScreen/" + line, play.Screen);
        Assert.Contains("Canvas/ResultsScreen/Splash: image SplashGood", play.Screen);
        // Bests are stored per song and difficulty under keys of the form
        // "<song>_<difficulty>_HighScore" and "_Rank", with the rank stored as the SongRating
        // integer.
        Assert.Equal(1300, PlayerPrefs.GetInt("Sunrise Drive_Normal_HighScore"));
        Assert.Equal((int)SongRating.A, PlayerPrefs.GetInt("Sunrise Drive_Normal_Rank"));
    }

    [Fact]
    public void ResultsSkipOnClickAndBestsShowOnTheNextVisit()
    {
        using var play = new Play();
        // The final six-second wait becomes a click on Splash after one second, and the results
        // are then already complete.
        play.Do(ToStory + "\n" + PlaySunriseNormal.Replace("wait 6", "wait 1\nclick Splash\nwait 0.1"));
        Assert.Contains("Canvas/ResultsScreen/Misses: \"[2]\"", play.Screen);
        Assert.Contains("Canvas/ResultsScreen/Rating: \"A\"", play.Screen);

        // A new run on the same PlayerPrefs: the playlist's song submenu shows the bests.
        using var again = new Play(play.PrefsPath);
        // Passing play.PrefsPath makes the second run read the bests that the first run saved.
        again.Do(ToPlaylist + "\npress enter\npress rightArrow");
        Assert.EndsWith("\"[1300]\"", again.Line("HighScore"));
        Assert.EndsWith("\"[11]\"", again.Line("MaxCombo"));
        Assert.EndsWith("\"[A]\"", again.Line("Rank"));
    }

    [Fact]
    public void ComboCountsFromTenAndAccuracyIconsShowEachJudgement()
    {
        using var play = new Play();
        // The script is cut before its last presses. The combo text then reads 11, and a further
        // 0.6 s without input brings a Miss, which removes the combo text.
        play.Do(ToStory + "\n" + PlaySunriseNormal.Split("wait 0.98\npress j\nwait 0.48")[0] + "wait 0.1");
        Assert.EndsWith("\"Combo:\\n11\"", play.Line("ComboText"));
        Assert.Contains("ComboIcon: image ComboIcon", play.Line("ComboIcon"));
        Assert.Contains(play.Screen, l => l.StartsWith("AccuracyIcon(Clone): sprite Perfect"));
        play.Do("wait 0.6");
        Assert.Contains(play.Screen, l => l.StartsWith("AccuracyIcon(Clone): sprite Miss"));
        Assert.Null(play.Line("ComboText"));
    }

    [Fact]
    public void RushStartsByItselfOrOnTheRushKeyWithTheManualOption()
    {
        using var play = new Play();
        // Cutting at "wait 0.97" stops right after the double note. By then rush has started
        // without any key, and judgements show the Rush sprites.
        play.Do(ToStory + "\n" + PlaySunriseNormal.Split("wait 0.97")[0] + "wait 0.1");
        var rush = play.Find<RushModeMeter>();
        Assert.True(Build.Get<bool>(rush, "isActive"));
        Assert.Contains(play.Screen, l => l.StartsWith("AccuracyIcon(Clone): sprite PerfectRush"));

        using var manual = new Play();
        // The option is set on the shared options asset after the Play starts and before its
        // script runs. Rush then waits at "Rush ready!" until space starts it and hides the
        // indicator.
        GameAssets.Current.Options.ToggleManualRushMode(true);
        manual.Do(ToStory + "\n" + PlaySunriseNormal.Split("wait 0.97")[0] + "wait 0.1");
        Assert.EndsWith("\"Rush ready!\"", manual.Line("ActivateRushIndicator"));
        Assert.False(Build.Get<bool>(manual.Find<RushModeMeter>(), "isActive"));
        manual.Do("press space\nwait 0.1");
        Assert.True(Build.Get<bool>(manual.Find<RushModeMeter>(), "isActive"));
        Assert.Null(manual.Line("ActivateRushIndicator"));
    }

    [Fact]
    public void BossAttacksWarnThenFireAProjectileToHit()
    {
        using var play = new Play();
        // In the playlist, leftArrow wraps to another song. At 7.2 s into it, the first warning
        // has been given while no attack has fired yet.
        play.Do(ToPlaylist + "\npress leftArrow\nwait 2.2\npress enter\npress enter\npress enter\nuntil SampleScene\nwait 7.2");
        var boss = play.Find<BossController>();
        Assert.Equal(1, Build.Get<int>(boss, "nextWarningIndex"));
        Assert.Equal(0, Build.Get<int>(boss, "nextAttackIndex"));
        play.Do("wait 1");
        // One second later the attack shows as a BottomNote at a fixed position, and pressing f
        // 0.78 s after that scores a Perfect on it.
        Assert.Contains(play.Screen, l => l.StartsWith("Notes/BottomNote(Clone): sprite BottomNote at (4.44, -0.39)"));
        int hits = 0;
        // Only BossAttack notes judged Perfect are counted, so other hits in the same span add
        // nothing.
        GameAssets.Current.NoteHit.OnEventRaised += hit => hits += hit.noteData.Type == NoteType.BossAttack && hit.accuracy == NoteAccuracy.Perfect ? 1 : 0;
        play.Do("wait 0.78\npress f");
        Assert.Equal(1, hits);
    }

    [Fact]
    public void ContinueGoesBackToLevelOneWithoutTheBossOrToThePlaylist()
    {
        using var play = new Play();
        // Starting a song and pressing nothing ends in DNF. Continue from story mode goes back to
        // SongSelectScene at level 1.
        play.Do(ToStory + "\npress enter\npress enter\npress enter\nuntil SampleScene\nuntil ResultsScreen\nwait 6");
        Assert.Contains("Canvas/ResultsScreen/Rating: \"DNF\"", play.Screen);
        play.Do("press enter\nuntil SongSelectScene\nwait 2.5");
        Assert.Equal(1, LevelManager.Instance.CurrentLevel);

        using var playlist = new Play();
        // Continue from the playlist goes back to PlaylistScene, and no LevelManager is left.
        playlist.Do(ToPlaylist + "\npress enter\npress enter\npress enter\nuntil SampleScene\nuntil ResultsScreen\nwait 6\npress enter\nuntil PlaylistScene");
        Assert.True(LevelManager.Instance == null);
    }

    [Fact]
    public void PauseStopsTimeAndSoundAndExitsToTheMenu()
    {
        using var play = new Play();
        // Escape pressed as soon as the scene loads opens no pause panel, so no Title line is
        // printed.
        play.Do(ToStory + "\npress enter\npress enter\npress enter\nuntil SampleScene\npress escape");
        Assert.Null(play.Line("Title"));

        play.Do("wait 4\npress escape");
        float beat = Composer.Instance.SongPositionInBeats;
        Assert.Contains("Canvas/PausePanel/Title: \"Paused\"", play.Screen);
        Assert.Contains("audio paused", play.Screen);
        Assert.EndsWith("ResumeButton", play.Line("selected"));
        play.Do("wait 2");
        // While paused, two seconds pass and the song position stays the same beat, since time and
        // audio are stopped.
        Assert.Equal(beat, Composer.Instance.SongPositionInBeats);

        play.Do("press enter\nwait 1");
        Assert.Equal(1f, Time.timeScale);
        // After resuming, one second moves the song by more than 1.5 beats and timeScale is 1
        // again.
        Assert.True(Composer.Instance.SongPositionInBeats > beat + 1.5f);

        play.Do("press escape\nclick ExitButton\nuntil MenuScene");
        // Leaving through ExitButton also puts timeScale back to 1, so the menu does not stay
        // frozen.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(LevelManager.Instance == null);
    }

    [Fact]
    public void TransitionsWipeOutLoadAndWipeIn()
    {
        using var play = new Play();
        // The second click comes during the wipe-out. MenuScene is still the loaded scene and
        // pausing is locked.
        play.Do("wait 0.5\nclick StoryButton\nwait 0.1\nclick StoryButton\nwait 0.1");
        Assert.Equal("MenuScene", StubEngine.LoadedScenes()[0].name);
        Assert.False(PauseMenuManager.CanBePaused);
        play.Do("until SongSelectScene\nwait 0.1");
        Assert.False(PauseMenuManager.CanBePaused);
        play.Do("wait 0.2");
        // Pausing stays locked 0.1 s after the load and is allowed by 0.3 s. Assert.Single then
        // shows that the double click loaded SongSelectScene only once.
        Assert.True(PauseMenuManager.CanBePaused);
        play.Do("wait 1");
        Assert.Single(play.Output.ToString().Split('\n'), l => l.EndsWith("scene loaded: SongSelectScene"));
    }

    [Fact]
    public void NotesComeFromThePoolsAndGoBack()
    {
        using var play = new Play();
        play.Do(ToStory + "\n" + PlaySunriseNormal.Split("until ResultsScreen")[0]);
        // The count is taken before ResultsScreen loads, while noteSpawnParent still exists.
        // Changing the chart or the pool sizes changes this expected total.
        Assert.Equal(5 + 5 + 4 + 4 + 2 + 5, Build.Get<Transform>(NoteManager.Instance, "noteSpawnParent").childCount);
    }

    [Fact]
    public void ObjectPoolerV3HandsOutAndRefusesADoubleRelease()
    {
        using var play = new Play();
        var prefab = Build.Prefab("Item").AddComponent<SpriteRenderer>();
        var pool = new ObjectPooler_v3<SpriteRenderer>(prefab, 1, 1);

        SpriteRenderer first = pool.Get();
        SpriteRenderer second = pool.Get();
        Assert.True(first.gameObject.activeSelf);
        // After its first release the object is inactive, and releasing it again throws
        // InvalidOperationException.
        pool.Release(first);
        Assert.False(first.gameObject.activeSelf);
        Assert.Throws<System.InvalidOperationException>(() => pool.Release(first));
        pool.Release(second);
        play.Runner.Frame();
        Assert.True(second == null);
        // The second object released is gone after a frame, while the first is handed out again by
        // the next Get.
        Assert.Same(first, pool.Get());
    }

    [Fact]
    public void LaneKeysAndPadButtonsReachTheReceiverAndTheEvents()
    {
        using var play = new Play();
        play.Do(ToStory + "\npress enter\npress enter\npress enter\nuntil SampleScene\ngamepad");
        var pressed = new System.Collections.Generic.List<PlayerAction>();
        UnityEngine.Events.UnityAction<PlayerAction> listener = pressed.Add;
        PlayerDrummer.OnInputPressed += listener;
        // With the gamepad command, f and buttonNorth raise BottomLaneHit and then TopLaneHit in
        // that order. During a song the drummer's activeReceiver is NoteManager.Instance.
        play.Do("press f\npress buttonNorth\nwait 0.1");
        PlayerDrummer.OnInputPressed -= listener;
        Assert.Equal(new[] { PlayerAction.BottomLaneHit, PlayerAction.TopLaneHit }, pressed);
        Assert.Same(NoteManager.Instance, Build.Get<IHitReceiver>(play.Find<PlayerDrummer>(), "activeReceiver"));
    }
}
