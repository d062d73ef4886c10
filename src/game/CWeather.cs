/*
 * A draggable weather icon that the player drops on a matching object or enemy to make it work for
 * a set time. Start and show grow the icon in at its home position, then report to
 * CWeatherController that it is ready. OnMouseDown, OnMouseDrag and OnMouseUp move the icon with
 * the cursor and test its zone child against objects and hovered enemies; the release either
 * starts work on a target or lets the icon drift. Update runs the work timer until finishWorking
 * pays out or kills the enemy and restarts show, or runs the drift timer until the icon snaps
 * home. Mouse input is ignored while a UI panel is visible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game {

    public class CWeather : MonoBehaviour {
        /// <summary>
        /// Seconds that an unmatched drop drifts before it snaps back to default_start_pos.
        /// </summary>
        private float fly_max_timer = 3;
        /// <summary>
        /// Second accepted weather type; setGoldState sets it to the gold variant so drops also
        /// match targets that need that variant.
        /// </summary>
        public E_WEATHER_STATES weather_type2 = E_WEATHER_STATES.E_NULL_WEATHER;
        /// <summary>
        /// True while the icon rests at home; OnMouseUp clears it to start the drift, and both
        /// finishWorking and the drift timeout set it again.
        /// </summary>
        public bool stop_state = true;
        // private
        private Vector3 default_start_pos;
        private float fly_current_timer;
        private Vector3 mouseClickPos;
        /// <summary>
        /// Icon position minus the cursor's world point at the press, so dragging keeps the grab
        /// point under the cursor.
        /// </summary>
        private Vector3 offset;

        private GameObject main_image;
        // type
        public E_WEATHER_STATES weather_type;
        /// <summary>
        /// True while the button is held; it suspends the drift in Update.
        /// </summary>
        public bool is_active;
        /// <summary>
        /// True while the icon sits on a target counting up to work_max_timer; mouse handlers
        /// ignore the icon meanwhile.
        /// </summary>
        public bool work_state;
        public Vector3 direction;
        // private
        private GameObject zone_collider;
        /// <summary>
        /// Drop targets chosen by OnMouseDrag; at most one is acted on at release, and
        /// finishWorking clears both.
        /// </summary>
        private CUniversalObject hit_object;
        private CEnemy hit_enemy;
        private float work_current_timer;
        /// <summary>
        /// Replaced at each drop: the object's own work time, or a fixed 3 seconds for an enemy.
        /// </summary>
        private float work_max_timer = 3;
        private float show_timer = 1;
        private Slider timing_slider;

        /// <summary>
        /// Set by setGoldState and CWeatherController.StartGoldWeather, and read back by
        /// CWeatherController.isGoldWeather.
        /// </summary>
        public bool gold_weather;

        public AudioClip sound_clip;
        AudioSource audio_source;

        void Start() {
            main_image = CommonIncludes.getChildGameObject(gameObject, "image");
            default_start_pos = transform.position;
            zone_collider = CommonIncludes.getChildGameObject(gameObject, "zone");
            // Hidden until a press, so the overlap area exists only during a drag.
            zone_collider.SetActive(false);
            // The timing slider is optional; every later use checks it for null.
            if (CommonIncludes.getChildGameObject(gameObject, "timing")) {
                timing_slider = CommonIncludes.getChildGameObject(gameObject, "timing").GetComponent<Slider>();
                timing_slider.gameObject.SetActive(false);
            }
            // Shortens the grow-in by the hero skill fraction: with default_show_timer 5 and a 30
            // percent skill, 5 - 0.3 × 5 = 3.5 seconds.
            show_timer = CWeatherController.Instance.default_show_timer - getFastShowFraction() * CWeatherController.Instance.default_show_timer;
            StartCoroutine(show(show_timer, true));
            // The looping clip plays while the icon works; finishWorking fades it out through
            // stopSound.
            audio_source = gameObject.AddComponent<AudioSource>();
            if (sound_clip) {
                audio_source.clip = sound_clip;
                audio_source.loop = true;
            }
        }

        /// <summary>
        /// Returns the hero skill percent for this weather's pair of types divided by 100. It
        /// returns 0 when no hero skills exist or the type belongs to no pair, which leaves the
        /// show time at the default.
        /// </summary>
        float getFastShowFraction() {
            if (!CInGameHeroSkills.Instance) {
                return 0;
            }
            if (weather_type == E_WEATHER_STATES.E_RAIN_CLOUD || weather_type == E_WEATHER_STATES.E_LIGHTNING_CLOUD) {
                return CInGameHeroSkills.Instance.rain_shtorm_timer_percent / 100f;
            }
            if (weather_type == E_WEATHER_STATES.E_RAINBOW || weather_type == E_WEATHER_STATES.E_SUN) {
                return CInGameHeroSkills.Instance.sun_rainbow_timer_percent / 100f;
            }
            if (weather_type == E_WEATHER_STATES.E_WIND || weather_type == E_WEATHER_STATES.E_MOON) {
                return CInGameHeroSkills.Instance.wind_moon_timer_percent / 100f;
            }
            return 0;
        }

        void Update() {
            if (work_state) {
                work_current_timer += Time.deltaTime;
                // With a work time of 0 this fires on the first frame after the drop.
                if (work_current_timer >= work_max_timer) {
                    work_current_timer = 0;
                    finishWorking();
                }
                // Keeps the icon on the enemy each frame, at z 1 as at the drop, while the enemy
                // moves.
                if (hit_enemy) {
                    Vector3 v = hit_enemy.getWeatherPos();
                    v.z = 1;
                    transform.position = v;
                }
            } else if (!stop_state && !is_active) {
                fly_current_timer += Time.deltaTime;
                // Each axis of direction lies in -1 to 1, so over 3 seconds each axis moves at
                // most 0.3 × 3 = 0.9 units before the snap home.
                if (fly_current_timer >= fly_max_timer) {
                    fly_current_timer = 0;
                    stop_state = true;
                    transform.position = default_start_pos;
                } else {
                    transform.Translate(direction * Time.deltaTime * 0.3f);
                    // Restores the depth each frame, since direction carries default_start_pos.z
                    // as its z and Translate would otherwise shift it.
                    transform.position = new Vector3(transform.position.x, transform.position.y, default_start_pos.z);
                }
            }
        }

        void OnGUI() {
            if (work_state && timing_slider != null) {
                // Fills the slider from 0 to 1 as the work timer runs; 1.5 of 3 seconds shows 0.5.
                timing_slider.value = (work_current_timer/work_max_timer);
            }
        }

        void OnMouseEnter() {
            if (!CLevelController.Instance.isUIPanelVisible()) {
                // A lighter tint on hover; OnMouseExit restores the 128 grey.
                Color color = CommonIncludes.ConvertColor(136, 136, 136, 128);
                if (main_image) {
                    main_image.GetComponent<Renderer>().material.SetColor("_TintColor", color);
                }
                if (CGameController.Instance) {
                    CGameController.Instance.setCursor(CURSOR_TYPE.FINGER_CURSOR);
                }
            }
        }

        void OnMouseExit() {
            if (!CLevelController.Instance.isUIPanelVisible()) {
                Color color = CommonIncludes.ConvertColor(128, 128, 128, 128);

                if (main_image) {
                    main_image.GetComponent<Renderer>().material.SetColor("_TintColor", color);
                }
                if (CGameController.Instance) {
                    CGameController.Instance.setCursor(CURSOR_TYPE.GAME_CURSOR);
                }
            }
        }

        /// <summary>
        /// Pressing arms the zone and records the grab offset; the press is ignored while the icon
        /// is working, so a placed icon cannot be picked up.
        /// </summary>
        void OnMouseDown() {
            if (!CLevelController.Instance.isUIPanelVisible() && !work_state) {

                // Flag on the level controller that a weather icon is being carried.
                CLevelController.Instance.mouse_with_weather = true;
                zone_collider.SetActive(true);
                is_active = true;
                mouseClickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                offset = transform.position - mouseClickPos;
            }
        }

        void OnMouseUp() {
            if (!CLevelController.Instance.isUIPanelVisible() && !work_state) {
                CLevelController.Instance.mouse_with_weather = false;
                is_active = false;
                // Cleared on every release: with no target, Update drifts the icon, while a target
                // sets work_state, which Update checks first.
                stop_state = false;
                fly_current_timer = 0;
                // A random direction with x and y in -1 to 1; its z is overwritten on each drift
                // frame.
                direction = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), default_start_pos.z);
                // hit_object takes priority over hit_enemy. OnMouseDrag drops the object on an
                // enemy match and both on a miss.
                if (hit_object) {
                    hit_object.startWorking();
                    work_current_timer = 0;
                    work_max_timer = hit_object.getWorkTime();
                    work_state = true;
                    Vector3 vv = hit_object.getWeatherPosition();
                    vv.z = 1;
                    transform.position = vv;

                    // Disabling the collider stops mouse events during work; show re-enables it
                    // once the icon has grown back in.
                    gameObject.GetComponent<BoxCollider>().enabled = false;

                    // A zero work time leaves the slider hidden, and Update then finishes on the
                    // next frame.
                    if (work_max_timer > 0 && timing_slider != null) {
                        timing_slider.gameObject.SetActive(true);
                    }

                    // Counts a successful drop toward awards under the weather's name plus _ready.
                    CInGameAwards.Instance.addProgress(CommonIncludes.weatherAsString(weather_type)+"_ready", 1);

                    if (CSoundManager.Instance) {
                        // The work sound plays at half the game's sound volume, or at full volume
                        // without a sound manager.
                        audio_source.volume = CSoundManager.Instance.sound_volume * 0.5f;
                    } else {
                        audio_source.volume = 1.0f;
                    }
                    audio_source.Play();
                } else if (hit_enemy) {
                    work_current_timer = 0;
                    work_max_timer = 3;
                    work_state = true;
                    Vector3 v = hit_enemy.getWeatherPos();
                    hit_enemy.setWeather();
                    v.z = 1;
                    transform.position = v;
                    gameObject.GetComponent<BoxCollider>().enabled = false;
                    if (work_max_timer > 0 && timing_slider != null) {
                        timing_slider.gameObject.SetActive(true);
                    }
                    CInGameAwards.Instance.addProgress(CommonIncludes.weatherAsString(weather_type)+"_ready", 1);
                    if (CSoundManager.Instance) {
                        audio_source.volume = CSoundManager.Instance.sound_volume * 0.5f;
                    } else {
                        audio_source.volume = 1.0f;
                    }
                    audio_source.Play();
                }
                // The zone is hidden on every release, whether or not a target matched.
                zone_collider.SetActive(false);
            }
        }

        /// <summary>
        /// Called by Update when the work timer expires; it pays out or kills the target, then
        /// resets the icon so it can be used again.
        /// </summary>
        void finishWorking() {
            StartCoroutine(stopSound());
            work_state = false;
            // An object target pays its current stage income, meaning resources plus each listed
            // inventory object count, before the object's own finishWorking runs.
            if (hit_object != null) {
                CStageIncome income = hit_object.getCurrentStageIncome();
                if (income != null) {
                    CLevelController.Instance.addResource(income.income_res, true);
                    foreach (CObjectCount obj in income.income_object) {
                        CLevelController.Instance.addInventoryObject(obj.object_name, obj.count, true);
                    }
                }
                hit_object.finishWorking();
            } else if (hit_enemy != null) {
                hit_enemy.deathEnemy();
            }
            hit_enemy = null;
            hit_object = null;
            // Keeps the icon from drifting while show returns it home.
            stop_state = true;
            // Recomputed on each reuse, as in Start, so a skill change applies to the next
            // grow-in.
            show_timer = CWeatherController.Instance.default_show_timer - getFastShowFraction() * CWeatherController.Instance.default_show_timer;
            StartCoroutine(show(show_timer, true));
            if (timing_slider != null) {
                timing_slider.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs on every drag frame: it moves the icon under the cursor and picks a target. The
        /// zone turns green when a target is first found and is set red on every frame without one.
        /// </summary>
        void OnMouseDrag() {
            if (!CLevelController.Instance.isUIPanelVisible() && !work_state) {
                Vector3 mouseDragPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 targetPos = mouseDragPos + offset;
                transform.position = targetPos;
                if (CGameController.Instance) {
                    CGameController.Instance.setCursor(CURSOR_TYPE.FINGER_CURSOR);
                }

                // Scans objects first, then enemies. The first match wins and returns at once; an
                // enemy match drops the object, and only the final fallthrough resets both targets.
                foreach (CUniversalObject obj in CLevelController.Instance.objects_list) {
                    if (obj.gameObject.GetComponent<BoxCollider2D>()) {
                        Bounds obj_bounds = obj.gameObject.GetComponent<BoxCollider2D>().bounds;
                        Vector3 obj_center = obj_bounds.center;
                        // Gives the object's bounds the zone's z, so a depth difference cannot
                        // prevent the overlap and the test turns on x and y.
                        obj_bounds.center = new Vector3(obj_center.x, obj_center.y, zone_collider.GetComponent<BoxCollider2D>().bounds.center.z);
                        if (zone_collider.GetComponent<BoxCollider2D>().bounds.Intersects(obj_bounds)) {
                            // Objects that need no weather are skipped even when overlapped.
                            if (obj.getNeedWeather() == E_WEATHER_STATES.E_NULL_WEATHER) {
                                continue;
                            }
                            // Either the base or the gold type matches; a gold sun icon matches
                            // both E_SUN and E_GOLD_SUN.
                            if (obj.getNeedWeather() == weather_type || obj.getNeedWeather() == weather_type2) {
                                // Green plays only on the change from no object target, not on
                                // every frame over the same target.
                                if (hit_object == null) {
                                    if (CommonIncludes.getChildGameObject(gameObject, "zone")) {
                                        CommonIncludes.getChildGameObject(gameObject, "zone").GetComponent<Animator>().Play("green", -1, 0.0f);
                                    }
                                }
                                hit_object = obj;
                                return;
                            }
                        }
                    }
                }
                if (CEnemyController.Instance) {
                    foreach (CEnemy enemy in CEnemyController.Instance.enemy) {
                        // Enemies are matched by hover state rather than by zone overlap.
                        if (enemy.is_mouse_enter) {
                            if (enemy.weather == weather_type || enemy.weather == weather_type2) {
                                if (hit_enemy == null) {
                                    if (CommonIncludes.getChildGameObject(gameObject, "zone")) {
                                        CommonIncludes.getChildGameObject(gameObject, "zone").GetComponent<Animator>().Play("green", -1, 0.0f);
                                    }
                                }
                                hit_enemy = enemy;
                                hit_object = null;
                                return;
                            }
                        }
                    }
                }
                if (CommonIncludes.getChildGameObject(gameObject, "zone")) {
                    CommonIncludes.getChildGameObject(gameObject, "zone").GetComponent<Animator>().Play("red", -1, 0.0f);
                }
                hit_object = null;
                hit_enemy = null;
            }
        }

        /// <summary>
        /// Marks the icon gold and sets weather_type2 to the gold variant of weather_type. A type
        /// with no case, such as lightning cloud, keeps its previous weather_type2 while still
        /// marked gold.
        /// </summary>
        public void setGoldState() {
            gold_weather = true;
            switch (weather_type) {
                case E_WEATHER_STATES.E_WIND:
                    weather_type2 = E_WEATHER_STATES.E_GOLD_WIND;
                    break;
                case E_WEATHER_STATES.E_WAVE:
                    weather_type2 = E_WEATHER_STATES.E_GOLD_WAVE;
                    break;
                case E_WEATHER_STATES.E_SUN:
                    weather_type2 = E_WEATHER_STATES.E_GOLD_SUN;
                    break;
                case E_WEATHER_STATES.E_RAIN_CLOUD:
                    weather_type2 = E_WEATHER_STATES.E_GOLD_RAIN;
                    break;
                case E_WEATHER_STATES.E_RAINBOW:
                    weather_type2 = E_WEATHER_STATES.E_GOLD_RAINBOW;
                    break;
                case E_WEATHER_STATES.E_MOON:
                    weather_type2 = E_WEATHER_STATES.E_GOLD_MOON;
                    break;


            }
        }

        /// <summary>
        /// Fades out by 0.1 every 0.1 seconds, then stops; a volume of 0.5 takes five steps, about
        /// half a second.
        /// </summary>
        IEnumerator stopSound() {
            while (audio_source.volume > 0.0) {
                audio_source.volume -= 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
            audio_source.Stop();
        }

        /// <summary>
        /// Makes the icon unclickable, then shrinks it over 0.3 seconds unless first_time is true,
        /// as in every call here. It then resets the icon home and grows it from zero over _timer,
        /// bounces it, re-enables the collider and tells the controller this type is ready.
        /// </summary>
        IEnumerator show(float _timer, bool first_time = false) {
            gameObject.GetComponent<BoxCollider>().enabled = false;
            float elapsed_time = 0;
            Vector3 fromScale = new Vector3 (0f, 0f, 1f);
            Vector3 toScale = new Vector3 (1f, 1f, 1f);
            if (!first_time) {
                while (elapsed_time < 0.3f) {
                    transform.localScale = Vector3.Lerp (toScale, fromScale, (elapsed_time / 0.3f));
                    elapsed_time += Time.deltaTime;
                    yield return new WaitForEndOfFrame ();
                }
            }
            elapsed_time = 0;
            transform.position = default_start_pos;
            // If _timer is 0 or less this loop is skipped and the scale stays as it was.
            while (elapsed_time < _timer) {
                transform.localScale = Vector3.Lerp (fromScale, toScale, (elapsed_time / _timer));
                elapsed_time += Time.deltaTime;
                yield return new WaitForEndOfFrame ();
            }
            // Subtracting a negative y puts up_pos 0.25 units above home for the bounce.
            Vector3 up_pos = transform.position - new Vector3(0, -0.25f, 0);
            elapsed_time = 0;
            _timer = 0.1f;
            while (elapsed_time < _timer) {
                transform.position = Vector3.Lerp(default_start_pos, up_pos, (elapsed_time / _timer));
                elapsed_time += Time.deltaTime;
                yield return new WaitForEndOfFrame ();
            }
            elapsed_time = 0;
            _timer = 0.1f;
            while (elapsed_time < _timer) {
                transform.position = Vector3.Lerp(up_pos, default_start_pos, (elapsed_time / _timer));
                elapsed_time += Time.deltaTime;
                yield return new WaitForEndOfFrame ();
            }
            gameObject.GetComponent<BoxCollider>().enabled = true;
            // The controller flashes this type's image and plays the ready sound.
            CWeatherController.Instance.weatherReady(weather_type);
        }
       	
    }

}
