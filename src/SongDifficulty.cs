/// <summary>
/// Difficulties in the order of the song select buttons.
/// </summary>
public enum SongDifficulty
{
    Easy,
    Normal,
    Hard,
    Insane
}
