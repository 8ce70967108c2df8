using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inventory slot button that shows one equipment's sprite. A click runs two listeners in the order
/// added: first SelectItem with the equipment, then ReplaceItem with this button. slotEquip -1
/// means not equipped; any other value indexes slotsTex to choose the highlight texture for the
/// child ButtonSpriteChange.
/// </summary>
public class InventoryButton : MonoBehaviour
{
    Button button;
    Image equipmentImg;
    public Equipment equipment = new Equipment();
    public int slotEquip = -1;
    [SerializeField] Texture2D[] slotsTex = new Texture2D[4];

    void Start()
    {
        button = GetComponent<Button>();
        equipmentImg = GetComponent<Image>();
        equipmentImg.sprite = equipment.sprite;
        button.onClick.AddListener(() =>
        {
            InventoryManager.Instance.SelectItem(equipment);
        });
        button.onClick.AddListener(() =>
        {
            InventoryManager.Instance.ReplaceItem(this);
        });
    }

    public void SetSlotEquip(int _slot)
    {
        slotEquip = _slot;
        ChangeSlotsTex();
    }

    public void ChangeSlotsTex()
    {
        // slotEquip must be -1 or a valid index into slotsTex, which holds four entries by
        // default; any other value throws.
        if (slotEquip != -1)
        {
            GetComponentInChildren<ButtonSpriteChange>(true).ChangeHighlightTex(slotsTex[slotEquip]);
            GetComponentInChildren<ButtonSpriteChange>(true).HighLightButton();
        }
        else
        {
            GetComponentInChildren<ButtonSpriteChange>(true).BaseButton();
        }
    }
}
