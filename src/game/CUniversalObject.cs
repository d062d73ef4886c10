/*
 * Drives a clickable map object through a chain of configured stages. current_stage indexes
 * arr_stage from 1, and -1 marks an object whose chain has ended. Hovering gives tint, cursor and
 * bubble feedback. A left click checks road danger, resources, inventory objects and hero
 * availability, then charges the price and queues the object as a worker or hero target, counted
 * by V markers. startWorking begins a timed work cycle whose animation frames Update advances.
 * Stages with a stage_time finish on their own timer. finishWorking snaps animations to their end,
 * pays hidden income, cascades to linked objects and advances or retires the object, while
 * resetObject cancels queued work and refunds the price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace game
{
    public class CUniversalObject : MonoBehaviour
    {
        /// <summary>
        /// Stage data for this object: stage n is arr_stage[n - 1], and current_stage -1 means the
        /// chain has ended.
        /// </summary>
        public CObjectConfig config;

        /// <summary>
        /// Index of the waypoint nearest the object's offset point, set once in Start and used for
        /// road-danger checks and danger updates.
        /// </summary>
        public int place_pos { get; private set; }

        Renderer rend;
        /// <summary>
        /// AudioSource added in Start and reused by StartSound for each stage's work and end
        /// sounds.
        /// </summary>
        AudioSource stage_sound;
        public bool is_object_work { get; private set; }

        public bool is_mouse_enter { get; private set; }

        GameObject main_image;
        /// <summary>
        /// Number of V markers shown, which is the number of queued worker or hero targets; only
        /// showMarker_V changes it.
        /// </summary>
        int current_V_marker_visible;
        /// <summary>
        /// Round-robin index into the offset_point children handed out by getOffsetPosition.
        /// </summary>
        int worker_offset_point_number;

        /// <summary>
        /// Seconds since startWorking began the current work cycle; Update turns it into animation
        /// frames.
        /// </summary>
        float current_timer;
        /// <summary>
        /// Seconds spent in a stage whose stage_time is above 0; reaching stage_time finishes the
        /// stage.
        /// </summary>
        float stage_current_timer;
        /// <summary>
        /// Raised by startWorking, lowered (not below 0) by finishWorking and zeroed by resetSound;
        /// Update compares it with the marker count to tell queued targets from started ones.
        /// </summary>
        int current_workers;
        /// <summary>
        /// Set by OnMouseOver and cleared by OnMouseExit; only used to gate the right-click cancel
        /// in Update.
        /// </summary>
        bool is_mouse_over;

        /// <summary>
        /// Optional child slider named timing that shows stage_current_timer progress; it is hidden
        /// at start.
        /// </summary>
        Slider timing_slider;

        public int getVMarkerState()
        {
            return current_V_marker_visible;
        }

        void Start()
        {
            is_mouse_enter = false;
            is_object_work = false;
            rend = GetComponent<Renderer>();

            // Volume 0.2 holds until StartSound sets the sound manager's volume, or 1 without one.
            stage_sound = gameObject.AddComponent<AudioSource>();
            stage_sound.volume = 0.2f;

            main_image = CommonIncludes.getChildGameObject(gameObject, "main_image");
            Vector3 dist = new Vector3(0, 0, 0);
            // The waypoint is searched from the offset_point child's local offset added to the
            // object position, or from the object position alone when that child is absent.
            if (CommonIncludes.getChildGameObject(gameObject, "offset_point"))
            {
                dist = CommonIncludes.getChildGameObject(gameObject, "offset_point").transform.localPosition;
            }
            place_pos = CWaypoins.Instance.getNearPoint(transform.position + dist);

            // Initial danger comes from the starting stage; current_stage - 1 turns the 1-based
            // stage into the array index.
            if (config.current_stage >= 0)
            {
                config.danger = config.arr_stage[config.current_stage - 1].start_danger;
            }

            CLevelController.Instance.addObject(this);

            if (CommonIncludes.getChildGameObject(gameObject, "timing"))
            {
                timing_slider = CommonIncludes.getChildGameObject(gameObject, "timing").GetComponent<Slider>();
                timing_slider.gameObject.SetActive(false);
            }

            // A not_press stage disables the collider, so the object gets no mouse events;
            // finishWorking reapplies this after each stage change.
            if (gameObject.GetComponent<Collider2D>())
            {
                gameObject.GetComponent<Collider2D>().enabled = !config.getCurrentStage().not_press;
            }
        }

        /// <summary>
        /// Per-frame work: right-click cancel, animation frames while working, and the stage timer.
        /// A finished object skips all of it.
        /// </summary>
        void Update()
        {
            if (config.current_stage == -1)
            {
                return;
            }

            // A right-click over the object cancels one queued target only while more markers are
            // shown than workers have started. Example: 2 markers and 1 started worker calls
            // removeWorkerTarget; 1 marker and 1 started does nothing. The return skips this
            // frame's animation and timer.
            if (Input.GetMouseButtonUp(1) && is_mouse_over)
            {
                if (current_V_marker_visible > current_workers)
                {
                    if (current_V_marker_visible > 0)
                    {
                        CUnitController.Instance.removeWorkerTarget(this);
                        return;
                    }
                }
            }

            CStage stage = config.getCurrentStage();
            if (is_object_work == true)//если объект в работе часть
            {
                current_timer += Time.deltaTime;

                // Each common animation node is either a CImageHolder sprite strip indexed by
                // progress, or, without CImageHolder, a set of child renderers stepped by
                // NextStageOld.
                foreach (string obj_name in stage.animation.common_anim_node)
                {
                    GameObject go = CommonIncludes.getChildGameObject(gameObject, obj_name);
                    if (!go)
                    {
                        continue;
                    }
                    CImageHolder image_holder = go.GetComponent<CImageHolder>();
                    if (!image_holder)
                    {
                        NextStageOld(go);
                        continue;
                    }
                    // Frame from progress, with work_time 4 s and 8 sprites: timer 2 s gives
                    // (int)(0.5 * 8) - 1 = 3, and the full 4 s gives 7, the last sprite. Before
                    // one eighth of the time has passed the index is -1.
                    int curr = (int)((current_timer / stage.work_time) * image_holder.getCount()) - 1;
                    image_holder.SetSpriteByIndex(curr);
                }
            }

            // The stage timer runs whether or not a unit is working, so a timed stage ends by
            // itself; the slider is shown and updated every frame while it runs.
            if (stage.stage_time > 0)
            {
                stage_current_timer += Time.deltaTime;
                if (timing_slider)
                {
                    timing_slider.gameObject.SetActive(true);
                    timing_slider.value = stage_current_timer / stage.stage_time;
                }
                if (stage_current_timer >= stage.stage_time)
                {
                    if (timing_slider)
                    {
                        timing_slider.gameObject.SetActive(false);
                    }
                    // Reset before finishWorking so the next timed stage starts counting from
                    // zero.
                    stage_current_timer = 0;
                    finishWorking();
                }
            }
        }

        /// <summary>
        /// Steps a node whose frames are its children: each step gets work_time / (count - 1), and
        /// the shown frame is the last child with an enabled renderer. Example: work_time 3 s and 4
        /// children give 1 s per step; with child 0 shown and current_timer 1.5 s, inside 1 to 2 s,
        /// child 0 is hidden and child 1 shown. It moves at most one frame per call, only while the
        /// timer is in the next frame's window, and every child needs a Renderer.
        /// </summary>
        void NextStageOld(GameObject obj)
        {
            int count = obj.transform.childCount;

            // With one child or none there is nothing to step, and count - 1 would be zero.
            if (count <= 1)
            {
                return;
            }

            float per_child_time = config.getCurrentStage().work_time / (count - 1);

            int index = -1;
            for (int i = 0; i < count; i++)
            {
                if (obj.transform.GetChild(i).gameObject.GetComponent<Renderer>().enabled)
                {
                    index = i;
                }
            }

            // No visible frame, or already on the last one, so there is nothing further to show.
            if (index == -1 || index == count - 1)
            {
                return;
            }

            if (current_timer > per_child_time * (index + 1)
                && current_timer < per_child_time * (index + 2))
            {

                obj.transform.GetChild(index).gameObject.GetComponent<Renderer>().enabled = false;
                obj.transform.GetChild(index + 1).gameObject.GetComponent<Renderer>().enabled = true;
            }
        }

        /// <summary>
        /// Hover feedback, ignored while a UI panel is open or after the object has finished. It
        /// sets the hit cursor unless the cursor carries weather, brightens the tint and shows the
        /// stage's weather hint. It offers the object bubble when the stage has a free worker slot
        /// (or worker_count 0) and no work is running.
        /// </summary>
        void OnMouseEnter()
        {
            if (CLevelController.Instance.isUIPanelVisible())
            {
                return;
            }
            if (config.current_stage == -1)
            {
                return;
            }
            is_mouse_enter = true;

            if (CGameController.Instance && !CLevelController.Instance.mouse_with_weather)
            {
                CGameController.Instance.setCursor(CURSOR_TYPE.HIT_CURSOR);
            }

            // 140 here against the 128 restored by OnMouseExit makes the hovered object lighter.
            Color color = CommonIncludes.ConvertColor(140, 140, 140, 128);
            setTintColor(color);

            CWeatherController.Instance.ShowWeatherHint(config.getCurrentStage().weather);

            if (!CLevelController.Instance.mouse_with_weather)
            {
                if (current_V_marker_visible < config.getCurrentStage().worker_count || config.getCurrentStage().worker_count == 0)
                {
                    if (!is_object_work)
                    {
                        CLevelController.Instance.gameObject.GetComponent<CBubble>().showObjectBubble(this);
                    }
                }
            }
        }

        /// <summary>
        /// Undoes all hover feedback. It has no UI-panel or finished check, so OnMouseUp and
        /// finishWorking can call it directly to clear the bubble, tint and cursor.
        /// </summary>
        void OnMouseExit()
        {
            CLevelController.Instance.gameObject.GetComponent<CBubble>().hideBubble();
            is_mouse_enter = false;

            if (CGameController.Instance && !CLevelController.Instance.mouse_with_weather)
            {
                CGameController.Instance.setCursor(CURSOR_TYPE.GAME_CURSOR);
            }

            Color color = CommonIncludes.ConvertColor(128, 128, 128, 128);
            setTintColor(color);
            is_mouse_over = false;
        }

        /// <summary>
        /// Writes _TintColor on the main_image renderer and on every renderer beneath it; without a
        /// main_image child nothing changes. Renderer.material gives each renderer its own material
        /// instance, so the tint stays on this object.
        /// </summary>
        public void setTintColor(Color c)
        {
            if (!main_image)
            {
                return;
            }
            main_image.GetComponent<Renderer>().material.SetColor("_TintColor", c);
            if (main_image.transform.childCount <= 0)
            {
                return;
            }
            Renderer[] childRend = main_image.transform.GetComponentsInChildren<Renderer>();
            foreach (Renderer ch in childRend)
            {
                if (ch)
                {
                    ch.material.SetColor("_TintColor", c);
                }
            }
        }

        /// <summary>
        /// Runs every frame the cursor stays over the collider, so the bubble comes back after
        /// something hid it, such as a click, while slots are free and no work runs. is_mouse_over
        /// is set only past the UI-panel and finished checks, which also gates the right-click
        /// cancel in Update.
        /// </summary>
        private void OnMouseOver()
        {
            if (CLevelController.Instance.isUIPanelVisible())
            {
                return;
            }
            if (config.current_stage == -1)
            {
                return;
            }

            if (is_mouse_enter && !CLevelController.Instance.mouse_with_weather)
            {
                if (current_V_marker_visible < config.getCurrentStage().worker_count &&
                    !is_object_work &&
                    !CLevelController.Instance.GetComponent<CBubble>().isBubbleVisible())
                {
                    CLevelController.Instance.gameObject.GetComponent<CBubble>().showObjectBubble(this);
                }
            }
            is_mouse_over = true;
        }

        /// <summary>
        /// Left-click handling, checked in order: open UI panel, finished or out-of-range stage,
        /// not_press stage, and weather stage, which waits for weather instead of a click. A stage
        /// with no worker type finishes at once. A dangerous road, missing resources, missing
        /// inventory objects or no hero of the needed type each flash the X marker. A passing click
        /// queues a target, shows a V marker and charges the price straight away; resetObject
        /// refunds it.
        /// </summary>
        public void OnMouseUp()
        {
            if (CLevelController.Instance.isUIPanelVisible())
            {
                return;
            }
            // Because stages are 1-based, current_stage - 1 equal to Length is already past the
            // end.
            if (config.current_stage == -1 || config.current_stage - 1 >= config.arr_stage.Length)
            {
                return;
            }

            if (config.getCurrentStage().not_press)
            {
                return;
            }

            if (config.getCurrentStage().weather != E_WEATHER_STATES.E_NULL_WEATHER)
            {
                return;
            }

            if (config.getCurrentStage().worker_type == E_PEOPLE_TYPE.E_EMPTY)
            {
                finishWorking();
                return;
            }

            // Yields a waypoint index on the road from the unit controller's position to this
            // object, or -1 when none is reported; the disappear effect is shown at that waypoint.
            int danger_point = CWaypoins.Instance.isRoadDanger(CUnitController.Instance.getPlacePos(), place_pos);

            if (danger_point != -1)
            {
                Vector3 point_pos = CWaypoins.Instance.getPoint(danger_point).position;
                CLevelController.Instance.GetComponentInChildren<CDisappear>().Show(point_pos);
                showMarker_X(true);
                return;
            }
            if(!CLevelController.Instance.getResource().isLargerThan(config.getCurrentStage().need.need_res))
            {
                showMarker_X(true);
                return;
            }

            foreach (CObjectCount obj in config.getCurrentStage().need.need_object)
            {
                if (CLevelController.Instance.getInventoryObjectCount(obj.object_name) < obj.count)
                {
                    showMarker_X(true);
                    return;
                }
            }

            if (!CUnitController.Instance.heroExist(config.getCurrentStage().worker_type))
            {
                showMarker_X(true);
                return;
            }

            // Worker stages take up to worker_count queued workers; a stage with worker_count 0
            // needs nobody and finishes on the click.
            if (config.getCurrentStage().worker_type == E_PEOPLE_TYPE.E_WORKER)
            {
                if (config.getCurrentStage().worker_count == 0)
                {
                    finishWorking();
                    return;
                }
                if (current_V_marker_visible >= config.getCurrentStage().worker_count)
                {
                    return;
                }

                showMarker_V(true);
                CUnitController.Instance.addWorkerTarget(this);
                // The price is taken when the target is queued, not when work starts.
                considerPrice();
                // Clears bubble and tint after the click. OnMouseExit also sets the game cursor
                // and clears is_mouse_over, so the hit cursor is put back below while the pointer
                // is still over the object.
                OnMouseExit();

                if (CGameController.Instance)
                {
                    CGameController.Instance.setCursor(CURSOR_TYPE.HIT_CURSOR);
                }
            }
            else
            {
                // Hero stages take a single hero: any shown marker blocks a further click.
                if (current_V_marker_visible > 0)
                {
                    return;
                }
                showMarker_V(true);
                CUnitController.Instance.addHeroTarget(this);
                considerPrice();
                OnMouseExit();

                if (CGameController.Instance)
                {
                    CGameController.Instance.setCursor(CURSOR_TYPE.HIT_CURSOR);
                }

            }
        }

        /// <summary>
        /// Shows or hides one V marker and adjusts the count. Markers are children named marker_V,
        /// marker_V2, marker_V3 and so on. Showing with n visible uses suffix n + 1 (none when n is
        /// 0); hiding uses suffix n (none when n is 1 or less). Example: with 2 visible, showing
        /// picks marker_V3 and hiding picks marker_V2. The count changes only when that child
        /// exists, and hiding never takes it below 0.
        /// </summary>
        public void showMarker_V(bool b)
        {
            string mod = string.Empty;
            if (b) // показать
            {
                if (current_V_marker_visible > 0)
                {
                    mod = (current_V_marker_visible + 1).ToString();
                }
            }
            else // скрыть
            {
                if (current_V_marker_visible > 1)
                {
                    mod = (current_V_marker_visible).ToString();
                }
            }

            GameObject marker = CommonIncludes.getChildGameObject(gameObject, "marker_V" + mod);
            if (marker)
            {
                marker.GetComponent<Renderer>().enabled = b;
                if (b)
                {
                    current_V_marker_visible++;
                    marker.GetComponent<Animator>().Play("show", -1, 0);
                }
                else
                {
                    if (current_V_marker_visible > 0)
                    {
                        current_V_marker_visible--;
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the X marker; showing plays its show_hide animation. Nothing happens once
        /// the V count has reached worker_count, which on a stage with worker_count 0 is every
        /// call.
        /// </summary>
        public void showMarker_X(bool b)
        {
            if (current_V_marker_visible >= config.getCurrentStage().worker_count)
            {
                return;
            }
            GameObject marker = CommonIncludes.getChildGameObject(gameObject, "marker_X");
            if (marker)
            {
                marker.GetComponent<Renderer>().enabled = b;
                if (b)
                {
                    marker.GetComponent<Animator>().Play("show_hide", -1, 0);
                }
            }
        }

        /// <summary>
        /// Cancels queued work: hides one V marker, or all of them with _all_targets, and refunds
        /// the current stage's price once. It clears the work flag and returns every common
        /// animation node to its first frame.
        /// </summary>
        public void resetObject(bool _all_targets = false)
        {
            if (_all_targets)
            {
                while (current_V_marker_visible > 0)
                {
                    showMarker_V(false);
                }
            }

            else
            {
                showMarker_V(false);
            }

            giveBackPrice();

            is_object_work = false;

            for (int i = 0; i < config.getCurrentStage().animation.common_anim_node.Count; i++)
            {
                GameObject go = CommonIncludes.getChildGameObject(gameObject, config.arr_stage[(config.current_stage - 1)].animation.common_anim_node[i]);
                if (!go) // если объекта нет, работы нет
                {
                    continue;
                }
                // Child-frame nodes show only child 0; CImageHolder nodes go back to sprite 0.
                if (go.transform.childCount > 0)
                {
                    CommonIncludes.setAllChildVisible(go, false);
                    go.transform.GetChild(0).GetComponent<Renderer>().enabled = true;
                    continue;
                }

                if (go.GetComponent<CImageHolder>())
                {
                    go.GetComponent<CImageHolder>().SetSpriteByIndex(0);
                    continue;
                }
            }

            // The object configured as bush also replays its hide_leafs animation.
            if (config.name == "bush")
            {
                GameObject img = CommonIncludes.getChildGameObject(gameObject, "main_image");
                img.GetComponent<Animator>().Play("hide_leafs");
            }

            // A build place in a build_ stage falls back to default_stage and returns before
            // resetSound. Objects with other names stop their sound and zero current_workers,
            // while build places in other stages do neither.
            if (config.name == "build_place"
                || config.name == "build_place_water")
            {
                if (config.getCurrentStage().stage_name.Contains("build_"))
                {
                    config.setStageByName("default_stage");
                    return;
                }
            }
            else
            {
                resetSound();
            }
        }

        /// <summary>
        /// Begins one work cycle: restarts current_timer, applies the start danger and updates the
        /// waypoint, plays the stage sound for work_time, then runs start_anim. Each node names a
        /// child, or this for the object itself. next and priv step a CImageHolder; visible and
        /// invisible play or stop a particle system or toggle the renderer; any other state is
        /// played as an Animator state. The visible and invisible test is a separate if, so a next
        /// or priv node whose object has an Animator is also asked to play a state by that name.
        /// </summary>
        public void startWorking()
        {
            is_object_work = true;
            current_workers++;
            current_timer = 0;
            CStage stage = config.getCurrentStage();
            config.danger = stage.start_danger;
            CLevelController.Instance.updatePointDanger(place_pos);
            StartSound(stage.sound, stage.work_time);

            foreach (CNodeState node in stage.animation.start_anim)
            {
				GameObject obj = CommonIncludes.getChildGameObject(gameObject, node.node );
               
                if (node.node == "this")
                {
                    obj = gameObject;
                }

                if (!obj) // если объекта нет, работы нет
                {
                    continue;
                }
                if (node.state == "next")
                {
                    // next and priv need a CImageHolder on the node's object.
                    obj.GetComponent<CImageHolder>().NextSprite();
                }
                else if (node.state == "priv")
                {
                    obj.GetComponent<CImageHolder>().PrivSprite();
                }
                if (node.state == "visible")
                {
                    if (obj.GetComponent<ParticleSystem>())
                    {
                        obj.GetComponent<ParticleSystem>().Clear();
                        obj.GetComponent<ParticleSystem>().Play();
                    }
                    else
                    {
                        obj.GetComponent<Renderer>().enabled = true;
                    }
                }
                else if (node.state == "invisible")
                {
                    if (obj.GetComponent<ParticleSystem>())
                    {
                        obj.GetComponent<ParticleSystem>().Clear();
                        obj.GetComponent<ParticleSystem>().Stop();
                    }
                    else
                    {
                        obj.GetComponent<Renderer>().enabled = false;
                    }
                }
                else if (obj.GetComponent<Animator>())
                {
                    obj.GetComponent<Animator>().Play(node.state, -1, 0);
                }
            }
        }

        /// <summary>
        /// Ends the current stage and moves on; the stage timer, clicks on stages that need no
        /// worker, and linked objects call it. It snaps animations to their end, pays hidden
        /// income, cascades to linked objects, adds award progress, runs the specific function,
        /// then advances the stage or retires the object. An object with current_stage below 0 is
        /// ignored.
        /// </summary>
        public void finishWorking()
        {
			if (config.current_stage < 0)
            {
                return;
            }

            Debug.Log("finish working " + name);

            CStage stage = config.getCurrentStage();
            // If work ended early, the timer is set to the full work_time and Update is run once,
            // so CImageHolder nodes land on their last frame, (1 * count) - 1. Update draws frames
            // only while is_object_work is true, which is why this comes before it is cleared.
            if (current_timer < stage.work_time)
            {
                current_timer = stage.work_time;
                Update();
            }

            is_object_work = false;
            // Floored at 0 because finishing can happen with no started worker.
            if (current_workers > 0)
            {
                current_workers--;
            }

			config.danger = stage.end_danger; 

            CLevelController.Instance.updatePointDanger(place_pos);
            // Hides one V marker for the target that just finished.
            showMarker_V(false);

            if (is_mouse_enter)
            {
                OnMouseExit();
            }

			// Time 0 plays the end clip once without looping.
			StartSound(stage.end_stage_sound,0);

            foreach (string s in stage.animation.common_anim_node)
            {
                GameObject curr = CommonIncludes.getChildGameObject(gameObject, s);
                if (!curr)
                {
                    continue;
                }

                // Child-frame nodes end on their last child; a node with its own renderer is shown
                // as well.
                CommonIncludes.setAllChildVisible(curr, false);

                if (curr.transform.childCount > 0)
                {
                    curr.transform.GetChild(curr.transform.childCount - 1).gameObject.GetComponent<Renderer>().enabled = true;
                }

                if (curr.GetComponent<Renderer>())
                {
                    curr.GetComponent<Renderer>().enabled = true;
                }
            }

            // finish_events runs before finish_anim and before current_stage changes, so listeners
            // still see the finishing stage.
            stage.animation.finish_events.Invoke();

            // Same node rules as start_anim, plus rand for a random sprite. Here visible and
            // invisible also apply to all children, and skip objects without a Renderer.
            foreach (CNodeState node in stage.animation.finish_anim)
            {
                GameObject obj = CommonIncludes.getChildGameObject(gameObject, node.node);
                if (node.node == "this")
                {
                    obj = gameObject;
                }
                if (!obj)
                {
                    continue;
                }


                if (node.state == "next")
                {
                    obj.GetComponent<CImageHolder>().NextSprite();
                }
                else if (node.state == "priv")
                {
                    obj.GetComponent<CImageHolder>().PrivSprite();
                }
                else if (node.state == "rand")
                {
                    obj.GetComponent<CImageHolder>().RandomSprite();
                }

                if (node.state == "visible")
                {

                    if (obj.GetComponent<ParticleSystem>())
                    {
                        obj.GetComponent<ParticleSystem>().Clear();
                        obj.GetComponent<ParticleSystem>().Play();
                    }
                    else
                        if (obj.GetComponent<Renderer>())
                        {
                            obj.GetComponent<Renderer>().enabled = true;
                            CommonIncludes.setAllChildVisible(obj, true);
                        }




                }
                else if (node.state == "invisible")
                {

                    if (obj.GetComponent<ParticleSystem>())
                    {
                        obj.GetComponent<ParticleSystem>().Clear();
                        obj.GetComponent<ParticleSystem>().Stop();
                    }
                    else
                        if (obj.GetComponent<Renderer>())
                        {
                            obj.GetComponent<Renderer>().enabled = false;
                            CommonIncludes.setAllChildVisible(obj, false);
                        }
                }
                else if (obj.GetComponent<Animator>())
                {
                    obj.GetComponent<Animator>().Play(node.state, -1, 0);
                }
            }

            // income_object_hide goes straight into the inventory when the stage finishes;
            // income_res and income_object are not paid here.
            foreach (CObjectCount obj in stage.income.income_object_hide)
            {

                CLevelController.Instance.addInventoryObject(obj.object_name, obj.count);
            }

            // Each linked object is finished too, running its own chain and links. When
            // go_to_stage is not empty, the linked object is then moved to that named stage,
            // replacing the stage its own finish chose.
            if (stage.linked_object.objects.Count != 0)
            {
                string new_state = stage.linked_object.go_to_stage;
                foreach (CUniversalObject obj in stage.linked_object.objects)
                {
                    obj.finishWorking();

                    if (new_state != string.Empty)
                    {
                        obj.config.setStageByName(new_state);
                    }
                }
            }

            if (stage.award_progress != string.Empty)
            {
                CInGameAwards.Instance.addProgress(stage.award_progress, 1);
            }

            // MonoBehaviour.Invoke calls the SpecificFunctions method named by specific_function
            // after zero delay.
            if (gameObject.GetComponent<SpecificFunctions>()
                && stage.specific_function != string.Empty)
            {
                gameObject.GetComponent<SpecificFunctions>().Invoke(stage.specific_function, 0);
            }

            int next_stage = stage.next_stage;

            // next_stage is 1-based like current_stage, so any value above arr_stage.Length ends
            // the chain. Example: with 3 stages, next_stage 4 retires the object and next_stage 3
            // moves to arr_stage[2].
            if (next_stage == -1 || next_stage >= config.arr_stage.Length + 1)
            {
                // Retiring clears danger and hides every direct child unless last_stage_visible.
                // It marks the object finished and disables its BoxCollider2D, so it takes no more
                // clicks.
                config.danger = false;
                CLevelController.Instance.updatePointDanger(place_pos);
                if (!stage.last_stage_visible)
                {
                    foreach (Transform t in transform)
                    {
                        t.gameObject.SetActive(false);
                    }
                }
                config.current_stage = -1;
                if (gameObject.GetComponent<BoxCollider2D>())
                {
                    gameObject.GetComponent<BoxCollider2D>().enabled = false;
                }

                return;
            }

            // next_stage 0 means follow next_stage_name; with both unset, the object stays on the
            // same stage for another cycle.
            if (next_stage != 0)
            {
                config.current_stage = next_stage;
            }
            else if (stage.next_stage_name != string.Empty)
            {
                config.setStageByName(stage.next_stage_name);
            }

            // The timing bar reappears when the new stage is timed, and the collider again follows
            // the new stage's not_press.
            if (config.getCurrentStage().stage_time > 0 && timing_slider)
            {
                timing_slider.gameObject.SetActive(true);
            }

            if (gameObject.GetComponent<Collider2D>())
            {
                gameObject.GetComponent<Collider2D>().enabled = !config.getCurrentStage().not_press;
            }


        }

        /// <summary>
        /// Hands out standing spots to successive workers in turn, cycling modulo worker_count.
        /// Example with worker_count 3: calls return offset_point, offset_point2, offset_point3,
        /// then offset_point again. A missing child falls back to the position of the object's
        /// waypoint.
        /// </summary>
        public Vector3 getOffsetPosition()
        {
            string mod = string.Empty;
            if (worker_offset_point_number > 0)
            {
                mod = (worker_offset_point_number + 1).ToString();
            }

            if (config.getCurrentStage().worker_count > 0)
            {
                worker_offset_point_number = (worker_offset_point_number + 1) % config.getCurrentStage().worker_count;
            }

            if (CommonIncludes.getChildGameObject(gameObject, "offset_point" + mod))
            {
                return transform.position + CommonIncludes.getChildGameObject(gameObject, "offset_point" + mod).transform.localPosition;
            }
            return CWaypoins.Instance.getPoint(place_pos).position;
        }

        public int getPlacePos()
        {
            return place_pos;
        }

        /// <summary>
        /// Takes the current stage's resource price and inventory objects. giveBackPrice adds the
        /// same amounts back, so both must run while the same stage is current.
        /// </summary>
        void considerPrice()
        {
            CLevelController.Instance.removeResource(config.getCurrentStage().need.need_res);
            foreach (CObjectCount obj in config.getCurrentStage().need.need_object)
            {
                CLevelController.Instance.removeInventoryObject(obj.object_name, obj.count);
            }
        }

        void giveBackPrice()
        {
            CLevelController.Instance.addResource(config.getCurrentStage().need.need_res);
            foreach (CObjectCount obj in config.getCurrentStage().need.need_object)
            {
                CLevelController.Instance.addInventoryObject(obj.object_name, obj.count, true);
            }
        }

        /// <summary>
        /// -1 for a finished object, otherwise the current stage's work_time.
        /// </summary>
        public float getWorkTime()
        {
            if (config.current_stage != -1)
            {
                return config.arr_stage[config.current_stage - 1].work_time;
            }
            return -1;
        }

        public string getWorkerAnim()
        {
            if (config.current_stage != -1)
            {
                return config.getCurrentStage().worker_animation;
            }
            return string.Empty;
        }

        public string getWorkerPostfixAnim()
        {
            if (config.current_stage != -1)
            {
                return config.getCurrentStage().worker_postfix_animation;
            }
            return string.Empty;
        }

        public E_WEATHER_STATES getNeedWeather()
        {
            if (config.current_stage != -1)
            {
                return config.getCurrentStage().weather;
            }

            return E_WEATHER_STATES.E_NULL_WEATHER;
        }

        /// <summary>
        /// Has no finished check, so current_stage must be a valid 1-based stage when this is
        /// called.
        /// </summary>
        public Vector3 getWeatherPosition()
        {
            return transform.position + config.arr_stage[config.current_stage - 1].weather_offset;
        }

        /// <summary>
        /// Null when finished, or when the stage has neither resource income (per isNotNull) nor
        /// income objects. Otherwise it returns the stage income summed with the level's flat bonus
        /// income.
        /// </summary>
        public CStageIncome getCurrentStageIncome()
        {
            if (config.current_stage != -1)
            {
                CStage stage = config.getCurrentStage();
                if (stage.income.income_res.isNotNull() || stage.income.income_object.Count != 0)
                {
                    return CStageIncome.sum(stage.income, new CStageIncome(CLevelController.Instance.bonus_income_resource));
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the upgrade preview. The price comes from upgrade_price.need. The income is the
        /// upgrade income raised by the level's percentage bonus and then given the flat bonus, so
        /// the flat part is not scaled. Only the resource part of the income is returned.
        /// </summary>
        public CStageUpgrade getStageUpgradeIncome()
        {
            CStageUpgrade stage = new CStageUpgrade();
            stage.need = config.upgrade_price.need;


            CStageIncome upgrade_income = new CStageIncome(config.upgrade_price.income);
            upgrade_income.addResourcePercent(CLevelController.Instance.bonus_income_resource_percent);
            upgrade_income = CStageIncome.sum(upgrade_income, new CStageIncome(CLevelController.Instance.bonus_income_resource));

            stage.income = upgrade_income.income_res;
            return stage;


        }

        /// <summary>
        /// Along with stopping the stage sound, zeroes current_workers.
        /// </summary>
        public void resetSound()
        {
            current_workers = 0;
            if (stage_sound.isPlaying)
            {
                stage_sound.Stop();
            }
        }

        /// <summary>
        /// Plays clip on the object's AudioSource for about time seconds; a null clip leaves any
        /// current sound playing. StopAllCoroutines cancels a stop pending from an earlier call.
        /// Looping covers whole repeats only, count = (int)(time / clip.length). Example: time 10
        /// with a 3 s clip gives count 3, looping for 9 s; time 5 gives count 1 and time 0 gives 0,
        /// each a single play.
        /// </summary>
        public void StartSound(AudioClip clip, float time)
        {
            if (!clip)
            {
                return;
            }
            Debug.Log(name + " object start clip: " + clip.name);
            StopAllCoroutines();
            stage_sound.Stop();
            stage_sound.clip = clip;
            if (CSoundManager.Instance)
            {
                stage_sound.volume = CSoundManager.Instance.sound_volume;
            }
            else
            {
                stage_sound.volume = 1;
            }

            int count = (int)(time / clip.length);

            if (count <= 1)
            {
                stage_sound.loop = false;
                stage_sound.Play();
                return;
            }
            else
            {
                stage_sound.loop = true;
                stage_sound.Play();
                StartCoroutine(stopSoundAfter(count * clip.length));
            }
        }

        /// <summary>
        /// Ends a looping clip after the computed whole number of repeats.
        /// </summary>
        IEnumerator stopSoundAfter(float second)
        {
            yield return new WaitForSeconds(second);
            stage_sound.Stop();
        }
    }
}
