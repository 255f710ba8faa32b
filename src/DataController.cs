/*
 * Reads int, float and string values and writes only ints through SecurePlayerPrefs. One instance
 * survives scene loads, and any later copy destroys its own object in Awake.
 */
using SecPlayerPrefs;
using UnityEngine;

/// <summary>
/// Singleton kept across scenes that stores the game's values through SecurePlayerPrefs.
/// </summary>
public class DataController : MonoBehaviour
{
    public static DataController Instance { get; private set; }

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

    public int LoadIntData(string key, int defaultValue)
    {
        return SecurePlayerPrefs.GetInt(key, defaultValue);
    }

    public float LoadFloatData(string key, float defaultValue)
    {
        return SecurePlayerPrefs.GetFloat(key, defaultValue);
    }

    public string LoadStringData(string key, string defaultValue)
    {
        return SecurePlayerPrefs.GetString(key, defaultValue);
    }

    public void SaveData(string key, int value)
    {
        SecurePlayerPrefs.SetInt(key, value);
        // Flushes after every write, so a value survives a quit right after it is set.
        PlayerPrefs.Save();
    }
}
