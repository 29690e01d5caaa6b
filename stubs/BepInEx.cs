// Stand-in for BepInEx, the plug-in loader, which can't run here: the plug-in attributes,
// BaseUnityPlugin with its Logger, Info and Config, the console log sources, and the chainloader's
// part of creating each plug-in class on a GameObject of its own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
        }

        public string GUID { get; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency = 1
        }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags)
        {
        }
    }

    public class PluginInfo
    {
        public string Location { get; internal set; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        // Set up before the plug-in's Awake runs, as the loader does.
        protected BaseUnityPlugin()
        {
            BepInPlugin metadata = GetType().GetCustomAttribute<BepInPlugin>();
            Logger = Logging.Logger.CreateLogSource(metadata.Name);
            Info = new PluginInfo { Location = GetType().Assembly.Location };
            Config = new ConfigFile(Path.Combine("BepInEx", "config", metadata.GUID + ".cfg"));
        }

        public ManualLogSource Logger { get; }
        public PluginInfo Info { get; }
        public ConfigFile Config { get; }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        /// <summary>
        /// Creates each [BepInPlugin] class of the assemblies as a component on a new GameObject, so
        /// that its Awake runs.
        /// </summary>
        public static void LoadPlugins(params Assembly[] pluginAssemblies)
        {
            foreach (Type type in pluginAssemblies.SelectMany(assembly => assembly.GetTypes()).Where(type => type.GetCustomAttribute<BepInPlugin>() != null))
            {
                new GameObject(type.FullName).AddComponent(type);
            }
        }
    }
}

namespace BepInEx.Configuration
{
    /// <summary>
    /// Reads the `[Section]` and `Key = value` lines of the file, when it is there; nothing is written.
    /// </summary>
    public class ConfigFile
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public ConfigFile(string path)
        {
            if (!File.Exists(path)) return;
            string section = "";
            foreach (string line in File.ReadAllLines(path).Select(line => line.Trim()))
            {
                int equals = line.IndexOf('=');
                if (line.StartsWith("["))
                {
                    section = line.Trim('[', ']');
                }
                else if (equals > 0 && !line.StartsWith("#"))
                {
                    values[section + "\n" + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            bool found = values.TryGetValue(section + "\n" + key, out string text);
            return new ConfigEntry<T> { Value = found ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture) : defaultValue };
        }
    }

    public class ConfigEntry<T>
    {
        public T Value { get; set; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string sourceName;

        public ManualLogSource(string sourceName)
        {
            this.sourceName = sourceName;
        }

        public void LogInfo(object data) => Log("Info", data);
        public void LogWarning(object data) => Log("Warning", data);
        public void LogError(object data) => Log("Error", data);

        private void Log(string level, object data) => Console.WriteLine($"[{level}: {sourceName}] {data}");
    }

    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string sourceName) => new ManualLogSource(sourceName);
    }
}
