/// <summary>
/// Signature for PatternController.onPatternChanged, raised with the applied pattern before its
/// floor texture changes.
/// </summary>
public delegate void SendPattern(Pattern p);
