// Stand-in for GeoMedia (not GeoMedia): a helper of the stand-in's collections, written from how this project
// calls them.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Intergraph.GeoMedia
{
    /// <summary>
    /// GeoMedia's collections take a 1-based position or a name. A name that is not there finds nothing (-1);
    /// a position that is not there fails as it does in COM.
    /// </summary>
    internal static class Indexing
    {
        private const int BadIndex = unchecked((int)0x8002000B);

        internal static int Find<T>(List<T> items, object index, Func<T, string> nameOf)
        {
            if (index is string name)
            {
                return items.FindIndex(item => nameOf(item) == name);
            }

            var position = Convert.ToInt32(index);
            if (position < 1 || position > items.Count)
            {
                throw new COMException($"Invalid index {position}.", BadIndex);
            }

            return position - 1;
        }

        internal static T Item<T>(List<T> items, object index, Func<T, string> nameOf)
            where T : class
        {
            var found = Find(items, index, nameOf);
            return found < 0 ? null : items[found];
        }

        internal static void Remove<T>(List<T> items, object index, Func<T, string> nameOf)
        {
            var found = Find(items, index, nameOf);
            if (found < 0)
            {
                throw new COMException($"No item named {index}.", BadIndex);
            }

            items.RemoveAt(found);
        }
    }
}
