/*
 * Builds an undirected waypoint graph from the Graf component when enabled and answers route and
 * nearest-point queries over it. Points are numbered by their position in Graf's list, so
 * point_number is also an index into points. getPath runs a breadth-first search through readWay,
 * which leaves its result in each Point's search_parent field, and then walks that chain. Those
 * fields are shared, so each search overwrites the last and a path must be read before the next
 * search.
 */
using UnityEngine;
using System.Collections.Generic;

namespace game
{
    public class CWaypoins : MonoBehaviour
    {
        static public CWaypoins Instance
        {
            get; private set;
        }
        public List<Point> points = new List<Point>();
		void OnEnable()
        {
            // Clearing first keeps a second enable from appending another copy of the graph.
            points.Clear();
            Instance = this;
            Graf graf = gameObject.GetComponent<Graf>();
            // Without a Graf the list stays empty, so getNearPoint returns -1.
            if (!graf) return;
            for (int i = 0; i < graf.points.Count; i++)
            {
                Point point = new Point(graf.points[i], i);
                points.Add(point);
            }
            for (int i = 0; i < graf.edges.Count; i++)
            {
                int begin = graf.edges[i].start;
                int end = graf.edges[i].end;
                // Each edge is linked in both directions.
                points[begin].childs.Add(points[end]);
                points[end].childs.Add(points[begin]);
            }            
        }

        /// <summary>
        /// Breadth-first search from `from` that reports whether `to` was reached. fs is the
        /// current frontier and ss the next. A search_step of -1 marks an unvisited point, and
        /// search_parent records the point that reached it. With first false, dangerous points are
        /// not entered unless they are the target.
        /// </summary>
        private bool readWay(int from, int to, bool first)
        {
            if (from >= points.Count || to >= points.Count)
            {
                return false;
            }
            int step = 0;
            int n;
            bool wasWay = false;
            List<Point> fs = new List<Point>();
            List<Point> ss = new List<Point>();
            Point cur;
            foreach (Point point in points)
            {
                point.search_step = -1;
            }    
            fs.Add(points[from]);
            ss.Clear();

            while (!wasWay)
            {
               
                for (int fsCounter = 0; fsCounter < fs.Count && !wasWay; ++fsCounter)
                {
                    cur = fs[fsCounter];
                    for (int childCounter = 0; childCounter < cur.childs.Count && !wasWay; ++childCounter)
                    {
                        Point childPoint = cur.childs[childCounter];
                        if (childPoint == points[to])
                        {
                            wasWay = true;

                        }
                        else if (childPoint.isDanger() && !first)
                        {
                            continue;
                        }
                        n = cur.childs[childCounter].search_step;
                        // Once the target is found its parent is set even if it was visited
                        // before, so it points at the point that reached it in this round.
                        if ((n == -1) || (wasWay))
                        {
                            cur.childs[childCounter].search_parent = cur;
                            cur.childs[childCounter].search_step = step + 1;
                            ss.Add(cur.childs[childCounter]);
                        }
                    }
                }
                // An empty next frontier means every point the search may enter has been visited
                // without reaching the target.
                if (ss.Count == 0)
                {
                    return false;
                }
                System.Collections.Generic.List<Point> swap = fs;
                fs = ss;
                ss = swap;
                ss.Clear();
                step += 1;

            }
            return true;
        }

        public List<int> getPath(int from, int to)
        {
            bool danger = false;
            List<int> way = new List<int>();

            // The search runs from the destination, so following search_parent from `from` walks
            // forward to `to`. With no route the path is empty.
            if (from != to && !readWay(to, from, true)) return way;
            way.Add(points[from].point_number);

            if (from == to) return way;
            Point par = points[from].search_parent;          
            for(; par != points[to]; par = par.search_parent)
            {
                if (par == null) return null;
                if (par.isDanger()) danger = true;
                way.Add(par.point_number);
            }
            way.Add(par.point_number);

            // When the shortest route crosses a dangerous point, a second search that avoids
            // dangerous points is tried, and its route replaces the first if one exists. For
            // example, with 0-1-2 through dangerous 1 and a safe 0-3-4-2, the result becomes
            // 0,3,4,2. With no safe route, the dangerous path is returned.
            if (!danger) return way;
            if (!readWay(to, from, false)) return way;            
            way.Clear();
            way.Add(points[from].point_number);            
            par = points[from].search_parent;
            for (; par != points[to]; par = par.search_parent)
            {                
                if (par == null) return null;                
                way.Add(par.point_number);
            }
            way.Add(par.point_number);            
            return way;
        }
        /// <summary>
        /// Returns the number of the first dangerous point on the route, or -1. Because getPath
        /// already prefers a danger-free route, a point is returned only when no such route exists.
        /// </summary>
        public int isRoadDanger(int from, int to)
        {
            // The two endpoints are never checked for danger.
            List<int> way = getPath(from, to);
            for (int i = 1; i < way.Count - 1; ++i)
            {
                if (points[way[i]].isDanger())
                {
                    return way[i];
                }
            }
            return -1;
        }

        /// <summary>
        /// Measures only x and y. Because of &lt;=, ties go to the later point, so equal distances
        /// at indices 1 and 4 give 4.
        /// </summary>
        public int getNearPoint( Vector3 vec)
        {
            if (points.Count == 0) return -1;
            int index = 0;
            float length;
            float dy = points[0].position.y - vec.y;
            float dx = points[0].position.x - vec.x;
            length = Mathf.Sqrt(dy * dy + dx * dx);
            float minLength = length;            
            for (int i = 0; i < points.Count; i++)
            {
                dy = points[i].position.y - vec.y;
                dx = points[i].position.x - vec.x;
                length = Mathf.Sqrt(dy * dy + dx * dx);
                
                if (length <= minLength)
                {
                    index = i;
                    minLength = length;
                }
            }
            return index;
        }
        public Point getPoint(int ind)
        {
            // Out-of-range indices, including -1 from getNearPoint, give null.
            if (ind < 0 || ind >= points.Count) return null;
            return points[ind];
        }
        
    }
}
