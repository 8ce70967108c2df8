// The title menu scene (build index 1, "Menu"): the persistent managers, the title screens with their cameras,
// the save-slot list and the options panels, made as the scene would hold them.
using System.Linq;
using Cinemachine;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static Example.Wire;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Each call builds a separate FMOD_Event whose eventsRef holds an EventReference with only
        /// its Path filled in, so the click sound and the menu music never share one instance.
        /// </summary>
        public static FMOD_Event Sound(string path)
        {
            return new FMOD_Event().Set("eventsRef", new EventReference { Path = path });
        }

        /// <summary>
        /// The listener is added only when onClick is given. This lets Delete below be made without
        /// one and receive its listener after the DeleteSave on its own object exists.
        /// </summary>
        public static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick = null, bool active = true)
        {
            Button button = Obj(name, parent, active).Add<Button>();
            if (onClick != null)
                button.onClick.AddListener(onClick);
            return button;
        }

        public static TextMeshProUGUI Text(string name, Transform parent, bool active = true)
        {
            return Obj(name, parent, active).Add<TextMeshProUGUI>();
        }

        /// <summary>
        /// Only maxValue is set, so the slider keeps its default minimum. Volume sliders use the
        /// default max of 1, and the two sensitivity sliders pass 10.
        /// </summary>
        public static Slider Slider(string name, Transform parent, float max = 1f)
        {
            Slider slider = Obj(name, parent).Add<Slider>();
            slider.maxValue = max;
            return slider;
        }

        /// <summary>The managers that live across scenes: the first menu load makes them, later ones destroy their copies.</summary>
        private static void Managers()
        {
            Obj("GameEvent").Add<GameEvent>();
            Obj("SaveManager").Add<SaveManager>();
            Obj("PlayerLV").Add<PlayerLV>();
            Obj("EnemyManager").Add<EnemyManager>().Set("distanceScriptThreshold", 120f).Set("distanceViewThreshold", 60f);
            GameObject manager = Obj("MenuManager");
            // The loading Canvas is made a child of the MenuManager object. Its points, loading
            // image, voice image and black screen are in turn children of the Canvas, so the whole
            // loading screen sits under the manager.
            Canvas loading = Obj("LoadingScreen", manager.transform).Add<Canvas>();
            manager.Add<MenuManager>()
                .Set("loadingScreen", loading)
                .Set("imagePoint", new[] { Obj("Point1", loading.transform, false), Obj("Point2", loading.transform, false), Obj("Point3", loading.transform, false) })
                .Set("imageLoading", Obj("ImageLoading", loading.transform, false))
                .Set("imageVoice", Obj("ImageVoice", loading.transform, false))
                .Set("blackscreen", Obj("BlackScreen", loading.transform).Add<Image>());
        }

        private static void Menu()
        {
            // The managers and the EventSystem come first, before any menu UI is built.
            Managers();
            Obj("EventSystem").Add<EventSystem>();
            SoundOnClick click = Obj("SoundOnClick").Add<SoundOnClick>().Set("clickEvent", Sound("event:/UI/Click"));
            Obj("MenuMusic").Add<FadeInFmod>().Set("fMOD_Event", Sound("event:/Music/Menu")).Set("isplaying", true);
            // All four cameras get the same priority 1. In this array CamOptions is index 1,
            // CamLoad is 2 and CamCredits is 3, the same numbers the Options, Play and Credits
            // buttons pass to SetMenuScreen. Keep the order and those numbers in step if either
            // changes.
            CinemachineVirtualCamera[] cams = new[] { "CamMain", "CamOptions", "CamLoad", "CamCredits" }
                .Select(name => Obj(name).Add<CinemachineVirtualCamera>().Set("Priority", 1)).ToArray();

            GameObject root = Obj("MenuCanvas");
            root.Add<Canvas>();
            Transform canvas = root.transform;
            // The default map "Menu" is also the map named in the "Menu/Next Tab" and
            // "Menu/Previous Tab" paths bound in OptionsPanel. That same PlayerInput is handed to
            // the options panel and to MenuController.
            PlayerInput input = root.Add<PlayerInput>().Set("actions", Actions()).Set("defaultActionMap", "Menu");
            MenuController menu = root.Add<MenuController>();
            GameObject main = Obj("MainPanel", canvas);
            GameObject play = Button("Play", main.transform, () => menu.SetMenuScreen(2)).gameObject;
            GameObject options = Button("Options", main.transform, () => menu.SetMenuScreen(1)).gameObject;
            GameObject credits = Button("Credits", main.transform, () => menu.SetMenuScreen(3)).gameObject;
            Button("Quit", main.transform, menu.Quit);

            GameObject creditsPanel = Obj("CreditsPanel", canvas, false);
            Slider scroll = Slider("CreditsScroll", creditsPanel.transform);
            // With the default max of 1, this starts the credits slider at its maximum.
            scroll.value = 1;
            creditsPanel.Add<ScrollWithSlider>().Set("Rect", Obj("CreditsText", creditsPanel.transform).Add<ScrollRect>()).Set("ScrollSlider", scroll);
            Button("ReturnCredits", creditsPanel.transform, menu.Return);

            // These fields are set before SaveList and OptionsPanel run. SaveList then adds
            // buttonNewGame, buttonReturn and txtSave to the same MenuController.
            menu.Set("cams", cams).Set("menuInput", input).Set("buttonMenu", play).Set("buttonOptions", options).Set("buttonMenuCredit", credits);
            root.Add<AnimationMenu>()
                .Set("mainMenuUI", main)
                .Set("loadMenuUI", SaveList(canvas, menu))
                .Set("optionsMenuUI", OptionsPanel(canvas, menu, input))
                .Set("creditsMenuUI", creditsPanel)
                .Set("buttonMainMenu", play);
            // This runs last, so every Button already built under MenuCanvas, inactive ones
            // included (the true argument), gets the click sound after its own listener. The
            // save-slot prefab has no parent, so it is not under MenuCanvas and gets no click
            // sound here.
            foreach (Button button in root.GetComponentsInChildren<Button>(true))
                button.onClick.AddListener(click.OnClick);
        }

        /// <summary>The load screen: the slot-button prefab, New Game, Delete and Return.</summary>
        private static GameObject SaveList(Transform canvas, MenuController menu)
        {
            GameObject panel = Obj("LoadPanel", canvas, false);
            LoadMenu loadMenu = panel.Add<LoadMenu>();
            // The slot template is made an asset with no parent. Per Engine.MakeAsset it never
            // wakes and is never found by scene queries; it is handed to LoadMenu as prefabButon.
            GameObject slot = Engine.MakeAsset(Obj("SaveButton"));
            Button slotButton = slot.Add<Button>();
            LoadSave load = slot.Add<LoadSave>().Set("btn", slotButton);
            SelectButton select = slot.Add<SelectButton>();
            // A click runs LoadSave.Load first, then SelectButton.OnClick, in the order the
            // listeners are added.
            slotButton.onClick.AddListener(load.Load);
            slotButton.onClick.AddListener(select.OnClick);
            Text("Text", slot.transform);
            Text("TextInfo", slot.transform);
            // One TxtDelete object, made inactive, is shared. DeleteSave receives it as txtDelete
            // and MenuController receives it as txtSave.
            GameObject txtDelete = Obj("TxtDelete", panel.transform, false);
            Button newGame = Button("NewGame", panel.transform, loadMenu.NewGame);
            Button delete = Button("Delete", panel.transform);
            // The DeleteSave component is added to the Delete button's own object. Its
            // ActiveDelete becomes the button's only listener, and it also holds the New Game
            // button.
            delete.onClick.AddListener(delete.gameObject.Add<DeleteSave>().Set("btnNewGame", newGame).Set("txtDelete", txtDelete).ActiveDelete);
            GameObject returnMenu = Button("ReturnMenu", panel.transform, menu.Return).gameObject;
            loadMenu.Set("buttonNewGame", newGame.gameObject)
                .Set("buttonReturnMenu", returnMenu)
                .Set("buttonDelete", delete)
                .Set("prefabButon", slot)
                .Set("fileButtonSave", Obj("Saves", panel.transform))
                .Set("PanelEnterTxt", Obj("PanelEnterTxt", panel.transform, false));
            // MenuController is given the same New Game button, return object and TxtDelete that
            // LoadMenu and DeleteSave hold.
            menu.Set("buttonNewGame", newGame).Set("buttonReturn", returnMenu).Set("txtSave", txtDelete);
            return panel;
        }

        /// <summary>The options screen: its tabs, the sound, display and control panels.</summary>
        private static GameObject OptionsPanel(Transform canvas, MenuController menu, PlayerInput input)
        {
            GameObject panel = Obj("OptionsPanel", canvas, false);
            Transform t = panel.transform;
            Options options = panel.Add<Options>();
            input.HostBindEvent("Menu/Next Tab", options.ChangeMenuOptionRight);
            input.HostBindEvent("Menu/Previous Tab", options.ChangeMenuOptionLeft);
            Button("ReturnOptions", t, menu.Return);

            // The sound and control panels are made with active false, but the display panel at
            // 143 is made without it and so is left active.
            GameObject sound = Obj("SoundPanel", t, false);
            SoundParameter soundParameter = sound.Add<SoundParameter>()
                .Set("sliderMasterVolume", Slider("MasterVolume", sound.transform))
                .Set("sliderMusicVolume", Slider("MusicVolume", sound.transform))
                .Set("sliderFxVolume", Slider("FxVolume", sound.transform))
                .Set("sliderVoiceVolume", Slider("VoiceVolume", sound.transform));
            Button("ResetSound", sound.transform, soundParameter.ResetSound);

            GameObject display = Obj("DisplayPanel", t);
            DisplayParameter displayParameter = display.Add<DisplayParameter>();
            TMP_Dropdown resolution = Obj("Resolution", display.transform).Add<TMP_Dropdown>();
            // The fifteen sizes are split on single spaces, so a dropdown index is a position in
            // this string: 0 is 1920x1080 and 14 is 800x600.
            resolution.options.AddRange("1920x1080 1768x992 1680x1050 1440x1080 1366x768 1360x768 1280x1024 1280x960 1280x800 1280x768 1280x720 1176x664 1152x864 1024x768 800x600"
                .Split(' ').Select(row => new TMP_Dropdown.OptionData(row)));
            // The listeners run in the order added: SetResolutionType receives the chosen index
            // first, then ChangeResolution is called with no argument.
            resolution.onValueChanged.AddListener(displayParameter.SetResolutionType);
            resolution.onValueChanged.AddListener(_ => displayParameter.ChangeResolution());
            displayParameter.Set("DropdownResolution", resolution)
                .Set("FullScreenActive", Obj("FullScreenOn", display.transform))
                .Set("AsyncActive", Obj("VsyncOn", display.transform))
                .Set("btnFS", Button("FullScreen", display.transform, displayParameter.ActiveFullSreen).gameObject)
                .Set("btnV", Button("Vsync", display.transform, displayParameter.ActiveVsync).gameObject);
            Button("DefaultResolution", display.transform, displayParameter.DefaultResolution);

            GameObject control = Obj("ControlPanel", t, false);
            Transform c = control.transform;
            // The keyboard help starts active and the gamepad help inactive. Both objects are
            // handed to InputParameter and to ScrollBarParameter.
            GameObject keys = Obj("KeyboardHelp", c), pad = Obj("GamepadHelp", c, false);
            InputParameter inputParameter = control.Add<InputParameter>()
                .Set("sliderSensibility", Slider("Sensitivity", c, 10))
                .Set("sliderSensibilityGamePad", Slider("SensitivityGamepad", c, 10))
                .Set("inputField", Obj("SensitivityField", c).Add<TMP_InputField>())
                .Set("inputFieldGamePad", Obj("SensitivityGamepadField", c).Add<TMP_InputField>())
                .Set("inputActions", input.actions)
                .Set("pannelKeyBoard", keys)
                .Set("pannelGamePad", pad);
            control.Add<RebindSaveLoad>().actions = input.actions;
            control.Add<ScrollBarParameter>()
                .Set("scrollBar", Obj("KeyboardScroll", keys.transform).Add<Scrollbar>())
                .Set("scrollBarGamePad", Obj("GamepadScroll", pad.transform).Add<Scrollbar>())
                .Set("pannelKey", keys)
                .Set("pannelGamepad", pad)
                .Set("menuInput", input);
            Button("ResetBindings", c, inputParameter.ResetBindings);

            // Each panel is handed over together with the tab button that opens it. The indices 0,
            // 1 and 2 follow the same sound, display and control order.
            options.Set("panelSound", sound).Set("panelDisplay", display).Set("panelControl", control)
                .Set("buttonSound", Button("SoundTab", t, () => options.SetOptionScreen(0)).gameObject)
                .Set("buttonDisplay", Button("DisplayTab", t, () => options.SetOptionScreen(1)).gameObject)
                .Set("buttonControl", Button("ControlTab", t, () => options.SetOptionScreen(2)).gameObject);
            return panel;
        }
    }
}
