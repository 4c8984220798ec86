using System;
using System.Collections.Generic;
using UnityEngine;


namespace Microsoft.Xna.Framework.Input.Touch
{
    /// <summary>
    /// Minimal touch collection. Count and the indexer read live Unity input. Most IList members
    /// throw, and enumeration always yields nothing.
    /// </summary>
    public struct TouchCollection : System.Collections.IEnumerable, System.Collections.Generic.IList<TouchLocation>, System.Collections.Generic.ICollection<TouchLocation>, System.Collections.Generic.IEnumerable<TouchLocation>
    {
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            throw new NotImplementedException();
        }



        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <returns>
        /// The element at the specified index.
        /// </returns>
        /// <param name="index">The zero-based index of the element to get or set.</param>
        public TouchLocation this[int index] { get { return new TouchLocation(index); } set { throw new NotImplementedException(); } }
        //
        // Summary:
        //     Gets the number of elements contained in this collection.
        //
        // Returns:
        //     The number of elements contained in this collection.
        public int Count { get { return UnityEngine.Input.touchCount + (UnityEngine.Input.GetMouseButton(0) == true ? 1 : 0); } }
        //
        // Summary:
        //     Gets a value indicating whether this collection is read-only.
        //
        // Returns:
        //     true if collection is read-only; otherwise, false.
        public bool IsReadOnly { get { throw new NotImplementedException(); } }
        //
        // Summary:
        //     Determines the index of a specific element in the collection.
        //
        // Parameters:
        //   item:
        //     The object to locate in the collection.
        //
        // Returns:
        //     The index of item if found in this collection; otherwise, -1.
        public int IndexOf(TouchLocation item)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, TouchLocation item)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        public void Add(TouchLocation item)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public bool Contains(TouchLocation item)
        {
            throw new NotImplementedException();
        }

        public void CopyTo(TouchLocation[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        public bool Remove(TouchLocation item)
        {
            throw new NotImplementedException();
        }

        public System.Collections.Generic.IEnumerator<TouchLocation> GetEnumerator()
        {
            // Always empty, so foreach over the collection never visits a touch. Use Count and the
            // indexer instead.
            return new TouchCollectionEnum(new TouchLocation[0]);
        }
    }


    public class TouchCollectionEnum : System.IDisposable, System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<TouchLocation>
    {
        public TouchLocation[] _touches;

        public TouchCollectionEnum(TouchLocation[] list)
        {

            _touches = list;
        }

        // Enumerators are positioned before the first element
        // until the first MoveNext() call.
        int position = -1;

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public bool MoveNext()
        {
            position++;
            return (position < _touches.Length);

        }

        public void Reset()
        {
            position = -1;
        }

        /// <summary>
        /// An out-of-range position, before MoveNext or past the end, surfaces as
        /// InvalidOperationException, as the IEnumerator contract expects.
        /// </summary>
        public TouchLocation Current
        {
            get
            {
                try
                {
                    return _touches[position];
                }
                catch (IndexOutOfRangeException)
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public void Dispose()
        {
        }
    }



    public class TouchPanel
    {


        /// <summary>
        /// Returns a fresh view each call. It holds no snapshot, so values reflect input at the
        /// moment they are read.
        /// </summary>
        internal static TouchCollection GetState()
        {
            return new TouchCollection();
        }

        public static int DisplayHeight { get; set; }

        //
        // Summary:
        //     Gets or sets of the physical orientation of the touch panel display.
        //
        // Returns:
        //     The physical orientation of the touch panel display.
        public static DisplayOrientation DisplayOrientation { get; set; }

        //
        // Summary:
        //     Gets or sets the physical width of the touch panel display.
        //
        // Returns:
        //     The physical width of the touch panel display.
        public static int DisplayWidth { get; set; }

        //
        // Summary:
        //     Gets or sets the types of gestures to be recognized by the touch panel.
        //
        // Returns:
        //     The types of gestures to be recognized by the touch panel.
        public static GestureType EnabledGestures { get; set; }

        //
        // Summary:
        //     Gets whether there is new touch panel gesture information to read.
        //
        // Returns:
        //     true if there is new touch panel gesture information to read; otherwise, false.
        public static bool IsGestureAvailable { get { return GesturesTracker.Self.gestureAvailable(); } }



        public static IntPtr WindowHandle { get; set; }

        //
        // Summary:
        //     Returns the capabilities of this device.
        //
        // Returns:
        //     The capabilities of this device.
        public static TouchPanelCapabilities GetCapabilities()
        {
            Debug.Log("TouchPanel.TouchPanelCapabilities");
            return new TouchPanelCapabilities() { IsConnected = true, MaximumTouchCount = 4 };
        }




        //
        // Summary:
        //     Reads the next available touch panel gesture.
        //
        // Returns:
        //     Returns the next available touch panel gesture.
        public static GestureSample ReadGesture()
        {
            return GesturesTracker.Self.getGesture();

        }


    }
}
