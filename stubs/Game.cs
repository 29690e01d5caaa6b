// Stand-in for the host game's own classes, which can't be had here: only the members that the
// plug-ins, the example and the tests call. The methods that the plug-ins patch are kept from
// being inlined, so that no call skips a postfix.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Photon.Pun;
using UnityEngine;

public class Item : ScriptableObject
{
    public string itemName;
    public GameObject prefab;
}

public class Level : ScriptableObject
{
}

public class RunManager : MonoBehaviour
{
    public static RunManager instance;
    public Level levelCurrent;
    public int levelsCompleted;

    private void Awake() => instance = this;
}

public class LevelGenerator : MonoBehaviour
{
    public static LevelGenerator Instance;
    public List<LevelPoint> LevelPathPoints = new List<LevelPoint>();

    private void Awake() => Instance = this;
}

public class LevelPoint : MonoBehaviour
{
    public RoomVolume Room;
}

public class RoomVolume : MonoBehaviour
{
    public bool Truck;
}

public class LoadingUI : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LevelAnimationStart()
    {
    }
}

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    // 1 is multiplayer.
    public int gameMode;

    private void Awake() => instance = this;
}

public static class SemiFunc
{
    public static bool IsMultiplayer() => GameManager.instance.gameMode == 1;
    public static bool IsMasterClient() => PhotonNetwork.IsMasterClient;
}

public class ItemDrone : MonoBehaviour
{
    public bool itemActivated;
    public bool magnetActive;
    public PlayerAvatar playerAvatarTarget;
}

public class PlayerAvatar : MonoBehaviour
{
    public PlayerHealth playerHealth;
}

public class PlayerHealth : MonoBehaviour
{
    public int health;
    public int maxHealth;

    public void Heal(int healAmount, bool effect) => health = Math.Min(health + healAmount, maxHealth);
}

public class PhysGrabObject : MonoBehaviour
{
    public float zeroGravityTime;
    public float drag;
    public float dragTime;
    public float angularDrag;
    public float angularDragTime;

    public void OverrideZeroGravity(float time) => zeroGravityTime = time;

    public void OverrideDrag(float value, float time)
    {
        drag = value;
        dragTime = time;
    }

    public void OverrideAngularDrag(float value, float time)
    {
        angularDrag = value;
        angularDragTime = time;
    }
}

public class ItemEquippable : MonoBehaviour
{
    public bool isEquipped;
}

public class ItemBattery : MonoBehaviour
{
    public float batteryDrainRate;
}

public class Sound
{
    public AudioClip[] Sounds;
}

public class EnemyGnomeAnim : MonoBehaviour
{
    public Sound soundNotice = new Sound();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
    }
}

public class MusicBoxTrap : MonoBehaviour
{
    public Sound MusicBoxMusic = new Sound();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start()
    {
    }
}

public class ExtractionPoint : MonoBehaviour
{
    public enum State
    {
        None,
        Idle,
        Active
    }

    private State currentState;
    // Set by the scene, which the stand-in has not; the tests set them by reflection.
#pragma warning disable CS0169
    private bool isShop;
    private bool inStartRoom;
#pragma warning restore CS0169
    public bool isLocked;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Start() => currentState = State.Idle;

    // A press moves an idle point on to Active.
    public void ButtonPress()
    {
        if (currentState == State.Idle) currentState = State.Active;
    }
}

public class StaticGrabObject : MonoBehaviour
{
}

public class PhysGrabCart : MonoBehaviour
{
}
