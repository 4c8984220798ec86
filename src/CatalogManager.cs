/*
 * Keeps one process-wide string table that every instance shares: the indexer writes entries and
 * reads them, returning the key itself when no entry exists. loadCurrentLanguageCatalog picks
 * either the system language or the configured game language, and loadCatalog runs the
 * Lua/Localization script first for "all" and then for that language.
 */
using UnityEngine;
using System.Collections.Generic;


public class CatalogManager
{
    protected static CatalogManager _self;

    protected static Dictionary<string,string> _catalog;

    
    // static class link
    public static CatalogManager Self {
        get{
            // Creates an instance on first use; the table is static, so every instance reads the
            // same entries.
            if(_self==null) { _self = new CatalogManager(); }
            return _self;
        }
    }

    
    public static void init()
    {
        if(_catalog==null) {
            _catalog = new Dictionary<string, string>();
        }
    }
        
    public static void loadCurrentLanguageCatalog()
    {
        init();
        if(GameOptions.Self.useSystemLanguage) {
            loadCatalog( Application.systemLanguage.ToString() );
        } else {
            loadCatalog( GameOptions.Self.gameLanguage.ToString() );
        }
    }
 
    public static void loadCatalog(string language)
    {
        init();
        EvilLogger.log("Loading catalogs for: "+language);
        // The shared "all" part runs before the language-specific one.
        LuaManager.executePreloadedScript("Lua/Localization", "all");
        LuaManager.executePreloadedScript("Lua/Localization", language);
    }

    public string this[string key] {
        set{_catalog[key] = value;}
        get{ 
            init();
            // A missing key falls back to its own text, so "menu_start" with no entry returns
            // "menu_start".
            if (_catalog.ContainsKey(key)) {
                return _catalog[key];
            }
            
            return key;
        }   
    }
}
