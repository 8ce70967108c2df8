/*
 * Keeps the player's owned equipment and what is worn (one left weapon, three right-weapon slots,
 * a chestplate and leggings), and drives the inventory screen that changes them. Each owned item
 * gets one hidden button under the grid; CanBeReplaced shows the subset that fits the chosen
 * placement, and ReplaceItem applies a pick to the hotbar or the clothes, saves, and resets the
 * screen. stateInventory walks PLACEMENTCHOICE, then SLOTSCHOICE (right weapon only), then
 * EQUIPMENTCHOICE, and both the mouse and the controller handlers move along it. Start needs
 * SaveManager.instance plus an Inventory and a Player in the scene. The equipment save is always a
 * six-entry list in one fixed order, read back by the same indices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using UnityEngine.Rendering;
using FMODUnity;
using System;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

/// <summary>
/// Single instance reached through Instance; the controller handlers (GetUp, GetDown, GetRight,
/// GetLeft, Select, Return) take Input System callbacks and act only on the Performed phase.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    //singleton
    public static InventoryManager Instance;
    #region const


    //memory
    [SerializeField]
    public Equipment[] equipedWeaponLeft = new Equipment[1];
    /// <summary>
    /// equipedWeaponRight above holds the three right-hand slots and equipedWeaponLeft the single
    /// left slot. Start, ReplaceItem and the save list index [0] to [2] and [0] directly, so
    /// inspector sizes must keep at least those lengths.
    /// </summary>
    [SerializeField]
    public Equipment[] equipedWeaponRight = new Equipment[3];

    // Used to edit equipment
    private enum Placement
    {
        /// <summary>
        /// Controller cursor over the four placement buttons; only the Get* handlers and
        /// ResetEquipment move it, and mouse clicks do not update it.
        /// </summary>
        CHESTPLATE,
        LEGGING,
        LEFTWEAPON,
        RIGHTWEAPON
    }
    /// <summary>
    /// Which layer of the screen input acts on: the placement buttons, the right-weapon slot
    /// buttons, or the filtered equipment buttons.
    /// </summary>
    public enum StateInventory
    {
        PLACEMENTCHOICE,
        SLOTSCHOICE,
        EQUIPMENTCHOICE
    }
    /// <summary>
    /// True while the controller drives the screen; Update clears it on mouse movement and any
    /// controller press sets it again through ActiveController.
    /// </summary>
    private bool controllerActive = true;
    /// <summary>
    /// Public so other components can read or set it; CanBeReplaced, Select, Return and
    /// ResetEquipment are the places here that move it.
    /// </summary>
    public StateInventory stateInventory = StateInventory.PLACEMENTCHOICE;
    private Placement placementInventory = Placement.CHESTPLATE;
    /// <summary>
    /// Index into changeSlot for controller navigation; GetUp and GetDown wrap it within 0 to 3.
    /// </summary>
    private int slotsInventory;
    /// <summary>
    /// Index into filter of the highlighted equipment button. Reset to 0 whenever a new filter is
    /// built or a choice ends, so it stays in range only while filter is unchanged.
    /// </summary>
    private int equipmentIndex = 0;

    //external
    private Inventory inventory;
    /// <summary>
    /// Found in Start and used to refresh hotbar weapons and to reach its PlayerClothes component.
    /// </summary>
    private Player player;
  

    //-----------------InventoryUI--------------------
    //panel
    [SerializeField]
    private GameObject inventoryUI;
    [SerializeField]
    private GameObject firstSelectedButton;
    /// <summary>
    /// Decides which weapon list CanBeReplaced builds and which weapon branch ReplaceItem takes;
    /// set from the UI through SideWeaponSelected.
    /// </summary>
    private Inventory.HotBarWeaponSide sideSelected = Inventory.HotBarWeaponSide.LEFT;
    /// <summary>
    /// Parent transform for every button created by LoadSlotItem.
    /// </summary>
    [SerializeField]
    private GameObject grid;
    [SerializeField]
    private TextMeshProUGUI itemName;
    [SerializeField]
    private TextMeshProUGUI itemDescription;
    [SerializeField]
    private GameObject weaponStats;
    [SerializeField]
    private TextMeshProUGUI weaponPhy;
    [SerializeField]
    private TextMeshProUGUI weaponCritic;
    [SerializeField]
    private TextMeshProUGUI weaponWeight;
    [SerializeField]
    private GameObject armorStats;
    /// <summary>
    /// Filled by SelectItem in the order physic, strike, slash, pierce, so at least four entries
    /// are needed.
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI[] armorDefense;
    [SerializeField]
    private TextMeshProUGUI armorWeight;
    [SerializeField]
    public ButtonSpriteChange weaponLeftButtonCh;
    [SerializeField]

    public ButtonSpriteChange weaponRightButtonCh;
    [SerializeField]
    public Equipment equipedChestplate;
    [SerializeField]
    public ButtonSpriteChange chestplateButtonCh;
    [SerializeField]
    public Equipment equipedLeggings;
    [SerializeField]
    public ButtonSpriteChange leggingsButtonCh;

    /// <summary>
    /// Panel holding the right-weapon slot buttons; ReplaceItem and Return hide it when a choice
    /// ends.
    /// </summary>
    [SerializeField]
    public GameObject slotsChoice;
    /// <summary>
    /// All entries are hidden by ResetEquipment and Return when the screen goes back to placement
    /// choice.
    /// </summary>
    [SerializeField]
    public GameObject[] logoChoice;
    /// <summary>
    /// Prefab cloned once per owned item; it needs an InventoryButton, and the highlight helpers
    /// also expect a Button and an Image on its root.
    /// </summary>
    [SerializeField]
    private GameObject newButton;
    /// <summary>
    /// Owned items. Serialized values act as the starting kit: Start copies them, clears the list
    /// and reloads it from the save.
    /// </summary>
    [SerializeField]
    private List<Equipment> equipments;


    [SerializeField]
    private Sprite baseButton;

    /// <summary>
    /// Buttons shown for the current placement; null until the first CanBeReplaced. ResetEquipment,
    /// the controller handlers and ReplaceItem all index into it.
    /// </summary>
    private List<GameObject> filter;
    /// <summary>
    /// Every item button ever created, one per LoadSlotItem call, so an item added twice has two
    /// buttons.
    /// </summary>
    private List<GameObject> buttons = new List<GameObject>();

    /// <summary>
    /// Right-weapon slot being edited. ReplaceItem treats -1 as "no slot", which removes the picked
    /// weapon from every right slot instead of placing it.
    /// </summary>
    private int caseSelectedRight;
    /// <summary>
    /// Set from the UI through SelectTypeArmor; picks which armour list CanBeReplaced shows and
    /// which piece ReplaceItem changes.
    /// </summary>
    private TypeArmor typeArmorSelected;

    /// <summary>
    /// Slot buttons gathered in Start including inactive ones, since slotsChoice may be hidden
    /// then.
    /// </summary>
    private ButtonSpriteChange[] changeSlot;

    #endregion
    #region fonction

    /// <summary>
    /// Use to manage singleton
    /// </summary>
    private void Awake()
    {
        // A later copy destroys its own GameObject and returns, so the first instance stays the
        // one in Instance.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }



    /// <summary>
    /// Load the saved inventory and the saved equipment
    /// </summary>
    private void Start()
    {

        // defaultEquipments keeps the inspector kit so it can be restored when the save holds no
        // inventory.
        List<Equipment> defaultEquipments = new List<Equipment>();
        List<Equipment> saveEquipments = new List<Equipment>();
        // Both lookups must succeed before the else branch below, which uses them to restore the
        // saved loadout.
        inventory = FindAnyObjectByType<Inventory>();
        player = FindAnyObjectByType<Player>();

        


        //save default inventory
        for (int i = 0; i < equipments.Count; i++)
        {
            defaultEquipments.Add(equipments[i]);
        }

        // Cleared before LoadInventory, so an empty list afterwards means the save gave nothing
        // back and the defaults are used.
        equipments.Clear();
        SaveManager.instance.LoadInventory();
        // On this first-run path the defaults are saved, copied back and given buttons; buttons
        // are made here by LoadSlots only on this path.
        if (equipments.Count == 0)
        {
            SaveManager.instance.SaveInventory(defaultEquipments); 
            for (int i = 0; i < defaultEquipments.Count;i++)
            {
                equipments.Add(defaultEquipments[i]);
            }
            LoadSlots();

        }



        //load save
        saveEquipments = SaveManager.instance.LoadEquipment(equipments);



        //set save equipment
        if (saveEquipments.Count == 0)
        {
            // No saved loadout: the inspector loadout is saved in the fixed order right 0, right
            // 1, right 2, left, chestplate, leggings.
            saveEquipments.Clear();
            saveEquipments.Add(equipedWeaponRight[0]);
            saveEquipments.Add(equipedWeaponRight[1]);
            saveEquipments.Add(equipedWeaponRight[2]);
            saveEquipments.Add(equipedWeaponLeft[0]);
            saveEquipments.Add(equipedChestplate);
            saveEquipments.Add(equipedLeggings);
            SaveManager.instance.SaveEquipment(saveEquipments);
        }
        else
        {
            // Saved loadout found: it is read back by the same six indices, so the list must have
            // at least six entries. Each item is cast to Weapon for the hotbar, and a non-weapon
            // or empty slot becomes null.
            Weapon[] rightTab = new Weapon[equipedWeaponRight.Count()];
            Weapon[] leftTab = new Weapon[equipedWeaponLeft.Count()];
            equipedWeaponRight[0] = saveEquipments[0];
            equipedWeaponRight[1] = saveEquipments[1];
            equipedWeaponRight[2] = saveEquipments[2];
            equipedWeaponLeft[0] = saveEquipments[3];
            equipedChestplate = saveEquipments[4];
            equipedLeggings = saveEquipments[5];

            for (int i = 0; i < equipedWeaponRight.Count(); i++)
            {
                rightTab[i] = equipedWeaponRight[i] as Weapon;
            }

            
            leftTab[0] = equipedWeaponLeft[0] as Weapon;

            //reste les armes comme dans la save
            inventory.ChangeWeaponToHotBar(leftTab, (int)Inventory.HotBarWeaponSide.LEFT);
            inventory.ChangeWeaponToHotBar(rightTab, (int)Inventory.HotBarWeaponSide.RIGHT);
            // Runs after both hotbar sides are set so the player sees the restored weapons
            // together.
            player.RefreshHotbarWeapons();
            //Change the armor back to what it was in the save
            player.GetComponent<PlayerClothes>().ChangeTop(equipedChestplate as Armor);
            player.GetComponent<PlayerClothes>().ChangePants(equipedLeggings as Armor);
        }

        // Slot 0 starts highlighted and its Button disabled, matching caseSelectedRight = 0 just
        // below.
        changeSlot = slotsChoice.GetComponentsInChildren<ButtonSpriteChange>(true);
        //set slot selected at start on the first slot
        changeSlot[0].HighLightButton();
        changeSlot[0].GetComponent<Button>().enabled = false;
        caseSelectedRight = 0;
        // A null item clears the name, the description and both stat panels.
        SelectItem(null);
        
    }

    private void Update()
    {
        // Any nonzero mouse axis while the screen is open and the controller is in charge switches
        // to mouse mode; mouse mode ends only when a controller handler calls ActiveController.
        if (controllerActive && inventoryUI.activeSelf)
        {
            if (Input.GetAxis("Mouse X") < 0 || Input.GetAxis("Mouse X") > 0 || Input.GetAxis("Mouse Y") < 0 || Input.GetAxis("Mouse Y") > 0)
            {
                UnActiveController();
            }
        }
    }

    public void CaseSelected(int _select)
    {
        // Records the chosen right slot, then re-tags the buttons of every equipped right weapon
        // with its slot index and greys out the one in the chosen slot.
        caseSelectedRight = _select;
        // Keeps buttons whose equipment casts to Weapon; buttons are matched to slots by reference
        // to the equipped Equipment.
        List<GameObject> AllWeaponButtons = buttons.Where(x => x.GetComponent<InventoryButton>().equipment as Weapon).ToList();
        if(AllWeaponButtons.Count() > 0)
        {
            for (int i = 0; i < equipedWeaponRight.Count(); i++)
            {
                if (equipedWeaponRight[i] != null)
                {
                    //set the right Weapon button
                    InventoryButton actualButton =  AllWeaponButtons.Where(x => x.GetComponent<InventoryButton>().equipment == equipedWeaponRight[i]).First()?.GetComponent<InventoryButton>();
                    
                    actualButton.SetSlotEquip(i);
                    actualButton.ChangeSlotsTex();
                    //desactivate the current box
                    if (i == caseSelectedRight)
                    {
                        // Example: right slots [A, null, B] with slot 2 chosen: A's button is
                        // tagged 0 and stays clickable, B's is tagged 2, disabled and drawn in the
                        // disabled colour.
                        actualButton.GetComponent<Button>().enabled = false;
                        DisableColor(actualButton.GetComponent<Image>());
                    }
                    else
                    {
                        actualButton.GetComponent<Button>().enabled = true;
                        UnHightLightColor(actualButton.GetComponent<Image>());
                        
                    }

                }
            }
            
        }
    }

    /// <summary>
    /// A button is created to the inventory canvas 
    /// </summary>
    /// <param name="_item"></param>
    public void LoadSlotItem(Equipment _item)
    {
        // The button starts inactive and becomes visible only when CanBeReplaced puts it in
        // filter.
        GameObject itemPrefab = Instantiate(newButton, grid.transform);
        itemPrefab.SetActive(false);
        itemPrefab.GetComponent<InventoryButton>().equipment = _item;
        buttons.Add(itemPrefab);
        
    }




    /// <summary>
    /// An equipment is added to the inventory so the player can use it
    /// </summary>
    /// <param name="_item"></param>
    public void AddItem(Equipment _item)
    {
        // The button is created before the save, and the whole list is saved again each time.
        equipments.Add(_item);
        LoadSlotItem(_item);

        //update save
        SaveManager.instance.SaveInventory(equipments);
    }

    /// <summary>
    /// Called when the player is defining his character (first time) or when the player start the game 
    /// </summary>
    private void LoadSlots()
    {
        // One button per entry, in list order, which is the order buttons appear in the grid and
        // in filter.
        for(int i = 0; i < equipments.Count; i++)
        {
            LoadSlotItem(equipments[i]);
        }
    }

    /// <summary>
    /// change the name and the description of the inventory UI
    /// Used when the player select an equipment
    /// </summary>
    /// <param name="item"></param>
    public void SelectItem(Equipment item)
    {
        // Null clears the panel; any item whose type is not ARMOR is shown with the weapon stats.
        if(item != null)
        {
            itemName.text = item.GetName();
            itemDescription.text = item.GetDesc();


            if (item.linkItem.itemType == TypeItem.ARMOR)
            {
                armorStats.SetActive(true);
                weaponStats.SetActive(false);
                // Each stat is cast to int before display, which drops any fractional part.
                armorDefense[0].text = ((int)item.linkItem.physic).ToString();
                armorDefense[1].text = ((int)item.linkItem.strikeDefence).ToString();
                armorDefense[2].text = ((int)item.linkItem.slashDefence).ToString();
                armorDefense[3].text = ((int)item.linkItem.pierceDefence).ToString();
                armorWeight.text = ((int)item.linkItem.weight).ToString();
            }
            else
            {
                armorStats.SetActive(false);
                weaponStats.SetActive(true);
                weaponPhy.text = ((int)item.linkItem.physic).ToString();
                weaponCritic.text = ((int)item.linkItem.critic).ToString();
                weaponWeight.text = ((int)item.linkItem.weight).ToString();

            }
        }
        else
        {
            // Empties both texts and hides both stat panels, which is how Start, ResetEquipment
            // and Return clear the details.
            itemName.text = "";
            itemDescription.text = "";
            armorStats.SetActive(false);
            weaponStats.SetActive(false);
        }
    }

    public void SelectTypeArmor(int typeArmor)
    {
        // The int comes from the UI and is cast straight to TypeArmor, so button values must
        // follow that enum's numbering.
        typeArmorSelected = (TypeArmor)typeArmor;
    }

    //use to selecte the weapon side
    public void SideWeaponSelected(int _weaponSide)
    {
        // Same as SelectTypeArmor: the UI int must follow HotBarWeaponSide's numbering.
        sideSelected = (Inventory.HotBarWeaponSide)_weaponSide;
    }


    /// <summary>
    /// filtered the item by type 
    /// </summary>
    /// <param name="typeItem"></param>
    public void CanBeReplaced(int typeItem)
    {
        // Hides the previous list first so only the new placement's buttons remain visible.
        if (filter != null)
        {
            for (int i = 0; i < filter.Count; i++)
            {
                filter[i].gameObject.SetActive(false);
            }
        }

        //filter armor
        if (typeItem == 0)
        {
            // typeItem 0 means armour of typeArmorSelected; any other value means weapons for
            // sideSelected.
            filter = buttons.Where(x => x.GetComponent<InventoryButton>().equipment.GetTypeItem() == TypeItem.ARMOR && (x.GetComponent<InventoryButton>().equipment as Armor).GetArmor() == typeArmorSelected).ToList();
        }
        //filter weapon
        else
        {
            //Look at the weapon in the left side
            if (sideSelected == Inventory.HotBarWeaponSide.LEFT)
            {
                // Left side lists only weapons that are Revolver.
                filter = buttons.Where(x => x.GetComponent<InventoryButton>().equipment as Revolver && x.GetComponent<InventoryButton>().equipment.GetTypeItem() == TypeItem.WEAPON).ToList();
            }
            //or the rigth side
            else
            {
                // Right side lists every weapon that is not a Revolver, so no weapon can be listed
                // for both sides.
                filter = buttons.Where(x => x.GetComponent<InventoryButton>().equipment.GetTypeItem() == TypeItem.WEAPON && (x.GetComponent<InventoryButton>().equipment as Revolver) == null).ToList();

            }
        }


        // Shown buttons are reset to the normal colour, which clears any highlight or disabled
        // tint left from an earlier visit.
        for (int i = 0; i < filter.Count; i++)
        {
            filter[i].gameObject.SetActive(true);
            UnHightLightColor(filter[i].GetComponent<Image>());

        }

        //update the selected number
        if(sideSelected == Inventory.HotBarWeaponSide.RIGHT)
        {
            // This branch depends only on sideSelected, not on typeItem. It re-tags the buttons of
            // equipped right weapons inside the new filter and disables the one in
            // caseSelectedRight, as CaseSelected does.
            List<GameObject> allWeaponButtons = new List<GameObject>(filter.Where(x => x.GetComponent <InventoryButton>().equipment as Weapon).ToList());
            if (allWeaponButtons.Count() > 0)
            {
                for (int i = 0; i < equipedWeaponRight.Count(); i++)
                {
                    if (equipedWeaponRight[i] != null)
                    {
                        //set the right Weapon button
                        InventoryButton actualButton = allWeaponButtons.Where(x => x.GetComponent<InventoryButton>().equipment == equipedWeaponRight[i]).First()?.GetComponent<InventoryButton>();

                        actualButton.SetSlotEquip(i);
                        actualButton.ChangeSlotsTex();
                        //desactivate the current box
                        if (i == caseSelectedRight)
                        {
                            actualButton.GetComponent<Button>().enabled = false;
                            DisableColor(actualButton.GetComponent<Image>());
                        }
                    }
                }
            }
            //change the state of the mouse selection
            if(stateInventory == StateInventory.SLOTSCHOICE)
            {
                // The state flips on each call: from PLACEMENTCHOICE or EQUIPMENTCHOICE it goes to
                // SLOTSCHOICE, and from SLOTSCHOICE it goes to EQUIPMENTCHOICE.
                stateInventory = StateInventory.EQUIPMENTCHOICE;
            }
            else
            {
                stateInventory = StateInventory.SLOTSCHOICE;
            }
            
        }
        else
        {
            //change the state of the mouse selection; with nothing to list it stays on the placements
            stateInventory = filter.Count > 0 ? StateInventory.EQUIPMENTCHOICE : StateInventory.PLACEMENTCHOICE;
        }
        //use to set the actual selected button on the first button
        equipmentIndex = 0;
    }


    /// <summary>
    /// if the item is an equipment, it is replaced if not nothing happen
    /// </summary>
    /// <param name="selectedItem"></param>
    public void ReplaceItem(InventoryButton selectedItem)
    {
        // Picks of the current slot's own item toggle it off for the left weapon and the armour.
        // Every path then saves the whole loadout and calls ResetEquipment, which needs filter
        // already built by CanBeReplaced.
        TypeItem typeItem = selectedItem.equipment.GetTypeItem();
        List<Equipment> saveEquipments;
        //if the item is a weapon
        if (typeItem == TypeItem.WEAPON)
        {
            if (sideSelected == Inventory.HotBarWeaponSide.LEFT)
            {
                Weapon[] tab = new Weapon[equipedWeaponLeft.Count()];
                    
                // Picking the weapon already in the left slot empties the slot; any other pick
                // replaces it.
                if (selectedItem.equipment == equipedWeaponLeft[0])
                {
                    equipedWeaponLeft[0] = null;
                }
                else
                {
                    equipedWeaponLeft[0] = selectedItem.equipment;
                }

                // The hotbar takes a one-element array for the left side; an empty slot becomes
                // null.
                tab[0] = equipedWeaponLeft[0] as Weapon;
                    
                    
                inventory.ChangeWeaponToHotBar(tab, (int)Inventory.HotBarWeaponSide.LEFT);

                weaponLeftButtonCh.BaseButton();
                weaponLeftButtonCh.GetComponent<Button>().enabled = true;
            }
            else
            {
                // A slot is set: the pick goes into caseSelectedRight. With -1 the pick is taken
                // out of every right slot instead.
                if(caseSelectedRight != -1)
                {

                    Weapon[] tab = new Weapon[equipedWeaponRight.Count()];

                    //change the two UI button if the slot was already taken
                    if (equipedWeaponRight[caseSelectedRight] != null)
                    {
                        // The old occupant's button is found in filter by itemId, untagged,
                        // re-enabled and drawn white.
                        GameObject previousButton = filter.Where(x => x.GetComponent<InventoryButton>().equipment.linkItem.itemId == equipedWeaponRight[caseSelectedRight]?.linkItem.itemId).First();
                        previousButton.GetComponent<InventoryButton>()?.SetSlotEquip(-1);
                        previousButton.GetComponent<Button>().enabled = true;
                        previousButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    }

                    // If the pick already sat in another right slot, the loop below moves it here
                    // rather than equipping it twice.
                    equipedWeaponRight[caseSelectedRight] = selectedItem.equipment;

                    //change the two UI button if there is a clone
                    for (int i = 0; i < equipedWeaponRight.Count(); i++)
                    {
                        // Example: slots [A, B, null], caseSelectedRight 2, A picked. Slot 2
                        // becomes A; at i = 0 A matches, its button is tagged 2 and slot 0 is
                        // cleared, so the hotbar gets [null, B, A].
                        if (selectedItem.equipment == equipedWeaponRight[i] && i != caseSelectedRight)
                        {
                            filter.Where(x => x.GetComponent<InventoryButton>().equipment.linkItem.itemId == equipedWeaponRight[i].linkItem.itemId).First()?.GetComponent<InventoryButton>()?.SetSlotEquip(caseSelectedRight);
                            equipedWeaponRight[i] = null;
                        }

                        // tab is filled in the same loop, after any clearing at index i, so it
                        // mirrors the final slots.
                        tab[i] = equipedWeaponRight[i] as Weapon;

                        
                    }

                    // After the hotbar update the slot picker returns to its starting state: every
                    // slot button reset, slot 0 highlighted and disabled, caseSelectedRight 0, and
                    // the panel hidden.
                    inventory.ChangeWeaponToHotBar(tab, (int)Inventory.HotBarWeaponSide.RIGHT);
                    weaponRightButtonCh.BaseButton();
                    weaponRightButtonCh.GetComponent<Button>().enabled = true;

                    selectedItem.SetSlotEquip(caseSelectedRight);

                    // This local array takes only active slot buttons, since includeInactive is
                    // not passed, unlike the changeSlot field filled in Start.
                    ButtonSpriteChange[] changeSlot = slotsChoice.GetComponentsInChildren<ButtonSpriteChange>();
                    for (int i = 0; i < changeSlot.Count(); i++)
                    {
                        changeSlot[i].BaseButton();
                        changeSlot[i].GetComponent<Button>().enabled = true;
                    }
                    changeSlot[0].HighLightButton();
                    changeSlot[0].GetComponent<Button>().enabled = false;
                    caseSelectedRight = 0;
                    slotsChoice.SetActive(false);
                }
                else
                {
                    // Removes the pick from each right slot holding it by reference, then resets
                    // the slot picker as the branch above does.
                    Weapon[] tab = new Weapon[equipedWeaponRight.Count()];
                    for(int i = 0; i < equipedWeaponRight.Count(); i++)
                    {
                        if(selectedItem.equipment == equipedWeaponRight[i])
                        {
                            equipedWeaponRight[i] = null;
                        }
                        tab[i] = equipedWeaponRight[i] as Weapon;
                        
                    }

                    inventory.ChangeWeaponToHotBar(tab, (int)Inventory.HotBarWeaponSide.RIGHT);
                    // -1 marks the button as not in any slot.
                    selectedItem.SetSlotEquip(-1);
                    ButtonSpriteChange[] changeSlot = slotsChoice.GetComponentsInChildren<ButtonSpriteChange>();
                    for (int i = 0; i < changeSlot.Count(); i++)
                    {
                        changeSlot[i].BaseButton();
                        changeSlot[i].GetComponent<Button>().enabled = true;
                    }
                    changeSlot[0].HighLightButton();
                    changeSlot[0].GetComponent<Button>().enabled = false;
                    caseSelectedRight = 0;
                    slotsChoice.SetActive(false);
                    weaponRightButtonCh.BaseButton();
                    weaponRightButtonCh.GetComponent<Button>().enabled = true;
                }
            }
            // Runs after either side changes so the player's hotbar matches the arrays.
            player.RefreshHotbarWeapons();
        }

        //if the item is an armor
        if(typeItem == TypeItem.ARMOR)
        {
            // The branch follows typeArmorSelected, not the picked item's own armour kind.
            switch (typeArmorSelected)
            {
                case TypeArmor.CHESTPLATE:
                    

                    // Picking the worn chestplate takes it off; PlayerClothes then receives null
                    // through the cast.
                    if (selectedItem.equipment != equipedChestplate)
                    {
                        equipedChestplate = selectedItem.equipment;
                    }
                    else
                    {
                        equipedChestplate = null;
                    }

                    chestplateButtonCh.BaseButton();
                    chestplateButtonCh.GetComponent<Button>().enabled = true;

                    //changer le chestplate au niveau de l'UI
                    player.GetComponent<PlayerClothes>().ChangeTop(equipedChestplate as Armor);
                    break;
                case TypeArmor.LEGGING:
                    

                    // Same toggle for the leggings: picking the worn pair takes them off.
                    if (selectedItem.equipment != equipedLeggings)
                    {
                        equipedLeggings = selectedItem.equipment;
                    }
                    else
                    {
                        equipedLeggings = null;
                    }

                    leggingsButtonCh.BaseButton();
                    leggingsButtonCh.GetComponent<Button>().enabled = true;
                    //changer les leggings au niveau de l'UI

                    player.GetComponent<PlayerClothes>().ChangePants(equipedLeggings as Armor);
                    break;
                default:
                    // Any other TypeArmor value changes nothing but is still saved and reset
                    // below.
                    Debug.Log("Error : ReplaceItem() in InventoryUI");
                    break; 
            }
        }
        //save
        saveEquipments = new List<Equipment>();
        // The same six-entry order Start reads back: right 0, right 1, right 2, left, chestplate,
        // leggings.
        saveEquipments.Add(equipedWeaponRight[0]);
        saveEquipments.Add(equipedWeaponRight[1]);
        saveEquipments.Add(equipedWeaponRight[2]);
        saveEquipments.Add(equipedWeaponLeft[0]);
        saveEquipments.Add(equipedChestplate);
        saveEquipments.Add(equipedLeggings);
        SaveManager.instance.SaveEquipment(saveEquipments);

        // Runs for weapons and armour alike, so the screen always returns to placement choice
        // after a pick.
        ResetEquipment();
    }

    /// <summary>
    /// return all buttons to normal when a choice as been made
    /// </summary>
    private void ResetEquipment()
    {
        // The chestplate is highlighted only in controller mode, matching placementInventory being
        // set back to CHESTPLATE.
        if (controllerActive)
        {
            chestplateButtonCh.HighLightButton();
        }
        placementInventory = Placement.CHESTPLATE;
        equipmentIndex = 0;
        stateInventory = StateInventory.PLACEMENTCHOICE;

        // Needs filter set by an earlier CanBeReplaced, and hides every button it lists.
        for (int i = 0; i < filter.Count; i++)
        {
            UnHightLightColor(filter[i].GetComponent<Image>());
            filter[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < logoChoice.Count(); i++)
        {
            logoChoice[i].SetActive(false);
        }
        // Clears the details of the item just picked.
        SelectItem(null);

    }


    /// <summary>
    /// skip the selected equipment if it is already in the selected slot
    /// </summary>
    private void VerifyEquipment()
    {
        // Skips at most one button and wraps to the first one past the end. It assumes filter has
        // an element at equipmentIndex.
        if(filter[equipmentIndex].GetComponent<InventoryButton>().slotEquip == caseSelectedRight)
        {
            // Example: three buttons, equipmentIndex 2 tagged with the current slot: the index
            // becomes 3, then wraps to 0, and button 0 is not checked again.
            equipmentIndex++;
        }
        if (equipmentIndex >= filter.Count)
        {
            equipmentIndex = 0;
        }
    }
    
    /// <summary>
    /// change the image of the selected button
    /// </summary>
    /// <param name="_image"></param>
    private void HightLightColor(Image _image)
    {
        // ColorBlock is a struct, so the change takes effect only when written back to the Button.
        // The Image tint copies the Button's highlightedColor, which this change leaves untouched.
        ColorBlock colorBlock = _image.GetComponent<Button>().colors;
        colorBlock.colorMultiplier = 5;
        _image.color = _image.GetComponent<Button>().colors.highlightedColor;

        // The multiplier of 5 applies to the Button's own colour transitions; the Image and the
        // Button must share one GameObject.
        _image.GetComponent<Button>().colors = colorBlock;
    }


    /// <summary>
    /// reset the color and the image of the unselected button
    /// </summary>
    /// <param name="_image"></param>
    private void UnHightLightColor(Image _image)
    {
        // Undoes HightLightColor: the multiplier goes back to 1 and the Image back to the Button's
        // normalColor.
        ColorBlock colorBlock = _image.GetComponent<Button>().colors;
        colorBlock.colorMultiplier = 1;
        _image.GetComponent<Button>().GetComponent<Button>().colors = colorBlock;
        _image.color = _image.GetComponent<Button>().colors.normalColor;
    }




    #region controller
    /// <summary>
    /// desactivate the mouse and reset the raycast position
    /// </summary>
    private void ActiveController()
    {
        
        // Hides the cursor and moves it to (0, 0), the bottom-left corner in Input System screen
        // coordinates.
        controllerActive = true;
        Cursor.visible = false;
        Mouse.current.WarpCursorPosition(new Vector2(0, 0));
        // Restores a visible controller highlight for the current layer; slot choice needs no
        // extra highlight here.
        switch (stateInventory)
        {
            case StateInventory.PLACEMENTCHOICE:
                placementInventory = Placement.CHESTPLATE;
                chestplateButtonCh.HighLightButton();
                break;
            case StateInventory.EQUIPMENTCHOICE:
                equipmentIndex = 0;
                // For the right weapon, the button already in the chosen slot is skipped.
                // EQUIPMENTCHOICE needs a non-empty filter here.
                if(placementInventory == Placement.RIGHTWEAPON)
                {
                    VerifyEquipment();
                }
                HightLightColor(filter[equipmentIndex].GetComponent<Image>());
                break;
            case StateInventory.SLOTSCHOICE:

                break;
        }
    }

    /// <summary>
    /// reverse effect of ActiveController()
    /// </summary>
    private void UnActiveController()
    {
        controllerActive = false;
        Cursor.visible = true;
        // Shows the cursor at the screen centre and removes the controller highlight of the
        // current layer.
        Mouse.current.WarpCursorPosition(new Vector2(Screen.width / 2, Screen.height / 2));
        switch (stateInventory)
        {
            case StateInventory.PLACEMENTCHOICE:
                chestplateButtonCh.BaseButton();
                leggingsButtonCh.BaseButton();
                weaponLeftButtonCh.BaseButton();
                weaponRightButtonCh.BaseButton();
                break;
            case StateInventory.EQUIPMENTCHOICE:
                UnHightLightColor(filter[equipmentIndex].GetComponent<Image>());
                break;
            case StateInventory.SLOTSCHOICE:
                break;
        }
    }

    /// <summary>
    /// change the image of the disable button
    /// </summary>
    /// <param name="_image"></param>
    private void DisableColor(Image _image)
    {
        // Used for the button of the item in the chosen right slot, drawn with the Button's
        // disabledColor at multiplier 1.
        ColorBlock colorBlock = _image.GetComponent<Button>().colors;
        colorBlock.colorMultiplier = 1;

        _image.GetComponent<Button>().colors = colorBlock;
        _image.color = _image.GetComponent<Button>().colors.disabledColor;
    }



    /// <summary>
    /// Each control is active if the state 
    /// </summary>
    /// <param name="_callbackContext"></param>
    public void GetUp(InputAction.CallbackContext _callbackContext)
    {
        // Only Performed acts, so one press triggers once. In mouse mode a press just hands
        // control to the controller and does nothing else.
        if(_callbackContext.phase == InputActionPhase.Performed)
        {
            if (controllerActive)
            {
                if (stateInventory == StateInventory.PLACEMENTCHOICE)
                {
                    // Up from any other placement, weapons included, goes to the chestplate.
                    if (placementInventory != Placement.CHESTPLATE)
                    {
                        placementInventory = Placement.CHESTPLATE;

                        chestplateButtonCh.HighLightButton();
                        leggingsButtonCh.BaseButton();
                        weaponRightButtonCh.BaseButton();
                        weaponLeftButtonCh.BaseButton();
                    }
                }
                else if (stateInventory == StateInventory.SLOTSCHOICE)
                {
                    // Moves up one slot and wraps from 0 to 3, so changeSlot needs at least four
                    // entries.
                    changeSlot[slotsInventory].BaseButton();

                    slotsInventory--;
                    if(slotsInventory < 0)
                    {
                        slotsInventory = 3; //number slot in inventory
                    }
                    changeSlot[slotsInventory].HighLightButton();
                    // Invoking the slot button runs its click handlers, so the new slot takes
                    // effect as soon as it is highlighted.
                    changeSlot[slotsInventory].GetComponent<Button>().onClick.Invoke();
                }
            }
            else
            {
                // Same hand-over as in every handler: a press in mouse mode only restores the
                // controller highlight.
                ActiveController();
            }
        }
    }
    /// <summary>
    /// Each control is active if the state 
    /// </summary>
    /// <param name="_callbackContext"></param>
    public void GetDown(InputAction.CallbackContext _callbackContext)
    {
        if (_callbackContext.phase == InputActionPhase.Performed)
        {
            if (controllerActive)
            {
                if (stateInventory == StateInventory.PLACEMENTCHOICE)
                {
                    // Down moves only from the chestplate to the leggings; from other placements
                    // it does nothing.
                    if (placementInventory == Placement.CHESTPLATE)
                    {
                        placementInventory = Placement.LEGGING;

                        chestplateButtonCh.BaseButton();
                        leggingsButtonCh.HighLightButton();
                        weaponRightButtonCh.BaseButton();
                        weaponLeftButtonCh.BaseButton();
                    }
                }
                else if (stateInventory == StateInventory.SLOTSCHOICE)
                {
                    // Moves down one slot and wraps from 3 to 0, then clicks it as GetUp does.
                    changeSlot[slotsInventory].BaseButton();
                    
                    slotsInventory++;
                    if (slotsInventory > 3)
                    {
                        slotsInventory = 0; //number slot in inventory
                    }
                    changeSlot[slotsInventory].HighLightButton();
                    changeSlot[slotsInventory].GetComponent<Button>().onClick.Invoke();
                }
            }
            else
            {
                ActiveController();
            }
        }
    }
    /// <summary>
    /// Each control is active if the state 
    /// </summary>
    /// <param name="_callbackContext"></param>
    public void GetRight(InputAction.CallbackContext _callbackContext)
    {
        if (_callbackContext.phase == InputActionPhase.Performed)
        {
            if (controllerActive)
            {
                if (stateInventory == StateInventory.PLACEMENTCHOICE)
                {
                    // Chestplate or leggings go to the left weapon. The second check cannot match
                    // after this one, so right always moves one step.
                    if (placementInventory == Placement.CHESTPLATE || placementInventory == Placement.LEGGING)
                    {
                        placementInventory = Placement.LEFTWEAPON;

                        chestplateButtonCh.BaseButton();
                        leggingsButtonCh.BaseButton();
                        weaponRightButtonCh.BaseButton();
                        weaponLeftButtonCh.HighLightButton();
                    }
                    // From the right weapon, right returns to the leggings.
                    if (placementInventory == Placement.RIGHTWEAPON)
                    {
                        placementInventory = Placement.LEGGING; 

                        chestplateButtonCh.BaseButton();
                        leggingsButtonCh.HighLightButton();
                        weaponRightButtonCh.BaseButton();
                        weaponLeftButtonCh.BaseButton();
                    }
                }
                else if (stateInventory == StateInventory.EQUIPMENTCHOICE)
                {
                    // Next button, wrapping to 0 past the end. For the right weapon one more step
                    // skips the button in the chosen slot, which can wrap again.
                    UnHightLightColor(filter[equipmentIndex].GetComponent<Image>());
                    equipmentIndex++;
                    if (equipmentIndex >= filter.Count)
                    {
                        equipmentIndex = 0;
                    }
                    if (placementInventory == Placement.RIGHTWEAPON)
                    {
                        if (filter[equipmentIndex].GetComponent<InventoryButton>().slotEquip == caseSelectedRight)
                        {
                            equipmentIndex++;
                        }
                        if (equipmentIndex >= filter.Count)
                        {
                            equipmentIndex = 0;
                        }
                    }

                    // Details are shown for the newly highlighted item.
                    SelectItem(filter[equipmentIndex].GetComponent<InventoryButton>().equipment);
                    HightLightColor(filter[equipmentIndex].GetComponent<Image>());
                }
            }
            else
            {
                ActiveController();
            }
        }
    }
    /// <summary>
    /// Each control is active if the state 
    /// </summary>
    /// <param name="_callbackContext"></param>
    public void GetLeft(InputAction.CallbackContext _callbackContext)
    {
        if (_callbackContext.phase == InputActionPhase.Performed)
        {
            if (controllerActive)
            {
                if (stateInventory == StateInventory.PLACEMENTCHOICE)
                {
                    // Chestplate or leggings go to the right weapon; the check below cannot match
                    // after this change.
                    if (placementInventory == Placement.CHESTPLATE || placementInventory == Placement.LEGGING)
                    {
                        placementInventory = Placement.RIGHTWEAPON;

                        chestplateButtonCh.BaseButton();
                        leggingsButtonCh.BaseButton();
                        weaponRightButtonCh.HighLightButton();
                        weaponLeftButtonCh.BaseButton();
                    }
                    // From the left weapon, left returns to the leggings.
                    if (placementInventory == Placement.LEFTWEAPON)
                    {
                        placementInventory = Placement.LEGGING;

                        chestplateButtonCh.BaseButton();
                        leggingsButtonCh.HighLightButton();
                        weaponRightButtonCh.BaseButton();
                        weaponLeftButtonCh.BaseButton();
                    }
                }
                else if (stateInventory == StateInventory.EQUIPMENTCHOICE)
                {
                    UnHightLightColor(filter[equipmentIndex].GetComponent<Image>());
                    equipmentIndex--;
                    // Example: equipmentIndex 0 wraps to filter.Count - 1; if that button holds
                    // the chosen slot for the right weapon, one more step back follows.
                    if (equipmentIndex < 0)
                    {
                        equipmentIndex = filter.Count - 1;
                    }

                    if (placementInventory == Placement.RIGHTWEAPON)
                    {
                        if (filter[equipmentIndex].GetComponent<InventoryButton>().slotEquip == caseSelectedRight)
                        {
                            equipmentIndex--;
                        }
                        if (equipmentIndex < 0)
                        {
                            equipmentIndex = filter.Count - 1;
                        }
                    }

                    SelectItem(filter[equipmentIndex].GetComponent<InventoryButton>().equipment);
                    HightLightColor(filter[equipmentIndex].GetComponent<Image>());
                }
            }
            else
            {
                ActiveController();
            }
        }
    }
    /// <summary>
    /// Each control is active if the state 
    /// </summary>
    /// <param name="_callbackContext"></param>
    public void Select(InputAction.CallbackContext _callbackContext)
    {
        if (_callbackContext.phase == InputActionPhase.Performed)
        {
            if (controllerActive)
            {
                if (stateInventory == StateInventory.PLACEMENTCHOICE)
                {
                    // Reset before the placement button runs, so the first listed item is the one
                    // highlighted.
                    equipmentIndex = 0;

                    // The placement button's own onClick handlers run first, and filter and the
                    // state are read after them.
                    switch (placementInventory)
                    {
                        case Placement.CHESTPLATE:
                            chestplateButtonCh.GetComponent<Button>().onClick.Invoke();
                            break;
                        case Placement.LEGGING:
                            leggingsButtonCh.GetComponent<Button>().onClick.Invoke();
                            break;
                        case Placement.LEFTWEAPON:
                            weaponLeftButtonCh.GetComponent<Button>().onClick.Invoke();
                            break;
                        case Placement.RIGHTWEAPON:
                            weaponRightButtonCh.GetComponent<Button>().onClick.Invoke();
                            break;
                        default:
                            break;
                    }

                    // Armour and the left weapon go straight to equipment choice, unless nothing is
                    // listed for them. The right weapon first needs a slot.
                    if(placementInventory != Placement.RIGHTWEAPON && filter.Count > 0)
                    {
                        for (int i = 0; i < filter.Count; i++)
                        {
                            if (i != equipmentIndex)
                            {
                                UnHightLightColor(filter[i].GetComponent<Image>());
                            }
                        }

                        HightLightColor(filter[equipmentIndex].gameObject.GetComponent<Image>());
                        SelectItem(filter[equipmentIndex].gameObject.GetComponent<InventoryButton>().equipment);

                        stateInventory = StateInventory.EQUIPMENTCHOICE;
                    }
                    //select the slot choice in case of the right weapon
                    else if (placementInventory == Placement.RIGHTWEAPON)
                    {
                        // For the right weapon the next layer is the slot picker.
                        stateInventory = StateInventory.SLOTSCHOICE;
                    }

                    

                    
                }
                else if (stateInventory == StateInventory.SLOTSCHOICE)
                {
                    //Select the slot
                    equipmentIndex = 0;
                    // Clicking the slot button applies the slot before the first listed item is
                    // picked.
                    changeSlot[slotsInventory].GetComponent<Button>().onClick.Invoke();

                    // Skips the first button if its item already sits in the chosen slot.
                    VerifyEquipment();

                    HightLightColor(filter[equipmentIndex].gameObject.GetComponent<Image>());
                    SelectItem(filter[equipmentIndex].gameObject.GetComponent<InventoryButton>().equipment);
                    // Set after the invoked handlers, so it overrides any state they chose.
                    stateInventory = StateInventory.EQUIPMENTCHOICE;
                }
                else if (stateInventory == StateInventory.EQUIPMENTCHOICE)
                {
                    // Clicking the highlighted item applies it through the button's own handlers.
                    filter[equipmentIndex].gameObject.GetComponent<Button>().onClick.Invoke();
                }
            }
            else
            {
                ActiveController();
            }
        }
    }

    /// <summary>
    /// Each control is active if the state 
    /// </summary>
    /// <param name="_callbackContext"></param>
    public void Return(InputAction.CallbackContext _callbackContext)
    {
        if (_callbackContext.phase == InputActionPhase.Performed)
        {
            if (controllerActive)
            {
                // From slot choice, Return goes straight back to placement and hides the slot
                // panel.
                if(stateInventory == StateInventory.SLOTSCHOICE)
                {
                    stateInventory = StateInventory.PLACEMENTCHOICE;
                    slotsChoice.SetActive(false);
                }
                else if(stateInventory == StateInventory.EQUIPMENTCHOICE)
                {
                    // For the right weapon Return steps back to slot choice; other placements go
                    // back to placement choice.
                    if (placementInventory == Placement.RIGHTWEAPON)
                    {
                        SelectItem(null);
                        stateInventory = StateInventory.SLOTSCHOICE;
                    }
                    else
                    {
                        stateInventory = StateInventory.PLACEMENTCHOICE;
                    }

                    // Buttons tagged with the chosen slot keep their disabled look; the rest go
                    // back to normal.
                    for (int i = 0; i < filter.Count; i++)
                    {
                        if (filter[i].GetComponent<InventoryButton>().slotEquip != caseSelectedRight)
                        {
                            UnHightLightColor(filter[i].GetComponent<Image>());
                        }
                    }

                }
                // Follows the branches above, so it also runs when Return was pressed already in
                // placement choice, and needs filter to exist.
                if (stateInventory == StateInventory.PLACEMENTCHOICE)
                {
                    for (int i = 0; i < filter.Count; i++)
                    {
                        UnHightLightColor(filter[i].GetComponent<Image>());
                        filter[i].gameObject.SetActive(false);
                    }
                    for (int i = 0; i < logoChoice.Count(); i++)
                    {
                        logoChoice[i].SetActive(false);
                    }
                    // All four placement buttons are re-enabled, undoing any disabling done while
                    // they were chosen.
                    chestplateButtonCh.GetComponent<Button>().enabled = true;
                    leggingsButtonCh.GetComponent<Button>().enabled = true;
                    weaponLeftButtonCh.GetComponent<Button>().enabled = true;
                    weaponRightButtonCh.GetComponent<Button>().enabled = true;
                    SelectItem(null);
                }
            }
            else
            {
                ActiveController();
            }
        }   
    }

    #endregion

    #endregion
}
