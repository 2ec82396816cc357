/// <summary>
/// A judged note, as sent by NoteHitEventSO.
/// </summary>
public struct HitNoteData
{
    public NoteData noteData;
    public NoteAccuracy accuracy;
}
