/*
 * Adds sprite drawing to UpdateableObject: Update advances the optional AnimationHelper before the
 * base update, and Draw renders it at the object's position and rotation plus the local offsets,
 * then resets Scale. Every drawing field is marked XmlIgnore, so XML serialization leaves that
 * state out.
 */
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using GameStateManagement.Animations;

namespace GameStateManagement
{
    public class DrawableObject : UpdateableObject
	{
        protected override void SharedConstruct()
		{
			base.SharedConstruct();
		}

		#region PROPERTIES
		[System.Xml.Serialization.XmlIgnore]
		public GameStateManagement.Animations.Animation2DHelper AnimationHelper { get; set; }
		
		[System.Xml.Serialization.XmlIgnore]
		public Color myColor { get; set; }
		
		[System.Xml.Serialization.XmlIgnore] 
		public SpriteEffects SpriteEffect { get; set; }
		
		[System.Xml.Serialization.XmlIgnore] 
		public float VisualRotation = 0;
		
		[System.Xml.Serialization.XmlIgnore] 
		protected bool DrawAnimation = true;
		
		[System.Xml.Serialization.XmlIgnore] 
		public float LayerDepth = .45f;

		[System.Xml.Serialization.XmlIgnore] 
		public Vector2 DrawOffset = Vector2.Zero;
		#endregion
		
		public DrawableObject() : base() 
		{
			// Both constructors default the tint to white, so objects draw untinted unless
			// changed.
			myColor = Color.White;    
		}
		public DrawableObject(Vector2 pos) : base(pos) 
		{ 
			myColor = Color.White;
		}
		

    	public override void LoadContent(ContentManager content)
    	{

    		base.LoadContent(content);
    	}


		public override void Update(GameTime gameTime)
		{
			if (AnimationHelper != null) AnimationHelper.Update(gameTime);
 			base.Update(gameTime);
		}
		
		public virtual void Draw(GameTime gameTime)
		{
		    // The offsets are added to the base values instead of replacing them; e.g. Rotation
		    // 1.0 with VisualRotation 0.5 draws at 1.5.
		    if (DrawAnimation && AnimationHelper != null) AnimationHelper.Draw(gameTime, Position + DrawOffset, Rotation + VisualRotation, myColor, Scale, SpriteEffect,LayerDepth);

			// This runs on every call, even when nothing is drawn, so a Scale change made during a
			// frame lasts only until the next Draw.
			Scale = StdScale;
		}

    }
}
