/// <summary>
/// The clip kind passed to Audio.PlaySound, which ignores it when it picks the clip.
/// </summary>
public enum AudioType
{
    Effect
}
