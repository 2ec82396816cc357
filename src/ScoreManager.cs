/*
 * Accumulates a score and per-grade hit counts from note-hit events during a song. When the song
 * ends, it builds a results record and loads the results scene. The object survives scene loads
 * and subscribes to its event channels only while enabled. A one-shot sceneLoaded handler
 * broadcasts the results through SendResults, together with a boss flag that the threshold events
 * toggle. When ResultsScreen signals it is initialized, the object destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ScoreManager : MonoBehaviour
{
	#region VARIABLES
		#region Serializable
		[Header("Stats")]
		[SerializeField] private int regularNoteScore;
		[SerializeField] private int doubleNoteScore;

		[Header("Events - Listening")]
		[SerializeField] private NoteHitEventSO noteHitEventSO;
		[SerializeField] private VoidEventSO songEndEventSO;
		[SerializeField] private VoidEventSO bossMeterHitThresholdEventSO;
		[SerializeField] private VoidEventSO bossMeterBelowThresholdEventSO;
		#endregion
		#region Private
		/// <summary>
		/// Number of hits per accuracy grade, filled by OnNoteHit and read by OnSongEnd; grades
		/// never hit have no key.
		/// </summary>
		private Dictionary<NoteAccuracy, int> accuracyDict;
		private SongSO currentSong;
		private SongDifficulty currentDifficulty;
		private int score;
		private SongResults results;
		private bool bossDefeated;
		private float numNotes;
		#endregion
		#region Static
		/// <summary>
		/// Static so the results scene can subscribe without a reference to this object.
		/// </summary>
		public static UnityAction<SongSO, SongDifficulty, SongResults, bool> SendResults;
		#endregion
	#endregion

	#region EVENTS
		private void Awake()
		{
			// Keeps this object alive through the load of the results scene, so OnSceneLoaded can
			// still run.
			DontDestroyOnLoad(this.gameObject);
		}

		private void Start()
		{
			accuracyDict = new Dictionary<NoteAccuracy, int>();
		}

		private void OnEnable()
		{
			noteHitEventSO.OnEventRaised += OnNoteHit;
			songEndEventSO.OnEventRaised += OnSongEnd;
			bossMeterHitThresholdEventSO.OnEventRaised += OnBossMeterHitThreshold;
			bossMeterBelowThresholdEventSO.OnEventRaised += OnBossMeterBelowThreshold;
			ResultsScreen.OnResultsInitialized += DestroyThis;
		}

		private void OnDisable()
		{
			noteHitEventSO.OnEventRaised -= OnNoteHit;
			songEndEventSO.OnEventRaised -= OnSongEnd;
			bossMeterHitThresholdEventSO.OnEventRaised -= OnBossMeterHitThreshold;
			bossMeterBelowThresholdEventSO.OnEventRaised -= OnBossMeterBelowThreshold;
			ResultsScreen.OnResultsInitialized -= DestroyThis;
		}

        private void OnNoteHit(HitNoteData hitData)
        {
			// Count number of each hit accuracy
			if (accuracyDict.ContainsKey(hitData.accuracy))
				accuracyDict[hitData.accuracy]++;
			else
				accuracyDict.Add(hitData.accuracy, 1);

			// Calculate score from note.
			int baseScore = hitData.noteData.Type switch
			{
				NoteType.Regular => regularNoteScore,
				NoteType.Double => doubleNoteScore,
				NoteType.Hold => 0,
				NoteType.Mash => 0,
				NoteType.BossAttack => 0,
				_ => throw new NotImplementedException(),
			};

			// These score weights differ from the accuracy-percentage weights in OnSongEnd, which
			// are 1, 0.8, 0.6 and 0.4.
			float accuracyModifier = hitData.accuracy switch
			{
				NoteAccuracy.Perfect => 1f,
				NoteAccuracy.Great => 0.75f,
				NoteAccuracy.Good => 0.5f,
				NoteAccuracy.OK => 0.25f,
				NoteAccuracy.Miss => 0f,
				_ => throw new NotImplementedException(),
			};

			// Example: a Regular note worth 100 hit Great adds ceil(100 × 0.75) = 75; Hold, Mash
			// and BossAttack notes add 0 but are still counted in accuracyDict.
			score += Mathf.CeilToInt(baseScore * accuracyModifier);
		}

		private void OnSongEnd()
		{
			// Without a Composer, the song and difficulty keep whatever values they already held.
			if (Composer.Instance != null)
				currentSong = Composer.Instance.CurrentSong;
			if (Composer.Instance != null)
				currentDifficulty = Composer.Instance.Difficulty;

			// Gather results
			results = new SongResults
			{
				Score = score,
				MaxCombo = ComboCounter.Instance != null ? ComboCounter.Instance.MaxCombo : 0,
				Accuracy = 0f
			};

			if (accuracyDict.ContainsKey(NoteAccuracy.Perfect))
			{
				results.Perfects = accuracyDict[NoteAccuracy.Perfect];
				numNotes += accuracyDict[NoteAccuracy.Perfect];
				results.Accuracy += accuracyDict[NoteAccuracy.Perfect] * 1f;
			}
			if (accuracyDict.ContainsKey(NoteAccuracy.Great))
			{
				results.Greats = accuracyDict[NoteAccuracy.Great];
				numNotes += accuracyDict[NoteAccuracy.Great];
				results.Accuracy += accuracyDict[NoteAccuracy.Great] * 0.8f;
			}
			if (accuracyDict.ContainsKey(NoteAccuracy.Good))
			{
				results.Goods = accuracyDict[NoteAccuracy.Good];
				numNotes += accuracyDict[NoteAccuracy.Good];
				results.Accuracy += accuracyDict[NoteAccuracy.Good] * 0.6f;
			}
			if (accuracyDict.ContainsKey(NoteAccuracy.OK))
			{
				results.OKs = accuracyDict[NoteAccuracy.OK];
				numNotes += accuracyDict[NoteAccuracy.OK];
				results.Accuracy += accuracyDict[NoteAccuracy.OK] * 0.4f;
			}
			if (accuracyDict.ContainsKey(NoteAccuracy.Miss))
			{
				results.Misses = accuracyDict[NoteAccuracy.Miss];
				numNotes += accuracyDict[NoteAccuracy.Miss];
			}

			// Example: 3 Perfects and 1 Great give 100 × (3 + 0.8) / 4 = 95; misses raise the
			// count but add nothing to the weighted sum.
			results.Accuracy = 100 * (results.Accuracy / numNotes);

			// Load Screen
			SceneManager.sceneLoaded += OnSceneLoaded;
			// The handler is subscribed before the load starts, so it catches the results scene
			// whichever loader is used.
			if(SceneTransitionManager.Instance)
				SceneTransitionManager.Instance.LoadScene("ResultsScreen");
			else
				SceneManager.LoadScene("ResultsScreen");
		}

		private void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
		{
			SendResults?.Invoke(currentSong, currentDifficulty, results, bossDefeated);
			// Unsubscribing here means only the first scene load after the song ends sends
			// results.
			SceneManager.sceneLoaded -= OnSceneLoaded;
		}
		
		private void DestroyThis()
		{
			// Called when ResultsScreen raises OnResultsInitialized, ending the lifetime that
			// DontDestroyOnLoad extended.
			Destroy(this.gameObject);
		}

		// Boss Stuff
		private void OnBossMeterHitThreshold()
		{
			// The flag holds the last threshold event received and is sent unchanged with the
			// results.
			bossDefeated = true;
		}

		private void OnBossMeterBelowThreshold()
		{
			bossDefeated = false;
		}
	#endregion
}
