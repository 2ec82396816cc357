/*
 * Checks game rules without driving menus: the Composer's beatmap split, the ObjectPooler_v2
 * queues and the note value table. Each test opens a Play, which resets the engine and uses a
 * throwaway prefs file. It then builds prefabs by hand with Build and reads private fields through
 * Build.Get.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's own rules that need no full scene: beatmaps, pools, note values.
/// </summary>
public class RuleTests
{
    [Fact]
    public void ComposerTurnsTheBossBeatmapIntoNotesAndHandsAttacksToTheBoss()
    {
        using var play = new Play();
        SongSO song = GameAssets.Current.Songs[2];
        var prefab = Build.Prefab("Composer");
        // The serialized fields are filled by name on the prefab before it is instantiated, so the
        // clone starts with these references and its own AudioSource.
        prefab.Add<Composer>(("inManualTestingMode", false), ("audioSource", prefab.AddComponent<AudioSource>()),
            ("songEndedEventSO", GameAssets.Current.SongEnded), ("sceneChangeEventSO", GameAssets.Current.SceneChange),
            ("songSelectedEventSO", GameAssets.Current.SongSelected));
        var bossPrefab = Build.Prefab("Boss");
        bossPrefab.AddComponent<Animator>();
        bossPrefab.AddComponent<BossController>();
        // The boss is placed in the scene before the composer plays, because the attacks are read
        // back afterwards from BossController.Instance.
        Object.Instantiate(bossPrefab);
        Composer composer = Object.Instantiate(prefab).GetComponent<Composer>();

        composer.InitializeAndPlay(song, SongDifficulty.Normal);

        // The beatmap ends up split: the composer's private list holds the player's notes, and the
        // boss's list holds only BossAttack notes at beats 12 and 22.
        var notes = Build.Get<List<NoteData>>(composer, "songData");
        var attacks = Build.Get<List<NoteData>>(BossController.Instance, "songData");
        Assert.Equal(12, notes.Count);
        Assert.Equal((4f, 1, NoteType.Regular), (notes[0].Position, notes[0].Lane, notes[0].Type));
        Assert.Equal((5f, 2, NoteType.Regular), (notes[1].Position, notes[1].Lane, notes[1].Type));
        Assert.Equal((3, NoteType.Double), (notes[4].Lane, notes[4].Type));
        NoteData hold = notes.Single(n => n.Type == NoteType.Hold);
        Assert.Equal((18f, 2f, 1), (hold.Position, hold.Length, hold.Lane));
        Assert.Equal(new[] { (12f, 1), (22f, 2) }, attacks.Select(n => (n.Position, n.Lane)));
        Assert.All(attacks, n => Assert.Equal(NoteType.BossAttack, n.Type));
        // Comparing the positions with their sorted order shows that the composer's list is
        // already in ascending beat order.
        Assert.Equal(notes.OrderBy(n => n.Position).Select(n => n.Position), notes.Select(n => n.Position));
    }

    [Fact]
    public void PoolHandsOutGrowsAndTakesAnObjectBackOnce()
    {
        using var play = new Play();
        var prefab = Build.Prefab("Pooled");
        var component = prefab.AddComponent<SpriteRenderer>();
        var parent = new GameObject("Parent").transform;

        // An initial count of 1 creates one child under parent, and that child starts inactive.
        ObjectPooler_v2.SetupPool(component, 1, "Test", parent);
        Assert.Equal(1, parent.childCount);
        Assert.False(parent.GetChild(0).gameObject.activeSelf);

        var first = ObjectPooler_v2.DequeueObject<SpriteRenderer>("Test");
        // The second dequeue finds the pool empty, so the pool grows by one object and parent
        // reaches two children.
        var second = ObjectPooler_v2.DequeueObject<SpriteRenderer>("Test");
        Assert.True(first.gameObject.activeSelf);
        Assert.NotSame(first, second);
        Assert.Equal(2, parent.childCount);

        ObjectPooler_v2.EnqueueObject(first, "Test");
        // Returning the same object twice stores it only once. The next dequeue gives it back, and
        // the one after gives a different object.
        ObjectPooler_v2.EnqueueObject(first, "Test");
        Assert.False(first.gameObject.activeSelf);
        Assert.Same(first, ObjectPooler_v2.DequeueObject<SpriteRenderer>("Test"));
        Assert.NotSame(first, ObjectPooler_v2.DequeueObject<SpriteRenderer>("Test"));

        ObjectPooler_v2.EnqueueObject(second, "Test");
        ObjectPooler_v2.ClearPools();
        // The check comes after a Runner frame and uses == rather than Assert.Null. A destroyed
        // UnityEngine.Object equals null only through Unity's overloaded operator.
        play.Runner.Frame();
        Assert.True(second == null);
    }

    [Fact]
    public void NoteValuesWeighTypeByAccuracy()
    {
        using var play = new Play();
        // In the shared asset, a Great Regular note is worth 8, a Good Double 10, a Regular Miss
        // -10 and a Perfect Hold 0.
        NoteValueSettings values = GameAssets.Current.NoteValues;
        Assert.Equal(8, values.GetValue(NoteType.Regular, NoteAccuracy.Great));
        Assert.Equal(10, values.GetValue(NoteType.Double, NoteAccuracy.Good));
        Assert.Equal(-10, values.GetValue(NoteType.Regular, NoteAccuracy.Miss));
        Assert.Equal(0, values.GetValue(NoteType.Hold, NoteAccuracy.Perfect));
    }
}
