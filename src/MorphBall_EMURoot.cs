/*
 * A Unity component that hosts an XNA-style game core. Start sets up services, the draw queue and
 * the core. Each Update clears the previous frame's recorded draws and ticks the core, which
 * refills them. OnPostRender replays the recorded sprite calls as textured GL quads, and OnGUI
 * draws the queued strings. Update also keeps a frames-per-second average, shown when debug is on,
 * and reads the viewport size that both drawing passes use for culling.
 */
using UnityEngine;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Microsoft.Xna.Framework.Input.Touch;
using GameStateManagement;


using Rectangle = Microsoft.Xna.Framework.Rectangle;
using Color = Microsoft.Xna.Framework.Graphics.Color;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Quaternion = UnityEngine.Quaternion;

public class MorphBall_EMURoot : MonoBehaviour
{

    public bool debug;
    public GUIText myLabel;
    public float updateInterval = 0.5F;
    public Font guiFont;
    public Material guiMaterial;
    GameStateManagement.GameCore GAMECORE;
    DrawQueue drawQueue;
    /// <summary>
    /// accum, frames and timeleft hold the running FPS interval; fps keeps the average of the last
    /// completed interval.
    /// </summary>
    float accum = 0;
    int frames = 0;
    float timeleft;
    float fps;
    int spriteDrawCallsDebug;

    float ViewPortWidth;
    float ViewPortHeight;

    bool dirty;
    bool fontOK = false;

    /// <summary>
    /// The colour and texture last set on guiMaterial. Each sprite is compared against them, so the
    /// material changes only when needed.
    /// </summary>
    Color oldMyColor;
    Color myColor;

    UnityEngine.Texture2D oldTexture2D;
	
	bool bgLoaderPending = true;
	
    // Use this for initialization
    void Start()
    {
		bgLoaderPending = true;
		
        // Initialises the interstitial service and caches interstitials for two named locations
        // before the core starts.
        ChartBoostAndroid.init(GameOptions.Self.currentChartBoostAppID, GameOptions.Self.currentchartBoostAppSignature);
        ChartBoostAndroid.cacheInterstitial("MAINMENU");
        ChartBoostAndroid.cacheInterstitial("LEVELSELECTIONMENU");

        Application.runInBackground = true;

        LuaManager.getGameLua();
        LuaManager.preloadScripts();

        CatalogManager.loadCurrentLanguageCatalog();
		


        Debug.Log(CatalogManager.Self["MENU_START"]);

        drawQueue = new DrawQueue();

		// The core is given the same draw queue whose stringQueue OnGUI renders.
		GAMECORE = new GameCore(drawQueue);
        GAMECORE.Begin();
        timeleft = updateInterval;		
		
		FacebookMB.init();
		
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
    }

    // Update is called once per frame
    void Update()
    {
        drawQueue.Clear();
        DrawSpriteCallManager.Self.Clear();

        float frameTime = Time.deltaTime;
        // Game time per tick is capped at 0.05 seconds, so a 0.2 second hitch advances the game by
        // only 0.05. The FPS count below still uses the raw frame time.
        if (frameTime > 0.05f )
        {
            frameTime = 0.05f;
        }
		GAMECORE.Tick(frameTime);

        timeleft -= Time.deltaTime;
        // Each frame adds its instantaneous rate. With 1/60 second frames and a time scale of 1, a
        // 0.5 second interval sums 30 frames of 60 to 1800, and 1800 / 30 gives 60.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - compute fps and start new interval
        if (timeleft <= 0.0)
        {
            fps = accum / frames;
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }

        ViewPortWidth = ZoomScreenManager.Self.screenWH.x;
        ViewPortHeight = ZoomScreenManager.Self.screenWH.y;
		
		// The loading object is removed once, on the first Update, after the core's first tick.
		if(bgLoaderPending)
		{
			GameObject bgLoader = GameObject.Find("BGLoader");		
		
			if(bgLoader != null)
				Destroy(bgLoader);
			
			bgLoaderPending = false;
		}
    }

    void OnPostRender()
    {
        // The pixel projection puts the origin at the bottom left, which is why DrawQuad flips Y.
        GL.LoadPixelMatrix(0, ViewPortWidth, 0, ViewPortHeight);


        spriteDrawCallsDebug = 0;
        // Other rendering may leave another pass active between frames, so the first sprite of
        // each frame sets the pass again.
        oldTexture2D = null;
       
        
        for (int i = 0; i < DrawSpriteCallManager.Self.lastUsed; i++)
        {
            DrawSpriteCall d = DrawSpriteCallManager.Self.drawSpriteCallPool[i];
            
            float posX = d.position.X;
            float posY = d.position.Y;

            posX -= d.origin.X;
            posY -= d.origin.Y;
            float ww = d.tW;
            float hh = d.tH;

            Rect s = new Rect(0, 0, 1, 1);
            if (!d.rectNull)
            {
               
               
                // The source rectangle is normalised to texture coordinates: X 32 and width 64 on
                // a texture 128 wide give u 0.25 and width 0.5. Without a source rectangle, the
                // whole texture from 0 to 1 is used.
                s.x = d.source.X / ww;
                s.y = d.source.Y / hh;
                s.width = d.source.Width / ww;
                s.height = d.source.Height / hh;
            }

            // Destination size is the sprite size times the used fraction of the texture, and the
            // translation part of the call's matrix shifts the position.
            Rect v = new Rect(posX + d.matrix.M41, posY + d.matrix.M42, d.size.X * s.width, d.size.Y * s.height);

            


            
            // Rotated sprites are always drawn; the others are drawn only when the destination
            // rectangle overlaps the viewport on both axes.
            if (d.rotation != 0 || !(!(v.x < ViewPortWidth && v.x + v.width > 0) || !(v.y < ViewPortHeight && v.y + v.height > 0)))
            {
                dirty = false;
                if (d.color != oldMyColor)
                {
                    UnityEngine.Color myUnityColor = new UnityEngine.Color32(d.color.R, d.color.G, d.color.B, d.color.A);
                    oldMyColor = d.color;
                    guiMaterial.SetColor("_Color", myUnityColor);
                    dirty = true;
                }

                if (d.texture2D.UnityTexture != oldTexture2D)
                {
                    oldTexture2D = d.texture2D.UnityTexture;
                    guiMaterial.SetTexture("_MainTex", d.texture2D.UnityTexture);
                    dirty = true;
                }

                // SetPass applies a new colour or texture. When neither changed, the pass set for
                // the previous sprite still holds.
                if (dirty) guiMaterial.SetPass(0);

                DrawQuad(v, s, new Vector2(d.origin.X, d.origin.Y), d.rotation * Mathf.Rad2Deg, new Vector3(d.scale.X, d.scale.Y, 1));
                spriteDrawCallsDebug++;
            }

        }

        GAMECORE.gamecore_screenManager.spriteBatch.depthBaseReset();
    }

    void DrawQuad(Rect _destRect, Rect _sourceRect, Vector2 _offset, float _rotation, Vector3 _scale)
    {
        float x = _destRect.x;
        float y = _destRect.y;

        float u = _sourceRect.x;
        float v = _sourceRect.y;
        float vHeight = _sourceRect.height;
        float uWidth = _sourceRect.width;

        float quadHeight = _destRect.height;
        float quadWidth = _destRect.width;

        float posX = x + _offset.x;
        // The pivot position is flipped from top-down screen Y to bottom-up GL Y.
        float posY = ViewPortHeight - (y + _offset.y);



        // GL's y runs up, so the quad hangs down from the origin: its top edge is origin.y above.
        x = -_offset.x;
        y = _offset.y - quadHeight;

        Quaternion quat = new Quaternion(0, 0, 0, 1);
        if (_rotation != 0)
        {
            // The angle is negated because flipping Y reverses the direction of rotation.
            quat = Quaternion.AngleAxis(-_rotation, new Vector3(0, 0, 1));
        }



        // MultMatrix compounds onto the current matrix, so the matrix is pushed before this
        // quad's transform and popped after the quad.
        GL.PushMatrix();
        // Translate to the pivot, then rotate and scale, so both act around the sprite's origin.
        GL.MultMatrix(Matrix4x4.TRS(new Vector3(posX, posY, 0), quat, _scale));


        GL.Begin(GL.QUADS);

        GL.TexCoord2(u, v); GL.Vertex3(x, y, 0);


        GL.TexCoord2(u, v + vHeight); GL.Vertex3(x, y + quadHeight, 0);


        GL.TexCoord2(u + uWidth, v + vHeight); GL.Vertex3(x + quadWidth, y + quadHeight, 0);


        GL.TexCoord2(u + uWidth, v); GL.Vertex3(x + quadWidth, y, 0);


        GL.End();
        GL.PopMatrix();
    }

    void OnGUI()
    {
        

        // The skin font is assigned on the first OnGUI call only.
        if (!fontOK)
        {
            GUI.skin.font = guiFont;

            fontOK = true;
        }

        if (debug)
        {
            GUILayout.Label(string.Format("{0} fps, {1} sprite draw calls", fps, spriteDrawCallsDebug));
        }
        // OnGUI also runs for layout and input events; strings are drawn only on Repaint, so they
        // are not drawn for every event.
        if (Event.current.type != EventType.Repaint) return;


        for (int i = 0; i < drawQueue.stringQueue.Count; i++)
        {
            DrawStringCall s = drawQueue.stringQueue[i];
            GUI.color = new UnityEngine.Color(s.color.X, s.color.Y, s.color.Z, s.color.W);
            Vector2 tSize = GUI.skin.label.CalcSize(new GUIContent(s.str));

            float zoomAmount = ZoomScreenManager.Self.zoom;

            // Position and offset are divided by the current zoom before placement.
            Rect r = new Rect((s.position.X + s.offset.X) / zoomAmount, (s.position.Y + s.offset.Y) / zoomAmount, tSize.x + (s.offset.X / zoomAmount), tSize.y + (s.offset.Y / zoomAmount));

            if (r.x < ViewPortWidth && r.x + ViewPortWidth > 0 && r.y < ViewPortHeight && r.y + ViewPortHeight > 0)
                GUI.Label(r, s.str);

        }
    }
}
