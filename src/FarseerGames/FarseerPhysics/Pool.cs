/*
 * Keeps spare instances of T on a stack so they can be reused instead of reallocated. The sized
 * constructor fills the stack up front, Fetch pops a spare, and Insert pushes an item back for
 * later reuse.
 */
using System;
using System.Collections.Generic;

namespace FarseerGames.FarseerPhysics
{
    /// <summary>
    /// Object pool
    /// </summary>
    public class Pool<T> : Stack<T>
        where T : new()
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Pool<T>"/> class.
        /// </summary>
        public Pool()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pool<T>"/> class.
        /// </summary>
        /// <param name="size">The size.</param>
        public Pool(int size)
            : base()
        {
            for (int i = 0; i < size; ++i)
            {
                Push(new T());
            }
        }

        /// <summary>
        /// Fetches this instance.
        /// </summary>
        public T Fetch()
        {
            if (Count > 0)
            {
                return Pop();
            }

            // An empty pool never fails. It falls back to allocating, so callers need not check
            // Count first.
            return new T();
        }

        /// <summary>
        /// Inserts the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Insert(T item)
        {
            base.Push(item);
        }
    }
}
