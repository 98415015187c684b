using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ixroto
{
    public static class Arrays
    {
        public static string convertToString(IEnumerable items)
        {
            return convertToString(items, ",");
        }

        /// <summary>
        /// Each item's text is followed by the separator, the last one included.
        /// </summary>
        public static string convertToString(IEnumerable items, string separator)
        {
            StringBuilder result = new StringBuilder();
            foreach (object item in items)
            {
                result.Append(item);
                result.Append(separator);
            }
            return result.ToString();
        }

        /// <summary>
        /// Puts the item in the first empty slot, or adds it at the end; returns its index.
        /// </summary>
        public static int putToNextFreePlace<T>(T item, IList<T> list) where T : class
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    list[i] = item;
                    return i;
                }
            }
            list.Add(item);
            return list.Count - 1;
        }
    }
}
