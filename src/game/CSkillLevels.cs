/*
 * Maps a skill level to one of three per-skill values and to a medal image name. Levels 0 and 1
 * share the first tier, and anything from 3 upward falls to the third tier.
 */
using UnityEngine;

namespace game
{
    public class CSkillLevels : MonoBehaviour
    {
        public int level1, level2, level3;

        /// <summary>
        /// Returns the value set in the Inspector for a level. For example, with level1=5,
        /// level2=10 and level3=20, level 0 or 1 gives 5 and level 2 gives 10. Level 3, level 7 or
        /// a negative level gives 20, because the default branch repeats the level-3 value.
        /// </summary>
        public int getLevelCount(int _level)
        {
            switch (_level)
            {
                case 0: case 1:
                    return level1;
                case 2:
                    return level2;
                case 3:
                    return level3;
                default:
                    return level3;
            }
        }

        /// <summary>
        /// Returns the suffix that CSkillPanel appends to "image_" to find a medal child object. It
        /// uses the same tiers as getLevelCount, so level 1 gives "bronze" and level 4 gives
        /// "gold".
        /// </summary>
        public string getMedalPostfix(int _level)
        {
            switch (_level)
            {
                case 0: case 1:
                    return "bronze";
                case 2:
                    return "silver";
                case 3:
                    return "gold";
                default:
                    return "gold";
            }
        }
    }
}
