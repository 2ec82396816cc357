/// <summary>
/// Judgements from best to worst.
/// </summary>
public enum NoteAccuracy
{
    Perfect,
    Great,
    Good,
    OK,
    Miss
}
