/*
 * Wraps a note and its hit accuracy in one HitNoteData value and passes it to every OnEventRaised
 * subscriber; with no subscribers nothing happens.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "New Note Hit Event", menuName = "Events/Note Hit Event")]
public class NoteHitEventSO : ScriptableObject
{
    public event UnityAction<HitNoteData> OnEventRaised;

    public void RaiseEvent(NoteData noteData, NoteAccuracy noteAccuracy)
    {
        HitNoteData value = new HitNoteData() { noteData = noteData, accuracy = noteAccuracy };
        OnEventRaised?.Invoke(value);
    }
}
