namespace GameStateManagement
{
    using System;
    using System.Linq;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using FarseerGames.FarseerPhysics.Collisions;
    using FarseerGames.FarseerPhysics.Dynamics;
    using FarseerGames.FarseerPhysics.Factories;

    /// <summary>
    /// Camera for a 2D world. The stored offset is the negated world position, so the transform
    /// maps the followed point to the viewport centre. Position setters do nothing while the camera
    /// is locked.
    /// </summary>
    public class Camera2D : GameComponent {
        // Amount that the camera decelerates in [%/s]
        public const float Friction = 0.9f;
        /// <summary>
        /// World units per second. Update adds it to the position and then decays it by Friction;
        /// boundary clamping zeroes the clamped axis.
        /// </summary>
        public Vector2 Velocity;

        /// <summary>
        /// Lowest value MinScale can take, so the scale never reaches zero.
        /// </summary>
        private const float AbsoluteMinScale = 0.0001f;
        private const float AbsoluteMaxScale = 1f;

        // Debug Label For Camera
        // Used for visual reporting of debug camera.
        private UnityEngine.GUIText myDebugLabel;

        // Camera Transform Settings
        private Vector2 _Position;
        private float _Rotation;
        private float _Scale;
        private float speed;
        /// <summary>
        /// Not read by any member of this class.
        /// </summary>
        private Vector2 delay;
        private Matrix _TransMatrix;

        // Applying some info with camera
        private Vector2 Target = Vector2.Zero;
        /// <summary>
        /// One-shot offset added to the position during the next Update and then reset to zero.
        /// Callers must set it every frame they want it applied.
        /// </summary>
        public Vector2 ApplyVectorPos = Vector2.Zero;
        /// <summary>
        /// Position as it was at the start of the most recent Update, before velocity, offsets and
        /// clamping were applied.
        /// </summary>
        public Vector2 PreviousPosition = Vector2.Zero;

        // Buffer width for checking if our screen has been resized.
        private float CurrentBackBuffWidth;

        // Result of our matrix
        public Matrix TransformMatrix;

        /// <summary>
        /// Our graphics device
        /// </summary>
        private GraphicsDevice _GraphicsDevice;

        public float CameraVisualWidth;
        public float CameraVisualHeight;
        /// <summary>
        /// World-space corners of the visible area, recomputed by SetVisualWidthAndHeight.
        /// IsWithinCamera and the boundary clamp rely on them.
        /// </summary>
        protected Vector2 downRightPos;
        protected Vector2 upLeftPos;

        // Boundaries of Camera/Screen (Uses defaults Min = Left, Max = Right, Min = Bottom and Max = Top) :) [Easy to remember] :)
        private bool BoundariesSet;
        /// <summary>
        /// Only used when BoundariesSet is true. Each max must be greater than its min, or the
        /// scale ratios in TrySetBoundaryScales become infinite or negative.
        /// </summary>
        private float BoundaryMinX, BoundaryMaxX, BoundaryMinY, BoundaryMaxY;

        // Which camera mode, there are two, one is locked and one which moves towards a direction.
        private bool _IsManualcamera;
        /// <summary>
        /// Set by the public Move(). It makes exactly one glide step toward Target during the next
        /// Update and is then cleared.
        /// </summary>
        private bool moveNextUpdate;


        // This is used to determine whether or not the camera has been locked into a certain set of coordinates.
        // We can unlock the camera and use movement.
        public bool IsLocked { get; private set; }

        public Camera2D(GameCore game)
            : base(game)
        {
            // This local is not stored, so myDebugLabel stays unassigned.
            UnityEngine.GameObject _myDebugLabel = UnityEngine.GameObject.Find("DebugLabel");
            IsLocked = false;
            this._GraphicsDevice = GlobalStuff.GameCore.GraphicsDevice;
            // Initial width used to detect back-buffer resizes in Update.
            this.CurrentBackBuffWidth = this._GraphicsDevice.Viewport.Width;
            this._IsManualcamera = false;
            this._Position = Vector2.Zero;
            this.BoundariesSet = false;
            // Initialize sets rotation 0, scale 1 and speed 10 before the component is ever
            // updated.
            this.Initialize();
        }

        /// <summary>
        /// Sets up our camera
        /// </summary>
        public override void Initialize()
        {
            this._Rotation = 0.0f;
            this._Scale = 1.0f;
            this.speed = 10.0f;
            this.delay = new Vector2(2, 3);
            base.Initialize();
        }

        /// <summary>
        /// Updates the camera's position, boundaries and transformation matrix.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Captured before any movement so callers can compare this frame's motion against it.
            PreviousPosition = Position;

            // A resize changes the viewport-to-bounds ratio, so the minimum scale has to be
            // recomputed.
            if (CurrentBackBuffWidth != GlobalStuff.GameCore.CurrentBackBufferWidth)
            {
                TrySetBoundaryScales();

                CurrentBackBuffWidth = GlobalStuff.GameCore.CurrentBackBufferWidth;
            }

            // Elapsed seconds for this frame. It scales velocity, glide and friction, so they are
            // frame-rate independent.
            float dt = (gameTime.ElapsedGameTime);

            // These additions go through the Position setter, so they are ignored while the camera
            // is locked.
            Position += Velocity*dt;
            Position += ApplyVectorPos;

            if (this.moveNextUpdate)
                this.Move(dt);

            // Linear damping. At dt = 1/60 the factor is 1 - 0.9/60 = 0.985 per frame. A dt above
            // about 1.11 s would make the factor negative and reverse the velocity.
            Velocity *= (1 - Friction*dt);

            // This uses the matrix built in the previous frame, because TranslateMatrix runs after
            // it. The visible size therefore lags one frame behind scale changes.
            SetVisualWidthAndHeight();

            // restricts the cameras position to the specified boundaries.
            RestrictCameraToBoundaries();

            // Apply our translation.
            this.TranslateMatrix();

            // Cleared after the step, so Move() must be called again every frame to keep gliding.
            this.moveNextUpdate = false;

            // NEED to reset ApplyVectorPos = Vector2Zero!!!
            ApplyVectorPos = Vector2.Zero;

            base.Update(gameTime);
        }

        private void SetVisualWidthAndHeight()
        {
            // Screen origin and the opposite screen corner mapped into the world give the visible
            // rectangle. Rotation is not taken into account.
            upLeftPos = TransformScreenToWorld(Vector2.Zero);
            downRightPos = TransformScreenToWorld(new Vector2(GlobalStuff.GameCore.Viewport.Width, GlobalStuff.GameCore.Viewport.Height));
            CameraVisualWidth = downRightPos.X - upLeftPos.X;
            CameraVisualHeight = downRightPos.Y - upLeftPos.Y;
        }

        /// <summary>
        /// Our translation matrix takes care of our rotation, position and scale. 
        /// </summary>
        public void TranslateMatrix()
        {
            // The order matters: move the world by the negated camera position, rotate and scale
            // about the camera point, then shift it to the viewport centre. For an 800x600
            // viewport, the camera position lands at screen (400,300).
            this._TransMatrix = Matrix.CreateTranslation(new Vector3(new Vector2(this._Position.X, this._Position.Y), 0)) 
                * Matrix.CreateRotationZ(this._Rotation) 
                * Matrix.CreateScale(this._Scale) 
                * Matrix.CreateTranslation(new Vector3(GlobalStuff.GameCore.Viewport.Width * 0.5f, GlobalStuff.GameCore.Viewport.Height * 0.5f, 0));
            this.TransformMatrix = this._TransMatrix;
        }

        /// <summary>
        /// Locks the camera. That means you can't move it.
        /// </summary>
        public void Lock()
        {
            this.IsLocked = true;
        }

        /// <summary>
        /// Locks the camera and sets the position.
        /// </summary>
        /// <param name="position">Camera Position in X and Y</param>
        public void Lock(Vector2 position)
        {
            // Position is set before locking, because the setter ignores writes once IsLocked is
            // true.
            Position = position;
            this.IsLocked = true;
        }

        /// <summary>
        /// The destination the camera will glide towards.
        /// </summary>
        /// <param name="target"></param>
        public void SetTarget(Vector2 target)
        {
            // Only used by the glide step, which runs after a Move() call.
            this.Target = target;
        }

        /// <summary>
        /// Sets the area in which the camera will be restricted to.
        /// </summary>
        /// <param name="minX">Minimum X</param>
        /// <param name="maxX">Maximum X</param>
        /// <param name="minY">Minimum Y</param>
        /// <param name="maxY">Maximum Y</param>
        public void SetBoundaries(float minX, float maxX, float minY, float maxY)
        {
            this.BoundariesSet = true;
            BoundaryMinX = minX;
            BoundaryMaxX = maxX;
            BoundaryMinY = minY;
            BoundaryMaxY = maxY;
            // Recompute the scale limits first, then rebuild the matrix and visible size, so
            // clamping in this frame sees the new bounds.
            TrySetBoundaryScales();
            TranslateMatrix();
            SetVisualWidthAndHeight();
        }

        /// <summary>
        /// Updates the minimum scale only so scaling will not break.
        /// </summary>
        private void TrySetBoundaryScales()
        {
            if (BoundariesSet)
            {
                Rectangle viewport = GlobalStuff.GameCore.Viewport;
                // The smallest scale at which the viewport still fits inside the bounds. For an
                // 800x600 viewport and bounds 1600 wide and 2400 tall: scaleX = 0.5, scaleY =
                // 0.25, and the larger value, 0.5, wins, so neither axis shows past the bounds.
                float scaleX = viewport.Width / (BoundaryMaxX - BoundaryMinX);
                float scaleY = viewport.Height / (BoundaryMaxY - BoundaryMinY);

                if (scaleX > scaleY)
                {
                    MinScale = scaleX;
                }
                else
                {
                    MinScale = scaleY;
                }
                // Reassigning runs the Scale setter again, which clamps the current scale into the
                // new range.
                Scale = _Scale;
            }
        }

        /// <summary>
        /// Determines if an object is within the view of this Camera.
        /// </summary>
        /// <param name="position">The Position of the Object in World Space.</param>
        /// <param name="radiusOfObj">The Radius of the Object in World Space.</param>
        /// <returns>True if the object is within the view of this Camera, false otherwise.</returns>
        public virtual bool IsWithinCamera(Vector2 position, float radiusOfObj)
        {
            int buffer = 0;
            Rectangle visualRect = new Rectangle((int)upLeftPos.X-buffer, (int)upLeftPos.Y-buffer, 
                                                    (int)CameraVisualWidth+(buffer*2), (int)CameraVisualHeight+(buffer*2));
            // The visible rectangle is in world space, so the radius is taken as it is, whatever
            // the scale.
            int radiusTransformed = (int)radiusOfObj;    //We want the object's boundary in terms of world space.
            // Only the four axis-extreme points of the object are tested. An object overlapping
            // the view only diagonally at a corner counts as outside.
            if (visualRect.Contains(new Point((int)position.X + radiusTransformed, (int)position.Y)) || //right side
                visualRect.Contains(new Point((int)position.X - radiusTransformed, (int)position.Y)) || //Left Side
                visualRect.Contains(new Point((int)position.X, (int)position.Y + radiusTransformed)) || //bottom side
                visualRect.Contains(new Point((int)position.X, (int)position.Y - radiusTransformed)))  //top side
                return true;
            return false;
        }

        /// <summary>
        /// Transforms a position in the screen coordinates to world coordinates based on the camera changes.
        /// </summary>
        /// <param name="position">The position we wish to transform.</param>
        /// <returns>The transformed position</returns>
        public Vector2 TransformScreenToWorld(Vector2 position)
        {
            //matrix inversion expansion, believe it or not its faster using this expansion...
            return new Vector2((position.X - Transform.Translation.X) * (1f/Scale), (position.Y - Transform.Translation.Y) * (1f/Scale));
        }

        public Vector2 TransformWorldToScreen(Vector2 worldCoordinate)
        {
            // Position is truncated to whole units here, and rotation is left out, so results can
            // differ from TransformMatrix.
            Matrix worldToScreen = Matrix.CreateTranslation(new Vector3(new Vector2((int)this._Position.X, (int)this._Position.Y), 0))
                * Matrix.CreateScale(this._Scale)
                * Matrix.CreateTranslation(new Vector3(GlobalStuff.GameCore.Viewport.Width * 0.5f, GlobalStuff.GameCore.Viewport.Height * 0.5f, 0));

            Matrix flip = Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateRotationX(MathHelper.Pi);

            return Vector2.Transform(worldCoordinate, worldToScreen);
        }

        /// <summary>
        /// Restricts the Camera's movement within the set boundaries.
        /// </summary>
        public void RestrictCameraToBoundaries()
        {
            if (BoundariesSet)
            {
                float minBoundaryX = BoundaryMinX;
                // The upper bounds are pulled in by one unit.
                float maxBoundaryX = BoundaryMaxX - 1;
                float minBoundaryY = BoundaryMinY;
                float maxBoundaryY = BoundaryMaxY - 1;

                float halfCameraWidth = CameraVisualWidth * .5f;
                float halfCameraHeight = CameraVisualHeight * .5f;

                // The camera centre must stay half a visible width from each edge. Velocity on
                // that axis is zeroed so the camera does not keep pushing into the wall.
                if (PositionX <= minBoundaryX + halfCameraWidth)
                {
                    Velocity.X = 0f;
                    PositionX = minBoundaryX + halfCameraWidth;
                }
                else if (PositionX > maxBoundaryX - halfCameraWidth)
                {
                    float camPos = (maxBoundaryX - halfCameraWidth);
                    // If the view is wider than the bounds, the two limits cross. The left limit
                    // then wins, pinning the view to the minimum edge.
                    if (camPos > minBoundaryX + halfCameraWidth)
                    {
                        Velocity.X = 0f;
                        PositionX = camPos;
                    }
                    else
                    {
                        Velocity.X = 0f;
                        PositionX = minBoundaryX + halfCameraWidth;
                    }
                }
                
                // The same rule as X, applied to the vertical axis.
                if (PositionY <= minBoundaryY + halfCameraHeight)
                {
                    Velocity.Y = 0f;
                    PositionY = minBoundaryY + halfCameraHeight;
                }
                else if (PositionY > maxBoundaryY - halfCameraHeight)
                {
                    float camPos = (maxBoundaryY - halfCameraHeight);
                    if (camPos > minBoundaryY + halfCameraHeight)
                    {
                        Velocity.Y = 0f;
                        PositionY = camPos;
                    }
                    else
                    {
                        Velocity.Y = 0f;
                        PositionY = minBoundaryY + halfCameraHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Unlocks the camera.
        /// </summary>
        public void Unlock()
        {
            this.IsLocked = false;
        }

        /// <summary>
        /// Requests a single glide step toward Target on the next Update.
        /// </summary>
        public void Move()
        {
            this.moveNextUpdate = true;
        }

        /// <summary>
        /// Camera2D Movement Method.
        /// </summary>
        /// <param name="dt">Delta Time and an Integer</param>
        /// <param name="dir">Directional Vector of the Camera Position attached towards.</param>
        /// This is the old old function we used for moving.
        private void Move(float dt, Vector2 dir)
        {
            Position += dir * speed * dt;
        }

        private void Move(float dt)
        {
            Vector2 dir = Target - Position;
            // Speed is proportional to distance, so the camera eases in. At dt = 1/60 each step
            // covers 10/60 (about one sixth) of the remaining distance. At dt = 0.1 it lands
            // exactly on the target, and at larger dt it overshoots.
            float glideSpeed=dir.Length()*10;
            // Normalizing a zero vector would produce NaN, so a camera already at its target is
            // left as is.
            if (dir != Vector2.Zero)
            {
                dir.Normalize();
            }
            Position += dir * glideSpeed * dt;
        }


        /// <summary>
        /// Our transformation matrix which combines much together includes position, rotation and scale.
        /// </summary>
        public Matrix Transform
        {
            get { return this._TransMatrix; }
            set { this._TransMatrix = value; }
        }

        /// <summary>
        /// The position of the camera in world space.
        /// </summary>
        public Vector2 Position
        {
            // The stored value is negated. Keep all three position accessors converting the same
            // way.
            get { return this._Position * -1; }
            set { if (!IsLocked) this._Position = value * -1; }
        }

        public Vector2 PositionUpperLeft
        {
            get
            {
                // Uses the viewport size without dividing by the scale. This is the view extent
                // only at scale 1.
                return this.Position - new Vector2(GlobalStuff.GameCore.Viewport.Width / 2, GlobalStuff.GameCore.Viewport.Height / 2);
            }

        }

        public Vector2 PositionBottomRight
        {
            get
            {
                return this.Position + new Vector2(GlobalStuff.GameCore.Viewport.Width / 2, GlobalStuff.GameCore.Viewport.Height / 2);
            }
        }

        /// <summary>
        /// The camera's x position in the world space.
        /// </summary>
        public float PositionX
        {
            get { return this._Position.X * -1; }
            set { if (!IsLocked) this._Position.X = value * -1; }
        }

        /// <summary>
        /// The camera's y position in the world space.
        /// </summary>
        public float PositionY
        {
            get { return this._Position.Y * -1; }
            set { if (!IsLocked) this._Position.Y = value * -1; }
        }

        /// <summary>
        /// The camera's rotation.
        /// </summary>
        public float Rotation
        {
            get { return this._Rotation; }
            set { this._Rotation = value; }
        }

        /// <summary>
        /// The current camera scale. Restricts itself to max scale and min scale.
        /// </summary>
        public float Scale
        {
            get { return this._Scale; }
            // Every write is clamped to the current min and max scale.
            set { this._Scale = MathHelper.Clamp(value, MinScale, MaxScale); }
        }

        /// <summary>
        /// Starts at 0 until boundaries are set, so before then the effective lower limit is 0.
        /// </summary>
        float m_minScale;
        float m_maxScale = AbsoluteMaxScale;

        /// <summary>
        /// The minimum scale this camera instance can be changed to.
        /// </summary>
        public float MinScale
        {
            get
            {
                return m_minScale;
            }
            protected set
            {
                // Kept between AbsoluteMinScale and the current MaxScale, so min never exceeds
                // max. Infinite ratios from zero-size bounds are capped at MaxScale.
                m_minScale = MathHelper.Clamp(value, AbsoluteMinScale, MaxScale);
            }
        }

        /// <summary>
        /// The maximum scale this camera can be changed to.
        /// </summary>
        public float MaxScale
        {
            get
            {
                return m_maxScale;
            }
            protected set
            {
                // Kept between MinScale and AbsoluteMaxScale.
                m_maxScale = MathHelper.Clamp(value, MinScale, AbsoluteMaxScale);
            }
        }



        /// <summary>
        /// The current camera speed at which it decelerates / accelerates.
        /// </summary>
        public float Speed
        {
            get { return this.speed; }
            set { this.speed = value; }
        }

        /// <summary>
        /// Simply said, if the camera has been locked with a set of coordinates or if it is moving.
        /// </summary>
        public bool ManualCamera
        {
            get { return this._IsManualcamera; }
            set { this._IsManualcamera = value; }
        }

        /// <summary>
        /// The left-most position of the camera.
        /// </summary>
        public float Left
        {
            // Like PositionUpperLeft, this uses the unscaled viewport size.
            get { return PositionX - GlobalStuff.GameCore.Viewport.Width / 2; }
        }

        /// <summary>
        /// The right-most position of the camera.
        /// </summary>
        public float Right
        {
            get { return PositionX + GlobalStuff.GameCore.Viewport.Width / 2; }
        }

        /// <summary>
        /// The top-most position of the camera.
        /// </summary>
        public float Top
        {
            get { return PositionY - GlobalStuff.GameCore.Viewport.Height / 2; }
        }

        /// <summary>
        /// The bottom-most position of the camera.
        /// </summary>
        public float Bottom
        {
            get { return PositionY + GlobalStuff.GameCore.Viewport.Height / 2; }
        }
    }

    /// <summary>
    /// Camera that also owns a physics rectangle, moved to the camera position every frame, so
    /// other geoms can report collisions with it.
    /// </summary>
    public class Camera2DWGeom : Camera2D
    {
        public Rectangle cameraRect;
        private Geom GeneralGeom;
        private Body GeneralBody;
        BaseLevel Level; //for VirtualScreen

        public Camera2DWGeom(GameCore game, BaseLevel level)
            : base(game)
        {
            Level = level;
            // A 10x10 body with mass 1. The body never falls because gravity is switched off
            // below.
            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 10, 10, 1);
            GeneralGeom = GeomFactory.Instance.CreateRectangleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, 10, 10, 0);

            GeneralBody.IgnoreGravity = true;

            CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.All, this); //this is here to help remember what other geoms can collide w/ camera
            GeneralGeom.OnCollision += new CollisionEventHandler(OnCollision);
            GeneralGeom.OnSeparation += new SeparationEventHandler(OnSeparation);
        }

        public void SetCameraRect()
        {
            // 64-unit margin on every side around the visible area.
            int margin = 64;
            cameraRect = new Rectangle((int)Position.X - (int)(CameraVisualWidth * 0.5f) - margin, (int)Position.Y - (int)(CameraVisualHeight * 0.5f) - margin,
                (int)CameraVisualWidth + margin * 2, (int)CameraVisualHeight + margin * 2);
        }

        public override void Update(GameTime gameTime)
        {
            // Built before base.Update, so the rect uses the previous frame's position and visible
            // size.
            SetCameraRect();
            base.Update(gameTime);

            // Synced after base.Update so the body matches the clamped final position.
            GeneralBody.Position = Position;
        }

        public virtual bool OnCollision(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {
            // Returning false tells Farseer not to resolve the contact, so the camera body never
            // pushes other bodies. Override this to react to overlaps.
            return false;
        }

        public virtual void OnSeparation(Geom thisGeom, Geom otherGeom) { }
    }
}
