/*
 * Checks the interlude boss fight and the story around it by driving the game with scripted input
 * through Play and reading its screen lines, with Build.Get reaching the fight's private fields.
 * ToInterlude skips the song by raising the game's own event channels, so a test starts at the
 * fight on the wanted story level. Fight then acts as a player frame by frame at 60 frames a
 * second, and Fill turns a health bar's screen line into a number. Each test runs part of a fight,
 * then checks animations, bars, the time scale and the level shown afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The interlude fight, pausing in it and the story's level flow around it (jobs 15 to 17).
/// </summary>
public class InterludeTests
{
    /// <summary>Sunrise Drive on Easy, every note Perfect (beat B at 3 + B/2 s), then the results.</summary>
    private const string PerfectLevelOne = "wait 0.5\npress enter\nuntil SongSelectScene\nwait 2.5\npress enter\npress enter\npress enter\n" +
        "until SampleScene\nwait 5\npress f\nwait 0.4833\npress j\nwait 0.4833\npress f\nwait 0.4833\npress j\nwait 0.4833\npress f\npress j\n" +
        "wait 0.9667\npress f\nwait 0.4833\npress j\nwait 0.4833\npress f\npress j\nwait 0.9667\npress f\nwait 0.4833\npress j\nuntil ResultsScreen\nwait 3";

    /// <summary>Story mode at that level with its song chosen, then the fight, through the game's own event channels.</summary>
    private static Play ToInterlude(int level)
    {
        var play = new Play().Do("wait 0.5\npress enter\nuntil SongSelectScene\nwait 0.3");
        GameAssets a = GameAssets.Current;
        // Level 3 plays the third song and every other level the first; the difficulty is Normal
        // whatever the level.
        a.SongSelected.RaiseEvent(a.Songs[level == 3 ? 2 : 0], SongDifficulty.Normal);
        // Each InterludeWin advances the story one level and goes back to song select, so level 1
        // raises none and level 3 raises two before the last fight.
        for (int i = 1; i < level; i++)
        {
            a.InterludeWin.RaiseEvent();
            play.Do("until SongSelectScene\nwait 0.3");
        }
        // Goes from the results straight into the fight's scene.
        a.ResultsContinue.RaiseEvent();
        return play.Do("until JalranoTestScene");
    }

    /// <summary>
    /// Plays for that long (or until the fight's scene is gone) as a player watching the metronome: each
    /// note's lane is pressed as the note reaches the hit line (when hitNotes), and f up to counterPresses
    /// times in each counter phase. Returns the screen lines seen on the way, with the time scale.
    /// </summary>
    private static HashSet<string> Fight(Play play, float seconds, bool hitNotes = true, int counterPresses = 3)
    {
        // Screen lines are sampled every sixth frame, ten times a second, while the time scale is
        // logged on every frame, so a short slow motion is still caught.
        var seen = new HashSet<string>();
        int pressed = 0;
        // Stops early once InterludeManager.Instance is null, when the fight's scene is gone;
        // seconds of 1/60 gives exactly one frame.
        for (int frame = 0; frame < seconds * 60 && InterludeManager.Instance != null; frame++)
        {
            var manager = InterludeManager.Instance;
            string key = null;
            if (MetronomeNoteSpawner.Instance != null)
            {
                // A finished fight (gameOver) counts as outside the counter phase, so no more f
                // presses are sent after it.
                bool counter = Build.Get<bool>(manager, "inCounterPhase") && !Build.Get<bool>(manager, "gameOver");
                // pressed is reset whenever the phase is off, so each counter phase gets its own
                // counterPresses presses, one on each frame number divisible by 4; three presses
                // thus span about 9 to 12 frames.
                if (!counter) pressed = 0;
                else if (pressed < counterPresses && frame % 4 == 0) { key = "f"; pressed++; }
                if (hitNotes && !counter)
                    foreach (MetronomeNote note in Build.Get<List<MetronomeNote>>(MetronomeNoteSpawner.Instance, "activeNotes"))
                    {
                        // ahead is in beats: a note is pressed from 0.05 beats before it reaches
                        // the line to 0.1 after, and if two notes qualify the later one in the
                        // list sets the key.
                        float ahead = note.StartBeat - InterludeConductor.Instance.CurrentBeat;
                        if (ahead < 0.05f && ahead > -0.1f) key = note.Lane == 1 ? "f" : "j";
                    }
            }
            // A press runs in place of the plain frame step, so each pass of the loop counts as
            // one frame either way.
            if (key != null) play.Runner.Exec("press " + key);
            else play.Runner.Frame();
            if (frame % 6 == 0) seen.UnionWith(play.Screen);
            seen.Add("timeScale " + Time.timeScale);
        }
        return seen;
    }

    private static void UntilCounterPhase(Play play)
    {
        while (!Build.Get<bool>(InterludeManager.Instance, "inCounterPhase")) Fight(play, 1 / 60f, counterPresses: 0);
    }

    /// <summary>
    /// Takes the number after "fill " in the bar's Fill line, e.g. "Canvas/BossHealthBar/Fill: fill
    /// 0" gives 0; the invariant culture keeps the decimal point from depending on the machine's
    /// locale.
    /// </summary>
    private static float Fill(Play play, string bar) =>
        float.Parse(play.Line(bar + "/Fill").Split("fill ")[1], System.Globalization.CultureInfo.InvariantCulture);

    [Fact]
    public void StoryGoesFromADefeatedBossThroughTheInterludeToLevelTwoAndExitResetsIt()
    {
        // The 0.4833 waits are half a second less one 60 Hz frame (0.5 − 1/60) and 0.9667 is one
        // second less two, since each press line takes a frame of its own, as in Fight; so every
        // press lands on its beat.
        using var play = new Play().Do(PerfectLevelOne);
        Assert.Equal("Canvas/ResultsScreen/Rating: \"S\" alpha 0", play.Line("Rating"));

        play.Do("press enter\nuntil JalranoTestScene");
        Assert.Equal("Canvas/IntroCard/BossName: \"[Grumble]\"", play.Line("BossName"));
        // Thirty seconds of hitting every note and using each counter beats the first boss; the
        // level text then shows the next level.
        Fight(play, 30);
        play.Do("wait 2.5");
        Assert.Equal("Canvas/LevelDisplaySequence/LevelText: \"Two\"", play.Line("LevelText"));

        // Leaving through the pause menu's confirm resets the story, so a new story starts again
        // at level One.
        play.Do("press escape\nwait 0.5\nclick YesButton\nuntil MenuScene\nwait 0.5\npress enter\nuntil SongSelectScene\nwait 2.5");
        Assert.Equal("Canvas/LevelDisplaySequence/LevelText: \"One\"", play.Line("LevelText"));
    }

    [Fact]
    public void FightShowsTheIntroThenBossMovesOnTheMetronomeAndAClearedMoveOpensTheCounter()
    {
        using var play = ToInterlude(1);
        play.Do("wait 0.5");
        Assert.Contains("Canvas/IntroCard: animation Play", play.Screen);
        Assert.Equal("Canvas/IntroCard/BossTagline: \"[The drum-eating troll]\"", play.Line("BossTagline"));
        Assert.Contains("GrumbleInterlude(Clone): sprite GrumbleInterlude at (5, 0)", play.Screen);

        play.Do("wait 4");
        Assert.Contains("Canvas/BattleBanner: animation Boss", play.Screen);
        play.Do("wait 1.5");
        Assert.Contains(play.Screen, l => l.StartsWith("Metronome/Notes/MetronomeNote(Clone)/Head: image Metronome"));

        // Notes are hit but the counter is left unused, so the boss's projectile is seen and the
        // banner then turns to the player.
        Assert.Contains(Fight(play, 2.6f, counterPresses: 0), l => l.StartsWith("Projectile(Clone)/Sprite: sprite Projectile"));
        Assert.Contains("Canvas/BattleBanner: animation Player", play.Screen);
        Assert.Equal(1f, Fill(play, "PlayerHealthBar"));

        play.Do("wait 1.4\npress j");
        Assert.Contains("Player: animation MoveFWD", play.Screen);
        Assert.Contains(play.Screen, l => l.StartsWith("Player: animation Attack_"));
        Assert.Contains("GrumbleInterlude(Clone): animation Hurt", play.Screen);
        Assert.Contains("audio: HitSound volume 1 (HitSFX)", play.Screen);
        // One counter press takes the boss from full to 10/12, so a hit costs 2 of 12; the last
        // argument is decimal places of precision.
        Assert.Equal(10f / 12f, Fill(play, "BossHealthBar"), 2);
    }

    [Fact]
    public void PauseIsRefusedDuringTheIntroThenFreezesTheFightAndExitResetsTheStory()
    {
        using var play = ToInterlude(2);
        // One second in, during the intro, escape must not open the pause panel.
        play.Do("wait 1\npress escape");
        Assert.DoesNotContain("Canvas/PausePanel/Title: \"Paused\"", play.Screen);

        play.Do("wait 5\npress escape");
        Assert.Contains("Canvas/PausePanel/Title: \"Paused\"", play.Screen);
        Assert.Contains("audio paused", play.Screen);
        // The beat is read while paused and must not move over the 3 s wait, and no damage is
        // taken meanwhile.
        float beat = InterludeConductor.Instance.CurrentBeat;
        play.Do("wait 3");
        Assert.Equal(beat, InterludeConductor.Instance.CurrentBeat);
        Assert.Equal(1f, Fill(play, "PlayerHealthBar"));

        play.Do("press escape\nwait 0.5");
        Assert.DoesNotContain("audio paused", play.Screen);
        Assert.True(InterludeConductor.Instance.CurrentBeat > beat);

        play.Do("press escape\nclick ExitButton\nuntil MenuScene");
        // Leaving from a paused fight must not carry a changed time scale into the menu.
        Assert.Equal(1f, Time.timeScale);
        play.Do("wait 0.5\npress enter\nuntil SongSelectScene\nwait 2.5");
        Assert.Equal("Canvas/LevelDisplaySequence/LevelText: \"One\"", play.Line("LevelText"));
    }

    [Fact]
    public void CounterPhaseEndsAfterThreeSecondsOrEarlyWhenItsDamageCapIsReached()
    {
        using var play = ToInterlude(1);
        // A cleared move opens the first counter; one press lands a hit, then the phase is left to
        // run out.
        UntilCounterPhase(play);
        play.Do("press f\nwait 2.9");
        Assert.Contains("Player: animation MoveFWD", play.Screen);
        // At 2.9 s the player is still forward and 0.2 s later it has moved back, so the phase
        // ended between 2.9 and 3.1 s.
        play.Do("wait 0.2");
        Assert.Contains("Player: animation MoveBack", play.Screen);
        Assert.Contains("Canvas/BattleBanner: animation Boss", play.Screen);
        Assert.Equal(10f / 12f, Fill(play, "BossHealthBar"), 2);

        // The timed-out phase's damage does not count against this one's cap of 6.
        UntilCounterPhase(play);
        // Five presses would take 10 of 12, but the cap of 6 stops at three hits: 10/12 − 6/12 =
        // 4/12, and reaching the cap ends the phase at once.
        play.Do("press f\npress j\npress f\npress j\npress f");
        Assert.Equal(4f / 12f, Fill(play, "BossHealthBar"), 2);
        Assert.Contains("Player: animation MoveBack", play.Screen);
        Assert.Contains("Canvas/BattleBanner: animation Boss", play.Screen);
    }

    [Fact]
    public void EachMissedNoteCostsOneHealthAndAMoveWithAMissOpensNoCounter()
    {
        using var play = ToInterlude(1);
        HashSet<string> seen = Fight(play, 10.5f, hitNotes: false);
        // seen gathers every sampled line, so the missing Player banner holds for the whole 10.5
        // s, not only at the end; the fill is checked to 3 decimal places.
        Assert.Equal(0.7f, Fill(play, "PlayerHealthBar"), 3);
        Assert.DoesNotContain("Canvas/BattleBanner: animation Player", seen);
        Assert.Contains("Canvas/BattleBanner: animation Boss", play.Screen);
    }

    [Fact]
    public void LosingTheFightGoesSlowThenShowsLoseAndSendsTheStoryBackToLevelOne()
    {
        using var play = ToInterlude(2);
        HashSet<string> seen = Fight(play, 60, hitNotes: false);
        // seen is needed because the slow motion, the Lose animations and the banner can be over
        // by the time Fight returns.
        Assert.Contains("timeScale 0.2", seen);
        Assert.Contains("Player: animation Lose", seen);
        Assert.Contains("Canvas/ResultsBanner: animation Lose", seen);
        play.Do("wait 2.5");
        Assert.Equal("Canvas/LevelDisplaySequence/LevelText: \"One\"", play.Line("LevelText"));
    }

    [Fact]
    public void WinningTheLastFightGoesSlowThenShowsWinAndWinSceneLeadsBackToANewStory()
    {
        using var play = ToInterlude(3);
        HashSet<string> seen = Fight(play, 60);
        Assert.Contains("timeScale 0.2", seen);
        Assert.Contains("JalranoInterlude(Clone): animation Defeat", seen);
        Assert.Contains("Canvas/ResultsBanner: animation Win", seen);
        Assert.Contains("Canvas/BossHealthBar/Fill: fill 0", seen);
        Assert.Equal("Canvas/Message: \"You beat every boss!\"", play.Line("Message"));

        // Enter on the win scene leads to the menu, and the story started after it begins again at
        // level One.
        play.Do("wait 0.3\npress enter\nuntil MenuScene\nwait 0.5\npress enter\nuntil SongSelectScene\nwait 2.5");
        Assert.Equal("Canvas/LevelDisplaySequence/LevelText: \"One\"", play.Line("LevelText"));
    }
}
