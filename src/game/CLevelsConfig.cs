/*
 * Keeps one persistent set of gold-time lists and returns the gold time for a level number,
 * picking the list by number range and the entry by the level's last two digits.
 */
using UnityEngine;
using System.Collections.Generic;

namespace game
{
		public class CLevelsConfig : MonoBehaviour
		{
				public static CLevelsConfig Instance;

				public List<float> LevelsGoldTime;
				public List<float> ExtraLevelsGoldTime;
                public List<float> CollectorGoldTime;

				void Awake ()
				{
						if (Instance != null && Instance != this) {
								Destroy (this.gameObject);
								return;
						} else {
								Instance = this;
						}

						DontDestroyOnLoad (this.gameObject);
				}

				public float getGoldTime (int level)
				{
						// Below 100 reads LevelsGoldTime, 100 to 999 reads ExtraLevelsGoldTime,
						// and 1000 and up reads CollectorGoldTime; for example, level 105 reads
						// ExtraLevelsGoldTime[5], and an index past the end returns 0.
						int index = level % 100;
						if (level < 100) {
								if (index >= LevelsGoldTime.Count) {
										return 0;
								}
								return LevelsGoldTime [index];

						} else {
							if (level < 1000) {
								if (index >= ExtraLevelsGoldTime.Count) {
									return 0;
								}
								return ExtraLevelsGoldTime [index];
							} else {
								if (index >= CollectorGoldTime.Count) {
									return 0;
								}
								return CollectorGoldTime [index];
							}
						}
				}
		}
}
