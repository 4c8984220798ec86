/*
 * Editor marker for the player's start point. It loads only an icon sprite, allows a single
 * instance and is flagged as drawn only in the editor. It creates no body or geom of its own.
 */
#region Using Statements

using System.Xml.Serialization;

using GameStateManagement;
using GameStateManagement.GameObjects;
using GameStateManagement.GameObjects.Helpers;
using GameStateManagement.Animations;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

#endregion

namespace  GameStateManagement.GameObjects.Objects 
{
    public class PlayerStartposition : LinkableObject
    {
        #region Initialization

        public PlayerStartposition()
        {
        }

        public PlayerStartposition(Vector2 position)
            : base(position)
        {

        }

        protected override void SharedConstruct()
        {
            // These flags are set before the base call, so the base already sees these values when
            // it runs.
            this.RadiusOfObject = 30f;
            this.CanOnlyExistOne = true;
            this.OnlyDrawnInEditor = true;
            base.SharedConstruct();
        }

        #endregion

        #region LoadContent

        public override void LoadContent(ContentManager content)
        {
            Animation2D anim = new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/Icons/icon_start", 1f, 1, 1, 1, false);
            anim.LoadContent(content);
            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, anim);

            base.LoadContent(content);
        }

        #endregion

        #region GetCopy
        public override LinkableObject GetCopy()
        {
            // Only Position is carried over to the copy.
            PlayerStartposition copy = new PlayerStartposition();
            copy.Position = this.Position;
            return copy;
        }

        #endregion

        
    }

}
