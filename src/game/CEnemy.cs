/*
 * Drives a spawned enemy: after config it walks between two waypoints, and when a leg ends it is
 * removed, goes idle or starts the return leg. Until it dies, it also asks CUnitController every
 * frame to scare workers. setWeather marks the enemy as taken, so CEnemyController.getFreeEnemy
 * skips it. deathEnemy either plays a kill sequence and destroys the object or, for an enemy
 * without weather, runs its CUniversalObject for a while and returns it to standing.
 */
using UnityEngine;
using System.Collections;

namespace game {

	public class CEnemy : CPeople {

		public bool is_mouse_enter = false;


		public bool isFlying = true;

		public int start_pos = -1;
		public int finish_pos = -1;

		/// <summary>
		/// Holds the waypoint where the current leg really ends, which can be a danger point short
		/// of the target; the next leg starts from it.
		/// </summary>
		private int finish_pos_danger = -1;

		/// <summary>
		/// Chooses the end the next patrol leg heads for: true means back to start_pos.
		/// </summary>
		private bool road_to = true;

		public E_WEATHER_STATES weather = E_WEATHER_STATES.E_SUN;
		public E_ENEMY_STATE state = E_ENEMY_STATE.E_STAY;
		public bool weather_set {get; private set;}
		private GameObject weather_pos;
		public AudioClip create_enemy;
		public AudioClip kill_enemy;

		public E_ENEMY_TYPES enemy_type;

		private void Start ()
		{
			if (gameObject.GetComponent<AudioSource> () && CProfileManager.Instance) {
				gameObject.GetComponent<AudioSource> ().volume = CProfileManager.Instance.current_profile.sound_volume;
				gameObject.GetComponent<AudioSource> ().clip = create_enemy;
				gameObject.GetComponent<AudioSource> ().Play ();
			}
		}

		/// <summary>
		/// Calls CPeople's Start here, so that setup runs again each time the object is enabled.
		/// The weather_pos child is also looked up here and must exist for getWeatherPos.
		/// </summary>
		void OnEnable ()
		{
			base.Start ();
			weather_pos = gameObject.getChildGameObject ("weather_pos");
			weather_set = false;
		}

		void Update ()
		{
			base.Update ();
			if (state != E_ENEMY_STATE.E_STAY) {
				goToNextState ();
			}
			if (state != E_ENEMY_STATE.E_DEATH) {
				CUnitController.Instance.scaryWorker (this);
			}
		}

		private bool need_show_arrow = true;

		/// <summary>
		/// Setting E_MOVE_TO_OBJECT makes Update check every frame whether the leg has ended.
		/// </summary>
		public void config (int from, int to, E_ENEMY_TYPES _type)
		{
			start_pos = from;
			finish_pos = to;
			state = E_ENEMY_STATE.E_MOVE_TO_OBJECT;

			setStaticState ("run");
			moveFromTo (from, to);
			enemy_type = _type;
		}

		/// <summary>
		/// True only when both ends are still -1, that is, config was never called.
		/// </summary>
		private bool isNotConfigure ()
		{
			return start_pos == -1 && start_pos == finish_pos;
		}

		private void goToNextState ()
		{
			switch (state) {
			case E_ENEMY_STATE.E_DEATH:
			case E_ENEMY_STATE.E_STAY:
				break;
			// Acts only once the current leg has ended. Patrolling enemies alternate: from
			// finish_pos_danger back to start_pos, then from there out to finish_pos, flipping
			// road_to each time.
			default:
				if (!isMoving) {
					if (enemy_type == E_ENEMY_TYPES.ENEMY_MOUSE_RUN) {
						CEnemyController.Instance.destroyEnemy (this);
						Destroy (gameObject);
					} else if (enemy_type == E_ENEMY_TYPES.ENEMY_SPIRIT || enemy_type == E_ENEMY_TYPES.ENEMY_MOUSE_RUN || isNotConfigure ()) {
						startIdle ();
					} else {
						if (road_to) {
							moveFromTo (finish_pos_danger, start_pos);
						} else {
							moveFromTo (finish_pos_danger, finish_pos);
						}
						road_to = !road_to;
					}
				}
				break;
			}
		}

		private void moveFromTo (int from, int to)
		{
			if (isFlying) {
				base.moveFromTo (from, to);
				finish_pos_danger = to;
			} else {
				// Walking enemies ask CWaypoins for a danger point on the road. When one is found
				// (index 0 or more) they move only to it, and finish_pos_danger takes the value
				// that the three-argument overload returns.
				int point = CWaypoins.Instance.isRoadDanger (from, to);
				Debug.Log (point);
				if (point >= 0) {
					var mid = CWaypoins.Instance.getPoint (point).position;
					finish_pos_danger = moveFromTo (from, point, mid);
				} else {
					base.moveFromTo (from, to);
					finish_pos_danger = to;
				}
			}
		}

		public void startIdle ()
		{
			if (state == E_ENEMY_STATE.E_STAY) {
				return;
			}
			state = E_ENEMY_STATE.E_STAY;
			setIdleState ("start_idle");
		}

		/// <summary>
		/// A repeat call while in E_DEATH does nothing. An enemy whose weather is E_NULL_WEATHER is
		/// not destroyed here: its CUniversalObject works for 2.5 seconds, and 0.5 seconds later
		/// the state returns to E_STAY.
		/// </summary>
		public void deathEnemy ()
		{
			if (state == E_ENEMY_STATE.E_DEATH) {
				return;
			}
			state = E_ENEMY_STATE.E_DEATH;
			if (weather == E_WEATHER_STATES.E_NULL_WEATHER) {
				StartCoroutine (destroyUniversalEnemy ());
			} else { 
				setIdleState ("death");
				CInGameAwards.Instance.addProgress("enemy_kill", 1);
				if (gameObject.GetComponent<AudioSource> () && CProfileManager.Instance) {
					gameObject.GetComponent<AudioSource> ().volume = CProfileManager.Instance.current_profile.sound_volume;
					gameObject.GetComponent<AudioSource> ().clip = kill_enemy;
					gameObject.GetComponent<AudioSource> ().Play ();
				}
				StartCoroutine (destroyEnemy ());
				if (enemy_type == E_ENEMY_TYPES.ENEMY_FAIRY) {
					CLevelController.Instance.addInventoryObject("fairy", 1, true);
				}				
			}
		}

		private IEnumerator destroyEnemy ()
		{
			// Waits 2.5 seconds, then removes the enemy from CEnemyController and destroys the
			// object.
			yield return new WaitForSeconds (2.5f);
			CEnemyController.Instance.destroyEnemy (this);
			Destroy (gameObject);
		}

		private IEnumerator destroyUniversalEnemy() {
			CUniversalObject uniObj = gameObject.GetComponent<CUniversalObject>();
			uniObj.startWorking();
			yield return new WaitForSeconds (2.5f);
			uniObj.finishWorking();
			yield return new WaitForSeconds (0.5f);
			state = E_ENEMY_STATE.E_STAY;
		}

		void OnMouseEnter ()
		{
			if (CLevelController.Instance.isUIPanelVisible ()) {
				return;
			}
			is_mouse_enter = true;
			StartCoroutine (showArrow ());
		}

		/// <summary>
		/// need_show_arrow lets the arrow animation start at most once every 3 seconds, however
		/// often the pointer enters.
		/// </summary>
		private IEnumerator showArrow ()
		{
			if (!need_show_arrow) {
				yield break;
			}
			need_show_arrow = false;
			if (gameObject.getChildGameObject ("arrow")) {
				gameObject.getChildGameObject ("arrow").GetComponent<Animator> ().Play ("show", -1, 0f);
			}
			yield return new WaitForSeconds (3);
			need_show_arrow = true;
			yield break;
		}

		void OnMouseExit ()
		{
			is_mouse_enter = false;
		}

		public Vector3 getWeatherPos ()
		{
			return weather_pos.transform.position;
		}

		public void setWeather ()
		{
			if (gameObject.getChildGameObject ("arrow")) {
				gameObject.getChildGameObject ("arrow").SetActive (false);
			}
			// Disabling the collider stops further mouse enter and exit events; weather_set makes
			// getFreeEnemy pass over this enemy.
			gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			weather_set = true;
		}
	}
}
