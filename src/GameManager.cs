using UnityEngine;

/// <summary>
/// The game scene's singleton: the run's distance and the score label's colour.
/// </summary>
public class GameManager : MonoBehaviour
{
    public float distancePassed;
    public TimeScaleController timeScaleController;

    [SerializeField] private Color scoreColor;

    public static event System.Action OnLevelLoad = () => { };

    public static GameManager Instance { get; private set; }

    public Color GetColor => scoreColor;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        OnLevelLoad();
    }
}
