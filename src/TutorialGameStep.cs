/*
 * Game-side tutorial step. On run it switches to the tutorial game UI if needed, fades in its
 * canvas group, has the tutorial game menu's UIController show tips, then staggers in two text
 * prompts. Clearing does nothing beyond the UI switch.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialGameStep : MonoBehaviour, ITutorialStep
{
    [SerializeField] private GameObject tutorialGameMenu;
    [SerializeField] private GameObject gameObject;

    [SerializeField] private GameObject[] text;

    public void RunStep(TutorialManager tutorialManager, bool clearState)
    {
        if (!tutorialGameMenu.activeInHierarchy)
        {
            tutorialManager.DisableUI(true);
        }

        if (!clearState)
        {
            // Passing true to SetUpdate makes the fade ignore Time.timeScale, so it runs while the
            // game is paused.
            gameObject.GetComponent<CanvasGroup>().DOFade(1, 0.7f).SetUpdate(UpdateType.Normal, true);

            tutorialGameMenu.GetComponent<UIController>().ShowTutorialTips();
            StartCoroutine(Delay());
        }
    }

    IEnumerator Delay()
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 stalls these prompts.
        yield return new WaitForSeconds(2);

        text[0].SetActive(true);

        // Two yoyo loops fade the text in and back out once.
        TweenParams tparams = new TweenParams().SetLoops(2, LoopType.Yoyo)
        .SetEase(Ease.InOutSine);

        text[0].GetComponent<Text>().DOFade(1, 1.5f).SetAs(tparams);

        yield return new WaitForSeconds(3);     

        text[1].GetComponent<Text>().DOFade(1, 1).SetAs(tparams);
    }
}
