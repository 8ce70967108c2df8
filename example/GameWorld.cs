// The rest of scene 2's world, north of the start (z = +20..+120): a ladder up to a ledge, a one-time door and a
// swinging door, an NPC with its dialogue panel, a town row of buildings, street lights, and the ambient sounds; and
// the FMOD events the player and campfires carry.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.HighDefinition;
using static Example.Wire;

namespace Example
{
    public static partial class Scenes
    {
        static partial void GameWorld()
        {
            Ladder();
            Doors();
            Npc();
            Buildings();
            Lights();
            Sounds();
        }

        private static GameObject Placed(string name, Vector3 position, Transform parent = null, bool active = true)
        {
            GameObject go = Obj(name, parent, active);
            go.transform.position = position;
            return go;
        }

        private static BoxCollider Zone(GameObject go, Vector3 size)
        {
            BoxCollider zone = go.Add<BoxCollider>();
            zone.size = size;
            zone.isTrigger = true;
            return zone;
        }

        /// <summary>A ladder facing -z up to a ledge 5 m high: entries at the bottom and on the ledge, exits at both ends.</summary>
        private static void Ladder()
        {
            GameObject ladder = Placed("Ladder", new Vector3(-10f, 0f, 40f));
            ladder.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            Ground("Ledge", new Vector3(-10f, 4.5f, 46f), new Vector3(6f, 1f, 10f));
            GameObject Entry(string name, Vector3 position, bool top)
            {
                GameObject entry = Placed(name, position, ladder.transform);
                Zone(entry, new Vector3(2f, 2f, 2f));
                entry.Add<LadderCollision>().Set("isOnTheTop", top);
                return entry;
            }
            GameObject Exit(string name, Vector3 position, bool top)
            {
                GameObject exit = Placed(name, position, ladder.transform, false);
                Zone(exit, new Vector3(1f, 1f, 1f));
                exit.Add<LadderExitCol>().Set("isTop", top);
                return exit;
            }
            ladder.Add<LadderMove>()
                .Set("CollisionEnter", new List<GameObject> { Entry("LadderTop", new Vector3(-10f, 5f, 41f), true), Entry("LadderBottom", new Vector3(-10f, 0f, 38.5f), false) })
                .Set("CollisionExit", new List<GameObject> { Exit("LadderTopExit", new Vector3(-10f, 5.5f, 39.5f), true), Exit("LadderBottomExit", new Vector3(-10f, 0.5f, 39.5f), false) });
        }

        /// <summary>The one-time door (opens from its front side only, kept open once saved) and a swinging door.</summary>
        private static void Doors()
        {
            GameObject unique = Placed("UniqueDoor", new Vector3(10f, 0f, 50f));
            unique.Add<Animator>();
            Placed("Door", new Vector3(10f, 1.5f, 50f), unique.transform).Add<BoxCollider>().size = new Vector3(2f, 3f, 0.2f);
            foreach (bool front in new[] { true, false })
            {
                GameObject side = Placed(front ? "UniqueDoorFront" : "UniqueDoorBack", new Vector3(10f, 1f, front ? 49f : 51f), unique.transform);
                Zone(side, new Vector3(2f, 2f, 1f));
                side.Add<UniqueDoorCollider>().Set("IsOpenDoor", front).Set("fMOD_Event", Sound("event:/Door/Unlock"));
            }
            unique.Add<DoorAnimLock>().Set("doorName", "UniqueDoor")
                .Set("destination", Placed("UniqueDoorStand", new Vector3(10f, 0f, 48.5f), unique.transform).transform)
                .Set("lookTowards", Placed("UniqueDoorLook", new Vector3(10f, 0f, 52f), unique.transform).transform);

            GameObject swing = Placed("SwingDoor", new Vector3(10f, 0f, 70f));
            Zone(swing, new Vector3(3f, 2f, 3f));
            Transform pivot = Placed("SwingDoorPivot", new Vector3(9f, 0f, 70f), swing.transform).transform;
            Placed("SwingDoorLeaf", new Vector3(10f, 1.5f, 70f), pivot).Add<BoxCollider>().size = new Vector3(2f, 3f, 0.2f);
            swing.Add<Door>().Set("m_pivotRotation", pivot);
        }

        /// <summary>The NPC "Guide": its dialogue files are under persistentDataPath/Dialog/Guide/.</summary>
        private static void Npc()
        {
            GameObject npc = Placed("Guide", new Vector3(-10f, 0f, 60f));
            Zone(npc, new Vector3(3f, 2f, 3f));
            GameObject panel = Obj("DialogPanel", GameHud, false);
            npc.Add<PNJText>().Set("pnjName", "Guide").Set("dialogText", Text("DialogText", panel.transform));
        }

        /// <summary>The town: a view zone (BuildingManager) facing two rows of buildings (LoadBuilding), 45 and 95 m off;
        /// each row shows a sign (its first child) when seen.</summary>
        private static void Buildings()
        {
            GameObject prefab = Engine.MakeAsset(Obj("Building"));
            Obj("BuildingMesh", prefab.transform).Add<MeshRenderer>();
            GameObject Row(string name, Vector3 position)
            {
                GameObject row = Placed(name, position);
                row.Add<BoxCollider>().size = new Vector3(4f, 4f, 4f);
                Obj(name + "Sign", row.transform).Add<MeshRenderer>().enabled = false;
                row.Add<LoadBuilding>().Set("buildingToSpawn", new List<GameObject> { prefab }).Set("nbBuilding", 2);
                return row;
            }
            GameObject view = Placed("TownView", new Vector3(20f, 0f, 20f));
            view.Add<SphereCollider>().isTrigger = true;
            view.Add<BuildingManager>().Set("buildings", new List<GameObject> { Row("TownRow", new Vector3(40f, 0f, 60f)), Row("FarRow", new Vector3(20f, 0f, 115f)) });
        }

        /// <summary>Street lights along x = -4 (ReatimeLightOptimizer), lanterns watched by a DetectLight on the player, and a porch lamp
        /// whose shadows follow the player in its reach (ActiveDeactiveShadow).</summary>
        private static void Lights()
        {
            Light Lamp(string name, Vector3 position, Transform parent, float range = 10f)
            {
                GameObject lamp = Placed(name, position, parent);
                Obj(name + "Mesh", lamp.transform).Add<MeshRenderer>();
                GameObject bulb = Obj(name + "Light", lamp.transform);
                bulb.transform.localPosition = new Vector3(0f, 3f, 0f);
                bulb.Add<HDAdditionalLightData>();
                Light light = bulb.Add<Light>();
                light.range = range;
                return light;
            }
            GameObject street = Obj("StreetLights");
            street.Add<ReatimeLightOptimizer>().Set("lightThreshold", 40f).Set("shadowThreshold", 30f);
            Lamp("StreetLamp1", new Vector3(-4f, 0f, 20f), street.transform);
            Lamp("StreetLamp2", new Vector3(-4f, 0f, 100f), street.transform);

            List<GameObject> lanterns = new List<GameObject>();
            foreach ((string name, float z) in new[] { ("Lantern1", 95f), ("Lantern2", 115f) })
            {
                GameObject lantern = Placed(name, new Vector3(-6f, 0f, z));
                Obj(name + "Light", lantern.transform).Add<Light>().shadows = LightShadows.Soft;
                lanterns.Add(lantern);
            }
            Obj("LightDetector", GamePlayer.transform).Add<DetectLight>().lampsList = lanterns;

            GameObject porch = Placed("PorchLamp", new Vector3(4f, 0f, 30f));
            porch.Add<ActiveDeactiveShadow>().Set("pointLight", Lamp("Porch", porch.transform.position, porch.transform));
        }

        /// <summary>Ambient sounds heard within 30 m of the camera, and the FMOD events of the player and the campfires.</summary>
        private static void Sounds()
        {
            Placed("Fountain", new Vector3(-6f, 1f, 20f)).Add<FMOD_Spatialization>().Set("eventRef", Sound("event:/Ambience/Fountain")).Set("playDistance", 30f);
            Placed("Windmill", new Vector3(10f, 1f, 118f)).Add<FMOD_Spatialization>().Set("eventRef", Sound("event:/Ambience/Windmill")).Set("playDistance", 30f);
            PlayerSound player = GamePlayer.GetComponent<PlayerSound>();
            foreach (string name in new[] { "footstep", "sword", "land", "hitsound" })
                player.Set(name + "Ref", Sound("event:/Player/" + name));
            player.Set("deathSound", Sound("event:/Player/Death")).Set("playerGetHit", Sound("event:/Player/GetHit"));
            foreach (CampFireSound fire in Object.FindObjectsOfType<CampFireSound>(true))
                fire.Set("eventRef", Sound("event:/CampFire/Fire")).Set("oninteract", Sound("event:/CampFire/Interact"));
        }
    }
}
