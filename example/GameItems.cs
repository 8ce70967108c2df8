// The game scene's items and travel: the loot chest and the teleport menu of the TeleportationManager.
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static Example.Wire;

namespace Example
{
    public static partial class Scenes
    {
        static partial void GameItems()
        {
            GameObject chest = Obj("LootChest");
            chest.transform.position = new Vector3(40f, 0f, 0f);
            chest.Add<CapsuleCollider>().isTrigger = true;
            Obj("ChestParticles", chest.transform).Add<ParticleSystem>();
            chest.Add<Loot>().Set("fMOD_Event", Sound("event:/Interact/Loot"))
                .Set("equipment", Item<Armor>(Resources.LoadAll<Equipment>("Equipment/"), "Leggings"));
            TeleportMenu();
        }

        /// <summary>The teleport menu, under the manager so that it lives as long as it: a canvas with a scroll view
        /// (its vertical scrollbar, the list the buttons go in), the Teleport input map, and the button prefab.</summary>
        private static void TeleportMenu()
        {
            GameObject canvas = Obj("TeleportCanvas", GameTeleport.transform, false);
            canvas.Add<Canvas>();
            PlayerInput input = Inputs(canvas, "Teleport");
            input.HostBindEvent("Teleport/Up", GameTeleport.GoUp);
            input.HostBindEvent("Teleport/Down", GameTeleport.GoDown);
            input.HostBindEvent("Teleport/Select", GameTeleport.Select);
            input.HostBindEvent("Teleport/Return", GameTeleport.Return);
            GameObject scroll = Obj("TeleportScroll", canvas.transform);
            scroll.Add<ScrollRect>().verticalScrollbar = Obj("TeleportScrollbar", scroll.transform).Add<Scrollbar>();
            GameObject prefab = Engine.MakeAsset(SpriteButton("TeleportTo", null).gameObject);
            prefab.GetComponent<Button>().onClick.AddListener(prefab.Add<TeleportButton>().CampFireSelected);
            Text("CampFireName", prefab.transform);
            GameTeleport.Set("parentMenu", Obj("TeleportList", scroll.transform)).Set("PrefabButton", prefab);
        }
    }
}
