/*
 * Shows both dropdowns' selected indices in the text field when the button handler runs, or an
 * error message if the placeholder dropdown has no selection yet.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked, because its value stays -1 until the user
        // picks an entry. For example, indices 2 and 0 produce "Selected values:\n2 - 0".
        text.text = (dropdownWithPlaceholder.value > -1)
            ? "Selected values:\n"
                + dropdownWithoutPlaceholder.value.ToString() + " - "
                + dropdownWithPlaceholder.value.ToString() :
                  "Error: Please make a selection";
    }
}
