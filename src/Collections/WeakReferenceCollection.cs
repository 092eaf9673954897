/*
 * Holds objects through weak references, so the collection alone does not keep them alive, and
 * drops entries whose targets were collected whenever it is enumerated. Add, Clear, Remove and
 * GetEnumerator lock the inner list and change count inside that lock so it follows the list
 * length. Contains and CopyTo go through GetEnumerator, so they scan a copy of the live targets
 * rather than the shared list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace FendaVia.Renrivan.Collections
{
    public class WeakReferenceCollection<T> : ICollection<T>
        where T : class
    {
        /// <summary>
        /// Also the lock object for Add, Clear, Remove and GetEnumerator.
        /// </summary>
        private readonly List<WeakReference<T>> items;
        /// <summary>
        /// Counts stored references, including ones whose targets were already collected, until an
        /// enumeration prunes them.
        /// </summary>
        private int count;

        public WeakReferenceCollection()
        {
            items = new List<WeakReference<T>>();
        }

        public int Count
        {
            get { return count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            lock (items)
            {
                items.Add(new WeakReference<T>(item));
                count++;
            }
        }

        public void Clear()
        {
            lock (items)
            {
                items.Clear();
                count = 0;
            }
        }

        public bool Contains(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Enumerating here also prunes dead entries as a side effect.
            foreach (var element in this)
            {
                if (object.Equals(item, element))
                {
                    return true;
                }
            }

            return false;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            foreach (var element in this)
            {
                array[arrayIndex] = element;
                arrayIndex++;
            }
        }

        public bool Remove(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            int index = 0;
            lock (items)
            {
                foreach (var reference in items)
                {
                    T value;
                    // A dead reference is skipped, not removed. Returning right after RemoveAt
                    // means the foreach never advances over the changed list.
                    if (reference.TryGetTarget(out value) && object.Equals(value, item))
                    {
                        items.RemoveAt(index);
                        count--;
                        return true;
                    }

                    index++;
                }
            }

            return false;
        }

        public IEnumerator<T> GetEnumerator()
        {
            List<T> result;

            lock (items)
            {
                // The copy holds strong references, so these targets stay alive while the caller
                // enumerates.
                result = new List<T>(items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    T value;
                    if (!items[i].TryGetTarget(out value))
                    {
                        // Stepping i back makes the element that shifted into slot i get checked
                        // next. With [a, dead, b], i=1 is removed, i drops to 0, and the loop then
                        // reads b at 1.
                        items.RemoveAt(i);
                        count--;
                        i--;
                        continue;
                    }

                    result.Add(value);
                }
            }

            return result.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
