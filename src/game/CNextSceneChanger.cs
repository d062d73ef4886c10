/*
 * Counts calls modulo maxValue and rewrites the next_stage of one stage, where changeStage is
 * 1-based. Every maxValue-th call routes to nextExaptionStage and the others route to
 * nextDefautStage. For example, with maxValue 3, calls give counter 1, 2, 0, so the third call
 * picks the exception stage; with isChangeWorkerCount set, worker_count becomes 2, 1, then 3.
 */
using UnityEngine;

namespace game
{
    public class CNextSceneChanger : MonoBehaviour
    {
        public int maxValue;
        public int changeStage;
        public int nextDefautStage;
        public int nextExaptionStage;
        public bool isChangeWorkerCount = false;
        private int counter=0;
        CUniversalObject self; 
        // Use this for initialization
        void Start()
        {
            self = this.gameObject.GetComponent<CUniversalObject>();
        }

        public void countBy()
        {
            counter++;
            counter %= maxValue;

            int next = counter == 0 ? nextExaptionStage : nextDefautStage;
            CStage stage = self.config.arr_stage[changeStage - 1];
            stage.next_stage = next;
            if (isChangeWorkerCount)
            {
                stage.worker_count = maxValue - counter;
            }
        }
    }
}
