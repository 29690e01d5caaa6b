using HarmonyLib;

namespace Gnomed.Patches
{
    //this class allows the mod to set its data on said variables
    [HarmonyPatch(typeof(MusicBoxTrap))]
    internal class MusicBoxMusicPatch
    {
        //this method replaces the sounds that the game uses with the ones that the mod found
        [HarmonyPatch("Start")]
        [HarmonyPostfix]
        public static void ReplaceAudio(MusicBoxTrap __instance)
        {
            // Each trap takes a fresh array from the loaded clips when it starts.
            __instance.MusicBoxMusic.Sounds = GnomedBase.rick.ToArray();
        }

    }
}
