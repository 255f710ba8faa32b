using UnityEngine;

/// <summary>
/// On each quest prefab: the distance to reach and what it pays.
/// </summary>
public class Quest : MonoBehaviour
{
    [SerializeField] private int scoreAmount;
    [SerializeField] private int expReward;
    [SerializeField] private int cashReward;
    [SerializeField] private int ballSkinId;
    [SerializeField] private string description;

    public int ScoreAmount => scoreAmount;
    public int ExpReward => expReward;
    public int CashReward => cashReward;
    public int BallSkinId => ballSkinId;
    public string Description => description;
}
