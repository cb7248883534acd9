/// <summary>
/// Lists two game modes, a normal one and a bonus one.
/// </summary>
public enum GameMode
{
    Normal,
    Bonus
}
