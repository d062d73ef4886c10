/*
 * Lets a built object be upgraded a set number of times by button, using its current stage's need
 * as the price and the stage income as the reward. Start reads the allowed count for upgradeType
 * from CLevelConfig. Update keeps the button interactable only while the level has enough
 * resources and shows it only on stages without a worker. Uprgade charges the price, pays the
 * income and finishes the object's work, and the final upgrade sets next_stage to -1. The hover
 * handlers show and hide the shared CBubble on the level controller.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    public class CObjectBuildLikeUpgrade : MonoBehaviour
    {
        public Button UpgradeButton;

        public E_UPGRADE_TYPE upgradeType;
        private CUniversalObject self;
        private int curentUpgrade;
        private int maxUpgradeLevel;
        private AudioClip upgrade;

        // Use this for initialization
        void Start()
        {
            self = this.gameObject.GetComponent<CUniversalObject>();
            maxUpgradeLevel = CLevelConfig.Instance.GetUprgadeCountByType(upgradeType);
            reSetButton();
            upgrade = Resources.Load<AudioClip>("Restore_building");
        }

        // Update is called once per frame
        void Update()
        {
            if (UpgradeButton != null && UpgradeButton.gameObject.activeSelf)
            {
                CStageNeed need = self.config.getCurrentStage().need;
                bool enough = CLevelController.Instance.enoughResources(need);
                UpgradeButton.interactable = enough;
            }

            // reSetButton runs every frame so the button's visibility follows stage changes and
            // the upgrade count.
            reSetButton();
        }

        public void Uprgade()
        {
            // The sound and ConsiderPrice run only after both the limit check and the resource
            // check pass.
            if (curentUpgrade >= maxUpgradeLevel)
            {
                return;
            }
            CStageNeed need = self.config.getCurrentStage().need;

            if (!CLevelController.Instance.enoughResources(need))
            {
                return;
            }
            self.StartSound(upgrade, 0f);
            CLevelController.Instance.ConsiderPrice(need);

            curentUpgrade++;
            reSetButton();
            // On the last allowed upgrade, the current stage's next_stage is set to -1 before
            // finishWorking runs.
            if (curentUpgrade >= maxUpgradeLevel)
            {
                self.config.getCurrentStage().next_stage = -1;
            }
            getIncom(self);
            self.finishWorking();
            // The preview bubble closes after a successful upgrade.
            mouseExitButton();
        }

        private void reSetButton()
        {
            // At stage 0 or below, the button is left as it is.
            if (self.config.current_stage <= 0)
            {
                return;
            }

            if (self.config.getCurrentStage().worker_type == E_PEOPLE_TYPE.E_EMPTY)
            {
                UpgradeButton.gameObject.SetActive(curentUpgrade < maxUpgradeLevel);
            }
            else
                UpgradeButton.gameObject.SetActive(false);

        }

        public void mouseEnterUpgradeButton()
        {
            // The bubble sits slightly up and to the right of the child named Canvas.
            // showButtonBubble leaves hit_button_income null, so the preview shows the stage
            // income resources without objects.
            Vector3 bubblePosition = CommonIncludes.getChildGameObject(this.gameObject, "Canvas").transform.position;
            bubblePosition = bubblePosition + new Vector3(0.05f, 0.2f);
            Debug.Log(bubblePosition);
            CStageUpgrade upgradePreview = new CStageUpgrade();
            upgradePreview.need = self.config.getCurrentStage().need;
            upgradePreview.income = self.config.getCurrentStage().income.income_res;
            CLevelController.Instance.gameObject.GetComponent<CBubble>().showButtonBubble(upgradePreview, "Upgrade_building", bubblePosition);
        }

        public void mouseExitButton()
        {
            CLevelController.Instance.gameObject.GetComponent<CBubble>().hideBubble();
        }

        /// <summary>
        /// This is the same payout as the cannon's: repute is added at the object's position and
        /// zeroed on the returned income before the rest goes through addResource.
        /// </summary>
        private void getIncom(CUniversalObject target)
        {
            CStageIncome incom = target.getCurrentStageIncome();
            if (incom != null)
            {
                if (incom.income_res.repute != 0)
                {
                    CLevelController.Instance.addReputeRes(incom.income_res.repute, target.transform.position);
                    incom.income_res.repute = 0;
                }
                CLevelController.Instance.addResource(incom.income_res, true);
                foreach (CObjectCount count in incom.income_object)
                {
                    CLevelController.Instance.addInventoryObject(count.object_name, count.count, true);
                }
            }
        }
    }
}
