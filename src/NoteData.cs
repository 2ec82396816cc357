/// <summary>
/// One note of a beatmap. Position and Length are in beats; Lane 1 is bottom, 2 top and 3 middle.
/// </summary>
public struct NoteData
{
    public byte NoteNumber;
    public float Position;
    public float Length;
    public int Lane;
    public NoteType Type;
}
