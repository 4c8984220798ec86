/*
 * Collects one frame's draw calls. Sprites are only counted here, and EnqueueSprite hands out
 * consecutive indices from 0, while text calls are stored whole in a list. queueSort orders the
 * shared sprite array held by DrawSpriteCallManager by depth, and Clear resets both queues for the
 * next frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class DrawQueue
{
	public int									spriteCount;
	public List<DrawStringCall>	stringQueue=new List<DrawStringCall>();
	
	public DrawQueue()
	{
		Debug.Log("DRAW QUEUE creata");
	}
	
	public void Clear()
	{
		spriteCount=0;
		stringQueue.Clear();
	}
	
	public int EnqueueSprite()
	{
		spriteCount++;
		return spriteCount-1;
	}
	
	/// <summary>
	/// Quicksort over the inclusive range left..right of DrawSpriteCallManager's array, ascending
	/// by depth, partitioning around the middle element's depth. Both bounds must be valid indices,
	/// for example queueSort(0, count-1).
	/// </summary>
	public void queueSort(int left, int right) {
        int i = left;
        int j = right;
        float pivot = DrawSpriteCallManager.Self.drawSpriteCallPool[(left + right)/2].depth;
       
        while (i <= j) {
            while (DrawSpriteCallManager.Self.drawSpriteCallPool[i].depth < pivot)  {
                i++;
            }
      
            while (DrawSpriteCallManager.Self.drawSpriteCallPool[j].depth > pivot)  {
                j--;
            }
           
            if (i <= j) {
                DrawSpriteCall tmp;
				tmp=DrawSpriteCallManager.Self.drawSpriteCallPool[i];
				DrawSpriteCallManager.Self.drawSpriteCallPool[i]= DrawSpriteCallManager.Self.drawSpriteCallPool[j];
				DrawSpriteCallManager.Self.drawSpriteCallPool[j]=tmp;
       
                i++;
                j--;
            }
        }
       
        if (left < j)  {
            queueSort(left, j);
        }
       
        if (i < right)  {
            queueSort(i, right);
        }
    	
	}
	
	public int EnqueueString(DrawStringCall drawStringCall)
	{
		stringQueue.Add(drawStringCall);
		return stringQueue.Count-1;
	}
}
