/*
 * A hero unit driven by a per-frame state machine. addTarget sends it running to an object.
 * goToNextState then moves it through work, a short wait and the walk home, and pays the target's
 * stage income when the work time runs out. fightWithEnemy is a coroutine that kills an eligible
 * enemy, plays a 1.8 second fight animation and pauses movement; while it runs, is_fight_state
 * freezes the state machine. The hero registers itself with CUnitController once its child
 * Animator's sprite becomes enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace game {
    public class CHero : CPeople
    {
        public E_PEOPLE_TYPE hero_type = E_PEOPLE_TYPE.E_HERO;
        private E_HERO_STATE state;
        /// <summary>
        /// While true, Update skips the state machine and isFreeState reports the hero as busy.
        /// </summary>
        private bool is_fight_state = false;
    
        public string dance_anim = "happy";
    
        /// <summary>
        /// Replaced by the target's work time when the hero reaches it; OnGUI divides by it to fill
        /// the slider.
        /// </summary>
        private float work_max_timer = 1f;
        /// <summary>
        /// Keeps its default of 0 in this class, so the WAIT_AFTER state moves on the first frame
        /// it is checked.
        /// </summary>
        private float wait_after_max_timer;
        private float wait_after_current_timer;
        private float work_current_timer;
    
        private CUniversalObject target;
        private Slider timing_slider;
    
        public AudioClip attack_enemy_sound;
        private AudioSource audio_source;

        SpriteRenderer activateImage;

        // Use this for initialization
        void Start()
        {
            base.Start ();
            // The timing slider is optional; every later use checks it for null.
            if (CommonIncludes.getChildGameObject(gameObject, "timing")) {
                timing_slider = CommonIncludes.getChildGameObject (gameObject, "timing").GetComponent<Slider> ();
                timing_slider.gameObject.SetActive (false);
            }    
            setIdleState ("stay");
        
            // Created at runtime and looped; it plays only during the fight window in
            // fightWithEnemy.
            audio_source = gameObject.AddComponent<AudioSource> ();
            audio_source.clip = attack_enemy_sound;
            audio_source.loop = true;
            if (CSoundManager.Instance)
            {
                audio_source.volume = CSoundManager.Instance.sound_volume;
            }

            // Watches the sprite renderer on the first child Animator; Update uses its enabled
            // flag as the signal to register the hero.
            activateImage = gameObject.GetComponentInChildren<Animator>().GetComponent<SpriteRenderer>();;
        }
    
        // Update is called once per frame
        void Update()
        {
            base.Update();
            // Waiting and fighting heroes do not advance their state.
            if (state != E_HERO_STATE.E_HERO_WAIT && !is_fight_state) {
                goToNextState ();
            }

            if(activateImage && activateImage.enabled)
            {
                // Clearing the reference makes this registration block run only once.
                activateImage = null;
                CUnitController.Instance.heroes.Add(this);
                if (hero_type == E_PEOPLE_TYPE.E_DRAGON) {
                    CLevelController.Instance.addInventoryObject ("dragon_small", 1, false);
                }
            }
        }
    
        void OnGUI()
        {
            if (state == E_HERO_STATE.E_HERO_WORK && timing_slider != null && timing_slider.IsActive ()) {
                // Shows the fraction of work done, for example 0.5 s of a 2 s job gives 0.5.
                timing_slider.value = work_current_timer / work_max_timer;
            }
        }
    
        public E_HERO_STATE getCurrentState()
        {
            return state;
        }
    
        public void setDanceState()
        {
            // goToNextState has no case for PROBLEM_STOP, so a dancing hero stays in place and is
            // not free until its state is set elsewhere.
            state = E_HERO_STATE.E_HERO_PROBLEM_STOP;
            setIdleState (dance_anim);
        }
    
        public void addTarget(CUniversalObject _target)
        {
            target = _target;

            setStaticState ("run");
            moveTo(target.getPlacePos (), target.getOffsetPosition ());
            // The state changes after moveTo; MOVE_TO_OBJECT becomes WORK once isMoving turns
            // false.
            state = E_HERO_STATE.E_HERO_MOVE_TO_OBJECT;
        }
    
        public CUniversalObject getTarget()
        {
            return target;
        }
    
        public void removeTarget(CUniversalObject _target)
        {
            // Only clears the target if it is this hero's current target; any other object is
            // ignored.
            if (target == _target) {
                if (timing_slider != null) {
                    timing_slider.gameObject.SetActive (false);
                }
                state = E_HERO_STATE.E_HERO_WAIT_AFTER;
                setIdleState ("sit");
                target = null;
            }
        }
    
        public bool isFreeState()
        {
            if ((state == E_HERO_STATE.E_HERO_WAIT || state == E_HERO_STATE.E_HERO_WAIT_AFTER || state == E_HERO_STATE.E_HERO_MOVE_FROM) && !is_fight_state) {
                return true;
            }
            return false;
        }
    
        bool goToNextState()
        {
            switch (state) {
                case E_HERO_STATE.E_HERO_CANNON_FIRE:
                    // Cannon duty ends when the target's worker animation is no longer
                    // "cannon_fire"; the hero then runs home.
                    if(target.getWorkerAnim() != "cannon_fire")
                    {
                        state = E_HERO_STATE.E_HERO_MOVE_FROM;
                        setStaticState ("run");
                        goHome();
                    }
                    break;
                case E_HERO_STATE.E_HERO_MOVE_TO_OBJECT:
                    if (!isMoving) {
                        state = E_HERO_STATE.E_HERO_WORK;
                        if (target) {
                            nextDirection(target.gameObject.transform.position);
                            // An empty worker animation keeps whichever animation is already set,
                            // normally "run".
                            if (target.getWorkerAnim () != string.Empty) {
                                if (target.getWorkerAnim() == "cannon_fire")
                                {
                                    state = E_HERO_STATE.E_HERO_CANNON_FIRE;
                                    setIdleState ("stay");
                                    target.GetComponent<CCannon>().Aim();
                                    // Leaves the switch early, so a cannon target never starts the
                                    // work timer or the slider.
                                    break;
                                }else
                                {
                                    setStaticState (target.getWorkerAnim ());
                                }                                
                            }
                            work_max_timer = target.getWorkTime ();
                            target.startWorking ();
                            if (work_max_timer > 0 && timing_slider != null) {
                                timing_slider.gameObject.SetActive (true);
                            }
                        }
                    }
                    break;
                case E_HERO_STATE.E_HERO_WORK:
                    work_current_timer += Time.deltaTime;
                    // The timer adds up frame time; with a work time of 2 the payout happens on
                    // the first frame the total reaches 2 s.
                    if (work_current_timer >= work_max_timer) {
                        work_current_timer = 0;
                        if (target) {
                            CStageIncome income = target.getCurrentStageIncome ();
                            if (income != null) {
                                if (income.income_res.repute != 0) {
                                    CLevelController.Instance.addReputeRes (income.income_res.repute, target.transform.position);
                                    // Repute is paid separately with the target's position, then
                                    // zeroed so addResource does not count it a second time in
                                    // this payout.
                                    income.income_res.repute = 0;
                                }
                                CLevelController.Instance.addResource (income.income_res, true);
                                foreach (CObjectCount cur in income.income_object) {
                                    CLevelController.Instance.addInventoryObject (cur.object_name, cur.count, true);
                                }
                            }
                            state = E_HERO_STATE.E_HERO_WAIT_AFTER;
                            setIdleState ("stay");
                            target.finishWorking ();
                            target = null;
                        }
                        if (timing_slider != null) {
                            timing_slider.gameObject.SetActive (false);
                        }
                    }
                    break;
                case E_HERO_STATE.E_HERO_WAIT_AFTER:
                    wait_after_current_timer += Time.deltaTime;
                    if (wait_after_current_timer >= wait_after_max_timer) {
                        wait_after_current_timer = 0;
                        state = E_HERO_STATE.E_HERO_MOVE_FROM;
                        setStaticState ("run");
                        goHome();
                    }
                    break;
                case E_HERO_STATE.E_HERO_MOVE_FROM:
                    if (!isMoving) {
                        setIdleState ("stay");
                        state = E_HERO_STATE.E_HERO_WAIT;
                    }
                    break;
            }
            // The return value is always false and Update ignores it.
            return false;
        }
    
        public IEnumerator fightWithEnemy(CEnemy enemy)
        {
            // Bosses are skipped, as are enemies whose weather is already set and enemies whose
            // weather is a key in toSimpleWeather.
            if (enemy.enemy_type == E_ENEMY_TYPES.ENEMY_BOSS) {
                yield break;
            }
            if (enemy.weather_set) {
                    yield break;
            }
            if (CommonIncludes.toSimpleWeather.ContainsKey(enemy.weather))
            {
                yield break;
            }
            // The enemy is killed before any animation plays; dragons stop here, with no fight
            // animation and no pause in movement.
            enemy.setWeather();
            enemy.deathEnemy ();
            if (hero_type == E_PEOPLE_TYPE.E_DRAGON) {
                yield break;
            }
        
            // Saves the current animation so it can be restored once the fight is over.
            string tmp_prefix = getAnimationName ();
            bool isMoveBeforeFight = isMoving;
            if (isMoveBeforeFight) {
                pauseMove (true);
            }

            if (enemy.enemy_type== E_ENEMY_TYPES.ENEMY_FAIRY)
            {
                
                setStaticState ("talk");
            }else
            if (hero_type != E_PEOPLE_TYPE.E_WOMAN_HERO) {
                setStaticState ("attack");
                
            } else {
                setStaticState ("magic");
            }
        
            is_fight_state = true;
            audio_source.Play ();
            // For these 1.8 s, is_fight_state keeps Update from advancing the state machine.
            yield return new WaitForSeconds (1.8f);
            audio_source.Stop ();
            is_fight_state = false;
        

            // Restores the earlier animation unless the hero is now working, in which case the
            // work animation stays.
            if (state != E_HERO_STATE.E_HERO_WORK) {
                setStaticState (tmp_prefix);
            }
        
            if (isMoveBeforeFight) {
                pauseMove (false);
            }
        }
    }
}
