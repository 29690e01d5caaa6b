/*
 * Loads two asset bundles of audio clips from beside the plugin DLL at startup and hands them to
 * Harmony postfixes that swap the game's sounds. Awake applies the gnome patch, fills the static
 * sounds list, then applies the music box patch and fills rick. The patches read these static
 * lists whenever the patched objects wake or start.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Gnomed.Patches;

namespace Gnomed
{
    [BepInPlugin(modGUID, modName, modVersion)]

    public class GnomedBase : BaseUnityPlugin
    {
        private const string modGUID = "evrania.Gnomed";
        private const string modName = "Gnomed";
        private const string modVersion = "1.0.0";

        private readonly Harmony harmony = new Harmony(modGUID);

        internal static GnomedBase instance;
        internal ManualLogSource mls;

        internal static List<AudioClip> sounds;

        internal static List<AudioClip> rick;

        internal static AssetBundle bundle;

        public void Awake()
        {
            // The first plugin instance to wake is kept as the shared instance.
            if (instance is null)
            {
                instance = this;
            }

            mls = BepInEx.Logging.Logger.CreateLogSource(modGUID);
            mls.LogInfo("Gnomed Loading...");

            harmony.PatchAll(typeof(GnomedBase));
            harmony.PatchAll(typeof(EnemyGnomeAnimPatch));
            // The gnome patch is already active, so starting with an empty list makes it assign an
            // empty array rather than read null if loading stops early.
            sounds = new List<AudioClip>();

            // Info.Location is the plugin DLL's path; the file name is trimmed so the bundle is
            // looked up in the same folder.
            string bundleLocation = instance.Info.Location;
            bundleLocation = bundleLocation.TrimEnd("Gnomed.dll".ToCharArray());
            //set bundle location
            bundle = AssetBundle.LoadFromFile(bundleLocation + "gnomefx");
            // Returning here means the music box patch is never applied and rick stays null.
            if (bundle is null)
            {
                mls.LogError("Failed to load audio asset!");
                return;
            }

            //populate sounds field w/bundle
            sounds = bundle.LoadAllAssets<AudioClip>().ToList();

            mls.LogInfo("evrania.gnomed is loaded");
            harmony.PatchAll(typeof(MusicBoxMusicPatch));
            rick = new List<AudioClip>();
            bundleLocation = bundleLocation.TrimEnd("Gnomed.dll".ToCharArray());

            //set bundle location
            bundle = AssetBundle.LoadFromFile(bundleLocation + "rick");
            // By this point the music box patch is active and rick is an empty list, so a failed
            // load leaves music boxes with no clips.
            if (bundle is null)
            {
                mls.LogError("Failed to load rick!");
                return;
            }
            //populate rick field w/bundle
            rick = bundle.LoadAllAssets<AudioClip>().ToList();
        }
    }
}
