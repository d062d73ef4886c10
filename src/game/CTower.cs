/*
 * Fires at enemies while its object is working in the work stage. blast polls every wait_timer
 * seconds, asks CEnemyController for a free enemy, and shoots only if that enemy's weather matches
 * the current stage's weather. Each shot starts bulletFly, which moves a copy of the child bullet
 * to where the enemy stood and then kills the enemy.
 */
using game;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace game
{
    public class CTower : MonoBehaviour
    {
        /// <summary>
        /// After a shot, blast waits cd_timer and then wait_timer, so with the defaults shots come
        /// at most once every 2 seconds.
        /// </summary>
        public float cd_timer = 1.5f;
        public float bullet_timer = 7.0f;
        public float wait_timer = 0.5f;

        GameObject bullet;
        Vector3 bullet_start_pos;
        AudioSource audio;

        // Use this for initialization
        void Start()
        {
            bullet = CommonIncludes.getChildGameObject(this.gameObject, "bullet");
            // Captured once in Start; every shot starts from this point.
            bullet_start_pos = bullet.transform.position;
            audio = this.gameObject.AddComponent<AudioSource>();
            audio.loop = false;
            audio.clip = Resources.Load("Fireball_Hit") as AudioClip;
            StartCoroutine(blast());
        }

        // Update is called once per frame
        void Update()
        {

        }


        IEnumerator blast()
        {
            var conf = gameObject.GetComponent<CUniversalObject>().config;
            while (true)
            {
                if (this.gameObject.GetComponent<CUniversalObject>().is_object_work && conf.getCurrentStage().stage_name == "work_stage")
                {
                    // A null enemy or a weather mismatch skips this round, which then waits only
                    // wait_timer.
                    CEnemy enemy = CEnemyController.Instance.getFreeEnemy();
                    if (enemy && enemy.weather == conf.getCurrentStage().weather)
                    {
                        audio.Play();
                        enemy.setWeather();
                        StartCoroutine(bulletFly(enemy));
                        yield return new WaitForSeconds(cd_timer);
                    }
                }
                yield return new WaitForSeconds(wait_timer);
            }
        }

        /// <summary>
        /// Each shot flies its own copy of the bullet, so shots fired before the last one lands
        /// don't move the same sprite.
        /// </summary>
        IEnumerator bulletFly(CEnemy enemy)
        {
            float elapsed_time = 0.0f;

            // The target point is taken once at launch, so the shot flies to where the enemy was,
            // not to where it moves.
            Vector3 enemy_pos = enemy.gameObject.transform.position;
            enemy_pos.z = bullet_start_pos.z;
            GameObject shot = Instantiate(bullet);
            shot.GetComponent<SpriteRenderer>().enabled = true;
            while (elapsed_time < bullet_timer)
            {
                elapsed_time += Time.deltaTime;
                // elapsed_time / bullet_timer runs from 0 to 1, e.g. at 3.5 s of 7 the shot is
                // halfway; Lerp clamps the final overshoot to the target.
                shot.transform.position = Vector3.Lerp(bullet_start_pos, enemy_pos, elapsed_time / bullet_timer);

                yield return new WaitForEndOfFrame();
            }

            // The enemy dies when the flight time ends, wherever it is by then.
            enemy.deathEnemy();
            Destroy(shot);
            yield break;
        }
    }
}
