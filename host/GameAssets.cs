/*
 * Holds every asset the scenes share, built once for each run. Field initializers create the event
 * channels, the note values and the menu and hit clips before the constructor body runs. The
 * constructor then publishes the instance through Current, links the options to a new mixer and
 * builds three bosses, each paired with a level. After that it builds songs that point at those
 * levels, plus the interlude song. Each difficulty slot reads a MIDI file from a Beatmaps folder
 * beside the app, so a missing file stops construction. Scenes are handed this one instance, so
 * components in different scenes get the same channel objects.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The game's assets as its asset files would hold them: one instance of each event channel shared by
/// all scenes, the options and input reader, the note values, three levels with their bosses, the
/// songs with their MIDI beatmaps, and blank sprites.
/// </summary>
public class GameAssets
{
    /// <summary>
    /// Each new GameAssets replaces the previous value, because the constructor assigns Current as
    /// its first step.
    /// </summary>
    public static GameAssets Current { get; private set; }

    // Event channels
    public readonly VoidEventSO SongEnded = Channel<VoidEventSO>("SongEnded");
    public readonly VoidEventSO SceneChange = Channel<VoidEventSO>("SceneChange");
    public readonly VoidEventSO RushStart = Channel<VoidEventSO>("RushStart");
    public readonly VoidEventSO RushEnd = Channel<VoidEventSO>("RushEnd");
    public readonly VoidEventSO BossMeterHitThreshold = Channel<VoidEventSO>("BossMeterHitThreshold");
    public readonly VoidEventSO BossMeterBelowThreshold = Channel<VoidEventSO>("BossMeterBelowThreshold");
    public readonly VoidEventSO ResultsContinue = Channel<VoidEventSO>("ResultsContinue");
    public readonly VoidEventSO ResultsRetry = Channel<VoidEventSO>("ResultsRetry");
    public readonly VoidEventSO InterludeWin = Channel<VoidEventSO>("InterludeWin");
    public readonly VoidEventSO InterludeLose = Channel<VoidEventSO>("InterludeLose");
    public readonly VoidEventSO GameReset = Channel<VoidEventSO>("GameReset");
    public readonly VoidEventSO PlayerHealthDepleted = Channel<VoidEventSO>("PlayerHealthDepleted");
    public readonly VoidEventSO BossHealthDepleted = Channel<VoidEventSO>("BossHealthDepleted");
    public readonly IntEventSO ComboUpdated = Channel<IntEventSO>("ComboUpdated");
    public readonly IntEventSO PlayerHealthSet = Channel<IntEventSO>("PlayerHealthSet");
    public readonly IntEventSO PlayerHealthUpdated = Channel<IntEventSO>("PlayerHealthUpdated");
    public readonly IntEventSO BossHealthSet = Channel<IntEventSO>("BossHealthSet");
    public readonly IntEventSO BossHealthUpdated = Channel<IntEventSO>("BossHealthUpdated");
    public readonly NoteHitEventSO NoteHit = Channel<NoteHitEventSO>("NoteHit");
    public readonly SongEventSO SongSelected = Channel<SongEventSO>("SongSelected");

    public readonly AudioMixer Mixer;
    public readonly OptionsSO Options;
    public readonly InputReaderSO InputReader;

    public readonly NoteValueSettings NoteValues = new NoteValueSettings
    {
        regularNoteValue = 10,
        doubleNoteValue = 20,
        perfectMult = 1f,
        greatMult = 0.75f,
        goodMult = 0.5f,
        okMult = 0.25f,
        missMult = -1f
    };

    public readonly BossDataSO[] Bosses;
    public readonly LevelDataSO[] Levels;
    /// <summary>Normal songs first, then the boss song.</summary>
    public readonly SongSO[] Songs;
    public readonly SongSO InterludeSong;
    /// <summary>
    /// At 1000 samples a second, this is a 60000-sample menu clip and a 200-sample hit clip.
    /// </summary>
    public readonly AudioClip MenuMusic = Clip("MenuTheme", 60f);
    public readonly AudioClip HitSound = Clip("HitSound", 0.2f);

    public GameAssets()
    {
        Current = this;

        Mixer = StubEngine.CreateAudioMixer("MainMixer", "Music_Volume", "SFX_Volume");
        Options = ScriptableObject.CreateInstance<OptionsSO>();
        Options.name = "OptionsSO";
        // Options gets the mixer that was just created with the two names Music_Volume and
        // SFX_Volume, written into its private audioMixer field.
        Build.Set(Options, "audioMixer", Mixer);
        InputReader = ScriptableObject.CreateInstance<InputReaderSO>();
        InputReader.name = "InputReader";

        // The arrays are parallel: index i supplies the boss name and tagline, and the level named
        // Level(i + 1).
        string[] bossNames = { "Grumble", "Static Queen", "Jalrano" };
        string[] taglines = { "The drum-eating troll", "Mistress of white noise", "The last verse" };
        Bosses = new BossDataSO[3];
        Levels = new LevelDataSO[3];
        for (int i = 0; i < 3; i++)
        {
            var boss = ScriptableObject.CreateInstance<BossDataSO>();
            boss.name = bossNames[i];
            Build.Set(boss, "bossName", bossNames[i]);
            Build.Set(boss, "bossTagline", taglines[i]);
            Build.Set(boss, "bossSpriteInterludeProfile", Sprite(bossNames[i] + "Profile"));
            Build.Set(boss, "bossSpriteInterludeIntro", Sprite(bossNames[i] + "Intro"));
            Build.Set(boss, "bossSpriteInterludeAttack", Sprite(bossNames[i] + "Attack"));
            Build.Set(boss, "bossPrefabMain", BossMainPrefab(bossNames[i]));
            // Passing this works mid-constructor because the channels the prefab uses come from
            // field initializers, which have already run. The index i sets the boss's interlude
            // health.
            Build.Set(boss, "bossPrefabInterlude", InterludeBossPrefab.Build(this, bossNames[i], i));
            Bosses[i] = boss;

            var level = ScriptableObject.CreateInstance<LevelDataSO>();
            level.name = "Level" + (i + 1);
            // Each level points at the boss built in the same pass, so Levels[i] and Bosses[i]
            // always match.
            Build.Set(level, "bossData", boss);
            Build.Set(level, "environmentPrefab", EnvironmentPrefab("Environment" + (i + 1)));
            Levels[i] = level;
        }

        // Every non-default slot below calls Difficulty, which reads one beatmap file, so this
        // array reads six files. A slot left as default has no beatmap.
        Songs = new[]
        {
            Song("Sunrise Drive", "The Lanes", 120f, 16f, false, Levels[0],
                Difficulty(1, "SunriseDrive_Easy", 40, 100), Difficulty(2, "SunriseDrive_Normal", 60, 150), default),
            Song("Night Market", "Kora", 100f, 16f, false, Levels[1],
                default, Difficulty(2, "NightMarket_Normal", 60, 150), Difficulty(4, "NightMarket_Hard", 80, 200)),
            Song("Last Verse", "Jalrano", 120f, 16f, true, Levels[2],
                default, Difficulty(2, "LastVerse_Normal", 60, 150), Difficulty(3, "LastVerse_Hard", 80, 200)),
        };

        // No level and no difficulty slots; at 120 bpm its 60-second clip spans 120 beats.
        InterludeSong = Song("Interlude", "The Lanes", 120f, 60f, false, null, default, default, default);
    }

    public static Sprite Sprite(string name) => StubEngine.CreateSprite(name, 1f, 1f);

    public static AudioClip Clip(string name, float seconds)
    {
        const int frequency = 1000;
        // The sample count is seconds times 1000, rounded, in one channel and not streamed; a
        // 16-second song gives 16000 samples.
        return AudioClip.Create(name, Mathf.RoundToInt(seconds * frequency), 1, frequency, false);
    }

    /// <summary>An animation clip of the given length that calls functionName at eventTime.</summary>
    public static AnimationClip Anim(string name, float length, string functionName = null, float eventTime = -1f)
    {
        // With no function name, the clip carries no event.
        if (functionName == null) return StubEngine.CreateAnimationClip(name, length);
        return StubEngine.CreateAnimationClip(name, length,
            new AnimationEvent { functionName = functionName, time = eventTime < 0 ? length : eventTime });
    }

    private static T Channel<T>(string name) where T : ScriptableObject
    {
        var channel = ScriptableObject.CreateInstance<T>();
        channel.name = name;
        return channel;
    }

    /// <summary>
    /// Slots are easy, normal and hard; a slot left default has no beatmap and is not offered.
    /// </summary>
    private static SongSO Song(string name, string artist, float bpm, float seconds, bool boss, LevelDataSO level,
        SongDifficultyData easy, SongDifficultyData normal, SongDifficultyData hard)
    {
        var song = ScriptableObject.CreateInstance<SongSO>();
        song.name = name;
        Build.Set(song, "artistName", artist);
        Build.Set(song, "trackArt", Sprite(name + "Art"));
        Build.Set(song, "bpm", bpm);
        Build.Set(song, "audioClip", Clip(name, seconds));
        Build.Set(song, "isBossSong", boss);
        // Both start delays are zero and the lead-in is 4 beats, which at 120 bpm is 2 seconds and
        // at 100 bpm is 2.4 seconds.
        Build.Set(song, "songStartDelayMs", 0f);
        Build.Set(song, "beatmapStartDelayMs", 0f);
        Build.Set(song, "noteLeadInBeats", 4f);
        Build.Set(song, "levelData", level);
        // The difficulty slots are assigned directly, without Build.Set, since they are reachable
        // as members of the song.
        song.easyMode = easy;
        song.normalMode = normal;
        song.hardMode = hard;
        return song;
    }

    private static SongDifficultyData Difficulty(int icons, string beatmap, int rushMax, int bossMax)
    {
        // The path is relative to AppContext.BaseDirectory, not the working directory. A missing
        // file makes File.ReadAllBytes throw, which aborts the constructor.
        byte[] bytes = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Beatmaps", beatmap + ".mid"));
        return new SongDifficultyData
        {
            difficulty = icons,
            beatmap = new TextAsset(bytes) { name = beatmap },
            rushMeterMax = rushMax,
            bossMeterMax = bossMax
        };
    }

    private static GameObject BossMainPrefab(string name)
    {
        var prefab = Build.Prefab(name + "Main");
        prefab.AddComponent<SpriteRenderer>().sprite = Sprite(name + "Idle");
        return prefab;
    }

    /// <summary>A scrolling backdrop of two sprites four units wide.</summary>
    private static GameObject EnvironmentPrefab(string name)
    {
        var prefab = Build.Prefab(name);
        var container = Build.Go("Container", prefab.transform);
        // Both sprites are four units wide, and the front sits at x 4, exactly one width past the
        // back at x 0, so the two lie end to end.
        Build.Go("Back", container.transform).At(0, 0).AddComponent<SpriteRenderer>().sprite = StubEngine.CreateSprite(name + "Back", 4f, 3f);
        Build.Go("Front", container.transform).At(4, 0).AddComponent<SpriteRenderer>().sprite = StubEngine.CreateSprite(name + "Front", 4f, 3f);
        // Parallax moves the container holding both sprites, at speed 1, scrolling left.
        prefab.Add<Parallax>(("container", container.transform), ("moveSpeed", 1f), ("scrollLeft", true));
        return prefab;
    }
}
