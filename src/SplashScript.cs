/*
 * Shows a full-screen logo on start. It sizes the GUI texture with EvilLib.fitScreenOut and
 * centres it, fades its alpha through a linear easing with a half-grey tint, and loads the scene
 * named SCENE when the easing completes.
 */
using UnityEngine;

public class SplashScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		guiTexture.color = Color.black;
		Vector2 mysize = EvilLib.fitScreenOut((int)guiTexture.pixelInset.width,(int)guiTexture.pixelInset.height,1);
		guiTexture.color = Color.white;
		guiTexture.pixelInset = new Rect(-mysize.x/2,-mysize.y/2,mysize.x,mysize.y);
		
		Easing.easeFloat(0f,0.5f,1.5f,EasingType.Linear).setOnEasingProgressFloat(delegate(Easing es,float val)
		{
			guiTexture.color = new Color(0.5f,0.5f,0.5f,val);
		}).setOnEasingComplete(delegate()
		{
			Application.LoadLevel("SCENE");
		});
		
	}
		
	
	
	// Update is called once per frame
	void Update () {
	}
}
