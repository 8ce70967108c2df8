using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes hovering a button also drive inventory selection. Pointer enter multiplies its colors by 5
/// and selects the equipment of the InventoryButton on the same object; pointer exit restores 1 and
/// passes null to clear the selection.
/// </summary>
public class ButtonSelect : Button
{
    public override void OnPointerEnter(UnityEngine.EventSystems.PointerEventData _eventData)
    {
        base.OnPointerEnter(_eventData);
        // ColorBlock is a struct, so it is copied, edited and then assigned back; editing colors
        // in place would not take effect.
        ColorBlock cb = colors;
        cb.colorMultiplier = 5f;
        colors = cb;
        InventoryManager.Instance.SelectItem(gameObject.GetComponent<InventoryButton>().equipment);
    }

    public override void OnPointerExit(UnityEngine.EventSystems.PointerEventData _eventData)
    {
        base.OnPointerExit(_eventData);
        ColorBlock cb = colors;
        cb.colorMultiplier = 1f;
        colors = cb;
        InventoryManager.Instance.SelectItem(null);
    }
}
