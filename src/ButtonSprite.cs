/*
 * Swaps the Image sprite between an active and an inactive graphic. The parameterless overload
 * toggles from the remembered state, and the bool overload forces one; both keep the active flag
 * in step with the sprite shown.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonSprite : MonoBehaviour
{
    [Space]
    [Header("Sprite replace")]
    [SerializeField] private Sprite Active_btn;
    [SerializeField] private Sprite InActive_btn;


    [SerializeField] private Image image;

    /// <summary>
    /// Starts false, so the first parameterless call shows Active_btn.
    /// </summary>
    private bool active = false;

    public void ReplaceSprite()
    {
        if (!active)
        {
            image.sprite = Active_btn;
            active = true;
        }
        else
        {
            image.sprite = InActive_btn;
            active = false;
        }
    }

    public void ReplaceSprite(bool state)
    {
        if (state)
        {
            image.sprite = Active_btn;
        }
        else
        {
            image.sprite = InActive_btn;
        }

        active = state;
    }

}
