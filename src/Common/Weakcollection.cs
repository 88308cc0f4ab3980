/*
 * Holds weak references to its items, so the garbage collector can still reclaim them and
 * reclaimed items simply drop out of enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public class WeakCollection<T> : IEnumerable<T> where T : class
    {
        private List<WeakReference<T>> Backend = new List<WeakReference<T>>();

        public IEnumerator<T> GetEnumerator()
        {
            // Enumeration is lazy, so the result reflects which targets are still alive as it is
            // walked.
            return Backend.Select(w =>
           {
               T t;
               if(!w.TryGetTarget(out t))
               {
                   return null;
               }
               return t;
           }

            ).Where(t => t != null).GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(T item)
        {
            // Dead references are pruned only when the list is full; if every target is still
            // alive, Add lets the list grow as usual.
            if (Backend.Capacity == Backend.Count)
            {
                Backend = Backend.Where(w =>
                {
                    T t;
                    return w.TryGetTarget(out t);
                }
                ).ToList();
            }
            Backend.Add(new WeakReference<T>(item));
        }

        public void Remove(T item)
        {
            Backend = Backend.Where(w =>
            {
                T t;
                // Equals on each live target decides the match, so every equal item is removed,
                // and dead references are dropped in the same pass.
                return w.TryGetTarget(out t) && !t.Equals(item);
            }
            ).ToList();
        }

        public void Clear()
        {
            Backend.Clear();
        }

    }
}
