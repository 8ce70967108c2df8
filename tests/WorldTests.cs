/*
 * Tests world objects in a new game or a reloaded slot 1: ladders, the one-time door and its saved
 * state, the swing door, NPC dialogue chapters, building spawning, distance-based light shadows
 * and FMOD playback. Dialogues writes the Guide's text files under dir before the host starts.
 * Talk presses Interact once and returns the shown line, or null when no dialogue panel is found.
 * Event reads the recorded state of an FMOD_Event's instance, so tests can check start counts,
 * parameters, paths, attachment and playback.
 */
using System.Collections.Generic;
using System.IO;
using Example;
using FMOD.Studio;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.HighDefinition;
using Xunit;

public class WorldTests : TestBase
{
    private Player player => Scenes.GamePlayer;

    private static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// The recorded state exposes StartCount, Parameters, PlaybackState, AttachedTransform, Path
    /// and Released.
    /// </summary>
    private static EventInstanceState Event(FMOD_Event sound) => sound.EventInstance.Data;

    private void NewGame()
    {
        Start();
        Play("call Intro GoMenu", "wait 0.5", "click Play", "wait 1.5", "click NewGame", "wait 6");
    }

    private void LoadSlot1()
    {
        Start();
        Play("call Intro GoMenu", "wait 0.5", "click Play", "wait 1.5", "click 1", "wait 6");
    }

    /// <summary>Writes the Guide's dialogue files: chapter 1 has two lines, chapter 2 one.</summary>
    private void Dialogues()
    {
        foreach ((string file, string text) in new[] { ("Dialog1/1.txt", "Hello"), ("Dialog1/2.txt", "The bridge is out"), ("Dialog2/1.txt", "Back again?") })
        {
            string path = Path.Combine(dir, "Dialog", "Guide", file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }
    }

    private string Talk()
    {
        Play("press Player/Interact");
        GameObject panel = Find("DialogPanel");
        // Null means the conversation has ended or no panel opened.
        return panel == null ? null : panel.GetComponentInChildren<TMP_Text>().text;
    }

    [Fact]
    public void InteractPutsThePlayerOnTheLadderMoveClimbsAndTheTopExitPutsHimOnTheLedge()
    {
        NewGame();
        // Interact inside the bottom trigger mounts the ladder at a fixed spot, and LadderBottom
        // is hidden during the climb.
        Play("enter Player LadderBottom", "press Player/Interact", "exit Player LadderBottom", "wait 0.5");
        Assert.True(player.Get<bool>("m_isOnLadder"));
        Assert.Equal(new Vector3(-10f, 0.2f, 39.5f), player.transform.position);
        Assert.Null(Find("LadderBottom"));
        Play("press Player/Move 0,1", "wait 1");
        Assert.True(player.transform.position.y > 4.5f);
        // Reaching the top exit dismounts onto the ledge at y = 5 and z about 41, and LadderBottom
        // comes back.
        Play("enter Player LadderTopExit", "release Player/Move", "wait 1");
        Assert.False(player.Get<bool>("m_isOnLadder"));
        Assert.Equal(5f, player.transform.position.y, 2);
        Assert.Equal(41f, player.transform.position.z, 0);
        Assert.NotNull(Find("LadderBottom"));
    }

    [Fact]
    public void OnlyTheFrontOfTheOneTimeDoorOpensItAndTheSaveKeepsItOpen()
    {
        NewGame();
        // Interact from the back side opens nothing and writes no DoorUnique.txt.
        Play("enter Player UniqueDoorBack", "press Player/Interact");
        Assert.False(File.Exists(Profil(1, "DoorUnique.txt")));
        Play("exit Player UniqueDoorBack", "enter Player UniqueDoorFront", "press Player/Interact");
        Assert.Equal(new[] { "UniqueDoor" }, JArray.Parse(File.ReadAllText(Profil(1, "DoorUnique.txt"))).ToObject<string[]>());
        Assert.All(Find("UniqueDoor").GetComponentsInChildren<BoxCollider>(), box => Assert.False(box.enabled));
        // Opening from the front plays the front collider's FMOD event exactly once.
        Assert.True(Event(Find("UniqueDoorFront").GetComponent<UniqueDoorCollider>().Get<FMOD_Event>("fMOD_Event")).StartCount == 1);
        Play("exit Player UniqueDoorFront", "wait 6");
        Assert.True(Find("UniqueDoor").GetComponent<Animator>().IsTriggerSet("Open"));
        // UnLockPlayer and StopInteractAnim together give input back to the player.
        Play("call UniqueDoor UnLockPlayer", "call Player StopInteractAnim");
        Assert.True(player.GetComponent<UnityEngine.InputSystem.PlayerInput>().inputIsActive);

        // Reloading slot 1 rebuilds the door already open: animator off, Door at yaw 270 and every
        // box collider off.
        LoadSlot1();
        GameObject door = Find("UniqueDoor");
        Assert.False(door.GetComponent<Animator>().enabled);
        Assert.Equal(270f, Find("Door").transform.eulerAngles.y, 1);
        Assert.All(door.GetComponentsInChildren<BoxCollider>(), box => Assert.False(box.enabled));
    }

    [Fact]
    public void InteractSwingsTheDoorOpenTowardThePlayerAndShutAgain()
    {
        NewGame();
        Play("enter Player SwingDoor", "press Player/Interact", "wait 1");
        // The door opens 90 degrees from its current rotation and closes back. Turning it to yaw
        // 90 first makes it open to 180 and close to 90.
        Assert.Equal(90f, Find("SwingDoorPivot").transform.eulerAngles.y, 0);
        Play("press Player/Interact", "wait 1");
        Assert.Equal(0f, Find("SwingDoorPivot").transform.eulerAngles.y, 0);
        Find("SwingDoor").transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Play("press Player/Interact", "wait 1");
        Assert.Equal(180f, Find("SwingDoorPivot").transform.eulerAngles.y, 0);
        Play("press Player/Interact", "wait 1");
        Assert.Equal(90f, Find("SwingDoorPivot").transform.eulerAngles.y, 0);
    }

    [Fact]
    public void TalkingToTheNpcShowsItsLinesInOrderThenSavesTheNextChapter()
    {
        Dialogues();
        NewGame();
        Play("enter Player Guide");
        Assert.Equal("Hello", Talk());
        Assert.Equal("The bridge is out", Talk());
        // The third Talk ends chapter 1 without a line and saves chapter 2 as the Guide's
        // progress, so the next Talk starts chapter 2.
        Assert.Null(Talk());
        Assert.Equal("2", File.ReadAllText(Profil(1, "Guide.txt")).Trim());
        Assert.Equal("Back again?", Talk());
    }

    [Fact]
    public void AnNpcWithoutANextChapterRepeatsTheLastOne()
    {
        Dialogues();
        NewGame();
        Play("enter Player Guide");
        // Three talks finish chapter 1, two more finish chapter 2 and save 3, although Dialog3
        // does not exist.
        Talk(); Talk(); Talk();
        Talk(); Talk();
        Assert.Equal("3", File.ReadAllText(Profil(1, "Guide.txt")).Trim());
        // With no chapter 3 file, the next Talk replays chapter 2 and the saved value stays 3.
        Assert.Equal("Back again?", Talk());
        Assert.Null(Talk());
        Assert.Equal("3", File.ReadAllText(Profil(1, "Guide.txt")).Trim());
    }

    [Fact]
    public void BuildingsInViewOfTheTownAreShownAndFarOnesHidden()
    {
        NewGame();
        Transform row = Find("TownRow").transform;
        // The scene's spawned buildings are expected at x = 40 and x = 21.
        Assert.Equal(new[] { 40f, 21f }, new[] { row.GetChild(1).position.x, row.GetChild(2).position.x });
        Play("enter Player TownView");
        Assert.True(Find("TownRowSign").GetComponent<MeshRenderer>().enabled);
        Assert.False(Find("FarRowSign").GetComponent<MeshRenderer>().enabled);
        GameObject second = Engine.MakeAsset(new GameObject("Second"));
        // The fields are set while the object is inactive. index 1 picks Second from the two-entry
        // list, and activating the object spawns it.
        var row2 = Make<LoadBuilding>(false).Set("buildingToSpawn", new List<GameObject> { Engine.MakeAsset(new GameObject("First")), second });
        row2.Set("nbBuilding", 1).Set("index", 1).gameObject.SetActive(true);
        Play("wait 0.1");
        Assert.Equal("Second(Clone)", row2.transform.GetChild(0).name);
    }

    [Fact]
    public void LightsNearThePlayerCastShadowsAndFarOnesDoNot()
    {
        NewGame();
        HDAdditionalLightData Shadow(string name) => Find(name).GetComponent<HDAdditionalLightData>();
        // After walking 1.8 s, StreetLamp1 casts shadows while StreetLamp2 casts none and has its
        // Light disabled.
        Play("press Player/Move 0,1", "wait 1.8", "release Player/Move", "wait 0.2");
        Assert.True(Shadow("StreetLamp1Light").ShadowsEnabled);
        Assert.False(Shadow("StreetLamp2Light").ShadowsEnabled);
        Assert.False(Find("StreetLamp2Light").GetComponent<Light>().enabled);
        // The porch light's shadows follow the player entering and leaving its trigger.
        Play("enter Player PorchLamp");
        Assert.True(Shadow("PorchLight").ShadowsEnabled);
        Play("exit Player PorchLamp");
        Assert.False(Shadow("PorchLight").ShadowsEnabled);
        // After eight more seconds of walking, the two street lamps swap roles.
        Play("press Player/Move 0,1", "wait 8", "release Player/Move", "wait 0.2");
        Assert.False(Shadow("StreetLamp1Light").ShadowsEnabled);
        Assert.True(Shadow("StreetLamp2Light").ShadowsEnabled);
        // The lanterns use Soft shadows when near and none when far.
        Assert.Equal(LightShadows.Soft, Find("Lantern1Light").GetComponent<Light>().shadows);
        Assert.Equal(LightShadows.None, Find("Lantern2Light").GetComponent<Light>().shadows);
    }

    [Fact]
    public void AClickPlaysItsSoundTheMusicFadesOnASaveAndAmbienceIsHeardNearTheCamera()
    {
        Start();
        Play("call Intro GoMenu", "wait 0.5", "click Play");
        // Clicking Play starts its click sound exactly once.
        Assert.Equal(1, Event(Find("SoundOnClick").GetComponent<SoundOnClick>().Get<FMOD_Event>("clickEvent")).StartCount);
        FMOD_Event music = Find("MenuMusic").GetComponent<FadeInFmod>().Get<FMOD_Event>("fMOD_Event");
        Play("wait 1.5");
        // The FadeIn value is read after 1.5 s. Starting a new game must lower it and stop the
        // music.
        float fadeIn = Event(music).Parameters["FadeIn"];
        Play("click NewGame");
        Assert.True(Event(music).Parameters["FadeIn"] < fadeIn);
        Assert.Equal(PLAYBACK_STATE.STOPPED, Event(music).PlaybackState);
        Play("wait 6");
        FMOD_Spatialization near = Find("Fountain").GetComponent<FMOD_Spatialization>();
        // The near emitter plays attached to its own transform, while the far one stays stopped.
        Assert.Equal(PLAYBACK_STATE.PLAYING, Event(near.EventRef).PlaybackState);
        Assert.Equal(near.transform, Event(near.EventRef).AttachedTransform);
        FMOD_Spatialization far = Find("Windmill").GetComponent<FMOD_Spatialization>();
        Assert.Equal(PLAYBACK_STATE.STOPPED, Event(far.EventRef).PlaybackState);
        EventInstanceState fire = Event(Find("CampFire1").GetComponentInChildren<CampFireSound>().EventRef);
        Assert.Equal(("event:/CampFire/Fire", PLAYBACK_STATE.PLAYING), (fire.Path, fire.PlaybackState));
        // After ten seconds of walking, the far emitter plays and the near one stops.
        Play("press Player/Move 0,1", "wait 10", "release Player/Move");
        Assert.Equal(PLAYBACK_STATE.PLAYING, Event(far.EventRef).PlaybackState);
        Assert.Equal(PLAYBACK_STATE.STOPPED, Event(near.EventRef).PlaybackState);
        Play("press Menu/Open Menu", "click Title", "wait 0.5");
        // Going back to the title stops the far event and releases it.
        Assert.Equal((PLAYBACK_STATE.STOPPED, true), (Event(far.EventRef).PlaybackState, Event(far.EventRef).Released));
    }
}
