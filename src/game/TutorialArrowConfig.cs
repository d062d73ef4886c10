/*
 * Declares a serializable arrow direction and a serializable struct that groups a tutorial tip's
 * button, object name, universal object, stop count and hide flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    [System.Serializable]
    public enum TutorialArrowType
    {
        arrow_top,
        arrow_bottom,
        arrow_right,
        arrow_left,
        /// <summary>
        /// no_arrow is last, with value four, so the default zero is arrow_top.
        /// </summary>
        no_arrow
    }

    [System.Serializable]
    public struct TutorialArrowConfig
    {
        public Button tipButton;
        public string tipObjectName;
        public CUniversalObject universalObject;
        public int stopCount;
        public bool isHide;
    };
}
