using UnityEngine;

public class GameMenu : MonoBehaviour
{
    /// <summary>
    /// While true the game stands still.
    /// </summary>
    public bool pause;

    /// <summary>
    /// Raised when a crashed run is not revived.
    /// </summary>
    public static event System.Action OnReviveFailure = () => { };

    private void OnEnable()
    {
        GoogleMobileADS.OnRewardVideoLoadFailure += DeclineRevive;
    }

    private void OnDisable()
    {
        GoogleMobileADS.OnRewardVideoLoadFailure -= DeclineRevive;
    }

    void Update()
    {
        if (pause)
        {
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// The revive panel's decline button.
    /// </summary>
    public void DeclineRevive()
    {
        OnReviveFailure();
    }
}
