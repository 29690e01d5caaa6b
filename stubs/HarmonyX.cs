// Stand-in for HarmonyX, the Harmony that BepInEx ships: it has PatchAll(Type), which Lib.Harmony
// lacks. The patching itself is Lib.Harmony's.
using System;

namespace HarmonyLib
{
    public static class HarmonyXExtensions
    {
        public static void PatchAll(this Harmony harmony, Type type) => harmony.CreateClassProcessor(type).Patch();
    }
}
