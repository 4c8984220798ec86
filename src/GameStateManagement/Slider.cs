/*
 * A draggable horizontal slider: a strip texture is drawn centred on Position, with a handle
 * placed along it at Percent of the strip's width. LoadContent must run before Draw or OnPressed,
 * since both read texture sizes. The caller passes pointer state each frame: OnPressed with the
 * touch position while pressed, and OnNotPressed otherwise. The handle's selection flag and the
 * previous position carry a drag from one call to the next.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameStateManagement
{
    public class Slider
    {
        Texture2D texture;
        Texture2D m_bgtex;
        Texture2D m_textureSelected;

        /// <summary>
        /// Fraction of the strip width. Dragging keeps it between 0 and 1, but SetPercent and the
        /// constructor store it unclamped and raise no event.
        /// </summary>
        float m_percent;
        public Vector2 Position;
        public float Scale = 1;
        public float Alpha;
        bool Selected;
		public EventHandler<EventArgs> OnValueChanged;
		public EventHandler<EventArgs> OnRelease;
		public String Name;
		Vector2 prevPos;
		
        public Slider(Vector2 pos, float percent, String name)
        {
			Name = name;
            Position = pos;
            m_percent = percent;
        }

        public float Percent
        {
            get { return m_percent; }
        }

        public void SetPercent(float percent)
        {
            m_percent = percent;
        }

        public void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>("Images/sliderHandle");
            m_textureSelected = content.Load<Texture2D>("Images/sliderHandle_s");
            m_bgtex = content.Load<Texture2D>("Images/sliderstrip");
        }

        public void Update(GameTime gameTime)
        {

        }

        public void Draw(GameTime gameTime, SpriteBatch batch)
        {
            Texture2D tex = texture;

            if (Selected)
            {
                tex = m_textureSelected;
            }

            batch.Draw3(m_bgtex,
                Position,
                Rectangle.Empty,
                EvilXNALib.ColorByFloat(Color.White, Alpha),
                0,
                new Vector2(m_bgtex.Width / 2, m_bgtex.Height / 2), Scale, SpriteEffects.None, 1,true);

            // Left end of the strip, because the strip is drawn centred on Position. Adding
            // Percent times the width gives the handle's centre.
            Vector2 barPos = Position - Vector2.UnitX * m_bgtex.Width / 2;
            Vector2 curPos = Vector2.UnitX * m_bgtex.Width * Percent;

            batch.Draw3(tex,
                barPos + curPos,
                Rectangle.Empty,
                EvilXNALib.ColorByFloat(Color.White, Alpha),

                0,
                new Vector2(tex.Width / 2, tex.Height / 2), Scale, SpriteEffects.None, 1,true);

			
        }
		
		public bool OnPressed(Vector2 pos)
        {
            Vector2 barPos = Position - Vector2.UnitX * m_bgtex.Width / 2;
            Vector2 curPos = Vector2.UnitX * m_bgtex.Width * Percent;

            int w = texture.Width;
            int h = texture.Height;

			Vector2 handlePos = (barPos + curPos);
            // The hit box is the size of the unselected handle texture, centred on the handle.
            Rectangle handleRect = new Rectangle((int)handlePos.X - w / 2, (int)handlePos.Y - h / 2, w, h);
			
            if(Selected)
			{
				// The handle moves by the pointer's movement since the last call. Example: a strip
				// 200 wide at X 300 has its left end at 200. At 0.5 the handle sits at 300, and a
				// 40 pixel move gives (340 - 200) / 200 = 0.7.
				Vector2 delta = pos - prevPos;
				if(delta != Vector2.Zero)
				{
					Vector2 r = handlePos + delta;
					r -= barPos;
					m_percent = MathHelper.Clamp(r.X / m_bgtex.Width, 0, 1);
					if (OnValueChanged != null)
						OnValueChanged(this, EventArgs.Empty);
				}
				prevPos = pos;
			}
			else
				prevPos = pos;
			
            // Selection is set after the drag step, so the press that first hits the handle only
            // records prevPos. Once selected, the handle stays selected while pressed, even if the
            // pointer leaves the box.
            if (handleRect.Contains(new Point((int)pos.X, (int)pos.Y)))
                Selected = true;
			
			return Selected;
        }

        public void OnNotPressed()
        {			
			if(Selected)
				if (OnRelease != null)
						OnRelease(this, EventArgs.Empty);
			
            Selected = false;
        }
    }
}
