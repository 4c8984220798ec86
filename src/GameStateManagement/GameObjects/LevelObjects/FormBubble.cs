/*
 * A floating pickup that changes the touching player into one of four forms, pays a transform
 * bonus and flags itself for removal. Only the integer Form is serialized. LoadContent rebuilds
 * PlayerForm from it and plays the sprite registered under the same index, so the animation
 * indices and the switch cases must stay in step.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using GameStateManagement.Animations;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;
using GameStateManagement.GameObjects.Helpers;

namespace GameStateManagement.GameObjects.LevelObjects
{
    public class FormBubble : LinkableObject
    {
        [XmlIgnoreAttribute]
        public PlayerForm PlayerForm;
        /// <summary>
        /// Serialized form index from 0 to 3; any other value falls through the switch below and
        /// leaves PlayerForm unchanged.
        /// </summary>
        [XmlAttributeAttribute(AttributeName = "LBubbleForm")]
        public int Form;
        

        public FormBubble() { }
        /// <summary>
        /// Keeps both fields in step by storing the enum's numeric value in Form.
        /// </summary>
        public FormBubble(Vector2 position, PlayerForm form): base(position) { this.PlayerForm = form; this.Form = (int)this.PlayerForm; }

        protected override void SharedConstruct()
        {
            LayerDepth = 0.355f;
            RadiusOfObject = 20;
            base.SharedConstruct();
        }

        public override void LoadContent(ContentManager content)
        {
            Animation2D tempAni;

            #region Add Animation
            // The index given here, 0 to 3, is the one PlayAnimation(Form) selects, and it matches
            // the switch cases.
            tempAni = new Animation2D(GlobalStuff.GameCore, "Ball", 0, "Graphics/ingame/bubble_ball", 1, 1, 1, 1, false);
            tempAni.LoadContent(content);
            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, tempAni);

            tempAni = new Animation2D(GlobalStuff.GameCore, "Balloon", 1, "Graphics/ingame/bubble_balloon", 1, 1, 1, 1, false);
            tempAni.LoadContent(content);
            AnimationHelper.AddAnimation(tempAni);

            tempAni = new Animation2D(GlobalStuff.GameCore, "Rock", 2, "Graphics/ingame/bubble_rock", 1, 1, 1, 1, false);
            tempAni.LoadContent(content);
            AnimationHelper.AddAnimation(tempAni);

            tempAni = new Animation2D(GlobalStuff.GameCore, "Eightball", 3, "Graphics/ingame/bubble_eightball", 1, 1, 1, 1, false);
            tempAni.LoadContent(content);
            AnimationHelper.AddAnimation(tempAni);
            #endregion

            switch (Form)
            {
                case 0:
                    this.PlayerForm = PlayerForm.Ball;
                    break;
                case 1:
                    this.PlayerForm = PlayerForm.Balloon;
                    break;
                case 2:
                    this.PlayerForm = PlayerForm.Rock;
                    break;
                case 3:
                    this.PlayerForm = PlayerForm.EightBall;
                    break;
            }

            AnimationHelper.PlayAnimation(Form);

            // Static circle geom of radius 16 built from 24 edges; the body only supplies the
            // position.
            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 32, 32, 1);
            GeneralGeom = GeomFactory.Instance.CreateCircleGeom(GlobalStuff.PhysicsSimulator, GeneralBody,16,24);
            GeneralBody.IsStatic = true;
            CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.All, this);

            base.LoadContent(content);
        }

        public override void Update(GameTime gameTime)
        {
            double time = gameTime.TotalGameTime;
            // sin + 1 stays in [0,2], so the sprite bobs 0 to 6 pixels along Y with a period of
            // 2π/3, about 2.1 time units. Only the draw offset moves, not the geom.
            float waveform = (float)Math.Sin(time * 3.0f) + 1;
            DrawOffset = Vector2.UnitY * waveform * 3;

            base.Update(gameTime);
        }

        public override bool HitBoxOnCollision(FarseerGames.FarseerPhysics.Collisions.Geom thisGeom, FarseerGames.FarseerPhysics.Collisions.Geom otherGeom, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {
            if (otherGeom.Tag is Player)
            {
                Player player = (Player)otherGeom.Tag;
                // The first bubble in a shot pays 750 as Transformer, and the second and later
                // ones pay 1500 as MultiTransformer. The bonus appears 40 units along Y from the
                // player.
                player.TransformsThisShot++;
                if (player.TransformsThisShot > 1)
                {
                        player.RecieveBonus(new BonusScore(BonusScore.TypeOfBonus.MultiTransformer, 1500),
                            player.Position + (Vector2.UnitY * 40));
                }
                else
                {
                    player.RecieveBonus(new BonusScore(BonusScore.TypeOfBonus.Transformer, 750),
                            player.Position + (Vector2.UnitY * 40));
                }
                // Every player contact changes the form and sets the removal flag; contacts from
                // anything else do nothing, and both paths return false.
                player.ChangeForm(PlayerForm);
                this.RemoveMe = true;

                GlobalStuff.Audio.PlaySoundEffect("Transform");

                return false;
            }
            return false;
        }

        public override LinkableObject GetCopy()
        {
            // Form is copied too, so the copy's LoadContent restores the same form.
            return new FormBubble() { Position = Position, PlayerForm = PlayerForm, Form = Form };
        }
    }
}
