/*
 * Plays frame animations cut from one sprite-sheet texture laid out as a grid of columns and rows.
 * AnimationPart names a frame range with its own ID and loop flag, and PlayPart or the first
 * AddAnimationPart applies a range through Play(from, to). Update advances or rewinds the frame
 * index as its timer fills, then wraps, bounces or finishes according to the loop, play-once and
 * ping-pong flags. Draw turns the index into a source rectangle. Animation2DHelper holds several
 * Animation2D objects, forwards Update and Draw to the current one, and switches between them by
 * animation name, part name or ID.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement.Animations
{
    /// <summary>
    /// A named frame range inside one Animation2D. From and To are passed to Play(from, to), so
    /// frames From through To minus one are shown. Loop is applied through the Loop setter when the
    /// part starts.
    /// </summary>
    public class AnimationPart
    {
        public string Name;
        public int From;
        public int To;
        public int ID;
        public bool Loop;

        /// <summary>
        /// Parts made with this constructor play once, because Loop set to false turns on PlayOnce
        /// in Animation2D.
        /// </summary>
        public AnimationPart(string name, int id, int from, int to)
        {
            this.Name = name;
            this.From = from;
            this.To = to;
            this.ID = id;
            this.Loop = false;
        }

        public AnimationPart(string name, int id, int from, int to, bool loop)
        {
            this.Name = name;
            this.From = from;
            this.To = to;
            this.ID = id;
            this.Loop = loop;
        }
    }

    /// <summary>
    /// A drawable component that steps through the cells of a grid texture. Frames are numbered row
    /// by row from the top-left cell, and the active range runs from m_startFrame up to but not
    /// including m_endFrame.
    /// </summary>
    public class Animation2D : DrawableGameComponent
    {
        /// <summary>
        /// Null until a part is added; while it is null, Name and ID report the animation's own
        /// values.
        /// </summary>
        public AnimationPart CurrentPart {get; private set;}

        private float m_layerDepth;
        private SpriteEffects m_spriteEffect;
        private string m_name;
        private int m_id;

        private List<AnimationPart> m_animationParts;

        #region Intern variabler

        protected GameCore m_gameCore;

        protected Texture2D m_texture;
        protected string m_pathToFile;
        protected Vector2 m_position;
        /// <summary>
        /// Added to the position when drawing; its X is mirrored when the sprite is flipped
        /// horizontally.
        /// </summary>
        public Vector2 PositionOffset = Vector2.Zero;
        protected Vector2 m_scale;

        protected float m_rotation;

        protected float m_FPS;

        protected int m_totalFrames;
        /// <summary>
        /// m_startFrame is the first frame of the active range and m_endFrame is one past its last;
        /// Play and Stop(frame) move them.
        /// </summary>
        protected int m_startFrame;
        protected int m_endFrame;
        protected int m_columns;
        protected int m_rows;

        protected int m_currentFrame;
        /// <summary>
        /// m_timer collects elapsed time scaled by 1000, and m_timerMax is one frame's length on
        /// the same scale; with FPS 20, m_timerMax is 50.
        /// </summary>
        protected float m_timer;
        protected float m_timerMax;

        protected bool m_playOnce;
        protected bool m_finished;
        protected bool m_isPlaying;
        /// <summary>
        /// The current step direction; ping-pong flips it at either end of the range.
        /// </summary>
        protected bool m_playForward;
        protected bool m_pingPong;
        protected bool m_loop;
        /// <summary>
        /// Marks that a one-shot ping-pong run has already bounced once, so reaching the next end
        /// of the range finishes it.
        /// </summary>
        protected bool m_pivot;

        private Color m_color = Color.White;
        #endregion Intern variabler
        #region konstruktorer

        /// <summary>
        /// En konstruktor som tager imod bl.a. hvor mange frames og kolonner/rækker
        /// billedet har til at holde styr på hvornår en frame ikke skal vises mere
        /// og hvilken frame der skal vises næste gang.
        /// </summary>
        /// <param name="game">Spillet som denne komponent hører til.</param>
        /// <param name="name">Animationens navn.</param>
        /// <param name="id">Animationens ID.</param>
        /// <param name="pathToFile">Stien til filen.</param>
        /// <param name="FPS">Total framerate for en hel animation. Kan også bruges til at skabe "slow motion".</param>
        /// <param name="frames">Hvor mange frames er der i filen i alt?</param>
        /// <param name="columns">Hvor mange kolonner er der i filen?</param>
        /// <param name="rows">Hvor mange rækker er der i filen?</param>
        /// <param name="playOnce">Skal animationen ikke loops automatisk kan true sendes med og den skal spilles 1 gang.</param>
        public Animation2D(GameCore game, string name, int id, string pathToFile, float FPS, int frames, int columns, int rows, bool playOnce)
            : base(game)
        {
            this.m_animationParts = new List<AnimationPart>();
            this.CurrentPart = null;

            this.m_name = name;
            this.m_id = id;

            this.m_pathToFile = pathToFile;
            this.m_gameCore = game;

            this.m_position = new Vector2(0.0f, 0.0f);
            this.m_scale = new Vector2(1.0f, 1.0f);
            this.m_playOnce = playOnce;

            this.m_totalFrames = frames;
            this.m_startFrame = 0;
            // The whole sheet is the initial range, so frames 0 through frames minus one play.
            this.m_endFrame = m_totalFrames;
            this.m_FPS = FPS;
            this.m_columns = columns;
            this.m_rows = rows;
            this.m_currentFrame = 0;
            this.m_timer = 0.0f;
            // The 1 is promoted to float, so an FPS of zero gives an infinite frame length and the
            // frame never advances.
            this.m_timerMax = 1 / m_FPS * 1000;
            this.m_finished = false;
            this.m_pivot = false;

            this.m_isPlaying = true;
            this.m_playForward = true;
            this.m_pingPong = false;
            this.m_loop = true;

            // Loads the texture right away: a null manager makes LoadContent use GameCore.Content.
            LoadContent(null);
        }

        /// <summary>
        /// Takes an already loaded texture, so unlike the path constructor it loads nothing, and
        /// m_pathToFile stays null.
        /// </summary>
        public Animation2D(GameCore game, string name, int id, Texture2D texture, float FPS, int frames, int columns, int rows, bool playOnce)
            : base(game)
        {
            this.m_animationParts = new List<AnimationPart>();
            this.CurrentPart = null;

            this.m_name = name;
            this.m_id = id;

            this.m_texture = texture;
            this.m_gameCore = game;

            this.m_position = new Vector2(0.0f, 0.0f);
            this.m_scale = new Vector2(1.0f, 1.0f);
            this.m_playOnce = playOnce;

            this.m_totalFrames = frames;
            this.m_startFrame = 0;
            this.m_endFrame = m_totalFrames;
            this.m_FPS = FPS;
            this.m_columns = columns;
            this.m_rows = rows;
            this.m_currentFrame = 0;
            this.m_timer = 0.0f;
            this.m_timerMax = 1 / m_FPS * 1000;
            this.m_finished = false;
            this.m_pivot = false;

            this.m_isPlaying = true;
            this.m_playForward = true;
            this.m_pingPong = false;
            this.m_loop = true;
        }

        #endregion konstruktorer

        #region Properties

        public int TotalFrames
        {
            get { return m_totalFrames; }
        }

        #endregion Properties
        #region Funktioner

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// A null manager falls back to GameCore.Content. Either way the texture is loaded again
        /// from m_pathToFile, replacing any texture set before.
        /// </summary>
        public virtual void LoadContent(ContentManager content)
        {
            if (content != null)
                this.m_texture = content.Load<Texture2D>(m_pathToFile);
            else
                this.m_texture = m_gameCore.Content.Load<Texture2D>(m_pathToFile);
            
            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        #endregion Funktioner
        #region Get/Set

        public string NameOfAnimation
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// Reports the current part's name once a part has been added or played, and otherwise the
        /// animation's own name; NameOfAnimation always gives the latter.
        /// </summary>
        public string Name
        {
            get
            {
                if (CurrentPart == null)
                {
                    return this.m_name;
                }
                return CurrentPart.Name;
            }
        }

        public int IDOfAnimation
        {
            get
            {
                return m_id;
            }
        }

        /// <summary>
        /// Same rule as Name: the current part's ID if there is one, otherwise the animation's own.
        /// </summary>
        public int ID
        {
            get
            {
                if (CurrentPart == null)
                {
                    return m_id;
                }
                return CurrentPart.ID;
            }
        }

        //Hvor bred er hver frame
        public int FrameWidth
        {
            // Integer division: a 256-pixel sheet with 3 columns gives 85, and the remaining pixel
            // column belongs to no frame.
            get
            {
                return this.m_texture.Width / this.m_columns;
            }
        }

        //Hvor høj er hver frame
        public int FrameHeight
        {
            // Also rounded down by integer division, as in FrameWidth.
            get
            {
                return this.m_texture.Height / this.m_rows;
            }
        }

        //Hvor er objektet
        public Vector2 Position
        {
            // Draw uses the cell centre as its origin, so this is where the frame's centre
            // appears.
            get
            {
                return this.m_position;
            }
            set
            {
                this.m_position = value;
            }
        }

        public Vector2 Scale
        {
            get
            {
                return this.m_scale;
            }
            set
            {
                this.m_scale = value;
            }
        }

        /// <summary>
        /// Hvilken rotation er der på objektet?
        /// </summary>
        public float Rotation
        {
            get
            {
                return this.m_rotation;
            }
            set
            {
                this.m_rotation = value;
            }
        }

        /// <summary>
        /// Hvor ligger objektet på z-aksen.
        /// </summary>
        public float LayerDepth
        {
            get
            {
                return this.m_layerDepth;
            }
            set
            {
                this.m_layerDepth = value;
            }
        }

        /// <summary>
        /// Hvilken farve skal objektet tegnes i.
        /// </summary>
        public Color Color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
            }
        }

        /// <summary>
        /// Hvor skal den tegnes i forhold til sig selv. Kunne være flipped/spejlvendt.
        /// </summary>
        public SpriteEffects SpriteEffect
        {
            get
            {
                return m_spriteEffect;
            }
            set
            {
                m_spriteEffect = value;
            }
        }

        public float FPS
        {
            get
            {
                return m_FPS;
            }
            // Recomputes the frame length so the new rate applies from the next Update; time
            // already in m_timer is kept.
            set
            {
                m_FPS = value;
                m_timerMax = 1 / m_FPS * 1000;
            }
        }

        public float TimeOfAnimation
        {
            get
            {
                // Gives the duration of the whole sheet, not of the active range: 12 frames at 24
                // FPS give 0.5.
                return m_totalFrames / FPS;
            }
        }

        public int CurrentFrame
        {
            get
            {
                return m_currentFrame;
            }
            // No range check here; Update wraps or finishes from whatever index is written,
            // measured against the active range.
            set
            {
                m_currentFrame = value;
            }
        }

        public bool Loop
        {
            get 
            { 
                return m_loop;
            }
            // Turning looping on clears PlayOnce and IsFinished, so Update runs again. Turning it
            // off makes the animation one-shot, and Update finishes it at the end of the range.
            set 
            { 
                m_loop = value; 
                if (m_loop)
                {
                    m_playOnce = false;
                    m_finished = false;
                }
                else
                    m_playOnce = true;
            }
        }

        public bool PingPong
        {
            get
            {
                return m_pingPong;
            }
            set
            {
                m_pingPong = value;
            }
        }

        /// <summary>
        /// Inverts m_playForward. Ping-pong also flips that field, so reading Reverse during a
        /// bounce reports the direction at that moment.
        /// </summary>
        public bool Reverse
        {
            get
            {
                return !m_playForward;
            }
            set
            {
                m_playForward = !value;
            }
        }

        /// <summary>
        /// Er animationen ved at spille/er den ved at tegne sig selv.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                return m_isPlaying;
            }
        }

        public bool IsFinished
        {
            get
            {
                return m_finished;
            }
        }

        /// <summary>
        /// Setting this directly leaves m_loop unchanged, but Update treats either PlayOnce true or
        /// Loop false as one-shot.
        /// </summary>
        public bool PlayOnce
        {
            get
            {
                return m_playOnce;
            }
            set
            {
                m_playOnce = value;
            }
        }

        #endregion Get/Set
        #region Handle

        /// <summary>
        /// Parts are kept in the order added, duplicates included, so PlayPart finds the first
        /// match.
        /// </summary>
        public void AddAnimationPart(AnimationPart part)
        {
            if (part != null)
            {
                m_animationParts.Add(part);
            }

            // The first part added becomes the current part, with its range and loop setting
            // applied as PlayPart applies them; later additions leave the current part alone.
            if (m_animationParts.Count == 1)
            {
                CurrentPart = m_animationParts[0];
                this.Loop = CurrentPart.Loop;
                Play(CurrentPart.From, CurrentPart.To);
            }
        }

        /// <summary>
        /// Switches to the first part with this name, applies its loop flag and restarts at its
        /// From frame. When no part matches it returns false and changes nothing, which lets
        /// Animation2DHelper keep searching.
        /// </summary>
        public bool PlayPart(string name)
        {
            foreach (AnimationPart animationPart in m_animationParts)
            {
                if (animationPart.Name == name)
                {
                    CurrentPart = animationPart;
                    this.Loop = animationPart.Loop;
                    Play(animationPart.From, animationPart.To);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same as the name overload, but matched on AnimationPart.ID.
        /// </summary>
        public bool PlayPart(int id)
        {
            foreach (AnimationPart animationPart in m_animationParts)
            {
                if (animationPart.ID == id)
                {
                    CurrentPart = animationPart;
                    Loop = animationPart.Loop;
                    Play(animationPart.From, animationPart.To);

                    return true;
                }
            }

            return false;
        }

        public void Play()
        {
            // Resets to the full range 0..TotalFrames, dropping any part range, and undoes an
            // earlier ping-pong bounce so the new run can bounce again.
            m_currentFrame = m_startFrame = 0;
            m_endFrame = m_totalFrames;
            if (m_pivot)
                m_playForward = !m_playForward;
            m_pivot = false;

            // Clearing m_finished lets Update advance again after a one-shot run has ended.
            m_isPlaying = true;
            m_finished = false;
        }

        /// <summary>
        /// Spil animationen fra en bestemt frame og op til en bestemt frame.
        /// Ønskes animationen hele vejen igennem skal metoden Play() bruges.
        /// </summary>
        /// <param name="fromFrame">Hvilken frame skal animationen _starte_ på?</param>
        /// <param name="toFrame">Hvilken frame skal animationen _slutte_ på?</param>
        public void Play(int fromFrame, int toFrame)
        {
            // An invalid range is ignored and the current state is kept: Play(3, 2) and Play(0,
            // TotalFrames + 1) change nothing. With Play(2, 5), Update shows frames 2, 3 and 4,
            // because the range end is exclusive.
            if (fromFrame >= 0 && toFrame <= m_totalFrames && fromFrame <= toFrame)
            {
                m_startFrame = fromFrame;
                m_endFrame = toFrame;
                // An earlier one-shot ping-pong bounce is undone, so this range plays in the set
                // direction and bounces again.
                if (m_pivot)
                    m_playForward = !m_playForward;
                m_pivot = false;

                m_isPlaying = true;
                m_finished = false;
                m_currentFrame = m_startFrame;
            }
        }

        /// <summary>
        /// Stop animationen på nuværende tidspunkt.
        /// </summary>
        public void Stop()
        {
           m_isPlaying = false;
        }

        /// <summary>
        /// Stop animationen og vis en bestemt frame.
        /// </summary>
        /// <param name="frame">Den frame der skal vises.</param>
        public void Stop(int frame)
        {
            // Frames outside 0..TotalFrames are ignored. A frame outside the active range widens
            // it: with range 2..6, Stop(1) sets the start and the current frame to 1, and Stop(8)
            // sets the end and the current frame to 8.
            if (frame >= 0 && frame <= m_totalFrames)
            {
                if (frame >= m_startFrame && frame <= m_endFrame)
                {
                    m_currentFrame = frame;
                    m_isPlaying = false;
                }
                else if (frame < m_startFrame)
                {
                    m_currentFrame = m_startFrame = frame;
                    m_isPlaying = false;
                }
                else
                {
                    m_currentFrame = m_endFrame = frame;
                    m_isPlaying = false;
                }

            }
        }

        /// <summary>
        /// Fortsæt med animationen igen.
        /// </summary>
        public void Resume()
        {
            // Continues from the current frame and the leftover timer, whereas Play restarts the
            // range. A finished animation stays finished, because Update returns before checking
            // m_isPlaying.
            if (!m_isPlaying)
            {
                m_isPlaying = true;
            }
        }

        #endregion Handle
        #region Update

        /// <summary>
        /// Moves at most one frame per call and keeps the overshoot in m_timer. With m_timerMax at
        /// 50 and m_timer at 130, one frame advances and 80 remains for the next Update.
        /// </summary>
        private void checkIncreaseFrame()
        {
            if (m_timer > m_timerMax)
            {
                m_currentFrame++;

                m_timer = m_timer - m_timerMax;
            }
        }

        /// <summary>
        /// Mirror of checkIncreaseFrame for playing in reverse.
        /// </summary>
        private void checkDecreaseFrame()
        {
            if (m_timer > m_timerMax)
            {
                m_currentFrame--;

                m_timer = m_timer - m_timerMax;
            }
        }

        public override void Update(GameTime gameTime)
        {
            // A finished animation does nothing more, not even the base update.
            if (m_finished)
                return;


            if (m_isPlaying)
            {
                // Scaled by 1000 to match m_timerMax.
                m_timer += gameTime.ElapsedGameTime * 1000;
                if (m_playForward)
                {
                    checkIncreaseFrame();

                    //Hvis der skal loopes (og der ikke skal afspilles 1 gang)
                    if (m_loop && !m_playOnce)
                    {
                        //Hvis pingpong er sat
                        if (m_pingPong)
                        {
                            //Hvis sidste frame er over afspilles baglæns
                            if (m_currentFrame > m_endFrame - 1)
                            {
                                // Bounces back from the overshoot. With range 0..5 the index
                                // reaches 5, becomes 3 and then counts down, so frame 4 is not
                                // shown twice.
                                m_currentFrame = m_currentFrame - 2;
                                m_playForward = false;
                            }
                        }
                        //Hvis pingpong ikke er sat
                        else
                        {
                            //Hvis den sidste frame er over så begynd forfra
                            if (m_currentFrame > m_endFrame - 1)
                            {
                                // Wraps to the start of the range rather than to frame 0, so a
                                // part loops within its own frames.
                                m_currentFrame = m_startFrame;
                            }
                        }
                    }
                    //Hvis der ikke skal loopes og der skal afspilles 1 gang
                    else
                    {
                        //Hvis pingpong er sat
                        if (m_pingPong)
                        {
                            //Hvis der ikke er "vendt om" endnu
                            if (!m_pivot)
                            {
                                // First end of a one-shot ping-pong run: it bounces as in the
                                // looping case and records the bounce in m_pivot.
                                if (m_currentFrame > m_endFrame - 1)
                                {
                                    m_currentFrame = m_currentFrame - 2;
                                    m_playForward = false;
                                    m_pivot = true;
                                }
                            }
                            //Hvis der er "vendt om"
                            else
                            {
                                // Second end of the run: it holds the last frame of the range,
                                // then hides, disables and disposes this component.
                                if (m_currentFrame > m_endFrame - 1)
                                {
                                    m_finished = true;
                                    // Clamped back to the last frame of the range, since the index
                                    // overshot by one.
                                    m_currentFrame = m_endFrame - 1;

                                    this.Visible = false;
                                    this.Enabled = false;

                                    this.Dispose();
                                }
                            }
                        }
                        else
                        {
                            // Without ping-pong, a one-shot run ends at the first overshoot of the
                            // range end.
                            if (m_currentFrame > m_endFrame - 1)
                            {
                                m_finished = true;
                                m_currentFrame = m_endFrame - 1;

                                this.Visible = false;
                                this.Enabled = false;

                                this.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    checkDecreaseFrame();

                    if (m_loop && !m_playOnce)
                    {
                        if (m_pingPong)
                        {
                            // Bounces off the range start. With range 0..5 the index drops to -1,
                            // becomes 1 and counts up again.
                            if (m_currentFrame < m_startFrame)
                            {
                                m_currentFrame = m_currentFrame + 2;
                                m_playForward = true;
                            }
                        }
                        else
                        {
                            if (m_currentFrame < m_startFrame)
                            {
                                // Looping in reverse wraps to the last frame of the range, one
                                // below m_endFrame.
                                m_currentFrame = m_endFrame - 1;
                            }
                        }
                    }
                    else
                    {
                        if (m_pingPong)
                        {
                            if (!m_pivot)
                            {
                                if (m_currentFrame < m_startFrame)
                                {
                                    m_currentFrame = m_currentFrame + 2;
                                    m_playForward = true;
                                    m_pivot = true;
                                }
                            }
                            else
                            {
                                if (m_currentFrame < m_startFrame)
                                {
                                    m_finished = true;
                                    // Stops on the last frame shown, the first of the range.
                                    m_currentFrame = m_startFrame;

                                    this.Visible = false;
                                    this.Enabled = false;

                                    this.Dispose();
                                }
                            }
                        }
                        else
                        {
                            // A one-shot reverse run ends once the index drops below the range
                            // start.
                            if (m_currentFrame < m_startFrame)
                            {
                                m_finished = true;
                                m_currentFrame = m_startFrame;

                                this.Visible = false;
                                this.Enabled = false;

                                this.Dispose();
                            }
                        }
                    }
                }

            }

            base.Update(gameTime);
        }

        #endregion Update
        #region Draw

        public override void Draw(GameTime gameTime)
        {
            // find the current frame rectangle
            int column = m_currentFrame % m_columns;
            // Frames run left to right, then down: with 4 columns, frame 6 is column 2 of row 1.
            int row = m_currentFrame / m_columns;

            // calculate single dimensions
            float widthInverse = 1.0f / m_columns;
            float heightInverse = 1.0f / m_rows;

            // Cell sizes are cut to whole pixels.
            int sourceWidth = (int)(m_texture.Width * widthInverse);
            int sourceHeight = (int)(m_texture.Height * heightInverse);

            int sourceX = sourceWidth * column;
            int sourceY = sourceHeight * row;

            Rectangle source = new Rectangle(
                sourceX,
                sourceY,
                sourceWidth,
                sourceHeight);

            // The origin is the cell centre, so Position places the frame's centre, and rotation
            // and scale pivot around it.
            Vector2 origin = new Vector2(
                sourceWidth * 0.5f,
                sourceHeight * 0.5f);
            Vector2 pOffset = PositionOffset;
            // Only an exact FlipHorizontally mirrors the offset, which keeps it on the same visual
            // side of the flipped sprite; a combined horizontal and vertical flip leaves it
            // unmirrored.
            if (m_spriteEffect == SpriteEffects.FlipHorizontally)
			{
                pOffset.X = -PositionOffset.X;
			}
            GlobalStuff.ScreenManager.SpriteBatch.Draw4(m_texture, 
                                        this.m_position + pOffset,
                                        source,
                                        m_color,
                                        m_rotation,
                                        origin,
                                        m_scale, 
                                        m_spriteEffect,
                                        m_layerDepth, false);

            base.Draw(gameTime);
        }

        #endregion Draw
    }

    /// <summary>
    /// Denne klasse skal bruges til at holde styr på alle animationer som doven og lign.
    /// Brug Draw/Update metoden til at opdatere animationen. Brug PlayAnimation("Name") til
    /// at skifte animation.
    /// Alle animationsdelene skal hedde PartName_1 til x (en underscore).
    /// </summary>
    public class Animation2DHelper
    {
        private Animation2D m_currentAnimation;
        /// <summary>
        /// Every animation the helper can switch to, beginning with the start animation; lookups
        /// run in insertion order.
        /// </summary>
        private List<Animation2D> m_animations;

        /// <summary>
        /// Throws on a null start animation, and AddAnimation rejects null as well, so
        /// m_currentAnimation always refers to a listed animation that is not null.
        /// </summary>
        public Animation2DHelper(Game game, Animation2D startAnimation)
        {
            if (startAnimation == null)
                throw new ArgumentNullException("startAnimation", "The starting animation cannot be null");

            m_currentAnimation = startAnimation;

            m_animations = new List<Animation2D>();
            m_animations.Add(startAnimation);
        }

        public Animation2D CurrentAnimation
        {
            get
            {
                return m_currentAnimation;
            }
        }

        /// <summary>
        /// Only the current animation advances; the others keep their frame and timer until they
        /// are switched to.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (m_currentAnimation != null)
                m_currentAnimation.Update(gameTime);
        }

        /// <summary>
        /// Copies the transform onto the current animation on every call, so values set directly on
        /// that animation are overwritten here.
        /// </summary>
        public void Draw(GameTime gameTime, Vector2 position, float rotation, Color color, Vector2 scale, SpriteEffects spriteEffect, float layerDepth)
        {
            if (m_currentAnimation != null)
            {
                m_currentAnimation.Position = position;
                m_currentAnimation.Rotation = rotation;
                m_currentAnimation.Scale = scale;
                m_currentAnimation.SpriteEffect = spriteEffect;
                m_currentAnimation.LayerDepth = layerDepth;
                m_currentAnimation.Color = color;

                m_currentAnimation.Draw(gameTime);
            }
        }

        /// <summary>
        /// Duplicates are not checked; when names repeat, the first matching animation in the list
        /// wins.
        /// </summary>
        public void AddAnimation(Animation2D animation)
        {
            if (animation == null)
                throw new ArgumentNullException("animation", "The animation cannot be null");

            m_animations.Add(animation);
        }

        public void PlayAnimation(string name)
        {
            // Asking for what is already playing does nothing, so calling this every frame does
            // not restart the animation.
            if (m_currentAnimation.NameOfAnimation == name || m_currentAnimation.Name == name)
                return;

            // Parts of the current animation are tried before any other animation.
            bool found = m_currentAnimation.PlayPart(name);

            if (!found)
            {
                // An animation matched by its own name restarts over its full sheet with Play();
                // otherwise its parts are tried. If nothing matches, the current animation stays
                // as it is.
                foreach (Animation2D animation in m_animations)
                {
                    if (animation.NameOfAnimation == name)
                    {
                        m_currentAnimation = animation;
                        m_currentAnimation.Play();
                        break;
                    }
                    else
                    {
                        if (animation.PlayPart(name))
                        {
                            m_currentAnimation = animation;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same search as the name overload, matched on IDs.
        /// </summary>
        public void PlayAnimation(int id)
        {
            if (m_currentAnimation.IDOfAnimation == id || m_currentAnimation.ID == id)
                return;

            bool found = m_currentAnimation.PlayPart(id);

            if (!found)
            {
                foreach (Animation2D animation in m_animations)
                {
                    if (animation.IDOfAnimation == id)
                    {
                        m_currentAnimation = animation;
                        m_currentAnimation.Play();
                        break;
                    }
                    else
                    {
                        if (animation.PlayPart(id))
                        {
                            m_currentAnimation = animation;
                            break;
                        }
                    }
                }
            }
        }
    }
}
