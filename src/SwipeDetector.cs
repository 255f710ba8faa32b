/*
 * Turns player input into TouchArea directions published through the static OnTouch event. In
 * SWIPE mode it tracks each touch from an anchor point and emits Up, Down, Left or Right once
 * movement passes minDistanceForSwipe. In TOUCH mode a mouse press picks Left or Right by screen
 * half. Settings and level-load events reload the input type and swipe threshold, and menu and
 * game events decide whether the swipe sound plays.
 */
using UnityEngine;


public class SwipeDetector : MonoBehaviour
{
    /// <summary>
    /// When false, swipes fire while the finger moves; when true, only on release.
    /// </summary>
    public bool detectSwipeAfterRelease = false;

    [SerializeField] private float minDistanceForSwipe = 20f;
    public static event System.Action<AreaData> OnTouch = (AreaData a) => { };

    /// <summary>
    /// Static, so every instance shares one input mode.
    /// </summary>
    public static InputType inputType;

    /// <summary>
    /// fingerUpPosition serves as the swipe anchor and fingerDownPosition as the latest touch
    /// point.
    /// </summary>
    private Vector2 fingerDownPosition;
    private Vector2 fingerUpPosition;

    bool inGame = false;

    private void OnEnable()
    {
        SettingsController.OnDropdownValueChanged += GetInputType;
        UIController.OnMenuLoaded += MenuState;
        UIController.OnGameLoaded += GameState;
        TutorialManager.OnMenuPressed += MenuState;
        GameManager.OnLevelLoad += GetInputSens;

    }

    private void OnDisable()
    {
        SettingsController.OnDropdownValueChanged -= GetInputType;
        UIController.OnMenuLoaded -= MenuState;
        UIController.OnGameLoaded -= GameState;
        TutorialManager.OnMenuPressed -= MenuState;
        GameManager.OnLevelLoad -= GetInputSens;
    }

    void Start()
    {
        GetInputType();
    }

    void Update()
    {
        if (inputType == InputType.SWIPE)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    // Both points reset when a touch begins, so distance is measured from here.
                    fingerUpPosition = touch.position;
                    fingerDownPosition = touch.position;
                }
                if (!detectSwipeAfterRelease && touch.phase == TouchPhase.Moved)
                {
                    fingerDownPosition = touch.position;
                    DetectSwipe();
                }
                if (touch.phase == TouchPhase.Ended)
                {
                    fingerDownPosition = touch.position;
                    DetectSwipe();
                }
            }
        }
        else if (inputType == InputType.TOUCH)
        {
            if (Input.GetMouseButtonDown(0))
            {
                DetectArea();
            }
        }
    }

    void GetInputSens()
    {
        minDistanceForSwipe = DataController.Instance.LoadFloatData("swipeSens", 20);
    }

    void GetInputType()
    {
        // Enum.Parse throws if the loaded string is not the name of an InputType member.
        inputType = (InputType)System.Enum.Parse(typeof(InputType), DataController.Instance.LoadStringData("StoredInputType", "SWIPE"));
    }

    private void DetectSwipe()
    {
        if (SwipeDistanceCheckMet())
        {
            if (IsVerticalSwipe())
            {
                // Example: anchor (100,100) and current (100,150) give vertical 50, which beats
                // horizontal 0 and exceeds 20; since 150-100 > 0, the result is Up.
                TouchArea direction = fingerDownPosition.y - fingerUpPosition.y > 0 ? TouchArea.Up : TouchArea.Down;
                SendDirection(direction);
            }
            else
            {
                TouchArea direction = fingerDownPosition.x - fingerUpPosition.x > 0 ? TouchArea.Right : TouchArea.Left;
                SendDirection(direction);
            }

            // Moving the anchor lets one long drag emit another direction after each further
            // threshold's worth of movement.
            fingerUpPosition = fingerDownPosition;
        }
    }

    private void DetectArea()
    {
        // Presses within 150 pixels of the top edge are ignored, and a press exactly on the middle
        // column sends nothing.
        if (Input.mousePosition.y < Screen.height - 150)
        {
            if (Input.mousePosition.x < Screen.width / 2)
            {
                SendDirection(TouchArea.Left);
            }
            else if (Input.mousePosition.x > Screen.width / 2)
            {
                SendDirection(TouchArea.Right);
            }
        }
    }

    private bool IsVerticalSwipe()
    {
        return VerticalMovementDistance() > HorizontalMovementDistance();
    }

    private bool SwipeDistanceCheckMet()
    {
        // Either axis counts, but only when it is strictly greater than the threshold.
        return VerticalMovementDistance() > minDistanceForSwipe || HorizontalMovementDistance() > minDistanceForSwipe;
    }

    private float VerticalMovementDistance()
    {
        return Mathf.Abs(fingerDownPosition.y - fingerUpPosition.y);
    }

    private float HorizontalMovementDistance()
    {
        return Mathf.Abs(fingerDownPosition.x - fingerUpPosition.x);
    }

    private void SendDirection(TouchArea area)
    {
        AreaData areaData = new AreaData { Area = area };

        OnTouch(areaData);

        // The sound plays only after GameState and while time is not paused; OnTouch fires
        // regardless.
        if (inGame  && Time.timeScale > 0)
        {
            Audio.Instance.PlaySound(SourceStream.Second, AudioType.Effect, 3);
        }
    }
    
    private void GameState()
    {
        inGame = true;
    }

    private void MenuState()
    {
        inGame = false;
    }
}
