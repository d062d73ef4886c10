/*
 * Turns a stage's object income into level-wide bonus income. When the sibling CUniversalObject
 * starts working, the current stage's first income-object count is saved and its income-object
 * list is emptied. When work stops, that count is added as bonus income for each resource type
 * except repute. isSaved limits this to once per transition, and Upgrade does the save, clear and
 * bonus at once.
 */
using UnityEngine;

namespace game
{
    public class CStorage : MonoBehaviour
    {
        CUniversalObject self;
        int saveIncom;
        bool isSaved;

        private void Start()
        {
            self = gameObject.GetComponent<CUniversalObject>();
        }

        private void Update()
        {
            if (self.is_object_work)
            {
                if (!isSaved)
                {
                    isSaved = true;
                    CStage stage = self.config.getCurrentStage();
                    // Needs at least one income_object entry; only the first entry's count is
                    // kept.
                    saveIncom = stage.income.income_object[0].count;
					stage.income.income_object.Clear ();
				}
            }
			else
			{
				if (isSaved)
				{
					isSaved = false;

					foreach (RESOURCE_TYPE type in CResource.AllResources)
					{
						if (type == RESOURCE_TYPE.E_REPUTE)
						{
							continue;
						}
						CLevelController.Instance.addBonusIncomeResource(saveIncom, type);
					}
				}
			}
        }

        public void Upgrade()
        {
            CStage stage = self.config.getCurrentStage();
            saveIncom = stage.income.income_object[0].count;
			stage.income.income_object.Clear ();

            foreach (RESOURCE_TYPE type in CResource.AllResources)
            {
                if (type == RESOURCE_TYPE.E_REPUTE)
                {
                    continue;
                }
				CLevelController.Instance.addBonusIncomeResource(saveIncom, type);
            }
        }
    }
}
