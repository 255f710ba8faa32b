using UnityEngine;

/// <summary>
/// Singleton kept across scenes that plays the game's sounds.
/// </summary>
public class Audio : MonoBehaviour
{
    public AudioSource[] audioSource;

    [SerializeField] private AudioClip[] effectClips;

    public static Audio Instance { get; private set; }

    private void Awake()
    {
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

    /// <summary>
    /// Plays the clip at index once on the chosen source; AudioType.Effect is the only kind of clip.
    /// </summary>
    public void PlaySound(SourceStream stream, AudioType type, int index)
    {
        AudioSource source = audioSource[(int)stream];
        source.clip = effectClips[index];
        source.Play();
    }
}
