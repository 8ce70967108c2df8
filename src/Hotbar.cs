/*
 * Singleton that copies the player's current weapons into the left and right slot icons every
 * frame, falling back to an empty sprite. It shows the ammo counter only while the left weapon is
 * a Revolver. Other code pushes new ammo and consumable counts through the two Update methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hotbar : MonoBehaviour
{
    private Weapon[] weapons;
    private Player player;

    [SerializeField] private Image slotLeft;
    [SerializeField] private Image slotRight;
    [SerializeField] private Image slotBottom;

    [SerializeField] private Sprite emptySlot;

    [SerializeField] private TMPro.TMP_Text consumableAmount;
    [SerializeField] private TMPro.TMP_Text ammoAmount;

    public static Hotbar instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            player = FindAnyObjectByType<Player>();
        }
        else
        {
            // Only this component is destroyed, not its GameObject.
            Destroy(this);
        }
    }

    void Update()
    {
        slotLeft.sprite = emptySlot;
        slotRight.sprite = emptySlot;

        weapons = player.GetCurrentWeapons();

        if (weapons[0])
        {
            slotLeft.sprite = weapons[0].sprite;
            if (weapons[0] is Revolver)
            {
                // The ammo text is filled only when the counter turns on; after that it changes
                // only through UpdateAmmoAmount.
                if (!ammoAmount.enabled)
                {
                    UpdateAmmoAmount((weapons[0] as Revolver).Ammo);
                    ammoAmount.enabled = true;
                }
            }
            else
                ammoAmount.enabled = false;
        }
        else
            ammoAmount.enabled = false;
        if (weapons[1])
            slotRight.sprite = weapons[1].sprite;
    }

    public void UpdateCunsumableAmount(int value)
    {
        // Negative values are ignored and the last text stays.
        if (value >= 0)
        {
            consumableAmount.text = value.ToString();
        }
    }

    public void UpdateAmmoAmount(int value)
    {
        if (value >= 0)
        {
            ammoAmount.text = value.ToString();
        }
    }
}
