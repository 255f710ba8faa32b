using UnityEngine;

/// <summary>
/// During a run Time.timeScale rises towards maxTimeScale, so the game speeds up.
/// </summary>
public class TimeScaleController : MonoBehaviour
{
    [SerializeField] private float maxTimeScale = 2;
    [SerializeField] private float increaseSpeed = 0.01f;

    private bool increase = true;

    void Update()
    {
        if (increase)
        {
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, maxTimeScale, increaseSpeed * Time.deltaTime);
        }
    }

    public void StopIncreaseTimeScale()
    {
        increase = false;
    }

    public void ResetTimeScale()
    {
        Time.timeScale = 1;
        increase = true;
    }
}
