/*
 * BepInEx entry point. Awake records the instance, sets up the logger and then applies the Harmony
 * patches declared on each type in this assembly. The static Log helpers depend on that logger, so
 * they only work after Awake.
 */
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using BepInEx.Logging;

namespace REPO_OpenExtractionWithCart
{
    [BepInPlugin(PluginInfo.PLUGIN_GUID, PluginInfo.PLUGIN_NAME, PluginInfo.PLUGIN_VERSION)]
    public class Plugin : BaseUnityPlugin
    {
        private Harmony _harmony;
        public static Plugin instance;
        private static ManualLogSource logger;

        private void Awake()
        {
            Plugin.instance = this;
            // Runs before patching so the patch code and the load message can log.
            CreateCustomLogger();

            this._harmony = new Harmony("OpenExtractionWithCart");
            this.PatchAll();
            Plugin.Log("OpenExtractionWithCart loaded");
        }

        private void PatchAll()
        {
            IEnumerable<Type> types;
            try
            {
                // GetTypes throws if any type fails to load.
                types = Assembly.GetExecutingAssembly().GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Uses the types that did load, dropping the null entries, so their patches still
                // apply.
                types = from t in e.Types where t != null select t;
            }
            foreach (var type in types)
            {
                // Applies the attribute-declared patches on this type, such as the postfix in
                // CartCollisionDetector.
                this._harmony.PatchAll(type);
            }
        }

        private void CreateCustomLogger()
        {
            try
            {
                logger = BepInEx.Logging.Logger.CreateLogSource($"{PluginInfo.PLUGIN_NAME}-{PluginInfo.PLUGIN_VERSION}");
            }
            catch
            {
                // Falls back to the plugin's built-in log source if a named one cannot be created.
                Plugin.logger = Logger;
            }
        }

        internal static void Log(string message)
        {
            logger.LogInfo(message);
        }

        internal static void LogError(string message)
        {
            logger.LogError(message);
        }

        internal static void LogWarning(string message)
        {
            logger.LogWarning(message);
        }
    }
}
