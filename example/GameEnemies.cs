// The game scene's enemies, as the scene would hold them: mobs and their spawner north of the start (in the camera's
// view, for lock-on), the dog and its howler to the west, the boss arena south behind its fog door with its hidden
// campfire, and the void under the world. Animation events sit on each enemy's root, where its Animator is.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Example.Wire;

namespace Example
{
    public static partial class Scenes
    {
        static partial void GameEnemies()
        {
            // Mob1 at yaw 180 faces -z, back toward the origin; Mob2, 8 m to its east, faces +z
            // toward the spawner 13 m beyond.
            Mob("Mob1", new Vector3(0f, 0f, 45f), 180f);
            Mob("Mob2", new Vector3(8f, 0f, 45f), 0f);
            GameObject spawner = Obj("MobSpawner");
            spawner.transform.position = new Vector3(0f, 0f, 58f);
            // The spawner's prefab is a third mob, built by the same Mob recipe and passed through
            // Engine.MakeAsset, so spawned mobs share the placed mobs' stats, bar, weapon and
            // sound; any change to Mob reaches all three.
            spawner.Add<EnemySpawn>().Set("enemyPrefab", Engine.MakeAsset(Mob("SpawnedMob", Vector3.zero, 0f)));
            Dog(new Vector3(-25f, 0f, 12f));
            // The boss sits 100 m south of the origin; its fog door and its campfire are placed
            // relative to this position.
            Boss(new Vector3(0f, 0f, -100f));
            GameObject killer = Obj("VoidKillerBox");
            killer.transform.position = new Vector3(80f, -40f, 0f);
            BoxCollider fall = killer.Add<BoxCollider>();
            // Centered at (80, -40, 0), this box spans x from -120 to 280, z from -300 to 300 and
            // y from -41 to -39, well under both the ground at y 0 and the valley floor at y -12.
            fall.size = new Vector3(400f, 2f, 600f);
            fall.isTrigger = true;
            killer.Add<VoidKillerBox>();
        }

        /// <summary>An enemy's root (on the see-through layer 6 for lock-on), its body, agent, Animator, stats, weapon,
        /// blood and look-at point; the weapon damages the player through the given component.</summary>
        private static GameObject Enemy<TWeapon>(string name, Vector3 position, float yaw, int life, int lv, int defence, float attack,
            out CapsuleCollider body, out GameObject weapon, out GameObject blood) where TWeapon : Component
        {
            // Shared by mobs, the dog and the boss: the body capsule, the weapon object and the
            // blood object come back through out parameters so the caller can wire or resize them,
            // as Boss does with the capsule.
            GameObject go = Obj(name);
            go.layer = 6;
            go.transform.position = position;
            go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
            body = go.Add<CapsuleCollider>();
            // With Unity's default capsule height of 2, a center 1 m up makes the collider span y
            // 0 to 2, so the root's pivot stands at the feet.
            body.center = new Vector3(0f, 1f, 0f);
            go.Add<NavMeshAgent>();
            go.Add<Animator>();
            statsLv stats = go.Add<statsLv>();
            stats.life = life;
            stats.dataBoss.Lv = lv;
            stats.defence = defence;
            weapon = Obj(name + "Weapon", go.transform);
            // Local offsets follow the root's yaw, so the hitbox stays 0.8 m in front of the enemy
            // at chest height whichever way it faces.
            weapon.transform.localPosition = new Vector3(0f, 1f, 0.8f);
            CapsuleCollider hitbox = weapon.Add<CapsuleCollider>();
            // The weapon capsule is a trigger, so it reports overlaps without pushing the player.
            hitbox.isTrigger = true;
            weapon.Add<TWeapon>();
            // The attack value goes to the Weapon's linkItem.physic: 40 for mobs, 30 for the dog,
            // 50 for the boss.
            weapon.Add<Weapon>().linkItem.physic = attack;
            blood = Obj(name + "Blood", go.transform);
            blood.Add<ParticleSystem>();
            // The look-at point is 1 m up; Boss later reads this same transform back through
            // GetLookAtCenter as its first-phase center.
            Transform lookAt = Obj(name + "LookAt", go.transform).transform;
            lookAt.localPosition = new Vector3(0f, 1f, 0f);
            go.Add<EnemyLookAtCenter>().Set("m_lookAtCenter", lookAt);
            return go;
        }

        /// <summary>A mob's or the dog's health bar.</summary>
        private static void EnemyBar(GameObject go)
        {
            // The bar is a grandchild of the enemy, under a name+UI object that carries EnemyUI,
            // which gets the bar both as a GameObject and as its Image; the boss uses BossUI and
            // BossBar instead.
            GameObject ui = Obj(go.name + "UI", go.transform);
            GameObject bar = Obj(go.name + "Bar", ui.transform);
            ui.Add<EnemyUI>().Set("image", bar).Set("imageUI", bar.Add<Image>());
        }

        private static GameObject Mob(string name, Vector3 position, float yaw)
        {
            // Mob stats are 400 life, Lv 2, 20 defence and 40 attack; the same values reach every
            // spawned mob through the prefab.
            GameObject go = Enemy<WeaponMobBase>(name, position, yaw, 400, 2, 20, 40f, out CapsuleCollider body, out GameObject weapon, out GameObject blood);
            GameObject charge = Obj(name + "Charge", go.transform);
            // The sprint trigger keeps BoxCollider's default size and sits at the root's origin,
            // since the charge object gets no offset.
            BoxCollider sprint = charge.Add<BoxCollider>();
            sprint.isTrigger = true;
            EnemyBar(go);
            // statsEnemy is the statsLv that Enemy filled, fetched back with GetComponent because
            // Enemy does not return it.
            MobBase mob = go.Add<MobBase>().Set("SprintCollider", sprint).Set("EnemyWeapon", weapon).Set("DeadBloodParticle", blood)
                .Set("statsEnemy", go.GetComponent<statsLv>()).Set("bodycollider", body);
            go.Add<AnimScript>().Set("mob", mob);
            GameObject sound = Obj(name + "Sound", go.transform);
            // The mob's sound plays within 30 m.
            sound.Add<FMOD_Spatialization>().Set("eventRef", Sound("event:/Enemy/Mob")).Set("playDistance", 30f);
            sound.Add<MobSound>();
            return go;
        }

        /// <summary>The dog, resting until its break ends (EndBreakDog), with its howler on watch from the start (its Start
        /// keeps where it stands for its Reload); once it has alerted the mobs, only the dog's howl switches it on again.</summary>
        private static void Dog(Vector3 position)
        {
            // The dog is weaker than a mob (150 life, Lv 1, 10 defence, 30 attack) and, at yaw 90,
            // faces +x toward the start.
            GameObject go = Enemy<WeaponMobBase>("Dog", position, 90f, 150, 1, 10, 30f, out CapsuleCollider body, out GameObject jaw, out GameObject blood);
            // Enemy named the weapon DogWeapon; it is renamed afterwards, so anything looked up by
            // name must use DogJaw.
            jaw.name = "DogJaw";
            EnemyBar(go);
            GameObject howler = Obj("Howler", go.transform);
            howler.Add<Howling>();
            Dog dog = go.Add<Dog>().Set("EnemyWeapon", jaw).Set("DeadBloodParticle", blood).Set("HowerScript", howler);
            // bodyCollider and isWander are assigned as fields directly instead of through Set.
            dog.bodyCollider = body;
            dog.isWander = false;
            go.Add<DogAnimatorScript>().Set("dogMob", dog);
            go.Add<DogSound>().Set("howl", Sound("event:/Enemy/DogHowl")).Set("doublebite", Sound("event:/Enemy/DogDoubleBite"))
                .Set("singlebite", Sound("event:/Enemy/DogSingleBite")).Set("die", Sound("event:/Enemy/DogDie"));
        }

        /// <summary>The boss facing its fog door, with its hitboxes, trails, particles, health bars, music and sounds; the door and
        /// the campfire shown once it is beaten.</summary>
        private static void Boss(Vector3 position)
        {
            // The boss shares the mob's 400 life and 20 defence but hits for 50; yaw 0 faces +z,
            // toward its fog door 12 m north.
            GameObject go = Enemy<WeaponBoss>("Boss", position, 0f, 400, 0, 20, 50f, out CapsuleCollider body, out GameObject hammer, out GameObject blood);
            // The boss body is bigger than Enemy's default: radius 1, height 3, centered 1.5 m up,
            // so it spans y 0 to 3 like the torso boxes below.
            body.center = new Vector3(0f, 1.5f, 0f);
            body.radius = 1f;
            body.height = 3f;
            hammer.name = "BossHammer";
            // The only attack hitbox is the hammer's trigger capsule from Enemy; this single list
            // and the trails list are handed to all six attack slots further down.
            List<CapsuleCollider> hits = new List<CapsuleCollider> { hammer.GetComponent<CapsuleCollider>() };
            List<GameObject> trails = new[] { "BossTrail1", "BossTrail2" }.Select(name =>
            {
                GameObject trail = Obj(name, hammer.transform);
                trail.Add<TrailRenderer>();
                return trail;
            }).ToList();
            // Each box is 2 by 3 by 2 m and rests on the ground like the body capsule; the trigger
            // and enabled flags let one helper make the solid phase bodies and the hidden wave
            // trigger.
            BoxCollider Box(string name, bool trigger, bool enabled)
            {
                BoxCollider box = Obj(name, go.transform).Add<BoxCollider>();
                box.size = new Vector3(2f, 3f, 2f);
                box.center = new Vector3(0f, 1.5f, 0f);
                box.isTrigger = trigger;
                box.enabled = enabled;
                return box;
            }
            // The phase-two crush trigger starts disabled and keeps the default capsule size.
            CapsuleCollider crush = Obj("BossCrush", go.transform).Add<CapsuleCollider>();
            crush.isTrigger = true;
            crush.enabled = false;
            Transform Point(string name, float height)
            {
                Transform point = Obj(name, go.transform).transform;
                point.localPosition = new Vector3(0f, height, 0f);
                return point;
            }
            ParticleSystem Particles(string name) => Obj(name, go.transform).Add<ParticleSystem>();
            GameObject sparks = Obj("BossSparks", go.transform);
            sparks.Add<ParticleSystem>();
            sparks.Add<BossFX>().Set("sparksParticle", sparks);
            // Victory hangs under the HUD canvas, which Hud() must have created before this runs.
            GameObject victory = Obj("Victory", GameHud, false);
            Text("VictoryText", victory.transform).text = "Victory";
            // The campfire is 10 m south of the boss, at z = -110, on the far side of the boss
            // from the door.
            Campfire("BossCampFire", position + new Vector3(0f, 0f, -10f));
            // GameObject.Find only sees active objects, so the campfire is found by its root name
            // while still active and only then hidden.
            GameObject campfire = GameObject.Find("BossCampFire");
            campfire.SetActive(false);

            Transform door = Obj("BossDoor").transform;
            // The door stands 12 m north of the boss, at z = -88, between the start and the arena.
            door.position = position + new Vector3(0f, 0f, 12f);
            GameObject fog = Obj("BossFog", door);
            fog.Add<ParticleSystem>();
            GameObject fogDoor = Obj("BossFogDoor", door);
            BoxCollider wall = fogDoor.Add<BoxCollider>();
            // Both boxes sit on the same object: the 0.5 m solid wall blocks the way while the 3 m
            // trigger reaches 1.5 m to each side, so the player overlaps the trigger about 1.25 m
            // before touching the wall.
            wall.size = new Vector3(8f, 4f, 0.5f);
            BoxCollider area = fogDoor.Add<BoxCollider>();
            area.size = new Vector3(8f, 4f, 3f);
            area.isTrigger = true;
            Transform lookAt = Obj("BossFogLookAt", door).transform;
            // Turned 180 degrees, this point faces -z, into the arena.
            lookAt.rotation = Quaternion.Euler(0f, 180f, 0f);
            door.gameObject.Add<BossDoor>().Set("door", fog).Set("doorCollision", fogDoor);

            // door.GetComponent<BossDoor>() depends on the BossDoor added just above, and
            // GetComponent still finds CampFire on the now inactive campfire; phase one's torso
            // starts enabled, while phase two's torso and the wave trigger start disabled.
            Boss boss = go.Add<Boss>().Set("BossDoor", door.GetComponent<BossDoor>()).Set("BossCampFire", campfire.GetComponent<CampFire>())
                .Set("statsLv", go.GetComponent<statsLv>()).Set("distanceCombo", 6f).Set("powerEjection", 10f)
                .Set("speedTurnAround", 20f).Set("timeTurnAround", 2f)
                .Set("particleSystemDeath", Particles("BossDeathParticles")).Set("simpleBloodParticle", blood.GetComponent<ParticleSystem>())
                .Set("BloodParticle", new List<ParticleSystem> { Particles("BossBlood1"), Particles("BossBlood2") })
                .Set("shockWaveParticle", Particles("BossShockWave").gameObject)
                .Set("bodyColliderPhase1", Box("BossTorso", false, true)).Set("bodyColliderPhase2", Box("BossTorso2", false, false))
                .Set("WaveCollider", Box("BossWave", true, false)).Set("crushingColliderP2", crush)
                .Set("bodyTransform", Obj("BossModel", go.transform).transform).Set("Victory", victory)
                .Set("firstPhaseLookAtCenter", go.GetComponent<EnemyLookAtCenter>().GetLookAtCenter())
                .Set("secondPhaseLookAtCenter", Point("BossLookAt2", 1.5f)).Set("JumpLookAtCenter", Point("BossJumpLookAt", 4f));
            // Field names are built as colliders or trailsEffect + attack + Attack + phase, e.g.
            // collidersJumpAttackP2; all twelve fields get the same two list instances, so a
            // change to either list reaches every attack.
            foreach (string phase in new[] { "P1", "P2" })
                foreach (string attack in new[] { "Basic", "Jump", "Combo" })
                    boss.Set("colliders" + attack + "Attack" + phase, hits).Set("trailsEffect" + attack + "Attack" + phase, trails);
            // The fog destination is a child at the door's own position, since it gets no offset.
            fogDoor.Add<ColliderBossDoor>().Set("doorCollision", wall).Set("doorLookAt", lookAt)
                .Set("destination", Obj("BossFogDestination", door).transform).Set("boss", boss);

            GameObject music = Obj("BossMusic", go.transform);
            // FadeInFmod lives on a child music object, while BossSound stays on the root with the
            // Animator.
            go.Add<BossSound>().Set("FadeInFmod", music.Add<FadeInFmod>().Set("fMOD_Event", Sound("event:/Music/Boss")))
                .Set("bossWalk", Sound("event:/Boss/Walk")).Set("dismember", Sound("event:/Boss/Dismember")).Set("Land", Sound("event:/Boss/Land"));
            go.Add<BossDeathShaders>().Set("bossMaterial", new Material()).Set("startCutOffValue", 4f);
            GameObject ui = Obj("BossUI", go.transform);
            GameObject panel = Obj("BossUIPanel", ui.transform, false);
            // The boss has two health displays: BossUI under its own root and BossBar on the HUD
            // canvas, both given the same Boss.
            ui.Add<BossUI>().Set("image", Obj("BossUIFill", panel.transform).Add<Image>()).Set("text", Text("BossUIName", panel.transform))
                .Set("go", panel).Set("boss", boss);
            GameObject hud = Obj("BossBar", GameHud);
            GameObject bar = Obj("BossBarPanel", hud.transform, false);
            // Fill adds a RectTransform before the Image so each fill is a UI element under the
            // bar panel.
            Image Fill(string name)
            {
                GameObject fill = Obj(name, bar.transform);
                fill.Add<RectTransform>();
                return fill.Add<Image>();
            }
            hud.Add<BossBar>().Set("boss", boss).Set("bossBar", bar).Set("bossName", Text("BossName", bar.transform))
                .Set("healthBarFill", Fill("BossHealth")).Set("healthBarFillEnd", Fill("BossHealthEnd"));
        }
    }
}
