using System;
using System.IO;
using BepInEx.Bootstrap;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Harmony patches are global to the process, so the plug-ins are loaded once per run, through
    /// the loader, after their config files are written; the tests run one at a time.
    /// </summary>
    public static class Host
    {
        private static readonly string loadLog;

        static Host()
        {
            // Values other than the defaults, so that the tests show that they are read.
            Directory.CreateDirectory("BepInEx/config");
            File.WriteAllText("BepInEx/config/com.Norletia.REPO.HealDrone.cfg", "[HealDrone]\nItem UI Name = Heal Drone\nTreatment Interval = 1\nhealAmount = 3\nBatteryDrainRate = 1.5\n");
            loadLog = Output(() => Chainloader.LoadPlugins(typeof(REPO_HealDrone.Plugin).Assembly, typeof(Gnomed.GnomedBase).Assembly, typeof(REPO_OpenExtractionWithCart.Plugin).Assembly));
        }

        /// <summary>
        /// Loads the plug-ins on the first call and gives what they logged while loading.
        /// </summary>
        public static string Load() => loadLog;

        public static string Output(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
