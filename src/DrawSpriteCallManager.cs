/*
 * Keeps an array of reusable sprite draw records, doubled when full, and hands them out in order.
 * GetANewDrawSpriteCall overwrites the slot at lastUsed and advances it, GetDrawSpriteCallByID
 * reads a slot back, and Clear rewinds to slot 0 so the next frame reuses the same objects.
 * maxPoolSize records the highest count reached. The last constructed instance is published
 * through Self.
 */
using UnityEngine;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Color = Microsoft.Xna.Framework.Graphics.Color;
using Texture2D = Microsoft.Xna.Framework.Graphics.Texture2D;

public class DrawSpriteCallManager : MonoBehaviour {
	
	public static DrawSpriteCallManager Self;
	
	public bool _____DEBUG_____;
	public int maxPoolSize;
	
	public DrawSpriteCall[] drawSpriteCallPool;
	public int poolSize=1024;
	public int lastUsed;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public DrawSpriteCallManager()
	{
		// This runs in the constructor, after field initializers, so the array length is
		// poolSize's initial value of 1024.
		drawSpriteCallPool=new DrawSpriteCall[poolSize];
		
		for(int i=0; i< poolSize;i++)
		{
			drawSpriteCallPool[i]=new DrawSpriteCall();
		}
		
		Self=this;
	}
	
	public void GetANewDrawSpriteCall(ref Texture2D texture2D, int _tw, int _th, Vector2 position,Rectangle source, Color _color, Vector2 origin, SpriteEffects spriteEffects, float _depth, float _rotation, Vector2 _scale, Matrix _matrix, Vector2 size, bool _rectNull )
	{
		if(lastUsed==drawSpriteCallPool.Length)
		{
			System.Array.Resize(ref drawSpriteCallPool, lastUsed*2);
			for(int i=lastUsed; i<drawSpriteCallPool.Length; i++)
				drawSpriteCallPool[i]=new DrawSpriteCall();
		}
		
		drawSpriteCallPool[lastUsed].texture2D=texture2D;
		drawSpriteCallPool[lastUsed].position=position;
		
		drawSpriteCallPool[lastUsed].tW=_tw;
		drawSpriteCallPool[lastUsed].tH=_th;
		
		// Only X is tested: a zero width means the passed texture size _tw by _th is used.
		if(size.X==0)
			drawSpriteCallPool[lastUsed].size=new Vector2(_tw, _th);
		else
			drawSpriteCallPool[lastUsed].size=size;
		
		drawSpriteCallPool[lastUsed].source=source;
		drawSpriteCallPool[lastUsed].color=_color;
		drawSpriteCallPool[lastUsed].origin=origin;
		drawSpriteCallPool[lastUsed].spriteEffects=spriteEffects;
		
		drawSpriteCallPool[lastUsed].depth=_depth+SpriteBatch.depthBase;
		drawSpriteCallPool[lastUsed].rotation=_rotation;
		drawSpriteCallPool[lastUsed].scale=_scale;
		drawSpriteCallPool[lastUsed].matrix=_matrix;
		
		drawSpriteCallPool[lastUsed].rectNull=_rectNull;
		
		lastUsed++;
		if(lastUsed>maxPoolSize)
			maxPoolSize=lastUsed;
	}
	
	public DrawSpriteCall GetDrawSpriteCallByID(int _id)
	{
		return drawSpriteCallPool[_id];	
	}
	
	public void Clear()
	{
		lastUsed=0;
	}
}
