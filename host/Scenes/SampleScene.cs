/*
 * Builds the play scene from the shared GameAssets. It creates the Composer with one music
 * AudioSource, the NoteManager with five note prefabs and spawn and end points for three lanes,
 * and score, combo and accuracy tracking. It also adds the rush and boss meters, the boss, the
 * level initiator, the ready-go animation, the player drummer, the song name display, rumble, the
 * pause menu and the rush prompt. Most components are wired to the same event assets, such as
 * NoteHit, RushStart, RushEnd and SongEnded. The music source is shared by the Composer and the
 * pause menu.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The play scene: notes run right to left along two lanes (top at y 2, bottom at y -2) to the hit
/// line at x -6.
/// </summary>
public static class SampleScene
{
    public static void Create(GameAssets a)
    {
        Common.EventSystem();
        Build.Camera();
        Transform canvas = Common.Canvas();

        var music = Build.Go("Music").AddComponent<AudioSource>();
        // inManualTestingMode is set false, and the music source given to the Composer is the same
        // one passed to the pause menu below.
        Build.Go("Composer").Add<Composer>(("inManualTestingMode", false), ("audioSource", music),
            ("songEndedEventSO", a.SongEnded), ("sceneChangeEventSO", a.SceneChange), ("songSelectedEventSO", a.SongSelected));

        NoteManager(a);

        var score = Build.Go("ScoreManager");
        // A regular note is worth 100 and a double note 200. ScoreManager also gets NoteHit,
        // SongEnded and the two boss meter threshold events.
        score.Add<ScoreManager>(("regularNoteScore", 100), ("doubleNoteScore", 200), ("noteHitEventSO", a.NoteHit),
            ("songEndEventSO", a.SongEnded), ("bossMeterHitThresholdEventSO", a.BossMeterHitThreshold),
            ("bossMeterBelowThresholdEventSO", a.BossMeterBelowThreshold));
        // The score object also gets DestroyOnGameReset, wired to the GameReset event asset.
        score.Add<DestroyOnGameReset>(("gameResetEventSO", a.GameReset));

        var combo = Build.Ui("ComboCounter", canvas);
        var comboIcon = Build.Image("ComboIcon", combo.transform, GameAssets.Sprite("ComboIcon")).gameObject;
        // The combo icon starts inactive and is handed to ComboCounter as its icon.
        comboIcon.SetActive(false);
        combo.Add<ComboCounter>(("icon", comboIcon), ("comboTextBox", Build.Text("ComboText", combo.transform)),
            ("comboUpdatedEventSO", a.ComboUpdated), ("noteHitEventSO", a.NoteHit));

        AccuracyDisplay(a);
        Meters(a, canvas);
        Boss(a);

        Build.Go("LevelInitiator").Add<LevelInitiator>(
            ("bossSpawnPoint", Build.Go("BossSpawnPoint").At(7, 0).transform),
            ("environmentSpawnPoint", Build.Go("EnvironmentSpawnPoint").transform));

        var readyGo = Build.Ui("ReadyGo", canvas);
        // ReadyGo plays a two-second Play clip carrying the EndAnimation event.
        Common.Animator(readyGo, GameAssets.Anim("Play", 2f, "EndAnimation"));
        readyGo.AddComponent<ReadyGoUI>();

        Build.Go("PlayerDrummer").Add<PlayerDrummer>(("inputReaderSO", a.InputReader));

        var songName = Build.Ui("SongNameDisplay", canvas);
        songName.Add<SongNameDisplay>(("songNameTextBox", Build.Text("SongName", songName.transform)),
            ("artistNameTextBox", Build.Text("ArtistName", songName.transform)), ("songSelectedEventSO", a.SongSelected));

        Build.Go("ControllerRumbleManager").Add<ControllerRumbleManager>(("options", a.Options));
        Common.PauseMenu(a, canvas, music);

        var prompt = Build.Ui("RushPrompt", canvas);
        // The prompt is given a reference to the ActivateRush action of the input reader's
        // controls, with isKeyboard set true.
        prompt.Add<ButtonPrompt>(("action", InputActionReference.Create(a.InputReader.Controls.ActivateRush)),
            ("isKeyboard", true), ("promptTextBox", Build.Text("PromptText", prompt.transform)));
    }

    private static void NoteManager(GameAssets a)
    {
        // Point makes a named empty object at a world position and returns its transform.
        Transform Point(string name, float x, float y) => Build.Go(name).At(x, y).transform;

        // One HitVFX prefab with a particle system is shared by all five note prefabs.
        var vfx = Build.Prefab("HitVFX");
        vfx.AddComponent<ParticleSystem>();

        var go = Build.Go("NoteManager");
        go.Add<NoteManager>(("options", a.Options),
            ("topNotePrefab", Note("TopNote", vfx, a)),
            ("bottomNotePrefab", Note("BottomNote", vfx, a)),
            ("topHoldNotePrefab", Note("TopHoldNote", vfx, a, hold: true)),
            ("bottomHoldNotePrefab", Note("BottomHoldNote", vfx, a, hold: true)),
            ("mashNotePrefab", Note("MashNote", vfx, a, mashHits: 4)),
            ("noteConnectionPrefab", Connector()),
            ("topSpawnTransform", Point("TopSpawn", 10, 2)), ("topEndTransform", Point("TopEnd", -6, 2)),
            ("bottomSpawnTransform", Point("BottomSpawn", 10, -2)), ("bottomEndTransform", Point("BottomEnd", -6, -2)),
            ("middleSpawnTransform", Point("MiddleSpawn", 10, 0)), ("middleEndTransform", Point("MiddleEnd", -6, 0)),
            ("noteSpawnParent", Build.Go("Notes").transform),
            ("noteHitEventSO", a.NoteHit),
            ("upHitParticle", Build.Go("UpHitParticle").At(-6, 2).AddComponent<ParticleSystem>()),
            ("downHitParticle", Build.Go("DownHitParticle").At(-6, -2).AddComponent<ParticleSystem>()));
    }

    private static GameObject Note(string name, GameObject vfx, GameAssets a, bool hold = false, int mashHits = 0)
    {
        // Sprites are looked up by the prefab name, with Tail appended for a hold note's tail. For
        // example, BottomHoldNote uses BottomHoldNote and BottomHoldNoteTail.
        var prefab = Build.Prefab(name);
        prefab.AddComponent<SpriteRenderer>().sprite = GameAssets.Sprite(name);
        var sfx = prefab.Add<SFXPlayer>(("clip", a.HitSound));
        var vfxPoint = Build.Go("VFXPoint", prefab.transform);
        // The VFXPoint child is the only hit VFX spawn point, and the SFXPlayer carries the shared
        // hit sound.
        var note = prefab.Add<NoteObject>(("mashHitsRequired", mashHits), ("hitVFXSpawnPoints", new[] { vfxPoint.transform }),
            ("hitVFX", vfx), ("hitSFX", sfx));
        // Hold notes also get an end visual and a LineRenderer, set by field name after NoteObject
        // exists.
        if (hold)
        {
            var tail = Build.Go("Tail", prefab.transform);
            tail.AddComponent<SpriteRenderer>().sprite = GameAssets.Sprite(name + "Tail");
            Build.Set(note, "endNoteVisual", tail.transform);
            Build.Set(note, "holdLine", prefab.AddComponent<LineRenderer>());
        }
        return prefab;
    }

    private static NoteConnector Connector()
    {
        // The connector prefab carries a LineRenderer next to NoteConnector.
        var prefab = Build.Prefab("Connector");
        prefab.AddComponent<LineRenderer>();
        return prefab.AddComponent<NoteConnector>();
    }

    private static void AccuracyDisplay(GameAssets a)
    {
        var icon = Build.Prefab("AccuracyIcon");
        var renderer = icon.AddComponent<SpriteRenderer>();
        // Each accuracy icon's half-second Activate clip carries the Delete event.
        Common.Animator(icon, GameAssets.Anim("Activate", 0.5f, "Delete"));
        var iconComponent = icon.Add<AccuracyIcon>(("spriteRenderer", renderer));

        Build.Go("AccuracyDisplayManager").Add<AccuracyDisplayManager>(("accuracyIconPrefab", iconComponent),
            ("topLaneSpawnPoint", Build.Go("TopAccuracyPoint").At(-6, 3).transform),
            ("middleLaneSpawnPoint", Build.Go("MiddleAccuracyPoint").At(-6, 1).transform),
            ("bottomLaneSpawnPoint", Build.Go("BottomAccuracyPoint").At(-6, -1).transform),
            ("perfectSprite", GameAssets.Sprite("Perfect")), ("perfectRushSprite", GameAssets.Sprite("PerfectRush")),
            ("greatSprite", GameAssets.Sprite("Great")), ("greatRushSprite", GameAssets.Sprite("GreatRush")),
            ("goodSprite", GameAssets.Sprite("Good")), ("okSprite", GameAssets.Sprite("OK")), ("missSprite", GameAssets.Sprite("Miss")),
            ("noteHitEventSO", a.NoteHit), ("rushActiveEventSO", a.RushStart), ("rushDeactiveEventSO", a.RushEnd));
    }

    private static void Meters(GameAssets a, Transform canvas)
    {
        // Both the rush meter and the boss meter run from 0 to 100.
        var rush = Build.Slider("RushMeter", canvas, 0, 100);
        var indicator = Build.Text("ActivateRushIndicator", rush.transform, "Rush ready!").gameObject;
        // The Rush ready text starts inactive and is handed to RushModeMeter as its indicator.
        indicator.SetActive(false);
        rush.gameObject.Add<RushModeMeter>(("inputReaderSO", a.InputReader), ("options", a.Options),
            ("meterAmountTextBox", Build.Text("RushText", rush.transform)), ("activateRushIndicator", indicator),
            ("automaticRush", true), ("decrementTime", 10f), ("noteValueSettings", a.NoteValues),
            ("noteHitEvent", a.NoteHit), ("rushModeStartEvent", a.RushStart), ("rushModeEndEvent", a.RushEnd));

        var background = Build.Image("RushBackground", canvas, GameAssets.Sprite("RushBackground"));
        background.gameObject.Add<RushBGManager>(("rushStartEventSO", a.RushStart), ("rushEndEventSO", a.RushEnd));

        var boss = Build.Slider("BossWeaknessMeter", canvas, 0, 100);
        // winThresholdPercent is 70 and rushMultiplier 1.5, on a meter that runs from 0 to 100.
        boss.gameObject.Add<BossWeaknessMeter>(("winThresholdPercent", 70), ("rushMultiplier", 1.5f),
            ("noteValueSettings", a.NoteValues), ("meterHitThresholdEventSO", a.BossMeterHitThreshold),
            ("meterBelowThresholdEventSO", a.BossMeterBelowThreshold), ("noteHitEventSO", a.NoteHit),
            ("rushModeStartEventSO", a.RushStart), ("rushModeEndEventSO", a.RushEnd));
    }

    /// <summary>The boss's warning takes a beat and its attack clip half a second.</summary>
    private static void Boss(GameAssets a)
    {
        var go = Build.Go("BossController").At(7, 0);
        // The attack clip is built once and passed both to the Animator and as attackAnimation, so
        // both refer to the same clip, which carries SpawnNoteFromAnimation.
        var attack = GameAssets.Anim("Attack", 0.5f, "SpawnNoteFromAnimation");
        Common.Animator(go, GameAssets.Anim("Warning", 0.5f), attack);
        // The projectile spawn point is created as a child of the boss object.
        go.Add<BossController>(("projectileFlightBeats", 2f), ("warningTime", 1f), ("attackAnimation", attack),
            ("projectileSpawnPoint", Build.Go("ProjectileSpawnPoint", go.transform).transform));
    }
}
