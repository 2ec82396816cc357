/// <summary>
/// What a played song hands to the results screen.
/// </summary>
public struct SongResults
{
    public int Score;
    public int MaxCombo;
    public int Perfects;
    public int Greats;
    public int Goods;
    public int OKs;
    public int Misses;
    public float Accuracy;
}
