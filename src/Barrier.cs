/*
 * Raises the static OnCrashed event whenever any collider enters this trigger.
 */
using UnityEngine;

public class Barrier : MonoBehaviour
{
    public static event System.Action OnCrashed = () => { };

    private void OnTriggerEnter(Collider other)
    {
        OnCrashed();
    }
}
