/*
 * Declares a Unity component with no fields or methods, so it adds no state or behavior of its
 * own.
 */
using UnityEngine;

namespace REPO_Shop_Items_in_Level
{
    public class SwitchPlayerUpgradeTracker : MonoBehaviour
    {
    }
}
