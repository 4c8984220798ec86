/*
 * When the object wakes, stretches the attached GUI texture to cover the whole screen, centred on
 * the object's position.
 */
using UnityEngine;

public class BGLoader : MonoBehaviour {

	void Awake () {
		GUITexture	myGUITexture	= GetComponent<GUITexture>();
		Rect		pixelInset		= new Rect();
		
		pixelInset.width	=	Screen.width;
		pixelInset.height	=	Screen.height;
		pixelInset.x		=	-Screen.width/2;
		pixelInset.y		=	-Screen.height/2f;
		
		myGUITexture.pixelInset		=	pixelInset;
	}
}
