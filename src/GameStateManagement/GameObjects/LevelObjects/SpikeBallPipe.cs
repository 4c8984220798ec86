/*
 * Static emitter that spawns a SpikeBall at its own position each time its spawn timer finishes.
 * It plays a drop sound and, if ShootPower is nonzero, pushes the ball with an impulse along the
 * pipe's facing. CreationTime sets the spawn interval and NotActiveStartPercent the timer's
 * starting progress; both are read only in LoadContent. Contacts with spike balls return false
 * before the base handler runs.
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
using System.Xml.Serialization;
using FarseerGames.FarseerPhysics.Factories;


#endregion

namespace GameStateManagement.GameObjects.LevelObjects
{
    public class SpikeBallPipe : LinkableObject
    {

        [XmlAttribute(AttributeName = "LSBPPower")]
        public float ShootPower;    
        [XmlIgnore]
        private Timer SpawnTimer;
        [XmlAttribute(AttributeName = "LSBPNAStartPercent")]
        public float NotActiveStartPercent = 0f;

        [XmlAttribute(AttributeName = "LSBPLaunchRight")]
         public bool LaunchToRight = true;

        [XmlAttribute(AttributeName = "LSBPCreationTime")]
        public float CreationTime = 2f;

        public SpikeBallPipe() { }

        public SpikeBallPipe(Vector2 position) : base(position){}

        protected override void SharedConstruct()
        {
            this.RadiusOfObject = 40f;
            // Default facing of Pi; at this rotation the launch direction works out to (0, 1).
            Rotation = MathHelper.Pi;
            base.SharedConstruct();
            LayerDepth = 0.365f;
        }

        public override void LoadContent(ContentManager content)
        {
            Animation2D anim = new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/ingame/spikeball_pipe", 1f, 1, 1, 1, true);
            anim.LoadContent(content);
            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, anim);
      
            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 32f, 32f, 1f);
            // The geom is 64 x 64 although the body was built as 32 x 32.
            GeneralGeom = GeomFactory.Instance.CreateRectangleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, 64, 64, -1f);
            CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.All, this);

            GeneralBody.IsStatic = true;

            this.SpawnTimer = new Timer(CreationTime, false);
            SpawnTimer.SetCounted(NotActiveStartPercent);



            base.LoadContent(content);
        }


        public override void Update(GameTime gameTime)
        {



            SpawnTimer.Update(gameTime);

            if (SpawnTimer.FinishedThisFrame)
            {
                GlobalStuff.Audio.Play3DSoundEffect("DropSpikeBall", GlobalStuff.LevelManager.CurrentlyActiveLevel.Camera2DWG.Position, Position, 240f, 600f);

                SpikeBall ball = new SpikeBall(Position);
                ball.BeginMoveRight = LaunchToRight;
                // ball.GeneralBody is assigned only in SpikeBall.LoadContent, so that method must
                // have run before the impulse below is applied.
                GlobalStuff.LevelManager.CurrentlyActiveLevel.AddLinkableObject(ball);
                // With ShootPower 0 the ball is only dropped. Otherwise -UnitY rotated by Rotation
                // gives the direction; at Rotation Pi that is (0, 1), so ShootPower 10 applies an
                // impulse of (0, 10).
                if (this.ShootPower != 0)
                {
                    Vector2 dir = Vector2.Transform(-Vector2.UnitY, Matrix.CreateRotationZ( Rotation));

                    ball.GeneralBody.ApplyImpulse(dir * ShootPower);
                }
                // Restarting after each spawn makes the pipe emit once per CreationTime.
                SpawnTimer.Restart(false);
            }

            base.Update(gameTime);
        }
        public override LinkableObject GetCopy()
        {
            SpikeBallPipe copy = new SpikeBallPipe();
            copy.Position = Position;
            copy.Rotation = Rotation;
            copy.LaunchToRight = this.LaunchToRight;
            copy.ShootPower = this.ShootPower;
            copy.CreationTime = this.CreationTime;
            copy.NotActiveStartPercent = this.NotActiveStartPercent;
            return copy;
        }

        public override bool HitBoxOnCollision(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {
            // Every spike-ball contact returns false before the base handler runs.
            if (otherGeom.Tag is SpikeBall)
                return false;
            return base.HitBoxOnCollision(thisGeom, otherGeom, contactList);
        }


    }
}
