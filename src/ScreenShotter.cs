using UnityEngine;
using System;

/*!
    @file	ScreenShotter.cs
    @brief	a quick screen shotter script for taking in game screen shots
    
    this is just a quick and dirty way to take in game screen shots while in standalone

*/

public class ScreenShotter : MonoBehaviour
{
	
	/*!
		@brief	key setting; the screen shot is triggered with this key
	*/
	public	KeyCode	key;
	
	/*!
		@brief	super size setting to use incase you want larger screenshots
	*/
	public	int	superSize;
    // Update is called once per frame
    void Update()
    {
		// A superSize of 0 is replaced by 1, so the capture is never requested at a zero factor.
		if (superSize == 0)
			superSize = 1;
		
        if (Input.GetKeyDown(key))
        {
            // Slashes and colons in the date are replaced because they are not allowed in file
            // names.
            Application.CaptureScreenshot("SyderArcade_" + DateTime.Now.ToString().Replace("/","_").Replace(":","_") + ".png", superSize);
        }

    }
}
