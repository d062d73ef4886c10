/*
 * Serializable record for one level objective: a target count of objects at a stage or of an
 * inventory item, with display text and run-time progress fields.
 */
using UnityEngine;

namespace game
{
[System.Serializable]
public class CObective
{
    public string object_name;
    public int object_stage;
    public int object_count;

    public string inventory_name;
    public int inventory_count;
    
    public int current_count;
        
    public string dict_text;

    public bool ready;
    
    public CObective()
    {
        object_name = string.Empty;
        object_stage = -1;
        object_count = 0;
        inventory_name = string.Empty;
        inventory_count = 0;
        dict_text = string.Empty;
        ready = false;
        current_count = 0;
    }
}
}
