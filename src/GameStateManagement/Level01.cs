/*
 * A level that loads the "lvl_1" data, names itself "Level" plus its id, enables UseContainer, and
 * otherwise behaves as BaseLevel.
 */
using Microsoft.Xna.Framework;

namespace GameStateManagement
{
    public class Level01 : BaseLevel
    {
        public Level01(int id) : base(id)
        {
            LevelPath = "lvl_1";
            Name = "Level" + id;
            UseContainer = true;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
    }
}
