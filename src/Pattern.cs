/// <summary>
/// Floor patterns; each value's number indexes the texture and preview arrays, and the shop builds
/// one item per name.
/// </summary>
public enum Pattern
{
    Default,
    Wavy,
    Zigzag,
    Fire,
    Hair,
    Paradox,
    Quarter,
    Stem,
    Tech
}
