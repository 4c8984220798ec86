/*
 * Abstract layer between BaseSwitch and one-shot switches such as Lever. It adds no behaviour of
 * its own and passes construction and Update straight through to BaseSwitch.
 */
#region Using Statements


using GameStateManagement;
using GameStateManagement.GameObjects.Helpers;
using GameStateManagement.Animations;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using System.Xml.Serialization;

#endregion



namespace GameStateManagement.GameObjects 
{
    public abstract class PressOnceSwitch : BaseSwitch
    {

        public PressOnceSwitch()
        {

        }

        /// <summary>
        /// Forwards weightToPushedDown unchanged to BaseSwitch.
        /// </summary>
        public PressOnceSwitch(Vector2 position, int weightToPushedDown)
            : base(position, weightToPushedDown)
        {

        }


        public override void Update(GameTime gameTime)
        {


            base.Update(gameTime);
        }
    }
}
