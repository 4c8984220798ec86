/*
 * Holds the position, rotation and scale that every game object shares, and tracks movement
 * between updates. Update copies Position into PreviousPosition, so Direction reflects movement
 * made since the last Update call. LoadContent runs SharedConstruct and records the resulting
 * Scale as StdScale, so an override of SharedConstruct sets the default scale.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;

namespace GameStateManagement
{
    public class UpdateableObject
    {
        #region Variables

        [XmlIgnore]
        public bool RemoveMe;

        [XmlAttribute(AttributeName = "LRotation")]
        public float Rotation;

        public Vector2 Position;
        [XmlIgnore]
        protected Vector2 PreviousPosition { get; private set;}

        /// <summary>
        /// Scale stays zero until SharedConstruct runs from LoadContent, since no constructor sets
        /// it.
        /// </summary>
        [XmlIgnore]
        public Vector2 Scale;

        [XmlIgnore]
        protected Vector2 StdScale = Vector2.One;

        [XmlIgnore]
        public Vector2 Direction
        {
            get
            {
                // The result is zero when the object has not moved, and in that case it is not
                // normalized, which avoids dividing by zero.
                Vector2 dir = (Position - PreviousPosition);

                if (dir != Vector2.Zero)
                    dir.Normalize();

                return dir;
            }
        }

        [XmlIgnore]
        public Vector2 FaceDirection
        {
            get
            {
                // Rotates the up vector (0,-1): Rotation 0 gives (0,-1), and Rotation pi/2 gives
                // (1,0).
                return Vector2.Transform(-Vector2.UnitY, Matrix.CreateRotationZ(Rotation));
            }
        }

        #endregion
        #region Construct method

        public UpdateableObject()
        {
            Position = Vector2.Zero;
        }

        public UpdateableObject(Vector2 pos)
        {
            Position = pos;
            Rotation = 0;
        }

        #endregion
        #region XNA methods

        protected virtual void SharedConstruct()
        {
            Scale = Vector2.One;
        }

        // This method is called by the game engine when this object
        // needs to load an content used by this object.
        public virtual void LoadContent(ContentManager content)
        {
            SharedConstruct();
            StdScale = Scale;
        }

        public virtual void Update(GameTime gameTime)
        {
            PreviousPosition = Position;
        }
        #endregion
        #region Custom methods

        public void ChangePosition(Vector2 change)
        {
            // PreviousPosition is not touched, so this move shows up in Direction until the next
            // Update.
            Position += change;
        }

        #endregion
    }
}
