/*
 * Loads the game's assets through Unity's Resources, which is the content root on Unity, so
 * asset names are used as Resources paths. Each asset is loaded once and shared until Unload;
 * the manager can load again after Unload.
 */
namespace Microsoft.Xna.Framework.Content
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework.Graphics;
    using UnityEngine;

    public class ContentManager
    {
        private GUISkin skin;
        private Dictionary<string, object> loadedAssets;

        /// <summary>
        /// The service provider is not used; the skin is the one text is drawn and measured with.
        /// </summary>
        public ContentManager(IServiceProvider serviceProvider, string rootDirectory, GUISkin skin)
        {
            this.RootDirectory = rootDirectory;
            this.skin = skin;
            this.loadedAssets = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Kept as given. Unity's Resources folder plays the part of the content root.
        /// </summary>
        public string RootDirectory { get; set; }

        /// <summary>
        /// Texture2D wraps the Unity texture of that path; SpriteFont is a font on this manager's
        /// skin. Names differing only in case ("Graphics/x", "graphics/x") give the same asset.
        /// </summary>
        public T Load<T>(string assetName)
        {
            object asset;
            if (this.loadedAssets.TryGetValue(assetName, out asset))
            {
                return (T)asset;
            }

            if (typeof(T) == typeof(Microsoft.Xna.Framework.Graphics.Texture2D))
            {
                UnityEngine.Texture2D unityTexture = Resources.Load(assetName, typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
                asset = new Microsoft.Xna.Framework.Graphics.Texture2D(unityTexture, assetName);
            }
            else if (typeof(T) == typeof(SpriteFont))
            {
                asset = new SpriteFont(this.skin);
            }
            else
            {
                throw new NotSupportedException("ContentManager cannot load " + typeof(T).Name + " " + assetName);
            }

            this.loadedAssets.Add(assetName, asset);
            return (T)asset;
        }

        /// <summary>
        /// Forgets every loaded asset, so the next Load of a name loads it again.
        /// </summary>
        public void Unload()
        {
            this.loadedAssets.Clear();
        }
    }
}
