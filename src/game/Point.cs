/*
 * Holds one node of the waypoint graph: its position, its number, its neighbour list and two
 * danger flags. The super flag keeps the ordinary flag on until the super flag itself is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

namespace game
{
    /// <summary>
    /// Waypoint graph node. search_step and search_parent are scratch fields rewritten by every
    /// path search.
    /// </summary>
    public class Point
    {      
        public List<Point> childs;
        public int point_number;
        public Vector3 position;
        public int search_step;
        public Point search_parent;
        private bool danger;
        private bool super_danger;

        public Point()
        {
            position = new Vector3(0, 0, 0);
            point_number = 0;
            danger = false;
            super_danger = false;
            search_step = 0;
            search_parent = null;
            childs = new List<Point>();
        }

        public Point(Vector3 pos, int number)
        {
            position = pos;
            point_number = number;
            danger = false;
            super_danger = false;
            search_step = 0;
            search_parent = null;
            childs = new List<Point>();
        }
        /// <summary>
        /// True for a dead end or an isolated point, meaning one neighbour or none.
        /// </summary>
        public bool isLeafNode()
        {
            return childs.Count <= 1;
        }

        public bool isDanger()
        {
            return danger | super_danger;
        }
        
        public void setDanger( bool b)
        {
            // While super_danger is set, this cannot clear danger. For example, after
            // setSuperDanger(true), a call to setDanger(false) still leaves it true, and
            // setSuperDanger(false) clears both.
            danger = b | super_danger;
        }

        public void setSuperDanger(bool b)
        {
            super_danger = b;
            danger = b;
        }
    }
}
