/*
 * On Start, picks a random entry of variants and hands it, with one stage from the sibling
 * CUniversalObject's config, to setParmetrInStage. It then destroys itself, so the pick is made
 * once. An empty variants list or an out-of-range stage changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace game
{
    public abstract class CRandomT<T> : MonoBehaviour
    {
        public List<T> variants;
        public int stage_index;

        protected void Start()
        {
            trySetParam();
            Destroy(this);
        }

        void trySetParam()
        {
            if (variants.Count <= 0)
            {
                return;
            }

            int index = UnityEngine.Random.Range(0, variants.Count);
            T par = variants[index];

            CStage[] stages = this.gameObject.GetComponent<CUniversalObject>().config.arr_stage;
            // stage_index is 1-based like current_stage, so 1 selects arr_stage[0].
            stage_index--;
            if (stage_index < 0 || stage_index >= stages.Length)
            {
                return;
            }

            CStage stage = stages[stage_index];
            setParmetrInStage(par, stage);
        }

        abstract protected void setParmetrInStage(T param, CStage stage);
    }
}
