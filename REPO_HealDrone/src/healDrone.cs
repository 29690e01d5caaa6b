/*
 * Heals the player a drone is attached to, at a fixed interval, while the drone is active and not
 * equipped. Start caches sibling components and copies the heal settings from the plugin's config.
 * FixedUpdate then drives the timer and the heal calls.
 */
using BepInEx;
using HarmonyLib;
using UnityEngine;
namespace REPO_HealDrone
{
    public class HealDrone : MonoBehaviour
    {

        public AudioClip[] healDroneClips;
        public Sound healDroneSound;
        private ItemDrone itemDrone;
        private PhysGrabObject myPhysGrabObject;
        private ItemEquippable itemEquippable;
        private ItemBattery itemBattery;

        public bool healPlayer = true;
        /// <summary>
        /// These defaults are replaced in Start by the config values.
        /// </summary>
        public int healAmount = 5;
        public int healSecond = 1;
        public float batteryDrain = 0.5f;

        private float healTimer = 0f;
        private void Start()
        {
            this.itemDrone = base.GetComponent<ItemDrone>();
            this.myPhysGrabObject = base.GetComponent<PhysGrabObject>();
            this.itemEquippable = base.GetComponent<ItemEquippable>();
            this.itemBattery = base.GetComponent<ItemBattery>();

            this.healAmount = Plugin.instance.healAmount.Value;
            this.healSecond = Plugin.instance.healSecond.Value;
            this.batteryDrain = Plugin.instance.batteryDrain.Value;

            // Overrides the battery's drain rate for this drone only.
            this.itemBattery.batteryDrainRate = batteryDrain;
        }
        void FixedUpdate()
        {
            if (this.itemEquippable.isEquipped) { return; }
            // In game mode 1 only the master client continues, so the timer and heals run on that
            // client alone.
            if (GameManager.instance.gameMode == 1 && !SemiFunc.IsMasterClient()) { return; }
            // 治疗无人机激活时
            if (itemDrone.itemActivated)
            {
                // Each override lasts 0.1 s and is renewed every fixed step, so the drone floats
                // with high drag only while active.
                myPhysGrabObject.OverrideZeroGravity(0.1f);
                myPhysGrabObject.OverrideDrag(1f, 0.1f);
                myPhysGrabObject.OverrideAngularDrag(10f, 0.1f);
                // 无人机激活情况下 且 吸附玩家时 每隔治疗间隔治疗一次玩家      
                if (healPlayer && itemDrone.itemActivated && itemDrone.magnetActive && itemDrone.playerAvatarTarget != null)
                {
                    // With fixedDeltaTime 0.02 and healSecond 2, the check passes after about 100
                    // steps, giving healAmount health every 2 seconds. A healSecond of 0 or less
                    // heals on every step.
                    healTimer += Time.fixedDeltaTime; // 累加时间

                    // 获取玩家血量组件
                    PlayerHealth playerHealth = itemDrone.playerAvatarTarget.playerHealth;
                    // 达到治疗间隔后
                    if (healTimer >= healSecond)
                    {
                        if (playerHealth.health < playerHealth.maxHealth)
                        {
                            playerHealth.Heal(healAmount, Plugin.instance.healEffect.Value);
                        }
                        // The timer resets even when the player was at full health, and any
                        // overshoot past the interval is dropped.
                        healTimer = 0f; // 重置计时器    
                    }

                }
                else
                {

                    // Losing the magnet or the target restarts the interval; while the drone is
                    // inactive, the timer keeps its value.
                    healTimer = 0f; // 重置计时器
                }
            }




        }



    }

}
