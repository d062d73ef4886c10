/*
 * Switches an NPC's animator between two poses every frame. The stand_sit parameter is set to 1
 * when the level's resources and inventory cover the current stage's needs, and to -1 otherwise.
 * Start caches the Animator on the "image" child and the CUniversalObject's config, so both must
 * exist before the first Update.
 */
using UnityEngine;

namespace game
{
public class CNPCAnimation : MonoBehaviour {

    private Animator NPCAnimator;
    private CObjectConfig NPCconfig;
    private CUniversalObject NPC;

    // Use this for initialization
    void Start()
    {
        NPCAnimator = CommonIncludes.getChildGameObject(this.gameObject, "image").GetComponent<Animator>();
        NPC = this.gameObject.GetComponent<CUniversalObject>();
        NPCconfig = NPC.config;
    }

   void Update()
   {
       if (enoughResources())
           NPCAnimator.SetInteger("stand_sit", 1);
       else
           NPCAnimator.SetInteger("stand_sit", -1);
       
   }

    /// <summary>
    /// Checks run in order: a positive V marker state wins at once, and a negative stage fails.
    /// Then resources and every required inventory count must be met. A stage needing nothing at
    /// all counts as not enough.
    /// </summary>
    bool enoughResources()
   {
       // какие-то ресурсы получили или посадили
       if (NPC.getVMarkerState() > 0)
           return true;
       
       if (NPCconfig.current_stage<0)
           return false;
       
       // Если уровень не введен - могут быть ошибки (отрицательные значения ресурсов и т.п.)
       if (!CLevelController.Instance.getResource().isLargerThan(NPCconfig.getCurrentStage().need.need_res))
           return false;
       
       
       foreach(CObjectCount objectCount in NPCconfig.getCurrentStage().need.need_object) 
       {
           if ( CLevelController.Instance.getInventoryObjectCount(objectCount.object_name) < objectCount.count)
                return false;
       }
       
       if ((NPCconfig.getCurrentStage().need.need_res.isNull()) && (NPCconfig.getCurrentStage().need.need_object.Count == 0))
           return false;
       
       return true;

   }



}
}
