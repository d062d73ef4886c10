/*
 * Shows the artefacts chosen for a level and applies their effects when the artefact controller
 * enables the panel. The stored 0-based indices drive three things: which artefact images move
 * into the border slots, which tip texts appear on hover, and which effect methods run. The
 * effects change shared level data in place: the worker count, skill timers, stage costs, and
 * food, wood and gold incomes. Nothing records that they ran, so each call to
 * EnableByArtefactController applies them again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game
{
	
    public class CUpArtefactsPanel : ItemsPanel
    {
        static public CUpArtefactsPanel Instance { get; private set; }

        /// <summary>
        /// Filled in Awake under the group name "ImageColection". The list position is the artefact
        /// index.
        /// </summary>
        private List<Image> Artefacts = new List<Image>();
        /// <summary>
        /// Border slots, filled in Awake under the group name "Borders". Slot i holds the i-th
        /// selected artefact.
        /// </summary>
        private List<Image> Borders = new List<Image>();
        private int maxNumberOfSelected = 3;
        /// <summary>
        /// Amount taken off each nonzero stage cost by artef6Effect.
        /// </summary>
        private const int decrisResourses = 5;
        private const int percentIncrisResourses = 20;
        private const int allPercent = 100;
       
        private string flagPropertyName = "current_artefs";
        
        private List<int> selectedArtefacts;

        void Awake()
        {
            Instance = this;
            AddGroup("ImageColection", Artefacts);
            AddGroup("Borders", Borders);
            base.PanelAwake();
        }

        public void EnableByArtefactController(List<int> selectedIndices)
        {
            gameObject.SetActive(true);
            // They are 0-based artefact indices. Index i matches the name "artef{i+1}" and
            // the effect artef{i+1}Effect.
            selectedArtefacts = selectedIndices;
            showActivArtifacts();
            enableArtefacts();
        }

        void Start()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows one border per selected artefact and hides the rest. It then reparents each
        /// selected image into the border at the same position, so the first selection sits in the
        /// first border. This needs at least as many borders as selections. Passing false keeps
        /// each image's local placement relative to its new border.
        /// </summary>
        private void showActivArtifacts()
        {
            for (int i = 0; i < Borders.Count; ++i)
            {
                Borders[i].gameObject.SetActive(i < selectedArtefacts.Count);
            }
            for (int i = 0; i < selectedArtefacts.Count; ++i)
            {
                Transform parent = Borders[i].transform;
                Transform child = Artefacts[selectedArtefacts[i]].transform;
                child.SetParent(parent, false);
            }
        }
       
        /// <summary>
        /// i is an artefact index. For example, index 2 looks up the texts for "%artef3_name%" and
        /// "%artef3_text%".
        /// </summary>
        internal override void PanelOnMouseOver(int i)
        {
            string nameArifact = getNameByIndex(i);
            TipTexts[0].text = TextReplaceController.instance.getText("%" + nameArifact + "_name%");
            TipTexts[1].text = TextReplaceController.instance.getText("%" + nameArifact + "_text%");
        }

        private string getNameByIndex(int index)
        {
            return "artef" + (index + 1).ToString();
        }
       
        /// <summary>
        /// Builds names the same way, so "artef9" is enabled when index 8 was selected. The result
        /// is false before the panel has been enabled.
        /// </summary>
        public bool isEnableArtefact(string name)
        {
            if (selectedArtefacts == null)
            {
                return false;
            }
            foreach (int id in selectedArtefacts)
            {   
                if (name == getNameByIndex(id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only indices 2, 3, 4, 5, 7 and 8 have an effect here. Other selected indices, such as 0,
        /// 1 and 6, change nothing.
        /// </summary>
        private void enableArtefacts()
        {
            foreach (int id in selectedArtefacts)
            {
                switch (id)
                {
                    case 2:
                        artef3Effect();
                        break;
                    case 3:
                        artef4Effect();
                        break;
                    case 4:
                        artef5Effect();
                        break;
                    case 5:
                        artef6Effect();
                        break;
                    case 7:
                        artef8Effect();
                        break;
                    case 8:
                        artef9Effect();
                        break;
                }
            }
        }

        /// <summary>
        /// Brings one more pre-spawned worker into play without a purchase.
        /// </summary>
        private void artef9Effect()
        {
            CUnitController.Instance.addArtefactWorker();
        }

        private void artef6Effect()
        {
            foreach (CUniversalObject universal in CLevelController.Instance.objects_list)
            {
                foreach (CStage stage in universal.config.arr_stage)
                {
                    // This changes the stage costs in place. Each cost that is not zero drops by
                    // 5, but not below zero, so a cost of 3 becomes 0.
                    CResource cost = stage.need.need_res;
                    if (cost.food != 0)
                    {
                        cost.food = Mathf.Max(0, cost.food - decrisResourses);
                    }
                    if (cost.wood != 0)
                    {
                        cost.wood = Mathf.Max(0, cost.wood - decrisResourses);
                    }
                    if (cost.gold != 0)
                    {
                        cost.gold = Mathf.Max(0, cost.gold - decrisResourses);
                    }
                    if (cost.repute != 0)
                    {
                        cost.repute = Mathf.Max(0, cost.repute - decrisResourses);
                    }
                }
            }
        }

        /// <summary>
        /// Raises each object's upgrade food income and every nonzero stage food income by a fifth,
        /// for example 10 becomes 12. artef5Effect does the same for wood and artef4Effect for
        /// gold.
        /// </summary>
        private void artef8Effect()
        {
            foreach (CUniversalObject universal in CLevelController.Instance.objects_list)
            {
                universal.config.upgrade_price.income.food += universal.config.upgrade_price.income.food / 5;
                foreach (CStage stage in universal.config.arr_stage)
                {
                    if (stage.income.income_res.food != 0)
                    {
                        stage.income.income_res.food += stage.income.income_res.food / 5;
                    }
                }
            }
        }

        private void artef5Effect()
        {
            foreach (CUniversalObject universal in CLevelController.Instance.objects_list)
            {
                universal.config.upgrade_price.income.wood += universal.config.upgrade_price.income.wood / 5;
                foreach (CStage stage in universal.config.arr_stage)
                {
                    if (stage.income.income_res.wood != 0)
                    {
                        stage.income.income_res.wood += stage.income.income_res.wood / 5;
                    }
                }
            }
        }

        private void artef4Effect()
        {
            foreach (CUniversalObject universal in CLevelController.Instance.objects_list)
            {
                universal.config.upgrade_price.income.gold += universal.config.upgrade_price.income.gold / 5;
                foreach (CStage stage in universal.config.arr_stage)
                {
                    if (stage.income.income_res.gold != 0)
                    {
                        stage.income.income_res.gold += stage.income.income_res.gold / 5;
                    }
                }
            }
        }

        /// <summary>
        /// Passes 0.5 to setAllTimers on the first CSkillController found in the scene.
        /// </summary>
        private void artef3Effect()
        {
            FindObjectOfType<CSkillController>().setAllTimers(0.5f);
        }
    }
}
