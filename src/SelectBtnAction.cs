/*
 * Highlights whichever of four menu buttons is selected, for gamepad users, by moving it outward
 * at full scale while the other three sit at their rest positions at scale 0.9. Each frame it
 * first keeps EventSystem focus alive by reselecting the last focused object. Then, only when a
 * gamepad is connected, it compares the selected object's name with each button's name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
public class SelectBtnAction : MonoBehaviour
{
    [SerializeField]
    private Button btnOption;
    [SerializeField]
    private SpriteState spriteOption;
    [SerializeField]
    private Button btnStats;
    [SerializeField]
    private SpriteState spriteStats;
    [SerializeField]
    private Button btnInventory;
    [SerializeField]
    private SpriteState spriteInventory;
    [SerializeField]
    private Button btnWeapon;
    [SerializeField]
    private SpriteState spriteWeapon;
    /// <summary>
    /// newScale (0.9) is applied to buttons that are not selected, and initScale (1) to the
    /// selected one.
    /// </summary>
    private Vector3 newScale = new Vector3(0.9f, 0.9f, 0.9f);
    private Vector3 initScale = new Vector3(1f, 1f, 1f);
    private GameObject lastSelectedGameObject;
    void Start()
    {

    }

    void Update()
    {
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            lastSelectedGameObject = EventSystem.current.currentSelectedGameObject;
        }
        // Restoring the last focus keeps gamepad navigation working after a click on empty space
        // clears the selection.
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(lastSelectedGameObject);
        }
        // With no gamepad connected, this script leaves position and scale untouched.
        if (Gamepad.current != null)
        {
            /**********************************
            BUTTON OPTION
             **********************************/
            Vector3 initPos = new Vector3(-127f, -118f, 0);
            Vector3 newPosOption;
            // Matching is by name, so any other object with the same name also counts as this
            // button. The selected button moves 40 units further out on both axes, from (-127,
            // -118) to (-167, -158).
            if (EventSystem.current.currentSelectedGameObject.name == btnOption.name)
            {
                btnOption.spriteState = spriteOption;
                newPosOption = new Vector3(-167f, -158f, 0);
                btnOption.transform.localPosition = newPosOption;
                btnOption.transform.localScale = initScale;
            }
            else
            {
                // The sprite state is set the same way in both branches, so only position and
                // scale mark the selection.
                btnOption.spriteState = spriteOption;
                btnOption.transform.localPosition = initPos;
                btnOption.transform.localScale = newScale;
            }
            /**********************************
            BUTTON STATS
             **********************************/
            Vector3 initPosStats = new Vector3(148f, -118f, 0);
            Vector3 newPosStats;
            // The stats button follows the same pattern: (148, -118) shifts to (188, -158), again
            // 40 outward on each axis.
            if (EventSystem.current.currentSelectedGameObject.name == btnStats.name)
            {
                btnStats.spriteState = spriteStats;
                newPosStats = new Vector3(188f, -158f, 0);
                btnStats.transform.localPosition = newPosStats;
                btnStats.transform.localScale = initScale;
            }
            else
            {
                btnStats.spriteState = spriteStats;
                btnStats.transform.localPosition = initPosStats;
                btnStats.transform.localScale = newScale;
            }
            /**********************************
            BUTTON INVENTORY
             **********************************/
            Vector3 initPosInvent = new Vector3(-127f, 154f, 0);
            Vector3 newPosInvent;
            // The inventory button shifts from (-127, 154) to (-167, 194) when selected.
            if (EventSystem.current.currentSelectedGameObject.name == btnInventory.name)
            {
                btnInventory.spriteState = spriteInventory;
                newPosInvent = new Vector3(-167f, 194f, 0);
                btnInventory.transform.localPosition = newPosInvent;
                btnInventory.transform.localScale = initScale;
            }
            else
            {
                btnInventory.spriteState = spriteInventory;
                btnInventory.transform.localPosition = initPosInvent;
                btnInventory.transform.localScale = newScale;
            }
            /**********************************
            BUTTON WEAPON
             **********************************/
            Vector3 initPosWeapon = new Vector3(148f, 154f, 0);
            Vector3 newPosWeapon;
            // The weapon button shifts from (148, 154) to (188, 194), so each chosen button moves
            // away from the centre of the four.
            if (EventSystem.current.currentSelectedGameObject.name == btnWeapon.name)
            {
                btnWeapon.spriteState = spriteWeapon;
                newPosWeapon = new Vector3(188f, 194f, 0);
                btnWeapon.transform.localPosition = newPosWeapon;
                btnWeapon.transform.localScale = initScale;
            }
            else
            {
                btnWeapon.spriteState = spriteWeapon;
                btnWeapon.transform.localPosition = initPosWeapon;
                btnWeapon.transform.localScale = newScale;
            }
        }
    }
}
