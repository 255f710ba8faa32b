/*
 * Wires a background button and an effects button to recolor their label text. Each button has its
 * own active/inactive color pair and a flag that flips on every click. Start seeds both flags from
 * the volumes of the first two audio sources, then runs each toggle once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTextReplace : MonoBehaviour
{

    [Header("BG Settings")]
    [SerializeField] private Color activeColor;
    [SerializeField] private Color inactiveColor;

    [Space]
    [SerializeField] private Button button;
    [SerializeField] private Text text;

    [Header("Effects Settings")]
    [SerializeField] private Color activeColor2;
    [SerializeField] private Color inactiveColor2;

    [Space]
    [SerializeField] private Button button2;
    [SerializeField] private Text text2;

    bool bgActive;
    bool effectsActive;

    private void Awake()
    {
        button.onClick.AddListener(ReplaceBGSprite);
        button2.onClick.AddListener(ReplaceEffectsSprite);
    }

    void Start()
    {
        // A volume of exactly 1 sets the flag true. The toggle called in Start then applies
        // activeColor and flips the flag to false; any other volume gets inactiveColor and leaves
        // the flag true.
        bgActive = Audio.Instance.audioSource[0].volume == 1 ? true : false;
        effectsActive = Audio.Instance.audioSource[1].volume == 1 ? true : false;

        ReplaceBGSprite();
        ReplaceEffectsSprite();
    }

    /// <summary>
    /// The color chosen follows the flag before the flip, and the flag is left inverted for the
    /// next click.
    /// </summary>
    public void ReplaceBGSprite()
    {
        if(bgActive)
        {
            text.color = activeColor;
            bgActive = false;
        }
        else
        {
            text.color = inactiveColor;
            bgActive = true;
        }
        Debug.Log(bgActive);
    }

    public void ReplaceEffectsSprite()
    {
        if (effectsActive)
        {
            text2.color = activeColor2;
            effectsActive = false;
        }
        else
        {
            text2.color = inactiveColor2;          
            effectsActive = true;
        }
        Debug.Log(effectsActive);
    }
}
