using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GameStateManagement.GameObjects;
using GameStateManagement.GameObjects.Helpers;
using GameStateManagement.GameObjects.Objects;
using GameStateManagement.Helpers.Screens;
using GameStateManagement.Helpers.XMLData;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Particles;
using Particles.Emitters;

namespace GameStateManagement
{
    /// <summary>
    /// A running level: built by StartLevel from the level file, it owns the tiles, background
    /// graphics, level objects, the player and the camera, turns touches into slings, and reports
    /// through FinishedLevel and WonLevel when the player reached the goal or died.
    /// </summary>
    public abstract class BaseLevel
    {
        /// <summary>
        /// Levels per world; worlds and level select pages are counted in these.
        /// </summary>
        private const int LevelsPerWorld = 8;

        /// <summary>
        /// Shape numbers of the tile sheet, indexed [y, x] by a tile's CollisionXY. Set from the
        /// level file when a level starts.
        /// </summary>
        public static int[,] CollisionMap = new int[0, 0];

        /// <summary>
        /// The collision map number of the full square, the only shape merged into big geoms.
        /// </summary>
        private const int FullSquareCollision = 21;

        private static XmlSerializer s_levelSerializer;

        /// <summary>
        /// Name of the level text asset LevelLoader returns.
        /// </summary>
        public string LevelPath;

        /// <summary>
        /// With UseContainer, the level of this name is built from the file; otherwise its first
        /// level.
        /// </summary>
        public string Name;

        public bool UseContainer;

        public int Highscore;

        public Player Player;

        public Camera2DWGeom Camera2DWG;

        /// <summary>
        /// True while a finger aims a sling, so the screen leaves the touches to the level.
        /// </summary>
        public bool BusyWithInput { get; private set; }

        public bool FinishedLevel { get; private set; }

        /// <summary>
        /// FinishedLevel as it was before this frame's Update, so the frame a level finishes on can
        /// be told apart.
        /// </summary>
        public bool WasFinishedLevel { get; private set; }

        public bool WonLevel { get; private set; }

        /// <summary>
        /// Stars the level holds, counted when it starts.
        /// </summary>
        public int StarsInLevel { get; private set; }

        private ContentManager content;
        private GameServiceContainer services;
        private Texture2D m_texTiles;
        private Texture2D m_texBackground;
        private Texture2D m_texStar;

        private List<Tile> Tiles = new List<Tile>();
        private List<GraphicObject> Graphics = new List<GraphicObject>();
        private Dictionary<GraphicObject, Texture2D> GraphicTextures = new Dictionary<GraphicObject, Texture2D>();
        private List<LinkableObject> LinkableObjects = new List<LinkableObject>();
        /// <summary>
        /// Objects added while the level updates (spike balls); they join the list after the loop.
        /// </summary>
        private List<LinkableObject> AddedObjects = new List<LinkableObject>();
        /// <summary>
        /// IntInList of the level file's objects removed so far, kept for the tombstone data.
        /// </summary>
        private List<int> RemovedObjects = new List<int>();
        private List<int> Instructions = new List<int>();

        private Dictionary<string, EmitterHelper> ParticleSpews = new Dictionary<string, EmitterHelper>();
        private List<ParticleSpew> ActiveSpews = new List<ParticleSpew>();

        private Vector2 slingStart;

        // Level bounds: leaving them kills the player, as Player.CheckDie decides per form.
        private float boundLeft, boundRight, boundTop, boundBottom;

        /// <summary>
        /// A named spew playing at one place until its time runs out and its particles are gone.
        /// </summary>
        private class ParticleSpew
        {
            public EmitterHelper Helper;
            public Vector2 Position;
            public float TimeLeft;
            public float LayerDepth;
        }

        public BaseLevel(int id)
        {
            LevelID = id;
        }

        public int LevelID { get; private set; }

        /// <summary>
        /// 1-based world of this level: levels 1 to 8 are world 1, 9 to 16 world 2.
        /// </summary>
        public int World
        {
            get { return (LevelID - 1) / LevelsPerWorld + 1; }
        }

        #region Start and end

        /// <summary>
        /// The level file holds objects of many classes; LinkedObjects is not part of the format,
        /// the links are kept as LinkedObjectsIntegers.
        /// </summary>
        private static XmlSerializer LevelSerializer
        {
            get
            {
                if (s_levelSerializer == null)
                {
                    XmlAttributeOverrides overrides = new XmlAttributeOverrides();
                    overrides.Add(typeof(LinkableObject), "LinkedObjects", new XmlAttributes() { XmlIgnore = true });
                    s_levelSerializer = new XmlSerializer(typeof(LevelContainer), overrides);
                }
                return s_levelSerializer;
            }
        }

        public void StartLevel(GameServiceContainer services)
        {
            this.services = services;
            if (content == null)
            {
                content = new ContentManager(services, "Content", GlobalStuff.guiSkin);
            }

            LevelContainer container = (LevelContainer)LevelSerializer.Deserialize(new StringReader(LevelLoader.Self.getLevel(LevelPath)));
            LevelData data = UseContainer ? container.GetLevel(Name) : container.Levels[0];
            if (data == null)
            {
                throw new Exception("The level file " + LevelPath + " holds no level named " + Name);
            }
            CollisionMap = container.GetCollisionMap();

            m_texTiles = content.Load<Texture2D>("Graphics/Tiles/tileset");
            m_texBackground = content.Load<Texture2D>("Graphics/Backgrounds/level_background");
            m_texStar = content.Load<Texture2D>("Graphics/ingame/star");

            CreateTiles(data.Tiles);
            CreateGraphics(data.Graphics);

            Vector2 startPosition = Vector2.Zero;
            LinkableObjects = data.Objects;
            StarsInLevel = 0;
            foreach (LinkableObject obj in LinkableObjects)
            {
                obj.LoadContent(content);
                if (obj is PlayerStartposition)
                    startPosition = obj.Position;
                if (obj is Star)
                    StarsInLevel++;
            }
            // Links are restored once every object exists, since they point at list indexes.
            foreach (LinkableObject obj in LinkableObjects)
            {
                obj.AttachAll(LinkableObjects);
            }
            Instructions = data.Instructions;

            Player = new Player(startPosition);
            Player.LoadContent(content);

            Camera2DWG = new Camera2DWGeom(GlobalStuff.GameCore, this);
            Camera2DWG.Position = Player.Position;
            Camera2DWG.TranslateMatrix();

            CreateParticleSpews();
            SetBounds();

            FinishedLevel = false;
            WasFinishedLevel = false;
            WonLevel = false;
            BusyWithInput = false;
            RemovedObjects.Clear();
        }

        /// <summary>
        /// Runs of full-square tiles along the ground's surface (nothing solid above them) become
        /// one big geom each, so the ball rolls over one edge instead of many; every other tile
        /// gets the shape its collision cell gives.
        /// </summary>
        private void CreateTiles(List<TileData> tileData)
        {
            Tiles = new List<Tile>();
            Dictionary<Point, Tile> fullSquares = new Dictionary<Point, Tile>();
            foreach (TileData td in tileData)
            {
                Tile tile = new Tile(td.CollisionX >= 0 ? '#' : ' ', new Vector2(td.X, td.Y));
                tile.CollisionXY = new Point(td.CollisionX, td.CollisionY);
                tile.GraphicXY = new Point(td.GraphicX, td.GraphicY);
                if (tile.HasCollision() && tile.CollisionNumber == FullSquareCollision)
                    fullSquares[tile.TileXY] = tile;
                Tiles.Add(tile);
            }

            // A run starts at a surface square with none to its left and goes right while they
            // continue. Runs are marked before LoadContent, which places flowers on them.
            List<Point> surface = new List<Point>();
            foreach (Point cell in fullSquares.Keys)
            {
                if (!fullSquares.ContainsKey(new Point(cell.X, cell.Y - 1)))
                    surface.Add(cell);
            }
            List<Tile> runStarts = new List<Tile>();
            Dictionary<Tile, int> runLengths = new Dictionary<Tile, int>();
            foreach (Point cell in surface)
            {
                if (surface.Contains(new Point(cell.X - 1, cell.Y)))
                    continue;
                Tile tile = fullSquares[cell];
                int length = 1;
                while (surface.Contains(new Point(cell.X + length, cell.Y)))
                    length++;
                if (length < 2)
                    continue;
                for (int i = 0; i < length; i++)
                    fullSquares[new Point(tile.TileXY.X + i, tile.TileXY.Y)].AlreadyGotBigCollision = true;
                runStarts.Add(tile);
                runLengths[tile] = length;
            }

            // Geometry is made after LoadContent, because LoadContent moves an existing body to
            // the tile position and would undo the big geom's centring.
            foreach (Tile tile in Tiles)
                tile.LoadContent(content);
            foreach (Tile tile in runStarts)
                tile.CreateBigGeom(tile.TileXY.X, tile.TileXY.Y, runLengths[tile], 1);
            foreach (Tile tile in Tiles)
            {
                if (!tile.AlreadyGotBigCollision)
                    tile.CreateGeometry();
            }
        }

        private void CreateGraphics(List<GraphicData> graphicData)
        {
            Graphics = new List<GraphicObject>();
            GraphicTextures = new Dictionary<GraphicObject, Texture2D>();
            foreach (GraphicData gd in graphicData)
            {
                GraphicObject graphic = new GraphicObject(gd.NameOfGraphic, new Vector2(gd.XPos, gd.YPos), gd.FPS, gd.Frames, gd.Columns, gd.Rows);
                graphic.LoadContent(content);
                // Set after LoadContent, which resets the scale.
                graphic.Rotation = MathHelper.ToRadians(gd.Rotation);
                graphic.Scale = new Vector2(gd.Scale);
                graphic.LayerDepth = gd.LayerDepth;
                graphic.ParallaxSpeedX = gd.ParallaxX;
                graphic.ParallaxSpeedY = gd.ParallaxY;
                GraphicTextures[graphic] = content.Load<Texture2D>(gd.NameOfGraphic);
                Graphics.Add(graphic);
            }
        }

        /// <summary>
        /// The bounds reach two tiles past everything the level holds at the sides and bottom and
        /// four above, so a balloon can rise above the top tiles before it is lost.
        /// </summary>
        private void SetBounds()
        {
            float minX = Player.Position.X, maxX = Player.Position.X;
            float minY = Player.Position.Y, maxY = Player.Position.Y;
            List<Vector2> points = new List<Vector2>();
            foreach (Tile tile in Tiles)
                points.Add(new Vector2(tile.TileXY.X * Tile.SizeNormal, tile.TileXY.Y * Tile.SizeNormal));
            foreach (LinkableObject obj in LinkableObjects)
                points.Add(obj.Position);
            foreach (Vector2 p in points)
            {
                minX = Math.Min(minX, p.X);
                maxX = Math.Max(maxX, p.X);
                minY = Math.Min(minY, p.Y);
                maxY = Math.Max(maxY, p.Y);
            }
            boundLeft = minX - 2 * Tile.SizeNormal;
            boundRight = maxX + 2 * Tile.SizeNormal;
            boundTop = minY - 4 * Tile.SizeNormal;
            boundBottom = maxY + 2 * Tile.SizeNormal;
        }

        /// <summary>
        /// Removes everything the level put into the physics simulator and releases its content.
        /// The camera's geom stays until the simulator is cleared.
        /// </summary>
        public void EndLevel()
        {
            foreach (LinkableObject obj in LinkableObjects)
                obj.RemovePhysics();
            foreach (LinkableObject obj in AddedObjects)
                obj.RemovePhysics();
            foreach (Tile tile in Tiles)
                tile.RemovePhysics();
            if (Player != null)
                Player.RemovePhysics();

            LinkableObjects = new List<LinkableObject>();
            AddedObjects.Clear();
            Tiles.Clear();
            Graphics.Clear();
            GraphicTextures.Clear();
            ParticleSpews.Clear();
            ActiveSpews.Clear();
            BusyWithInput = false;

            if (content != null)
                content.Unload();
        }

        /// <summary>
        /// Starts the same level again from its file; the highscore it was given stays.
        /// </summary>
        public void ReloadLevel()
        {
            EndLevel();
            GlobalStuff.PhysicsSimulator.Clear();
            StartLevel(services);
        }

        #endregion

        #region Level objects and particle spews

        /// <summary>
        /// Loads the object at once, so the caller can use its body; it joins the level's objects
        /// after the current update.
        /// </summary>
        public void AddLinkableObject(LinkableObject obj)
        {
            // Not from the level file, so it has no index there.
            obj.IntInList = -1;
            obj.LoadContent(content);
            AddedObjects.Add(obj);
        }

        /// <summary>
        /// The level's shared spew of this name: "Fan", "Tilecollision", "Flower1" to "Flower3".
        /// </summary>
        public EmitterHelper GetParticleSpew(string name)
        {
            return ParticleSpews[name];
        }

        public void AddParticleSpew(string name, Vector2 position, float time, float layerDepth)
        {
            AddParticleSpew(GetParticleSpew(name), position, time, layerDepth);
        }

        /// <summary>
        /// Spews for time seconds at position. A spew already playing moves to the new place and
        /// starts its time again, since each named spew is shared.
        /// </summary>
        public void AddParticleSpew(EmitterHelper helper, Vector2 position, float time, float layerDepth)
        {
            ParticleSpew spew = ActiveSpews.Find(s => s.Helper == helper);
            if (spew == null)
            {
                spew = new ParticleSpew() { Helper = helper };
                ActiveSpews.Add(spew);
            }
            // Moved there with the trigger off first, so it does not emit along the way from its
            // last place.
            helper.Trigger = false;
            helper.Update(new GameTime(), position);
            helper.Trigger = true;

            spew.Position = position;
            spew.TimeLeft = time;
            spew.LayerDepth = layerDepth;
        }

        private void CreateParticleSpews()
        {
            ParticleSpews = new Dictionary<string, EmitterHelper>();
            ActiveSpews = new List<ParticleSpew>();

            // Fan parts fly out along the fan; Fan re-aims each emitter before it spews.
            ParticleSettings fanParts = NewSpewSettings("graphics/particles/particle_fan", 80, 160, 0.5f, 1.0f, 4, 6);
            fanParts.DirectionSpread = MathHelper.PiOver4;
            fanParts.Gravity = 0.8f;
            RectangleParticleSystem fanSystem = new RectangleParticleSystem(GlobalStuff.GameCore, fanParts, 1);
            fanSystem.Width = 36;
            fanSystem.Height = 128;
            ParticleSpews["Fan"] = NewSpew(fanSystem, 30);

            // Dust puffs up from where something hits a tile hard.
            ParticleSettings dust = NewSpewSettings("graphics/particles/particle_dust", 20, 60, 0.3f, 0.6f, 3, 5);
            dust.Direction = -MathHelper.PiOver2;
            dust.DirectionSpread = MathHelper.PiOver2;
            CircleParticleSystem dustSystem = new CircleParticleSystem(GlobalStuff.GameCore, dust, 1);
            dustSystem.Radius = 8;
            ParticleSpews["Tilecollision"] = NewSpew(dustSystem, 40);

            // Petals of the three flower kinds a tile can grow.
            for (int i = 1; i <= 3; i++)
            {
                ParticleSettings petals = NewSpewSettings("graphics/particles/particle_flower" + i, 30, 80, 0.5f, 1.0f, 2, 4);
                petals.Direction = -MathHelper.PiOver2;
                petals.DirectionSpread = MathHelper.PiOver4;
                petals.Gravity = 0.3f;
                ParticleSpews["Flower" + i] = NewSpew(new PointParticleSystem(GlobalStuff.GameCore, petals, 1), 20);
            }
        }

        private static ParticleSettings NewSpewSettings(string texture, float minSpeed, float maxSpeed, float minLifetime, float maxLifetime, int minParticles, int maxParticles)
        {
            ParticleSettings settings = new ParticleSettings();
            settings.TextureFilename = texture;
            settings.Direction = 0;
            settings.DirectionSpread = MathHelper.Pi;
            settings.Gravity = 0;
            settings.Wind = 0;
            settings.MinInitialSpeed = minSpeed;
            settings.MaxInitialSpeed = maxSpeed;
            settings.MinAcceleration = 0;
            settings.MaxAcceleration = 0;
            settings.MinLifetime = minLifetime;
            settings.MaxLifetime = maxLifetime;
            settings.StartScale = 1;
            settings.EndScale = 0.5f;
            settings.StartAlpha = 1;
            settings.EndAlpha = 0;
            settings.FadeInAndOutAlpha = false;
            settings.MinNumParticles = minParticles;
            settings.MaxNumParticles = maxParticles;
            settings.MinRotationSpeed = -MathHelper.Pi;
            settings.MaxRotationSpeed = MathHelper.Pi;
            settings.SpriteBlendMode = BlendState.AlphaBlend;
            return settings;
        }

        private EmitterHelper NewSpew(ParticleSystem system, float particlesPerSecond)
        {
            system.Initialize();
            system.LoadContent(content);
            EmitterHelper helper = new EmitterHelper();
            helper.AddEmitter(new ParticleEmitter(system, particlesPerSecond, Vector2.Zero));
            helper.Trigger = false;
            return helper;
        }

        #endregion

        #region Update and input

        public virtual void Update(GameTime gameTime)
        {
            WasFinishedLevel = FinishedLevel;

            foreach (LinkableObject obj in LinkableObjects)
            {
                obj.Update(gameTime);
                obj.CheckConnections();
            }
            foreach (Tile tile in Tiles)
                tile.Update(gameTime);
            Player.Update(gameTime);
            UpdateParticleSpews(gameTime);

            // Objects that fell out of the level are gone for good.
            foreach (LinkableObject obj in LinkableObjects)
            {
                if (obj.GeneralBody != null && !obj.GeneralBody.IsStatic && IsOutOfBounds(obj.Position))
                    obj.RemoveMe = true;
            }
            for (int i = LinkableObjects.Count - 1; i >= 0; i--)
            {
                LinkableObject obj = LinkableObjects[i];
                if (obj.RemoveMe)
                {
                    obj.RemovePhysics();
                    obj.DetachAllObjects();
                    if (obj.IntInList >= 0)
                        RemovedObjects.Add(obj.IntInList);
                    LinkableObjects.RemoveAt(i);
                }
            }
            LinkableObjects.AddRange(AddedObjects);
            AddedObjects.Clear();

            // The double jump is given back once the ball has come to rest.
            if (!Player.IsMoving)
                Player.DoubleJumped = false;

            if (!FinishedLevel)
            {
                if (Player.CheckDie(boundLeft, boundRight, boundTop, boundBottom))
                    Player.Die();

                if (Player.IsDead)
                {
                    FinishedLevel = true;
                    WonLevel = false;
                }
                else if (Player.HasCompletedLevel)
                {
                    FinishedLevel = true;
                    WonLevel = true;
                }
                if (FinishedLevel)
                {
                    BusyWithInput = false;
                    Player.Active = false;
                }
            }
        }

        private bool IsOutOfBounds(Vector2 position)
        {
            return position.X < boundLeft || position.X > boundRight || position.Y < boundTop || position.Y > boundBottom;
        }

        private void UpdateParticleSpews(GameTime gameTime)
        {
            for (int i = ActiveSpews.Count - 1; i >= 0; i--)
            {
                ParticleSpew spew = ActiveSpews[i];
                spew.TimeLeft -= gameTime.ElapsedGameTime;
                spew.Helper.Trigger = spew.TimeLeft > 0;
                spew.Helper.Update(gameTime, spew.Position);
                if (spew.TimeLeft <= 0 && spew.Helper.IsClean())
                    ActiveSpews.RemoveAt(i);
            }
        }

        /// <summary>
        /// Follows the player; called from the level manager's Draw while the level is not paused.
        /// </summary>
        public void UpdateCamera(GameTime gameTime)
        {
            Camera2DWG.SetTarget(Player.Position);
            Camera2DWG.Move();
            Camera2DWG.Update(gameTime);
        }

        /// <summary>
        /// A finger put down while the ball rests aims a sling: pulling back sets SlingVector from
        /// the press point to the finger, and lifting the finger shoots. A second finger cancels
        /// the aim. A tap goes to the player's kick arrows, a double tap in flight is the double
        /// jump.
        /// </summary>
        public void HandleInput(InputState input)
        {
            TouchCollection touches = input.TouchState;
            if (touches.Count == 1)
            {
                Vector2 touchPosition = touches[0].Position;
                if (!BusyWithInput)
                {
                    if (!FinishedLevel && !Player.IsMoving && !Player.IsDead)
                    {
                        BusyWithInput = true;
                        slingStart = touchPosition;
                        Player.SlingVector = Vector2.Zero;
                        Player.Active = true;
                    }
                }
                else
                {
                    Player.SlingVector = slingStart - touchPosition;
                }
            }
            else if (BusyWithInput)
            {
                BusyWithInput = false;
                Player.Active = false;
                if (touches.Count == 0)
                    Player.TryToSlingPlayer();
            }

            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.Tap)
                {
                    Player.TapOn(Camera2DWG.TransformScreenToWorld(gesture.Position));
                }
                else if (gesture.GestureType == GestureType.DoubleTap)
                {
                    if (Player.IsMoving)
                        Player.DoDoubleJump();
                }
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// The backdrop, in screen space behind the level.
        /// </summary>
        public void DrawBeforeLevel(GameTime gameTime, SpriteBatch spriteBatch)
        {
            Rectangle viewport = GlobalStuff.GameCore.Viewport;
            spriteBatch.Draw1(m_texBackground, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White, 0);
        }

        /// <summary>
        /// The level in world space; the batch sorts by layer depth.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            foreach (GraphicObject graphic in Graphics)
            {
                graphic.SetParallaxOffset(Camera2DWG);
                graphic.Draw(gameTime, spriteBatch, GraphicTextures[graphic]);
            }
            foreach (Tile tile in Tiles)
                tile.Draw(gameTime, spriteBatch, m_texTiles, false);
            foreach (LinkableObject obj in LinkableObjects)
                obj.Draw(gameTime);
            foreach (ParticleSpew spew in ActiveSpews)
                spew.Helper.Draw(gameTime, spriteBatch, spew.LayerDepth);
            Player.Draw(gameTime);
        }

        /// <summary>
        /// Stars taken out of the level's stars at the top right, shots so far at the top left.
        /// </summary>
        public void DrawUI(GameTime gameTime, SpriteBatch spriteBatch)
        {
            Rectangle viewport = GlobalStuff.GameCore.Viewport;
            Vector2 origin = new Vector2(m_texStar.Width / 2, m_texStar.Height / 2);
            for (int i = 0; i < StarsInLevel; i++)
            {
                float alpha = i < Player.StarsPickedUp ? 1f : 0.3f;
                Vector2 position = new Vector2(viewport.Width - 40 - (StarsInLevel - 1 - i) * 44, 40);
                spriteBatch.Draw3(m_texStar, position, Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, alpha), 0, origin, 1, SpriteEffects.None, 1, true);
            }
            spriteBatch.DrawString1(GlobalStuff.ScreenManager.spFont, Player.NumberOfShots.ToString(), new Vector2(20, 20), Color.White, "levelshots");
        }

        #endregion

        #region Instructions and tombstoning

        /// <summary>
        /// Shows the level's instruction pictures over the level; a level without any shows
        /// nothing.
        /// </summary>
        public void ShowInstructions()
        {
            if (Instructions.Count == 0)
                return;

            // The numbers are kept so the screen can find its pictures again after tombstoning.
            PhoneApplicationService.Current.State["InstrInt"] = new List<int>(Instructions);
            List<string> paths = new List<string>();
            foreach (int picture in Instructions)
                paths.Add("graphics/tutorials/tut_" + picture.ToString());
            GlobalStuff.ScreenManager.AddScreen(new InstructionScreen(paths), PlayerIndex.One);
        }

        /// <summary>
        /// Keeps the player's place, shots, stars and form and the objects already used up.
        /// </summary>
        public void SaveTombstoneData()
        {
            Dictionary<string, object> state = PhoneApplicationService.Current.State;
            state["BL_PlayerPositionX"] = Player.Position.X;
            state["BL_PlayerPositionY"] = Player.Position.Y;
            state["BL_Shots"] = Player.NumberOfShots;
            state["BL_Stars"] = Player.StarsPickedUp;
            state["BL_Form"] = (int)Player.CurrentForm;
            state["BL_Removed"] = new List<int>(RemovedObjects);
        }

        /// <summary>
        /// Applied to the freshly started level; does nothing if no data was saved.
        /// </summary>
        public void LoadTombstoneData()
        {
            Dictionary<string, object> state = PhoneApplicationService.Current.State;
            if (!state.ContainsKey("BL_PlayerPositionX"))
                return;

            Vector2 position = new Vector2((float)state["BL_PlayerPositionX"], (float)state["BL_PlayerPositionY"]);
            Player.Position = position;
            Player.GeneralBody.Position = position;
            Player.NumberOfShots = (int)state["BL_Shots"];
            Player.StarsPickedUp = (int)state["BL_Stars"];
            if ((PlayerForm)(int)state["BL_Form"] != Player.CurrentForm)
                Player.ChangeForm((PlayerForm)(int)state["BL_Form"]);

            List<int> removed = (List<int>)state["BL_Removed"];
            foreach (LinkableObject obj in LinkableObjects)
            {
                if (removed.Contains(obj.IntInList))
                    obj.RemoveMe = true;
            }
            Camera2DWG.Position = position;
        }

        #endregion
    }
}
