/*
 * Tests the heal drone plug-in through StartLevel, which builds a level and returns the drones its
 * start made. HeldDrone starts one first-level drone and points it at a player of the given
 * health, with the drone activated and its magnet on. The expected numbers come from the config
 * that Host writes: a 1 s interval, a heal of 3 and a drain rate of 1.5. FixedSteps plays physics
 * steps of 0.02 s.
 */
using System.Linq;
using Photon.Pun;
using REPO_HealDrone;
using REPOLib.Modules;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HealDroneTests
    {
        private static readonly Vector3 truckPosition = new Vector3(4f, 0f, -3f);

        private static HealDrone[] StartLevel(int levelsCompleted, bool withTruck = true, int gameMode = 0)
        {
            Host.Load();
            new GameObject("Game Manager").AddComponent<GameManager>().gameMode = gameMode;
            RunManager run = new GameObject("Run Manager").AddComponent<RunManager>();
            run.levelCurrent = new Level { name = "Level - Test" };
            run.levelsCompleted = levelsCompleted;
            LevelGenerator generator = new GameObject("Level Generator").AddComponent<LevelGenerator>();
            // The non-truck point comes first, so a drone at truckPosition means the truck point
            // was picked over it.
            generator.LevelPathPoints.Add(PathPoint(new Vector3(20f, 0f, 20f), false));
            if (withTruck) generator.LevelPathPoints.Add(PathPoint(truckPosition, true));
            // Objects from earlier tests stay in GameObject.scene, so drones that already exist
            // are removed with Except.
            HealDrone[] before = Object.FindObjectsOfType<HealDrone>();
            new GameObject("Loading UI").AddComponent<LoadingUI>().LevelAnimationStart();
            return Object.FindObjectsOfType<HealDrone>().Except(before).ToArray();
        }

        private static LevelPoint PathPoint(Vector3 position, bool truck)
        {
            LevelPoint point = new GameObject("Level Point").AddComponent<LevelPoint>();
            point.transform.position = position;
            point.Room = point.gameObject.AddComponent<RoomVolume>();
            point.Room.Truck = truck;
            return point;
        }

        // A first-level drone, started, holding a player of the given health out of 100.
        private static (HealDrone drone, PlayerHealth health) HeldDrone(int health, int gameMode = 0)
        {
            // Assert.Single fails unless the first level spawned exactly one drone.
            HealDrone drone = Assert.Single(StartLevel(0, gameMode: gameMode));
            drone.gameObject.SendMessage("Start");
            PlayerAvatar player = new GameObject("Player").AddComponent<PlayerAvatar>();
            player.playerHealth = player.gameObject.AddComponent<PlayerHealth>();
            player.playerHealth.maxHealth = 100;
            player.playerHealth.health = health;
            ItemDrone itemDrone = drone.GetComponent<ItemDrone>();
            itemDrone.itemActivated = itemDrone.magnetActive = true;
            itemDrone.playerAvatarTarget = player;
            return (drone, player.playerHealth);
        }

        private static void FixedSteps(HealDrone drone, int steps)
        {
            for (int i = 0; i < steps; i++) drone.gameObject.SendMessage("FixedUpdate");
        }

        [Fact]
        public void AwakeRegistersTheItemUnderItsConfiguredName()
        {
            Assert.Contains("[Info: REPO_HealDrone] 加载预制体成功！Heal Drone", Host.Load());
            Assert.Contains(Plugin.item, Items.RegisteredItems);
            Assert.Equal("Heal Drone", Plugin.item.itemName);
            Assert.NotNull(Plugin.item.prefab.GetComponent<HealDrone>());
        }

        [Fact]
        public void TheFirstLevelSpawnsOneDroneAtTheTruck()
        {
            Assert.Equal(truckPosition, Assert.Single(StartLevel(0)).transform.position);
        }

        [Fact]
        public void SpawnBranches()
        {
            Assert.Empty(StartLevel(1));
            // The plug-ins load once for the whole run, so this entry belongs to the one shared
            // plug-in and is set back two lines later for the tests that follow.
            Plugin.instance.firstLevelSpawn.Value = false;
            Assert.Empty(StartLevel(0));
            Plugin.instance.firstLevelSpawn.Value = true;

            // With no truck point, the drone is expected at Vector3.zero.
            Assert.Equal(Vector3.zero, Assert.Single(StartLevel(0, withTruck: false)).transform.position);
            // In multiplayer the drone comes from the prefab that REPOLib made known to Photon.
            Assert.Equal(truckPosition, Assert.Single(StartLevel(0, gameMode: 1)).transform.position);
        }

        [Fact]
        public void AHeldDroneHealsTheLocalPlayerEachConfiguredInterval()
        {
            (HealDrone drone, PlayerHealth health) = HeldDrone(50);
            // 1.5 comes from Host's config file, not from the default.
            Assert.Equal(1.5f, drone.GetComponent<ItemBattery>().batteryDrainRate);

            // Trace: 55 steps are 1.1 s, which passes one 1 s interval, so one heal of 3 takes 50
            // to 53. With 50 more steps the total is 2.1 s, which passes the second interval and
            // gives 56.
            FixedSteps(drone, 55);
            Assert.Equal(53, health.health);
            FixedSteps(drone, 50);
            Assert.Equal(56, health.health);
            // The held drone is expected to have set a drag of 1. The equipped case below expects
            // the drag left at 0.
            Assert.Equal(1f, drone.GetComponent<PhysGrabObject>().drag);
        }

        [Fact]
        public void InMultiplayerTheMasterHealsThePlayerHeldByTheDrone()
        {
            // IsMasterClient is static and keeps its value across tests, so it is set before the
            // drone is built.
            PhotonNetwork.IsMasterClient = true;
            (HealDrone drone, PlayerHealth health) = HeldDrone(50, gameMode: 1);
            FixedSteps(drone, 55);
            Assert.Equal(53, health.health);
        }

        [Fact]
        public void NoHealAtFullHealthWhileEquippedOrOnAClientThatIsNotTheMaster()
        {
            (HealDrone full, PlayerHealth fullHealth) = HeldDrone(100);
            FixedSteps(full, 55);
            Assert.Equal(100, fullHealth.health);

            (HealDrone equipped, PlayerHealth equippedHealth) = HeldDrone(50);
            // It is set after HeldDrone, so this drone differs from the first case only in being
            // equipped.
            equipped.GetComponent<ItemEquippable>().isEquipped = true;
            FixedSteps(equipped, 55);
            Assert.Equal(50, equippedHealth.health);
            Assert.Equal(0f, equipped.GetComponent<PhysGrabObject>().drag);

            // This is multiplayer, but this client is not the master, so health is expected to
            // stay at 50.
            PhotonNetwork.IsMasterClient = false;
            (HealDrone client, PlayerHealth clientHealth) = HeldDrone(50, gameMode: 1);
            FixedSteps(client, 55);
            Assert.Equal(50, clientHealth.health);
        }
    }
}
