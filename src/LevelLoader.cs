/*
 * Builds a case-insensitive lookup of the assigned level text assets at Start, and returns a
 * level's text by name through a lazily found scene instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LevelLoader : MonoBehaviour {
	
	protected static LevelLoader _self;
	
	protected Dictionary<string, TextAsset> _levels = new Dictionary<string, TextAsset>();
	
	public TextAsset[] levels;
	
	public static LevelLoader Self {
		
		get {
			
			if(_self == null)
				_self = FindObjectOfType(typeof(LevelLoader)) as LevelLoader;
			
			return _self;
		}
	}
	
	// Use this for initialization
	void Start () {
		
		for(int i = 0; i < levels.Length; i++)
			_levels[levels[i].name.ToLower()] = levels[i];
	}
	
	public string getLevel(string name){
		Debug.Log(name);
		// Throws KeyNotFoundException for an unknown name, or when called before Start has filled
		// the map.
		return _levels[name.ToLower()].text;
	}
	
}
