/*
 * Watches the parent CUniversalObject's stage. The first time the stage named fly1 or fly2 is
 * reached, it runs a timed sequence that calls finishWorking on that stage's left objects after 4
 * seconds and on its right objects 4 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace game
{
	public class FlyDemonController : MonoBehaviour {
		[Header("Stage1")]
		public List<CUniversalObject> stage1_left;
		public List<CUniversalObject> stage1_right;

		[Header("Stage2")]
		public List<CUniversalObject> stage2_left;
		public List<CUniversalObject> stage2_right;

		private bool stage1_ready = false;
		private bool stage2_ready = false;

		private CObjectConfig config;

		// Use this for initialization
		void Start () {
			config = gameObject.GetComponentInParent<CUniversalObject>().config;
		}
		
		// Update is called once per frame
		void Update () {
			// Stage 0 is skipped before getCurrentStage is read.
			if (config.current_stage > 0)
			{
				// The ready flags make each stage's sequence start only once, even though Update
				// sees the same stage name every frame.
				if (config.getCurrentStage().stage_name == "fly1" && !stage1_ready)
				{
					stage1_ready = true;
					StartCoroutine(fall(stage1_left,stage1_right));
				}
				if (config.getCurrentStage().stage_name == "fly2" && !stage2_ready)
				{
					stage2_ready = true;
					StartCoroutine(fall(stage2_left,stage2_right));
				}
			}
		}

		IEnumerator fall(List<CUniversalObject> left, List<CUniversalObject> right)
		{
			yield return new WaitForSeconds(4);
			foreach (CUniversalObject obj in left)
			{
				obj.finishWorking();
			}
			yield return new WaitForSeconds(4);
			foreach (CUniversalObject obj in right)
			{
				obj.finishWorking();
			}
		}
	}
}
