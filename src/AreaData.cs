/// <summary>
/// What SwipeDetector.OnTouch hands on.
/// </summary>
public class AreaData
{
    public TouchArea Area;
}
