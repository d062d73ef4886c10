/*
 * Per-level settings component edited in the Inspector: upgrade counts, extra ground and water
 * locks, start resources, objectives, skills, music, cartoon, dialog and worker limit. OnEnable
 * publishes it as the static Instance. Upgrade counts are read and written by type through two
 * matching switches. Gold_time is looked up from CLevelsConfig for the current level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace game {
    public class CLevelConfig : MonoBehaviour
    {
        [Header("Upgrade")]
        public int mill_upgrade_count;
        public int mine_upgrade_count;
        public int lumbercamp_upgrade_count;
        public int fairy_upgrade_count;
        public int atelier_upgrade_count;
        public int house_upgrade_count;
        public int storage_upgrade_count;

        [Header("Extra Lock")]
        public bool ground_mill_lock;
        public bool ground_mine_lock;
        public bool ground_lumbercamp_lock;
        public bool ground_fairy_lock;
        public bool water_mill_lock;
        public bool water_mine_lock;
        public bool water_lumbercamp_lock;
        public bool water_fairy_lock;

        [Header("Resource")]
        public CResource start_resorce;
    
        [Header("Objectives")]
        public List<CObective> objectives;
        /// <summary>
        /// Hidden in the Inspector but still public and serialized.
        /// </summary>
        [HideInInspector]
        public List<CCraftConfig> craft_objects;

        [Header("Skills")]
        public List<Skill> skills;

        [Header("MUSIC")]
        public LEVEL_MUSIC_TYPE music;

        [Header("CARTOON")]
        public string next_cartoon = string.Empty;

        [Header("Dialog")]
        public List<string> dialog_names;
        public string dialog_left_name;
        public string dialog_right_name;
        public string dialog_key;
        public bool dialog_left_first = true;

        [Header("Level Timing")]
        float gold_time = 180;

        [Header("Worker count")]
        public int max_worker_count = 2;


        public static CLevelConfig Instance {get;private set;}

        /// <summary>
        /// Falls back to 550 seconds when no CLevelsConfig instance exists.
        /// </summary>
        public float Gold_time {
            get{
                if (!CLevelsConfig.Instance) {
                    return 550.0f;
                }
            return CLevelsConfig.Instance.getGoldTime (CGameController.Instance.current_level);

            }
        }

        void OnEnable()
        {
            // The most recently enabled level config replaces Instance.
            Instance = this;
        }

        /// <summary>
        /// Upgrade types not listed return 0.
        /// </summary>
        public int GetUprgadeCountByType(E_UPGRADE_TYPE type)
        {
            switch(type)
            {
            case E_UPGRADE_TYPE.E_MILL_UPGRADE:
                return mill_upgrade_count;
            case E_UPGRADE_TYPE.E_MINE_UPGRADE:
                return mine_upgrade_count;
            case E_UPGRADE_TYPE.E_LUMBERCAMP_UPGRADE:
                return lumbercamp_upgrade_count;
            case E_UPGRADE_TYPE.E_FARY_UPGRADE:
                return fairy_upgrade_count;
            case E_UPGRADE_TYPE.E_ATELIER_UPGRADE:
                return atelier_upgrade_count;
            case E_UPGRADE_TYPE.E_HOUSE_UPGRADE:
                return house_upgrade_count;
            case E_UPGRADE_TYPE.E_STORAGE_UPGRADE:
                return storage_upgrade_count;
            }
            return 0;
        }

        /// <summary>
        /// Upgrade types not listed are ignored; this switch must cover the same types as
        /// GetUprgadeCountByType to stay consistent.
        /// </summary>
        public void SetUprgadeCountByType(E_UPGRADE_TYPE type, int value)
        {
            switch(type)
            {
                case E_UPGRADE_TYPE.E_MILL_UPGRADE:
                    mill_upgrade_count = value;
                    break;
                case E_UPGRADE_TYPE.E_MINE_UPGRADE:
                    mine_upgrade_count =value;
                    break;
                case E_UPGRADE_TYPE.E_LUMBERCAMP_UPGRADE:
                    lumbercamp_upgrade_count = value;
                    break;
                case E_UPGRADE_TYPE.E_FARY_UPGRADE:
                    fairy_upgrade_count = value;
                    break;
                case E_UPGRADE_TYPE.E_ATELIER_UPGRADE:
                    atelier_upgrade_count = value;
                    break;
                case E_UPGRADE_TYPE.E_HOUSE_UPGRADE:
                    house_upgrade_count= value;
                    break;
                case E_UPGRADE_TYPE.E_STORAGE_UPGRADE:
                    storage_upgrade_count = value;
                    break;
            }
        }

        /// <summary>
        /// Serializable so the skills list can be edited in the Inspector.
        /// </summary>
        [Serializable]
        public class Skill
        {
            public E_SKILL_TYPE skill;
            public float reloadTime = 40.0f;

            /// <summary>
            /// The parameterless constructor keeps the default reload time of 40 seconds.
            /// </summary>
            public Skill()
            {}

            public Skill (E_SKILL_TYPE _skill, float _reloadTime)
            {
                skill = _skill;
                reloadTime = _reloadTime;
            }
        }
    }
}
