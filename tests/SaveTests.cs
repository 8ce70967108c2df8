/*
 * Tests SaveManager and PlayerLV directly, without loading scenes. Managers creates GameEvent,
 * SaveManager and PlayerLV, runs one 0.02 s frame, then selects profile 1 so every later call
 * reads and writes that profile's files. Tests check the JSON files on disk and what the load
 * methods rebuild from them. Engine.Reset followed by a new Managers call gives fresh components
 * that can only learn values from those files.
 */
using System.Collections.Generic;
using System.IO;
using Example;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : TestBase
{
    private (SaveManager, PlayerLV) Managers()
    {
        Make<GameEvent>();
        var save = Make<SaveManager>();
        var lv = Make<PlayerLV>();
        // The frame runs before SetProfil(1), so profile 1 is selected only after the components'
        // first frame.
        Engine.Frame(0.02f);
        save.SetProfil(1);
        return (save, lv);
    }

    [Fact]
    public void NewProfileIsWrittenThenRestored()
    {
        var (_, lv) = Managers();
        // With no file present, LoadSave writes a fresh profile: level 1, needCost 2, strength 10.
        lv.LoadSave();
        JObject data = JObject.Parse(File.ReadAllText(Profil(1, "PlayerData.txt")));
        Assert.Equal(1, (int)data["lv"]);
        Assert.Equal(2, (int)data["needCost"]);
        Assert.Equal(10, (int)data["strength"]);

        lv.GiveMoneyPlayer(100);
        // A committed Strength raise costs the needCost of 2, so the 100 money becomes 98 once
        // reloaded.
        lv.SetLv((int)PlayerLV.Power.Strength, true);
        lv.Save();

        Engine.Reset();
        (_, lv) = Managers();
        lv.LoadSave();
        Assert.Equal(2, lv.GetBasicStatsPlayer(0));
        Assert.Equal(98, lv.money);
        Assert.Equal(11, lv.GetLvPower(PlayerLV.Power.Strength));
    }

    [Fact]
    public void LevelUpCostsAndOnlyPendingRaisesUndo()
    {
        var (_, lv) = Managers();
        lv.LoadSave();
        // With no money the raise is refused, and vitality stays at 10.
        lv.SetLv(0, true);
        Assert.Equal(10, lv.GetLvPower(PlayerLV.Power.Vitality));

        lv.GiveMoneyPlayer(200);
        // GetBasicStatsPlayer(2) tracks the cost of the next raise. It starts at 2, becomes 42
        // after the first raise and 122 after the second, so money is 200 - 2 - 42 = 156.
        lv.SetLv(0, true);
        lv.SetLv(3, true);
        Assert.Equal(3, lv.GetBasicStatsPlayer(0));
        Assert.Equal(122, lv.GetBasicStatsPlayer(2));
        Assert.Equal(200 - 2 - 42, lv.money);

        // GiveMoney(index) undoes a pending raise on that power. Index 1 has none, so nothing
        // changes. Index 3 refunds 42 (156 to 198) and the cost drops back to 42. Index 0 then
        // refunds 2, giving level 1, cost 2 and money 200.
        lv.GiveMoney(1);
        Assert.Equal(3, lv.GetBasicStatsPlayer(0));
        lv.GiveMoney(3);
        Assert.Equal(10, lv.GetLvPower(PlayerLV.Power.Strength));
        Assert.Equal(42, lv.GetBasicStatsPlayer(2));
        Assert.Equal(198, lv.money);
        lv.GiveMoney(0);
        Assert.Equal(1, lv.GetBasicStatsPlayer(0));
        Assert.Equal(2, lv.GetBasicStatsPlayer(2));
        Assert.Equal(200, lv.money);
    }

    private static Equipment Item(int id)
    {
        var equipment = Make<Equipment>(false);
        // The saved id comes from linkItem.itemId.
        equipment.linkItem = new Item { itemId = id, itemName = "Item" + id };
        return equipment;
    }

    [Fact]
    public void EquipmentSlotsKeepEmptyAndUnknownIds()
    {
        var (save, _) = Managers();
        Equipment sword = Item(1), hammer = Item(2);
        // An empty slot is written as -1, so the saved array keeps the list's length and order.
        save.SaveEquipment(new List<Equipment> { sword, null, hammer });
        Assert.Equal(new[] { 1, -1, 2 }, JArray.Parse(File.ReadAllText(Profil(1, "Equipment.txt"))).ToObject<int[]>());
        // Loading matches each id against the given list. Id 1 is found, -1 stays null, and id 2
        // is not in the list, so it also loads as null.
        Assert.Equal(new[] { sword, null, null }, save.LoadEquipment(new List<Equipment> { sword }));
    }

    [Fact]
    public void UniqueDoorsAreListedEachTimeSaved()
    {
        var (save, _) = Managers();
        // Set writes the doorName member by name and returns the component, which allows chaining.
        DoorAnimLock gate = Make<DoorAnimLock>(false).Set("doorName", "Gate");
        DoorAnimLock other = Make<DoorAnimLock>(false).Set("doorName", "Other");
        Assert.False(save.LoadUniqueDoor(gate));
        save.SaveUniqueDoor(gate);
        // Saving the same door twice appends it twice, so the count file counts entries, not
        // distinct doors.
        save.SaveUniqueDoor(gate);
        Assert.Equal(new[] { "Gate", "Gate" }, JArray.Parse(File.ReadAllText(Profil(1, "DoorUnique.txt"))).ToObject<string[]>());
        Assert.Equal(2, int.Parse(File.ReadAllText(Profil(1, "NbDoorUnique.txt"))));
        Assert.True(save.LoadUniqueDoor(gate));
        Assert.False(save.LoadUniqueDoor(other));
    }

    [Fact]
    public void DropPositionIsSavedLoadedAndErased()
    {
        var (save, _) = Managers();
        var drop = Make<DropManager>(false);
        var souls = new GameObject("Drop");
        souls.transform.position = new Vector3(1, 2, 3);
        drop.list = new List<GameObject> { souls };
        // DropIsExisted reports whether a drop is recorded for the profile.
        save.SaveDrop(drop);
        Assert.True(save.DropIsExisted());
        souls.transform.position = Vector3.zero;
        // LoadDrop moves the list's object back to the saved position, replacing the zero set just
        // before.
        save.LoadDrop(drop);
        Assert.Equal(new Vector3(1, 2, 3), souls.transform.position);
        save.EraseDrop(drop);
        Assert.False(save.DropIsExisted());
    }

    [Fact]
    public void NpcProgressStartsAtOneAndIsKept()
    {
        var (save, _) = Managers();
        // An NPC with nothing saved reads as chapter 1.
        Assert.Equal(1, save.LoadPnj("Guide"));
        save.SavePnj("Guide", 3);
        Assert.Equal(3, save.LoadPnj("Guide"));
    }
}
