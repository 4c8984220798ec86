// Plain stand-in of the Unity engine (not the engine): assets by path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Assets by path under Engine.ResourcesFolder: a file there comes back as a TextAsset; no art
    /// or sound ships, so anything else is a blank placeholder named after the path (a 64 x 64
    /// Texture2D when a texture is asked for, else a silent 1 s AudioClip). The same path gives the
    /// same object until it is unloaded.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Reset()
        {
            loaded.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance;
            Object asset;
            if (loaded.TryGetValue(key, out asset))
            {
                return asset;
            }

            string file = FindFile(path);
            if (file != null && (systemTypeInstance == null || systemTypeInstance.IsAssignableFrom(typeof(TextAsset))))
            {
                asset = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
            }
            else if (systemTypeInstance == typeof(Texture2D))
            {
                asset = new Texture2D(Texture2D.PlaceholderSize, Texture2D.PlaceholderSize);
                asset.name = path;
            }
            else
            {
                asset = new AudioClip(path, AudioClip.PlaceholderLength);
            }
            loaded[key] = asset;
            return asset;
        }

        /// <summary>
        /// Forgets the asset, so the next Load of its path makes a new one.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> pair in loaded)
            {
                if (pair.Value == assetToUnload)
                {
                    loaded.Remove(pair.Key);
                    return;
                }
            }
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(Engine.ResourcesFolder, path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string[] files = Directory.GetFiles(folder, Path.GetFileName(full) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            return files.Length > 0 ? files[0] : null;
        }
    }
}
