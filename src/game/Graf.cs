/*
 * Stores a graph as a list of points plus edges that refer to points by list index. Graf's methods
 * keep those indices valid: addNewEdge rejects duplicates, deleteEdge removes a match, and
 * deletePoint drops the point and every edge touching it. Indices above the removed point are
 * shifted down so the remaining edges still name the same points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace game
{
    [Serializable]
    public struct Edge
    {
        public int start;
        public int end;

        /// <summary>
        /// Orders the endpoints so that start ≤ end: Edge(5,2) holds start=2, end=5. A self-loop
        /// keeps both values equal.
        /// </summary>
        public Edge(int s, int e)
        {
            if (s < e)
            {
                start = s;
                end = e;
            }
            else
            {
                start = e;
                end = s;
            }
        }

        /// <summary>
        /// Treats edges as undirected. (1,3) matches both (1,3) and (3,1), the latter through the
        /// first branch's cross-check. The reversed case matters only for values whose public
        /// fields were set directly rather than through the constructor.
        /// </summary>
        public bool Eqval(Edge other)
        {
            if (this.end != other.end)
            {
                if (this.start != other.end)
                {
                    return false;
                }
                if (this.end != other.start)
                {
                    return false;
                }
                return true;
            }
            if (this.start != other.start)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when either endpoint lies outside the half-open range [min, max), such as an index
        /// equal to the point count.
        /// </summary>
        public bool outOfRange(int min, int max)
        {
            if (start < min || start >= max)
                return true;
            if (end < min || end >= max)
                return true;
            return false;
        }
    }

    public class Graf : MonoBehaviour
    {
        public List<Vector3> points = new List<Vector3>();
        public List<Edge> edges = new List<Edge>();

        /// <summary>
        /// Linear scan, so adding is O(edge count). At most one copy of each undirected edge is
        /// kept.
        /// </summary>
        public void addNewEdge(Edge e)
        {
            foreach (Edge val in edges)
            {
                if (val.Eqval(e))
                {
                    return;
                }
            }
            edges.Add(e);
        }

        /// <summary>
        /// Out-of-range indices are ignored. Example: with points 0..3 and edges (1,2),(2,3),
        /// deleting point 1 drops (1,2) and renumbers (2,3) to (1,2).
        /// </summary>
        public void deletePoint(int index)
        {
            if (index >= points.Count)
            {
                return;
            }
            if (index < 0)
            {
                return;
            }
            points.RemoveAt(index);

            for (int i = 0; i < edges.Count; i++)
            {
                if (edges[i].start == index || edges[i].end == index)
                {
                    edges.RemoveAt(i);
                    // RemoveAt shifts the next edge into slot i, so the index is stepped back to
                    // visit it.
                    i--;
                    continue;
                }
                // Edge is a struct, so the entry is copied, adjusted and written back. Changing
                // edges[i] in place would not compile.
                Edge e = edges[i];
                if (e.start > index)
                    e.start--;
                if (e.end > index)
                    e.end--;

                edges[i] = e;
            }
        }
        /// <summary>
        /// Removes only the first matching edge. addNewEdge prevents duplicates, so this leaves no
        /// match behind.
        /// </summary>
        public void deleteEdge(Edge edge)
        {
            for (int i = 0; i < edges.Count; i++)
            {
                if (edges[i].Eqval(edge))
                {
                    edges.RemoveAt(i);
                    return;
                }
            }
        }
    }
}
