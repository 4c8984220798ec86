/*
 * Spike ball hazard with a circular physics outline that kills any player not in Rock form on
 * contact, and draws a drop shadow after its sprite. Each Update also watches for a near miss. An
 * airborne, fast-moving player within 100 pixels sets a latch. Leaving that zone then pays a
 * SpikeDodger bonus once and clears the player's eligibility. SpikeBallPipe creates these at
 * runtime and sets BeginMoveRight.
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
    public class SpikeBall : LinkableObject
    {
          [XmlIgnore]
        public  Texture2D ShadowTex;
        /// <summary>
        /// SpikeBallPipe sets this from its LaunchToRight before adding the ball to the level.
        /// </summary>
        [XmlIgnore]
        public bool BeginMoveRight = true;

        [XmlIgnore]
        private bool playerClose = false;
       

        public SpikeBall(){}
       
        public SpikeBall(Vector2 position) : base(position){}

        protected override void SharedConstruct()
        {
            this.RadiusOfObject = 32f;
            base.SharedConstruct();
            // LayerDepth is assigned after the base call, so this value is what remains once
            // SharedConstruct returns.
            LayerDepth = 0.345f;
        }

        public override void LoadContent(ContentManager content)
        {
            Animation2D anim = new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/ingame/spikeball", 1f, 1, 1, 1, true);
            anim.LoadContent(content);
            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, anim);
            ShadowTex = content.Load<Texture2D>("Graphics/ingame/spikeball_shadow");

            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 32f, 32f, 1f);
            // The 32 x 32 body carries a 12-segment circle geom of radius 28, so contacts follow a
            // round outline.
            GeneralGeom = GeomFactory.Instance.CreateCircleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, 28f,12, -1f);
            CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.All, this);



            base.LoadContent(content);
        }

        /// <summary>
        /// Only Position is carried over, so the copy's BeginMoveRight has its default of true.
        /// </summary>
        public override LinkableObject GetCopy()
        {
            SpikeBall copy = new SpikeBall();
            copy.Position = Position;
            return copy;
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            GlobalStuff.SpriteBatch.Draw4(ShadowTex, Position, Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, 0.5f), 0f, new Vector2(ShadowTex.Width / 2, ShadowTex.Height / 2), Scale, SpriteEffects.None, LayerDepth + 0.01f, true);
           
        }
        public override void Update(GameTime gameTime)
        {


            Player p = GlobalStuff.LevelManager.CurrentlyActiveLevel.Player;
            if (p.CanRecieveSpikeBallBonus && p.CurrentForm != PlayerForm.Rock)
            {
                if (p.IsMoving)
                {
                    // A DistanceSquared below 10000 means within 100 pixels, and a squared speed
                    // above 5000 means faster than about 70.7.
                    if (!p.OnGround && Vector2.DistanceSquared(p.Position, Position) < 10000 && p.GeneralBody.LinearVelocity.LengthSquared() > 5000)
                    {
                        playerClose = true;
                    }
                    else
                    {
                        // Once the latch is set, the first frame the moving player fails the test
                        // pays the 900-point bonus and clears the latch.
                        if (playerClose == true)
                        {
                            playerClose = false;
                            p.CanRecieveSpikeBallBonus = false;
                            p.SpikeBallBonusReciever.Restart(false);
                            
                            p.RecieveBonus(new BonusScore(BonusScore.TypeOfBonus.SpikeDodger, 900), p.Position - Vector2.UnitY * 40);
                        }
                    }
                }
            }
            else
            {
                playerClose = false;
            }
            
            base.Update(gameTime);
        }

        /// <summary>
        /// Players in Rock form are spared; the base handler still runs for every contact.
        /// </summary>
        public override bool HitBoxOnCollision(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {
            if (otherGeom.Tag is Player)
            {
                Player p = (Player)otherGeom.Tag;

                if (p.CurrentForm != PlayerForm.Rock) 

                {
                    p.Die();
                }
            }

            return base.HitBoxOnCollision(thisGeom, otherGeom, contactList);
        }

    }
}
