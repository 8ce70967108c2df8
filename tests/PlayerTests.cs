/*
 * Tests the player in a new game in slot 1: movement, stamina, health, healing, campfires,
 * levelling up, the HUD and weapon cycling. Most tests begin with NewGame and then reuse shared
 * steps. Fall drops the player into the valley, which halves health. Rest lights CampFire1 and
 * opens its rest menu, calling TextAnimEnd, StopInteractAnim, UICampFireEnter and EndLoad directly
 * between the Interact presses. Results are read from the Player, PlayerLV.instance, HUD labels
 * and the profile files.
 */
using System.IO;
using System.Threading.Tasks;
using Example;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : TestBase
{
    /// <summary>
    /// Read again on every access, so it always refers to the player in the scene the current test
    /// loaded.
    /// </summary>
    private Player player => Scenes.GamePlayer;

    /// <summary>
    /// Throws a NullReferenceException when the object is missing or inactive, because
    /// GameObject.Find then returns null.
    /// </summary>
    private static string Label(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

    /// <summary>A new game in slot 1, from the title menu.</summary>
    private void NewGame()
    {
        Start();
        Play("call Intro GoMenu", "wait 0.5", "click Play", "wait 1.5", "click NewGame", "wait 6");
    }

    /// <summary>Walks off the ground's edge (x = -40) into the valley 12 m below, and waits out the stun.</summary>
    private void Fall()
    {
        Play("press Player/Move -1,0", "wait 9");
    }

    /// <summary>Lights CampFire1, then rests there: the rest menu opens.</summary>
    private void Rest()
    {
        // The first Interact lights the fire and the second opens the rest menu. The calls between
        // them end the lighting sequence so that the second Interact is accepted.
        Play("enter Player CampFire1", "press Player/Interact", "call CampFire1 TextAnimEnd", "call Player StopInteractAnim",
            "press Player/Interact", "call CampFire1 UICampFireEnter", "call CampFire1 EndLoad");
    }

    [Fact]
    public void MoveSprintAndJumpSetTheVelocityAndStaminaAndAFallHurts()
    {
        NewGame();
        Rigidbody body = player.GetComponent<Rigidbody>();
        Play("press Player/Move 0,1");
        // Walking forward gives a z velocity of 10, checked to 2 decimal places.
        Assert.Equal(10f, body.velocity.z, 2);
        Play("hold Player/Sprint", "wait 0.1");
        Assert.True(body.velocity.z > 10f);
        // Stamina after a short sprint is kept so the jump's extra cost can be compared with it.
        float stamina = player.GetStaminaPourcentage();
        Assert.True(stamina < 1f);
        // Jump is both pressed and called directly. It gives an upward velocity above 8 and uses
        // more stamina.
        Play("release Player/Sprint", "release Player/Move", "press Player/Jump", "call Player Jump");
        Assert.True(body.velocity.y > 8f);
        Assert.True(player.GetStaminaPourcentage() < stamina);
        Play("wait 2");
        // Two seconds later the player is back at y = 0 with full health, so landing from a jump
        // costs nothing.
        Assert.Equal(0f, player.transform.position.y, 2);
        Assert.Equal(1f, player.GetHealthPourcentage());
        // A short Sprint press starts a roll, which EndRoll ends later. A weapon hit landing
        // during it leaves health full.
        Play("press Player/Sprint", "release Player/Sprint", "call Mob1 ActiveCollider", "enter Mob1Weapon Default");
        Assert.Equal(1f, player.GetHealthPourcentage());
        Play("exit Mob1Weapon Default", "call Player EndIFrame", "call Player EndRoll");
        Fall();
        // The 12 m drop to y = -12 halves health.
        Assert.Equal(-12f, player.transform.position.y, 2);
        Assert.Equal(0.5f, player.GetHealthPourcentage(), 2);
    }

    [Fact]
    public void UseObjectAndHealRestoreFiftyHealthForAPotion()
    {
        NewGame();
        Fall();
        Play("press Player/Use Object");
        Assert.NotNull(GameObject.Find("Stim(Clone)"));
        Play("call Player Heal", "call Player DropStim");
        // Fall leaves 135 of 270 health and Heal adds 50, so the ratio is 185/270, about 0.685.
        Assert.Equal((135f + 50f) / 270f, player.GetHealthPourcentage(), 3);
        // Using a stim spends a potion, and the HUD label follows the new count.
        Assert.Equal(2, player.GetComponent<Inventory>().GetNbrPotions());
        Assert.Equal("2", Label("PotionAmount"));
    }

    [Fact]
    public void ACampfireInReachShowsItsPromptAndInteractCallsIt()
    {
        NewGame();
        Play("enter Player CampFire1", "wait 0.1");
        Assert.Equal("Open Camp Fire", Label("InteractText"));
        Play("press Player/Interact");
        Assert.True(GameObject.Find("CampFire1").GetComponent<CampFire>().IsActivate);
        Play("exit Player CampFire1", "wait 0.1");
        // Leaving the trigger removes the prompt. Find gives null whether the prompt is destroyed
        // or inactive.
        Assert.Null(GameObject.Find("InteractPrompt"));
    }

    [Fact]
    public void TheFirstInteractLightsTheCampfireAndTheNextRestsThere()
    {
        NewGame();
        Fall();
        Play("press Player/Use Object", "call Player Heal", "call Player DropStim");
        Play("enter Player CampFire1", "press Player/Interact");
        Assert.True(GameObject.Find("CampFire1").GetComponentInChildren<Light>().enabled);
        // Lighting writes three files: the list of lit campfire names, their count, and the last
        // campfire's name as a quoted JSON string.
        Assert.Equal(new[] { "CampFire1" }, JArray.Parse(File.ReadAllText(Profil(1, "Campfire.txt"))).ToObject<string[]>());
        Assert.Equal("1", File.ReadAllText(Profil(1, "NbCampfire.txt")).Trim());
        Assert.Equal("\"CampFire1\"", File.ReadAllText(Profil(1, "LastCampfire.txt")).Trim());
        Play("call CampFire1 TextAnimEnd", "call Player StopInteractAnim", "press Player/Interact", "call CampFire1 UICampFireEnter", "call CampFire1 EndLoad");
        // Resting refills health and brings the potions back to 3, then shows the Upgrade button.
        Assert.Equal(1f, player.GetHealthPourcentage());
        Assert.Equal(3, player.GetComponent<Inventory>().GetNbrPotions());
        Assert.NotNull(GameObject.Find("Upgrade"));
    }

    [Fact]
    public void ALevelUpAtACampfireIsSavedAndShownOnTheStatsPage()
    {
        NewGame();
        Rest();
        // 10 money pays for one Vitality point costing 2. RemoveVitality refunds it while the
        // point is still pending.
        Play("call PlayerLV GiveMoneyPlayer 10");
        Play("click Upgrade", "click AddVitality");
        Assert.Equal(8, PlayerLV.instance.money);
        Play("click RemoveVitality");
        Assert.Equal(10, PlayerLV.instance.money);
        // Confirm then Accept commits the point and writes the save: level 2, vitality 11, money
        // 8.
        Play("click AddVitality", "click Confirm", "click Accept");
        JObject save = JObject.Parse(File.ReadAllText(Profil(1, "PlayerData.txt")));
        Assert.Equal(2, (int)save["lv"]);
        Assert.Equal(11, (int)save["vitality"]);
        Assert.Equal(8, (int)save["money"]);
        Play("click Back", "click Leave", "press Menu/Open Menu", "click Stats");
        Assert.Equal("2", Label("StatsLevel"));
        // After one Vitality point, max life shows 287 rather than the 270 of a new game.
        Assert.Equal("287", Label("StatsMaxLife"));
        Assert.Equal("95", Label("StatsMaxMana"));
        Assert.Equal("125", Label("StatsMaxStamina"));
    }

    [Fact]
    public void TheHudFollowsHealthStaminaAndSouls()
    {
        NewGame();
        Play("press Player/Jump", "call Player Jump");
        // The stamina bar fill follows the jump's cost. A new game starts with 0 souls and 5 ammo.
        Assert.True(GameObject.Find("StaminaBar").GetComponent<Image>().fillAmount < 1f);
        Assert.Equal("0", Label("SoulsAmount"));
        Assert.Equal("5", Label("AmmoAmount"));
        Fall();
        // After the fall, the health bar fill matches half health.
        Assert.Equal(0.5f, GameObject.Find("HealthBar").GetComponent<Image>().fillAmount, 2);
        Play("call PlayerLV GiveMoneyPlayer 25");
        Assert.Equal("25", Label("SoulsAmount"));
    }

    [Fact]
    public void LevelUpNeedsMoneyAndUndoesOnlyPendingPoints()
    {
        NewGame();
        Rest();
        Play("click Upgrade", "click AddVitality");
        // Without money the point is refused: vitality stays 10 and Confirm never appears.
        Assert.Equal(10, PlayerLV.instance.GetLvPower(PlayerLV.Power.Vitality));
        Assert.Null(GameObject.Find("Confirm"));
        Play("call PlayerLV GiveMoneyPlayer 10");
        Play("click RemoveVitality");
        // The refused add left nothing pending, so RemoveVitality changes neither vitality nor the
        // money just given.
        Assert.Equal(10, PlayerLV.instance.GetLvPower(PlayerLV.Power.Vitality));
        Assert.Equal(10, PlayerLV.instance.money);
        // After Accept the point is committed, so the last RemoveVitality cannot undo it.
        Play("click AddVitality", "click Confirm", "click Accept", "click RemoveVitality");
        Assert.Equal(11, PlayerLV.instance.GetLvPower(PlayerLV.Power.Vitality));
        Assert.Equal(8, PlayerLV.instance.money);
    }

    [Fact]
    public void CyclingARightHotbarWithNoWeaponLeavesTheHandEmpty()
    {
        NewGame();
        // Puts an array of three empty weapons in hotbar 1, the right-hand one cycled below.
        player.GetComponent<Inventory>().ChangeWeaponToHotBar(new Weapon[3], 1);
        // The step runs on a task with a 10 s limit, so a cycle that never finds a weapon fails
        // the test instead of hanging it.
        Assert.True(Task.Run(() => Play("press Player/Cycle R Weapon")).Wait(10000));
        Assert.Null(player.GetCurrentWeapons()[1]);
    }

    [Fact]
    public void PointsPendingOnIntelligenceAloneKeepConfirmAndOpenItFromTheKeys()
    {
        NewGame();
        Rest();
        Play("call PlayerLV GiveMoneyPlayer 100", "click Upgrade", "press LevelUp/Vertical -1", "click AddIntelligence",
            "click AddIntelligence", "click RemoveIntelligence");
        // Two points added and one removed leave one pending, which keeps Confirm shown. Enter on
        // the LevelUp map then opens ConfirmBox.
        Assert.NotNull(GameObject.Find("Confirm"));
        Play("press LevelUp/Enter");
        Assert.NotNull(GameObject.Find("ConfirmBox"));
    }

    [Fact]
    public void InteractIsIgnoredWhileThePlayerCannotInteract()
    {
        NewGame();
        // While the stim is out, Interact neither lights the campfire nor shows its prompt. After
        // DropStim the next Interact works.
        Play("press Player/Use Object", "enter Player CampFire1", "press Player/Interact");
        Assert.False(GameObject.Find("CampFire1").GetComponent<CampFire>().IsActivate);
        Assert.Null(GameObject.Find("InteractPrompt"));
        Play("call Player DropStim", "press Player/Interact");
        Assert.True(GameObject.Find("CampFire1").GetComponent<CampFire>().IsActivate);
    }
}
