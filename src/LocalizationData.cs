/// <summary>
/// The form of a locale file in StreamingAssets, as JsonUtility reads it.
/// </summary>
[System.Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}

[System.Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}
