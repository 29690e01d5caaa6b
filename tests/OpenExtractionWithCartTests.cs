/*
 * Tests the cart plug-in on extraction points built by StartedPoint: a point with a named child
 * that carries a StaticGrabObject, with its private flags set by reflection, then started. Hit
 * sends a collision to the child and reads the state through the CartCollisionDetector that the
 * plug-in added. A started point is Idle and a press moves it to Active, so Active after a hit
 * means a press and Idle means none.
 */
using System.Reflection;
using REPO_OpenExtractionWithCart;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class OpenExtractionWithCartTests
    {
        private static void SetPrivate(ExtractionPoint point, string field, bool value)
        {
            // These fields are private with no setter. A wrong field name makes GetField give
            // null, and then SetValue throws.
            typeof(ExtractionPoint).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(point, value);
        }

        // An extraction point with a child of that name carrying a StaticGrabObject, started as the
        // engine does; gives the child.
        private static GameObject StartedPoint(out ExtractionPoint point, bool inStartRoom = false, string childName = "Button Extraction")
        {
            Host.Load();
            point = new GameObject("Extraction Point").AddComponent<ExtractionPoint>();
            // The flag must be set before Start is sent, because Start is where the detector is
            // added or left out.
            SetPrivate(point, "inStartRoom", inStartRoom);
            GameObject child = new GameObject(childName);
            child.AddComponent<StaticGrabObject>();
            // The child is parented before Start, so it is under the point when Start runs.
            child.transform.parent = point.transform;
            point.gameObject.SendMessage("Start");
            return child;
        }

        private static ExtractionPoint.State Hit(GameObject button, GameObject other)
        {
            button.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
            // This throws when no detector was added, since GetComponent then gives null.
            return button.GetComponent<CartCollisionDetector>().currentState;
        }

        private static GameObject Cart()
        {
            GameObject cart = new GameObject("Cart");
            cart.AddComponent<PhysGrabCart>();
            return cart;
        }

        [Fact]
        public void StartAddsADetectorToTheButton()
        {
            Assert.Contains("[Info: OpenExtractionWithCart-1.0.0] OpenExtractionWithCart loaded", Host.Load());
            ExtractionPoint point = null;
            GameObject button = null;
            // Output captures the console while StartedPoint runs, so the log written by Start can
            // be checked. The lambda fills button and point through the captured locals.
            Assert.Contains("Added CartCollisionDetector component to extraction zone button", Host.Output(() => button = StartedPoint(out point)));
            Assert.Same(point, button.GetComponent<CartCollisionDetector>().extractionPoint);
        }

        [Fact]
        public void NoDetectorInTheStartRoomOrWithoutAButton()
        {
            Assert.Null(StartedPoint(out _, inStartRoom: true).GetComponent<CartCollisionDetector>());
            // A child named Lever instead of Button Extraction is expected to log this warning.
            Assert.Contains("[Warning: OpenExtractionWithCart-1.0.0] Failed to insert", Host.Output(() => StartedPoint(out _, childName: "Lever")));
        }

        [Fact]
        public void ACartPushedIntoTheButtonPressesIt()
        {
            Assert.Equal(ExtractionPoint.State.Active, Hit(StartedPoint(out _), Cart()));
        }

        [Fact]
        public void NoPressForAnotherObjectALockedPointOrAShop()
        {
            Assert.Equal(ExtractionPoint.State.Idle, Hit(StartedPoint(out _), new GameObject("Player")));

            GameObject lockedButton = StartedPoint(out ExtractionPoint locked);
            locked.isLocked = true;
            Assert.Equal(ExtractionPoint.State.Idle, Hit(lockedButton, Cart()));

            GameObject shopButton = StartedPoint(out ExtractionPoint shop);
            SetPrivate(shop, "isShop", true);
            Assert.Equal(ExtractionPoint.State.Idle, Hit(shopButton, Cart()));
        }
    }
}
