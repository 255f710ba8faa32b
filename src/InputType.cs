/// <summary>
/// The names are the settings dropdown's option labels.
/// </summary>
public enum InputType
{
    SWIPE,
    TOUCH
}
