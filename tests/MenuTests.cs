/*
 * Tests the title menu from start to finish. Each test starts the host, drives it with scripted
 * Play steps (clicks, input presses and releases, waits, direct method calls and value sets), then
 * checks scene objects, profile files and PlayerPrefs. The helpers build on each other. Menu
 * reaches the title menu and runs further steps. SecondRun plays one session that creates slot 1
 * and quits, then returns to the load screen so the slot is read back from disk. Saves writes
 * profile files before the host starts, so the load screen lists them.
 */
using System.IO;
using System.Linq;
using Cinemachine;
using Example;
using FMODUnity;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : TestBase
{
    /// <summary>
    /// Passing true includes inactive objects, so hidden panels can still be found and checked with
    /// activeSelf. First throws when no object has the name, which fails the test instead of
    /// yielding null.
    /// </summary>
    private static GameObject Named(string name) => Object.FindObjectsOfType<GameObject>(true).First(go => go.name == name);

    /// <summary>
    /// GetComponent yields null when the named object has no T, so callers then fail on first use.
    /// </summary>
    private static T Named<T>(string name) where T : Component => Named(name).GetComponent<T>();

    /// <summary>
    /// These are the actions of the PlayerInput on the MenuController's object, so binding
    /// overrides applied or checked here are the ones the menu itself uses.
    /// </summary>
    private static InputActionAsset MenuActions => Object.FindAnyObjectByType<MenuController>().GetComponent<PlayerInput>().actions;

    /// <summary>Starts the host and goes to the title menu, then to one of its screens.</summary>
    private void Menu(params string[] then)
    {
        // Start has to come before any Play step. One test calls Menu a second time after a "quit"
        // step to begin a new session.
        Start();
        Play("call Intro GoMenu", "wait 0.5");
        Play(then);
    }

    /// <summary>A first run starts a new game and quits; the second opens the load screen.</summary>
    private void SecondRun(System.Action between = null)
    {
        // The first session writes slot 1 through NewGame and waits out the loading. It then quits
        // so that the second session has to read the slot from disk.
        Menu("click Play", "wait 1.5", "click NewGame", "wait 6", "quit");
        // Runs between the two sessions, so any edit to the save files is what the second session
        // loads.
        between?.Invoke();
        Menu("click Play", "wait 1.5");
    }

    /// <summary>
    /// Writes slots 1 to count, each holding only its level: slot 3 gets {"lv":3}. A count of 0
    /// writes nothing.
    /// </summary>
    private void Saves(int count)
    {
        for (int i = 1; i <= count; i++)
        {
            // The profile folder is created first because File.WriteAllText does not create
            // missing directories.
            Directory.CreateDirectory(Path.GetDirectoryName(Profil(i, "PlayerData.txt")));
            File.WriteAllText(Profil(i, "PlayerData.txt"), "{\"lv\":" + i + "}");
        }
    }

    [Fact]
    public void IntroLogoSpinsThenGoMenuLoadsTheMenu()
    {
        Start();
        Play("wait 0.5");
        // Half a second in, the logo's yaw must be within 5 degrees of 90.
        Assert.InRange(GameObject.Find("Logo").transform.eulerAngles.y, 85f, 95f);
        Play("call Intro GoMenu");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // GameObject.Find skips inactive objects, so this only shows the logo is gone or inactive
        // after the scene change.
        Assert.Null(GameObject.Find("Logo"));
        Assert.NotNull(GameObject.Find("MainPanel"));
    }

    [Fact]
    public void TitleScreensSlideTheirPanelAndRaiseTheirCamera()
    {
        Menu("click Options", "wait 1.5");
        Assert.False(Named("MainPanel").activeSelf);
        Assert.True(Named("OptionsPanel").activeSelf);
        Assert.Equal(0f, Named("OptionsPanel").transform.position.x);
        // Get reads the controller's member named cams. Only the second camera in that array is
        // raised to priority 2 while the options screen is shown.
        Assert.Equal(new[] { 1, 2, 1, 1 }, Object.FindAnyObjectByType<MenuController>().Get<CinemachineVirtualCamera[]>("cams").Select(c => c.Priority));
        // Cancel is pressed and released as input rather than clicked, and the wait lets the panel
        // slide back.
        Play("press Menu/Cancel", "release Menu/Cancel", "wait 1.5");
        Assert.True(Named("MainPanel").activeSelf);
        Assert.False(Named("OptionsPanel").activeSelf);
        Assert.Equal(2, Named<CinemachineVirtualCamera>("CamMain").Priority);
        Play("click Credits", "wait 1.5", "click ReturnCredits", "wait 1.5");
        // stateMenu is static, so it reflects the controller's state after the credits round trip.
        Assert.Equal(MenuState.MainMenu, MenuController.stateMenu);
        Assert.False(Named("CreditsPanel").activeSelf);
        Play("click Quit");
        // The Quit click is checked through Engine.QuitRequested rather than by the host stopping.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void LoadScreenListsEachSave()
    {
        SecondRun();
        // Slot objects are named by their slot number. "1" is the slot written by SecondRun's
        // first session.
        GameObject slot = GameObject.Find("1");
        Assert.Equal("Save 1", slot.transform.Find("Text").GetComponent<TMP_Text>().text);
        // The leading space in " Level : 1" is part of the expected label.
        Assert.Equal(" Level : 1", slot.transform.Find("TextInfo").GetComponent<TMP_Text>().text);
        Assert.Null(GameObject.Find("2"));
        Assert.True(Named<Button>("Delete").interactable);
    }

    [Fact]
    public void NewGameWritesTheSaveAndStartsTheGame()
    {
        Menu("click Play", "wait 1.5");
        bool started = false;
        // Subscribing before the NewGame click ensures the gameStart raised during loading is
        // caught.
        GameEvent.GetInstance().gameStart += () => started = true;
        Play("click NewGame", "wait 0.5");
        // Half a second after NewGame, the loading canvas is shown and the save file already
        // exists, before the scene has changed.
        Assert.True(Named<Canvas>("LoadingScreen").enabled);
        Assert.True(File.Exists(Profil(1, "PlayerData.txt")));
        Play("wait 6");
        Assert.True(started);
        // After six more seconds the active scene is build index 2 and the loading canvas is
        // hidden again.
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.False(Named<Canvas>("LoadingScreen").enabled);
    }

    [Fact]
    public void LoadingASlotRestoresItsLevelAndMoney()
    {
        SecondRun(() =>
        {
            // Rewrites the JSON between sessions. Level 4 and money 250 replace the first
            // session's values, and every other field is kept as written.
            JObject data = JObject.Parse(File.ReadAllText(Profil(1, "PlayerData.txt")));
            data["lv"] = 4;
            data["money"] = 250;
            File.WriteAllText(Profil(1, "PlayerData.txt"), data.ToString());
        });
        Play("click 1", "wait 6");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        // Index 0 of GetBasicStatsPlayer is checked against the lv value written above.
        Assert.Equal(4, PlayerLV.instance.GetBasicStatsPlayer(0));
        Assert.Equal(250, PlayerLV.instance.money);
    }

    [Fact]
    public void DeleteModeRemovesTheClickedSlotUntilReturn()
    {
        SecondRun();
        // In delete mode, a click on a slot removes that profile's whole folder instead of loading
        // it.
        Play("click Delete", "click 1", "wait 0.5");
        Assert.False(Directory.Exists(Path.GetDirectoryName(Profil(1, "PlayerData.txt"))));
        Assert.Null(GameObject.Find("1"));
        // With the only slot gone, both Delete and NewGame stay disabled until ReturnMenu leaves
        // delete mode. The load panel stays open afterwards.
        Assert.False(Named<Button>("Delete").interactable);
        Assert.False(Named<Button>("NewGame").interactable);
        Play("click ReturnMenu", "wait 0.5");
        Assert.False(MenuManager.instance.ActiveDelete);
        Assert.True(Named<Button>("NewGame").interactable);
        Assert.True(Named("LoadPanel").activeSelf);
    }

    [Fact]
    public void SoundSlidersDriveTheBusesAndAreSaved()
    {
        // Voice is never set, so both its bus and its slider must remain at 0.5.
        Menu("click Options", "wait 1.5", "click SoundTab", "set MasterVolume 0.8", "set MusicVolume 0.2");
        Assert.Equal(0.8f, RuntimeManager.GetBus("bus:/Master").Volume);
        Assert.Equal(0.2f, RuntimeManager.GetBus("bus:/Master/Music").Volume);
        Assert.Equal(0.5f, RuntimeManager.GetBus("bus:/Master/Voice").Volume);
        Assert.Equal(0.5f, Named<Slider>("VoiceVolume").value);
        // ResetSound puts every slider back to 0.5 before FxVolume is set to 0.3. The saved values
        // are checked after switching to DisplayTab.
        Play("click ResetSound", "set FxVolume 0.3", "click DisplayTab");
        Assert.Equal(0.5f, RuntimeManager.GetBus("bus:/Master/Music").Volume);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Master"));
        // The FX slider is stored under the key "Sound", not "Fx".
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Sound"));
        Assert.Equal(0.3f, RuntimeManager.GetBus("bus:/Master/FX").Volume);
    }

    [Fact]
    public void DisplayOptionsApplyAndAreSaved()
    {
        // Dropdown index 4 is expected to apply 1366x768. The waits after each toggle give it time
        // to take effect.
        Menu("click Options", "wait 1.5", "set Resolution 4", "click FullScreen", "wait 0.3", "click Vsync", "wait 0.3");
        Assert.Equal((1366, 768, true), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.True(Named("FullScreenOn").activeSelf);
        Play("click ControlTab");
        // The four display prefs are read as ints after leaving the display tab.
        Assert.Equal((4, 1, 1, 1), (PlayerPrefs.GetInt("Resolution"), PlayerPrefs.GetInt("FullScreen"), PlayerPrefs.GetInt("Vsync"), PlayerPrefs.GetInt("ValueVsync")));
        // DefaultResolution overrides the index-20 choice, restoring 1920x1080 and putting the
        // dropdown back to index 0.
        Play("click DisplayTab", "set Resolution 20", "click DefaultResolution");
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
        Assert.Equal(0, Named<TMP_Dropdown>("Resolution").value);
    }

    [Fact]
    public void ControlOptionsKeepSensitivityAndRebindsUntilReset()
    {
        // Keyboard sensitivity is set through its slider and shows up in the text field. Gamepad
        // sensitivity is set through its field and shows up in its slider.
        Menu("click Options", "wait 1.5", "click ControlTab", "set Sensitivity 7.5", "set SensitivityGamepadField 3");
        Assert.Equal("7.5", Named<TMP_InputField>("SensitivityField").text);
        Assert.Equal(3f, Named<Slider>("SensitivityGamepad").value);
        Assert.Equal(7.5f, MenuManager.instance.ValueSensibility);
        // The override is applied straight to the asset, bypassing the rebind UI. Changing tab and
        // quitting must still store it in the "rebinds" pref.
        MenuActions.FindAction("Menu/Cancel").ApplyBindingOverride(0, "<Keyboard>/q");
        Play("click SoundTab", "quit");
        Assert.Contains("<Keyboard>/q", PlayerPrefs.GetString("rebinds"));

        // The second session must restore both the sensitivity and the override from storage.
        Menu("click Options", "wait 1.5", "click ControlTab");
        Assert.Equal(7.5f, Named<Slider>("Sensitivity").value);
        Assert.Contains(MenuActions.bindings, b => b.overridePath == "<Keyboard>/q");
        Play("click ResetBindings");
        // ResetBindings clears every override, deletes the "rebinds" key and puts gamepad
        // sensitivity back to 5.
        Assert.DoesNotContain(MenuActions.bindings, b => b.overridePath != null);
        Assert.False(PlayerPrefs.HasKey("rebinds"));
        Assert.Equal(5f, Named<Slider>("SensitivityGamepad").value);
    }

    [Fact]
    public void FourSavesHideNewGameUntilOneIsDeleted()
    {
        Saves(4);
        Menu("click Play", "wait 1.5");
        // With four saves, NewGame is inactive rather than just non-interactable.
        Assert.False(Named("NewGame").activeSelf);
        Assert.Equal(" Level : 4", Named("4").transform.Find("TextInfo").GetComponent<TMP_Text>().text);
        // Deleting slot 2 leaves three saves, so NewGame becomes active again.
        Play("click Delete", "click 2");
        Assert.True(Named("NewGame").activeSelf);
    }

    [Fact]
    public void CancelInDeleteModeLeavesDeleteModeOnly()
    {
        Saves(1);
        // Cancel while deleting only leaves delete mode and hides TxtDelete. The load panel and
        // the LoadMenu state stay.
        Menu("click Play", "wait 1.5", "click Delete", "press Menu/Cancel", "release Menu/Cancel", "wait 0.5");
        Assert.False(MenuManager.instance.ActiveDelete);
        Assert.False(Named("TxtDelete").activeSelf);
        Assert.True(Named("LoadPanel").activeSelf);
        Assert.Equal(MenuState.LoadMenu, MenuController.stateMenu);
    }

    [Fact]
    public void LoadIsIgnoredWhileDeleting()
    {
        Saves(1);
        // Load is called on slot 1 directly, bypassing the click. In delete mode it must neither
        // change scene, delete the file nor disable the slot's button.
        Menu("click Play", "wait 1.5", "click Delete", "call 1 Load", "wait 1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.True(Named<Button>("1").interactable);
        Assert.True(File.Exists(Profil(1, "PlayerData.txt")));
    }
}
