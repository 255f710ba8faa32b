/*
 * Drives the first-launch tutorial as a persistent singleton. A saved firstLaunch value of 0 means
 * the tutorial runs: on start and on each scene load it swaps the scene's tagged main and game
 * menus for its own tutorial UIs. It runs the ITutorialStep found on tutorialSteps[stepIndex].
 * Each Barrier.OnCrashed clears the current step and runs the next; after the last step it saves
 * 1, so later launches show the normal menus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialManager : MonoBehaviour
{
    [SerializeField] private GameObject tutorialMenuUI;

    [Space]
    [SerializeField] private GameObject tutorialGameUI;
    [SerializeField] private GameObject[] tutorialSteps;

    ITutorialStep tutorialStep;

    int stepIndex;

    public GameObject menuUI;
    public GameObject gameUI;

    public bool firstLaunch = true;

    public static event System.Action OnMenuPressed = () => { };
    public static event System.Action OnTutorialStart = () => { };

    public static TutorialManager Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        // The first instance becomes Instance; later ones destroy their GameObject.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    private void OnEnable()
    {
        Barrier.OnCrashed += CompleteStep;
        SceneManager.sceneLoaded += EnableTutorial;
    }

    private void OnDisable()
    {
        Barrier.OnCrashed -= CompleteStep;
        SceneManager.sceneLoaded -= EnableTutorial;
    }

    void Start()
    {
        // firstLaunch is true only when the stored int is 0.
        firstLaunch = DataController.Instance.LoadIntData("firstLaunch", 0) == 0 ? true : false;

        if (firstLaunch)
        {
            // Delay(0) swaps the menus after a yield, while NextStep runs step 0 right away.
            StartCoroutine(Delay(0));

            NextStep();
            OnTutorialStart();
        }
    }

    /// <summary>
    /// True shows the tutorial game UI and hides the tutorial menu UI; false does the reverse.
    /// </summary>
    public void DisableUI(bool status)
    {
        tutorialMenuUI.SetActive(!status);
        tutorialGameUI.SetActive(status);
    }

    public void CompleteStep()
    {
        if (firstLaunch)
        {
            // The current step is cleared before stepIndex moves, because ClearStep acts on the
            // step stored by the last NextStep.
            ClearStep();
            stepIndex++;

            if (stepIndex < tutorialSteps.Length)
            {
                NextStep();
            }
            else
            {
                DataController.Instance.SaveData("firstLaunch", 1);
                // Re-reading the saved value turns firstLaunch false, so later crashes no longer
                // advance steps and later scene loads show the normal menus.
                firstLaunch = DataController.Instance.LoadIntData("firstLaunch", 0) == 0 ? true : false;

                tutorialMenuUI.SetActive(false);
                tutorialGameUI.SetActive(false);
            }

            Debug.Log("Tutorial Step: " + stepIndex);
        }

    }

    public void NextStep()
    {
        // stepIndex must be within tutorialSteps. A GameObject without an ITutorialStep leaves
        // tutorialStep null, and nothing runs.
        tutorialStep = tutorialSteps[stepIndex].GetComponent<ITutorialStep>();
        if (tutorialStep != null)
        {
            tutorialStep.RunStep(this, false);
        }
    }

    public void ClearStep()
    {
        if (tutorialStep != null)
        {
            tutorialStep.RunStep(this, true);
        }
    }

    public void EnableTutorial(Scene scene, LoadSceneMode loadSceneMode)
    {
        firstLaunch = DataController.Instance.LoadIntData("firstLaunch", 0) == 0 ? true : false;

        // The tag lookups return null when the scene has no active object with that tag, so either
        // menu may be skipped.
        menuUI = GameObject.FindGameObjectWithTag("MainMenu");
        gameUI = GameObject.FindGameObjectWithTag("GameMenu");

        if (firstLaunch)
        {
            if (menuUI != null)
            {
                // Sets timeScale back to 1 whenever a main menu is found during the tutorial.
                Time.timeScale = 1;
                menuUI.SetActive(false);
                tutorialMenuUI.SetActive(true);
            }

            if (gameUI != null)
            {
                gameUI.SetActive(false);
                tutorialGameUI.SetActive(true);
            }
        }
        else
        {
            if (menuUI != null)
            {
                menuUI.SetActive(true);
                tutorialMenuUI.SetActive(false);
            }

            if (gameUI != null)
            {
                gameUI.SetActive(true);
                tutorialGameUI.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Lets a UI button raise OnMenuPressed, which SwipeDetector uses to leave game state.
    /// </summary>
    public void MenuPressed()
    {
        OnMenuPressed();
    }

    IEnumerator Delay(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);        

        menuUI = GameObject.FindGameObjectWithTag("MainMenu");
        gameUI = GameObject.FindGameObjectWithTag("GameMenu");

        if (firstLaunch)
        {
            if (menuUI != null)
            {
                menuUI.SetActive(false);
                tutorialMenuUI.SetActive(true);
            }

            if (gameUI != null)
            {
                gameUI.SetActive(false);
                tutorialGameUI.SetActive(true);
            }
        }
        else
        {
            if(menuUI != null)
            {
                menuUI.SetActive(true);
                tutorialMenuUI.SetActive(false);
            }

            if (gameUI != null)
            {
                gameUI.SetActive(true);
                tutorialGameUI.SetActive(false);
            }
        }
    }
}
