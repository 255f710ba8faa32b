/// <summary>
/// One tutorial step: clearState false shows it, true clears what it showed.
/// </summary>
public interface ITutorialStep
{
    void RunStep(TutorialManager tutorialManager, bool clearState);
}
