/*
 * Shows GameManager's distancePassed, truncated to an integer, in the attached Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialDistanceInfo : MonoBehaviour
{
    Text text;

    void Start()
    {
        text = GetComponent<Text>();
    }

    void Update()
    {
        text.text = ((int)GameManager.Instance.distancePassed).ToString();
    }
}
