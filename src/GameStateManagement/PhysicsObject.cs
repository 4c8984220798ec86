using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

namespace GameStateManagement
{
    /// <summary>
    /// Gravity is applied by hand every update instead of by the simulator, so its direction and
    /// strength can change per object.
    /// </summary>
    public class PhysicsObject : DrawableObject //standard class pour un objet physique, on herite DrawableObject
    {
        #region Variables

        [XmlIgnore]
        public Body GeneralBody; //body physique de l'objet

        [XmlIgnore]
        public Geom GeneralGeom { get; set; } //geom physique de l'objet

        [XmlIgnore]
        public Vector2 GravityDir = Vector2.UnitY; //direction de la gravite, remise a StdGravityDir a chaque update

        [XmlIgnore]
        public Vector2 GravityDirNotReset = Vector2.UnitY;

        [XmlIgnore]
        public Vector2 StdGravityDir = Vector2.UnitY;

        [XmlIgnore]
        public float GravityMulti = 1.0f;

        [XmlIgnore]
        public const float MaxSpeed = 1000.0f; //Vitesse maximum de l'objet

        #endregion
        #region Construct Methods

        public PhysicsObject() : base()
        {
        }

        public PhysicsObject(Vector2 pos)
            : base(pos)
        {
        }

        #endregion
        #region XNA Methods

        public override void LoadContent(ContentManager content)
        {
            if (GeneralBody != null)
            {
                // The simulator's own gravity is turned off because Update pushes the body along
                // GravityDir.
                GeneralBody.IgnoreGravity = true;

                GeneralBody.Position = Position;
                GeneralBody.Rotation = Rotation;
            }

            if (GeneralGeom != null)
            {
                // Handlers are added on each LoadContent; a second call on the same Geom runs them
                // twice.
                GeneralGeom.OnCollision += HitBoxOnCollision;
                GeneralGeom.OnSeparation += HitBoxOnSeparation;
            }

            base.LoadContent(content);
        }

        public override void Update(GameTime gameTime)
        {
            if (GeneralBody != null)
            {
                // The body drives Position, so changes to Position made elsewhere are overwritten
                // on each update while a body exists.
                Position = GeneralBody.Position;
                GeneralBody.ApplyForce(GravityDir * 500 * GravityMulti);
                GravityDirNotReset = GravityDir;
                // GravityDir holds for one update only, so anything changing gravity must set it
                // again every frame; GravityDirNotReset keeps the direction that was really
                // applied.
                GravityDir = StdGravityDir; //pour qu'on puisse changer la gravite

                float squaredLength = GeneralBody.LinearVelocity.LengthSquared(); //change rien, on compare la magnitude du vecteur vitesse a maxSpeed

                // The check uses squared speed to avoid a square root; over 1000 the speed is cut
                // back to 1000 in the same direction.
                if (squaredLength > Math.Pow(MaxSpeed, 2))
                {
                    Vector2 direction = Vector2.Normalize(GeneralBody.LinearVelocity);
                    GeneralBody.LinearVelocity = direction * MaxSpeed;
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (this.DrawAnimation && this.AnimationHelper != null)
            {
                if (GeneralBody != null)
                    Rotation = GeneralBody.Rotation;

                AnimationHelper.Draw(gameTime, Position + DrawOffset, Rotation + VisualRotation, myColor, Scale, SpriteEffect, LayerDepth);

                // Scale goes back to StdScale after each drawn frame while a level runs, so a
                // changed scale lasts one frame unless it is set again.
                if (GlobalStuff.LevelManager != null && GlobalStuff.LevelManager.LevelActive && !GlobalStuff.LevelManager.Paused)
                    Scale = StdScale;
            }

        }

        public virtual void DrawNotWithPhysics(GameTime gameTime, Vector2 pos, float rotation, Color col)
        {
            if (this.DrawAnimation && this.AnimationHelper != null)
            {
                AnimationHelper.Draw(gameTime, pos, rotation, col, Scale, SpriteEffect, LayerDepth);
            }
        }

        /// <summary>
        /// Retire tous les objets physiques a l'objet
        /// </summary>
        public virtual void RemovePhysics()
        {
            if (GeneralBody != null)
                GlobalStuff.PhysicsSimulator.Remove(GeneralBody);

            if (GeneralGeom != null)
                GlobalStuff.PhysicsSimulator.Remove(GeneralGeom);
        }
        #endregion
        #region Collision methods
        /// <summary>
        /// OnCollision generique a quasiment tous les objets, sera set a plusieur block et items physiques pour agir sur
        /// la physique du joueur
        /// </summary>
        public virtual bool HitBoxOnCollision(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {
            return true; //On veut verifier les physics normal, donc on return True
        }
        #region Normal methods
        /// <summary>
        /// Returns a unit vector, or zero for no contacts or normals that cancel out.
        /// </summary>
        public Vector2 AverageNormal(ContactList contactList)
        {
            Vector2 result = Vector2.Zero; //vecteur normal resultant
            for (int i = 0; i < contactList.Count; i++)
                result += contactList[i].Normal; //somme des vecteurs normaux des contacts

            if (result != Vector2.Zero)
                result.Normalize(); //Normalize le vecteur normal resultant sauf si le vecteur est zero

            return result; //return the vector normalized or zero if it is zero
        }

        public Vector2 ClosestNormal(ContactList contactList)
        {
            Vector2 result = Vector2.Zero;
            // With no contacts the result stays zero.
            float closestDistanceSquared = float.MaxValue;
            for (int i = 0; i < contactList.Count; i++)
            {
                float currentDistanceSquared = Vector2.DistanceSquared(contactList[i].Position, Position);
                if (currentDistanceSquared < closestDistanceSquared)
                {
                    closestDistanceSquared = currentDistanceSquared;
                    result = contactList[i].Normal;
                }
            }

            return result;
        }

        public Vector2 ClosestNormalPosition(ContactList contactList)
        {
            Vector2 result = Vector2.Zero;
            float closestDistanceSquared = float.MaxValue;
            for (int i = 0; i < contactList.Count; i++)
            {
                float currentDistanceSquared = Vector2.DistanceSquared(contactList[i].Position, Position);
                if (currentDistanceSquared < closestDistanceSquared)
                {
                    closestDistanceSquared = currentDistanceSquared;
                    result = contactList[i].Position;
                }
            }

            return result;
        }

        /// <summary>
        /// Each contact's normal is summed once, and each pair of contacts is compared. A dot under
        /// -0.75 means two normals point about 139 degrees or more apart.
        /// </summary>
        public Vector2 AverageNormal(ContactList contactList, out bool InsideSomething)
        {
            Vector2 result = Vector2.Zero; //vecteur normal resultant

            InsideSomething = false; //si le joueur sera soit dans le coin ou unk mur (il sera false dans tous les cas sauf le coin)
            float dot = 0.0f; //float qui sera utilisee pour voir si c'est parallele ou pas

            for (int i = 0; i < contactList.Count; i++)
            {
                result += contactList[i].Normal; //nouveauc vecteur normal du joueur

                for (int j = i + 1; j < contactList.Count; j++) //pour chaque contact, on check si ils ne sont pas les memes
                {
                    dot = Vector2.Dot(contactList[i].Normal, contactList[j].Normal); //on check si leurs vecteurs normaux sont 
                    //opposes ou pas

                    if (dot < -0.75f)
                        InsideSomething = true; //si ils sont opposes, on met InsideSomething a true
                }
            }

            if (result != Vector2.Zero)
                result.Normalize(); //on Normalise le vecteur normal du joueur si la magnitude est pas egal a Zero

            return result; //on return le vecteur normal resultant
        }
        #endregion
        public virtual void HitBoxOnSeparation(Geom thisGeom, Geom otherGeom)
        {
        }

        public virtual bool OnCollisionWithPlayer(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {
            return true;
        }
        #endregion
        #region Custom methods
        public void RestraintToMaxSpeed(float maxSpeed)
        {
            // Unlike the cap in Update, this uses >= and takes the limit as a parameter; it
            // assumes GeneralBody is set.
            if (GeneralBody.LinearVelocity.Length() >= maxSpeed) //Verifie si le joueur roule plus vite que le maximum en paire
            {
                Vector2 dir = this.GeneralBody.LinearVelocity; //saisi la vitesse lineaire direct dans un vector

                if (dir != Vector2.Zero)
                    dir.Normalize(); //si elle est pas egal a 0, on normalise

                this.GeneralBody.LinearVelocity = dir * maxSpeed; //on met la vitesse lineaire a la vitesse max dans la bonne direction
            }
        }

        /// <summary>
        /// Sert a inverser les normales du contactList pour les slopes, donc permettra un movement a gauche plus facile en allant a droite
        /// </summary>
        public ContactList ReversedContactList(ContactList contactList)
        {
            ContactList reversedList = new ContactList(contactList.Capacity);

            foreach (Contact contact in contactList)
            {
                // Contact is copied before its normal is flipped, so the list passed in is left
                // unchanged.
                Contact tempContact = contact;
                tempContact.Normal = -contact.Normal;
                reversedList.Add(tempContact);
            }

            return reversedList;
        }
        #endregion
    }
}
