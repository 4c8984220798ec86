/*
 * Strip of spikes, Length tiles long, that kills a non-Rock player touching it from the spiked
 * side. The geom spans Tile.SizeNormal * Length by 22 and is made static after base.LoadContent.
 * Draw repeats the single spike sprite once per tile along the rotated axis. Update pays a
 * SpikeMatJumper bonus when a moving player who was within 100 pixels and on the face side then
 * moves out of that range.
 */
#region Using Statements

using System;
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
    public class SpikeMat : LinkableObject
    {
        /// <summary>
        /// Number of tiles, which sets both the geom width and the number of sprites Draw places.
        /// </summary>
        public int Length = 1;              // in blocks
        [XmlIgnore]
        private bool playerClose = false;

        public SpikeMat() { }
      
        
        public SpikeMat(Vector2 position) : base(position){}

        public override void LoadContent(ContentManager content)
        {
            Animation2D anim = new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/ingame/spikes", 1f, 1, 1, 1, true);
            anim.LoadContent(content);
            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, anim);

            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 32f, 32f, 1f);
            GeneralGeom = GeomFactory.Instance.CreateRectangleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, Tile.SizeNormal * Length, 22, -1f);
            GeneralGeom.FrictionCoefficient = 3000;
            CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.All, this);

            base.LoadContent(content);

            GeneralBody.IsStatic = true;
        }

        public override void Draw(GameTime gameTime)
        {
            // Tiles are laid from the start of the strip: tile i sits at -Length * size / 2 + i *
            // size + 32 along dir from Position. With Length 3 the first tile is at -1.5 * size +
            // 32, and each later tile is one size further along.
            Vector2 dir = Vector2.Transform(Vector2.UnitX, Matrix.CreateRotationZ(Rotation));

            for (int i = 0; i < Length; i++)
            {
                AnimationHelper.Draw(gameTime, Position - dir * (Length * Tile.SizeNormal * 0.5f) + dir * (i * Tile.SizeNormal + 32f), Rotation, myColor, Vector2.One, SpriteEffects.None, LayerDepth);
            }

        }


        protected override void SharedConstruct()
        {
            LayerDepth = 0.345f;
            RadiusOfObject = 35;
            base.SharedConstruct();
        }

        public override LinkableObject GetCopy()
        {
            SpikeMat copy = new SpikeMat();
            copy.Position = Position;
            copy.Rotation = Rotation;
            copy.Length = Length;
            return copy;
        }

        public override void Update(GameTime gameTime)
        {


            Player p = GlobalStuff.LevelManager.CurrentlyActiveLevel.Player;
            if (p.CanRecieveSpikeMatBonus && p.CurrentForm != PlayerForm.Rock)
            {

                if (p.IsMoving)
                {
                    // Being within 100 pixels and on the face side, where a dot above 0.75 means
                    // roughly within 41 degrees of FaceDirection, sets the latch.
                    if (Vector2.DistanceSquared(p.Position, Position) < 10000)
                    {
                        Vector2 dir = p.Position - Position;
                        if (dir != Vector2.Zero)
                            dir.Normalize();

                        if (Vector2.Dot(dir, FaceDirection) > 0.75f)
                        {
                            playerClose = true;
                        }
                    }
                    else
                    {

                        // The bonus is paid only when the player leaves the 100-pixel circle;
                        // staying inside but off the face side leaves the latch unchanged.
                        if (playerClose == true)
                        {
                            playerClose = false;
                            p.CanRecieveSpikeMatBonus = false;
                            p.SpikeMatBonusReciever.Restart(false); 
                            p.RecieveBonus(new BonusScore(BonusScore.TypeOfBonus.SpikeMatJumper, 800), p.Position - Vector2.UnitY * 40);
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

        public override bool HitBoxOnCollision(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {
            
            if (otherGeom.Tag is Player)
            {
                Player p = (Player)otherGeom.Tag;

                if (p.CurrentForm != PlayerForm.Rock)
                {
                    // The averaged contact normal must lie within 60 degrees of FaceDirection (a
                    // dot above 0.5); contacts whose normal points elsewhere do not kill.
                    Vector2 DirAverage = AverageNormal(contactList);
                    float dot = Vector2.Dot(DirAverage, FaceDirection);
                    if (dot > 0.5)
                    {

                        p.Die();
                    }
                }
}


            // The base handler runs for every contact, whether deadly or not.
            return base.HitBoxOnCollision(thisGeom, otherGeom, contactList);
        }

      
    }
}
