/*
 * Builds a tree in one pass: nodes are grouped by parent key, each node gets the group keyed by
 * its own id as its children, and the group keyed by rootId becomes the top level.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace COSystemLib.Business
{
    /// <summary>
    /// 按上级编号把结点挂成树
    /// </summary>
    public static class TreeLink
    {
        /// <summary>
        /// 给每个结点挂上其下级(上级编号等于其编号的结点，保持原顺序)，返回上级编号为 rootId 的结点
        /// </summary>
        public static T[] Link<T, K>(List<T> items, Func<T, K> id, Func<T, K> parent, Action<T, T[]> setChilds, K rootId)
        {
            // ToLookup keeps each group in list order and returns an empty sequence for an absent
            // key, so leaves get empty arrays, never null.
            ILookup<K, T> byParent = items.ToLookup(parent);
            foreach (T item in items)
                setChilds(item, byParent[id(item)].ToArray());
            return byParent[rootId].ToArray();
        }
    }
}
