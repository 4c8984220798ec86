/*
 * Holds the build, ad, script, language and debug settings for one scene object, reached through
 * the lazily found Self. On Awake it picks the ad app ID and signature and resolves the language
 * prefix.
 */
using UnityEngine;

public class GameOptions : MonoBehaviour {
	
	public string _____BUILDOPTIONS_____;
	public bool isPremiumVersion;
	public bool unlockAllLevels;
	public bool bypassTargetFramerate;
	public bool facebookON;
	public bool mailButtonON;

	public string _____CHARTBOOST_____;
	public string androidChartBoostAppID;
	public string androidChartBoostAppSignature;
	public string iosChartBoostAppID;
	public string iosChartBoostAppSignature;
	
	public bool _____LUA__________;
	//LightWeightLuaScriptManager options
	public string gameStartupScriptsFolder;
	public string[] scriptsFolersToPreload;
	
	public string _____CATALOGS_____;
	public bool useSystemLanguage;
	public SystemLanguage gameLanguage;
	public string currentLanguagePrefix;
	
	public bool _____FACEBOOK_____;
	public string facebookAppID;
	public string facebookAppSecret;
	
	public string _____DEBUG_____;
	public bool isTrialVersion;
	public bool showInterstitials;
	public bool isPurchased;
	
	public string currentChartBoostAppID;
	public string currentchartBoostAppSignature;
	
	protected static GameOptions _self;
	
	public static GameOptions Self
	{
		get
		{
			// The search runs only until an instance is found. If none exists, it yields null and
			// the search repeats on every access.
			if(_self==null)
			{
				_self=GameObject.FindObjectOfType(typeof(GameOptions)) as GameOptions;
				
			}
			return _self;
		}
	}
	
	void Awake()
	{
		// The Android values are always chosen, whatever the platform.
		currentChartBoostAppID=androidChartBoostAppID;
		currentchartBoostAppSignature=androidChartBoostAppSignature;
		
		if(useSystemLanguage)
		{
			gameLanguage=Application.systemLanguage;
		}
		
		// Only the six listed languages keep their own name as the prefix; any other falls back to
		// English, so Japanese gives "English".
		switch(gameLanguage)
		{
			case SystemLanguage.English:
			case SystemLanguage.French:
			case SystemLanguage.German:
			case SystemLanguage.Italian:
			case SystemLanguage.Portuguese:
			case SystemLanguage.Spanish:
				currentLanguagePrefix=gameLanguage.ToString();
			break;
			default:
				currentLanguagePrefix="English";
			break;
		}
	}
	// Use this for initialization
	void Start () {
	
	}
}
