/*
 * Holds the arguments of one text draw request exactly as passed to its constructor, for
 * DrawQueue.EnqueueString to store until the queue is cleared. Unlike sprite calls, its layer is
 * kept without any depth base added.
 */
using UnityEngine;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Vector4 = Microsoft.Xna.Framework.Vector4;


public class DrawStringCall
{
	public SpriteFont	font;
	public string		str;
	public Vector2		position;
	public Vector4		color;
	public float		rotation;
	public Vector2 		offset;
	public float		scale;
	public SpriteEffects spriteEffects;
	public float		layer;
	
	public DrawStringCall(SpriteFont _font, string _str,Vector2 _position,Vector4 _color,float _rotation,Vector2 _offset,float _scale,SpriteEffects _spriteEffects,float _layer)
	{
		font=_font;
		str=_str;
		position=_position;
		color=_color;
		rotation=_rotation;
		offset=_offset;
		scale=_scale;
		spriteEffects=_spriteEffects;
		layer=_layer;
		
	}
}
