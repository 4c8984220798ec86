/*
 * Moves and scores the ball the player shoots. LoadContent builds the per-form animations, the
 * arrow, shadow and crumb textures, a circular physics body and a dust emitter. TryToSlingPlayer
 * and KickBall start a shot and call StartShot to reset the per-shot counters. Each frame, Update
 * waits until the body has stayed slow long enough, then pins it in place and calls EndShot for
 * the end-of-shot bonuses; while the body moves, it drops breadcrumbs and runs BonusTracking.
 * Collision callbacks set per-frame flags (OnGround, InsideSomething, collidedObjects) that Update
 * reads and then clears, so they only count if they fire between two updates. ChangeForm swaps the
 * collision geometry, UpdateForm sets that form's gravity, and Draw shows the aim arrow, a dotted
 * trajectory preview, tap arrows while stationary, and the first queued bonus popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Particles;
using Particles.Emitters;
using Mathf = UnityEngine.Mathf;
using Rect = UnityEngine.Rect;
namespace GameStateManagement {
public class Player : PhysicsObject {
    //Constants
    const float DoubleJumpPower = 375.0f;
    /// <summary>
    /// Collision circle radius, also used as the dust ring radius and as the distance inside which
    /// a tile, spike mat or fan counts as overlapping the player.
    /// </summary>
    public const float Radius = 32;
    public const float SlingPower = 650.0f;
    /// <summary>
    /// Longest sling pull that counts; longer SlingVector lengths are clamped to this before the
    /// power fraction is worked out.
    /// </summary>
    public const float MaxSling = 150;
    /// <summary>
    /// Fraction of MaxSling a pull must exceed to fire or to show the aim arrow: 0.12 × 150 = 18
    /// units, so a pull of 18 or less is ignored.
    /// </summary>
    const float MinShootPercent = 0.12f;
    /// <summary>
    /// Used both as the distance a single shot must exceed for the FarTraveller bonus and as the
    /// score value of the NiceShot and SpeedTraveller bonuses.
    /// </summary>
    const int longTravelDist = 1000;
    /// <summary>
    /// Count of tile, spike mat and fan contacts reported since the last Update; zero when Update
    /// runs means the player is treated as in the air for bonus tracking.
    /// </summary>
    int collidedObjects;

    //Private variables
    List<PhysicsObject> objectsCollidedWith = new List<PhysicsObject>();
    List<GameObjects.BreadCrumb> Breadcrumbs = new List<GameObjects.BreadCrumb>();
    /// <summary>
    /// Interval between breadcrumb drops while moving; a drop also needs the player to be more than
    /// 30 units from the last crumb.
    /// </summary>
    Timer BreadCrumbDropTimer = new Timer(0.2f, false);
    Vector2 LastCrumbPos = Vector2.Zero;
    /// <summary>
    /// Snapshot of position and velocity taken on each frame the player is not overlapping
    /// anything, restored when a collision reports an overlap.
    /// </summary>
    SafePosition CurrentSafePosition;
    bool InsideSomething = false;
    Vector2 MoveDir;
    Vector2 DirAwayFromInside;
    /// <summary>
    /// Position and rotation captured when the shot ends; while HasStopped is set the body is
    /// forced back to these every frame.
    /// </summary>
    Vector2 StopPosition;
    float StopRotation;

    //Public variables
	public List<GameObjects.BonusDrawn> DrawnBonuses = new List<GameObjects.BonusDrawn>();
	/// <summary>
	/// Every bonus accepted so far; RecieveBonus counts entries of the same type here to cap
	/// repeats. DrawnBonuses is the popup queue, shown one at a time from its front.
	/// </summary>
	public List<GameObjects.BonusScore> Bonuses = new List<GameObjects.BonusScore>();

    public float TotalTimeActive;
    public EmitterHelper Part_Effect_Transform;

    public int NumberOfShots;
    bool HasStopped = false;
    public bool AlreadyBlown;
	public bool Active = false;
    public bool HasCompletedLevel = false;
    public bool IsDead = false;
    public bool IsMoving = false;
    public bool DoubleJumped = false;
    public bool OnGround = false;
    public PlayerForm CurrentForm;

    //in game
    public int StarsPickedUp = 0;
    public int StarsCollectedThisShot = 0;
    public Vector2 GoalPosition;
    public Vector2 StartShootPosition;
    public bool EndedShot = false;
    bool TravelledLong = false;

    //Form Bonus Helpers
    public int TransformsThisShot;
    /// <summary>
    /// Controls how long the transform particle effect fires after ChangeForm; when it finishes,
    /// Update switches the emitter trigger off.
    /// </summary>
    Timer transformTimer = new Timer(0.5f, true);
    /// <summary>
    /// InAir as it was at the end of the last BonusTracking call, read by DoDoubleJump for the
    /// GoodTiming bonus since InAir itself is reset each frame.
    /// </summary>
    bool WasInAir = false;
    bool InAir = false;
    /// <summary>
    /// Set by other code each frame the player is inside a fan or gravity field; BonusTracking
    /// clears both flags after reading them.
    /// </summary>
    public bool InFan = false;
    public bool InGravitationField = false;
	/// <summary>
	/// Current pull vector from the input side; its length and direction choose the shot, and it is
	/// zeroed once a shot fires.
	/// </summary>
	public Vector2 SlingVector = Vector2.Zero;
    public Vector2 currentSling;

	//Debugging
	private Texture2D m_texArrowFill;
    private Texture2D m_texArrowEnd;
    private Texture2D m_myArrowLeft;
    private Texture2D m_myArrowRight;
    private Texture2D m_pallino;
    Vector2 myArrowLeftSize;
    Vector2 myArrowRightSize;
    string arrowStatus = string.Empty;
    /// <summary>
    /// Per-unit impulse for the arrow kicks; KickBall multiplies it by 2, giving a sideways impulse
    /// of 130.
    /// </summary>
    float kickPower = 65.0f;
    /// <summary>
    /// Set by TapOn and consumed in Draw, where the arrow hit boxes are known.
    /// </summary>
    bool tapped = false;
    UnityEngine.Vector2 tapPosition;
    /// <summary>
    /// Time the speed must stay below the stop threshold before the shot ends; it is restarted on
    /// every fast frame, so the slow period must be unbroken.
    /// </summary>
    Timer StopMovingTimer = new Timer(0.5f, true);
    Texture2D m_texShadow;

    Texture2D m_debugGrid;
    ContentManager Content;

    //Bonus Timers; time before you get the bonus
    public Timer SpikeMatBonusReciever = new Timer(1, true);
    public bool CanRecieveSpikeMatBonus = true;
    public Timer SpikeBallBonusReciever = new Timer(1, true);
    public bool CanRecieveSpikeBallBonus = true;
    public Timer LaserBonusReciever = new Timer(1, true);
    public bool CanRecieveLaserBonus = true;
    public Timer BlackHoleBonusReciever = new Timer(1, true);
    public bool CanRecieveBlackHoleBonus = true;
    //Speed Bonuses
    public Timer HardHitBonusReciever = new Timer(1, true);
    public bool CanRecieveHardHitBonus = true;
    /// <summary>
    /// Lets the SpeedTraveller bonus fire once per shot; StartShot turns it back on.
    /// </summary>
    public bool CanRecieveHighSpeedBonus = true;
    //Bonus Achieved Timers; how long do you have to do something to get the bonus
    Timer airBonusTimer = new Timer(3.5f, false);
    Timer fanBonusTimer = new Timer(1.65f, false);
    Timer gravityBonusTimer = new Timer(3.5f, false);

	public Player(Vector2 pos) : base(pos) {
		// Draw places the crumbs, arrows, shadow and particles at small offsets from this depth.
		this.LayerDepth = 0.5f;
	}

	public override void LoadContent(ContentManager content)
	{
        // Kept so DropBreadCrumb can load crumb content later.
        Content = content;
        //Helpers
        CurrentForm = PlayerForm.Ball;
        // The index given to each animation (Ball 0, Balloon 1, Rock 2, EightBall 3) is what
        // ChangeForm passes to PlayAnimation as the form's enum value, so the two must agree.
        Animations.Animation2D tempAnim;
        //Ball
        tempAnim = new Animations.Animation2D(GlobalStuff.GameCore, "Ball", 0, "Graphics/Animations/player_ball", 1, 1, 1, 1, false);
        tempAnim.LoadContent(content);
        AnimationHelper = new Animations.Animation2DHelper(GlobalStuff.GameCore, tempAnim);
        //Balloon
        tempAnim = new Animations.Animation2D(GlobalStuff.GameCore, "Balloon", 1, "Graphics/Animations/player_balloon", 1, 1, 1, 1, false);
        tempAnim.LoadContent(content);
        AnimationHelper.AddAnimation(tempAnim);
        //Rock
        tempAnim = new Animations.Animation2D(GlobalStuff.GameCore, "Rock", 2, "Graphics/Animations/player_rock", 1, 1, 1, 1, false);
        tempAnim.LoadContent(content);
        AnimationHelper.AddAnimation(tempAnim);
        //8 Ball
        tempAnim = new Animations.Animation2D(GlobalStuff.GameCore, "EightBall", 3, "Graphics/Animations/player_8Ball", 1, 1, 1, 1, false);
        tempAnim.LoadContent(content);
        AnimationHelper.AddAnimation(tempAnim);
        m_texArrowEnd = content.Load<Texture2D>("Graphics/animations/arrow_end");
        m_texArrowFill = content.Load<Texture2D>("Graphics/animations/arrow_fill");
        m_texShadow = content.Load<Texture2D>("Graphics/animations/player_shadow");
        m_debugGrid = content.Load<Texture2D>("Graphics/debug/16grid_128");
        m_myArrowLeft = content.Load<Texture2D>("Graphics/Buttons/arrowleft");
        m_myArrowRight = content.Load<Texture2D>("Graphics/Buttons/arrowright");
        m_pallino = content.Load<Texture2D>("Graphics/InGame/crumb");
        myArrowLeftSize = new Vector2(m_myArrowLeft.Width, m_myArrowLeft.Height);
        myArrowRightSize = new Vector2(m_myArrowRight.Width, m_myArrowRight.Height);
        arrowStatus = "hidden";

        //Setup
        GeneralBody = FarseerGames.FarseerPhysics.Factories.BodyFactory.Instance.CreateCircleBody(GlobalStuff.PhysicsSimulator, 20, 1);
        // Starting both positions at the spawn point means a stop detected before the first shot
        // pins the ball where it was placed.
        StartShootPosition = StopPosition = Position;
        GeneralBody.IgnoreGravity = true;
        // This first geometry keeps its own friction and restitution only until ChangeForm
        // switches to a different form, since changing to the current form returns early.
        GeneralGeom = FarseerGames.FarseerPhysics.Factories.GeomFactory.Instance.CreateCircleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, Radius, 24, -1);
        GeneralGeom.FrictionCoefficient = 5.0f;
        GeneralGeom.RestitutionCoefficient = 0.5f;
        CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.Player, this);
        Part_Effect_Transform = new EmitterHelper();
        ParticleSystem system;
        ParticleSettings dustSettings = new ParticleSettings();
        dustSettings.TextureFilename = "graphics/particles/particle_dust";
        // Pi/2 + Pi/2 is Pi, so both the direction and the spread are half a turn.
        dustSettings.Direction = MathHelper.PiOver2 + MathHelper.PiOver2;
        dustSettings.DirectionSpread = MathHelper.PiOver2 + MathHelper.PiOver2;
        dustSettings.Gravity = 0;
        dustSettings.Wind = 0;
        dustSettings.MinInitialSpeed = 20;
        dustSettings.MaxInitialSpeed = 20;
        dustSettings.MinAcceleration = 0;
        dustSettings.MaxAcceleration = 0;
        dustSettings.MinLifetime = 1;
        dustSettings.MaxLifetime = 1.5f;
        dustSettings.StartScale = 1.5f;
        dustSettings.EndScale = 0.5f;
        dustSettings.StartAlpha = 1;
        dustSettings.EndAlpha = 1;
        dustSettings.FadeInAndOutAlpha = false;
        dustSettings.MinNumParticles = 20;
        dustSettings.MaxNumParticles = 40;
        dustSettings.MinRotationSpeed = -MathHelper.PiOver2;
        dustSettings.MaxRotationSpeed = MathHelper.Pi;
        dustSettings.SpriteBlendMode = BlendState.AlphaBlend;
        system = new CircleParticleSystem(GlobalStuff.GameCore, dustSettings, 1);
        (system as CircleParticleSystem).Radius = Radius;
        system.Initialize();
        system.LoadContent(content);
        ParticleEmitter emitter = new ParticleEmitter(system, 30, Position);
        Part_Effect_Transform.AddEmitter(emitter);
        // Starts off; ChangeForm switches the trigger on and Update switches it off when
        // transformTimer finishes.
        Part_Effect_Transform.Trigger = false;
        base.LoadContent(content);
    }
    /// <summary>
    /// Queues a score popup and records the bonus. A type already present 10 or fewer times is
    /// accepted, so at most 11 of one type are kept: with 10 stored the count is 10 and the 11th is
    /// added, and with 11 stored the next is dropped. The sound plays here only when the queue was
    /// empty; Update plays it for each later popup as the one in front is removed.
    /// </summary>
    public void RecieveBonus(GameObjects.BonusScore bonus, Vector2 pos)
    {
        int sameBonusCount = 0;
        foreach (GameObjects.BonusScore existing in Bonuses)
            if (existing.Bonus == bonus.Bonus)
                sameBonusCount++;
        if (sameBonusCount <= 10)
        {
            if (DrawnBonuses.Count == 0)
                GlobalStuff.Audio.PlaySoundEffect("Bonus");
			DrawnBonuses.Add(new GameObjects.BonusDrawn(pos, bonus.Score, bonus.BonusString()));
			Bonuses.Add(bonus);
        }
    }
    /// <summary>
    /// Resets per-shot state; both ways of firing call it, so the distance, star, transform and
    /// high-speed bonuses are measured from the moment of the shot.
    /// </summary>
    public void StartShot()
    {
        TravelledLong = false;
        StartShootPosition = Position;
        StarsCollectedThisShot = 0;
        TransformsThisShot = 0;
        CanRecieveHighSpeedBonus = true;
    }
    /// <summary>
    /// Called once when Update detects the stop. It restarts the repeating bonus timers so time
    /// from one shot does not carry into the next, then scores the shot's final position and stars.
    /// </summary>
    public void EndShot()
    {
        EndedShot = true;
        //Reset
        airBonusTimer.Restart();
        fanBonusTimer.Restart();
        gravityBonusTimer.Restart();
        //Line up bonus
        bool linedUp = false;
        // Compares squared distance against 150² = 22500, so lined up means within 150 units of
        // GoalPosition.
        if (Vector2.DistanceSquared(Position, GoalPosition) < Math.Pow(150, 2))
            linedUp = true;
        // OhSoClose also needs the shot to have covered more than 350 units, so stopping next to
        // the goal from a short tap earns nothing.
        if (linedUp && Vector2.Distance(Position, StartShootPosition) > 350)
            RecieveBonus(new GameObjects.BonusScore(GameObjects.BonusScore.TypeOfBonus.OhSoClose, 700), Position - Vector2.UnitY * 70);
        // Only one, two or three stars this shot give a bonus; zero or more than three match no
        // case.
        switch (StarsCollectedThisShot)
        {
            case 1:
                RecieveBonus(new GameObjects.BonusScore(GameObjects.BonusScore.TypeOfBonus.GoodShot, 500), Position - Vector2.UnitY * 70);
                break;
            case 2:
                // NiceShot is worth longTravelDist, i.e. 1000 points.
                RecieveBonus(new GameObjects.BonusScore(GameObjects.BonusScore.TypeOfBonus.NiceShot, longTravelDist), Position - Vector2.UnitY * 70);
                break;
            case 3:
                // Three stars give 2000 when also lined up with the goal and 1500 otherwise.
                if (linedUp)
                    RecieveBonus(new GameObjects.BonusScore(GameObjects.BonusScore.TypeOfBonus.BrilliantShot, 2000), Position - Vector2.UnitY * 70);
                else
                    RecieveBonus(new GameObjects.BonusScore(GameObjects.BonusScore.TypeOfBonus.ExcellentShot, 1500), Position - Vector2.UnitY * 70);
                break;
        }
    }
    /// <summary>
    /// Runs only on frames where Update sees the player moving, and is passed the elapsed time. The
    /// InAir, InFan and InGravitationField inputs must be set before each call, because this method
    /// clears them at its end.
    /// </summary>
    void BonusTracking(float dt)
    {
        //End Of Shot
        if (Vector2.Distance(StartShootPosition, Position) > longTravelDist && !TravelledLong)
        {
            // Latched so FarTraveller fires once per shot, the first frame the straight-line
            // distance from StartShootPosition passes 1000.
            TravelledLong = true;
            RecieveBonus(new GameObjects.BonusScore(GameObjects.BonusScore.TypeOfBonus.FarTraveller, 750), Position - Vector2.UnitY * 40);
        }
        //Count Down
        SpikeMatBonusReciever.Update(dt);
        if (SpikeMatBonusReciever.FinishedThisFrame)
            CanRecieveSpikeMatBonus = true;
        SpikeBallBonusReciever.Update(dt);
        if (SpikeBallBonusReciever.FinishedThisFrame)
            CanRecieveSpikeBallBonus = true;
        LaserBonusReciever.Update(dt);
        if (LaserBonusReciever.FinishedThisFrame)
            CanRecieveLaserBonus = true;
        BlackHoleBonusReciever.Update(dt);
        if (BlackHoleBonusReciever.FinishedThisFrame)
            CanRecieveBlackHoleBonus = true;

        //HIGH SPEED
        HardHitBonusReciever.Update(dt);
        if (HardHitBonusReciever.FinishedThisFrame)
            CanRecieveHardHitBonus = true;
        // MaxSpeed comes from the base class; reaching it once per shot gives SpeedTraveller.
        if (CanRecieveHighSpeedBonus && GeneralBody.LinearVelocity.Length() >= MaxSpeed)
        {
            CanRecieveHighSpeedBonus = false;
            RecieveBonus(new GameObjects.BonusScore(GameObjects.BonusScore.TypeOfBonus.SpeedTraveller, longTravelDist), Position - Vector2.UnitY * 40);
        }

        //FAN BONUS
        if (InFan && CurrentForm != PlayerForm.Rock)
        {
            fanBonusTimer.Update(dt);
            if (fanBonusTimer.FinishedThisFrame)
            {
                fanBonusTimer.Restart();
                RecieveBonus(new GameObjects.BonusScore(GameObjects.BonusScore.TypeOfBonus.FanOfFans, 750), Position - Vector2.UnitY * 40);
            }
        }
        else
            fanBonusTimer.Restart();

        //GRAVITY FIELD
        if (InGravitationField)
        {
            gravityBonusTimer.Update(dt);
            if (gravityBonusTimer.FinishedThisFrame)
            {
                gravityBonusTimer.Restart();
                RecieveBonus(new GameObjects.BonusScore(GameObjects.BonusScore.TypeOfBonus.GravitationalLover, 400), Position - Vector2.UnitY * 40);
            }
        }
        else
            gravityBonusTimer.Restart();

        //AIR BONUS
        if (!InFan && !InGravitationField && InAir && !HasStopped)
        {
            airBonusTimer.Update(dt);
            if (airBonusTimer.FinishedThisFrame)
            {
                airBonusTimer.Restart();
                RecieveBonus(new GameObjects.BonusScore(GameObjects.BonusScore.TypeOfBonus.AirTraveller, 450), Position - Vector2.UnitY * 40);
            }
        }
        else
            airBonusTimer.Restart();
        //Reset
        WasInAir = InAir;
        // These are per-frame inputs; clearing them here means a collision, fan or field must
        // report again before the next call for the state to persist.
        InAir = false;
        InFan = false;
        InGravitationField = false;
    }
    public override void Update(GameTime gameTime)
    {
        // EndedShot is true only during the frame EndShot ran.
        EndedShot = false;
        //Update
        Part_Effect_Transform.Update(gameTime, Position);
        transformTimer.Update(gameTime);
        if (transformTimer.FinishedThisFrame)
            Part_Effect_Transform.Trigger = false;

        // Keeps the last non-zero movement direction, used as the push-out direction when an
        // overlap gives no usable centre offset.
        Vector2 tempDir = Direction;
        if (tempDir != Vector2.Zero)
            MoveDir = tempDir;
        //Breadcrumbs
        List<GameObjects.BreadCrumb> deadCrumbs = new List<GameObjects.BreadCrumb>();
        // Dead crumbs are gathered first and removed after the loop, because the list cannot be
        // changed while it is being enumerated.
        foreach (GameObjects.BreadCrumb crumb in Breadcrumbs)
        {
            crumb.Update(gameTime);
            if (crumb.Dead)
                deadCrumbs.Add(crumb);
        }
        foreach (GameObjects.BreadCrumb crumb in deadCrumbs)
            Breadcrumbs.Remove(crumb);

        //Stop Moving?
        StopMovingTimer.Update(gameTime);
        float speedSquared = GeneralBody.LinearVelocity.LengthSquared();
        // Below a squared speed of 500 (about 22.4 units per second) the player counts as slow;
        // the shot ends only when StopMovingTimer finishes during such a frame.
        if (speedSquared < 500)
        {
            if (StopMovingTimer.FinishedThisFrame)
            {
                // The guard makes the freeze and EndShot happen once per stop; later slow frames
                // only refresh the flags and crumbs.
                if (!HasStopped)
                {
                    StopPosition = Position;
                    StopRotation = GeneralBody.Rotation;
                    GeneralBody.ClearForce();
                    GeneralBody.ClearImpulse();
                    GeneralBody.ClearTorque();
                    GeneralBody.LinearVelocity = Vector2.Zero;
                    EndShot();
                }
                HasStopped = true;
                IsMoving = false;
                int k = 0;
                // Staggers crumb lifetimes over 0.6 s so the trail fades one crumb at a time: with
                // four crumbs the step is 0.15, so each gets CountTo plus 0, 0.15, 0.3 and 0.45.
                // With no crumbs the loop body never runs.
                float lifetimeStep = 0.6f / Breadcrumbs.Count;
                foreach (GameObjects.BreadCrumb crumb in Breadcrumbs)
                {
                    crumb.SetExistence(BreadCrumbDropTimer.CountTo + k * lifetimeStep);
                    k++;
                }
                BreadCrumbDropTimer.Restart();
            }
        }
        else
        {
            IsMoving = true;
            // Time only accumulates while moving.
            TotalTimeActive += gameTime.ElapsedGameTime;
            BreadCrumbDropTimer.Update(gameTime);
            if (BreadCrumbDropTimer.Finished)
            {
                float dist = Vector2.Distance(LastCrumbPos, Position);
                if (dist > 30)
                {
                    LastCrumbPos = Position;
                    DropBreadCrumb();
                    BreadCrumbDropTimer.Restart();
                }
            }
            // Any fast frame restarts the stop countdown.
            StopMovingTimer.Restart();
        }

        //Check Bonus
        if (IsMoving)
        {
            // No tile, spike mat or fan contact since the last Update means the player is airborne
            // for the air bonus.
            if (collidedObjects == 0)
                InAir = true;
            BonusTracking(gameTime.ElapsedGameTime);
        }

        // While stopped, the body is forced back to its stop pose every frame, so collisions or
        // leftover forces cannot move it until a new shot clears HasStopped.
        if (HasStopped)
        {
            objectsCollidedWith.Clear();
            IsMoving = false;
            GeneralBody.LinearVelocity = Vector2.Zero;
            GeneralBody.ClearForce();
            GeneralBody.ClearImpulse();
            GeneralBody.ClearTorque();
            GeneralBody.Position = StopPosition;
            GeneralBody.Rotation = StopRotation;
        }

        // On an overlap the body returns to the last safe snapshot, steps 10 units back against
        // the saved velocity, and loses 10 units of speed. Example: saved velocity (30, 40) has
        // length 50, so the body moves by (-6, -8) and leaves with (24, 32). A saved speed below
        // 10 makes the magnitude negative, which reverses the velocity.
        if (InsideSomething)
        {
            GeneralBody.Position = CurrentSafePosition.Position;
            GeneralBody.Rotation = CurrentSafePosition.Rotation;
            GeneralBody.AngularVelocity = CurrentSafePosition.AngularVelocity;
            GeneralBody.LinearVelocity = CurrentSafePosition.LinearVelocity;
            Vector2 dir = CurrentSafePosition.LinearVelocity;
            float mag = dir.Length();
            mag -= 10;
            if (dir != Vector2.Zero)
                dir.Normalize();
            GeneralBody.Position -= dir * 10;
            CurrentSafePosition.LinearVelocity = dir * mag;
            GeneralBody.LinearVelocity = CurrentSafePosition.LinearVelocity;
        }
        else
            CreateSafePosition();
        // Reset so only overlaps reported before the next Update trigger the restore.
        InsideSomething = false;

        //Bonus Words
        if (DrawnBonuses.Count > 0)
        {
            // Only the front popup is animated; the rest wait in order.
            DrawnBonuses.First().Update(gameTime);
            if (DrawnBonuses.First().RemoveMe)
            {
                DrawnBonuses.RemoveAt(0);
                if (DrawnBonuses.Count != 0)
                    GlobalStuff.Audio.PlaySoundEffect("Bonus");
            }
        }

        //UPDATE
        base.Update(gameTime);
        // Runs after base.Update, so the new gravity values are the ones Draw's trajectory preview
        // and the next collision checks read.
        UpdateForm(gameTime);
        //Reset
        collidedObjects = 0;
        AlreadyBlown = false;
        OnGround = false;
    }
	/// <summary>
	/// Sets gravity for the current form. Ball falls normally, Balloon rises at 0.6 strength, Rock
	/// falls at 1.5 strength, and EightBall has no gravity direction.
	/// </summary>
	private void UpdateForm(GameTime gameTime)
	{
        switch (CurrentForm)
        {
            case (PlayerForm.Ball):
                GravityMulti = 1;
                GravityDir = Vector2.UnitY;
                break;
            case (PlayerForm.Balloon):
                GravityMulti = 0.6f;
                GravityDir = -Vector2.UnitY;
                break;
            case (PlayerForm.EightBall):
                GravityMulti = 1f;
                GravityDir = Vector2.Zero;
                //Friction like temporary
                GeneralBody.LinearVelocity *= 0.9625f;
                break;
            case (PlayerForm.Rock):
                GravityMulti = 1.5f;
                GravityDir = Vector2.UnitY;
                break;
            default:
                break;
        }
	}
    void CreateSafePosition()
    {
        //Stores the last non overlapping position of the player
        CurrentSafePosition = new SafePosition();
        // Takes PreviousPosition rather than Position, the position from before this step.
        CurrentSafePosition.Position = PreviousPosition;
        CurrentSafePosition.Rotation = GeneralBody.Rotation;
        CurrentSafePosition.AngularVelocity = GeneralBody.AngularVelocity;
        CurrentSafePosition.LinearVelocity = GeneralBody.LinearVelocity;
    }
    /// <summary>
    /// The particle burst and timer restart happen even when the form is unchanged; only a real
    /// change rebuilds the geometry.
    /// </summary>
    public void ChangeForm(PlayerForm form)
    {
        transformTimer.Restart();
        Part_Effect_Transform.Trigger = true;//Fire Particle
        if (form == CurrentForm)
            return;
        CurrentForm = form;
        // The old geometry is removed from the simulator before a new one is attached to the same
        // body, so only one collision shape exists for the player.
        GlobalStuff.PhysicsSimulator.Remove(GeneralGeom);
        switch (CurrentForm)
        {
            case (PlayerForm.Ball):
                GeneralGeom = FarseerGames.FarseerPhysics.Factories.GeomFactory.Instance.CreateCircleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, Radius, 64, -1);
                GeneralGeom.FrictionCoefficient = 10000f;
                GeneralGeom.RestitutionCoefficient = 0.1f;
                break;
            case (PlayerForm.Balloon):
                GeneralGeom = FarseerGames.FarseerPhysics.Factories.GeomFactory.Instance.CreateCircleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, Radius, 64, -1);
                GeneralGeom.FrictionCoefficient = 10000f;
                GeneralGeom.RestitutionCoefficient = 0.1f;
                break;
            case (PlayerForm.EightBall):
                GeneralGeom = FarseerGames.FarseerPhysics.Factories.GeomFactory.Instance.CreateCircleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, Radius, 64, -1);
                GeneralGeom.FrictionCoefficient = 10000f;
                GeneralGeom.RestitutionCoefficient = 0.1f;
                break;
            case (PlayerForm.Rock):
                GeneralGeom = FarseerGames.FarseerPhysics.Factories.GeomFactory.Instance.CreateCircleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, Radius, 64, -1);
                GeneralGeom.FrictionCoefficient = 10000f;
                // Rock is the only form with no bounce; the others use 0.1.
                GeneralGeom.RestitutionCoefficient = 0.0f;
                break;
        }
        // The collision handlers are attached again because the new geometry starts without them.
        CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.Player, this);
        GeneralGeom.OnCollision += new FarseerGames.FarseerPhysics.Collisions.CollisionEventHandler(this.HitBoxOnCollision);
        GeneralGeom.OnSeparation += new FarseerGames.FarseerPhysics.Collisions.SeparationEventHandler(this.HitBoxOnSeparation);
        // The enum value is used as the animation index, so it relies on the numbering set up in
        // LoadContent.
        AnimationHelper.PlayAnimation((int)CurrentForm);
    }
    void DropBreadCrumb()
    {
        // The crumb loads its content when dropped, using the ContentManager stored in
        // LoadContent.
        GameObjects.BreadCrumb crumb = new GameObjects.BreadCrumb(GlobalStuff.GameCore, 0, Position);
        crumb.LoadContent(Content);
        Breadcrumbs.Add(crumb);
    }

	public override void Draw(GameTime gameTime)
	{
        Part_Effect_Transform.Draw(gameTime, GlobalStuff.SpriteBatch, LayerDepth + 0.01f);

        // Gives each crumb a slightly higher depth than the one before, within a band of 0.001
        // below the player. With no crumbs the loop does not run.
        float depthStep = 0.001f / Breadcrumbs.Count;
        int k = 0;
        foreach (GameObjects.BreadCrumb crumb in Breadcrumbs)
        {
            crumb.Draw(gameTime, GlobalStuff.SpriteBatch, LayerDepth - 0.021f + depthStep * k);
            k++;
        }

        // The tap arrows and their hit tests exist only while the ball is stationary.
        if (!IsMoving)
        {
            float arrowScale = 0.7f;
            // The offset is negative: the arrow's width plus 15 units left of centre, wobbling ±2
            // units. With a 40-unit-wide texture it stays between -57 and -53, and the right arrow
            // mirrors it by subtracting the offset.
            int arrowOffset = Mathf.RoundToInt(Mathf.Sin(gameTime.TotalGameTime * 5) * 2 - (m_myArrowLeft.Width + 15));
            GlobalStuff.SpriteBatch.Draw3(m_myArrowLeft, Position + new Vector2(arrowOffset, 0), Rectangle.Empty, Color.White, 0, new Vector2(myArrowLeftSize.X / 2, myArrowLeftSize.Y / 2), arrowScale, SpriteEffects.None, LayerDepth + 0.02f, true);
            GlobalStuff.SpriteBatch.Draw3(m_myArrowRight, Position - new Vector2(arrowOffset, 0), Rectangle.Empty, Color.White, 0, new Vector2(myArrowRightSize.X / 2, myArrowRightSize.Y / 2), arrowScale, SpriteEffects.None, LayerDepth + 0.02f, true);
            // Taps are tested in Draw because the arrow rectangles are built from this frame's
            // arrowOffset.
            if (tapped)
            {
                // Each hit box matches its arrow's drawn area with 4 extra units of width. Left is
                // tested first, so a tap inside both boxes kicks left.
                Rect leftRect = new Rect(Position.X + (arrowOffset - myArrowLeftSize.X / 2) - 4, Position.Y - myArrowLeftSize.Y / 2, myArrowLeftSize.X + 4, myArrowLeftSize.Y);
                Rect rightRect = new Rect(Position.X - (arrowOffset + myArrowRightSize.X / 2), Position.Y - myArrowRightSize.Y / 2, myArrowRightSize.X + 4, myArrowRightSize.Y);
                if (leftRect.Contains(tapPosition))
                {
                    //Left
                    KickBall(-1);
                }
                else
                    if (rightRect.Contains(tapPosition))
                    {
                        //Right
                        KickBall(+1);
                    }
                // A tap made while the ball moves is not cleared, so it is checked on the next
                // frame the arrows appear.
                tapped = false;
            }
        }

        // Active turns on the aim arrow and trajectory preview.
        if (Active)
        {
            //Arrow
            float mag = SlingVector.Length();
            Vector2 dir = Vector2.Zero;
            if (SlingVector != Vector2.Zero)
                dir = Vector2.Normalize(SlingVector);
            if (mag > MaxSling)
                mag = MaxSling;
            float texSize = 200;
            // per is the pull as a fraction of MaxSling, from 0 to 1; for example a 300-unit pull
            // is clamped to 150 and gives 1.
            float per = mag / MaxSling;
            if (per > MinShootPercent)
            {
                float slingAngle = AngleBetweenObjects(Vector2.Zero, SlingVector);
                float oppositeAngle = AngleBetweenObjects(Vector2.Zero, -SlingVector);
                // The fill stretches per × 100 along the pull, the end cap sits per × 200 out, and
                // a half-transparent copy of the fill points the opposite way, behind the player.
                GlobalStuff.SpriteBatch.Draw4(m_texArrowFill, Position, Rectangle.Empty, Color.White, slingAngle, new Vector2(0, m_texArrowFill.Height / 2), new Vector2(per * texSize * 0.5f, 1), SpriteEffects.None, LayerDepth - 0.005f, true);
                GlobalStuff.SpriteBatch.Draw3(m_texArrowEnd, Position + dir * (per * texSize), Rectangle.Empty, Color.White, slingAngle, new Vector2(0, m_texArrowEnd.Height / 2), 1, SpriteEffects.None, LayerDepth - 0.01f, true);
                GlobalStuff.SpriteBatch.Draw4(m_texArrowFill, Position, Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, 0.5f), oppositeAngle, new Vector2(0, m_texArrowFill.Height / 2), new Vector2(per * texSize * 0.5f, 1), SpriteEffects.None, LayerDepth - 0.02f, true);

                Vector2 drop = Position;
                int total = 20;
                float mag2 = SlingVector.Length();
                Vector2 dir2 = Vector2.Zero;
                if (SlingVector != Vector2.Zero)
                    dir2 = Vector2.Normalize(SlingVector);
                if (mag2 > MaxSling)
                    mag2 = MaxSling;
                float per2 = mag2 / MaxSling;
                // This repeats the outer threshold check, so currentSling here is the same impulse
                // TryToSlingPlayer would apply now.
                if (per2 > MinShootPercent)
                {
                    //Direction
                    float power = SlingPower;
                    // Form multipliers: Balloon 0.75, EightBall 2, Rock 1.1, Ball 1. For a 75-unit
                    // pull (per 0.5) this gives 243.75, 650, 357.5 and 325.
                    if (CurrentForm == PlayerForm.Balloon)
                        power = SlingPower * 0.75f;
                    else if (CurrentForm ==PlayerForm.EightBall)
                        power = SlingPower * 2f;
                    else if (CurrentForm == PlayerForm.Rock)
                        power = SlingPower * 1.1f;
                    currentSling = dir2 * per2 * power;
                }
                // The preview uses only the vertical gravity part, scaled to match the shot's
                // form.
                Vector2 gravityCom = new Vector2(0, GravityDir.Y * GravityMulti);
                // The shot impulse is scaled down by 23 to give a per-step preview velocity.
                Vector2 dropVel = currentSling / 23;
                float alpha = 1.0f;
                float alphaD = alpha / total;
                for (int i = 0; i < total; i++)
                {
                    // Each of the 20 dots advances about 2 steps using constant-acceleration
                    // motion (p += v·t + ½·g·t², v += g·t), and the step wobbles by ±0.1 over time
                    // so the dots drift slightly.
                    float timeStep = 2 + Mathf.Sin(gameTime.TotalGameTime * 2) / 10;
                    drop += dropVel * timeStep + 0.5f * gravityCom * timeStep * timeStep;
                    dropVel += gravityCom * timeStep;
                    alpha -= alphaD;
                    // Alpha falls by 1/20 per dot; colour alpha is held to at least 0.2 and the
                    // scale to at most 0.7, so the dots shrink along the path but stay visible.
                    GlobalStuff.SpriteBatch.Draw3(m_pallino, drop, Rectangle.Empty, new Color(new Vector3(1, 1, 1), Mathf.Clamp(alpha, 0.2f, 1)), 0, new Vector2(m_pallino.Width / 2, m_pallino.Height / 2), Mathf.Clamp(alpha, 0, 0.7f), SpriteEffects.None, LayerDepth - 0.025f + i / 10000.0f, true);
                }
            }
        }

        //shadow
        float shadowopacity = 0.5f;
        // The EightBall form draws its shadow fully opaque; the other forms use half opacity.
        if (CurrentForm == PlayerForm.EightBall)
            shadowopacity = 1;
        GlobalStuff.SpriteBatch.Draw4(m_texShadow, Position, Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, shadowopacity), 0, new Vector2(m_texShadow.Width / 2, m_texShadow.Height / 2), Scale, SpriteEffects.None, LayerDepth + 0.03f, true);

        if (DrawnBonuses.Count > 0)
            DrawnBonuses.First().Draw(GlobalStuff.SpriteBatch, Position - Vector2.UnitY * 40, 0.97f);

		base.Draw(gameTime);
	}
    /// <summary>
    /// With v1 at the origin this returns the heading of v2 in radians, from Atan2; for example (0,
    /// 1) gives π/2.
    /// </summary>
    protected float AngleBetweenObjects(Vector2 v1, Vector2 v2)
    {
        //Returns the angle between two components without rotation
        //http://xboxforums.create.msdn.com/forums/p/15069/89891.aspx
        float dx = v2.X - v1.X;
        float dy = v2.Y - v1.Y;
        return (float)Math.Atan2(dy, dx);
    }
    /// <summary>
    /// lr is -1 for left and +1 for right. A kick does the same shot bookkeeping as a sling (crumb,
    /// sound, StartShot, shot count), but applies a fixed sideways impulse with no minimum-pull
    /// check.
    /// </summary>
    void KickBall(int lr)
    {
        float kick = 2;
        Vector2 dir = new Vector2(lr, 0);
        DropBreadCrumb();
        GlobalStuff.Audio.PlaySoundEffect("Jump");
        GeneralBody.ApplyImpulse(dir * kick * kickPower);
        // Clearing HasStopped stops Update from pinning the body back to StopPosition.
        HasStopped = false;
        StartShot();
        SlingVector = Vector2.Zero;
        NumberOfShots++;
    }
    /// <summary>
    /// Fires only when the clamped pull exceeds 18 units. A shorter pull returns with SlingVector
    /// unchanged and no shot counted.
    /// </summary>
    public void TryToSlingPlayer()
    {
        float mag = SlingVector.Length();
        Vector2 dir = Vector2.Zero;
        if (SlingVector != Vector2.Zero)
            dir = Vector2.Normalize(SlingVector);
        if (mag > MaxSling)
            mag = MaxSling;
        float per = mag / MaxSling;
        if (per > MinShootPercent)
        {
            DropBreadCrumb();
            GlobalStuff.Audio.PlaySoundEffect("Jump");
            float power = SlingPower;
            if (CurrentForm == PlayerForm.Balloon)
                power = SlingPower*0.75f;
            else if (CurrentForm == PlayerForm.EightBall)
                power = SlingPower*2f;
            else if (CurrentForm == PlayerForm.Rock)
                power = SlingPower*1.1f;
            currentSling = dir * per * power;
            GeneralBody.ApplyImpulse(currentSling);
            HasStopped = false;
            StartShot();
            SlingVector = Vector2.Zero;
            NumberOfShots++;
        }
    }
    public void TapOn(Vector2 _position)
    {
        // The Unity Vector3 is converted implicitly to the Vector2 field, which drops its zero z.
        tapPosition = new UnityEngine.Vector3(_position.X, _position.Y);
        tapped = true;
    }
    /// <summary>
    /// DoubleJumped is set even when the jump is refused; only code outside this method clears it,
    /// so one double jump is allowed per reset.
    /// </summary>
    public void DoDoubleJump()
    {
        if (!DoubleJumped)
        {
            GlobalStuff.Audio.PlaySoundEffect("Jump");
            Vector2 gravdir = GravityDirNotReset;
            if (CurrentForm == PlayerForm.Balloon)
            {
                float speedSquared = GeneralBody.LinearVelocity.LengthSquared();
                // GoodTiming needs a squared speed below 7500 (speed under about 86.6) and the
                // player to have been airborne during the last bonus tracking pass.
                if (speedSquared < 7500f)
                     if (WasInAir)
                        RecieveBonus(new GameObjects.BonusScore(GameObjects.BonusScore.TypeOfBonus.GoodTiming, 150), Position - Vector2.UnitY * 40);
                // Cancels the velocity along the gravity axis: horizontal gravity (tiny Y) zeroes
                // X and vertical gravity (tiny X) zeroes Y, so the jump impulse is not fighting
                // the current fall.
                if (Math.Abs(gravdir.Y) < 0.05f)
                    GeneralBody.LinearVelocity.X = 0;
                if (Math.Abs(gravdir.X) < 0.05f)
                    GeneralBody.LinearVelocity.Y = 0;
                // The impulse points against gravity; Balloon uses 0.625 of the power, 234.375
                // instead of 375.
                GeneralBody.ApplyImpulse(gravdir * -DoubleJumpPower * 0.625f);
            }
            else if (CurrentForm == PlayerForm.EightBall)
            {
                // The EightBall form boosts along its current motion with half the power, 187.5;
                // when it is at rest the direction stays zero and no impulse results.
                Vector2 motionDir = GeneralBody.LinearVelocity;
                if (motionDir != Vector2.Zero)
                    motionDir.Normalize();
                GeneralBody.ApplyImpulse(motionDir * DoubleJumpPower * 0.5f);
            }
            else
            {
                float speedSquared = GeneralBody.LinearVelocity.LengthSquared();
                if (speedSquared < 7500)
                    if (WasInAir)
                        RecieveBonus(new GameObjects.BonusScore(GameObjects.BonusScore.TypeOfBonus.GoodTiming, 150), Position - Vector2.UnitY * 40);
                if (Math.Abs(gravdir.Y) < 0.05f)
                    GeneralBody.LinearVelocity.X = 0;
                if (Math.Abs(gravdir.X) < 0.05f)
                    GeneralBody.LinearVelocity.Y = 0;
                GeneralBody.ApplyImpulse(gravdir * -DoubleJumpPower);
            }
		}
        DoubleJumped = true;
    }
    /// <summary>
    /// Counts the player as inside an object when any contact point is within Radius - 3 = 29 units
    /// of its centre.
    /// </summary>
    bool IsInsideObject(FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
    {
        for (int i=0;i<contactList.Count;i++)
            if (Vector2.Distance(Position, contactList[i].Position) < Radius - 3)
                return true;
        return false;
    }
    public override bool HitBoxOnCollision(FarseerGames.FarseerPhysics.Collisions.Geom thisGeom, FarseerGames.FarseerPhysics.Collisions.Geom otherGeom, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
    {
        // Returning false here makes the simulator skip its collision response with the camera
        // object.
        if (otherGeom.Tag is Camera2D)
            return false;
        Vector2 normalV = AverageNormal(contactList);
        float dotV = Vector2.Dot(normalV, GravityDir);
        // Only tiles, spike mats and fans count as ground for OnGround and the airborne check.
        if (otherGeom.Tag is GameObjects.LevelObjects.SpikeMat || otherGeom.Tag is Tile || otherGeom.Tag is GameObjects.LevelObjects.Fan)
        {
            OnGround = true;
            collidedObjects++;
            // Centres closer than Radius mean the player overlaps the object; Update then restores
            // the safe snapshot. DirAwayFromInside falls back to the opposite of the last movement
            // direction when the centres coincide.
            if (Vector2.Distance(thisGeom.Position, otherGeom.Position) < Radius)
            {
                InsideSomething = true;
                Vector2 awayDir = Position - otherGeom.Position;
                if (awayDir != Vector2.Zero)
                {//Why is this not inverted?
                    awayDir.Normalize();
                    DirAwayFromInside = awayDir;
                }
                else
                    DirAwayFromInside = -MoveDir;
            }
            else
                if (CurrentForm != PlayerForm.EightBall)
                    GeneralBody.LinearVelocity *= 0.95f;
            else
            {
                // The else above pairs with the EightBall test, so this path runs only for the
                // EightBall form when the centres are at least Radius apart. A repeat contact with
                // an object already handled returns true without reaching the base handler.
                if (objectsCollidedWith.Contains((PhysicsObject)otherGeom.Tag))
                    return true;
                Vector2 normal = ClosestNormal(contactList);
                Vector2 tangent = Vector2.Transform(normal, Matrix.CreateRotationZ((float)Math.PI / 2));
                Vector2 backVel = -CurrentSafePosition.LinearVelocity;
                if (backVel != Vector2.Zero)
                    backVel.Normalize();
                float tangentDot = Vector2.Dot(backVel, tangent);
                Vector2 speedDir = normal - backVel;
                if (speedDir != Vector2.Zero)
                    speedDir.Normalize();
                float speedAngle = AngleBetweenObjects(Vector2.Zero, speedDir) + MathHelper.Pi;
                float backDotNormal = Vector2.Dot(backVel, normal);
                // Deflection is a quarter turn scaled by how much the reversed saved velocity lies
                // along the tangent. A head-on hit (dot 0) sends the ball straight out along the
                // normal, and a grazing hit (dot ±1) turns it a full 90°.
                float deflection = (float)Math.PI / 2 * tangentDot;
                float deflectionDegrees = MathHelper.ToDegrees(deflection);
                // Keeps 95% of the current speed in the new direction. Returning false skips both
                // the simulator's own response and the base handler, so this velocity stands.
                GeneralBody.LinearVelocity = Vector2.Transform(normal, Matrix.CreateRotationZ(-(deflection))) * (GeneralBody.LinearVelocity.Length() * 0.95f);
                objectsCollidedWith.Add((PhysicsObject)otherGeom.Tag);
                return false;
            }
        }
        return base.HitBoxOnCollision(thisGeom, otherGeom, contactList);
    }
    Vector2 CenterPosition(FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
    {
        // Averages the contact positions. A zero sum, which includes an empty list, returns
        // Vector2.Zero without dividing.
        Vector2 center = Vector2.Zero;
        for (int i = 0; i < contactList.Count; i++)
            center += contactList[i].Position;
        if (center != Vector2.Zero)
            center /= contactList.Count;
        return center;
    }
    public override void HitBoxOnSeparation(FarseerGames.FarseerPhysics.Collisions.Geom thisGeom, FarseerGames.FarseerPhysics.Collisions.Geom otherGeom)
    {
        base.HitBoxOnSeparation(thisGeom, otherGeom);
    }
    public void Die()
    {
        GlobalStuff.Audio.PlaySoundEffect("Death");
		IsDead = true;
	}
    /// <summary>
    /// Since currentAngle plus the wrapped difference equals the desired angle modulo 2π, the
    /// result is the heading from position to faceThis wrapped into [-π, π]; for example facing (0,
    /// -1) from the origin gives -π/2.
    /// </summary>
    private static float TurnToFace(Vector2 position, Vector2 faceThis, float currentAngle)
    {
        float x = faceThis.X - position.X;
        float y = faceThis.Y - position.Y;
        float desiredAngle = (float)System.Math.Atan2(y, x);

        float difference = MathHelper.WrapAngle(desiredAngle - currentAngle);
        return MathHelper.WrapAngle(currentAngle + difference);
    }
    /// <summary>
    /// Bounds depend on the form. Ball and Rock die off the sides or below bottom but may go above
    /// top; Balloon dies off the sides or above top but may drop below bottom; EightBall dies past
    /// any edge. Any other form value never dies here.
    /// </summary>
    public bool CheckDie(float left, float right, float top, float bottom)
    {
        switch (CurrentForm)
        {
            case (PlayerForm.Ball):
                if (Position.X < left || Position.X > right || Position.Y > bottom)
                    return true;
                break;
            case (PlayerForm.Balloon):
                if (Position.X < left || Position.X > right || Position.Y < top)
                    return true;
                break;
            case (PlayerForm.EightBall):
                if (Position.X < left || Position.X > right || Position.Y < top || Position.Y > bottom)
                    return true;
                break;
            case (PlayerForm.Rock):
                if (Position.X < left || Position.X > right || Position.Y > bottom)
                    return true;
                break;
            default:
                break;
        }
        return false;
    }
}}
