/*
 * Shares a post to Facebook on Android through the Prime31 plugin, moving through login and
 * permission steps as event callbacks. init must run first to hook the plugin's events.
 * loginAndPost stores the post's fields and sets the posting flag, then either logs in with read
 * permission or goes straight to onLogin. reAuth posts if both publish permissions are held, and
 * otherwise requests them; a successful request reaches post through onReAuth. post runs at most
 * once per loginAndPost call because it clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookMB {
	
	protected static string	message	= string.Empty;
	protected static string	link	= string.Empty;
	protected static string	linkName	= string.Empty;
	protected static string	linkToImage	= string.Empty;
	protected static string	caption	= string.Empty;
	
	protected static bool posting=false;
	
	public static void init()
	{
		
		FacebookAndroid.init();
		FacebookManager.sessionOpenedEvent += onLogin;
		FacebookManager.loginFailedEvent += onLoginFailed;
		FacebookManager.reauthorizationSucceededEvent += onReAuth;
		
	}
	
	public static void onLogin() 
	{
		Debug.Log("Calling REAUTH");
		reAuth();
		Debug.Log("Called REAUTH");

	}
	
	public static void reAuth()
	{
		List<object> perms = FacebookAndroid.getSessionPermissions();
		// Both publish permissions must be present. If either is missing, a reauthorization
		// request is made for both.
		if( perms.Contains("publish_actions") && perms.Contains("publish_stream") ) 
		{
			Debug.Log("Calling post from reauth");
			post();
			Debug.Log("Called post from reauth");
			
		}
		else 
		{
			string[] publishPermissions = new string[2];
			publishPermissions[0] = "publish_actions";
			publishPermissions[1] = "publish_stream";
			
			Debug.Log("Calling reauthorizewithpublishpermissions");
			FacebookAndroid.reauthorizeWithPublishPermissions(publishPermissions, FacebookSessionDefaultAudience.FRIENDS); 
			Debug.Log("Called reauthorizewithpublishpermissions");
		}
	}
	
	public static void onLoginFailed(string message) 
	{
		Debug.Log("Login Fail: "+message);
	}
	
	public static void onReAuth() 
	{                                  
		Debug.Log("ReAuth OK");  
		
		post();
	}
	
	public static void post()
	{
		// Ignores login or reauthorization events that arrive when no share was requested.
		if(posting==false)
			return;
		
		posting=false;
		
		// The stored message becomes the post's description field.
		Dictionary<string, string> postParams = new Dictionary<string, string>() {
			{ "link", link },
			{ "name", linkName },
	   		{ "picture", linkToImage },
			{ "caption", caption },
			{ "description", message }
		};
		
		FacebookAndroid.showDialog("stream.publish", postParams);
	}
	
	public static void loginAndPost(string _caption, string _message)
	{
		Debug.Log("LoginAndPost");
		link = "http://www.game-site.example/morphball/morphball_fb_link.html";
		linkToImage = "http://www.game-site.example/Morphball-FB-Icon.png";
		linkName = "MorphBall";
		
		caption = _caption;
		message = _message;
		
		posting=true;	//enable posting
		
		Debug.Log("Check is Session Valid");
		if(!FacebookAndroid.isSessionValid()) 
		{
			Debug.Log("Session not valid, calling loginwithreadpermsissions");
			string[] readPermissions = new string[1] { "user_games_activity" };
			FacebookAndroid.loginWithReadPermissions(readPermissions);
			Debug.Log("OK, called");
		}
		else 
		{
			Debug.Log("session is valid, calling onLogin");
			onLogin();
			Debug.Log("onlogin done");
		}
	}
}
