/*
 * Pause tutorial step. On run it marks the GameMenu on tutorialGameMenu[1] as paused, stops the
 * time-scale increase and fades in its overlay. On clear it unpauses, resets the time scale and
 * hides the overlay. Element 0 only decides whether to switch to the tutorial game UI.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialPauseStep : MonoBehaviour, ITutorialStep
{
    private GameObject gameUI;

    [SerializeField] private GameObject[] tutorialGameMenu;

    [SerializeField] private GameObject gameObject;
    [SerializeField] private GameObject text;

    public void RunStep(TutorialManager tutorialManager, bool clearState)
    {
        if (!tutorialGameMenu[0].activeInHierarchy)
        {
            tutorialManager.DisableUI(true);
        }

        if (!clearState)
        {
            tutorialGameMenu[1].GetComponent<GameMenu>().pause = true;
            GameManager.Instance.timeScaleController.StopIncreaseTimeScale();

            text.SetActive(true);
            gameObject.SetActive(true);

            gameObject.GetComponent<CanvasGroup>().DOFade(1, 1.3f).SetUpdate(UpdateType.Normal, true);
        }
        else
        {
            tutorialGameMenu[1].GetComponent<GameMenu>().pause = false;
            GameManager.Instance.timeScaleController.ResetTimeScale();

            text.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
