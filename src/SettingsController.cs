/*
 * Restores the input-type dropdown from the saved text of its chosen option. On each change it
 * saves the new option text and raises OnDropdownValueChanged, so listeners can reload the input
 * type.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class SettingsController : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Dropdown dropdown;

    public static event Action OnDropdownValueChanged = () => { };

    private int index;
    void Start()
    {        
        if (SecPlayerPrefs.SecurePlayerPrefs.GetString("StoredInputType") != string.Empty)
        {
            // FindIndex yields -1 when no option text matches the stored string.
            index = dropdown.options.FindIndex(i => i.text.Equals(SecPlayerPrefs.SecurePlayerPrefs.GetString("StoredInputType")));
        }
        else
        {
            index = 0;
        }
      
        dropdown.value = index;
    }

    /// <summary>
    /// The parameter hides the index field; that field is only used in Start.
    /// </summary>
    public void Dropdown_OnValueChange(int index)
    {
        SecPlayerPrefs.SecurePlayerPrefs.SetString("StoredInputType", dropdown.options[index].text);
        PlayerPrefs.Save();

        OnDropdownValueChanged();
    }

}
