/*
 * A goal flag that passes its position to the active level's player on every update. A player that
 * touches it while not moving completes the level; all other contacts go to the base handling.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using GameStateManagement.Animations;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement.GameObjects.Helpers;

namespace GameStateManagement.GameObjects.LevelObjects
{
    public class Goal : LinkableObject
    {
        public Goal() { }
        public Goal(Vector2 position): base(position) { }

        public override void LoadContent(ContentManager content)
        {
            Animation2D tempAni;
            tempAni = new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/ingame/goalflag", 8, 7, 4, 2, false);
            tempAni.LoadContent(content);
            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, tempAni);

            // The body is static, and the hit rectangle is 84x80, shifted 10 pixels along X from
            // the body's centre.
            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 64, 32, 1);
            GeneralGeom = GeomFactory.Instance.CreateRectangleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, 84, 80, new Vector2(10, 0), 0);
            GeneralBody.IsStatic = true;
            CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.All, this);

            base.LoadContent(content);
        }

        protected override void SharedConstruct()
        {
            LayerDepth = 0.35f;
            RadiusOfObject = 64;
            CanOnlyExistOne = true;
            base.SharedConstruct();
        }

        public override LinkableObject GetCopy()
        {
            return new Goal() { Position = Position };
        }

        public override void Update(GameTime gameTime)
        {
            // Runs every frame, so the player's GoalPosition follows the goal wherever it is. This
            // assumes the active level has a Player.
            GlobalStuff.LevelManager.CurrentlyActiveLevel.Player.GoalPosition = Position;
            base.Update(gameTime);
        }

        public override bool HitBoxOnCollision(FarseerGames.FarseerPhysics.Collisions.Geom thisGeom, FarseerGames.FarseerPhysics.Collisions.Geom otherGeom, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {
            if (otherGeom.Tag is Player)
            {
                Player tempPlayer = (Player)otherGeom.Tag;

                // A player still moving through the flag doesn't finish; completion needs IsMoving
                // to be false during a contact.
                if (!tempPlayer.IsMoving)
                {
                    tempPlayer.HasCompletedLevel = true;
                }

                return false;
            }

            // Player contacts return false here, and every other object gets the base class's
            // collision result.
            return base.HitBoxOnCollision(thisGeom, otherGeom, contactList);
        }
    }
}
