/// <summary>
/// None is 0, so an AreaData whose Area is never set holds None.
/// </summary>
public enum TouchArea
{
    None,
    Left,
    Right,
    Up,
    Down
}
