// The game scene (build index 2): the ground, the player and the camera rig, the HUD, the in-game menus, the
// campfires and the managers the scripts look up, made as the scene would hold them. Other files add their parts
// through the hooks at the end of Game(), with the shared objects below.
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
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
        /// These statics are filled while Game() runs and read by the other partial files;
        /// GameEnemies, GameItems and GameWorld run last, when all of them are already set.
        /// </summary>
        public static Player GamePlayer;
        public static Camera GameCamera;
        public static PlayerCamera GamePlayerCamera;
        /// <summary>The HUD canvas and the in-game menus' canvas.</summary>
        public static Transform GameHud, GameMenus;
        public static InventoryManager GameInventory;
        /// <summary>This scene's TeleportationManager; on a reload it destroys itself and TeleportationManager.instance stays.</summary>
        public static TeleportationManager GameTeleport;

        // Hooks other files implement to add their objects (enemies; loot, doors and NPC; world upkeep).
        static partial void GameEnemies();
        static partial void GameItems();
        static partial void GameWorld();

        /// <summary>
        /// Order matters: Hud() sets GameHud before anything is parented to it, the player exists
        /// before the camera rig follows it and DropManager targets it, and the three hooks come
        /// last so they can use GameHud, GamePlayer, GameInventory, GameTeleport and Campfire.
        /// </summary>
        private static void Game()
        {
            Obj("EventSystem").Add<EventSystem>();
            // The main ground's top face is at y 0 (center -0.5, height 1), and it covers x from
            // -40 to 200 and z from -200 to 200.
            Ground("Ground", new Vector3(80f, -0.5f, 0f), new Vector3(240f, 1f, 400f));
            // Past x = -40 the ground drops 12 m to a valley.
            Ground("Valley", new Vector3(-90f, -12.5f, 0f), new Vector3(100f, 1f, 400f));
            // Every Equipment asset under a Resources folder's Equipment path is loaded once here;
            // the player, the inventory page and the outfits all pick from this array by asset
            // name.
            Equipment[] items = Resources.LoadAll<Equipment>("Equipment/");
            Hud();
            GamePlayer = NewPlayer(items);
            CameraRig(GamePlayer.transform);
            Menus(items);
            Obj("LoadScene").Add<LoadScene>();
            // The drop object is made into an asset before its trigger, effects and PlayerDrop are
            // added; DropManager gets the player as m_target and this object as m_gameObject.
            GameObject drop = Engine.MakeAsset(Obj("Drop"));
            drop.Add<SphereCollider>().isTrigger = true;
            Obj("DropEffect", drop.transform).Add<UnityEngine.VFX.VisualEffect>();
            Obj("DropParticles", drop.transform).Add<ParticleSystem>();
            drop.Add<PlayerDrop>();
            Obj("DropManager").Add<DropManager>().Set("m_target", GamePlayer.gameObject).Set("m_gameObject", drop);
            // The TeleportationManager gets its own Animator on the same object.
            GameObject teleport = Obj("TeleportationManager");
            teleport.Add<Animator>();
            GameTeleport = teleport.Add<TeleportationManager>();
            // CampFire1 sits at (6, 0, 6) near the origin and CampFire2 to the west at (-20, 0,
            // 30); both use the same Campfire recipe as the boss's campfire.
            Campfire("CampFire1", new Vector3(6f, 0f, 6f));
            Campfire("CampFire2", new Vector3(-20f, 0f, 30f));
            GameEnemies();
            GameItems();
            GameWorld();
        }

        /// <summary>
        /// Only a BoxCollider is added, so the ground is solid but has no renderer.
        /// </summary>
        private static void Ground(string name, Vector3 position, Vector3 size)
        {
            GameObject ground = Obj(name);
            ground.transform.position = position;
            ground.Add<BoxCollider>().size = size;
        }

        /// <summary>
        /// Looks an item up by asset name: First throws if no asset has that name, the cast throws
        /// if the asset is of another Equipment type, and with duplicate names the first one loaded
        /// wins.
        /// </summary>
        private static T Item<T>(Equipment[] items, string name) where T : Equipment
        {
            return (T)items.First(item => item.name == name);
        }

        /// <summary>
        /// Every PlayerInput gets its actions from Actions() and starts on the named map, such as
        /// Player, Camera, Menu, Inventory, Campfire or LevelUp.
        /// </summary>
        private static PlayerInput Inputs(GameObject go, string map)
        {
            PlayerInput input = go.Add<PlayerInput>();
            input.actions = Actions();
            input.defaultActionMap = map;
            return input;
        }

        /// <summary>
        /// Each label is named prefix plus entry, e.g. prefix Stats with Level gives StatsLevel,
        /// and the array keeps the order of the names given.
        /// </summary>
        private static TextMeshProUGUI[] Texts(Transform parent, string prefix, params string[] names)
        {
            return names.Select(name => Text(prefix + name, parent)).ToArray();
        }

        /// <summary>A button whose Image swaps between two blank placeholder textures.</summary>
        private static ButtonSpriteChange SpriteButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick = null)
        {
            Button button = Button(name, parent, onClick);
            button.gameObject.Add<Image>();
            // The Image sits on the button's own object, next to the ButtonSpriteChange that is
            // returned.
            return button.gameObject.Add<ButtonSpriteChange>().Set("highLightTex", new Texture2D(1, 1)).Set("baseTex", new Texture2D(1, 1));
        }

        /// <summary>The labels UIStatsPlayer and LvUpgrade share (same field names).</summary>
        private static T StatLabels<T>(T page, Transform parent, string prefix) where T : Component
        {
            // The same five label groups go to both pages; the stuff group holds seven labels in
            // the order Level, Souls, Cost, MaxLife, MaxMana, MaxStamina, Burden, and the defence
            // group holds Physical, Magic, Fire, Lightning.
            return page.Set("textMeshProPlayerStuff", Texts(parent, prefix, "Level", "Souls", "Cost", "MaxLife", "MaxMana", "MaxStamina", "Burden"))
                .Set("textMeshProPlayerArmeRight", Texts(parent, prefix, "RightWeapon"))
                .Set("textMeshProPlayerArmeLeft", Texts(parent, prefix, "LeftWeapon"))
                .Set("textMeshProPlayerDefence", Texts(parent, prefix, "Physical", "Magic", "Fire", "Lightning"))
                .Set("textMeshProPlayerBody", Texts(parent, prefix, "Immunity", "Robustness"));
        }

        private static void Hud()
        {
            // GameHud is set here; the boss's victory text and health bar are parented to it
            // later, so Hud() must run before GameEnemies.
            GameHud = Obj("HUD").Add<Canvas>().transform;
            Transform bars = Obj("IngameUI", GameHud).transform;
            // IngameUI gets the two bar fills, the souls counter and the death screen, all created
            // under its own object.
            bars.gameObject.Add<IngameUI>().Set("healthBarFill", Obj("HealthBar", bars).Add<Image>())
                .Set("staminaBarFill", Obj("StaminaBar", bars).Add<Image>())
                .Set("soulsAmount", Text("SoulsAmount", bars))
                .Set("Death", Obj("DeathScreen", bars, false));
            Transform hotbar = Obj("Hotbar", GameHud).transform;
            // The hotbar has three slot images (left, right, bottom) and two counters, one for
            // potions and one for ammo.
            hotbar.gameObject.Add<Hotbar>().Set("slotLeft", Obj("SlotLeft", hotbar).Add<Image>())
                .Set("slotRight", Obj("SlotRight", hotbar).Add<Image>())
                .Set("slotBottom", Obj("SlotBottom", hotbar).Add<Image>())
                .Set("consumableAmount", Text("PotionAmount", hotbar))
                .Set("ammoAmount", Text("AmmoAmount", hotbar));
            GameObject lockUI = Obj("EnemyLockUI", GameHud);
            // The lock-on marker is a child of EnemyLockUI, handed to it as m_enemyIndicator.
            lockUI.Add<EnemyLockUI>().Set("m_enemyIndicator", Obj("LockMarker", lockUI.transform, false).transform);
            GameObject prompt = Obj("InteractPrompt", GameHud, false);
            // TextInteract lives on its own HUD object but gets the prompt object and its text, so
            // hiding the prompt does not disable TextInteract itself.
            Obj("TextInteract", GameHud).Add<TextInteract>().Set("texttmp", Text("InteractText", prompt.transform)).Set("textInteractGo", prompt);
        }

        private static Player NewPlayer(Equipment[] items)
        {
            GameObject go = Obj("Player");
            // The Player tag goes on the root that also holds the Rigidbody, the body capsule and
            // the Animator.
            go.tag = "Player";
            go.Add<Rigidbody>();
            go.Add<Animator>();
            CapsuleCollider body = go.Add<CapsuleCollider>();
            // Centered 1 m up, the default 2 m capsule spans y 0 to 2 from the feet.
            body.center = new Vector3(0f, 1f, 0f);
            Inputs(go, "Player");
            Transform model = Obj("Model", go.transform).transform;
            Transform rightHand = Obj("RSwordPoint", model).transform, leftHand = Obj("LSwordPoint", model).transform;
            Transform[] stored = { Obj("BackRight", model).transform, Obj("LegRight", model).transform };
            // The player starts with 3 of 3 potions, the Revolver in the left hand and Sword,
            // Hammer and an empty third slot on the right; EquipmentMenu writes the same weapons
            // into the inventory page, so the two lists must change together.
            go.Add<Inventory>().Set("potionNbr", 3).Set("potionmax", 3)
                .Set("LWeapons", new[] { Item<Weapon>(items, "Revolver") })
                .Set("RWeapons", new[] { Item<Weapon>(items, "Sword"), Item<Weapon>(items, "Hammer"), null });
            go.Add<PlayerSound>();
            Armor[] outfits = new[] { "Chestplate", "Leggings" }.Select(name =>
            {
                // Each outfit copies the linkItem of the loaded Armor with the same name, so
                // Chestplate and Leggings must both exist among the Equipment assets.
                Armor outfit = Obj(name + "Outfit", model, false).Add<Armor>();
                outfit.linkItem = Item<Armor>(items, name).linkItem;
                return outfit;
            }).ToArray();
            go.Add<PlayerClothes>().Set("m_sets", outfits);
            go.Add<PlayerDeathShaders>().Set("materials", new[] { new Material() });
            go.Add<OnPlayerTrigger>();
            // Two trigger hitboxes are made in the order Default, Jump: Default spans y 0 to 2 and
            // starts enabled, while Jump is 1.5 m tall centered at 1.25, spanning y 0.5 to 2, and
            // starts disabled.
            List<PlayerHitbox> hitboxes = new[] { "Default", "Jump" }.Select(name =>
            {
                GameObject hitbox = Obj(name, go.transform);
                CapsuleCollider collider = hitbox.Add<CapsuleCollider>();
                collider.center = new Vector3(0f, name == "Jump" ? 1.25f : 1f, 0f);
                collider.height = name == "Jump" ? 1.5f : 2f;
                collider.isTrigger = true;
                collider.enabled = name == "Default";
                return hitbox.Add<PlayerHitbox>();
            }).ToList();
            GameObject death = Obj("DeathParticule", go.transform);
            death.Add<ParticleSystem>();
            death.Add<DeathParticule>();
            // The stim is made into an asset with gravity, its collider and its Stim component all
            // turned off.
            GameObject stim = Engine.MakeAsset(Obj("Stim"));
            stim.Add<Rigidbody>().useGravity = false;
            stim.Add<BoxCollider>().enabled = false;
            stim.Add<Stim>().enabled = false;
            Player player = go.Add<Player>();
            // Falls of 5, 10 and 20 m cost 30%, 50% and all of the health.
            object thresholds = player.Get<object>("m_fallDamageThresholds")
                .Set("m_minimumHeight", 5f).Set("m_secondThreshold", 10f).Set("m_deathHeight", 20f);
            // m_fallDamageThresholds is read, changed and written back in this chain; if the field
            // holds a value type, Get returns a boxed copy, and only this write-back puts the new
            // heights on the player.
            return player.Set("m_mainCollider", body).Set("m_playerHitboxes", hitboxes).Set("m_modelTransform", model)
                .Set("m_RSwordPoint", rightHand).Set("m_LSwordPoint", leftHand).Set("m_storedWeaponsPoints", stored)
                .Set("stepRayUpper", Obj("StepRayUpper", go.transform)).Set("stepRayLower", Obj("StepRayLower", go.transform))
                .Set("m_stimPrefab", stim).Set("m_fallDamageThresholds", thresholds);
        }

        /// <summary>
        /// The rig stays at the scene origin; the main camera starts 2 m up and 5 m back on -z.
        /// </summary>
        private static void CameraRig(Transform player)
        {
            Transform rig = Obj("CameraRig").transform;
            GameObject main = Obj("MainCamera", rig);
            main.tag = "MainCamera";
            main.transform.position = new Vector3(0f, 2f, -5f);
            GameCamera = main.Add<Camera>();
            // Every helper-made camera starts at priority 0, below the free-look camera's 1, so
            // the free look is the live Cinemachine camera at start.
            CinemachineVirtualCamera Cam(string name)
            {
                CinemachineVirtualCamera cam = Obj(name, rig).Add<CinemachineVirtualCamera>();
                cam.Priority = 0;
                return cam;
            }
            CinemachineVirtualCamera lockCam = Cam("LockCam");
            // Only the lock-on camera gets a CinemachineCollider and a CinemachineComposer; the
            // death and inventory cameras stay plain.
            lockCam.gameObject.Add<CinemachineCollider>();
            lockCam.gameObject.Add<CinemachineComposer>();
            // Under the main camera: the boss finds it in Camera.main's children.
            GameObject look = Obj("PlayerCamera", main.transform);
            // The free-look object has its own PlayerInput on the Camera map, next to its
            // CinemachineInputProvider.
            Inputs(look, "Camera");
            CinemachineFreeLook freeLook = look.Add<CinemachineFreeLook>();
            freeLook.Follow = player;
            freeLook.Priority = 1;
            look.Add<CinemachineInputProvider>();
            // PlayerCamera gets the three other virtual cameras and an obstructed look-at point
            // under the rig.
            GamePlayerCamera = look.Add<PlayerCamera>().Set("m_lockCam", lockCam).Set("m_deathCam", Cam("DeathCam"))
                .Set("m_inventoryCam", Cam("InventoryCam")).Set("m_obstructedLookAt", Obj("ObstructedLookAt", rig).transform);
        }

        /// <summary>Pause, the in-game menu (MenuAction) with its stats, options and equipment pages, and the equipment
        /// menu's InventoryManager.</summary>
        private static void Menus(Equipment[] items)
        {
            // The menus get their own canvas, apart from the HUD.
            GameMenus = Obj("MenuCanvas").Add<Canvas>().transform;
            GameObject pauseUI = Obj("PauseUI", GameMenus);
            Pause pause = Obj("Pause").Add<Pause>();
            // Pause and MenuAction each get their own PlayerInput on the Menu map.
            PlayerInput pauseInput = Inputs(pause.gameObject, "Menu");
            pauseInput.HostBindEvent("Menu/Cancel", pause.ExitPause);
            pause.Set("PauseUI", pauseUI).Set("buttonPlay", Button("PauseResume", pauseUI.transform, pause.ReturnGame).gameObject)
                .Set("menuInput", pauseInput);
            Button("PauseTitle", pauseUI.transform, pause.BackToMainMenu);
            MenuAction menu = Obj("MenuAction").Add<MenuAction>();
            PlayerInput menuInput = Inputs(menu.gameObject, "Menu");
            // Open Menu opens MenuAction, and Cancel is bound once for each page it can close:
            // pause, stats, options and equipment.
            menuInput.HostBindEvent("Menu/Open Menu", menu.ActiveMenu);
            menuInput.HostBindEvent("Menu/Cancel", menu.ExitPause);
            menuInput.HostBindEvent("Menu/Cancel", menu.ExitStat);
            menuInput.HostBindEvent("Menu/Cancel", menu.ExitOption);
            menuInput.HostBindEvent("Menu/Cancel", menu.ExitInventory);
            Transform panel = Obj("PauseMenu", GameMenus).transform;
            Transform options = Obj("OptionsPage", GameMenus, false).transform;
            Transform stats = Obj("StatsPage", GameMenus, false).transform;
            Transform inventory = Obj("InventoryPage", GameMenus, false).transform;
            Button("Resume", panel, menu.ReturnGame);
            // The four grid buttons step 40 units outward on hover (SelectBtnActionMouse) or gamepad focus (SelectBtnAction).
            Button[] grid = { Button("Options", panel, menu.Option), Button("Stats", panel, menu.MenuStat),
                Button("Equipment", panel, menu.MenuInventory), Button("Title", panel, menu.BackToMainMenu) };
            // Rest positions form a 2x2 grid in the order of grid: Options bottom-left, Stats
            // bottom-right, Equipment top-left, Title top-right.
            Vector3[] rest = { new Vector3(-127f, -118f, 0f), new Vector3(148f, -118f, 0f), new Vector3(-127f, 154f, 0f), new Vector3(148f, 154f, 0f) };
            // Each hover position moves 40 units away from the center on both axes, e.g. Options
            // goes from (-127, -118) to (-167, -158) and Title from (148, 154) to (188, 194).
            for (int i = 0; i < grid.Length; i++)
                grid[i].gameObject.Add<SelectBtnActionMouse>().Set("btn", grid[i]).Set("btnImage", grid[i].gameObject.Add<Image>())
                    .Set("initPos", rest[i]).Set("newPos", rest[i] + new Vector3(Mathf.Sign(rest[i].x) * 40f, Mathf.Sign(rest[i].y) * 40f, 0f))
                    .Set("newRaycasrPadding", new Vector4(40f, 40f, 40f, 40f));
            // SelectBtnAction gets the same four buttons; the Title button goes in as btnWeapon.
            panel.gameObject.Add<SelectBtnAction>().Set("btnOption", grid[0]).Set("btnStats", grid[1]).Set("btnInventory", grid[2]).Set("btnWeapon", grid[3]);
            // SoundParameter takes the master, music, effects and voice sliders, and the
            // ResetSound button calls back into it.
            SoundParameter sound = options.gameObject.Add<SoundParameter>()
                .Set("sliderMasterVolume", Slider("MasterVolume", options)).Set("sliderMusicVolume", Slider("MusicVolume", options))
                .Set("sliderFxVolume", Slider("FxVolume", options)).Set("sliderVoiceVolume", Slider("VoiceVolume", options));
            Button("ResetSound", options, sound.ResetSound);
            // The options and stats back buttons both return to the pause panel through
            // ReturnMenuPause; uistats is the UIStatsPlayer on the stats page, labelled by
            // StatLabels.
            menu.Set("MenuActionUI", panel.gameObject).Set("OptionMenu", options.gameObject).Set("menuStats", stats.gameObject)
                .Set("menuInventory", inventory.gameObject).Set("menuInput", menuInput)
                .Set("buttonOption", grid[0].gameObject).Set("buttonStats", grid[1].gameObject).Set("boutonInventory", grid[2].gameObject)
                .Set("buttonOptionMenu", Button("OptionsBack", options, menu.ReturnMenuPause).gameObject)
                .Set("buttonStatsMenu", Button("StatsBack", stats, menu.ReturnMenuPause).gameObject)
                .Set("txtReturn", Obj("TxtReturn", panel, false))
                .Set("uistats", StatLabels(stats.gameObject.Add<UIStatsPlayer>(), stats, "Stats"));
            Button("EquipmentBack", inventory, menu.ReturnMenuPause);
            // The equipment page's contents and its InventoryManager are built separately, from
            // the same loaded items.
            EquipmentMenu(items, inventory);
        }

        /// <summary>The equipment page: placement buttons, right-hand slot buttons, the item grid and its button prefab,
        /// the item's name, description and stats; the Inventory map drives it from the keyboard.</summary>
        private static void EquipmentMenu(Equipment[] items, Transform page)
        {
            // The InventoryManager lives on its own object, not under the page, with an input on
            // the Inventory map.
            GameObject manager = Obj("InventoryManager");
            InventoryManager inv = manager.Add<InventoryManager>();
            PlayerInput input = Inputs(manager, "Inventory");
            // Its PlayerInput starts disabled, so the Inventory keys do nothing until it is
            // enabled.
            input.enabled = false;
            input.HostBindEvent("Inventory/Up", inv.GetUp);
            input.HostBindEvent("Inventory/Down", inv.GetDown);
            input.HostBindEvent("Inventory/Left", inv.GetLeft);
            input.HostBindEvent("Inventory/Right", inv.GetRight);
            input.HostBindEvent("Inventory/Select", inv.Select);
            input.HostBindEvent("Inventory/Return", inv.Return);
            // The right-slot row starts hidden; the right-hand placement button below is what
            // shows it.
            GameObject slots = Obj("RightSlots", page, false);
            // Slots 1-3 take the next right weapon; the fourth (-1) takes it off.
            for (int i = 0; i < 4; i++)
            {
                // slot is declared inside the loop so each lambda captures its own value (0, 1, 2,
                // then -1); capturing i instead would give every button its final value, 4.
                int slot = i < 3 ? i : -1;
                SpriteButton(i < 3 ? "RightSlot" + (i + 1) : "RightSlotNone", slots.transform, () => inv.CaseSelected(slot));
            }
            // The item button is made into an asset and handed to the manager as newButton, with
            // four blank slot textures on its InventoryButton.
            GameObject itemButton = Engine.MakeAsset(Obj("ItemButton"));
            itemButton.Add<ButtonSelect>();
            itemButton.Add<Image>();
            itemButton.Add<ButtonSpriteChange>().Set("highLightTex", new Texture2D(1, 1)).Set("baseTex", new Texture2D(1, 1));
            itemButton.Add<InventoryButton>().Set("slotsTex", Enumerable.Range(0, 4).Select(i => new Texture2D(1, 1)).ToArray());
            // In the chain below, the armor buttons pass 0 to CanBeReplaced and the hand buttons
            // pass 1; chestplate and leggings select armor types 0 and 1, left and right hand
            // select sides 0 and 1, and only the chestplate starts equipped.
            Transform weaponStats = Obj("WeaponStats", page, false).transform, armorStats = Obj("ArmorStats", page, false).transform;
            // The chest holds the leggings, so they are not in the starting inventory.
            inv.Set("inventoryUI", page.gameObject).Set("grid", Obj("Grid", page))
                .Set("chestplateButtonCh", SpriteButton("EquipChestplate", page, () => { inv.SelectTypeArmor(0); inv.CanBeReplaced(0); }))
                .Set("leggingsButtonCh", SpriteButton("EquipLeggings", page, () => { inv.SelectTypeArmor(1); inv.CanBeReplaced(0); }))
                .Set("weaponLeftButtonCh", SpriteButton("EquipLeftHand", page, () => { inv.SideWeaponSelected(0); inv.CanBeReplaced(1); }))
                .Set("weaponRightButtonCh", SpriteButton("EquipRightHand", page, () => { inv.SideWeaponSelected(1); inv.CanBeReplaced(1); slots.SetActive(true); }))
                .Set("itemName", Text("ItemName", page)).Set("itemDescription", Text("ItemDescription", page))
                .Set("weaponStats", weaponStats.gameObject).Set("weaponPhy", Text("WeaponPhysic", weaponStats))
                .Set("weaponCritic", Text("WeaponCritic", weaponStats)).Set("weaponWeight", Text("WeaponWeight", weaponStats))
                .Set("armorStats", armorStats.gameObject).Set("armorDefense", Texts(armorStats, "Armor", "Physic", "Strike", "Slash", "Pierce"))
                .Set("armorWeight", Text("ArmorWeight", armorStats)).Set("slotsChoice", slots).Set("newButton", itemButton)
                .Set("equipments", items.Where(item => item.name != "Leggings").ToList())
                .Set("equipedWeaponLeft", new Equipment[] { Item<Weapon>(items, "Revolver") })
                .Set("equipedWeaponRight", new Equipment[] { Item<Weapon>(items, "Sword"), Item<Weapon>(items, "Hammer"), null })
                .Set("equipedChestplate", Item<Armor>(items, "Chestplate")).Set("equipedLeggings", null);
            // GameInventory is set only once the page is fully wired; equipedWeaponRight mirrors
            // the player's RWeapons, empty slot included.
            GameInventory = inv;
        }

        /// <summary>A campfire: its trigger, light, particles, sound, respawn point, texts, rest menu and level-up panel.</summary>
        private static void Campfire(string name, Vector3 position)
        {
            GameObject go = Obj(name);
            go.transform.position = position;
            // Standing within 2 m of the fire puts the player inside its trigger.
            SphereCollider area = go.Add<SphereCollider>();
            area.isTrigger = true;
            area.radius = 2f;
            go.Add<Animator>();
            Transform respawn = Obj("Respawn", go.transform).transform;
            // The respawn point is 2 m along -z from the fire, on the trigger's edge; CampFire1's
            // lands at (6, 0, 4), since campfires get no rotation.
            respawn.localPosition = new Vector3(0f, 0f, -2f);
            // The fire light starts disabled.
            Obj("FireLight", go.transform).Add<Light>().enabled = false;
            Obj("FireParticles", go.transform).Add<ParticleSystem>();
            GameObject sound = Obj("FireSound", go.transform);
            sound.Add<SphereCollider>().isTrigger = true;
            sound.Add<CampFireSound>();
            // Child names such as Respawn, TextRestored and CampFireMenu repeat in every campfire;
            // only the root and the name+UI canvas are unique, and GameObject.Find for
            // BossCampFire relies on the root's name.
            GameObject restored = Obj("TextRestored", go.transform, false), load = Obj("TextLoad", go.transform, false);
            Text("Restored", restored.transform).text = "Restored";
            Text("Loading", load.transform).text = "Resting...";
            // Each campfire has its own inactive canvas, which holds both the rest menu and the
            // level-up panel.
            Transform ui = Obj(name + "UI", go.transform, false).Add<Canvas>().transform;
            GameObject menu = Obj("CampFireMenu", ui);
            UICampFire rest = go.Add<UICampFire>();
            // UICampFire sits on the campfire root, but its PlayerInput on the Campfire map sits
            // on the menu object.
            PlayerInput input = Inputs(menu, "Campfire");
            input.HostBindEvent("Campfire/Up", rest.GoUp);
            input.HostBindEvent("Campfire/Down", rest.GoDown);
            input.HostBindEvent("Campfire/Select", rest.Select);
            input.HostBindEvent("Campfire/Return", rest.Return);
            // The three buttons are listed Upgrade, Teleport, Leave, each calling its own select
            // handler on UICampFire.
            rest.Set("CampFireUI", menu).Set("button", new List<ButtonSpriteChange> {
                SpriteButton("Upgrade", menu.transform, rest.SelectUpgrade),
                SpriteButton("Teleport", menu.transform, rest.SelectTeleportation),
                SpriteButton("Leave", menu.transform, rest.SelectLeave) });
            // The level-up panel shares the campfire's canvas.
            LevelUp(ui);
            // nameCampFire gets the same string as the root's name.
            go.Add<CampFire>().Set("Respawn", respawn).Set("UICampFire", ui.gameObject).Set("TextRestored", restored)
                .Set("TextLoad", load).Set("nameCampFire", name);
        }

        /// <summary>The level-up panel: a row per power (its level, add and remove buttons), the stats, Confirm, and the
        /// Decline/Accept box.</summary>
        private static void LevelUp(Transform ui)
        {
            // LvUpgrade and its input on the LevelUp map sit on the panel object.
            GameObject panel = Obj("LvUpgrade", ui, false);
            LvUpgrade upgrade = panel.Add<LvUpgrade>();
            PlayerInput input = Inputs(panel, "LevelUp");
            input.HostBindEvent("LevelUp/Horizontal", upgrade.Horizontal);
            input.HostBindEvent("LevelUp/Vertical", upgrade.Vertical);
            input.HostBindEvent("LevelUp/Enter", upgrade.Enter);
            input.HostBindEvent("LevelUp/Quit", upgrade.Quit);
            input.HostBindEvent("LevelUp/Select Choose Quit", upgrade.SelectChooseQuit);
            Transform stats = Obj("UpgradeStats", panel.transform).transform, powers = Obj("UpgradePowers", panel.transform).transform;
            // Each power's index in this array is what its add and remove buttons pass: 0 for
            // Vitality up to 5 for Intelligence.
            string[] names = { "Vitality", "Spirit", "Stamina", "Strength", "Dexterity", "Intelligence" };
            GameObject[] rows = names.Select(name => Obj(name, powers)).ToArray();
            foreach (GameObject row in rows)
            {
                row.Add<Image>();
                row.Add<CollidingButton>();
            }
            GameObject box = Obj("ConfirmBox", panel.transform, false);
            // Decline passes false to ChoiceAccept and Accept passes true.
            GameObject Choice(string name, bool accept)
            {
                GameObject choice = Button(name, box.transform, () => upgrade.ChoiceAccept(accept)).gameObject;
                choice.Add<Image>();
                choice.Add<CollidingButtonValid>();
                return choice;
            }
            GameObject[] marks = { Obj("DeclineMark", box.transform), Obj("AcceptMark", box.transform) };
            // StatLabels first fills the shared labels on the UpgradeStats object; UIValid then
            // holds Decline, Accept and their two marks, SelectUI holds the marks' Images in the
            // same Decline, Accept order, and the index from rows.Select is a lambda parameter, so
            // each button keeps its own i.
            StatLabels(upgrade, stats, "Upgrade").Set("statB", rows).Set("UI", new[] { stats.gameObject, powers.gameObject })
                .Set("textMeshProPower", rows.Select(row => Text(row.name + "Level", row.transform)).ToArray())
                .Set("buttonsAdd", rows.Select((row, i) => Button("Add" + row.name, row.transform, () => upgrade.SetStatsPlayer(i)).gameObject).ToArray())
                .Set("buttonsRemove", rows.Select((row, i) => Button("Remove" + row.name, row.transform, () => upgrade.SetGiveStatsPlayer(i)).gameObject).ToArray())
                .Set("Valide", Button("Confirm", panel.transform, upgrade.IsYourChoiceFonction, false).gameObject)
                .Set("UIIsValid", box).Set("UIValid", new[] { Choice("Decline", false), Choice("Accept", true), marks[0], marks[1] })
                .Set("SelectUI", marks.Select(mark => mark.Add<Image>()).ToList());
            Button("Back", panel.transform, upgrade.ButtonReturn);
        }
    }
}
