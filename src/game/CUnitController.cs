/*
 * Runs the level's units: a pool of workers, the heroes placed in the scene, the queues of targets
 * they are sent to, worker purchases, speed changes, enemy scares and the worker icons. Awake
 * appends inGameMaxWorkers spawned workers after any assigned in the inspector, and only the first
 * workersCount entries count as in play; purchases, artefacts and magic workers raise that count.
 * Other code queues targets through addWorkerTarget and addHeroTarget, Update hands them to free
 * units, and removeWorkerTarget takes them back. Awake reads CWaypoins.Instance, so the waypoint
 * object must already be enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game
{
    public class CUnitController : MonoBehaviour
    {
        static public CUnitController Instance
        {
            get; private set;
        }
        /// <summary>
        /// Number of workers spawned in Awake and number of icon slots OnGUI updates.
        /// </summary>
        static private int inGameMaxWorkers = 7;
        /// <summary>
        /// Index of the waypoint nearest the door, or -1 when the waypoint list is empty.
        /// </summary>
        private int place_pos = 0;
        /// <summary>
        /// Inspector-assigned workers come first, then spawned ones. Only the first workersCount
        /// entries get targets, icons and scares.
        /// </summary>
        public List < CWorker > workers;
        /// <summary>
        /// Workers in play, and also the list index of the next worker that a purchase, artefact or
        /// magic call brings in.
        /// </summary>
        private int workersCount;
        /// <summary>
        /// Workers brought in by addMagickWorker and not yet taken out by remMagickWorker.
        /// </summary>
        private int magickWorkersCount;
        public List < CHero > heroes;
        /// <summary>
        /// Queue of targets waiting for a free worker. Update always hands out index 0 first.
        /// </summary>
        private List<CUniversalObject> worker_targets;
        private List<CUniversalObject> hero_targets;
        public Vector3 door_position
        {
            get; private set;
        }
        /// <summary>
        /// Base worker speed given to every worker in Start. speedUp, speedUpByPercent and slowUnit
        /// change or reapply it later.
        /// </summary>
        public float default_speed = 0.04f;
        public float default_hero_speed = 0.06f;
        public float slow_speed = 0.02f;
        public float debug_default_speed = 0.08f;
        private GameObject worker_icons;
        /// <summary>
        /// One price per purchase stage, indexed by upgrade_stage.
        /// </summary>
        private List<CResource> upgrade_price;
        private int upgrade_stage = 0;
        private int bought_workers = 0;
        private Button upgrade_button;

        public AudioClip add_worker_sound;
        public AudioClip delete_target_sound;
        public AudioClip scary_sound;
        public AudioClip fairy_sound;
        private AudioSource audio;
        /// <summary>
        /// Total worker limit for purchases. It is replaced by CLevelConfig when one exists, and at
        /// 2 or less the upgrade panel is hidden.
        /// </summary>
        private int max_worker_count = 2;
        void OnEnable()
        {
            Instance = this;
        }
        void Awake()
        {
            // Read before instantiateWorkers appends, so only inspector-assigned workers start in
            // play. With none assigned, the count starts at zero.
            workersCount = workers.Count;
            Vector3 pos = transform.position;

            // The door is the child "waypoint" when it exists, otherwise the controller's own
            // position.
            GameObject wp = CommonIncludes.getChildGameObject(gameObject, "waypoint");
            if (wp)
            {
                pos = wp.transform.position;
            }
            door_position = pos;

            place_pos = CWaypoins.Instance.getNearPoint(pos);
            worker_targets = new List<CUniversalObject>();
            hero_targets = new List<CUniversalObject>();

            pos.z = 5;
            instantiateWorkers();
            // This moves every worker, spawned ones included, from the offset instantiateWorkers
            // gave it to the door position at depth 5.
            foreach (CWorker worker in workers)
            {
                worker.setCurrentPosition(pos);
            }
            
            int counter = 1;
            Vector3 hero_pos = pos;
            foreach (CHero hero in heroes)
            {
                // Hero N, counting from 1, is placed at child "heroN_pos". When that child is
                // missing, the hero goes to the door position. Its home is set to the same spot.
                wp = CommonIncludes.getChildGameObject(gameObject, "hero" + counter.ToString() + "_pos");
                if (wp)
                {
                    hero_pos = wp.transform.position;
                }
                else
                {
                    hero_pos = pos;
                }
                hero_pos.z = 6;
                hero.setCurrentPosition(hero_pos);
                hero.setHome(hero_pos);
                hero.speed = default_hero_speed;
                ++counter;
            }

            worker_icons = CommonIncludes.getChildGameObject(gameObject, "workers");
            upgrade_price = new List<CResource>();
            // Three stages. Because upgrade_stage stops at the last index, the third and every
            // later purchase use the third price.
            upgrade_price.Add(new CResource(50, 0, 20, 0, 0));
            upgrade_price.Add(new CResource(50, 50, 40, 0, 0));
            upgrade_price.Add(new CResource(70, 70, 40, 0, 0));
            // One runtime AudioSource plays every sound here, so setting a new clip and calling
            // Play cuts off the sound already playing.
            audio = gameObject.AddComponent<AudioSource>();
            audio.loop = false;
            audio.clip = add_worker_sound;
        }
        
        void Start()
        {
            if (CLevelConfig.Instance)
            {
                max_worker_count = CLevelConfig.Instance.max_worker_count;
            }
            // With no CScreenResolutionController in the scene, workers use debug_default_speed
            // instead.
            if (!CScreenResolutionController.Instance)
            {
                default_speed = debug_default_speed;
            }
            foreach (CWorker worker in workers)
            {
                worker.speed = default_speed;
            }
            // The panel is shown only when the level allows more than two workers. Otherwise
            // upgrade_button stays null, which turns off the button check in OnGUI.
            if (CommonIncludes.getChildGameObject(gameObject, "ControllerCanvas"))
            {
                if (max_worker_count > 2)
                {
                    CommonIncludes.getChildGameObject(gameObject, "ControllerCanvas").SetActive(true);
                    upgrade_button = CommonIncludes.getChildGameObject(gameObject, "upgrade_button").GetComponent<Button>();
                }
                else
                {
                    CommonIncludes.getChildGameObject(gameObject, "ControllerCanvas").SetActive(false);
                }
            }
        }
        
        /// <summary>
        /// Spawns workers from the resource "worker" at children worker0_pos to worker6_pos,
        /// falling back to the controller's position. It appends them after the inspector-assigned
        /// ones.
        /// </summary>
        private void instantiateWorkers()
        {
            Vector3 worker_pos = transform.position;
            for (int counter = 0; counter < inGameMaxWorkers; ++counter)
            {
                worker_pos = getCastleWorkerOffset(counter);
                CWorker worker = ((GameObject)Instantiate(Resources.Load("worker"), worker_pos, new Quaternion())).GetComponent<CWorker>();
                worker.setCurrentPosition(worker_pos);
                workers.Add(worker);
            }
        }
        /// <summary>
        /// Brings the next pre-spawned worker into play with no payment and no change to its star
        /// flag.
        /// </summary>
        public void addArtefactWorker()
        {
            workersCount += 1;
        }
        /// <summary>
        /// Flags the next slot's worker with the star and brings it into play. It also counts the
        /// worker as magic so remMagickWorker can undo the step.
        /// </summary>
        public void addMagickWorker()
        {
            workers[workersCount].starActive = true;
            workersCount += 1;
            magickWorkersCount += 1;
        }
        /// <summary>
        /// Moves the first starred in-play worker to the last in-play slot and shifts the ones
        /// after it down, then lowers the count so that worker falls out of play. For example, with
        /// workersCount 4, order A,S,C,D becomes A,C,D,S and the count drops to 3. The worker keeps
        /// its star flag.
        /// </summary>
        public void remMagickWorker()
        {
            int indSwap = findIndexFirstStarWorker();
            if (indSwap < 0) return;

            CWorker swap = workers[indSwap];
            for (int i = indSwap; i < workersCount - 1; ++i)
            {
                workers[i] = workers[i + 1];
            }
            workers[workersCount - 1] = swap;

            // The count is lowered only while magic workers are counted. The reordering above
            // happens in either case.
            if (magickWorkersCount <= 0) return;
            workersCount -= 1;
            magickWorkersCount -= 1;
        }
        /// <summary>
        /// Searches only the in-play workers and returns -1 when none has the star.
        /// </summary>
        private int findIndexFirstStarWorker()
        {
            for (int i = 0; i < workersCount; ++i)
            {
                if (workers[i].starActive)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Buys the next worker. It takes the current stage price and advances the castle sprite.
        /// It then brings the next pre-spawned worker into play with its star cleared. Finally it
        /// either hides the panel at the limit or moves to the next price.
        /// </summary>
        public void addWorker()
        {
            // Nothing happens, not even the sound, when isLargerThan reports that the stock does
            // not cover the price.
            if (! CLevelController.Instance.getResource().isLargerThan(upgrade_price[upgrade_stage]))
            {
                return;
            }
            CLevelController.Instance.removeResource(upgrade_price[upgrade_stage]);
            CInGameAwards.Instance.addProgress("workers_ready", 1);
            GameObject castle = CommonIncludes.getChildGameObject(gameObject, "castle");
            if (castle)
            {
                castle.GetComponent<CImageHolder>().NextSprite();
            }
            workers[workersCount] .starActive= false;
            workersCount += 1;
            bought_workers += 1;
            // The first purchase buys the third worker, so bought_workers + 2 is the count after
            // this purchase. For example, with max 4, the second purchase gives 2 + 2 >= 4 and the
            // panel is hidden.
            if (max_worker_count <= bought_workers + 2)
            {
                CommonIncludes.getChildGameObject(gameObject, "ControllerCanvas").GetComponentInChildren<Canvas>().enabled = false;
                upgrade_button = null;
                mouseExitButton();
            }
            else
            {
                // The stage goes 0, 1, 2 over the first purchases and then stays at 2.
                if (upgrade_stage < upgrade_price.Count - 1)
                {
                    upgrade_stage += 1;
                }
                // Shows the bubble again so it lists the price of the new stage.
                mouseEnterUpgradeButton();
            }
            audio.clip = add_worker_sound;
           
            if (CSoundManager.Instance)
                audio.volume = CSoundManager.Instance.sound_volume;
            else
                audio.volume = 1f;
            audio.Play();
        }
        /// <summary>
        /// Puts the given worker into the next slot in place of the pre-spawned one there. It also
        /// sets its home at that slot's castle position. For example, with workersCount 3 it uses
        /// child worker3_pos and then raises the count to 4.
        /// </summary>
        public void addWorker(CWorker _new_worker)
        {
            CInGameAwards.Instance.addProgress("workers_ready", 1);
            Vector3 worker_pos = getCastleWorkerOffset(workersCount);

            GameObject wp = CommonIncludes.getChildGameObject(gameObject, "waypoint");

            _new_worker.setHome(worker_pos);
            workers[workersCount] = _new_worker;
            workersCount += 1;
        }
        /// <summary>
        /// Adds or subtracts 0.03 on both base speeds, so a true call followed by a false call
        /// restores them. Every worker in the list gets the fast flag, whether in play or not.
        /// Units under a slow effect keep slow_speed for now and receive the current base speed
        /// when slowUnit clears them.
        /// </summary>
        public void speedUp(bool b)
        {
            if (b)
            {
                default_speed += 0.03f;
                default_hero_speed += 0.03f;
                for (int i = 0; i < workers.Count; ++i)
                {
                    CWorker worker = workers[i];
                    worker.setFastEffect(true);
                    if (worker.slow_effect == false)
                    {
                        worker.speed = default_speed;
                    }
                }
                foreach (CHero hero in heroes)
                {
                    hero.setFastEffect(true);
                    if (hero.slow_effect == false)
                    {
                        hero.speed = default_hero_speed;
                    }
                }
            }
            else
            {
                default_speed -= 0.03f;
                default_hero_speed -= 0.03f;
                for (int i = 0; i < workers.Count; ++i)
                {
                    CWorker worker = workers[i];
                    worker.setFastEffect(false);
                    if (worker.slow_effect == false)
                    {
                        worker.speed = default_speed;
                    }
                }
                foreach (CHero hero in heroes)
                {
                    hero.setFastEffect(false);
                    if (hero.slow_effect == false)
                    {
                        hero.speed = default_hero_speed;
                    }
                }
            }
        }
        /// <summary>
        /// Compounds on the current base speeds, and the fast flag is left alone. For example, 0.04
        /// with percent 50 becomes 0.04 + 0.04 × 0.5 = 0.06, and a second call gives 0.09.
        /// </summary>
        public void speedUpByPercent(int percent)
        {
            default_speed += default_speed * (percent / 100.0f);
            default_hero_speed += default_hero_speed * (percent / 100.0f);
            for (int i = 0; i < workers.Count; ++i)
            {
                CWorker worker = workers[i];                
                if (worker.slow_effect == false)
                {
                    worker.speed = default_speed;
                }
            }
            foreach (CHero hero in heroes)
            {
                if (hero.slow_effect == false)
                {
                    hero.speed = default_hero_speed;
                }
            }
        }
        /// <summary>
        /// Returns the position of child "worker{index}_pos", or the controller's own position when
        /// that child is missing. Without an argument the index is workersCount + 1, for example 3
        /// when two workers are in play.
        /// </summary>
        public Vector3 getCastleWorkerOffset(int workerIndex = -1)
        {
            if (workerIndex < 0)
            {
                workerIndex = workersCount + 1;
            }
            Vector3 worker_pos = transform.position;
            GameObject wp = CommonIncludes.getChildGameObject(gameObject, "worker" + workerIndex + "_pos");
            if (wp)
            {
                worker_pos = wp.transform.position;
            }
            return worker_pos;
        }
        /// <summary>
        /// Builds a one-off stage holding only the current price and shows it in the level
        /// controller's bubble at the upgrade canvas.
        /// </summary>
        public void mouseEnterUpgradeButton()
        {
            CStageUpgrade stage = new CStageUpgrade();
            stage.need.need_res = upgrade_price[upgrade_stage];
            Vector3 button_pos = CommonIncludes.getChildGameObject(gameObject, "ControllerCanvas").transform.position;
            CLevelController.Instance.gameObject.GetComponent<CBubble>().showButtonBubble(stage, "worker_inc_building", button_pos);
        }
        public void mouseExitButton()
        {
            CLevelController.Instance.gameObject.GetComponent<CBubble>().hideBubble();
        }
        /// <summary>
        /// Each frame hands out at most one worker target and one hero target, oldest first. If no
        /// unit qualifies, the target stays at the head and is retried next frame, so later targets
        /// wait behind it.
        /// </summary>
        void Update()
        {
            if (worker_targets.Count > 0)
            {
                for (int index = 0; index < workersCount; ++index)
                {
                    CWorker worker = workers[index];
                    if (worker.isFreeState())
                    {
                        // The first free in-play worker in list order takes the target.
                        worker.addTarget(worker_targets[0]);
                        worker_targets.RemoveAt(0);
                        break;
                    }
                }
            }
            if (hero_targets.Count > 0)
            {
                foreach (var hero in heroes)
                {
                    if (hero.isFreeState())
                    {
                        // A free hero takes the target when its type equals the worker_type of the
                        // target's current stage. A demon hero takes any target.
                        if ((hero.hero_type == hero_targets[0].config.getCurrentStage().worker_type || hero.hero_type == E_PEOPLE_TYPE.E_DEMON))
                        {
                            hero.addTarget(hero_targets[0]);
                            hero_targets.RemoveAt(0);
                            break;
                        }
                    }
                }
            }
        }       

        /// <summary>
        /// Icon children are named 1 to inGameMaxWorkers. Icon i is visible when i &lt;=
        /// workersCount, and the first idleWorkers icons play the bright animation. For example,
        /// with 4 in play and 1 waiting, icons 1 to 4 show, icon 1 is bright, icons 2 to 4 are dark
        /// and icons 5 to 7 are hidden.
        /// </summary>
        void OnGUI()
        {
            if (worker_icons != null)
            {
                int idleWorkers = 0;
                for (int i = 0; i < workersCount; ++i)
                {
                    CWorker worker = workers[i];
                    if (worker.getCurrentState() == E_WORKER_STATE.E_WAIT)
                    {
                        ++idleWorkers;
                    }
                }
                for (int i = 1; i <= inGameMaxWorkers; ++i)
                {
                    GameObject worker_icon = CommonIncludes.getChildGameObject(worker_icons, i.ToString());
                    if (worker_icon)
                    {
                        if (i <= workersCount)
                        {
                            worker_icon.GetComponent<SpriteRenderer>().enabled = true;
                            if (i <= idleWorkers)
                            {
                                worker_icon.GetComponent<Animator>().Play("icon_default", -1, 0.0f);
                            }
                            else
                            {
                                worker_icon.GetComponent<Animator>().Play("icon_dark", -1, 0.0f);
                            }
                        }
                        else
                        {
                            worker_icon.GetComponent<SpriteRenderer>().enabled = false;
                        }
                    }
                }
            }
            // The buy button is clickable only while isLargerThan reports that the current stock
            // covers the current stage price.
            if (upgrade_button != null)
            {
                if (! CLevelController.Instance.getResource().isLargerThan(upgrade_price[upgrade_stage]))
                {
                    upgrade_button.interactable = false;
                }
                else
                {
                    upgrade_button.interactable = true;
                }
            }
        }
        public int getPlacePos() { return place_pos;  }
        /// <summary>
        /// No duplicate check is made, so adding the same object twice queues it twice.
        /// </summary>
        public void addWorkerTarget(CUniversalObject _target)
        {
            worker_targets.Add(_target);
        }
        
        /// <summary>
        /// Plays the delete sound and resets the object. Then it withdraws the object from the
        /// worker queue, then from in-play workers, then from the hero queue, then from heroes.
        /// Units already working on it are skipped. With all_targets false it stops at the first
        /// match anywhere; with true it clears every match.
        /// </summary>
        public void removeWorkerTarget(CUniversalObject _target, bool all_targets = false)
        {
            audio.clip = delete_target_sound;
            audio.Play();
            _target.resetObject(all_targets);
            // Walking backwards keeps RemoveAt from shifting unvisited entries.
            for (int i = worker_targets.Count - 1; i >= 0; --i)
            {
                if (worker_targets[i] == _target)
                {
                    worker_targets.RemoveAt(i);
                    if (!all_targets)
                    {
                        return;
                    }
                }
            }
            for (int i = 0; i < workersCount; ++i)
            {
                if (workers[i].getTarget() == _target && workers[i].getCurrentState() != E_WORKER_STATE.E_WORK)
                {
                    workers[i].removeTarget(_target);
                    if (!all_targets)
                    {
                        return;
                    }
                }
            }
            for (int i = hero_targets.Count - 1; i >= 0; --i)
            {
                if (hero_targets[i] == _target)
                {
                    hero_targets.RemoveAt(i);
                    if (!all_targets)
                    {
                        return;
                    }
                }
            }
            for (int i = 0; i < heroes.Count; ++i)
            {
                if (heroes[i].getTarget() == _target && heroes[i].getCurrentState() != E_HERO_STATE.E_HERO_WORK)
                {
                    heroes[i].removeTarget(_target);
                    if (!all_targets)
                    {
                        return;
                    }
                }
            }
        }

        public void addHeroTarget(CUniversalObject _target)
        {
            hero_targets.Add(_target);
        }
        /// <summary>
        /// Uses the enemy's 2D collider bounds as the scare area, and does nothing when the
        /// collider is missing or disabled. Each in-play worker that is neither panicking nor in a
        /// safe spot, and that stands in the area, loses its target with every queued copy. It then
        /// flees, or falls asleep when the enemy is a fairy.
        /// </summary>
        public void scaryWorker(CEnemy enemy)
        {
            if (!enemy.GetComponent<Collider2D>()) return; 
            if (!enemy.GetComponent<Collider2D>().enabled) return; 
            Bounds scary_area = enemy.GetComponent<Collider2D>().bounds;
            
            for (int i = 0; i < workersCount; ++i)
            {
                CWorker worker = workers[i];            
                if (!worker.isWorkerInPanic() && !worker.isWorkerInSave())
                {
                    Vector3 worker_pos = worker.gameObject.transform.position;
                    // Copying the centre's z lets Bounds.Contains test only x and y, whatever the
                    // unit's depth.
                    worker_pos.z = scary_area.center.z;
                    if (scary_area.Contains(worker_pos))
                    {
                        CUniversalObject universal = worker.getTarget();
                        if (universal)
                        {
                            removeWorkerTarget(universal, true);
                            worker.removeTarget(universal);
                        }
                        if (enemy.enemy_type != E_ENEMY_TYPES.ENEMY_FAIRY)
                        {
                            audio.clip = scary_sound;
                            audio.Play();
                            worker.moveBackPanic();
                        }
                        else
                        {
                            // A sound already playing, such as the fairy sound for another worker
                            // in this call, is not restarted.
                            if (!audio.isPlaying)
                            {
                                audio.clip = fairy_sound;
                                audio.Play();
                            }
                            worker.putToSleep();
                            // The fairy is set idle each time it puts a worker to sleep.
                            enemy.startIdle();
                        }
                    }
                }
            }
            // Only the first hero in list order that stands in the area is sent to fight. The
            // fight runs as a coroutine on this controller.
            foreach (CHero hero in heroes)
            {
                Vector3 hero_pos = hero.gameObject.transform.position;
                hero_pos.z = scary_area.center.z;
                if (scary_area.Contains(hero_pos))
                {
                    StartCoroutine(hero.fightWithEnemy(enemy));
                    break;
                }
            }
        }
        /// <summary>
        /// True puts any CPeople on slow_speed. False restores the current base speed for a worker
        /// or hero, including any speedUp change made while the unit was slowed.
        /// </summary>
        public void slowUnit(GameObject unit, bool b)
        {
            if (b)
            {
                unit.GetComponent<CPeople>().speed = slow_speed;
                unit.GetComponent<CPeople>().setSlowEffect(true);
                return;
            }                       
            if (unit.GetComponent<CWorker>())
            {
                unit.GetComponent<CWorker>().speed = default_speed;
            }
            else if (unit.GetComponent<CHero>())
            {
                unit.GetComponent<CHero>().speed = default_hero_speed;
            }
            unit.GetComponent<CPeople>().setSlowEffect(false);
        }
        /// <summary>
        /// Every worker in the list dances, whether in play or not, and then every hero.
        /// </summary>
        public void endLevelDance()
        {
            foreach (CWorker worker in workers)
            {
                worker.setDanceState();
            }
            Debug.Log("dance");
            foreach (CHero hero in heroes)
            {
                hero.setDanceState();
            }
        }
        /// <summary>
        /// Workers and the empty type count as present. For a hero type, the first hero of that
        /// type decides, by whether its own GameObject is active. The result is false when no hero
        /// has that type.
        /// </summary>
        public bool heroExist(E_PEOPLE_TYPE type)
        {
            if (type == E_PEOPLE_TYPE.E_WORKER || type == E_PEOPLE_TYPE.E_EMPTY)
            {
                return true;
            }
            foreach (CHero hero in heroes)
            {
                if (hero.hero_type == type)
                {
                    return hero.gameObject.activeSelf;
                }
            }
            return false;
        }
    }

}
