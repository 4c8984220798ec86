/*
 * Shows every level as a button on horizontally scrolling pages, one page per world, with a world
 * header, the total star count, a lock overlay on worlds that need more stars, and arrows to
 * change page. LoadContent builds the buttons, counts the pages and sets the scroll width.
 * HandleInput drags, flicks, snaps to a page on release and starts a level on tap. Update eases
 * the shared Position toward the CurrentPage center, and Draw re-derives each button's screen spot
 * from Position every frame. The open page is saved on deactivation and restored through
 * startWorld.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Media;

namespace GameStateManagement.Helpers.Screens
{
	internal class LevelSelectScreen : MenuScreen
	{
		public const float Friction = 0.9f;
		private Texture2D World;
		private Texture2D Plus;
		private Texture2D LockTex;
		private Texture2D FadeTex;
		private Texture2D CrossTex;
		private Texture2D StarTex;
		
		/// <summary>
		/// Digit textures indexed by their value; GetNumber and DrawNumber rely on the 0 to 9 load
		/// order.
		/// </summary>
		private List<Texture2D> Numbers = new List<Texture2D>();
		/// <summary>
		/// Header digit textures indexed by digit; DrawWorld reads index page + 1 so the first page
		/// shows 1.
		/// </summary>
		private List<Texture2D> WorldNumbers = new List<Texture2D>();
		
		/// <summary>
		/// Scroll offset in pixels, subtracted from every button, header and lock position; Update
		/// and Draw clamp it to 0 through LevelitemOffsets.
		/// </summary>
		private Vector2 Position = Vector2.Zero;
		
		private List<LevelButtonItem> ButtonItems = new List<LevelButtonItem>();
		
		/// <summary>
		/// Scroll X of the last page's start, which is also the largest allowed Position.X;
		/// recomputed each Update so an orientation change takes effect.
		/// </summary>
		private float LevelitemOffsets;
		
		/// <summary>
		/// Pixel spacing between button cells; it also sizes the gap between pages.
		/// </summary>
		private float offsetsInternal = 100f;
		
		private float m_currOffset;
		
		/// <summary>
		/// Columns and rows of buttons per page, copied from Stats when the screen is constructed.
		/// </summary>
		private int widthSplit = Stats.WidthSplit;
		private int heightSplit = Stats.HeightSplit;
		
		/// <summary>
		/// Index of the last page, not the page count: 0 when all levels fit on one page. E.g. 20
		/// levels at 8 per page gives 20 → 12 → 4, so Pages = 2 and pages 0, 1, 2.
		/// </summary>
		private int Pages;
		
		/// <summary>
		/// Zero-based open page, kept between 0 and Pages by NextPage and PreviousPage.
		/// </summary>
		private int CurrentPage;
		
		/// <summary>
		/// Star total refreshed each Update; DrawWorld compares it with each world's unlock cost.
		/// </summary>
		private int currentStars;
		
		/// <summary>
		/// Scroll target for CurrentPage, rebuilt each Update from the page width.
		/// </summary>
		private Vector2 CurrentPageCenter;
		
		/// <summary>
		/// When true, Update eases Position toward CurrentPageCenter. Update sets it back to true
		/// after each step, so a touch, hold or drag must clear it again each frame to hold the
		/// view still.
		/// </summary>
		private bool Move;
		
		/// <summary>
		/// Set when a flick or arrow has already changed the page, so the next release skips
		/// nearest-page snapping once.
		/// </summary>
		private bool flicked;
		
		/// <summary>
		/// Set while a finger is down so that the first frame without touches runs the snap logic,
		/// then cleared.
		/// </summary>
		private bool CheckSwitch;
		
		/// <summary>
		/// Clamps any assigned offset into 0 to LevelitemOffsets.
		/// </summary>
		private float CurrOffset
		{
			get
			{
				return m_currOffset;
			}
			set
			{
				m_currOffset = MathHelper.Clamp(value, 0f, LevelitemOffsets);
			}
		}
		
		/// <summary>
		/// Zeroed on touch, on hold and whenever Position hits either end.
		/// </summary>
		public Vector2 Velocity;
		
		ContentManager content;
		
		/// <summary>
		/// Opens on the first page and locks zoom while this screen is shown.
		/// </summary>
		public LevelSelectScreen() : base("Level Select")
		{
			EnabledGestures = GestureType.Tap | GestureType.DoubleTap | GestureType.Hold | GestureType.FreeDrag | GestureType.Flick;
			ZoomScreenManager.Self.LockZoom();
		}
		
		/// <summary>
		/// world is 1-based; LoadContent advances CurrentPage world − 1 times, stopping at the last
		/// page.
		/// </summary>
		public LevelSelectScreen(int world) : base("Level Select")
		{
			EnabledGestures = GestureType.Tap | GestureType.DoubleTap | GestureType.Hold | GestureType.FreeDrag | GestureType.Flick;
			startWorld = world;
			ZoomScreenManager.Self.LockZoom();
		}
		
		public override void GameDeactivated(object sender, DeactivatedEventArgs e)
		{
			// Stores the 1-based world so reactivation reopens the same page.
			PhoneApplicationService.Current.State["LS_StrtWrld"] = CurrentPage + 1;
			base.GameDeactivated(sender, e);
		}
		
		public override void GameActivated()
		{
			// Reads the value written by GameDeactivated; LoadContent turns it back into a page.
			startWorld = (int)PhoneApplicationService.Current.State["LS_StrtWrld"];
			base.GameActivated();
		}
		
		MenuEntryTexture Left;
		
		MenuEntryTexture Right;
		
		public override void LoadContent()
		{
			// The manager is created once and reused when content is reloaded; UnloadContent frees
			// everything loaded through it.
			if(content == null)
			{
               	content = new ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);
			}
			
			// Levels whose zero-based index is below this count are unlocked.
			var unlocked = GlobalStuff.GameCore.LevelsUnlockedHelper.UnlockedLvls;
			
            var back = new MenuEntryTexture("graphics/icons/icon_back"
                                     , "graphics/icons/icon_back_s"
                                     ,content
                                     );
			back.Selected += MainMenuEntrySelected;
            MenuEntries.Add(back);
			
			// The arrows are not added to MenuEntries; Update, Draw and HandleInput drive them
			// directly so they can be hidden on the first or last page.
			Left = new MenuEntryTexture("graphics/buttons/arrowleft","graphics/buttons/arrowleft_s",content);
			Left.Selected += PreviousSelected;
			Right = new MenuEntryTexture("graphics/buttons/arrowright","graphics/buttons/arrowright_s",content);
			Right.Selected += NextSelected;
			
			TitleTexture = content.Load<Texture2D>("graphics/buttons/head_levelselect");
			
			var vp = GlobalStuff.GameCore.Viewport;
			
			var maxItems = Stats.LevelsTotal;
			
			var oneArraySize = widthSplit * heightSplit;
			
			var itemsToDivide = maxItems;
			
			Pages = 0;
			
			// A full final page adds no extra page: 16 levels at 8 per page stops at Pages = 1,
			// giving pages 0 and 1.
			while (itemsToDivide > oneArraySize) 
			{
				Pages++;
				itemsToDivide -= oneArraySize;
			}
			
			for (int i = 0; i < maxItems; i++) 
			{
				LevelButtonItem levelButton = new LevelButtonItem("Level" + (i+1).ToString());
				int stars,shots,other;
				// Saved progress for this level; a negative stars or shots value leaves the
				// button's default.
				if(GlobalStuff.GameCore.LevelsUnlockedHelper.TryGetValue(i,out stars,out shots,out other))
				{
					if(stars >=0 )
						levelButton.SetStars(stars);
					if(shots >=0 )
						levelButton.Shots = shots;
				}
					// Buttons at or past the unlocked count keep the lock state they were
					// constructed with.
					if(i < unlocked)
						levelButton.IsLocked = false;
				
				levelButton.LoadContent(content);
				
				// Initial spot only; Draw recomputes it from Position every frame.
				levelButton.Position = UpdatePosition(i);
				
				ButtonItems.Add(levelButton);
			}
			int k = 0;
			// Level is 8 × (world − 1) + num. With a 4 × 2 grid, index 9 maps to page 1 (world 2)
			// and num 2, so Level = 10, one more than the index.
			int levelsPerPage = 8;
			foreach (var item in ButtonItems) 
			{
				int page;
				int num;
				
				// Only page and num are used here; the returned position is discarded.
				var pos = UpdatePosition(k,out page, out num);
				
				page += 1;
				
				item.World = page;
				item.ShownLevel = num;
				item.Level = levelsPerPage * (page - 1) + num;
                 
				k ++;
			}
			
			// Load order sets each digit's index, so keep 0 through 9 in sequence.
			Numbers.Add(content.Load<Texture2D>("graphics/UI/num0"));
			Numbers.Add(content.Load<Texture2D>("graphics/UI/num1"));
			Numbers.Add(content.Load<Texture2D>("graphics/UI/num2"));
			Numbers.Add(content.Load<Texture2D>("graphics/UI/num3"));
			Numbers.Add(content.Load<Texture2D>("graphics/UI/num4"));
			Numbers.Add(content.Load<Texture2D>("graphics/UI/num5"));
			Numbers.Add(content.Load<Texture2D>("graphics/UI/num6"));
			Numbers.Add(content.Load<Texture2D>("graphics/UI/num7"));
			Numbers.Add(content.Load<Texture2D>("graphics/UI/num8"));
			Numbers.Add(content.Load<Texture2D>("graphics/UI/num9"));
			
			WorldNumbers.Add(content.Load<Texture2D>("graphics/Buttons/head_0"));
			WorldNumbers.Add(content.Load<Texture2D>("graphics/Buttons/head_1"));
			WorldNumbers.Add(content.Load<Texture2D>("graphics/Buttons/head_2"));
			WorldNumbers.Add(content.Load<Texture2D>("graphics/Buttons/head_3"));
			WorldNumbers.Add(content.Load<Texture2D>("graphics/Buttons/head_4"));
			WorldNumbers.Add(content.Load<Texture2D>("graphics/Buttons/head_5"));
			WorldNumbers.Add(content.Load<Texture2D>("graphics/Buttons/head_6"));
			WorldNumbers.Add(content.Load<Texture2D>("graphics/Buttons/head_7"));
			WorldNumbers.Add(content.Load<Texture2D>("graphics/Buttons/head_8"));
			WorldNumbers.Add(content.Load<Texture2D>("graphics/Buttons/head_9"));
			
			World = content.Load<Texture2D>("graphics/Buttons/head_world");
			Plus = content.Load<Texture2D>("graphics/UI/plus");
			LockTex = content.Load<Texture2D>("graphics/UI/lock_big");
			FadeTex = content.Load<Texture2D>("graphics/UI/fade_bar");
			CrossTex = content.Load<Texture2D>("graphics/UI/cross");
			StarTex = content.Load<Texture2D>("graphics/ingame/star");
			
			// Equals Pages × (widthSplit + 1) × offsetsInternal, the same page step UpdatePosition
			// uses. E.g. Pages 2, widthSplit 4, spacing 100 gives 1000. Landscape adds one more
			// cell per page to match UpdatePosition's wider step.
			LevelitemOffsets = Pages * widthSplit * offsetsInternal + (offsetsInternal*Pages);
			
			if(GlobalStuff.GameCore.CurrentOrientation != DisplayOrientation.Portrait)
			{
				LevelitemOffsets = Pages * (widthSplit+1) * offsetsInternal + (offsetsInternal*Pages);
			}
			
			// Turns the requested world into a page; NextPage stops at the last page, so a
			// too-large world lands on the last one.
			while(startWorld>1)
			{
				startWorld--;
				NextPage();
			}
			
			// CurrentPageCenter is set in Update, so before the first Update it is still zero; the
			// easing in Update then scrolls to the chosen page.
			Position = CurrentPageCenter;
			
			base.LoadContent();
		}
		
		public override void UnloadContent()
		{
			// Frees every asset loaded through this manager, including those loaded by the level
			// buttons.
			content.Unload();
			base.UnloadContent();
		}
		
		private void NextPage()
		{
			if(CurrentPage < Pages)
				CurrentPage++;
		}
		
		private void PreviousPage()
		{
			if(CurrentPage > 0)
				CurrentPage--;
		}
		/// <summary>
		/// 1-based world to open; 0 or 1 both mean the first page.
		/// </summary>
		private int startWorld = 0;
		
		private void CheckStars()
		{
			currentStars = GlobalStuff.GameCore.LevelsUnlockedHelper.TotalStarsCollected();
		}
		
		public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			LevelitemOffsets = Pages * widthSplit * offsetsInternal + (offsetsInternal*Pages);
			
			if(GlobalStuff.GameCore.CurrentOrientation != DisplayOrientation.Portrait)
			{
				LevelitemOffsets = Pages * (widthSplit+1) * offsetsInternal + (offsetsInternal*Pages);
			}
			
			// Width of one page in scroll units. E.g. 1000 / 2 = 500, so page 1 centers at X 500.
			float PageOffsetWidth = LevelitemOffsets / Pages;
			
			CurrentPageCenter = new Vector2(PageOffsetWidth * CurrentPage,0f);
			
			CheckStars();
			
			if(Move)
			{
				var toPageCenter = CurrentPageCenter - Position;
				
				// Moves 17% of the remaining distance each frame, so the approach slows: a 500
				// pixel gap closes by 85, then about 70.
				Position += (toPageCenter) * 0.17f;
			}
				// Clamps after the easing step, stopping at either end and zeroing Velocity.
				if(Position.X < 0f)
				{
					Position.X = 0f;
					Velocity.X = 0f;
				}
				else if(Position.X > LevelitemOffsets)
				{
					Position.X = LevelitemOffsets;
					Velocity.X = 0f;
				}

			Move = true;
			
			// The arrows are updated here because the base class only handles MenuEntries.
			Left.Update(this,false,gameTime);
			Right.Update(this,false,gameTime);
			
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
		}
		
		/// <summary>
		/// Maps a zero-based level index to its screen spot. Incrementing makes the subtraction
		/// loops yield a 1-based column. E.g. 4 × 2 grid, index 13: i = 14, page 1 leaves 6, row 1
		/// leaves column 2, so X = first column + 100 + 500 − Position.X and Y = 250. The first
		/// term centers a page's columns on screen.
		/// </summary>
		private Vector2 UpdatePosition(int i)
		{
			i++;
			
			int itemsPerPage = widthSplit * heightSplit;
			
			int pageNum = 0;
			
			while (i > itemsPerPage) 
			{
				pageNum++;
				i -= itemsPerPage;
			}
			int row = 0;
			
			while(i > widthSplit)
			{
				row++;
				i-=widthSplit;
			}
			
			Vector2 resultPosition = Vector2.Zero;
			
			var vp = GlobalStuff.GameCore.Viewport;
			
			int addx = 1;
			
			// Landscape leaves one more empty cell between pages.
			if (GlobalStuff.GameCore.CurrentOrientation != DisplayOrientation.Portrait) 
			{
				addx = 2;
			}
			
			return
				new Vector2(vp.Width * 0.5f - (widthSplit * offsetsInternal/2) + offsetsInternal/2, 150)
					+ Vector2.UnitX * (offsetsInternal * (i-1))
					+ Vector2.UnitX * pageNum * (widthSplit+addx) * offsetsInternal
					+ Vector2.UnitY * row * offsetsInternal
					- Position;
		}
		
		/// <summary>
		/// Same layout as the other overload, also returning the zero-based page and num, the
		/// 1-based slot within the page (column + row × widthSplit). vp.Width / 2 is integer
		/// division here, unlike the float halving above.
		/// </summary>
		private Vector2 UpdatePosition(int i, out int page,out int num)
		{
			i++;
			
			int itemsPerPage = widthSplit * heightSplit;
			
			int pageNum = 0;
			
			while (i > itemsPerPage) 
			{
				pageNum++;
				i -= itemsPerPage;
			}
			int row = 0;
			
			while(i > widthSplit)
			{
				row++;
				i-=widthSplit;
			}
			
			Vector2 resultPosition = Vector2.Zero;
			
			int addx = 1;
			
			if (GlobalStuff.GameCore.CurrentOrientation != DisplayOrientation.Portrait) 
			{
				addx = 2;
			}
			
			var vp = GlobalStuff.GameCore.Viewport;
			
			page = pageNum;
			num = i + row * widthSplit;
			
			return
				new Vector2(vp.Width / 2 - (widthSplit * offsetsInternal/2) + offsetsInternal/2, 150)
					+ Vector2.UnitX * (offsetsInternal * (i-1))
					+ Vector2.UnitX * pageNum * (widthSplit+addx) * offsetsInternal
					+ Vector2.UnitY * row * offsetsInternal
					- Position;
		}
		
		public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
		{
			// Clamps again so that a drag applied after Update cannot draw past either end.
			if(Position.X < 0f)
			{
				Position.X = 0f;
				Velocity.X = 0f;
			}
			else if(Position.X > LevelitemOffsets)
			{
				Position.X = LevelitemOffsets;
				Velocity.X = 0f;
			}
			
			//transition
			float xp = (float)Math.Pow(TransitionPosition, 2f);
			
			// Scale runs from 1 when fully shown to 0 when off; e.g. TransitionPosition 0.5 gives
			// xp 0.25 and scale 0.75.
			float scale = 1f - xp;
			float newscale = scale + GlobalStuff.FadeInOut(scale);
			
			var graphics = ScreenManager.GraphicsDevice;
			var spriteBatch = ScreenManager.SpriteBatch;
			var font = ScreenManager.spFont;
			
			spriteBatch.Begin();
			
			int i = 0;
			foreach (var item in ButtonItems) 
			{
				// Recomputed from the current Position every frame, which is what scrolls the
				// buttons.
				item.Position = UpdatePosition(i);
				
				item.Update(gameTime);
				
				item.myColor = EvilXNALib.ColorByFloat(Color.White, TransitionAlpha);
				
				item.Scale = new Vector2(newscale);
				
				item.Draw(gameTime);
				
				int page;
				int num;
				
				var pos = UpdatePosition(i,out page, out num);
				page ++;
				
				if(!item.IsLocked)
					item.DrawLevelInfo(spriteBatch,pos - new Vector2(15f,0f),Numbers,Plus, TransitionPosition);
				 
				i++;
			}
			
			var viewportx = GlobalStuff.GameCore.Viewport;
			
			for (int i2 = 0; i2 < MenuEntries.Count; i2++)
            {
                MenuEntry entry = MenuEntries[i2];
                
                bool isSelected = IsActive && (i2 == selectedEntry);
				
				Vector2 entrypos = Vector2.Zero;
				// Each menu entry sits at the bottom-left: X is its width plus 10, Y is 10 pixels
				// above the bottom.
				entrypos.Y = viewportx.Height - entry.GetHeight(this) - 10;
				entrypos.X = entry.GetWidth(this) + (10);
				
				entry.Scale = newscale;
				
				entry.Position = entrypos;
				
				entry.Draw(this, entrypos, isSelected, gameTime);
                
			}
			
			// Pages > 1 means three or more pages; with fewer, this block neither draws the arrows
			// nor sets their Available flag.
			if (Pages > 1) 
			{
				double time = gameTime.TotalGameTime;

                // Ranges 0 to 2, so each arrow slides up to 6 pixels toward the center and back.
                float pulsate = (float)Math.Sin(time * 6) + 1f;
                
                float widthnum = LevelitemOffsets / Pages;
                
                widthnum *= 0.5f;
                
				float viewx = GlobalStuff.GameCore.Viewport.Width * 0.5f;
				viewx -= 20f;
				
				if(CurrentPage != 0)
				{
					// Available also gates the arrow's tap test in HandleInput, so a hidden arrow
					// cannot be hit.
					Left.Available = true;
					Vector2 entrypos = Vector2.Zero;
					entrypos.Y = viewportx.Height - Left.GetHeight(this) + 21;
					entrypos.X = viewportx.Width * 0.5f - Left.GetWidth(this) - 60 + pulsate * 3;
					Left.Position = entrypos;
					Left.Draw(this,gameTime);
				}
				else
				{
					Left.Available = false;
				}
				if(CurrentPage != Pages)
				{
					Right.Available = true;
					Vector2 entrypos = Vector2.Zero;
					entrypos.Y = viewportx.Height - Right.GetHeight(this) + 21;
					entrypos.X = viewportx.Width * 0.5f + Right.GetWidth(this) + 60 - pulsate * 3;
					Right.Position = entrypos;
					Right.Draw(this,gameTime);
				}
				else
				{
					Right.Available = false;
				}
			}
			
			//Draw stars
			DrawStarsGot(gameTime,new Vector2(viewportx.Width - 100,30f),spriteBatch);
			
			DrawWorld();
			
			spriteBatch.End();
		}
		
		/// <summary>
		/// Draws star, cross and total at −35, −5 and +15 pixels from position, shrinking with the
		/// transition.
		/// </summary>
		void DrawStarsGot(Microsoft.Xna.Framework.GameTime gameTime,Vector2 position,SpriteBatch batch)
		{
			int StarCount = GlobalStuff.GameCore.LevelsUnlockedHelper.TotalStarsCollected();
			
			float offsetX = 0f;
			
			float xp = (float)Math.Pow(TransitionPosition, 2f);
			
			batch.Draw3(StarTex,position + Vector2.UnitX * (offsetX - 35),Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White,TransitionAlpha),0f,new Vector2(StarTex.Width / 2,StarTex.Height / 2),1f-xp,SpriteEffects.None,1f,true);
			batch.Draw3(CrossTex,position + Vector2.UnitX * (offsetX - 5),Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White,TransitionAlpha),0f,new Vector2(CrossTex.Width / 2,CrossTex.Height / 2),1f-xp,SpriteEffects.None,1f,true);
			
			DrawNumber(StarCount,position + Vector2.UnitX * (offsetX + 15),batch, TransitionAlpha);
				
		}
		
		/// <summary>
		/// Splits the value into digits by repeated subtraction, e.g. 47 gives 4 then 7, and draws
		/// each centered, advancing by the digit width minus 4. Values from 0 to 999 map onto digit
		/// textures.
		/// </summary>
		void DrawNumber(int number,Vector2 position,SpriteBatch batch, float alphaPercent)
		{
			Texture2D batchtexture = null;
			float scaleFactor = 1f;
			
			Color tmpColor = Color.White;
			
			Vector2 offset = Vector2.Zero;
			
			int offsetX = 4;
			
			if(number < 10)
			{
				batchtexture = GetNumber(number);
				batch.Draw3(batchtexture,position + offset,Rectangle.Empty,EvilXNALib.ColorByFloat(tmpColor,alphaPercent),0f,new Vector2(batchtexture.Width/2,batchtexture.Height/2),scaleFactor,SpriteEffects.None,1f,true);
			    offset.X += (batchtexture.Width - offsetX);
			}
			else if(number < 100)
			{
				int num10 = 0;
				
				while(number > 9)
				{
					num10++;
					number-=10;
				}
				
				batchtexture = GetNumber(num10);
				batch.Draw3(batchtexture,position + offset,Rectangle.Empty,EvilXNALib.ColorByFloat(tmpColor,alphaPercent),0f,new Vector2(batchtexture.Width/2,batchtexture.Height/2),scaleFactor,SpriteEffects.None,1f,true);
			    offset.X += (batchtexture.Width - offsetX);
				
				batchtexture = GetNumber(number);
				batch.Draw3(batchtexture,position + offset,Rectangle.Empty,EvilXNALib.ColorByFloat(tmpColor,alphaPercent),0f,new Vector2(batchtexture.Width/2,batchtexture.Height/2),scaleFactor,SpriteEffects.None,1f,true);
			    offset.X += (batchtexture.Width - offsetX);
				
			}
			else // <  1000
			{
				
				int num100 = 0;
				
				while(number > 99)
				{
					num100++;
					number-=100;
				}
				
				int num10 = 0;
				
				while(number > 9)
				{
					num10++;
					number-=10;
				}
				
				batchtexture = GetNumber(num100);
				batch.Draw3(batchtexture,position + offset,Rectangle.Empty,EvilXNALib.ColorByFloat(tmpColor,alphaPercent),0f,new Vector2(batchtexture.Width/2,batchtexture.Height/2),scaleFactor,SpriteEffects.None,1f,true);
			    offset.X += (batchtexture.Width - offsetX);
				
				batchtexture = GetNumber(num10);
				batch.Draw3(batchtexture,position + offset,Rectangle.Empty,EvilXNALib.ColorByFloat(tmpColor,alphaPercent),0f,new Vector2(batchtexture.Width/2,batchtexture.Height/2),scaleFactor,SpriteEffects.None,1f,true);
			    offset.X += (batchtexture.Width - offsetX);
				
				batchtexture = GetNumber(number);
				batch.Draw3(batchtexture,position + offset,Rectangle.Empty,EvilXNALib.ColorByFloat(tmpColor,alphaPercent),0f,new Vector2(batchtexture.Width/2,batchtexture.Height/2),scaleFactor,SpriteEffects.None,1f,true);
			    offset.X += (batchtexture.Width - offsetX);
			}
		}
		
		/// <summary>
		/// Draws one header per page, spaced one page width apart and shifted by Position so they
		/// scroll with the buttons. Every page after the first also gets a lock, a bar and its star
		/// cost while the star total is below StarsToUnlockWorld[i − 1]; the header slides up to
		/// 100 pixels upward during the transition.
		/// </summary>
		void DrawWorld()
		{
			var batch = ScreenManager.SpriteBatch;
			
			float xp = (float)Math.Pow(TransitionPosition, 2f);
			
			var headerPosition = new Vector2(GlobalStuff.GameCore.Viewport.Width / 2,80);
			headerPosition.Y -= xp * 100;
			
			float offsetX = 0f;
			
			for (int i = 0; i <= Pages; i++) 
			{
				if(i != 0 && currentStars < GlobalStuff.GameCore.StarsToUnlockWorld[i-1])
				{
					batch.Draw3(LockTex,new Vector2(GlobalStuff.GameCore.Viewport.Width * 0.5f,240) + Vector2.UnitX * (offsetX - Position.X),Rectangle.Empty,EvilXNALib.ColorByFloat(Color.White,TransitionAlpha),0f,new Vector2(LockTex.Width / 2,LockTex.Height / 2),1f-xp,SpriteEffects.None,1f,true);
				
					batch.Draw3(FadeTex,new Vector2(GlobalStuff.GameCore.Viewport.Width * 0.5f,240) + Vector2.UnitX * (offsetX - Position.X) + Vector2.UnitY * (LockTex.Height * 0.5f + 20),Rectangle.Empty,EvilXNALib.ColorByFloat(Color.White,TransitionAlpha),0f,new Vector2(FadeTex.Width / 2,FadeTex.Height / 2),1f-xp,SpriteEffects.None,1f,true);
					batch.Draw3(StarTex,new Vector2(GlobalStuff.GameCore.Viewport.Width * 0.5f,240) + Vector2.UnitX * (offsetX - Position.X - 35) + Vector2.UnitY * (LockTex.Height * 0.5f + 20),Rectangle.Empty,EvilXNALib.ColorByFloat(Color.White,TransitionAlpha),0f,new Vector2(StarTex.Width / 2,StarTex.Height / 2),1f-xp,SpriteEffects.None,1f,true);
					batch.Draw3(CrossTex,new Vector2(GlobalStuff.GameCore.Viewport.Width * 0.5f,240) + Vector2.UnitX * (offsetX - Position.X - 5) + Vector2.UnitY * (LockTex.Height * 0.5f + 20),Rectangle.Empty,EvilXNALib.ColorByFloat(Color.White,TransitionAlpha),0f,new Vector2(CrossTex.Width / 2,CrossTex.Height / 2),1f-xp,SpriteEffects.None,1f,true);
					DrawNumber(GlobalStuff.GameCore.StarsToUnlockWorld[i-1],new Vector2(GlobalStuff.GameCore.Viewport.Width * 0.5f,240) + Vector2.UnitX * (offsetX - Position.X + 15) + Vector2.UnitY * (LockTex.Height * 0.5f + 20),batch,TransitionAlpha);
				}
				
				batch.Draw3(World,headerPosition + Vector2.UnitX * (offsetX - Position.X),Rectangle.Empty,EvilXNALib.ColorByFloat(Color.White,TransitionAlpha),0f,new Vector2(TitleTexture.Width / 2,TitleTexture.Height /2),1f-xp,SpriteEffects.None,1f,true);
				// Index i + 1 shows world 1 for page 0, so WorldNumbers must hold at least Pages +
				// 2 entries.
				batch.Draw3(WorldNumbers[i+1], headerPosition + Vector2.UnitX * (offsetX - Position.X + 160),Rectangle.Empty,EvilXNALib.ColorByFloat(Color.White,TransitionAlpha),0f,new Vector2(TitleTexture.Width / 2,TitleTexture.Height /2),1f-xp,SpriteEffects.None,1f,true);
				offsetX += LevelitemOffsets /Pages;
			}
		}
		
		/// <summary>
		/// num must be 0 to 9 to index Numbers.
		/// </summary>
		Texture2D GetNumber(int num)
		{
			return Numbers[num];
		}
		
		#region Input
		
		void MainMenuEntrySelected(object sender, PlayerIndexEventArgs e)
		{
			// The back entry closes this screen.
			OnCancel(e.PlayerIndex);
		}
		
		void NextSelected(object sender, PlayerIndexEventArgs e)
		{
			// The page is changed here, so flicked stops the release snap from overriding it.
			flicked = true;
			NextPage();
		}
		
		void PreviousSelected(object sender, PlayerIndexEventArgs e)
		{
			flicked = true;
			PreviousPage();
		}
		
		/// <summary>
		/// The first HandleInput call is dropped, so touch input present when the screen appears is
		/// not read as a tap.
		/// </summary>
		bool firstTime = true;
		
		public override void HandleInput(InputState input)
		{
			if(firstTime)
			{
				firstTime = false;
				return;
			}
			
			TouchCollection touch = input.TouchState;
			
			// A finger down stops easing and marks the release for page snapping.
			if(touch.Count > 0) // drag mode
			{
				Velocity = Vector2.Zero; 
				Move = false;
				CheckSwitch = true;
			}
			else
			{
				if(CheckSwitch)
				{
					// Finds the page whose start is within half a page of Position and steps at
					// most one page toward it. E.g. page width 500, Position 620: 120 ≤ 250 picks
					// page 1, so from page 0 NextPage runs; dragging to page 2 from page 0 still
					// moves only one page.
					float PageOffsetWidth = LevelitemOffsets / Pages;
				
					float halfPageWidth = PageOffsetWidth * 0.5f;
					bool getPage = false;
					int pagesearch = 0;
					if(!flicked)
					{
						for (int i = 0; i < Pages+1; i++) 
						{
							float dist = MathHelper.Distance(Position.X,halfPageWidth*2*i);
							if(dist <= halfPageWidth)
							{
								getPage = true;
								pagesearch = i;
							}
						}
						if(getPage)
						{
							if(pagesearch != CurrentPage)
							{
								if(pagesearch > CurrentPage)
								{
									NextPage();
								}
								else if(pagesearch < CurrentPage)
								{
									PreviousPage();
								}
							}
						}
					}
					else
					{
						// The page already changed via flick or arrow, so this release only clears
						// flicked.
						float dist = MathHelper.Distance(Position.X, halfPageWidth*2*CurrentPage);
						flicked = false;
					}
				}
				CheckSwitch = false;
			}
			
			foreach (var gesture in input.Gestures) 
			{
				if(gesture.GestureType == GestureType.Tap || gesture.GestureType == GestureType.DoubleTap)
				{
					var pos = new Point((int)gesture.Position.X,(int)gesture.Position.Y);
					
					foreach (var item in ButtonItems) 
					{
						// A hit first opens the purchase screen if the level needs one, then the
						// more-stars screen if its world is locked, and only otherwise starts an
						// unlocked level.
						if(item.OnClick(gesture.Position))
						{
							GlobalStuff.Audio.PlaySoundEffect("Accept"); 
							
                            if(GlobalStuff.GameCore.ShouldAddPurchaseScreen(item.Level))
                            {
                                ScreenManager.AddScreen(new PurchaseScreen(), ControllingPlayer);
                            }
							else if (GlobalStuff.GameCore.WorldLocked(item.Level))
							{
								ScreenManager.AddScreen(new CollectMoreStarsScreen(), ControllingPlayer);
							}
							else
							if(!item.IsLocked)
							{
								this.ShowInterstitial("LEVELSELECTIONMENU");
								// Shows an interstitial, then loads gameplay with the button's
								// level data and number.
								LoadingScreen.Load(ScreenManager, true,ControllingPlayer,new GameplayScreen(item.LevelToLoad,item.Level));
							}
						}
					}
					// Arrows are tested after the buttons; continue moves to the next gesture so
					// one tap cannot also hit Right.
					if(Left.Available)
					if(GetMenuEntryHitBounds(Left).Contains(pos))
					{
						Left.OnSelectEntry(PlayerIndex.One);
						continue;
					}
					
					if(Right.Available)
					if(GetMenuEntryHitBounds(Right).Contains(pos))
					{
						Right.OnSelectEntry(PlayerIndex.One);
					}
					
				}
				else if(gesture.GestureType == GestureType.Hold)
				{
					// Holding freezes the view: no easing, no velocity.
					Move = false;
					Velocity = Vector2.Zero;
				}
				else if(gesture.GestureType == GestureType.FreeDrag)
				{
					Move = false;
					// Position moves opposite the finger; Update and Draw clamp it.
					Position.X -= gesture.Delta.X;
				}
				else if(gesture.GestureType == GestureType.Flick)
				{
					flicked = true;
					// A leftward flick (negative X) advances a page, a rightward one goes back;
					// each step stops at either end.
					if(gesture.Delta.X < 0f)
					{
						NextPage();
					}
					else
					{
						PreviousPage();
					}
				}
			}
			
			// The base class handles MenuEntries, including the back entry.
			base.HandleInput(input);
		}
		#endregion
	}
}
