using UnityEngine;

/// <summary>
/// Keeps a few pipes and sets the next one up anew each time the player moves on to it.
/// </summary>
public class PipeSystem : MonoBehaviour
{
    [SerializeField] private Pipe[] pipes;

    private int current;

    public Pipe SetupFirstPipe()
    {
        current = -1;
        return SetupNextPipe();
    }

    public Pipe SetupNextPipe()
    {
        current = (current + 1) % pipes.Length;
        pipes[current].Setup();
        return pipes[current];
    }
}
