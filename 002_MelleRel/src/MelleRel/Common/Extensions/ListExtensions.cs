/*
 * Adds items to a list but skips items the list already contains, compared by its Contains
 * equality, or skips null items.
 */
using System.Collections.Generic;

namespace MelleRel.Common.Extensions
{
    static class ListExtensions
    {
        /// <summary>
        /// Duplicates inside itemsToAdd are dropped too, because each added item is visible to
        /// later Contains checks; adding [a, a] to an empty list yields [a].
        /// </summary>
        public static void AddIfNotExisting<T>(this List<T> source, List<T> itemsToAdd)
        {
            foreach (var itemToAdd in itemsToAdd)
            {
                if (!source.Contains(itemToAdd))
                {
                    source.Add(itemToAdd);
                }
            }
        }

        public static void AddIfNotExisting<T>(this List<T> source, T itemToAdd)
        {
            if (!source.Contains(itemToAdd))
            {
                source.Add(itemToAdd);
            }

        }

        /// <summary>
        /// For non-nullable value types the null check always passes.
        /// </summary>
        public static void AddIfNotNull<T>(this List<T> source, T itemToAdd)
        {
            if (itemToAdd != null)
            {
                source.Add(itemToAdd);
            }
        }
    }
}
