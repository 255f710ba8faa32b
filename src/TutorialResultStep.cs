/*
 * Result tutorial step: on run it activates its object and fades its canvas group to full opacity,
 * regardless of time scale; clearing does nothing.
 */
using DG.Tweening;
using UnityEngine;

public class TutorialResultStep : MonoBehaviour, ITutorialStep
{
    [SerializeField] private GameObject gameObject;
    public void RunStep(TutorialManager tutorialManager, bool clearState)
    {
        if (!clearState)
        {
            gameObject.SetActive(true);
            gameObject.GetComponent<CanvasGroup>().DOFade(1, 1.3f).SetUpdate(UpdateType.Late, true);
        }
    }
}
