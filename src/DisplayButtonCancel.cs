/*
 * Picks the cancel-button icon once at Start. The image is hidden when no gamepad is connected;
 * otherwise it shows spriteP for DualShock-based layouts and spriteX for other gamepad layouts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class DisplayButtonCancel : MonoBehaviour
{
    [SerializeField] private Sprite spriteP;
    [SerializeField] private Sprite spriteX;
    [SerializeField] private Image imageComponent;
    private string text;

    void Start()
    {
        if (Gamepad.current != null)
        {
            imageComponent.gameObject.SetActive(true);
            text = Gamepad.current.name;
            Sprite spriteToUse = null;
            // The DualShock test must come first. In the Input System that layout is itself based
            // on Gamepad, so the second test would also match it.
            if (InputSystem.IsFirstLayoutBasedOnSecond(text, "DualShockGamepad"))
            {
                spriteToUse = spriteP;

            }
            else if (InputSystem.IsFirstLayoutBasedOnSecond(text, "Gamepad"))
            {
                spriteToUse = spriteX;
            }

            // If neither layout matches, the image stays visible with the sprite it already had.
            if (spriteToUse != null)
            {
                imageComponent.sprite = spriteToUse;
            }
        }
        else
        {
            imageComponent.gameObject.SetActive(false);
        }
    }
}
