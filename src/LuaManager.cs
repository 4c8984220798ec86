/*
 * Runs the game's Lua scripts with MoonSharp. getGameLua makes the one Lua state, in which the
 * global CatalogManager stands for the C# class, so a script writes CatalogManager.Self["KEY"] =
 * "text". preloadScripts loads, from every folder in GameOptions.scriptsFolersToPreload, the
 * scripts the game runs (Resources has no folder listing, so each folder is asked for the known
 * script names), each into a table of its own that still sees the globals, so two scripts may
 * define functions with the same name. executePreloadedScript calls one function of one of them
 * by the script's path, e.g. ("Lua/Localization", "English").
 */
using System.Collections.Generic;
using MoonSharp.Interpreter;
using UnityEngine;

public static class LuaManager
{
    /// <summary>
    /// The names of the scripts the game runs, looked for in every preloaded folder.
    /// </summary>
    static readonly string[] scriptNames = { "Localization" };

    static Script gameLua;

    /// <summary>
    /// Each preloaded script's own table of functions, by its path (folder/name).
    /// </summary>
    static Dictionary<string, Table> preloaded = new Dictionary<string, Table>();

    /// <summary>
    /// The game's Lua state, made on the first call.
    /// </summary>
    public static Script getGameLua()
    {
        if (gameLua == null)
        {
            UserData.RegisterType<CatalogManager>();
            gameLua = new Script();
            gameLua.Globals["CatalogManager"] = UserData.CreateStatic<CatalogManager>();
        }
        return gameLua;
    }

    /// <summary>
    /// Loads and runs (so defines the functions of) every known script found in the folders to
    /// preload; loading again replaces what was loaded before.
    /// </summary>
    public static void preloadScripts()
    {
        Script lua = getGameLua();
        foreach (string folder in GameOptions.Self.scriptsFolersToPreload)
        {
            foreach (string name in scriptNames)
            {
                string path = folder + "/" + name;
                // A missing file comes back as some other asset, not as text.
                TextAsset asset = Resources.Load(path) as TextAsset;
                if (asset == null)
                {
                    continue;
                }

                Table scope = new Table(lua);
                scope.MetaTable = new Table(lua);
                scope.MetaTable["__index"] = lua.Globals;
                lua.DoString(asset.text, scope, path);
                preloaded[path] = scope;
                EvilLogger.log("LuaManager: preloaded " + path);
            }
        }
    }

    /// <summary>
    /// Calls the global function functionName of the preloaded script scriptName. A script that
    /// was not preloaded, or a function it does not define, is logged and nothing runs.
    /// </summary>
    public static void executePreloadedScript(string scriptName, string functionName)
    {
        Table scope;
        if (!preloaded.TryGetValue(scriptName, out scope))
        {
            EvilLogger.log("LuaManager: script " + scriptName + " is not preloaded", LogMode.error);
            return;
        }

        DynValue function = scope.Get(functionName);
        if (function.Type != DataType.Function)
        {
            EvilLogger.log("LuaManager: script " + scriptName + " has no function " + functionName, LogMode.warning);
            return;
        }
        getGameLua().Call(function);
    }
}
