/*
 * Tracks the active quest and distance milestones on one persistent instance. Each frame it reads
 * the global distance passed and checks it against the quest's score target and against a running
 * milestone, and raises reward events when either is reached. StartQuest spawns the quest prefab
 * at the saved index under this object and announces its description. StopQuest pays out, destroys
 * the quest and saves the next index. Level loads reset the milestone.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class QuestsManager : MonoBehaviour
{
    [HideInInspector]
    public Quest quest;

    [Space]
    [SerializeField]
    private GameObject activeQuest;

    [Space]
    [Header("Distance Reward")]
    [SerializeField]
    private int distance;
    [SerializeField]
    private int reward;
    /// <summary>
    /// Next milestone: starts at distance and rises by distance each time it is reached.
    /// </summary>
    private int distanceLength;

    private int questIndex;


    public List<GameObject> quests = new List<GameObject>();

    public static event System.Action<string> OnQuestLoad = (string a) => { };

    public static event System.Action OnQuestDone = () => { };

    public static event System.Action<int, int, int> QuestReward = (a, b, c) => { };

    public static event System.Action<int> OnDistancePassed = (int a) => { };

    public static QuestsManager Instance { get; private set; }

    private void OnEnable()
    {
        UIController.OnLevelLoad += ResetDistanceLength;
    }

    private void OnDisable()
    {
        UIController.OnLevelLoad -= ResetDistanceLength;
    }

    private void Awake()
    {
        // The first instance becomes Instance, and later copies destroy their GameObject.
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

    void Start()
    {
        quest = GetComponent<Quest>();
        distanceLength = distance;
    }

    private void ResetDistanceLength()
    {
        distanceLength = distance;
    }

    void Update()
    {
        // StopQuest clears quest, so completion fires once per started quest.
        if (quest != null && GameManager.Instance.distancePassed >= quest.ScoreAmount)
        {
            StopQuest();

            Debug.Log("QuestComplete");
        }

        checkDistance();
    }

    private void checkDistance()
    {
        // With distance 100 and reward 5, reaching 100 raises 5 and moves the milestone to 200, at
        // most one step per frame.
        if (GameManager.Instance.distancePassed >= distanceLength)
        {
            OnDistancePassed(reward);
            distanceLength += distance;
            Debug.Log("Distance Length: " + distanceLength);
        }
    }

    public void StopQuest()
    {
        QuestReward(quest.ExpReward, quest.CashReward, quest.BallSkinId);
        OnQuestDone();

        Destroy(activeQuest);
        quest = null;
        questIndex++;
        SecPlayerPrefs.SecurePlayerPrefs.SetInt("qI", questIndex);
        distanceLength = distance;
    }

    public void StartQuest()
    {
        // Only one quest can be active at a time.
        if (activeQuest != null) return;

        questIndex = SecPlayerPrefs.SecurePlayerPrefs.GetInt("qI", 0);

        GameObject _quest;
        // An index past the end of the list means every quest is done, so nothing starts.
        if (quests.Count > 0 && questIndex < quests.Count)
        {
            _quest = quests[questIndex];
        }
        else
        {
            return;
        }

        activeQuest = Instantiate(_quest, gameObject.transform);
        activeQuest.transform.parent = gameObject.transform;
        quest = activeQuest.GetComponent<Quest>();
        OnQuestLoad(quest.Description);
    }
}
