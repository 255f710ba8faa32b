/*
 * Holds the key-to-text table for the current language and tells listeners when a new one is
 * loaded. Awake keeps a single instance across scenes, picks a locale file name from the device
 * language and stores it under "Locale". LoadLocaleData loads the saved name, and LoadLocalization
 * loads a named file through a coroutine. A load reads a JSON file from StreamingAssets into the
 * dictionary, records the matching LocalizationLanguage, saves the name and raises OnLoadLocale.
 * GetLocalizedValue then answers lookups from that table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Collections;
using SecPlayerPrefs;

public class LocalizationManagement : MonoBehaviour
{
    public static LocalizationManagement instance;
    public LocalizationLanguage LocalizationLoaded { get; private set; }
    public static event Action OnLoadLocale = () => { };
    
    private Dictionary<string, string> localizedText;
    private string localizationFile;
    private bool isReady = false;
    /// <summary>
    /// Returned by GetLocalizedValue for any key the loaded file does not contain.
    /// </summary>
    private string missingText = "Localized text not found";

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            if(instance != this)
            {
                Destroy(gameObject);
            }
        }
        DontDestroyOnLoad(gameObject);

        // Russian, Belarusian and Ukrainian devices all map to the Russian file, and any language
        // not listed falls back to English. This runs on every launch, so it replaces any name
        // saved earlier by SaveLocaleData.
        if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Belarusian || Application.systemLanguage == SystemLanguage.Ukrainian)
        {
            SecurePlayerPrefs.SetString("Locale", "ru_RU.json");
            Debug.Log("Locale RU");
        }
        else if(Application.systemLanguage == SystemLanguage.Spanish)
        {
            SecurePlayerPrefs.SetString("Locale", "es_ES.json");
            Debug.Log("Locale ES");
        }
        else if(Application.systemLanguage == SystemLanguage.Portuguese)
        {
            SecurePlayerPrefs.SetString("Locale", "pt_PT.json");
            Debug.Log("Locale PT");
        }
        else if(Application.systemLanguage == SystemLanguage.Italian)
        {
            SecurePlayerPrefs.SetString("Locale", "it_IT.json");
            Debug.Log("Locale IT");
        }
        else
        {
            SecurePlayerPrefs.SetString("Locale", "en_US.json");
            Debug.Log("Locale US");
        }
    }

    /// <summary>
    /// Builds a new dictionary on each call, so keys from the previous language never linger. The
    /// request is polled until done within this call, so the whole load finishes before the method
    /// returns. A duplicate key in the file makes Dictionary.Add throw, which leaves isReady false.
    /// </summary>
    void LoadLocalizedText(string fileName)
    {
        isReady = false;
        localizedText = new Dictionary<string, string>();
        string filePath = Path.Combine(Application.streamingAssetsPath, fileName);

        string dataAsJson;

        WWW www = new WWW(filePath);
        while (!www.isDone) {};
        dataAsJson = www.text;

        LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

        for(int i = 0; i < loadedData.items.Length; i++)
        {
            localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
        }

        UpdateLanguageLoaded(fileName);
        SaveLocaleData(fileName);

        Debug.Log("Loading locale done");
        isReady = true;

        OnLoadLocale();
    }

    /// <summary>
    /// A file name outside these five cases leaves LocalizationLoaded unchanged, while its text is
    /// still loaded and saved.
    /// </summary>
    void UpdateLanguageLoaded(string fileName)
    {
        switch(fileName)
        {
            case "en_US.json":
                LocalizationLoaded = LocalizationLanguage.en_US;
                break;

            case "ru_RU.json":
                LocalizationLoaded = LocalizationLanguage.ru_RU;
                break;

            case "es_ES.json":
                LocalizationLoaded = LocalizationLanguage.es_ES;
                break;

            case "it_IT.json":
                LocalizationLoaded = LocalizationLanguage.it_IT;
                break;

            case "pt_PT.json":
                LocalizationLoaded = LocalizationLanguage.pt_PT;
                break;
        }
    }

    public void LoadLocalization(string fileName)
    {
        StartCoroutine(LoadingLocalizationData(fileName));
    }

    /// <summary>
    /// A missing key returns missingText instead of throwing, so an untranslated key shows that
    /// text on screen.
    /// </summary>
    public string GetLocalizedValue(string key)
    {
        string result = missingText;

        if(localizedText.ContainsKey(key))
        {
            result = localizedText[key];
        }

        return result;
    }

    public bool GetIsReady()
    {
        return isReady;
    }

    /// <summary>
    /// LoadLocalizedText finishes synchronously and sets isReady before it returns, so the wait
    /// loop ends at once after a successful load.
    /// </summary>
    public IEnumerator LoadingLocalizationData(string lang)
    {
        LoadLocalizedText(lang);
        while (!GetIsReady())
        {
            yield return null;
        }
    }

    public void LoadLocaleData()
    {
        // Falls back to the English file when no locale has been saved.
        localizationFile = SecurePlayerPrefs.GetString("Locale", "en_US.json");
        LoadLocalizedText(localizationFile);
    }

    private void SaveLocaleData(string fileName)
    {
        SecurePlayerPrefs.SetString("Locale", fileName);
    }
}
