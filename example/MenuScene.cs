// The title menu scene (build index 1, "Menu"): the persistent managers, the save-slot list and the title
// screens, made as the scene would hold them.
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Wire;

namespace Example
{
    public static partial class Scenes
    {
        public static FMOD_Event Sound(string path)
        {
            return new FMOD_Event().Set("eventsRef", new EventReference { Path = path });
        }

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

        /// <summary>The managers that live across scenes: the first menu load makes them, later ones destroy their copies.</summary>
        private static void Managers()
        {
            Obj("GameEvent").Add<GameEvent>();
            Obj("SaveManager").Add<SaveManager>();
            Obj("PlayerLV").Add<PlayerLV>();
            Obj("EnemyManager").Add<EnemyManager>().Set("distanceScriptThreshold", 60f).Set("distanceViewThreshold", 120f);
            GameObject manager = Obj("MenuManager");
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
            Managers();
            Obj("EventSystem").Add<EventSystem>();
            Obj("SoundOnClick").Add<SoundOnClick>().Set("clickEvent", Sound("event:/UI/Click"));
            Obj("MenuMusic").Add<FadeInFmod>().Set("fMOD_Event", Sound("event:/Music/Menu")).Set("isplaying", true);
            Transform canvas = Obj("MenuCanvas").Add<Canvas>().transform;
            SaveList(canvas);
        }

        /// <summary>The load screen: the slot-button prefab, New Game, Delete and Return.</summary>
        private static void SaveList(Transform canvas)
        {
            GameObject panel = Obj("LoadPanel", canvas);
            LoadMenu loadMenu = panel.Add<LoadMenu>();
            GameObject slot = Engine.MakeAsset(Obj("SaveButton"));
            Button slotButton = slot.Add<Button>();
            LoadSave load = slot.Add<LoadSave>().Set("btn", slotButton);
            SelectButton select = slot.Add<SelectButton>();
            slotButton.onClick.AddListener(load.Load);
            slotButton.onClick.AddListener(select.OnClick);
            Text("Text", slot.transform);
            Text("TextInfo", slot.transform);
            GameObject txtDelete = Obj("TxtDelete", panel.transform, false);
            Button newGame = Button("NewGame", panel.transform, loadMenu.NewGame);
            Button delete = Button("Delete", panel.transform);
            delete.onClick.AddListener(delete.gameObject.Add<DeleteSave>().Set("btnNewGame", newGame).Set("txtDelete", txtDelete).ActiveDelete);
            loadMenu.Set("buttonNewGame", newGame.gameObject)
                .Set("buttonReturnMenu", Button("ReturnMenu", panel.transform).gameObject)
                .Set("buttonDelete", delete)
                .Set("prefabButon", slot)
                .Set("fileButtonSave", Obj("Saves", panel.transform))
                .Set("PanelEnterTxt", Obj("PanelEnterTxt", panel.transform, false));
        }
    }
}
