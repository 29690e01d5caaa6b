// The host's part, which can't run here, played through the stand-in in stubs/: loads the plug-ins
// as BepInEx does and plays one level in single player. Config files are read from
// BepInEx/config/<GUID>.cfg under the folder it runs in.
using System;
using System.Linq;
using BepInEx.Bootstrap;
using REPO_HealDrone;
using REPO_OpenExtractionWithCart;
using REPO_Shop_Items_in_Level;
using UnityEngine;

// Loads the plug-ins of three assemblies, builds a single-player manor level by hand and drives
// each plug-in through it, printing what it finds. The managers and path points are set up before
// LoadingUI.LevelAnimationStart is called. After that, the drone heals a held player, a cart hits
// an extraction button, a gnome and a music box print their clips, and a shop item is checked for
// its tracker. AddComponent sends only Awake, so Start, FixedUpdate and OnCollisionEnter are sent
// by hand.
Chainloader.LoadPlugins(typeof(HealDrone).Assembly, typeof(Gnomed.GnomedBase).Assembly, typeof(CartCollisionDetector).Assembly);

// A first level in single player, with one path point in the truck room.
new GameObject("Game Manager").AddComponent<GameManager>();
RunManager run = new GameObject("Run Manager").AddComponent<RunManager>();
run.levelCurrent = new Level { name = "Level - Manor" };
LevelGenerator generator = new GameObject("Level Generator").AddComponent<LevelGenerator>();
foreach (bool truck in new[] { false, true })
{
    LevelPoint point = new GameObject("Level Point").AddComponent<LevelPoint>();
    point.transform.position = truck ? new Vector3(3f, 0f, 5f) : new Vector3(40f, 0f, 12f);
    point.Room = point.gameObject.AddComponent<RoomVolume>();
    point.Room.Truck = truck;
    generator.LevelPathPoints.Add(point);
}
new GameObject("Loading UI").AddComponent<LoadingUI>().LevelAnimationStart();

// Only scene objects are searched, so a bundle's prefab is not counted. Single throws unless the
// level start made exactly one drone.
HealDrone drone = UnityEngine.Object.FindObjectsOfType<HealDrone>().Single();
Console.WriteLine($"Heal drone spawned at {drone.transform.position}");
// Neither AddComponent nor Instantiate sends Start, so it is sent here before the drone is used.
drone.gameObject.SendMessage("Start");
PlayerAvatar player = new GameObject("Player").AddComponent<PlayerAvatar>();
player.playerHealth = player.gameObject.AddComponent<PlayerHealth>();
player.playerHealth.maxHealth = 100;
player.playerHealth.health = 40;
ItemDrone itemDrone = drone.GetComponent<ItemDrone>();
itemDrone.itemActivated = itemDrone.magnetActive = true;
itemDrone.playerAvatarTarget = player;
Console.WriteLine($"Player health before the drone: {player.playerHealth.health}/{player.playerHealth.maxHealth}");
// Ten seconds of fixed steps.
for (int step = 0; step < 500; step++) drone.gameObject.SendMessage("FixedUpdate");
Console.WriteLine($"Player health after 10 s held: {player.playerHealth.health}/{player.playerHealth.maxHealth}");

ExtractionPoint extraction = new GameObject("Extraction Point").AddComponent<ExtractionPoint>();
GameObject button = new GameObject("Button");
button.AddComponent<StaticGrabObject>();
button.transform.parent = extraction.transform;
extraction.gameObject.SendMessage("Start");
// This is null if Start added no detector, and then the next line throws.
CartCollisionDetector detector = button.GetComponent<CartCollisionDetector>();
Console.WriteLine($"Extraction point before the cart: {detector.currentState}");
GameObject cart = new GameObject("Cart");
cart.AddComponent<PhysGrabCart>();
// The Collision reaches OnCollisionEnter because that method takes a parameter.
button.SendMessage("OnCollisionEnter", new Collision { gameObject = cart });
Console.WriteLine($"Extraction point after the cart: {detector.currentState}");

EnemyGnomeAnim gnome = new GameObject("Gnome").AddComponent<EnemyGnomeAnim>();
// Sound.Sounds starts as null, so this throws unless the gnome's Awake set the clips.
Console.WriteLine($"Gnome clips: {string.Join(", ", gnome.soundNotice.Sounds.Select(clip => clip.name))}");
MusicBoxTrap musicBox = new GameObject("Music Box").AddComponent<MusicBoxTrap>();
musicBox.gameObject.SendMessage("Start");
Console.WriteLine($"Music box clips: {string.Join(", ", musicBox.MusicBoxMusic.Sounds.Select(clip => clip.name))}");

GameObject marked = new GameObject("Shop Item");
marked.AddComponent<SwitchPlayerUpgradeTracker>();
// Object's implicit bool conversion is true for any non-null component.
Console.WriteLine($"SwitchPlayerUpgradeTracker found on {marked.name}: {(bool)marked.GetComponent<SwitchPlayerUpgradeTracker>()}");
