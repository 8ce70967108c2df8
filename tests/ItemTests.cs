/*
 * Plays inventory, equipment, campfire teleport and menu scenarios end to end. It asserts on the
 * InventoryManager, the player's hotbar, UI labels and the JSON save files of profile slot 1. Each
 * test starts a new game. Reload goes back to the title and loads slot 1, so a test can check what
 * survives in the saves, and some tests write save files first to start from a chosen inventory.
 * Logged captures console output so that errors the game logs rather than throws can be asserted
 * absent.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

public class ItemTests : TestBase
{
    private static InventoryManager inventory => Scenes.GameInventory;

    /// <summary>
    /// Throws when the label object is missing or inactive, since GameObject.Find skips inactive
    /// objects.
    /// </summary>
    private static string Label(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

    private void NewGame()
    {
        Start();
        Play("call Intro GoMenu", "wait 0.5", "click Play", "wait 1.5", "click NewGame", "wait 6");
    }

    /// <summary>Back to the title from the in-game menu, then slot 1 again.</summary>
    private void Reload()
    {
        Play("press Menu/Open Menu", "click Title", "wait 0.5", "click Play", "wait 1.5", "click 1", "wait 6");
    }

    /// <summary>Lights both campfires, then rests at one of them and opens its teleport list.</summary>
    private void TeleportMenuAt(string campfire)
    {
        // Both fires are lit first so the teleport list has another lit campfire besides the one
        // rested at.
        foreach (string fire in new[] { "CampFire1", "CampFire2" })
            Play("enter Player " + fire, "press Player/Interact", "call " + fire + " TextAnimEnd", "call Player StopInteractAnim", "exit Player " + fire);
        Play("enter Player " + campfire, "press Player/Interact", "call " + campfire + " UICampFireEnter", "call " + campfire + " EndLoad", "click Teleport", "wait 0.1");
    }

    private void Loot()
    {
        Play("enter Player LootChest", "press Player/Interact", "call Player StopInteractAnim", "exit Player LootChest");
    }

    /// <summary>Plays the lines and returns what they logged.</summary>
    private string Logged(params string[] lines)
    {
        // Console.Out is swapped for a StringWriter while the lines play and put back afterwards.
        // Anything written to the console, such as a logged exception, comes back as text.
        TextWriter console = System.Console.Out, log = new StringWriter();
        System.Console.SetOut(log);
        Play(lines);
        System.Console.SetOut(console);
        return log.ToString();
    }

    /// <summary>
    /// Save files hold JSON arrays of item ids.
    /// </summary>
    private static int[] Ids(string file) => JArray.Parse(File.ReadAllText(file)).ToObject<int[]>();

    [Fact]
    public void TeleportingToTheOtherLitCampfireMovesThePlayerThereAndSavesIt()
    {
        NewGame();
        TeleportMenuAt("CampFire2");
        Assert.Equal("CampFire1", GameObject.Find("TeleportTo(Clone)").GetComponentInChildren<TMP_Text>().text);
        // The teleport only completes through the manager's LaunchTeleportation and EndTp calls.
        Play("click TeleportTo(Clone)", "call TeleportationManager LaunchTeleportation", "wait 0.1", "call TeleportationManager EndTp");
        Vector3 respawn = GameObject.Find("CampFire1").transform.Find("Respawn").position;
        // The position matches CampFire1's Respawn child on x and z to 2 places, and
        // LastCampfire.txt then holds the name as a JSON string.
        Assert.Equal(respawn.x, Scenes.GamePlayer.transform.position.x, 2);
        Assert.Equal(respawn.z, Scenes.GamePlayer.transform.position.z, 2);
        Assert.Equal("\"CampFire1\"", File.ReadAllText(Profil(1, "LastCampfire.txt")).Trim());
        // Return then Leave closes the teleport canvas and gives input back to the player.
        Play("press Teleport/Return", "click Leave");
        Assert.Null(GameObject.Find("TeleportCanvas"));
        Assert.True(Scenes.GamePlayer.GetComponent<PlayerInput>().inputIsActive);
    }

    [Fact]
    public void TheCurrentCampfiresButtonIsHiddenAndCannotBeChosen()
    {
        NewGame();
        TeleportMenuAt("CampFire1");
        // FindObjectsOfType(true) includes inactive objects, so the current campfire's hidden
        // button is still found.
        TeleportButton[] buttons = Object.FindObjectsOfType<TeleportButton>(true);
        Assert.False(buttons.Single(b => b.GetName() == "CampFire1").gameObject.activeSelf);
        Animator animator = GameObject.Find("TeleportationManager").GetComponent<Animator>();
        // Select on the hidden entry must not set the TP trigger. Down then moves to CampFire2,
        // whose teleport puts the player at z 28.
        Play("press Teleport/Select");
        Assert.False(animator.IsTriggerSet("TP"));
        Play("press Teleport/Down", "press Teleport/Select", "call TeleportationManager LaunchTeleportation", "call TeleportationManager EndTp");
        Assert.Equal(28f, Scenes.GamePlayer.transform.position.z, 2);
        Assert.Equal("\"CampFire2\"", File.ReadAllText(Profil(1, "LastCampfire.txt")).Trim());
    }

    [Fact]
    public void UpAndDownInATeleportListOfOnlyTheCurrentCampfireSelectNothing()
    {
        NewGame();
        Play("enter Player CampFire1", "press Player/Interact", "call CampFire1 TextAnimEnd", "call Player StopInteractAnim",
            "press Player/Interact", "call CampFire1 UICampFireEnter", "call CampFire1 EndLoad", "click Teleport", "wait 0.1");
        // With only the current campfire listed there is nothing to select, so moving past either
        // end must not log an exception.
        Assert.DoesNotContain("Exception", Logged("press Teleport/Up", "press Teleport/Up", "press Teleport/Down", "press Teleport/Down", "press Teleport/Down"));
    }

    [Fact]
    public void APlacementWithNothingToListLeavesThePlacementsInUse()
    {
        NewGame();
        // Down and Select on a placement with no items must not throw. The other placements still
        // open: Right then Select shows the Revolver.
        Assert.DoesNotContain("Exception", Logged("press Menu/Open Menu", "click Equipment", "press Inventory/Down", "press Inventory/Select"));
        Play("press Inventory/Right", "press Inventory/Select");
        Assert.Equal("Revolver", Label("ItemName"));
    }

    [Fact]
    public void AShorterListAfterALateEntryIsShown()
    {
        NewGame();
        // The left hand's list is entered late and is shorter. After two Returns, EquipLeftHand
        // must leave the inventory in EQUIPMENTCHOICE.
        Play("press Menu/Open Menu", "click Equipment", "press Inventory/Left", "press Inventory/Select", "press Inventory/Down",
            "press Inventory/Down", "press Inventory/Select", "press Inventory/Right", "press Inventory/Return", "press Inventory/Return",
            "click EquipLeftHand");
        Assert.Equal(InventoryManager.StateInventory.EQUIPMENTCHOICE, inventory.stateInventory);
    }

    [Fact]
    public void TheSlotOfTheOnlyRightWeaponStillShowsIt()
    {
        NewGame();
        // The first three Equipment entries are the right-hand slots, and -1 marks an empty one.
        // So only Sword, id 1, is in the right hand, and its slot must still show it.
        File.WriteAllText(Profil(1, "Inventory.txt"), "[4, 3, 1]");
        File.WriteAllText(Profil(1, "Equipment.txt"), "[1, -1, -1, 3, 4, -1]");
        Reload();
        Play("press Menu/Open Menu", "click Equipment", "press Inventory/Left", "press Inventory/Select", "press Inventory/Select");
        Assert.Equal("Sword", Label("ItemName"));
    }

    [Fact]
    public void LootingTheChestAddsItsItemAndTheChestStaysGoneAfterAReload()
    {
        NewGame();
        Assert.DoesNotContain(inventory.Get<List<Equipment>>("equipments"), item => item.name == "Leggings");
        Loot();
        Assert.Contains(inventory.Get<List<Equipment>>("equipments"), item => item.name == "Leggings");
        // Looting appends id 5 to the saved inventory and writes Leggings.txt. After Reload into
        // scene 2, the chest stays gone.
        Assert.Equal(new[] { 4, 2, 3, 1, 5 }, Ids(Profil(1, "Inventory.txt")));
        Assert.Equal("\"Leggings\"", File.ReadAllText(Profil(1, "Leggings.txt")).Trim());
        Reload();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(GameObject.Find("LootChest"));
        Assert.Contains(inventory.Get<List<Equipment>>("equipments"), item => item.name == "Leggings");
    }

    [Fact]
    public void ALootedChestGivesItsItemOnceAndIsRemoved()
    {
        NewGame();
        // A second Interact right after looting must not add the item twice, and the chest is
        // removed within 3 seconds.
        Play("enter Player LootChest", "press Player/Interact", "call Player StopInteractAnim", "wait 0.5", "press Player/Interact");
        Assert.Equal(new[] { 4, 2, 3, 1, 5 }, Ids(Profil(1, "Inventory.txt")));
        Play("wait 3");
        Assert.Null(GameObject.Find("LootChest"));
    }

    [Fact]
    public void EquippingFromTheMenuShowsStatsUpdatesHotbarAndClothesAndIsRestored()
    {
        NewGame();
        Loot();
        // The Leggings show physic armor 6, and equipping them adds the LeggingsOutfit.
        Play("press Menu/Open Menu", "click Equipment", "press Inventory/Down", "press Inventory/Select");
        Assert.Equal("Leggings", Label("ItemName"));
        Assert.Equal("6", Label("ArmorPhysic"));
        Play("press Inventory/Select");
        Assert.Equal("Leggings", inventory.equipedLeggings.name);
        Assert.NotNull(GameObject.Find("LeggingsOutfit"));
        // The Hammer shows weapon physic 140. Equipped to the first right slot, it becomes hotbar
        // entry (1, 0) and current weapon 1, with (1, 1) left empty.
        Play("press Inventory/Left", "press Inventory/Select", "press Inventory/Select");
        Assert.Equal("Hammer", Label("ItemName"));
        Assert.Equal("140", Label("WeaponPhysic"));
        Play("press Inventory/Select");
        Inventory hotbar = Scenes.GamePlayer.GetComponent<Inventory>();
        Assert.Equal("Hammer", hotbar.GetHotBarWeapon(1, 0).name);
        Assert.Null(hotbar.GetHotBarWeapon(1, 1));
        Assert.Equal("Hammer", Scenes.GamePlayer.GetCurrentWeapons()[1].linkItem.itemName);
        // The saved Equipment now starts with the Hammer's id 2 and ends with the Leggings' 5.
        // After Reload, both the hammer and the outfit come back from it.
        Assert.Equal(new[] { 2, -1, -1, 3, 4, 5 }, Ids(Profil(1, "Equipment.txt")));
        Play("press Menu/Cancel", "click Resume");
        Reload();
        Assert.Equal("Hammer", inventory.equipedWeaponRight[0].name);
        Assert.Equal("Hammer", Scenes.GamePlayer.GetCurrentWeapons()[1].linkItem.itemName);
        Assert.NotNull(GameObject.Find("LeggingsOutfit"));
    }

    [Fact]
    public void AWeaponMovedToAnotherRightSlotLeavesTheOldOneEmpty()
    {
        NewGame();
        // The Hammer, chosen for the third right slot, moves there from its old slot, which
        // becomes null and saves as -1.
        Play("press Menu/Open Menu", "click Equipment", "press Inventory/Left", "press Inventory/Select",
            "press Inventory/Down", "press Inventory/Down", "press Inventory/Select", "press Inventory/Select");
        Assert.Equal(new[] { "Sword", null, "Hammer" }, inventory.equipedWeaponRight.Select(item => item?.name));
        Assert.Null(Scenes.GamePlayer.GetComponent<Inventory>().GetHotBarWeapon(1, 1));
        Assert.Equal(new[] { 1, -1, 2, 3, 4, -1 }, Ids(Profil(1, "Equipment.txt")));
    }

    [Fact]
    public void PauseAndTheInGameMenuStopInputOpenTheirPagesAndGoBackToTheTitle()
    {
        NewGame();
        PlayerInput input = Scenes.GamePlayer.GetComponent<PlayerInput>();
        // Pause shows PauseUI and keeps input off until PauseResume.
        Play("press Menu/Pause", "release Menu/Pause");
        Assert.NotNull(GameObject.Find("PauseUI"));
        Assert.False(input.inputIsActive);
        Play("click PauseResume");
        Assert.Null(GameObject.Find("PauseUI"));
        Assert.True(input.inputIsActive);
        // The in-game menu also stops input. Stats shows level 1, Options shows MasterVolume, and
        // Equipment leaves the inventory's own PlayerInput enabled.
        Play("press Menu/Open Menu", "click Stats");
        Assert.False(input.inputIsActive);
        Assert.Equal("1", Label("StatsLevel"));
        Play("press Menu/Cancel", "click Options");
        Assert.NotNull(GameObject.Find("MasterVolume"));
        Play("click OptionsBack", "click Equipment");
        Assert.NotNull(GameObject.Find("EquipRightHand"));
        Assert.True(inventory.GetComponent<PlayerInput>().enabled);
        // Title from the menu loads the scene named Menu.
        Play("press Menu/Cancel", "click Title", "wait 0.5");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}
