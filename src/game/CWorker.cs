/*
 * Drives a worker through a per-frame state machine built on CPeople movement and animation calls.
 * addTarget sends it walking to a CUniversalObject. Once movement stops, it starts working: a
 * timer sized by the target's work time runs, and then the stage income is either loaded into the
 * bag for the walk home or credited to CLevelController at once. The walk home ends in the idle
 * E_WAIT state, where any bag contents are credited. putToSleep and moveBackPanic break into this
 * cycle with a short panic stop and a run home, and the after-work pause and the panic stop share
 * one wait timer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace game
{
    public class CWorker : CPeople
    {
        private E_WORKER_STATE state;
        /// <summary>
        /// Overwritten by the target's work time when a job starts, and read by OnGUI and the
        /// E_WORK case as the length of a job.
        /// </summary>
        private float work_max_timer = 1f;
        /// <summary>
        /// With a maximum of zero, the after-work pause and the panic stop end on the first Update
        /// that adds a frame's time, unless putToSleep has set the timer negative.
        /// </summary>
        private float wait_after_max_timer=0f;

        private float wait_after_current_timer;
        private float work_current_timer;
        private CUniversalObject target;
        private WorkerBag bag;
        private bool is_bag = true;
        /// <summary>
        /// When true, the worker is hidden while idle at home, and isWorkerInSave counts only such
        /// hidden idle workers.
        /// </summary>
        public bool invisible_wait_state = true;

        private Slider timing_slider;
        private Renderer starRenderer;

        /// <summary>
        /// The getter returns false when no star child was found, but the setter writes to the
        /// renderer directly, so it needs the star child to exist.
        /// </summary>
        public bool starActive
        {
            get 
            {
                return starRenderer != null ? starRenderer.enabled : false;
            }
            set 
            {
                starRenderer.enabled = value;
            }
        }

        // Use this for initialization
        void Start()
        {
            // Unity calls only this class's Start, so CPeople's setup has to be run from here
            // before the child lookups.
            base.Start();
            bag = new WorkerBag();

            // The timing bar is optional; it starts hidden and is shown only while a timed job
            // runs.
            if (CommonIncludes.getChildGameObject(gameObject, "timing") != null)
            {
                timing_slider = CommonIncludes.getChildGameObject(gameObject, "timing").GetComponent<Slider>();
                timing_slider.gameObject.SetActive(false);
            }

            // Starting hidden matches the hidden idle state the worker returns to at home.
            if (invisible_wait_state == true)
            {
                setVisible(false);
            }

            if (CommonIncludes.getChildGameObject(gameObject,"star") != null)
            {
                starRenderer = CommonIncludes.getChildGameObject(gameObject,"star").GetComponent<Renderer>();
            }
        }
        // Update is called once per frame
        void Update()
        {
            base.Update();
			// E_WAIT is idle, so no state logic runs until a target or panic sets a state.
			if (state != E_WORKER_STATE.E_WAIT)
				goToNextState ();
        }

        void OnGUI()
        {
            // The bar shows the elapsed share of the job, e.g. 0.5 s into a 2 s job gives 0.25.
            if (state == E_WORKER_STATE.E_WORK && timing_slider != null && timing_slider.IsActive())
            {
                timing_slider.value = work_current_timer / work_max_timer;
            }
        }

        /*WORKER*/
        public E_WORKER_STATE getCurrentState()
        {
            return state;
        }
        public void setDanceState()
        {
			// No case in goToNextState handles E_STOP, so the worker keeps dancing until
			// addTarget, removeTarget or a panic call sets another state.
			state = E_WORKER_STATE.E_STOP;
            setIdleState("dance");
        }
        public void addTarget(CUniversalObject _target)
        {
			target = _target;
			setStaticState("run");		
            moveTo(target.getPlacePos(), target.getOffsetPosition());
			// E_MOVE_TO makes Update wait for the movement started above to finish before work
			// begins.
			state =E_WORKER_STATE.E_MOVE_TO;
			setVisible(true);
		}

        public CUniversalObject getTarget()
        {
            return target;
        }

        public void removeTarget(CUniversalObject _target)
        {
            // Only the current target can release the worker; a call for any other object leaves
            // it unchanged.
            if (target == _target)
            {
                if (timing_slider != null)
                    timing_slider.gameObject.SetActive(false);

                state = E_WORKER_STATE.E_WAIT_AFTER;
                work_current_timer = 0.0f;
                // When the timer starts at zero, as it does after a normal pause, the default
                // pause of zero makes this test false, so the sit animation is skipped and the
                // next Update sends the worker home.
                if (wait_after_current_timer + Time.deltaTime < wait_after_max_timer)
                {
                    setIdleState("sit");
                }
                target = null;
            }
        }

        public bool isFreeState()
        {
            // A worker walking home empty-handed counts as free and can be given a new target, but
            // one carrying a full bag does not.
            return (state == E_WORKER_STATE.E_WAIT || state == E_WORKER_STATE.E_WAIT_AFTER || (state == E_WORKER_STATE.E_MOVE_FROM && bag.isEmpty()))? true:false;
        }

        /// <summary>
        /// Runs every frame outside E_WAIT. Each case either returns early while waiting, or
        /// switches state and starts the matching animation and movement.
        /// </summary>
        private bool goToNextState()
        {
            switch (state)
            {
                case E_WORKER_STATE.E_MOVE_TO:
                    {
                        // Waits here until the movement started by addTarget has finished.
                        if (isMoving == true)
                        {
                            break;
                        }
                        state = E_WORKER_STATE.E_WORK;
                        
                        if (target)
                        {
                            nextDirection(target.gameObject.transform.position);
                            if (target.getWorkerAnim() != string.Empty)
                            {
                                setStaticState(target.getWorkerAnim());
                            }
                            work_max_timer = target.getWorkTime();
                            target.startWorking();

                            // A work time of zero or less leaves the bar hidden and ends the job
                            // on the next Update, since the timer is already at or above it.
                            if(work_max_timer>0)
                                if (timing_slider != null)
                                {
                                    timing_slider.gameObject.SetActive(true);
                                }
                        }
                    }
                    break;
                case E_WORKER_STATE.E_WORK:
                    {
                        // E.g. a 2 s job at 60 frames per second completes after about 120 frames,
                        // and the timer then resets for the next job.
                        work_current_timer += Time.deltaTime;
                        if (work_current_timer < work_max_timer)
                        {
                            break;
                        }
                        work_current_timer = 0.0f;
                        
                        if (target)
                        {
                            CStageIncome income = target.getCurrentStageIncome();
                            if (income != null)
                            {
                                // Reputation is credited at once, at the target's position, and is
                                // zeroed on the income before the rest is checked and handed on.
                                if (income.income_res.repute != 0)
                                {
                                    CLevelController.Instance.addReputeRes(income.income_res.repute, target.transform.position);
                                    income.income_res.repute = 0;
                                }
                                if (income.isNotEmpty())
                                {
                                    // In bag mode the income is carried home and credited on
                                    // arrival; otherwise resources and items go straight to the
                                    // level and the worker pauses on site.
                                    if (is_bag == true)
                                    {
                                        bag.resource = income.income_res;
                                        bag.income_object = income.income_object;
                                        state = E_WORKER_STATE.E_MOVE_FROM;
                                        setStaticState("cargo");
                                        goHome();
                                    }
                                    else
                                    {
                                        CLevelController.Instance.addResource(income.income_res,true);
                                        foreach (CObjectCount item in income.income_object)
                                        {                                            
                                            CLevelController.Instance.addInventoryObject(item.object_name, item.count,true);
                                        }
                                        state = E_WORKER_STATE.E_WAIT_AFTER;
                                        setIdleState("sit");
                                    }
                                }
                                else
                                {
                                    state = E_WORKER_STATE.E_WAIT_AFTER;
                                    setIdleState("sit");
                                }
                            }
                            else
                            {
                                state = E_WORKER_STATE.E_WAIT_AFTER;
                                setIdleState("sit");
                            }
                            // The target is told the job ended and is released whichever income
                            // branch ran.
                            target.finishWorking();
                            target = null;
                        }
                        if (timing_slider != null)
                        {
                            timing_slider.gameObject.SetActive(false);
                        }
                    }
                    break;
                case E_WORKER_STATE.E_WAIT_AFTER:
                    {
                        // Example: with the default pause of zero, the first frame's time already
                        // reaches the limit, so the worker heads home on the same Update.
                        wait_after_current_timer += Time.deltaTime;
                        if (wait_after_current_timer < wait_after_max_timer)
                        {
                            break;
                        }
                        wait_after_current_timer = 0.0f;
                        state = E_WORKER_STATE.E_MOVE_FROM;
                        setStaticState("run");
                        goHome();
                    }
                    break;
                // Normal and panic returns end the same way once movement stops: idle at home,
                // scare effect off, and bag contents credited.
                case E_WORKER_STATE.E_MOVE_FROM:case E_WORKER_STATE.E_MOVE_BACK_PANIC:
                        {
                            if (isMoving == true)
                            {
                                break;
                            }
                            
                            setIdleState("sit");

                            if (invisible_wait_state == true)
                            {
                                setVisible(false);
                            }

                            state = E_WORKER_STATE.E_WAIT;
                            setEffectByName("scary_particle", false);
                            // The bag is empty after direct crediting or after a job with no
                            // income; a filled bag is credited and then cleared, so the next
                            // arrival does not pay again.
                            if ((is_bag && bag.isEmpty()))
                            {
                            }
                            else
                            {
                                CLevelController.Instance.addResource(bag.resource,true);
                                foreach (CObjectCount item in bag.income_object)
                                {
                                    CLevelController.Instance.addInventoryObject(item.object_name, item.count, true);
                                }
                                bag.resource = null;
                                bag.income_object = null;
                            }

                        }
                        break;
                    case E_WORKER_STATE.E_STOP_PANIC:
                        {
                            // Counts up from the -0.2 set by putToSleep, so with the default pause
                            // of zero the stop lasts about 0.2 s before the run home.
                            wait_after_current_timer += Time.deltaTime;
                            if (wait_after_current_timer < wait_after_max_timer)
                            {
                                break;
                            }
                            state = E_WORKER_STATE.E_MOVE_BACK_PANIC;
                            setStaticState("run");
                            goHome();
                            wait_after_current_timer = 0.0f;
                        }
                        break;
                
            }
            return false;
        }

        public bool isWorkerInPanic()
        {
            return (state == E_WORKER_STATE.E_MOVE_BACK_PANIC) ? true : false;
        }

        public bool isWorkerInSave()
        {
            return (state == E_WORKER_STATE.E_WAIT && invisible_wait_state == true) ? true : false;
        }

        public void moveBackPanic()
        {
            // Skips the panic stop entirely and resets the shared timer so that a later pause
            // starts from zero.
            wait_after_current_timer = 0.0f;
            state = E_WORKER_STATE.E_MOVE_BACK_PANIC;
            setStaticState("run");
            setEffectByName("scary_particle",true);
            goHome();
        }

        public void putToSleep()
        {
            // Resetting the timer on every call restarts the stop, so repeated calls keep the
            // worker sitting; the sit animation is set only on the first call.
            wait_after_current_timer = -0.2f;
            if (state != E_WORKER_STATE.E_STOP_PANIC)
            {
                state = E_WORKER_STATE.E_STOP_PANIC;
                setIdleState("sit");
            }
        }
    }
}
