/*
 * Spawns enemies on timers and tracks the live ones. Each EnemyBase is a spawner whose
 * moveNextEnemy coroutine, started in CEnemyController.Start, loads a prefab for its enemy type
 * and places it at the from object. It sends the enemy toward the nearest waypoint of the to
 * object, with at most max_count alive at once. Destroyed enemies free a slot in their spawner,
 * and a spawner stops for good once its respawn_object is no longer dangerous.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace game {
	[System.Serializable]
	public class EnemyBase {
		public GameObject from;
		public GameObject to;
		public E_ENEMY_TYPES enemy_type;
		public CUniversalObject respawn_object;

		public bool enable = true;
		public int max_count = 1;
		public int current_count = 0;
		public float timer = 30;
		public float start_timer = 10;

		public int from_near_point{get; private set;}
		public int to_near_point{get; private set;}

		/// <summary>
		/// Prefab names in Resources, indexed by the E_ENEMY_TYPES value; both mouse types load the
		/// same "mouse" prefab.
		/// </summary>
		private static string[] enemyNames = new string[10];
		static EnemyBase()
		{
			enemyNames[(int)E_ENEMY_TYPES.ENEMY_GOBLIN] = "goblin";
			enemyNames[(int)E_ENEMY_TYPES.ENEMY_SPIRIT] = "spirit";
			enemyNames[(int)E_ENEMY_TYPES.ENEMY_GOLEM] = "golem";
			enemyNames[(int)E_ENEMY_TYPES.ENEMY_MOUSE_STAY] = "mouse";
            enemyNames[(int)E_ENEMY_TYPES.ENEMY_MOUSE_RUN] = "mouse";
            enemyNames[(int)E_ENEMY_TYPES.ENEMY_FAIRY] = "fairy";
            enemyNames[(int)E_ENEMY_TYPES.ENEMY_ICE_GOLEM] = "ice_golem";
		}

		public UnityEngine.Coroutine curentMoveNextEnemy = null;

		private List<CEnemy> enemy = new List<CEnemy>();

		public IEnumerator moveNextEnemy ()
		{
			
			while (enable) {
				// The first wait is timer minus start_timer (20 seconds with the defaults of 30
				// and 10). start_timer is then zeroed, so later waits last the full timer.
				yield return new WaitForSeconds (timer - start_timer);
				start_timer = 0;
				// At max_count the spawner skips this round and tries again after the next wait.
				if (current_count < max_count) {
					current_count++;
                    Debug.Log(enemy_type);
					string name = EnemyBase.enemyNames[(int)enemy_type];
                    GameObject new_enemy = (GameObject) GameObject.Instantiate(Resources.Load(name));
					new_enemy.GetComponent<CEnemy> ().setCurrentPosition(from.transform.position);
					from_near_point = CWaypoins.Instance.getNearPoint (from.transform.position);
					to_near_point = CWaypoins.Instance.getNearPoint (to.transform.position);
					new_enemy.GetComponent<CEnemy> ().config (from_near_point, to_near_point, enemy_type);
					CEnemyController.Instance.enemy.Add (new_enemy.GetComponent<CEnemy> ());
				}
			}
		}

		public void removeEnemy() {
			current_count--;
		}
	};

    public class CEnemyController : MonoBehaviour {

		public	List<EnemyBase> enemies_base;
		public List<CEnemy> enemy;
		public static CEnemyController Instance {get; private set;}

		void OnEnable () {
			Instance = this;
		}

		void Start () {
			foreach (var item in enemies_base) {
				item.curentMoveNextEnemy = StartCoroutine(item.moveNextEnemy());
			}
		}

		/// <summary>
		/// Credits the first spawner whose nearest start waypoint equals the enemy's start_pos,
		/// then drops the enemy from the live list.
		/// </summary>
		public void destroyEnemy (CEnemy _enemy) {
			foreach (var item in enemies_base) {
				if(item.from_near_point == _enemy.start_pos)
				{
					item.removeEnemy();
					break;
				}
			}
			enemy.Remove(_enemy);
		}

		void Update () {
			foreach (var item in enemies_base) {
                // Checked every frame: when the respawn object exists and is not dangerous, the
                // spawner is disabled and its coroutine stopped.
                if (item.respawn_object && !item.respawn_object.config.danger)
                {  
                    item.enable = false;
                    item.max_count = 0;
                    StopCoroutine(item.curentMoveNextEnemy);
                }
			}
		}

		/// <summary>
		/// Returns the first live enemy without weather set, or null when there is none.
		/// </summary>
		public CEnemy getFreeEnemy ()
		{
			foreach (var item in enemy) {
				if (!item.weather_set) {
					return item;
				}
			}
			return null; 
		}
		
	}
}
