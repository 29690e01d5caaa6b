// Stand-in for Unity's AssetBundle. The real bundles are binary files built with the game's editor
// and can't be made here, so this reads a plain text form: one asset a line, its type and its name
// ("AudioClip Notice"); an asset that has a prefab lists the prefab's components after a colon
// ("Item Item Drone Heal: ItemDrone PhysGrabObject") and gets a GameObject of the same name
// carrying them. Blank lines and lines that start with # are skipped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly List<Object> assets = new List<Object>();

        // Like the engine, gives null for a file that is not there.
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            AssetBundle bundle = new AssetBundle();
            foreach (string line in File.ReadAllLines(path).Where(line => line.Trim().Length > 0 && !line.StartsWith("#")))
            {
                string[] parts = line.Split(':');
                string[] typeAndName = parts[0].Trim().Split(new[] { ' ' }, 2);
                Object asset = (Object)Activator.CreateInstance(StandInType(typeAndName[0]));
                asset.name = typeAndName[1];
                if (parts.Length > 1)
                {
                    GameObject prefab = new GameObject(asset.name);
                    GameObject.scene.Remove(prefab);
                    foreach (string component in parts[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        prefab.AddComponent(StandInType(component));
                    }
                    asset.GetType().GetField("prefab").SetValue(asset, prefab);
                }
                bundle.assets.Add(asset);
            }
            return bundle;
        }

        private static Type StandInType(string name) => typeof(AssetBundle).Assembly.GetTypes().First(type => type.Name == name);

        public T LoadAsset<T>(string name) where T : Object => assets.OfType<T>().FirstOrDefault(asset => asset.name == name);

        public T[] LoadAllAssets<T>() where T : Object => assets.OfType<T>().ToArray();
    }
}
