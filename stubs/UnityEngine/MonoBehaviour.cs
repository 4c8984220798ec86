// Plain stand-in of the Unity engine (not the engine): base of the game's scripts.
namespace UnityEngine
{
    /// <summary>
    /// Base of the game's scripts. It declares no message methods: Engine finds Awake, Start,
    /// Update, OnPostRender and OnGUI by name on the script's own class.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
    }
}
