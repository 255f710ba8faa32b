/*
 * Highlights a layer during the tutorial. On run it raises the canvas sorting order to 2, fades a
 * dimming image to 0.7 alpha, and fades in its text after 0.2 seconds. On clear it restores order
 * 0 and hides both.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialLayerStep : MonoBehaviour, ITutorialStep
{
    [SerializeField] private GameObject menuUI;
    [SerializeField] private Canvas canvas;
    [SerializeField] private GameObject text;
    [SerializeField] private GameObject gameObject;

    public void RunStep(TutorialManager tutorialManager, bool clearState)
    {
        if (!menuUI.activeInHierarchy)
        {
            tutorialManager.DisableUI(false);
        }

        if (!clearState)
        {
            canvas.sortingOrder = 2;
            text.SetActive(true);
            gameObject.SetActive(true);

            gameObject.GetComponent<Image>().DOFade(0.7f, 0.2f).SetUpdate(UpdateType.Late, true);

            StartCoroutine(Delay(0.2f));
        }
        else
        {
            canvas.sortingOrder = 0;
            text.SetActive(false);            
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The wait matches the image fade's 0.2-second length, so the text starts after the dimming.
    /// Unlike the tweens, this wait uses scaled time.
    /// </summary>
    IEnumerator Delay(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        text.GetComponent<Text>().DOFade(1, 1.3f).SetUpdate(UpdateType.Late, true);
    }
}
