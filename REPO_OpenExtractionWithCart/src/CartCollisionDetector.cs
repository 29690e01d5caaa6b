/*
 * Puts a collision detector on each extraction point's button so that pushing a cart into it
 * presses the button. A Harmony postfix on ExtractionPoint.Start finds a child StaticGrabObject
 * named with the "Button" prefix and adds this component there, skipping start-room points. The
 * component's Awake links it to the parent ExtractionPoint. On each collision it checks that
 * point's state through reflection, then calls ButtonPress.
 */
using BepInEx;
using HarmonyLib;
using System.Reflection;
using UnityEngine;
using BepInEx.Logging;

namespace REPO_OpenExtractionWithCart
{
    [HarmonyPatch]
    public class CartCollisionDetector : MonoBehaviour
    {
        /// <summary>
        /// Handles to ExtractionPoint's non-public fields, read through reflection on each property
        /// access.
        /// </summary>
        internal static FieldInfo extractionStateField = typeof(ExtractionPoint).GetField("currentState", BindingFlags.NonPublic | BindingFlags.Instance);
        internal static FieldInfo isShopField = typeof(ExtractionPoint).GetField("isShop", BindingFlags.NonPublic | BindingFlags.Instance);
        internal static FieldInfo inStartRoomField = typeof(ExtractionPoint).GetField("inStartRoom", BindingFlags.NonPublic | BindingFlags.Instance);

        public ExtractionPoint extractionPoint;
        /// <summary>
        /// With no linked point this yields None, which fails the Idle check in OnCollisionEnter.
        /// </summary>
        public ExtractionPoint.State currentState => extractionPoint ? (ExtractionPoint.State)extractionStateField.GetValue(extractionPoint) : ExtractionPoint.State.None;
        public bool isShop => extractionPoint && (bool)isShopField.GetValue(extractionPoint);

        [HarmonyPatch(typeof(ExtractionPoint), "Start")]
        [HarmonyPostfix]
        public static void OnStart(ExtractionPoint __instance)
        {
            // Start-room extraction points never get a detector.
            if ((bool)inStartRoomField.GetValue(__instance)) return;

            StaticGrabObject[] grabObjects = __instance.GetComponentsInChildren<StaticGrabObject>();
            GameObject buttonObject = null;
            for (int i = 0; i < grabObjects.Length; i++)
            {
                // Only the first matching child gets the component.
                if (grabObjects[i].name.StartsWith("Button"))
                {
                    buttonObject = grabObjects[i].gameObject;
                    break;
                }
            }
            if (buttonObject)
            {
                // Awake runs as the component is added to an active object, so extractionPoint is
                // set before any collision.
                buttonObject.AddComponent<CartCollisionDetector>();
                Plugin.Log("Added CartCollisionDetector component to extraction zone button");
            }
            else
            {
                Plugin.LogWarning("Failed to insert CartCollisionDetector to extraction zone button.");
            }
        }

        public void Awake()
        {
            // Searches this object, then its ancestors, for the nearest ExtractionPoint.
            extractionPoint = GetComponentInParent<ExtractionPoint>();
        }

        private void OnCollisionEnter(Collision collision)
        {
            // Presses only from Idle, so further cart contacts after the first press do nothing
            // while the point is busy.
            if (!extractionPoint || currentState != ExtractionPoint.State.Idle || extractionPoint.isLocked || isShop)
            {
                return;
            }
            // collision.gameObject is the other body, so only a cart hitting the button triggers a
            // press.
            if (!collision.gameObject.GetComponent<PhysGrabCart>())
            {
                return;
            }
            Plugin.Log("Cart pushed into button. Pressing button.");
            extractionPoint.ButtonPress();
        }
    }
}
