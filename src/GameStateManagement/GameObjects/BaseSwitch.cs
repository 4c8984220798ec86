/*
 * Abstract switch base for linkable level objects. It keeps a pressed flag and mirrors it into
 * Satisfied, so anything reading Satisfied sees the switch as satisfied exactly while it is
 * pressed. Subclasses react to contacts and call Press or Release, and both are virtual so
 * overrides can add effects before chaining here.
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
    public abstract class BaseSwitch : LinkableObject
    {
        [XmlIgnore]
        public bool FinishedTaskOnce;

      
        [XmlIgnore]
        public bool IsPressed;

        public BaseSwitch()
        {
            IsPressed = false;
            Satisfied = false;
        }

        public BaseSwitch(Vector2 position, int weightToPushedDown) : base(position)
        {

            IsPressed = false;
            Satisfied = false;
        }


        public override void Update(GameTime gameTime)
        {

            base.Update(gameTime);
        }

        public virtual void Press()
        {
            // Both flags are assigned in one chained statement, so Press and Release cannot leave
            // them out of step.
            Satisfied = IsPressed = true;
        }

        public virtual void Release()
        {
            Satisfied = IsPressed = false;
        }







    }

  

}
