/*
 * Laser hazard that cycles through three timed phases (idle, charging and firing) and kills the
 * player on contact only while firing. LoadContent builds the timers, a static rotated rectangle
 * geom and the beam direction, and must run before Update or Draw, which use those fields. Each
 * Update advances every timer and lets at most one phase handoff happen per frame. It then checks
 * whether a fast-moving player skimmed the beam, and if so grants a one-off avoidance bonus.
 * GetTimerAndPercent and SetTimerAndPercent read and restore the current phase as an index plus a
 * progress fraction.
 */
#region Using Statements

using System;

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
    public class Laser : LinkableObject
    {
        [XmlIgnore]
        private Timer NotActiveTimer;
        /// <summary>
        /// Duration passed to the idle-phase timer. The charge timer's duration is fixed at 1.5 in
        /// LoadContent instead.
        /// </summary>
        [XmlAttribute(AttributeName = "LaserNotActiveTime")]
        public float TimeNotActive = 3f;
        [XmlIgnore]
        private Timer ZapTimer;
        [XmlIgnore]
        private Timer ActiveTimer;
        [XmlAttribute(AttributeName = "LaserActiveTime")]
        public float TimeActive = 3f;
        /// <summary>
        /// Beam length in units of 64 pixels. The geom is 64 * Length wide, while RadiusOfObject
        /// and Draw truncate Length to an int first, so 1.5 gives a 96-wide geom but a 64-wide
        /// drawn beam.
        /// </summary>
        [XmlAttribute(AttributeName = "LaserLength")]
        public float Length = 1f;
        [XmlIgnore]
        private Timer ChargeTimer;

        /// <summary>
        /// Unit vector along the beam, computed once in LoadContent from Rotation.
        /// </summary>
        [XmlIgnore]
        private Vector2 DirectionOfLaser;
 
        [XmlIgnore]
        private Texture2D texRepeat, texEnd, texPallino;

        /// <summary>
        /// Set only in Update's firing branch and cleared in its final else branch;
        /// HitBoxOnCollision reads it to decide whether a contact kills.
        /// </summary>
        [XmlIgnore]
        private bool IsActive = false;

        /// <summary>
        /// Progress fraction handed to SetCounted on the idle timer in LoadContent, so lasers with
        /// different values start the cycle at different points.
        /// </summary>
        [XmlAttribute(AttributeName = "LaserNAStartPercent")]
        public float NotActiveStartPercent = 0f;

        /// <summary>
        /// Latched while the player is near the beam; the frame it drops from true is when the
        /// bonus is paid.
        /// </summary>
        [XmlIgnore]
        private bool playerClose = false;

        public Laser() { }

        public Laser(Vector2 position)
            : base(position)
        {
        }

        public override LinkableObject GetCopy()
        {
            Laser copy = new Laser();
            copy.Position = Position;
            copy.LinkedObjectsIntegers = LinkedObjectsIntegers;
            copy.Rotation = this.Rotation;
            copy.TimeActive = this.TimeActive;
            copy.TimeNotActive = this.TimeNotActive;
            copy.Length = Length;
            copy.NotActiveStartPercent = NotActiveStartPercent;
            return copy;
        }
        public override void LoadContent(ContentManager content)
        {
            Animation2D anim = new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/ingame/laser_cannon", 1f, 1, 1, 1, false);
            anim.LoadContent(content);
            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, anim);


            texRepeat = content.Load<Texture2D>("Graphics/ingame/laser_repeat");
            texEnd = content.Load<Texture2D>("Graphics/ingame/laser_end");
            texPallino = content.Load<Texture2D>("Graphics/ingame/laser_pallino");

            // This is the only place the configured start offset is applied to the cycle.
            NotActiveTimer = new Timer(TimeNotActive, false);
            NotActiveTimer.SetCounted(NotActiveStartPercent);

            ChargeTimer = new Timer(1.5f, true);

            ActiveTimer = new Timer(TimeActive, true);
            ActiveTimer.Restart(true);
            
            ZapTimer = new Timer(0.1f, false);

            // Body and geom share the beam's footprint of 64 * Length by 16, and the body is made
            // static so the beam stays in place.
            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 64f * this.Length, 16, 1);

            GeneralGeom = GeomFactory.Instance.CreateRectangleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, 64f * this.Length, 16f, -1f);
            GeneralBody.Rotation = this.Rotation;
            GeneralBody.IsStatic = true; // no gravity


            // Rotating the unit X axis by Rotation gives the beam axis; for Rotation = Pi/2 it is
            // about (0, 1).
            this.DirectionOfLaser = Vector2.Transform(Vector2.UnitX, Matrix.CreateRotationZ(Rotation));

            base.LoadContent(content);
        }

        public override void Update(GameTime gameTime)
        {
            NotActiveTimer.Update(gameTime);
            ChargeTimer.Update(gameTime);
            ActiveTimer.Update(gameTime);
            ZapTimer.Update(gameTime);

            // Only one branch runs per frame, tested in order idle-finished, charge-finished,
            // firing-finished, so each handoff restarts the next timer: idle to charge, charge to
            // firing, firing back to idle. On a handoff frame IsActive keeps its value from the
            // previous frame.
            if (NotActiveTimer.FinishedThisFrame)
            {
        
                GlobalStuff.Audio.Play3DSoundEffect("Laser_Charge", GlobalStuff.LevelManager.CurrentlyActiveLevel.Camera2DWG.Position, Position, 240f, 600f);
                ChargeTimer.Restart(false);
            }
            else if (ChargeTimer.FinishedThisFrame)
            {
                // The zap timer starts together with the firing phase, so the zap sound can repeat
                // every 0.1 while the beam is on.
                ActiveTimer.Restart(false);
                ZapTimer.Restart(false);

                GlobalStuff.Audio.Play3DSoundEffect("Laser_Zap", GlobalStuff.LevelManager.CurrentlyActiveLevel.Camera2DWG.Position, Position, 240f, 600f);
                
            }
            else if (ActiveTimer.FinishedThisFrame)
            {
                NotActiveTimer.Restart(false);
            }
            else if (!ActiveTimer.Finished)
            {
                // While the firing timer runs, the beam is live; the zap timer is restarted each
                // time it finishes, which repeats the sound.
                IsActive = true;
                if (ZapTimer.FinishedThisFrame)
                {
                    ZapTimer.Restart(false);
                    GlobalStuff.Audio.Play3DSoundEffect("Laser_Zap", GlobalStuff.LevelManager.CurrentlyActiveLevel.Camera2DWG.Position, Position, 240f, 600f);
                }
            }
            else
            {
                IsActive = false;
            }

            //Bonus
            Player p = GlobalStuff.LevelManager.CurrentlyActiveLevel.Player;
            // The near-miss check runs only while the player may earn this bonus and is not in
            // Rock form; otherwise the latch is cleared so an old near miss is not paid later.
            if (p.CanRecieveLaserBonus && p.CurrentForm != PlayerForm.Rock)
            {
                if (p.IsMoving)
                {
                    // Near misses count while firing, or once the charge is more than half done.
                    if (IsActive || ChargeTimer.Percentage > 0.5f)
                    {
                        float distance = Vector2.Distance(p.Position, Position);
                        // Coarse range gate around the laser centre; with Length = 2 the player
                        // must be within 96 pixels.
                        if (distance < this.Length * 64f * 0.75f)
                        {

                            Vector2 dir = p.Position - Position;
                            if (dir != Vector2.Zero)
                                dir.Normalize();

                            // The dot with the beam's perpendicular gives the share of the offset
                            // that lies across the beam; multiplied by the distance it becomes the
                            // perpendicular distance. For a player 80 away at 30 degrees off the
                            // axis, this is 80 * 0.5 = 40.
                            float normalComponent = Vector2.Dot(dir, Vector2.Transform(DirectionOfLaser, Matrix.CreateRotationZ(MathHelper.PiOver2)));

                            distance = Math.Abs(distance * normalComponent);

                            // A squared speed above 5000 means a speed over about 70.7. The player
                            // must be this fast and within 90 pixels of the beam line to count as
                            // close.
                            if (distance < 90 && p.GeneralBody.LinearVelocity.LengthSquared() > 5000)
                            {
                                playerClose = true;
                            }
                            else
                            {
                                // The player was close last frame and no longer is, so the
                                // 850-point bonus is paid once, the player's laser-bonus flag is
                                // cleared and its LaserBonusReciever timer is restarted.
                                if (playerClose == true)
                                {
                                    playerClose = false;
                                    p.CanRecieveLaserBonus = false;
                                    p.LaserBonusReciever.Restart(false);
                                    p.RecieveBonus(new BonusScore(BonusScore.TypeOfBonus.LaserAvoider, 850), p.Position - Vector2.UnitY * 40);
                                }
                            }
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
        /// Reports the phase as 0 for idle, 1 for charging or 2 for firing, by picking the first
        /// timer in that order that has not finished, together with that timer's progress.
        /// </summary>
        public void GetTimerAndPercent(out int timer, out float percent)
        {
            if (!NotActiveTimer.Finished)
            {
                timer = 0;
                percent = NotActiveTimer.Percentage;
            }
            else if (!ChargeTimer.Finished)
            {
                timer = 1;
                percent = ChargeTimer.Percentage;
            }          
            else
            {
                timer = 2;
                percent = ActiveTimer.Percentage;
            }

        }
        /// <summary>
        /// Restores a phase in the form GetTimerAndPercent reports it. All three timers are first
        /// restarted with true; then only the selected one is restarted with false and given the
        /// saved progress. Any timer value other than 0 or 1 selects the firing phase.
        /// </summary>
        public void SetTimerAndPercent(int timer, float percent)
        {

            NotActiveTimer.Restart(true);
            ActiveTimer.Restart(true);
            ChargeTimer.Restart(true);
          
            if (timer == 0)
            {
                NotActiveTimer.Restart(false);
                NotActiveTimer.SetCounted(percent);
            }
            else if (timer == 1)
            {
                ChargeTimer.Restart(false);
                ChargeTimer.SetCounted(percent);
            }
            else
            {
                ActiveTimer.Restart(false);
                ActiveTimer.SetCounted(percent);
            }

        }


        protected override void SharedConstruct()
        {
            this.LayerDepth = 0.56f;
            // The int cast truncates Length, so Length 1.5 gives 64 + 20 = 84.
            RadiusOfObject = 64 * (int)Length + 20;
            base.SharedConstruct();
        }
        public override void Draw(GameTime gameTime)
        {
            // The cannon sprites sit 17 pixels beyond each end of this width; the second is
            // rotated by Pi and flipped so the two face each other.
            int laserWidth = 64 * (int)Length;

            AnimationHelper.Draw(gameTime, Position - DirectionOfLaser * (laserWidth * 0.5f + 17), Rotation, myColor, Scale, SpriteEffects.None, LayerDepth + 0.02f);
            AnimationHelper.Draw(gameTime, Position + DirectionOfLaser * (laserWidth * 0.5f + 17), Rotation + MathHelper.Pi, myColor, Scale, SpriteEffects.FlipHorizontally, LayerDepth + 0.02f);

            // While charging, the glow at each beam end is scaled by ChargeTimer.Percentage, so it
            // grows as the charge progresses.
            if (!ChargeTimer.Finished)
            {
                GlobalStuff.SpriteBatch.Draw3(texPallino, Position - DirectionOfLaser * (laserWidth * 0.5f), Rectangle.Empty, myColor, Rotation, new Vector2(texPallino.Width / 2f, texPallino.Height / 2f), ChargeTimer.Percentage, SpriteEffects.None, LayerDepth, true);
                GlobalStuff.SpriteBatch.Draw3(texPallino, Position + DirectionOfLaser * (laserWidth * 0.5f), Rectangle.Empty, myColor, Rotation, new Vector2(texPallino.Width / 2f, texPallino.Height / 2f), ChargeTimer.Percentage, SpriteEffects.None, LayerDepth, true);
             
            }

            if (!ActiveTimer.Finished)
            {
                GlobalStuff.SpriteBatch.Draw4(texPallino, Position - DirectionOfLaser * (laserWidth * 0.5f), Rectangle.Empty, myColor, Rotation, new Vector2(texPallino.Width / 2f, texPallino.Height / 2f), Scale, SpriteEffects.None, LayerDepth, true);
                GlobalStuff.SpriteBatch.Draw4(texPallino, Position + DirectionOfLaser * (laserWidth * 0.5f), Rectangle.Empty, myColor, Rotation, new Vector2(texPallino.Width / 2f, texPallino.Height / 2f), Scale, SpriteEffects.None, LayerDepth, true);

                // The horizontal scale divides two ints and is therefore truncated: laserWidth 64
                // with a 30-pixel texture gives 64 / 29 = 2, not about 2.2.
                GlobalStuff.SpriteBatch.Draw4(texRepeat, Position, Rectangle.Empty, myColor, Rotation, new Vector2(texRepeat.Width / 2f, texRepeat.Height / 2f), new Vector2(laserWidth / (texRepeat.Width - 1), 1), SpriteEffects.None, LayerDepth + 0.01f, true);
            }
        }

        /// <summary>
        /// Kills the player only while IsActive is set, and returns false for every contact.
        /// </summary>
        public override bool HitBoxOnCollision(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {
            if (IsActive && otherGeom.Tag is Player)
            {
                Player p = (Player)otherGeom.Tag;

                p.Die();
            }
            return false;
        }
    }
}
