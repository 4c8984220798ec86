/*
 * Shows a floating bonus label and its score, which fade in, stay, fade out and then flag
 * themselves for removal. Update advances three timers and chains them: the end of fade-in
 * restarts the shown timer, its end restarts fade-out, and the end of fade-out sets RemoveMe. Draw
 * picks an alpha from the phase that is running and draws the label 32 pixels above the score,
 * each with a one-pixel black outline.
 */
using FarseerGames.FarseerPhysics.Dynamics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using GameStateManagement.Animations;

namespace GameStateManagement.GameObjects
{
    // used for showing bonusscore while playing level //
    public class BonusDrawn
    {
        		Vector2 _position;
        		
        		Timer FadeInTime = new Timer(.25f,false);
        		Timer ShownTime = new Timer(.35f,true);
        		Timer FadeOutTime = new Timer(.25f,true);
        		
        		int Score;
        		
        		/// <summary>
        		/// Set when fade-out ends; nothing in this class resets it.
        		/// </summary>
        		public bool RemoveMe = false;
        		
        		
        		string Info;
        		public BonusDrawn( Vector2 position, int score, string info )
				{
					Info = info;
  					Position = position;
					Score = score;
				}


				Vector2 Position
				{
					get { return _position; }
					set { _position = value; }
				}



        		public void Update(GameTime gameTime)
        		{
        			FadeInTime.Update(gameTime);
        			ShownTime.Update(gameTime);
        			FadeOutTime.Update(gameTime);
        			
        			// Because of the else-if chain, each Update call handles at most one phase
        			// transition.
        			if(FadeInTime.FinishedThisFrame)
        			{
        					ShownTime.Restart(false);
        			}
        			else if(ShownTime.FinishedThisFrame)
        			{
        					FadeOutTime.Restart(false);
        			}
        			else if(FadeOutTime.FinishedThisFrame)
        			{
        					RemoveMe = true;
        			}
        		}
        		
				public void Draw( SpriteBatch batch, float layerDepth)
				{
					float alpha = 0f;
					float scale = 1.25f;
					
					// The first unpaused timer sets alpha: the fade-in percentage, then 1 while
					// shown, otherwise the fade-out inverse percentage. The result is scaled by
					// 1.25; e.g. halfway through fade-in gives 0.5 × 1.25 = 0.625.
					if(!FadeInTime.Paused)
					{
							alpha = FadeInTime.Percentage;
					}
					else if(!ShownTime.Paused)
					{
							alpha = 1f;
					}
					else
					{
							alpha = FadeOutTime.InversePercentage;
					}
					
					alpha *= scale;
					
					DrawBorderedText(batch,GlobalStuff.ScreenManager.spFont, Info.ToString(), Color.Black, Color.White, Position - Vector2.UnitY * 32f, GlobalStuff.ScreenManager.spFont.MeasureString(Info.ToString(), GlobalStuff.guiSkin) * .5f, alpha, layerDepth);
					DrawBorderedText(batch,GlobalStuff.ScreenManager.spFont, Score.ToString(), Color.Black, Color.White, Position, GlobalStuff.ScreenManager.spFont.MeasureString(Score.ToString(), GlobalStuff.guiSkin) * .5f, alpha, layerDepth);

				}
				
				public void Draw( SpriteBatch batch, Vector2 pos, float layerDepth)
				{
					float alpha = 0f;
					float scale = 1.25f;

					// Unlike the other overload, these checks are independent, so when more than
					// one timer is unpaused the later one wins. pos is used in place of the stored
					// Position.
					if(!FadeInTime.Paused)
					{
							alpha = FadeInTime.Percentage;
					}
					
					if(!ShownTime.Paused)
					{
							alpha = 1f;
					}

					if(!FadeOutTime.Paused)
					{
							alpha = FadeOutTime.InversePercentage;
					}
					
					alpha *= scale;
	
					DrawBorderedText(batch,GlobalStuff.ScreenManager.spFont, Info.ToString(), Color.Black, Color.White, pos - Vector2.UnitY * 32f, GlobalStuff.ScreenManager.spFont.MeasureString(Info.ToString(), GlobalStuff.guiSkin) * .5f, alpha, layerDepth);
					DrawBorderedText(batch,GlobalStuff.ScreenManager.spFont, Score.ToString(), Color.Black, Color.White, pos, GlobalStuff.ScreenManager.spFont.MeasureString(Score.ToString(), GlobalStuff.guiSkin) * .5f, alpha, layerDepth);

				}

				/// <summary>
				/// Draws the text four times in the outline colour, shifted one pixel left, right,
				/// down and up, then draws the normal colour on top at the exact position so the
				/// fill covers the outline's centre.
				/// </summary>
				void DrawBorderedText (SpriteBatch batch, SpriteFont font, string text, Color outlineCol, Color normalCol, Vector2 position, Vector2 offset, float scale, float layerDepth)
				{
				    batch.DrawString1 (font, text, position + new Vector2 (-1, 0), outlineCol,string.Empty);
				    batch.DrawString1 (font, text, position + new Vector2 (1, 0), outlineCol,string.Empty);
				    batch.DrawString1 (font, text, position + new Vector2 (0, 1), outlineCol,string.Empty);
				    batch.DrawString1 (font, text, position + new Vector2 (0, -1), outlineCol,string.Empty);

    				batch.DrawString1 (font, text, position, normalCol,string.Empty);
				}


    }
}
