/*
 * Tests the note rules in SampleScene with the song clock held still: Beat writes the song
 * position straight into Composer, Spawn places a note at a chosen beat and lane, and presses go
 * to NoteManager directly. Scene sets the song and difficulty as the scene loads and records each
 * judged accuracy from the NoteHit channel into judged, in order. The later tests raise NoteHit
 * themselves to feed the boss meter and the results.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The rules a song rests on, in SampleScene with the song clock held by the test: judgement, holds,
/// mash notes, the boss meter's threshold, score, accuracy and rating.
/// </summary>
public class JudgementTests
{
    /// <summary>
    /// Filled in the order NoteHit is raised, so tests compare whole sequences.
    /// </summary>
    private readonly List<NoteAccuracy> judged = new List<NoteAccuracy>();

    /// <summary>SampleScene with Sunrise Drive on Normal chosen but not started.</summary>
    private Play Scene(bool manualRush = false)
    {
        var play = new Play();
        GameAssets a = GameAssets.Current;
        a.Options.ToggleManualRushMode(manualRush);
        // Runs on every scene load but acts only on SampleScene, writing Composer's song and
        // difficulty before the two frames below run.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name != "SampleScene") return;
            Build.Set(Composer.Instance, "song", a.Songs[0]);
            Build.Set(Composer.Instance, "difficulty", SongDifficulty.Normal);
        };
        // Only the accuracy is kept; the note itself is dropped.
        a.NoteHit.OnEventRaised += hit => judged.Add(hit.accuracy);
        SceneManager.LoadScene("SampleScene");
        play.Runner.Frame();
        play.Runner.Frame();
        return play;
    }

    /// <summary>
    /// Nothing else moves this value in these tests, so the clock stays where a test puts it.
    /// </summary>
    private static void Beat(float beat) => Build.Set(Composer.Instance, "songPositionInBeats", beat);

    /// <summary>
    /// Position and Length are in beats: by default a note at beat 10, half a beat long.
    /// </summary>
    private static NoteObject Spawn(NoteType type, int lane, float position = 10f, float length = 0.5f) =>
        NoteManager.Instance.SpawnIndividualNote(new NoteData { Type = type, Lane = lane, Position = position, Length = length });

    [Fact]
    public void PressesAreJudgedByTheirDistanceFromTheNote()
    {
        using var play = Scene();
        var expected = new[] { NoteAccuracy.Perfect, NoteAccuracy.Great, NoteAccuracy.Good, NoteAccuracy.OK, NoteAccuracy.Miss };
        // Offsets in beats from the note: 0.05 gives Perfect, 0.12 Great, 0.17 Good, 0.22 OK and
        // 0.3 Miss, with early and late offsets mixed.
        float[] offsets = { 0.05f, -0.12f, 0.17f, -0.22f, 0.3f };
        for (int i = 0; i < offsets.Length; i++)
        {
            Spawn(NoteType.Regular, 1);
            Beat(10f + offsets[i]);
            NoteManager.Instance.OnHit(1);
        }
        Assert.Equal(expected, judged);

        // 0.6 beats early is outside every window: the press on lane 2 and one on the empty lane 1
        // judge nothing, and the note is missed only once the clock passes it and a frame runs.
        Spawn(NoteType.Regular, 2);
        Beat(9.4f);
        NoteManager.Instance.OnHit(2);
        NoteManager.Instance.OnHit(1);
        Assert.Equal(5, judged.Count);
        Beat(10.3f);
        play.Runner.Frame();
        Assert.Equal(NoteAccuracy.Miss, judged[5]);
    }

    [Fact]
    public void HoldsAreJudgedOnReleaseAndMissedOnASecondOrLatePress()
    {
        using var play = Scene();
        // A hold from beat 10 to 12: the press only starts it, and a release 0.05 after the end
        // gives Perfect.
        Spawn(NoteType.Hold, 2, length: 2f);
        Beat(10f);
        NoteManager.Instance.OnHit(2);
        Assert.Empty(judged);
        Assert.True(NoteManager.Instance.IsLaneHolding(2));
        Beat(12.05f);
        NoteManager.Instance.OnRelease(2);

        Spawn(NoteType.Hold, 1, 20f, 2f);
        Beat(20f);
        NoteManager.Instance.OnHit(1);
        // Released at 21, halfway through: Miss.
        Beat(21f);
        NoteManager.Instance.OnRelease(1);

        Spawn(NoteType.Hold, 1, 30f, 2f);
        Beat(30f);
        NoteManager.Instance.OnHit(1);
        // A second press while still holding: Miss.
        NoteManager.Instance.OnHit(1);

        Spawn(NoteType.Hold, 2, 40f, 2f);
        // Pressed one beat late: Miss, and afterwards no lane is left holding.
        Beat(41f);
        NoteManager.Instance.OnHit(2);

        Assert.Equal(new[] { NoteAccuracy.Perfect, NoteAccuracy.Miss, NoteAccuracy.Miss, NoteAccuracy.Miss }, judged);
        Assert.False(NoteManager.Instance.IsAnyLaneHolding());
    }

    [Fact]
    public void MashNotesNeedTheirHitsBeforeTheyEnd()
    {
        using var play = Scene();
        Spawn(NoteType.Mash, 3, length: 2f);
        Beat(10.5f);
        // i % 2 + 1 alternates lanes 1, 2, 1, 2; the mash note on lane 3 takes presses from either
        // lane, and these four are judged Perfect at once.
        for (int i = 0; i < 4; i++) NoteManager.Instance.OnHit(i % 2 + 1);
        Assert.Equal(new[] { NoteAccuracy.Perfect }, judged);

        Spawn(NoteType.Mash, 3, 20f, 2f);
        Beat(20.5f);
        NoteManager.Instance.OnHit(1);
        // One press only, then the clock passes the end at beat 22 and a frame runs: Miss.
        Beat(22.1f);
        play.Runner.Frame();
        Assert.Equal(new[] { NoteAccuracy.Perfect, NoteAccuracy.Miss }, judged);
    }

    [Fact]
    public void BossMeterReportsCrossingItsThresholdBothWays()
    {
        using var play = Scene(manualRush: true);
        GameAssets a = GameAssets.Current;
        var crossings = new List<string>();
        a.BossMeterHitThreshold.OnEventRaised += () => crossings.Add("above");
        a.BossMeterBelowThreshold.OnEventRaised += () => crossings.Add("below");
        var regular = new NoteData { Type = NoteType.Regular, Lane = 1 };

        // Nine Perfects stay below the threshold and the tenth crosses it, leaving the slider at
        // 105.5 of 150.
        for (int i = 0; i < 9; i++) a.NoteHit.RaiseEvent(regular, NoteAccuracy.Perfect);
        Assert.Empty(crossings);
        a.NoteHit.RaiseEvent(regular, NoteAccuracy.Perfect);
        Assert.Equal(new[] { "above" }, crossings);
        Assert.EndsWith("slider 105.5 of 150", play.Line("BossWeaknessMeter"));

        // A single Miss drops the meter back under the threshold.
        a.NoteHit.RaiseEvent(regular, NoteAccuracy.Miss);
        Assert.Equal(new[] { "above", "below" }, crossings);

        // Manual rush mode is on here, so RushStart is raised by hand; the next Perfect lifts the
        // meter to 110.65 and crosses above again.
        a.RushStart.RaiseEvent();
        a.NoteHit.RaiseEvent(regular, NoteAccuracy.Perfect);
        Assert.EndsWith("slider 110.65 of 150", play.Line("BossWeaknessMeter"));
        Assert.Equal(new[] { "above", "below", "above" }, crossings);
    }

    [Fact]
    public void ScoreAccuracyAndRatingComeFromTheJudgedNotes()
    {
        using var play = Scene();
        GameAssets a = GameAssets.Current;
        var regular = new NoteData { Type = NoteType.Regular, Lane = 1 };
        // Two Perfects, a Double judged Great, an OK and a Miss: the combo of 4 is the four hits
        // before the Miss, with the Double counted once.
        a.NoteHit.RaiseEvent(regular, NoteAccuracy.Perfect);
        a.NoteHit.RaiseEvent(regular, NoteAccuracy.Perfect);
        a.NoteHit.RaiseEvent(new NoteData { Type = NoteType.Double, Lane = 1 }, NoteAccuracy.Great);
        a.NoteHit.RaiseEvent(regular, NoteAccuracy.OK);
        a.NoteHit.RaiseEvent(regular, NoteAccuracy.Miss);
        a.BossMeterHitThreshold.RaiseEvent();
        a.SongEnded.RaiseEvent();
        play.Do("until ResultsScreen\nwait 6");

        Assert.Contains("Canvas/ResultsScreen/Score: \"[375]\"", play.Screen);
        Assert.Contains("Canvas/ResultsScreen/Accuracy: \"[64.00%]\"", play.Screen);
        Assert.Contains("Canvas/ResultsScreen/Rating: \"D\"", play.Screen);
        Assert.Contains("Canvas/ResultsScreen/MaxCombo: \"[4]\"", play.Screen);
    }
}
