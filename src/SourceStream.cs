/// <summary>
/// Index into Audio.audioSource: First is the background music, Second the effects.
/// </summary>
public enum SourceStream
{
    First,
    Second
}
