using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace game
{
/// <summary>
/// Tracks objectives every frame, shows the unfinished ones in the text slots, and completes the
/// level once every objective is ready.
/// </summary>
public class CObjectivesController : MonoBehaviour {

	public List<CObective> objectives;
    public List<Text> objectives_text;
    
	// Use this for initialization
	void Start () 
    {
        if (CLevelConfig.Instance) 
        {
            // The level config's list replaces the one set in the inspector.
            objectives = CLevelConfig.Instance.objectives;
        }

        //Replacing the text for all Object Names
        if (objectives != null)
            foreach (CObective objective in objectives)  {
                // dict_text holds a dictionary key until here and the localized text afterwards,
                // so this must run only once.
                objective.dict_text = TextReplaceController.instance.getTextByKey(objective.dict_text);
            }
	}
	
	// Update is called once per frame
	void Update () 
    {
	    foreach(CObective objective in objectives)
        {
            // ready - Это переменная для вывода на экран(и разрешения на выполнение задания), а после выполнения меняется на true
            if (!objective.ready)
            {
                //Появление объектов
                if (objective.object_name!=string.Empty)
                {
                    int have_count = CLevelController.Instance.getObjectCount(objective.object_name, objective.object_stage);
                    // How many are still needed; it goes to zero or below once the target is
                    // reached.
                    objective.current_count = objective.object_count - have_count;
                    if (objective.object_count <= have_count)
                        objective.ready = true;
                }
                //Сбор ресурсов
                else if (objective.inventory_name != string.Empty) 
                {
                    int have_count = CLevelController.Instance.getInventoryObjectCount(objective.inventory_name);
                    objective.current_count = objective.inventory_count - have_count;
                    if (objective.inventory_count <= have_count)
                        objective.ready = true;
                }
                else //Объектов нет - задание можно сразу закрыть
                {
                    // An objective once ready is never checked again, even if the counts later
                    // drop.
                    objective.ready = true;
                }
            }
        }

        //Если все задания готовы, будет завершен уровень
        if (isLevelComplete()) 
        {
            // Called every frame while all objectives are ready, including an empty list.
            CLevelController.Instance.setLevelComplete();
        }

	}

    void OnGUI()
    {
        //Вывод заданий на экран
        int j = 0;
        for (int i = 0; i < objectives.Count; i++)
        {
            if (!objectives[i].ready && j < objectives_text.Count)
            {
                // "#p" in the text is replaced by the remaining count.
                objectives_text[j].text = objectives[i].dict_text.Replace("#p", objectives[i].current_count.ToString()); //Output objectives on the screen
                j++;
            }
        }

        //Если уровень пройден, то надо очистить оставшиеся в секции OBJECTIVES строки
        for (; j < objectives_text.Count; j++) {
                objectives_text[j].text = string.Empty;
        }
    }

    public int getObjectivesCount()
    {
        return objectives.Count;
    }

    public int getCompleteCount() 
    {
        int count = 0;
        foreach(CObective _objective in objectives)
        {
            if (_objective.ready) count++;
        }
        return count;
    }

    public bool isLevelComplete()
    {
        // An empty list counts as complete, since 0 >= 0.
        if (getCompleteCount() >= getObjectivesCount())
            return true;
        else
            return false;
    }

}
}
