/*
 * Fires cannonballs along an arc at CUniversalObject targets. When a hero arrives, Aim asks every
 * CAim to offer a fire button for this cannon's weather. The chosen aim calls FireTo, which runs
 * fireFly as a hero volley that pays out the target's stage income and finishes work on both
 * objects. With pirateTarget set, Start also runs pirateStage, which shoots single balls at that
 * target while the cannon stays in its starting stage. onHeroCome and fireFly are virtual so
 * subclasses can react to aiming and change the shot.
 */
using UnityEngine;
using System.Collections;
using System;

namespace game
{
    public class CCannon : MonoBehaviour
    {
        public CUniversalObject pirateTarget;

        public int shotsPerVolley = 1;
        public E_WEATHER_STATES weather = E_WEATHER_STATES.E_NULL_WEATHER;
        public AudioClip put_fire_out;
        public AudioClip cannon_shot;
        public AudioClip detonation;

        protected AudioSource audioSource;

        private GameObject cannonball;
        private Vector3 cannonballStartPosition;
        private int targetCount;
        private Animator Captain;
        private Animator imageAnimator;
        private ParticleSystem bam_particle;
        private ParticleSystem blast;
        protected CUniversalObject cannonObj;
        // Use this for initialization
        void Start()
        {
            // An unset weather defaults to E_CANNON, the value CAim compares with each target
            // stage's weather.
            if (weather == E_WEATHER_STATES.E_NULL_WEATHER)
            {
                weather = E_WEATHER_STATES.E_CANNON;
            }

            audioSource = gameObject.AddComponent<AudioSource>();

            this.cannonball = CommonIncludes.getChildGameObject(this.gameObject, "cannonball");
            this.blast = CommonIncludes.getChildGameObject(this.cannonball, "holder").GetComponentInChildren<ParticleSystem>();
            this.cannonballStartPosition = this.cannonball.transform.position;
            // Between shots the ball waits off screen at (-20, -20), and it returns there after
            // each detonation.
            this.cannonball.transform.position = new Vector3(-20, -20);
            this.Captain = CommonIncludes.getChildGameObject(this.gameObject, "capitan").GetComponent<Animator>();
            cannonObj = this.gameObject.GetComponent<CUniversalObject>();

            imageAnimator = CommonIncludes.getChildGameObject(gameObject, "main_image").GetComponent<Animator>();

            bam_particle = CommonIncludes.getChildGameObject(gameObject, "bam_particle").GetComponent<ParticleSystem>();

            GameObject target_effects = CommonIncludes.getChildGameObject(gameObject, "target_effects");
            // The target effects are moved over the pirate target; with no target, their particles
            // are stopped.
            if (pirateTarget)
            {
                target_effects.transform.position = pirateTarget.transform.position;
            }
            else
            {
                target_effects.GetComponentInChildren<ParticleSystem>().Stop();
            }

            if (pirateTarget)
            {
                StartCoroutine(pirateStage());
            }
        }

        public void Aim()
        {
            playClip(put_fire_out);
            // targetCount is the number of aims that accepted. With none, the cannon is removed as
            // the worker's target.
            targetCount = 0;
            foreach (var aim in CAim.LevelAims)
            {
                targetCount += aim.ShowFireButton(this);
            }
            onHeroCome(targetCount > 0);

            if (targetCount <= 0)
            {
                CUnitController.Instance.removeWorkerTarget(this.cannonObj, false);
            }
        }

        protected virtual void onHeroCome(bool isStartFire)
        {
        }

        public void FireTo(CUniversalObject target)
        {
            target.showMarker_V(true);
            Debug.Log("StartCoroutine fireFly");
            StartCoroutine(fireFly(target,true));
        }

        protected virtual IEnumerator fireFly(CUniversalObject target,bool isHeroFire)
        {
            if (!isHeroFire)
                playClip(cannon_shot);
            // A hero volley fires shotsPerVolley balls, while a pirate shot fires one. Only pirate
            // shots play cannon_shot at the start.
            var shotsCount = isHeroFire ? this.shotsPerVolley : 1;
            Debug.Log("shotsCount " + shotsCount);
            for (int i = 0; i < shotsCount; ++i)
            {
                // The cannon's own work finishes as the last ball of a hero volley starts, before
                // that ball flies.
                if (isHeroFire && i == shotsCount - 1)
                {
                    cannonObj.finishWorking();
                }
                Debug.Log("i " + i);

                if (imageAnimator)
                {
                    imageAnimator.Play("fire", -1, 0);
                }

                bam_particle.Clear();
                bam_particle.Play();

                cannonball.transform.position = cannonballStartPosition;
                // heght is delta turned 90 degrees, flipped to point upward, and quartered, which
                // gives the arc's peak displacement. For delta (8, 0) it is (0, 2), so the ball
                // peaks 2 units above the midpoint.
                var delta = target.transform.position - cannonballStartPosition;
                var heght = new Vector3(-delta.y, delta.x);
                if (heght.y < 0)
                {
                    heght *= -1;
                }
                heght /= 4;
                // t runs from 0 to 1 at 0.75 per second, so a flight takes about 1.33 s. tt maps t
                // to -1..1, so 1 - tt*tt is 0 at both ends and 1 at t = 0.5, bending the straight
                // path by heght. The rotation turns the ball's left axis along the step just
                // taken.
                for (var t = 0.0f; t < 1; t += Time.deltaTime * 3f / 4)
                {
                    var tt = 2 * t - 1;
                    Vector2 old_position = this.cannonball.transform.position;
                    this.cannonball.transform.position = delta * t + cannonballStartPosition + heght * (1 - tt * tt);
                    Vector2 infly_delta = (Vector2)this.cannonball.transform.position - old_position;
                    this.cannonball.transform.rotation = Quaternion.FromToRotation(Vector3.left, infly_delta);
                    yield return null;
                }
                // Income is paid when the ball lands, before the blast plays.
                if (isHeroFire)
                    getIncom(target);
                this.cannonball.transform.rotation = Quaternion.Euler(0, 0, 0);
                this.blast.Play();

                playClip(detonation);

                // The ball stays in place for one frame as the blast starts, then it is hidden.
                yield return null;
                this.cannonball.transform.position = new Vector3(-20, -20);

                if (isHeroFire)
                    target.finishWorking();
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// Pays out the target's current stage income. Repute goes through addReputeRes at the
        /// target's position and is then zeroed on the returned income, so the addResource call
        /// does not add it a second time. Objects enter the inventory one entry at a time.
        /// </summary>
        private void getIncom(CUniversalObject target)
        {
            CStageIncome incom = target.getCurrentStageIncome();
            if (incom != null)
            {
                if(incom.income_res.repute!=0)
                {
                    CLevelController.Instance.addReputeRes(incom.income_res.repute,target.transform.position);
                    incom.income_res.repute = 0;
                }
                CLevelController.Instance.addResource(incom.income_res, true);
                foreach (CObjectCount count in incom.income_object)
                {
                    CLevelController.Instance.addInventoryObject(count.object_name, count.count, true);
                }
            }
        }

        private IEnumerator pirateStage()
        {
            // The target's stage weather is switched to E_OFF_CANNON while the loop runs and
            // restored afterward. The loop runs only if reading the value back gives E_OFF_CANNON.
            E_WEATHER_STATES startTargetWeather = pirateTarget.config.getCurrentStage().weather;
            pirateTarget.config.getCurrentStage().weather = E_WEATHER_STATES.E_OFF_CANNON;
            if (pirateTarget.config.getCurrentStage().weather != E_WEATHER_STATES.E_OFF_CANNON)
            {
                yield break;
            }

            CUniversalObject cannonObj = this.gameObject.GetComponent<CUniversalObject>();

            int startStage = cannonObj.config.current_stage;

            while (true)
            {
                // Each cycle waits 9–12 s. A stage change of the cannon ends the loop, and a
                // positive V marker skips the shot. Both checks repeat after the 2.5 s captain
                // animation because either can change during it.
                yield return new WaitForSeconds(UnityEngine.Random.Range(9.0f, 12.0f));
                if (cannonObj.config.current_stage != startStage)
                {
                    break;
                }
                if (cannonObj.getVMarkerState() > 0)
                {
                    continue;
                }

                Captain.Play("work");
                playClip(put_fire_out);
                yield return new WaitForSeconds(2.5f);
                Captain.Play("idle");

                if (cannonObj.config.current_stage != startStage)
                {
                    break;
                }
                if (cannonObj.getVMarkerState() > 0)
                {
                    continue;
                }
                Debug.Log("Fire");
                // fireFly runs as its own coroutine, so the next cycle's wait starts without
                // waiting for the ball to land.
                StartCoroutine(fireFly(pirateTarget,false));
            }

            // After the loop, the aiming particles stop and an exclamation shows for 3 s.
            Debug.Log("fin");
            pirateTarget.config.getCurrentStage().weather = startTargetWeather;
            GameObject target_effects = CommonIncludes.getChildGameObject(this.gameObject, "target_effects");
            target_effects.GetComponentInChildren<ParticleSystem>().Stop();
            CommonIncludes.getChildGameObject(target_effects, "exclamation").SetActive(true);
            yield return new WaitForSeconds(3.0f);
            CommonIncludes.getChildGameObject(target_effects, "exclamation").SetActive(false);
        }

        /// <summary>
        /// Volume follows CSoundManager's sound_volume, or full volume when there is no manager.
        /// Each call replaces the clip, which cuts off any sound still playing on this source.
        /// </summary>
        protected void playClip(AudioClip audioClip)
        {
            if (!CSoundManager.Instance)
            {
                audioSource.volume = 1.0f;
            }
            else
                audioSource.volume = CSoundManager.Instance.sound_volume;
            audioSource.clip = audioClip;
            audioSource.loop = false;
            audioSource.Play();
        }

    }
}
