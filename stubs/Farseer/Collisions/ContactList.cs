/*
 * Small replacement of the physics library's ContactList (2.x API): the contacts of one touching
 * pair in one step, filled by the simulator from Aether.Physics2D's contact manifold (one or two
 * points).
 */
using System.Collections.Generic;

namespace FarseerGames.FarseerPhysics.Collisions
{
    public class ContactList : List<Contact>
    {
        public ContactList(int capacity)
            : base(capacity)
        {
        }
    }
}
