using UnityEngine;

/// <summary>
/// On the menu UI, the game UI and the tutorial's game overlay; tells the other scripts which one
/// has started.
/// </summary>
public class UIController : MonoBehaviour
{
    [SerializeField] private bool isMenu;
    [SerializeField] private GameObject tutorialTips;

    public static event System.Action OnMenuLoaded = () => { };
    public static event System.Action OnGameLoaded = () => { };
    public static event System.Action OnLevelLoad = () => { };

    void Start()
    {
        if (isMenu)
        {
            LocalizationManagement.instance.LoadLocaleData();
            OnMenuLoaded();
        }
        else
        {
            OnGameLoaded();
            OnLevelLoad();
        }
    }

    public void ShowTutorialTips()
    {
        tutorialTips.SetActive(true);
    }
}
