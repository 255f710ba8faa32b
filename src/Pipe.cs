using UnityEngine;

/// <summary>
/// One curved pipe section; Setup draws its shape at random within the serialized ranges.
/// </summary>
public class Pipe : MonoBehaviour
{
    [SerializeField] private float minCurveRadius, maxCurveRadius;
    [SerializeField] private float minCurveAngle, maxCurveAngle;
    [SerializeField] private float minRelativeRotation, maxRelativeRotation;

    public float CurveRadius { get; private set; }
    public float CurveAngle { get; private set; }
    public float RelativeRotation { get; private set; }

    public void Setup()
    {
        CurveRadius = Random.Range(minCurveRadius, maxCurveRadius);
        CurveAngle = Random.Range(minCurveAngle, maxCurveAngle);
        RelativeRotation = Random.Range(minRelativeRotation, maxRelativeRotation);
    }
}
