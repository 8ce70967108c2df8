/*
 * Shows the two dropdowns' selected indexes in a label when the button handler runs.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI text;
    [SerializeField] TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked; a value of -1 means nothing is picked there,
        // so the error text is shown instead of both indexes.
        text.text = dropdownWithPlaceholder.value > -1 ? $"Selected values:\n{dropdownWithoutPlaceholder.value} - {dropdownWithPlaceholder.value}" : "Error: Please make a selection";
    }
} 
