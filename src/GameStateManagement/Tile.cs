/*
 * A single square map cell of SizeNormal pixels that can carry a sprite from a tile sheet, a
 * static ground collision shape and a few animated decorative flowers. The cell's graphic and
 * collision shape are each picked by a sheet cell coordinate, where -1 means none; the collision
 * coordinate is resolved to a shape number through the level's CollisionMap. CreateGeometry builds
 * a one-cell polygon from that number, while CreateBigGeom builds one rectangle that covers a
 * whole block of cells. LoadContent may scatter flowers on the tile's top edge, Update makes them
 * spew particles when the player runs through them, and collision callbacks grant hard-hit bonuses
 * and spawn impact particles.
 */
using System.Collections.Generic;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using GameStateManagement.Animations;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement
{
    public class Tile : PhysicsObject
    {
        /// <summary>
        /// Checked in LoadContent: when set, the tile may get flowers whatever its graphic is.
        /// </summary>
        public bool AlreadyGotBigCollision;
        /// <summary>
        /// Side of a cell in pixels; it turns grid coordinates into world positions and sizes both
        /// the physics shapes and the sprite source rectangles.
        /// </summary>
        public const int SizeNormal = 64;
        private char CollisionChar;
        private List<Animation2D> flowerList = new List<Animation2D>();
        private int FlowerType;
        private Point m_CollisionXY;
        private Point m_GraphicXY;
        private bool m_hasgraphic;
        /// <summary>
        /// Limits how often flower particle spews can fire; Update restarts it after each spew.
        /// </summary>
        private Timer SpewFlowersTimer = new Timer(0.3f, false);

        /// <summary>
        /// Grid coordinates are scaled to pixels for the world position, so cell (3, 5) sits at
        /// (192, 320), while TileXY keeps the unscaled (3, 5).
        /// </summary>
        public Tile(char collisionChar, Vector2 Position) : base(new Vector2(Position.X*SizeNormal, Position.Y*SizeNormal))
        {
            LayerDepth = 0.47f;
            TileXY = new Point((int) Position.X, (int) Position.Y);
            CollisionChar = collisionChar;
            // A value of -1 in either coordinate marks "no collision cell" and "no graphic cell"
            // until these are set.
            m_CollisionXY.X = -1;
            m_CollisionXY.Y = -1;

            m_GraphicXY.X = -1;
            m_GraphicXY.Y = -1;
        }

        public Point GraphicXY
        {
            get { return m_GraphicXY; }
            // Any value other than (-1, -1) marks the tile as having a graphic, but setting (-1,
            // -1) afterwards does not clear that mark; only RemoveGraphic does.
            set
            {
                m_GraphicXY = value;
                if (m_GraphicXY.X != -1 || m_GraphicXY.Y != -1)
                {
                    m_hasgraphic = true;
                }
            }
        }

        public bool HasGraphic()
        {
            return m_hasgraphic;
        }

        public void RemoveGraphic()
        {
            m_GraphicXY.X = -1;
            m_GraphicXY.Y = -1;
            m_hasgraphic = false;
        }

        public Point CollisionXY
        {
            get { return m_CollisionXY; }
            set { m_CollisionXY = value; }
        }

        public int CollisionNumber { get; private set; }

        /// <summary>
        /// Resolves CollisionXY through BaseLevel.CollisionMap and caches the result in
        /// CollisionNumber as a side effect, which CreateGeometry then switches on. It returns
        /// false for a negative coordinate, one past the map's edge, or a map entry of 0.
        /// </summary>
        public bool HasCollision()
        {
            if (CollisionXY.X < 0 || CollisionXY.Y < 0)
            {
                return false;
            }
            else
            {
                int[,] collisionMap = BaseLevel.CollisionMap;

                // The map is indexed [row, column], so dimension 1 is the width compared against X
                // and dimension 0 is the height compared against Y.
                int width = collisionMap.GetLength(1);
                int height = collisionMap.GetLength(0);
                if (CollisionXY.X >= width || CollisionXY.Y >= height)
                {
                    return false;
                }

                CollisionNumber = BaseLevel.CollisionMap[CollisionXY.Y, CollisionXY.X];
                if (CollisionNumber == 0)
                {
                    return false;
                }

                return true;
            }
        }

        public Point TileXY { get; private set; }

        public void ResetCollision()
        {
            CollisionNumber = 0;
            m_CollisionXY.X = -1;
            m_CollisionXY.Y = -1;
        }

        public override void LoadContent(ContentManager content)
        {
            // Random.Next(1, 4) yields 1 to 3, so a tile gets one to three flowers, all of one
            // randomly chosen flower type from 1 to 3, which also names the particle effect used
            // in Update.
            int flowerCount = GlobalStuff.Random.Next(1, 4);
            int randomFlowerTypeIndex = GlobalStuff.Random.Next(1, 4);
            FlowerType = randomFlowerTypeIndex;
            float randomFlower = (float) GlobalStuff.Random.NextDouble();
            float flowerChance = 0.35f;
            // Flowers appear with a 35 percent chance, and only on tiles that are part of a big
            // collision block or whose graphic is sheet cell (2, 4).
            if (randomFlower < flowerChance)
            {
                if (AlreadyGotBigCollision)
                {
                    // Flowers are placed half a cell above the tile's position, and each is moved
                    // sideways by a random amount in the range -32 to 32 pixels; with a zero
                    // rotation the offset direction stays the unit X axis.
                    Vector2 flowerSpawnPos = Position - Vector2.UnitY*SizeNormal*0.5f;
                    Vector2 flowerOffsetDir = Vector2.Transform(Vector2.UnitX, Matrix.CreateRotationZ(0f));
                    for (int i = 0; i < flowerCount; i++)
                    {
                        Animation2D flower = new Animation2D(GlobalStuff.GameCore, "Flowah", 0,
                                                                "graphics/decoration/flower" + randomFlowerTypeIndex, 4.5f,
                                                                3, 3, 1, false);
                        flower.LoadContent(content);
                        // Starting each flower on a random frame keeps neighbouring flowers from
                        // animating in step.
                        flower.CurrentFrame = GlobalStuff.Random.Next(0, flower.TotalFrames);
                        flower.PingPong = true;
                        flower.Position = (flowerSpawnPos + flowerOffsetDir* (-32 + (float) GlobalStuff.Random.NextDouble()*64));
                        flower.PositionOffset = -Vector2.UnitY*(float) flower.FrameHeight*0.5f;
                        // Depth rises with the flower index and slightly with the tile column, so
                        // that flower 0 on column 5 gets 0.9 + 0.001 + 0.0005 = 0.9015.
                        flower.LayerDepth = 0.9f + 0.001f*(i + 1) + TileXY.X*0.0001f;
                        flowerList.Add(flower);
                    }
                }
                else
                {
                    // Same placement as above, but applied only to tiles drawn with graphic cell
                    // (2, 4).
                    if (GraphicXY.X == 2)
                    {
                        if (GraphicXY.Y == 4)
                        {
                            Vector2 flowerSpawnPos = Position - Vector2.UnitY*SizeNormal*0.5f;
                            Vector2 flowerOffsetDir = Vector2.Transform(Vector2.UnitX, Matrix.CreateRotationZ(0f));
                            for (int i = 0; i < flowerCount; i++)
                            {
                                Animation2D flower = new Animation2D(GlobalStuff.GameCore, "Flowah", 0,
                                                                        "graphics/decoration/flower" + randomFlowerTypeIndex,
                                                                        4.5f, 3, 3, 1, false);
                                flower.LoadContent(content);
                                flower.CurrentFrame = GlobalStuff.Random.Next(0, flower.TotalFrames);
                                flower.PingPong = true;
                                flower.Position = (flowerSpawnPos + flowerOffsetDir*
                                                    (-32 + (float) GlobalStuff.Random.NextDouble()*64));
                                flower.PositionOffset = -Vector2.UnitY*(float) flower.FrameHeight*0.5f;
                                flower.LayerDepth = 0.9f + 0.001f*(i + 1) + TileXY.X*0.0001f;
                                flowerList.Add(flower);
                            }
                        }
                    }
                }
            }
            base.LoadContent(content);
        }

        protected override void SharedConstruct()
        {
            base.SharedConstruct();
        }

        /// <summary>
        /// Builds one static rectangle covering width by height cells with the top-left cell at
        /// grid (x, y), in place of separate per-cell shapes. The tile's Position is moved to that
        /// cell, and the body is then shifted by half the extra size, so a 3 by 1 block (192 by 64
        /// pixels) puts the body 64 pixels right of Position and 0 pixels down.
        /// </summary>
        public void CreateBigGeom(int x, int y, int width, int height)
        {
            GeneralBody = BodyFactory.Instance.CreateRectangleBody(SizeNormal, SizeNormal, 1);
            GeneralBody.IsStatic = true;
            Position = new Vector2(x*SizeNormal, y*SizeNormal);
            float geomWidth = SizeNormal*width;
            float geomHeight = SizeNormal*height;

            Vertices verts = new Vertices();
            verts.Add(new Vector2(0, 0));
            verts.Add(new Vector2(geomWidth, 0));
            verts.Add(new Vector2(geomWidth, geomHeight));
            verts.Add(new Vector2(0, geomHeight));
            // Edges are split into points no more than 32 pixels apart, giving the polygon
            // collision test more vertices along long sides.
            verts.SubDivideEdges(32);

            GeneralGeom = GeomFactory.Instance.CreatePolygonGeom(GlobalStuff.PhysicsSimulator, GeneralBody,
                                                                    verts, Vector2.Zero, 0, 0);
            // Tags the geometry as ground and attaches this tile as its owner.
            CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.Ground, this);

            if (GeneralBody != null)
            {
                GeneralBody.Position = Position + new Vector2((geomWidth - SizeNormal)*0.5f, (geomHeight - SizeNormal)*0.5f);
                GeneralBody.Tag = this;
            }

            if (GeneralGeom != null)
            {
                GeneralGeom.OnCollision += HitBoxOnCollision;
                GeneralGeom.OnSeparation += HitBoxOnSeparation;
            }
            GeneralGeom.FrictionCoefficient = 3000f;
        }

        /// <summary>
        /// Does nothing unless HasCollision succeeds; that call must come first because it fills
        /// CollisionNumber. Each shape number picks a polygon inside the 64 by 64 cell, such as
        /// triangles, half-height strips and slopes, plus an offset that is passed to
        /// CreatePolygonGeom along with the vertices; any number without a case throws.
        /// </summary>
        public void CreateGeometry()
        {
            if (HasCollision())
            {
                GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, SizeNormal, SizeNormal, 1);
                GeneralBody.IsStatic = true;
                Vector2 offset = Vector2.Zero;

                Vertices verts = new Vertices();

                switch (CollisionNumber)
                {
                    // Triangle across the lower half of the cell, rising from the bottom-left
                    // corner to the right edge.
                    case 1:
                        //_|
                        verts.Add(new Vector2(64, 32));
                        verts.Add(new Vector2(64, 64));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(10, 21);
                        break;
                    // Strip covering the top half of the cell, placed with a positive vertical
                    // offset.
                    case 2:
                        //-
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(64, 32));
                        verts.Add(new Vector2(0, 32));
                        offset = new Vector2(0, 16);
                        break;
                    case 3:
                        //|~
                        verts.Add(new Vector2(0, 32));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(64, 64));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(4, 7);
                        break;
                    case 4:
                        //~|
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(64, 32));
                        verts.Add(new Vector2(64, 64));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(-4, 7);
                        break;
                    case 5:
                        //|_
                        verts.Add(new Vector2(0, 32));
                        verts.Add(new Vector2(64, 64));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(-10, 21);
                        break;
                    case 6:
                        // |-
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(64, 32));
                        offset = new Vector2(10, -21);

                        break;
                    // Same vertex list as shape 2, but with the opposite vertical offset.
                    case 7:
                        // -
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(64, 32));
                        verts.Add(new Vector2(0, 32));
                        offset = new Vector2(0, -16);
                        break;
                    case 8:
                        // |~
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(64, 64));
                        verts.Add(new Vector2(0, 32));
                        offset = new Vector2(4, -7);
                        break;
                    case 9:
                        // ~|
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(64, 32));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(-4, -7);
                        break;
                    case 10:
                        // |-
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(0, 32));
                        offset = new Vector2(-10, -21);
                        break;
                    case 11:
                        //|_	
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(64, 64));
                        verts.Add(new Vector2(32, 64));
                        offset = new Vector2(21, 10);
                        break;
                    case 12:
                        //_|	
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(32, 64));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(-21, 10);
                        break;
                    case 13:
                        //|_	
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(64, 64));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(10);
                        break;
                    case 14:
                        //_|
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(64, 64));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(-10, 10);
                        break;
                    // Shapes 15 and 16 share a half-width strip and differ only in the sign of
                    // their horizontal offset.
                    case 15:
                        //|
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(32, 0));
                        verts.Add(new Vector2(32, 64));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(16, 0);
                        break;
                    case 16:
                        //	|
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(32, 0));
                        verts.Add(new Vector2(32, 64));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(-16, 0);
                        break;
                    case 17:
                        //|Â¯
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(64, 64));
                        offset = new Vector2(10, -10);
                        break;
                    case 18:
                        //Âº|
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(-10);
                        break;
                    case 19:
                        // _|
                        verts.Add(new Vector2(32, 0));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(64, 64));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(7, 4);
                        break;
                    case 20:
                        // |_
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(32, 0));
                        verts.Add(new Vector2(64, 64));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(-7, 4);
                        break;
                    // The only shape with no offset: the full cell square.
                    case 21:
                        // _	
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(64, 64));
                        verts.Add(new Vector2(0, 64));
                        break;
                    case 22:
                        // Â¯|
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(64, 64));
                        verts.Add(new Vector2(32, 64));
                        offset = new Vector2(7, -4);
                        break;
                    case 23:
                        //|Â¯
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(32, 64));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(-7, -4);
                        break;
                    case 24:
                        //   Â¯|
                        verts.Add(new Vector2(32, 0));
                        verts.Add(new Vector2(64, 0));
                        verts.Add(new Vector2(64, 64));
                        offset = new Vector2(21, -10);
                        break;
                    case 25:
                        //|Â¯
                        verts.Add(new Vector2(0, 0));
                        verts.Add(new Vector2(32, 0));
                        verts.Add(new Vector2(0, 64));
                        offset = new Vector2(-21, -10);
                        break;
                    default: //We should not be able to get here!!!
                        throw new System.Exception(
                            "We should not be able to get here, have you not created the collision geometry for this number?");
                }
                verts.SubDivideEdges(32);

                GeneralGeom = GeomFactory.Instance.CreatePolygonGeom(GlobalStuff.PhysicsSimulator,
                                                                             GeneralBody, verts, offset, 0, 0);
                // The very high friction is applied to every shape, and CreateBigGeom sets the
                // same value.
                GeneralGeom.FrictionCoefficient = 3000f;
                CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.Ground, this);

                if (GeneralBody != null)
                {
                    // The body sits on the tile's world position; each shape's placement within
                    // the cell comes only from its offset.
                    GeneralBody.Position = Position;
                    GeneralBody.Tag = this;
                }

                if (GeneralGeom != null)
                {
                    GeneralGeom.OnCollision += HitBoxOnCollision;
                    GeneralGeom.OnSeparation += HitBoxOnSeparation;
                }
            }
        }

        /// <summary>
        /// The speed is taken from the other body, since the tile itself is static. A player
        /// hitting faster than 700 while their bonus flag is set gets a 40-point HardHit bonus
        /// shown 40 pixels above them, and the flag is cleared so the bonus is not repeated on the
        /// next contacts. Any hit faster than 200 spews impact particles at the first contact
        /// point, just above the tile's depth.
        /// </summary>
        public override bool HitBoxOnCollision(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {
            float hitSpeed = otherGeom.Body.LinearVelocity.Length();
            if (otherGeom.Tag is Player)
            {
                Player player = (Player) otherGeom.Tag;
                if (player.CanRecieveHighSpeedBonus && hitSpeed > 700)
                {
                    player.CanRecieveHighSpeedBonus = false;
                    player.HardHitBonusReciever.Restart(false);
                    player.RecieveBonus(new GameObjects.BonusScore(GameObjects.BonusScore.TypeOfBonus.HardHit, 40), player.Position - Vector2.UnitY*40f);
                }
            }
            if (hitSpeed > 200)
            {
                GlobalStuff.LevelManager.CurrentlyActiveLevel.AddParticleSpew("Tilecollision", contactList[0].Position, 0.2f, LayerDepth+0.001f);
            }
            return base.HitBoxOnCollision(thisGeom, otherGeom, contactList);
        }

        /// <summary>
        /// The flower animations are advanced whether or not the player is near.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            SpewFlowersTimer.Update(gameTime);
            for (int i = 0; i < flowerList.Count; i++)
            {
                // A flower spews only when the timer has finished, the player is within 100 pixels
                // of the tile (squared distance under 10000), moving faster than 50, and the
                // player's shape contains a point 20 pixels above that flower.
                if (SpewFlowersTimer.Finished && Vector2.DistanceSquared(GlobalStuff.LevelManager.CurrentlyActiveLevel.Player.Position, Position) < 10000f && 
                    GlobalStuff.LevelManager.CurrentlyActiveLevel.Player.GeneralBody.LinearVelocity.Length() > 50 &&
                    GlobalStuff.LevelManager.CurrentlyActiveLevel.Player.GeneralGeom.Collide(flowerList[i].Position - Vector2.UnitY * 20f))
                {

                    GlobalStuff.LevelManager.CurrentlyActiveLevel.AddParticleSpew("Flower" + FlowerType, flowerList[i].Position - Vector2.UnitY*20f, 0.3f,flowerList[i].LayerDepth + 0.0001f);
                    SpewFlowersTimer.Restart(false);
                }
                flowerList[i].Update(gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        /// <summary>
        /// The collision sheet is read as a plain grid of 64-pixel cells from its top-left corner,
        /// unlike the spaced graphic sheet read in Draw.
        /// </summary>
        public void DrawCollision(SpriteBatch batch, Texture2D texture, Color color)
        {
            batch.Draw3(texture, Position,
                        new Rectangle(CollisionXY.X*SizeNormal, CollisionXY.Y*SizeNormal, SizeNormal, SizeNormal), color,
                        0, Vector2.Zero, 1f, SpriteEffects.None, LayerDepth, false);
        }

        /// <summary>
        /// Flowers are drawn before the graphic check, so a tile without a graphic can still show
        /// its flowers.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch batch, Texture2D texture, bool isEditor)
        {
            for (int i = 0; i < flowerList.Count; i++)
            {
                flowerList[i].Draw(gameTime);
            }
            if (!HasGraphic())
            {
                return;
            }

            Vector2 origin = new Vector2(0, 0);
            // In the editor the sprite's top-left corner sits on Position; in the game it is
            // centred there, with an origin of (32, 32).
            if (!isEditor)
            {
                origin = new Vector2(SizeNormal/2f);
            }
            Point graphicCell = new Point(GraphicXY.X, GraphicXY.Y);
            // Sheet cells are 64 pixels with a 1-pixel border on each side, so there are 66 pixels
            // per step, and rows are counted up from the bottom of the texture. For cell (2, 4) on
            // a texture 1000 pixels tall, the source X is 2*64+1+4 = 133 and the source Y is 1000
            // - (4*64+1+8) - 64 = 671.
            batch.Draw3(texture, Position,
                        new Rectangle(
                            graphicCell.X * SizeNormal + 1 + graphicCell.X * 2,
                            texture.Height - (graphicCell.Y * SizeNormal + 1 + graphicCell.Y * 2) - SizeNormal,
                            SizeNormal, SizeNormal), myColor, Rotation, origin, 1f, SpriteEffects.None,
                        LayerDepth, false);
        }
    }
}
