/*
 * Marker interfaces of the component model: GameComponent and DrawableGameComponent carry the
 * members themselves and nothing calls through these.
 */
namespace Microsoft.Xna.Framework
{
    public interface IGameComponent
    {
    }

    public interface IUpdateable
    {
    }

    public interface IDrawable
    {
    }
}
