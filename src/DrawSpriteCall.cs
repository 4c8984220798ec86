/*
 * Holds the data for one sprite draw: texture, placement, source rectangle, tint, transform and
 * depth. The empty constructor makes blank objects that DrawSpriteCallManager fills in place; the
 * full constructor copies its arguments and derives size and depth.
 */
using UnityEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Color = Microsoft.Xna.Framework.Graphics.Color;
using Texture2D = Microsoft.Xna.Framework.Graphics.Texture2D;

public class DrawSpriteCall{
	
	public Texture2D	texture2D;
	public Vector2		position;
	public Rectangle	source;
	public Color		color;
    public float		rotation;
    public Vector2		scale;
    public Vector2		origin;
    public SpriteEffects spriteEffects;
	public Vector2		size;
	public Matrix		matrix;
	public float		depth;
	public int			tW;
	public int			tH;
	public bool			rectNull;
	
    public DrawSpriteCall()
	{
		
	}
	
	public DrawSpriteCall(Texture2D texture2D, Vector2 position, Rectangle source, 
		Color color, Vector2 origin, SpriteEffects spriteEffects, float _depth, 
		float _rotation, Vector2 _scale, Matrix _matrix, Vector2 size, bool _rectNull)
	{
		this.texture2D=texture2D;
		this.position=position;
		tW=texture2D.Width;
		tH=texture2D.Height;
		// A zero size means the texture's own size, so a 64x32 texture gives a size of (64, 32).
		if(size==Vector2.Zero)
			this.size=new Vector2(texture2D.Width, texture2D.Height);
		else
			this.size=size;
		this.source=source;
		this.color=color;
		this.origin=origin;
		this.spriteEffects=spriteEffects;
		// Depth is stored with SpriteBatch.depthBase already added, so the value compared when
		// sorting includes that base.
		depth=_depth+SpriteBatch.depthBase;
		rotation=_rotation;
		scale=_scale;
		matrix=_matrix;
		rectNull=_rectNull;
		
		if(_rectNull && this.source!=Rectangle.Empty)
		{
			Debug.Log(this.texture2D.ToString());
		}
	}
}
