/*
 * Registers a custom drone item loaded from an asset bundle beside the plugin DLL, and spawns one
 * near the truck on a run's first level. Awake binds the config entries and publishes the plugin
 * through static fields. It then loads and registers the item, attaches the HealDrone behaviour to
 * its prefab, and only then applies the Harmony patches, so the level-start patch runs only when
 * the item loaded. The patch reads the static instance and item fields set by Awake, and HealDrone
 * copies its heal settings from the same config entries.
 */
using BepInEx;
using HarmonyLib;
using System.Reflection;
using UnityEngine;
using BepInEx.Configuration;
using REPOLib.Modules;
using static REPOLib.Modules.Items;
using BepInEx.Logging;
using Photon.Pun;
namespace REPO_HealDrone
{
    [BepInPlugin("com.Norletia.REPO.HealDrone", "REPO_HealDrone", "1.0.0")]
    // 声明依赖目标mod的BepInDependency
    [BepInDependency("REPOLib", BepInDependency.DependencyFlags.HardDependency)]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Loaded item asset, shared with the level-start patch, which clones its prefab in single
        /// player.
        /// </summary>
        public static Item item;

        public ConfigEntry<int> healAmount;
        public ConfigEntry<int> healSecond;
        public ConfigEntry<float> batteryDrain;
        public ConfigEntry<string> itemName;
        public ConfigEntry<bool> healEffect;
        public ConfigEntry<bool> firstLevelSpawn;

        public static ManualLogSource logger;
        public static Plugin instance; // 静态引用供 Patch 类调用
        public static UnityEngine.Audio.AudioMixerGroup[] groups;
        public void Awake()
        {
            instance = this; // 初始化静态引用
            // 插件名字加载成功后的输出
            logger = Logger;
            Logger.LogInfo("repo_healdrone插件加载成功！");

            // 配置
            itemName = Config.Bind("HealDrone", "Item UI Name", "治疗无人机", "UI显示物品名字,方便不同语种用户/Display item names in the UI to support multilingual users.");
            // Interval in whole seconds between heals; HealDrone compares its accumulated
            // fixed-step time against this value.
            healSecond = Config.Bind("HealDrone", "Treatment Interval", 2, "治疗的时间间隔 / Treatment Interval");
            healAmount = Config.Bind("HealDrone", "healAmount", 1, "每次恢复生命值量 / Heal Amount Per Interval Second");
            // Copied into each drone's battery drain rate when that drone starts.
            batteryDrain = Config.Bind("HealDrone", "BatteryDrainRate", 0.5f, "每秒电量消耗量(最大值为100) / Battery Drain Amount Per Second (Max 100)");
            healEffect = Config.Bind("HealDrone", "HealEffect", false, "是否播放治疗特效(间隔小于5时不建议开启,间隔大于5时可以增加沉浸感)  / Enable healing effects (Not recommended when interval < 5; enhances immersion when interval> 5)");
            firstLevelSpawn = Config.Bind("HealDrone", "FirstLevelSpawn", true, "是否在第一关时默认生成? / Should it spawn by default in the first level?");

            // 根据目前mod的dll找到对应assetbundle的文件路径(用于加载自定义预制体)
            string executingAssemblyLocation = Assembly.GetExecutingAssembly().Location;
            string directoryName = System.IO.Path.GetDirectoryName(executingAssemblyLocation);
            // The bundle file has no extension and must sit in the same folder as the plugin DLL.
            string bundlePath = System.IO.Path.Combine(directoryName, "repo_healdrone");
            // 加载自定义预制体资源
            AssetBundle bundle = AssetBundle.LoadFromFile(bundlePath);
            // 找到预制体资源,将其注册成物品,并挂载组件 
            item = bundle.LoadAsset<Item>("Item Drone Heal");

            if (item != null)
            {
                item.itemName = itemName.Value;
                // The name is set before registration, so the registered item carries the
                // configured UI name.
                RegisterItem(item);
                Logger.LogInfo("加载预制体成功！" + item.itemName);


                // Adding the behaviour to the prefab means every instance spawned from it, locally
                // or over the network, carries HealDrone.
                item.prefab.AddComponent<HealDrone>();
                // 自动合并此类及基类中的所有补丁
                var harmony = new HarmonyLib.Harmony("com.NorletiaMod.REPO.HealDrone");
                // Patching happens inside this branch, so a failed bundle load leaves the spawn
                // patch inactive and it never reaches a null item.
                harmony.PatchAll();
            }
            else
            {
                Logger.LogInfo("加载预制体失败！");
            }

        }

    }

    [HarmonyPatch(typeof(LoadingUI))]
    static class LoadingUIPatch
    {
        [HarmonyPatch("LevelAnimationStart")]
        [HarmonyPostfix]
        static void Patch(LoadingUI __instance)
        {
            // Runs after every level's loading animation starts; levelsCompleted counts finished
            // levels, so 0 marks the run's first level.
            Plugin.logger.LogInfo(string.Format("当前关卡:{0}第{1}关", RunManager.instance.levelCurrent.name, RunManager.instance.levelsCompleted));

            // The config check comes after the log, so the level is logged even when spawning is
            // turned off.
            if (!Plugin.instance.firstLevelSpawn.Value) return;
            bool isFirstLevel = RunManager.instance.levelsCompleted == 0;
            if (isFirstLevel)
            {
                Vector3 truckPos = Vector3.zero;

                // 遍历关卡路径点,找到卡车所在房间的位置
                foreach (var levelPoint in LevelGenerator.Instance.LevelPathPoints)
                {
                    // Takes the first path point whose room is the truck room; any later truck
                    // points are ignored.
                    if (levelPoint.Room.Truck)
                    {
                        truckPos = levelPoint.transform.position;
                        break;
                    }

                }
                // If no truck point exists, the position stays at the world origin, and this log
                // message is the only fallback.
                if (truckPos == Vector3.zero)
                {
                    Plugin.logger.LogInfo("未找到卡车位置,生成在大门口");
                }

                // 在该位置生成物品
                // 使用 Quaternion.identity 表示不旋转，或者根据需要设置旋转
                Quaternion spawnRotation = Quaternion.identity;
                // 判断模式是否多人 ( 若为多人 则网络生成预制体。  否则直接本地生成预制体)
                bool isMultiplayer = SemiFunc.IsMultiplayer();
                // Multiplayer spawns go through Photon by the prefab's resource path as a room
                // object, so every client gets the drone; single player clones the registered
                // prefab directly.
                if (isMultiplayer)
                {
                    // 多人模式下，需要通过网络同步生成物品
                    PhotonNetwork.InstantiateRoomObject("Items/Item Drone Heal", truckPos, spawnRotation);
                }
                else
                {
                    // 单机模式下，直接本地生成物品                
                    GameObject.Instantiate(Plugin.item.prefab, truckPos, spawnRotation);
                }

            }
        }

    }
}
