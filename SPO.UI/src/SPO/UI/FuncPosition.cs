/*
 * Lookup helpers that search the singleton PositionCollection's loaded list for a position by ID,
 * Name or RegNumber, returning the first match or null when none matches.
 */
using System;
using System.Linq;

namespace SPO.UI
{
    public class FuncPosition
    {
        /// <summary>
        /// Reading Items throws if the position list has not been loaded, so GetItems or a tree
        /// member of PositionCollection must have run first.
        /// </summary>
        public static Position SelectPosition(Guid id)
        {
            if (PositionCollection.Instance.Items != null)
            {
                return PositionCollection.Instance.Items.Where(p => p.ID == id).FirstOrDefault();
            }
            return null;
        }
        public static Position SelectPosition(string name)
        {
            // A null or empty name returns null without reading Items, so this call works even
            // before the list is loaded.
            if (!string.IsNullOrEmpty(name))
            {
                if (PositionCollection.Instance.Items != null)
                {
                    return PositionCollection.Instance.Items.Where(p => p.Name == name).FirstOrDefault();
                }
            }
            return null;
        }
        public static Position GetPostFromList(string regNumber)
        {
            Position post = null;
            // A null or empty regNumber returns null at once; otherwise the scan stops at the
            // first entry with an equal RegNumber, and null is returned if none matches.
            if (!string.IsNullOrEmpty(regNumber))
            {
                foreach (Position postTemp in PositionCollection.Instance.Items)
                {
                    if (postTemp.RegNumber == regNumber)
                    {
                        post = postTemp;
                        break;
                    }
                }
            }
            return post;
        }
    }
}
