/*
 * One-shot lever that a living player throws by touching it. The first contact plays its
 * animation, presses the switch with a sound and awards a 300-point DoorOpener bonus. Activate and
 * Deactivate route through Press and Release before chaining to the base, so outside activation
 * takes the same sound and flag path. SetActive jumps the animation to its last frame without
 * pressing.
 */
#region Using Statements

using System.Linq;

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
    public class Lever : PressOnceSwitch
    {

   

        public Lever() { }

        public Lever(Vector2 position)
            : base(position, 1)
        {
        }

        public override LinkableObject  GetCopy()
        {
            Lever copy = new Lever();
            copy.Position = this.Position;
            copy.LinkedObjectsIntegers = this.LinkedObjectsIntegers;
            return copy;
        }

        protected override void SharedConstruct()
        {
            RadiusOfObject = 64;
            this.LayerDepth = 0.26f;
            this.CanBeLinked = true;
            base.SharedConstruct();
        }

        public override void LoadContent(ContentManager content)
        {
            Animation2D anim = new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/ingame/anim_lever", 20, 7, 4, 2, true);
            anim.LoadContent(content);
            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, anim);
            // Stopped right after creation so the lever stays still until a player touches it.
            anim.Stop();

            

            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 64f, 32f, 1f);
            // The geom is offset by (0, 16) from the body centre.
            GeneralGeom = GeomFactory.Instance.CreateRectangleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, 64,24, new Vector2(0,1)*16, 0f, -1f);

            GeneralBody.IsStatic = true;
            CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.All, this);

            base.LoadContent(content);
        }





        public override bool HitBoxOnCollision(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {

            if (otherGeom.Tag is Player)
            {
                Player p = (Player)otherGeom.Tag;
                // IsPressed blocks repeat triggers, so contacts after the first press do nothing,
                // and a dead player never triggers the lever.
                if (!IsPressed && !p.IsDead)
                {

                    AnimationHelper.CurrentAnimation.Play();
                    this.Press();
                    p.RecieveBonus(new BonusScore(BonusScore.TypeOfBonus.DoorOpener, 300), Position - Vector2.UnitY * 40);
                }
            }
            // Returns false for every contact, whether from a player or not.
            return false;
        }

        public override void Activate()
        {
            Press();
            base.Activate();
        }
        /// <summary>
        /// Every press, whether from a contact or from Activate, plays the activation sound before
        /// the flags are set.
        /// </summary>
        public override void Press()
        {
            GlobalStuff.Audio.Play3DSoundEffect("Switch_Activate", GlobalStuff.LevelManager.CurrentlyActiveLevel.Camera2DWG.Position, Position, 240f, 600f);
            base.Press();
        }

        



        public void SetActive()
        {
            // Stops on frame TotalFrames - 1, which shows the lever as thrown without any sound or
            // flag change.
            AnimationHelper.CurrentAnimation.Stop(AnimationHelper.CurrentAnimation.TotalFrames - 1);
        }


        public override void Deactivate()
        {
            Release();
            base.Deactivate();
        }


        public override void Update(GameTime gameTime)
        {
         

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }



      




    }
}
