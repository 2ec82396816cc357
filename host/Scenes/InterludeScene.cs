/*
 * Builds the interlude scene. The metronome spawns notes and bars along one path, from the spawn
 * point to the hit line. The health bars, the player's and boss's health and InterludeManager
 * share the health and outcome channels from GameAssets. InterludeManager also gets the test boss
 * and difficulty, the player's health, the HUD icons, the metronome animator and the hit sound
 * player. The intro, battle and results banners each have an animator whose clips call a function
 * when they end. The music source drives the conductor and doubles as the pause menu's sound.
 */
using UnityEngine;

/// <summary>
/// JalranoTestScene, the interlude: the player (x -5) against the chosen boss's interlude prefab (x 5);
/// boss moves come as notes on the metronome, running from x 8 to the hit line at x -4 (y -3).
/// </summary>
public static class InterludeScene
{
    public static void Create(GameAssets a)
    {
        Common.EventSystem();
        Build.Camera();
        Transform canvas = Common.Canvas();

        var music = Build.Go("InterludeMusic").AddComponent<AudioSource>();
        // Turning off playOnAwake stops the source from starting by itself when the scene loads.
        music.playOnAwake = false;
        // The conductor gets the music source and the 60-second, 120-bpm interlude song.
        Build.Go("InterludeConductor").Add<InterludeConductor>(("audioSource", music), ("songData", a.InterludeSong));

        // The bars listen before the player's InterludeHealth (and the boss's) raise their set events.
        HealthBar("PlayerHealthBar", canvas, a.PlayerHealthSet, a.PlayerHealthUpdated);
        HealthBar("BossHealthBar", canvas, a.BossHealthSet, a.BossHealthUpdated);

        var player = Build.Go("Player").At(-5, 0);
        player.AddComponent<SpriteRenderer>().sprite = GameAssets.Sprite("PlayerInterlude");
        // Two attack clips, Attack_0 and Attack_1, match the totalAttackNum of 2.
        Common.Animator(player, GameAssets.Anim("Attack_0", 0.3f), GameAssets.Anim("Attack_1", 0.3f),
            GameAssets.Anim("MoveFWD", 3f), GameAssets.Anim("MoveBack", 0.3f), GameAssets.Anim("Lose", 1f));
        player.Add<InterludePlayerAnimator>(("totalAttackNum", 2), ("playerHealthDepletedEventSO", a.PlayerHealthDepleted));
        // The player starts at 10 health with maxDamagePerPhase 0, where the boss prefab uses 6.
        var playerHealth = player.Add<InterludeHealth>(("startHealth", 10), ("maxDamagePerPhase", 0),
            ("healthSetEventSO", a.PlayerHealthSet), ("healthUpdatedEventSO", a.PlayerHealthUpdated),
            ("healthDepletedEventSO", a.PlayerHealthDepleted));

        // With the metronome at (0, -3), the children at local x 8 and -4 land at world x 8 and -4
        // on y -3.
        var metronome = Build.Go("Metronome").At(0, -3);
        var metronomeAnim = Common.Animator(metronome, GameAssets.Anim("Open", 0.25f), GameAssets.Anim("Close", 0.25f));
        Transform spawn = Build.Go("NoteSpawn", metronome.transform).At(8, 0).transform;
        Transform hitLine = Build.Go("HitLine", metronome.transform).At(-4, 0).transform;
        metronome.Add<MetronomeNoteSpawner>(("hitWindow", 0.15f), ("missWindow", 0.25f), ("leadInBeats", 4),
            ("notePrefab", MetronomeNote()), ("spawnPos", spawn), ("endPos", hitLine),
            ("noteParent", Build.Go("Notes", metronome.transform).transform));
        var bar = Build.Prefab("MetronomeBar");
        bar.AddComponent<SpriteRenderer>().sprite = GameAssets.Sprite("MetronomeBar");
        // Bars use the same spawn point, hit line and 4-beat lead-in as the notes, so both travel
        // the same path.
        metronome.Add<MetronomeVisual>(("barPrefab", bar.AddComponent<MetronomeBar>()), ("barLeadInBeats", 4),
            ("spawnPos", spawn), ("endPos", hitLine), ("barParent", Build.Go("Bars", metronome.transform).transform));

        // The projectile's end position is the player's transform, so shots head toward x -5.
        Build.Go("InterludeNoteSpawner").Add<InterludeNoteSpawner>(("notePrefab", Projectile(a)), ("noteEndPos", player.transform));

        var sfx = Build.Go("HitSFX");
        var sfxSource = sfx.AddComponent<AudioSource>();
        sfxSource.playOnAwake = false;
        var hitSfx = sfx.Add<SFXPlayer>(("clip", a.HitSound), ("audioSource", sfxSource));

        var hud = Build.Ui("BossHud", canvas).transform;
        // The manager is given the first boss and normal difficulty as its test values.
        Build.Go("InterludeManager").Add<InterludeManager>(("testBoss", a.Bosses[0]), ("testDifficulty", SongDifficulty.Normal),
            ("options", a.Options), ("playerHealth", playerHealth), ("bossProfileIcon", Build.Image("BossProfile", hud)),
            ("bossAttackIcon", Build.Image("BossAttackIcon", hud)), ("metronomeAnim", metronomeAnim), ("hitSFXPlayer", hitSfx),
            ("noteHitEventSO", a.NoteHit), ("interludeWinEventSO", a.InterludeWin), ("interludeLoseEventSO", a.InterludeLose),
            ("playerHealthDepleteEventSO", a.PlayerHealthDepleted), ("bossHealthDepleteEventSO", a.BossHealthDepleted));

        var intro = Build.Ui("IntroCard", canvas);
        // The 2-second Play clip calls EndIntroSequence at its end, since Anim puts the event at
        // the clip's length.
        Common.Animator(intro, GameAssets.Anim("Play", 2f, "EndIntroSequence"));
        intro.Add<InterludeIntroUI>(("bossImage", Build.Image("BossImage", intro.transform)),
            ("bossNameTextBox", Build.Text("BossName", intro.transform)), ("bossTaglineTextBox", Build.Text("BossTagline", intro.transform)));

        var battle = Build.Ui("BattleBanner", canvas);
        // Each 1.25-second clip fires EndAnimation when it finishes.
        Common.Animator(battle, GameAssets.Anim("Boss", 1.25f, "EndAnimation"), GameAssets.Anim("Player", 1.25f, "EndAnimation"));
        battle.AddComponent<InterludeBattleUI>();

        var results = Build.Ui("ResultsBanner", canvas);
        Common.Animator(results, GameAssets.Anim("Win", 2f, "EndAnimation"), GameAssets.Anim("Lose", 2f, "EndAnimation"));
        results.AddComponent<InterludeResultsUI>();

        Build.Go("PlayerDrummer").Add<PlayerDrummer>(("inputReaderSO", a.InputReader));
        // The pause menu uses the music source as its pause sound.
        Common.PauseMenu(a, canvas, music);
        Build.Go("ControllerRumbleManager").Add<ControllerRumbleManager>(("options", a.Options));
    }

    private static void HealthBar(string name, Transform canvas, IntEventSO set, IntEventSO updated)
    {
        // A range of 0 to 1 with the value at 1 starts each bar full.
        var slider = Build.Slider(name, canvas, 0, 1);
        slider.value = 1;
        slider.gameObject.Add<InterludeHealthBar>(("healthSetEventSO", set), ("healthUpdatedEventSO", updated));
    }

    private static MetronomeNote MetronomeNote()
    {
        // ui: true gives the note prefab a RectTransform, so the head can be a UI Image.
        var prefab = Build.Prefab("MetronomeNote", ui: true);
        return prefab.Add<MetronomeNote>(("headImage", Build.Image("Head", prefab.transform)),
            ("topSprite", GameAssets.Sprite("MetronomeTop")), ("bottomSprite", GameAssets.Sprite("MetronomeBottom")));
    }

    /// <summary>The boss's shot: flies from the fire point to the player.</summary>
    private static InterludeNoteObject Projectile(GameAssets a)
    {
        var prefab = Build.Prefab("Projectile");
        Build.Go("Sprite", prefab.transform).AddComponent<SpriteRenderer>();
        var vfx = Build.Prefab("ProjectileVFX");
        vfx.AddComponent<ParticleSystem>();
        // The prefab root is the only hit effect spawn point.
        return prefab.Add<InterludeNoteObject>(("topSprite", GameAssets.Sprite("ProjectileTop")),
            ("bottomSprite", GameAssets.Sprite("ProjectileBottom")), ("hitVFXSpawnPoints", new[] { prefab.transform }),
            ("hitVFX", vfx), ("hitSFX", prefab.Add<SFXPlayer>(("clip", a.HitSound))));
    }
}
