/*
 * Base for physics objects that link to one another in pairs and react as a group. Every link is
 * stored on both ends in LinkedObjects. For saving, CreateLinkedIntList turns those references
 * into IntInList indices, and after loading AttachAll turns the indices back into references
 * against the same list. CheckConnections compares each object's Satisfied flag with its links'
 * flags and calls the virtual Activate or Deactivate on the whole group when the combined state
 * changes. Outside the editor, each new link also runs the CheckAttachedObject hook on both ends.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GameStateManagement.GameObjects;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Content;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement.GameObjects.Helpers
{
    public abstract class LinkableObject : PhysicsObject
    {
        #region Variables

        /// <summary>
        /// CheckConnections stores its last result here so that it acts on a change of state
        /// instead of on every call.
        /// </summary>
        [XmlIgnore]
        public bool AllObjectsWereSatisfied;

        [XmlIgnore]
        public float RadiusOfObject;

        [XmlIgnore]
        public bool CanOnlyExistOne;

        [XmlIgnore]
        public bool CanBeLinked;

        /// <summary>
        /// Draw reads this together with IsInEditor to hide the object outside the editor.
        /// </summary>
        [XmlIgnore]
        public bool OnlyDrawnInEditor;

        /// <summary>
        /// This flag also decides whether AttachObject runs the CheckAttachedObject hooks on both
        /// ends.
        /// </summary>
        [XmlIgnore]
        public bool IsInEditor;

        [XmlIgnore]
        public bool Satisfied = true;

        /// <summary>
        /// This list holds object references and is ignored by the content serializer;
        /// LinkedObjectsIntegers carries the same links as indices.
        /// </summary>
        [ContentSerializerIgnore]
        public List<LinkableObject> LinkedObjects = new List<LinkableObject>();

        public List<int> LinkedObjectsIntegers = new List<int>();

        /// <summary>
        /// Holds this object's index in the list that AttachAll and FindBestAttacher receive;
        /// CreateLinkedIntList copies this value from each linked object.
        /// </summary>
        [XmlAttribute(AttributeName = "LIntInList")]
        public int IntInList;

        #endregion

        #region Construct methods

        public LinkableObject()
            : base()
        {
        }

        public LinkableObject(Vector2 position)
            : base(position)
        {
        }

        public abstract LinkableObject GetCopy();
        #endregion
        #region Custom methods

        [XmlIgnore]
        public bool IsLinked
        {
            get
            {
                if (this.LinkedObjects.Count > 0)
                    return true;

                return false;
            }
        }

        public void AttachObject(LinkableObject obj)
        {
            // Both ends are added with no duplicate check, so attaching the same pair twice leaves
            // two entries on each side.
            LinkedObjects.Add(obj);
            obj.LinkedObjects.Add(this);

            if (!IsInEditor)
            {
                CheckAttachedObject(obj);
                obj.CheckAttachedObject(this);
            }
        }

        /// <summary>
        /// Accepts the linkable objects in the level editor and checks which one has the most connections.
        /// returns the object with the most object attached, used for the first object that is found 
        /// in the level editor so that we know which one is the first object
        /// </summary>
        public LinkableObject FindBestAttacher(List<LinkableObject> linkableObjects)
        {
            int mostLinks = 0;
            int indexWithMostLinks = 0;

            // Example: this object links to index 3, which has one link, and index 5, which has
            // three. Index 5 wins with 3, and since this object's own 2 links are not more,
            // list[5] is returned. On a tie the earlier index is kept.
            foreach (int currentObjectIndex in LinkedObjectsIntegers)
            {
                if (linkableObjects[currentObjectIndex].LinkedObjectsIntegers.Count > mostLinks)
                {
                    indexWithMostLinks = currentObjectIndex;
                    mostLinks = linkableObjects[currentObjectIndex].LinkedObjectsIntegers.Count;
                }
            }

            // The test is strictly greater, so a tie goes to the neighbour. With no stored links,
            // both counts are 0 and element 0 of the list is returned.
            if (this.LinkedObjectsIntegers.Count > mostLinks)
                return this;

            return linkableObjects[indexWithMostLinks];
        }

        public virtual void CheckAttachedObject(LinkableObject obj)
        {
        }

        public void AttachAll(List<LinkableObject> linkableObjects)
        {
            // Each index must be valid in linkableObjects, and that list must be in the same order
            // as when the IntInList values were saved.
            foreach (int linkableObjectIndex in this.LinkedObjectsIntegers)
                AttachObject(linkableObjects[linkableObjectIndex]);
        }

        public void CreateLinkedIntList()
        {
            // This appends without clearing, so calling it again repeats the entries.
            foreach (LinkableObject obj in LinkedObjects)
                LinkedObjectsIntegers.Add(obj.IntInList);
        }

        public void DetachObject(LinkableObject obj)
        {
            // Removes the link on both ends; a side that does not hold the other object is left
            // unchanged.
            LinkedObjects.Remove(obj);
            obj.LinkedObjects.Remove(this);
        }

        public void DetachAllObjects()
        {
            // Each pass removes the first entry from this list, so the loop ends even if the other
            // end does not hold this object.
            while (LinkedObjects.Count > 0)
            {
                this.DetachObject(this.LinkedObjects.First());
            }
        }

        #endregion
        #region XNA methods

        protected override void SharedConstruct()
        {
            base.SharedConstruct();
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);

            // The check runs after base loading, so a subclass must give RadiusOfObject a nonzero
            // value before this point or loading throws.
            if (RadiusOfObject == 0)
                throw new Exception("The radius of the object is 0, we cannot check if this object has to be removed while resizing a level");
        }

        public bool OnClick(Vector2 pos)
        {
            // This is the same rotated-box hit test as GraphicObject.OnClick, but centred on
            // Position alone, without DrawOffset.
            int w = (int)(AnimationHelper.CurrentAnimation.FrameWidth * Scale.X);
            int h = (int)(AnimationHelper.CurrentAnimation.FrameHeight * Scale.Y);
            Rectangle bounds = new Rectangle((int)Position.X - w / 2, (int)Position.Y - h / 2, w, h);
            Vector2 diff = pos - Position;

            if (this.Rotation != 0)
                diff = Vector2.Transform(diff, Matrix.CreateRotationZ(-this.Rotation));

            Vector2 clickedPos = (Position + diff);

            if (bounds.Contains(new Point((int)clickedPos.X, (int)clickedPos.Y)))
                return true;
            else
                return false;
        }

        public virtual void Activate()
        {

        }

        public virtual void Deactivate()
        {
        }

        public override void Draw(GameTime gameTime)
        {
            if (OnlyDrawnInEditor && !IsInEditor)
                return;

            base.Draw(gameTime);
        }

        #endregion
        #region Collision methods
        public void CheckConnections()
        {
            if (Satisfied)
            {
                bool allLinkedSatisfied = true;
                // With no links the group never counts as satisfied, so an unlinked object never
                // activates here.
                if (LinkedObjects.Count == 0)
                    allLinkedSatisfied = false;

                for (int i = 0; i < LinkedObjects.Count; i++)
                    if (LinkedObjects[i].Satisfied == false)
                    {
                        allLinkedSatisfied = false;
                        break;
                    }

                // This fires only on the change from not all satisfied to all satisfied; later
                // calls in the same state do nothing.
                if (allLinkedSatisfied != AllObjectsWereSatisfied && allLinkedSatisfied == true)
                {
                    this.Activate();
                    for (int i = 0; i < LinkedObjects.Count; i++) LinkedObjects[i].Activate();
                }

                AllObjectsWereSatisfied = allLinkedSatisfied;
            }
            else
            {
                // With no links this stays true, since the loop below does not run.
                bool allLinkedUnsatisfied = true;
                for (int i = 0; i < LinkedObjects.Count; i++)
                    if (LinkedObjects[i].Satisfied == true)
                    {
                        allLinkedUnsatisfied = false;
                        break;
                    }

                // The same field now records whether every link is unsatisfied. Deactivate runs on
                // this object and all its links when that result becomes true while the field held
                // false, and the field is then overwritten with this result.
                if (allLinkedUnsatisfied != AllObjectsWereSatisfied && allLinkedUnsatisfied == true)
                {
                    this.Deactivate();
                    for (int i = 0; i < LinkedObjects.Count; i++)
                        LinkedObjects[i].Deactivate();
                }

                AllObjectsWereSatisfied = allLinkedUnsatisfied;
            }
        }
        #endregion
    }
}
