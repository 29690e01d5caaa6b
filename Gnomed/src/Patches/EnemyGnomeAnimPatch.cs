using HarmonyLib;

namespace Gnomed.Patches
{
    //this class allows the mod to set its data on said variables
    [HarmonyPatch(typeof(EnemyGnomeAnim))]
    internal class EnemyGnomeAnimPatch
    {
        //this method replaces the sounds that the game uses with the ones that the mod found
        [HarmonyPatch("Awake")]
        [HarmonyPostfix]
        public static void ReplaceAudio(EnemyGnomeAnim __instance)
        {
            // Each gnome gets its own array copied from the shared list when it wakes.
            __instance.soundNotice.Sounds = GnomedBase.sounds.ToArray();
        }

    }
}
