/*
 * Plays fight scenarios end to end. Each test starts a new game through the title menu, then feeds
 * Play lines that press inputs, click buttons, wait, call methods on named objects and report
 * trigger enters and exits. It then asserts on mobs, the player, the boss and the save files named
 * by Profil(1, …). Expected damage is not hard-coded: it is recomputed through PlayerLV and
 * statsLv from the same weapon and enemy defence. NewGame, Swing and Rest are the shared
 * sequences, and their lines keep their order because later lines rely on the state earlier ones
 * set.
 */
using System.IO;
using Cinemachine;
using Example;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class FightTests : TestBase
{
    /// <summary>
    /// Read again on every use, so it gives whatever player Scenes holds at that moment, including
    /// after a reload.
    /// </summary>
    private Player player => Scenes.GamePlayer;

    /// <summary>
    /// GameObject.Find only sees active objects, and a missing name makes GetComponent run on null
    /// and throw. That is why absence is checked with GameObject.Find directly.
    /// </summary>
    private static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    private static string Label(string name) => Find<TMP_Text>(name).text;

    /// <summary>
    /// Every test begins here, so each runs from a fresh game started through the title menu rather
    /// than from an existing save.
    /// </summary>
    private void NewGame()
    {
        Start();
        Play("call Intro GoMenu", "wait 0.5", "click Play", "wait 1.5", "click NewGame", "wait 6");
    }

    /// <summary>A sword swing (light, or heavy released on the given clip) whose hitbox meets the enemy twice.</summary>
    private void Swing(string enemy, string heavyClip = null)
    {
        // A heavy swing holds Heavy Attack across the clip line naming heavyClip, so the release
        // falls on that Player clip; the 2 is passed as it stands. With heavyClip null, a plain
        // light attack is pressed instead.
        Play(heavyClip == null ? new[] { "press Player/Attack" }
            : new[] { "press Player/Heavy Attack", "clip Player 2 " + heavyClip, "release Player/Heavy Attack" });
        // The sword's hitbox enters and leaves the enemy twice in one swing. The tests expect a
        // single hit's damage, so the second contact must count for nothing before the hitboxes
        // are disabled and EndAttack runs.
        Play("call Player EnableWeaponsHitboxes", "enter Sword(Clone) " + enemy, "exit Sword(Clone) " + enemy,
            "enter Sword(Clone) " + enemy, "exit Sword(Clone) " + enemy, "call Player DisableWeaponsHitboxes", "call Player EndAttack");
    }

    /// <summary>
    /// Uses the same PlayerLV formula as the game, with the enemy's defence from its statsLv.
    /// Charge only counts for heavy hits: a light hit always passes 0 whatever charge holds.
    /// </summary>
    private int Damage(string weapon, string enemy, bool heavy = false, float charge = 1f)
    {
        return PlayerLV.instance.GetDamageWeapon(Find<Weapon>(weapon), Find<statsLv>(enemy).GetDefence(), heavy, heavy ? charge : 0f);
    }

    /// <summary>
    /// The first Interact lights CampFire1 with its text animation and the second opens the
    /// campfire menu. Callers then click Leave or stay in the menu.
    /// </summary>
    private void Rest()
    {
        Play("enter Player CampFire1", "press Player/Interact", "call CampFire1 TextAnimEnd", "call Player StopInteractAnim",
            "press Player/Interact", "call CampFire1 UICampFireEnter", "call CampFire1 EndLoad");
    }

    [Fact]
    public void LightAndHeavyAttacksHitAMobOncePerSwing()
    {
        NewGame();
        MobBase mob = Find<MobBase>("Mob1");
        int life = mob.life;
        Swing("Mob1");
        // Two contacts in one light swing still cost exactly one hit.
        Assert.Equal(life - Damage("Sword(Clone)", "Mob1"), mob.life);
        Assert.True(Find<Animator>("Mob1").IsTriggerSet("Hit"));
        Assert.NotNull(GameObject.Find("Mob1Bar"));
        Swing("Mob1", "HAttack");
        // The heavy swing released on HAttack adds one heavy hit at full charge, the default
        // charge of Damage.
        Assert.Equal(life - Damage("Sword(Clone)", "Mob1") - Damage("Sword(Clone)", "Mob1", true), mob.life);
        // Layer 2's normalized time at release sets the charge. The test expects 0.1 to count as
        // charge 0.25 and 0.9 as full charge, both checked on Mob2 below.
        Find<Animator>("Player").SetNormalizedTime(2, 0.1f);
        Swing("Mob2", "HAttackCharge");
        Find<Animator>("Player").SetNormalizedTime(2, 0.9f);
        Swing("Mob2", "HAttackCharge");
        MobBase other = Find<MobBase>("Mob2");
        Assert.Equal(other.GetMaxLife() - Damage("Sword(Clone)", "Mob2", true, 0.25f) - Damage("Sword(Clone)", "Mob2", true), other.life);
    }

    [Fact]
    public void TheRevolverShootsTheFirstMobInLine()
    {
        NewGame();
        MobBase mob = Find<MobBase>("Mob1");
        int life = mob.life;
        // One shot leaves the revolver with 4 rounds, also shown in AmmoAmount. SpawnedMob keeps
        // full life because only the first mob on the line is hit.
        Play("press Player/Shoot", "call Player Shoot", "call Player EndShooting");
        Assert.Equal(life - Damage("Revolver(Clone)", "Mob1"), mob.life);
        Assert.Equal(4, player.GetComponentInChildren<Revolver>().Ammo);
        Assert.Equal("4", Label("AmmoAmount"));
        Assert.Equal(Find<MobBase>("SpawnedMob(Clone)").GetMaxLife(), Find<MobBase>("SpawnedMob(Clone)").life);
    }

    [Fact]
    public void AWallBeforeTheMobStopsTheShot()
    {
        NewGame();
        // The box's position z 80 plus its centre z -40 puts the wall at z 40, 1 unit thick, 10
        // wide and 4 high, centred 1 up. That places it across the line of fire short of Mob1,
        // whose home is z 45.
        BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
        wall.transform.position = new Vector3(0f, 0f, 80f);
        wall.center = new Vector3(0f, 1f, -40f);
        wall.size = new Vector3(10f, 4f, 1f);
        int life = Find<MobBase>("Mob1").life;
        Play("press Player/Shoot", "call Player Shoot", "call Player EndShooting");
        Assert.Equal(life, Find<MobBase>("Mob1").life);
    }

    [Fact]
    public void ResetAxisLocksTheMobNearestTheCentreAndTheStickSwitches()
    {
        NewGame();
        CinemachineVirtualCamera lockCam = Find<CinemachineVirtualCamera>("LockCam");
        // Walking forward for 2.8 seconds brings Mob1 into lock range. Reset Axis then locks it,
        // raising LockCam to priority 1 and showing its bar and the LockMarker.
        Play("press Player/Move 0,1", "wait 2.8", "release Player/Move", "press Camera/Reset Axis", "release Camera/Reset Axis");
        Assert.Same(GameObject.Find("Mob1LookAt").transform, player.Target);
        Assert.Equal(1, lockCam.Priority);
        Assert.NotNull(GameObject.Find("Mob1Bar"));
        Assert.NotNull(GameObject.Find("LockMarker"));
        // Pushing the look stick right moves the lock to Mob2, and Mob1's bar leaves with the old
        // lock.
        Play("wait 0.3", "press Camera/Look / Switch Target 1,0", "release Camera/Look / Switch Target");
        Assert.Same(GameObject.Find("Mob2LookAt").transform, player.Target);
        Assert.Null(GameObject.Find("Mob1Bar"));
    }

    [Fact]
    public void TheLockIsLostASecondOutOfRange()
    {
        NewGame();
        Play("press Player/Move 0,1", "wait 2.8", "release Player/Move", "press Camera/Reset Axis", "release Camera/Reset Axis");
        Play("wait 0.3", "press Camera/Look / Switch Target 1,0", "release Camera/Look / Switch Target");
        // While backing off, the lock still holds 0.5 seconds in, and by 2 seconds it is gone with
        // LockCam back at 0.
        Play("press Player/Move 0,-1", "wait 0.5");
        Assert.NotNull(player.Target);
        Play("wait 1.5");
        Assert.Null(player.Target);
        Assert.Equal(0, Find<CinemachineVirtualCamera>("LockCam").Priority);
    }

    [Fact]
    public void AHitStunsThePlayerAndEachDeathDropsTheSoulsAndReloadsAtTheLastCampfire()
    {
        NewGame();
        // Lighting CampFire1 makes it the place deaths reload at; the player leaves without
        // resting.
        Play("enter Player CampFire1", "press Player/Interact", "call CampFire1 TextAnimEnd", "call Player StopInteractAnim", "exit Player CampFire1");
        Play("call PlayerLV GiveMoneyPlayer 40", "call Mob1 ActiveCollider", "enter Mob1Weapon Default");
        // Expected health is (270 - hit) / 270 to 3 places, with 270 the maximum this test
        // assumes. For example, a hit of 27 would give 0.9.
        int hit = (int)Find<statsLv>("Mob1").PhysicAttack(PlayerLV.instance.GetDefencePhysical());
        Assert.Equal((270f - hit) / 270f, player.GetHealthPourcentage(), 3);
        // A hit stuns the player by switching player input off.
        Assert.False(player.GetComponent<UnityEngine.InputSystem.PlayerInput>().inputIsActive);
        // EnableInputs ends the stun before the void box kills the player.
        Play("exit Mob1Weapon Default", "call Player EnableInputs", "enter Player VoidKillerBox", "call Player SendDeathEvent");
        Assert.True(player.IsDead());
        // Just after death, the dissolve shader's _Cutoff_Height lies between 0.5 and 0.99: the
        // fade has begun but not finished.
        Assert.InRange(player.GetComponent<PlayerDeathShaders>().Get<Material[]>("materials")[0].GetFloat("_Cutoff_Height"), 0.5f, 0.99f);
        Assert.NotNull(GameObject.Find("DeathScreen"));
        // The 40 carried is taken and saved as moneyLost, with the drop position saved beside it.
        Assert.Equal(0, PlayerLV.instance.money);
        Assert.Equal(40, (int)JObject.Parse(File.ReadAllText(Profil(1, "PlayerData.txt")))["moneyLost"]);
        Assert.True(File.Exists(Profil(1, "DropPos.txt")));
        // The player is still dead at 5.5 seconds and alive by 8, back at CampFire1's spawn point
        // (6, 0, 4).
        Play("wait 5.5");
        Assert.True(player.IsDead());
        Play("wait 2.5");
        Assert.False(player.IsDead());
        Assert.Equal(new Vector3(6f, 0f, 4f), player.transform.position);
        // A second death carrying 25 reloads at the same campfire. Picking up the drop then gives
        // 25, not 65, so the first death's 40 is lost, and the drop file is removed.
        Play("call PlayerLV GiveMoneyPlayer 25", "enter Player VoidKillerBox", "call Player SendDeathEvent", "wait 8");
        Assert.False(player.IsDead());
        Assert.Equal(new Vector3(6f, 0f, 4f), player.transform.position);
        Assert.Equal(0, PlayerLV.instance.money);
        Play("enter Player Drop(Clone)", "press Player/Interact");
        Assert.Equal(25, PlayerLV.instance.money);
        Assert.False(File.Exists(Profil(1, "DropPos.txt")));
    }

    [Fact]
    public void AStunEndedByItsAnimationLeavesTheNextOneItsFullTime()
    {
        NewGame();
        PlayerInput input = player.GetComponent<PlayerInput>();
        // EnableInputs ends the first stun after 1.5 seconds, standing in for the end of its
        // animation.
        Play("call Mob1 ActiveCollider", "enter Mob1Weapon Default", "wait 1.5", "exit Mob1Weapon Default", "call Player EnableInputs");
        Assert.True(input.inputIsActive);
        // The second hit must stun for its own full time: input is still off after 1 second and
        // back on by 2.2.
        Play("call Mob1 ActiveCollider", "enter Mob1Weapon Default", "wait 1");
        Assert.False(input.inputIsActive);
        Play("wait 1.2");
        Assert.True(input.inputIsActive);
    }

    [Fact]
    public void AMobSpotsChasesAndAttacksDiesPaysAndComesBackAfterARest()
    {
        NewGame();
        MobBase mob = Find<MobBase>("Mob1");
        // Walking for 2.5 seconds brings the player into Mob1's detection.
        Play("press Player/Move 0,1", "wait 2.5", "release Player/Move");
        Assert.True(mob.playerIsDetected);
        // Five seconds later, the mob has closed to within 1.5 units and set its Attack trigger.
        Play("wait 5");
        Assert.True(Vector3.Distance(mob.transform.position, player.transform.position) <= 1.5f);
        Assert.True(mob.anim.IsTriggerSet("Attack"));
        // The trigger is cleared by hand; it not being set again within 0.5 seconds shows the mob
        // does not attack again at once.
        mob.anim.ResetTrigger("Attack");
        Play("wait 0.5");
        Assert.False(mob.anim.IsTriggerSet("Attack"));
        // Two heavy swings kill Mob1 and pay 100.
        Swing("Mob1", "HAttack");
        Swing("Mob1", "HAttack");
        Assert.True(mob.dead);
        Assert.Equal(100, PlayerLV.instance.money);
        // Five seconds after death, the mob is deactivated. A rest brings it back at full life at
        // its home (0, 0, 45).
        Play("wait 5");
        Assert.False(mob.gameObject.activeSelf);
        Rest();
        Assert.True(mob.gameObject.activeSelf);
        Assert.Equal(mob.GetMaxLife(), mob.life);
        Assert.Equal(new Vector3(0f, 0f, 45f), mob.transform.position);
    }

    [Fact]
    public void TheDogsHowlSendsTheMobsAfterThePlayerAndItBites()
    {
        NewGame();
        MobBase mob = Find<MobBase>("Mob1");
        Rest();
        // This path from the campfire ends where the Dog is in its Howler role and Mob1 has
        // detected the player.
        Play("click Leave", "press Player/Move 0,1", "wait 1.2", "press Player/Move -1,0", "wait 2", "release Player/Move");
        Assert.Equal(Dog.Actionning.Howler, Find<Dog>("Dog").action);
        Assert.True(mob.playerIsDetected);
        // With the Dog's animation events called by hand, the howl must bring Mob1 more than 20
        // units nearer within 7 seconds.
        Play("call Dog HowerActivacte", "call Dog PlayHowl");
        float distance = Vector3.Distance(mob.transform.position, player.transform.position);
        Play("call Dog HowerDesactived", "wait 7");
        Assert.True(Vector3.Distance(mob.transform.position, player.transform.position) < distance - 20f);
        // The Dog then attacks, and its jaw hitting the player lowers health below full.
        Assert.True(Find<Animator>("Dog").IsTriggerSet("Attack"));
        Play("call Dog ActiveCollider", "enter DogJaw Default");
        Assert.True(player.GetHealthPourcentage() < 1f);
        Play("exit DogJaw Default", "call Player EnableInputs");
        // Resting clears detection, and a new howl alone detects the player again.
        Rest();
        Assert.False(mob.playerIsDetected);
        Play("call Dog HowerActivacte");
        Assert.True(mob.playerIsDetected);
    }

    [Fact]
    public void TheBossFightsBehindItsFogDoorAndStaysBeatenAfterAReload()
    {
        NewGame();
        // Walking back for 8.6 seconds reaches the fog door, and interacting starts the fight
        // under the name Oswald.
        Play("press Player/Move 0,-1", "wait 8.6", "release Player/Move", "enter Player BossFogDoor", "press Player/Interact", "wait 1.5");
        Boss boss = Find<Boss>("Boss");
        Assert.True(boss.isDetected);
        Assert.Equal("Oswald", Label("BossName"));
        Play("wait 3");
        Assert.True(Vector3.Distance(boss.transform.position, player.transform.position) <= 4f);
        // Two swings bring the boss to ChangeState. Protect, Init2ndPhase and Protect, called in
        // that order, then enter phase 2.
        Swing("Boss");
        Swing("Boss");
        Assert.True(Find<Animator>("Boss").GetBool("ChangeState"));
        Play("call Boss Protect", "call Boss Init2ndPhase", "call Boss Protect");
        Assert.Equal(2, boss.bossPhase);
        // One more swing ends the fight: the Oswald file records the kill and the boss bar panel
        // goes.
        Swing("Boss");
        Assert.True(File.Exists(Profil(1, "Oswald.txt")));
        Assert.Null(GameObject.Find("BossBarPanel"));
        // The boss lingers through the victory text. After returning to the title and loading slot
        // 1, the boss, its fog and its door are gone and BossCampFire is present.
        Play("call Boss VictoryText", "wait 7");
        Assert.NotNull(GameObject.Find("Boss"));
        Play("wait 6.5", "click Play", "wait 1.5", "click 1", "wait 6");
        Assert.Null(GameObject.Find("Boss"));
        Assert.Null(GameObject.Find("BossFog"));
        Assert.Null(GameObject.Find("BossFogDoor"));
        Assert.NotNull(GameObject.Find("BossCampFire"));
    }

    [Fact]
    public void ABossReloadedAtARestFightsPhaseOneAgain()
    {
        NewGame();
        Play("press Player/Move 0,-1", "wait 8.6", "release Player/Move", "enter Player BossFogDoor", "press Player/Interact", "wait 4.5");
        Boss boss = Find<Boss>("Boss");
        Swing("Boss");
        Swing("Boss");
        // Leaving in phase 2 and resting restores phase 1. The first torso collider is on and the
        // second off, BossLookAt is the look-at centre again, and two swings once more reach
        // ChangeState.
        Play("call Boss Protect", "call Boss Init2ndPhase", "call Boss Protect", "exit Player BossFogDoor");
        Rest();
        Play("click Leave");
        Assert.Equal(1, boss.bossPhase);
        Assert.True(Find<BoxCollider>("BossTorso").enabled);
        Assert.False(Find<BoxCollider>("BossTorso2").enabled);
        Assert.Same(GameObject.Find("BossLookAt").transform, boss.GetComponent<EnemyLookAtCenter>().GetLookAtCenter());
        Swing("Boss");
        Swing("Boss");
        Assert.True(Find<Animator>("Boss").GetBool("ChangeState"));
    }

    [Fact]
    public void DamageHasAFloorOfTen()
    {
        NewGame();
        // Against defence 1000, a light swing still costs 10, and PhysicAttack(1000) returns 10.
        Find<statsLv>("Mob1").defence = 1000;
        int life = Find<MobBase>("Mob1").life;
        Swing("Mob1");
        Assert.Equal(life - 10, Find<MobBase>("Mob1").life);
        Assert.Equal(10, Find<statsLv>("Mob1").PhysicAttack(1000));
        statsLv stats = Find<statsLv>("Mob2");
        stats.damageSpecial = 100;
        // Start runs again after damageSpecial is set, and SpecialAttack is checked only after it:
        // 92 against defence 10 and 20 against 1000.
        stats.Start();
        Assert.Equal(92, stats.SpecialAttack(10));
        Assert.Equal(20, stats.SpecialAttack(1000));
    }

    [Fact]
    public void AShotPassesThroughADeadMob()
    {
        NewGame();
        // Mob1 is killed first, so the shot must pass on to SpawnedMob and leave Mob1 at 0.
        Swing("Mob1", "HAttack");
        Swing("Mob1", "HAttack");
        MobBase spawned = Find<MobBase>("SpawnedMob(Clone)");
        Play("press Player/Shoot", "call Player Shoot", "call Player EndShooting");
        Assert.Equal(0, Find<MobBase>("Mob1").life);
        Assert.Equal(spawned.GetMaxLife() - Damage("Revolver(Clone)", "SpawnedMob(Clone)"), spawned.life);
    }
}
