/*
 * Shows an exclamation sprite over its parent object while that object's current stage can be
 * acted on. Start fetches the sprite renderer, an optional particle flash, and the stage config
 * from the nearest CUniversalObject above. Update polls enoughResources every frame. When the
 * result changes from false to true, it restarts a fade timer and replays the flash.
 */
using UnityEngine;

namespace game {
    public class CExclamation : MonoBehaviour
    {
        public bool isNeedResours = false;
        public float[] stageNumbers;

        /// <summary>
        /// Holds the previous frame's result so the fade and flash start only on the rising edge,
        /// not on every frame the condition stays true.
        /// </summary>
        bool isStillEnoughResources = false; 
        CObjectConfig config;
        SpriteRenderer exclamationRenderer;
        ParticleSystem flash;

        public float showTime = 3f;
        float timeToEnd = -1f;

        void Start()
        {
            exclamationRenderer=gameObject.GetComponent<SpriteRenderer>();
            // Starts fully transparent; it only becomes visible through the fade below or the
            // steady display used when showTime is negative.
            exclamationRenderer.color = new Color(1,1,1,0);

            CUniversalObject universalObject = gameObject.GetComponentInParent<CUniversalObject>();
            // Retries the lookup from the parent transform; if both lookups fail, the next line
            // throws because universalObject is null.
            if (!universalObject) universalObject = gameObject.transform.parent.GetComponentInParent<CUniversalObject>();
            config = universalObject.config;
            flash = gameObject.GetComponent<ParticleSystem>();
        }
    
        void Update()
        {
           // A negative showTime turns off the fade and instead shows the sprite at full alpha for
           // as long as the condition holds.
           if (showTime < 0) {
                if (isStillEnoughResources)
                {
                    exclamationRenderer.color = new Color (1, 1, 1, 1);
                }
                else
                {
                    exclamationRenderer.color = new Color (1, 1, 1, 0);
                    
                }          
            }

           if (timeToEnd>0)
            {
                timeToEnd -= Time.deltaTime;
                // Alpha is set to the seconds remaining, so with showTime 3 it passes values from
                // 3 down to 0 and only becomes partly transparent in the last second.
                exclamationRenderer.color = new Color (1, 1, 1, timeToEnd);       
            }

            if (enoughResources()) {
                if (!isStillEnoughResources)
                {                                
                    // Rising edge only: the fade restarts here, not on each frame the condition
                    // remains true.
                    timeToEnd = showTime;
                    
                    if (flash != null) {
                        flash.Clear();
                        flash.Play();
                    }
                }
                
                isStillEnoughResources = true;
            } else {
                isStillEnoughResources = false;
            }
            
        }

        bool enoughResources ()
        {    
            // A non-empty stageNumbers limits the alert to the listed stages.
            if (stageNumbers.Length>0)
            {

               // Each listed stage is compared by float equality with the integer current stage,
               // so entries must be whole numbers to ever match.
               foreach (float stage in stageNumbers)
                {
                    if (stage == config.current_stage)
                    {
                        if (isNeedResours){
                            return CLevelController.Instance.enoughResources(config.getCurrentStage().need) ;
                        }else
                        {
                            return true;
                        } 
                         
                    }
                }

                return false;
            } else
            {

                // A negative current stage means the object has no active stage, so no alert is
                // shown.
                if (config.current_stage < 0) {
                  return false;
                }
                CStageNeed need = config.getCurrentStage().need;
                // A stage that needs neither resources nor objects shows no alert.
                if (need.need_res.isNull() && need.need_object.Count == 0) {
                    return false;     
                }
                
                return CLevelController.Instance.enoughResources(need);        
            }
            
            
        }
    }
}
