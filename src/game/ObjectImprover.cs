/*
 * Lets the player buy stepwise upgrades for a map object. Each StateUpdate names a 1-based stage
 * of the sibling CUniversalObject, a price and extra income. Steps are bought in list order, up to
 * the level config's count for upgradeType capped at the list length. Update refreshes the button
 * each frame and makes it clickable only when the next step is affordable. Uprgade applies a step,
 * DownGrade undoes the latest and Destroy undoes all.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace game
{
	[Serializable]
	public class StateUpdate
	{
		/// <summary>
		/// 1-based stage; the income goes to arr_stage[stateNumber - 1].
		/// </summary>
		public int stateNumber;
		public CStageUpgrade needForUpgrade;
		public CStageIncome addIncome;
	}

	public class CObjectImprover: MonoBehaviour
	{
		public Button UpgradeButton;
		public List<StateUpdate> Upgrads = new List<StateUpdate>();
		CUniversalObject self;
		public CImageHolder UpgradedImage;
		public E_UPGRADE_TYPE upgradeType;
		/// <summary>
		/// Number of steps applied, which is also the index of the next step.
		/// </summary>
		int curentUpgrade;
		int maxUpgradeLevel;
		AudioClip upgrade;
		void Start()
		{
			self = gameObject.GetComponent<CUniversalObject>();
			maxUpgradeLevel = CLevelConfig.Instance.GetUprgadeCountByType(upgradeType);
			if(maxUpgradeLevel > Upgrads.Count)
			{
				maxUpgradeLevel = Upgrads.Count;
			}
			reSetButton();
			upgrade = Resources.Load<AudioClip>("Restore_building");
		}

		void Update()
		{
			if(UpgradeButton == null)
			{
				return;
			}
			reSetButton();
			if(UpgradeButton.gameObject.activeSelf == false)
			{
				return;
			}
			CObjectConfig _data = self.config;
			StateUpdate _state = Upgrads[curentUpgrade];


			bool isEnough = CLevelController.Instance.enoughResources(_state.needForUpgrade);
			UpgradeButton.interactable = isEnough; 

		}

		public void Uprgade()
		{
			if(curentUpgrade >= maxUpgradeLevel)
			{
				return;
			}

			StateUpdate _state = Upgrads[curentUpgrade];
			if(CLevelController.Instance.enoughResources(_state.needForUpgrade) == false)
			{
				return;
			}
			mouseExitButton();
			self.StartSound(upgrade,0);
			CLevelController.Instance.ConsiderPrice(_state.needForUpgrade);
			// Added to the stage's configured income, so getCurrentStageIncome includes it from
			// now on.
			self.config.arr_stage[_state.stateNumber - 1].income.add(_state.addIncome);
			UpgradedImage.NextSprite();
			curentUpgrade++;


			// Example: a config named mill gets the item mill_upgrade_2 after its second step.
			string upgradeItemName = self.config.name+"_upgrade_"+curentUpgrade;

			Debug.Log(upgradeItemName);
			CLevelController.Instance.addInventoryObject(upgradeItemName,1);
			reSetButton();

		}


		void reSetButton()
		{
			if(curentUpgrade >= maxUpgradeLevel)
			{
				UpgradeButton.gameObject.SetActive(false);
				return;
			}
			// Shows the button only while the object is at the first step's stage; no other stage
			// hides it, only reaching the cap.
			if(self.config.current_stage == Upgrads[0].stateNumber)
			{
				UpgradeButton.gameObject.SetActive(true);
			}

		}




		public void mouseEnterUpgradeButton()
		{
			Vector3 v = CommonIncludes.getChildGameObject(gameObject,"Canvas").transform.position;
			v += new Vector3(0.05f,0.2f);
			Debug.Log(v);
			CLevelController.Instance.gameObject.GetComponent<CBubble>().showButtonBubble(Upgrads[curentUpgrade].needForUpgrade, "Upgrade_building",v);
		}

		public void mouseExitButton()
		{
			CLevelController.Instance.gameObject.GetComponent<CBubble>().hideBubble();
		}

		/// <summary>
		/// Steps the index back to the last applied step, then takes out that step's income.
		/// </summary>
		public void DownGrade()
		{
			curentUpgrade--;
			StateUpdate _state = Upgrads[curentUpgrade];
			UpgradedImage.PrivSprite();
			self.config.arr_stage[_state.stateNumber - 1].income.remove(_state.addIncome);

			reSetButton();
		}

		public void Destroy()
		{
			// Removes the income of every applied step; sprites and granted inventory items stay
			// as they are.
			for(int i =0; i<curentUpgrade;i++)
			{
				StateUpdate _state = Upgrads[i];
				self.config.arr_stage[_state.stateNumber - 1].income.remove(_state.addIncome);
			}
			curentUpgrade = 0;
			UpgradeButton.gameObject.SetActive(false);

		}
	}
}
