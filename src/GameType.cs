/// <summary>
/// Lists the game modes Normal, Fit and Tap, stored as 0, 1 and 2.
/// </summary>
public enum GameType
{
    Normal = 0,
    Fit = 1,
    Tap = 2,
}
