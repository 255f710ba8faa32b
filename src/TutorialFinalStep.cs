/*
 * Final tutorial step: shows its text and object on run and hides them on clear. When the menu UI
 * is inactive, it switches TutorialManager to the menu-side tutorial UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialFinalStep : MonoBehaviour, ITutorialStep
{
    [SerializeField] private GameObject menuUI;
    [SerializeField] private GameObject text;
    [SerializeField] private GameObject gameObject;

    public void RunStep(TutorialManager tutorialManager, bool clearState)
    {
        // DisableUI(false) shows the tutorial menu UI and hides the tutorial game UI.
        if (!menuUI.activeInHierarchy)
        {
            tutorialManager.DisableUI(false);
        }

        if (!clearState)
        {
            text.SetActive(true);
            gameObject.SetActive(true);
        }
        else
        {
            text.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(2);
    }
}
