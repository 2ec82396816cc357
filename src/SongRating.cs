/// <summary>
/// Result ranks, best first; stored in PlayerPrefs as their int value, so lower is better.
/// </summary>
public enum SongRating
{
    S,
    A,
    B,
    C,
    D,
    F,
    DNF
}
