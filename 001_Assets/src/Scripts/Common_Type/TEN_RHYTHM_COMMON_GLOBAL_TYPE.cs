public enum PLAY_2D_ANI
{
    PLAY = 0,
    PAUSE,
    STOP,
}

/// <summary>
/// Ranks run from best to worst, SSS = 0 to F = 6. NUM and MAX are 7, which is the count and not a
/// rank.
/// </summary>
public enum PLAY_RANK
{
    SSS, 
    SS,
    S,
    A,
    B,
    C,
    F,
    NUM,

    // the same values under the names other files use
    MAX = NUM,
}
