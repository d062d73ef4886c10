/*
 * Spawns one weather icon per configured type, tracks the icons by index, and runs the level-wide
 * gold weather effect. Start instantiates the icons from Resources and pairs each index i with
 * child image{i} and hints[i]. Each icon calls weatherReady once grown in, which flashes its image
 * and plays a sound. StartGoldWeather gathers the objects whose current stage needs the gold type,
 * runs goldWetherAction with the matching SuperWetherSettings to start and finish them together,
 * and marks the icon gold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace game {
    /// <summary>
    /// Per gold type effect settings: two scene effects found by name, the total effect time, and
    /// how many copies of the second effect to spawn.
    /// </summary>
    public struct SuperWetherSettings {
    public E_WEATHER_STATES type;
    public GameObject baseEffect;
    public GameObject secondEffect;

    public float workTime;
    public int secondEffectCount;

    public SuperWetherSettings(E_WEATHER_STATES t, string bEName, string sEName, float wT, int sEC) {
        type = t;
        // GameObject.Find only finds active objects, so these lookups must run before fillSettings
        // hides the effects.
        baseEffect = GameObject.Find(bEName);
        secondEffect = GameObject.Find(sEName);

        workTime = wT;
        secondEffectCount = sEC;
    }
}
public class CWeatherController : MonoBehaviour {
        public List<E_WEATHER_STATES> weather_types;
        private List<CWeather> weathers;
        /// <summary>
        /// Base grow-in time for icons, shortened per type by hero skills in CWeather.
        /// </summary>
        public float default_show_timer = 5;
        public float fast_show_timer = 3.5f;

        public AudioClip ready_sound_clip;
        public List<Animator> hints;
        AudioSource audio_source;

        /// <summary>
        /// Filled once in Start by fillSettings and searched by type in StartGoldWeather.
        /// </summary>
        private List<SuperWetherSettings> settings = new List<SuperWetherSettings>();

        public static CWeatherController Instance { get; private set; }

        void OnEnable() {
            // Set on enable, so icons created in Start can reach the controller from their own
            // Start.
            Instance = this;
        }

        /// <summary>
        /// Replaces the shared source's clip, so each call cuts off the previous sound.
        /// </summary>
        void playAudioClip(AudioClip clip, bool isLoop) {
            audio_source.clip = clip;
            audio_source.loop = isLoop;
            if (CSoundManager.Instance) {
                audio_source.volume = CSoundManager.Instance.sound_volume;
            } else {
                audio_source.volume = 1.0f;
            }
            audio_source.Play();
        }

        void Start() {
            // Fixed world position, set before the loop so icons without a weather{i}_pos child
            // spawn here.
            transform.position = new Vector3(-0.85f, -4.84f, 0.0f);
            weathers = new List<CWeather>();
            for (int i = 0; i <= weather_types.Count-1; i++) {
                Vector3 position = gameObject.transform.position;
                if (CommonIncludes.getChildGameObject(gameObject, "weather"+i+"_pos")) {
                    position = CommonIncludes.getChildGameObject(gameObject, "weather" + i + "_pos").transform.position;
                }
                // The prefab name is the weather's string name plus _weather; index i in weathers
                // matches weather_types[i].
                GameObject weather = (GameObject)Instantiate(Resources.Load(CommonIncludes.weatherAsString(weather_types[i]) + "_weather"), position, new Quaternion());
                weathers.Add(weather.GetComponent<CWeather>());
            }
            audio_source = gameObject.AddComponent<AudioSource>();
            fillSettings();
            // Raises the hg and weather_hint sprites of image0 to image2 to sorting order 12.
            for (int i = 0; i < 3; ++i) {
                GameObject wObj = CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(gameObject, "image" + i), "hg");
                wObj.GetComponent<SpriteRenderer>().sortingOrder = 12;
                GameObject hObj = CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(gameObject, "image" + i), "weather_hint");
                hObj.GetComponent<SpriteRenderer>().sortingOrder = 12;
            }
        }

        /// <summary>
        /// With gold wind at 8 seconds and 8 copies, goldWetherAction waits (8 - 1 - 3) / 8 = 0.5
        /// seconds between copies; gold rain gives 2 seconds for its single copy.
        /// </summary>
        void fillSettings() {
            settings.Add(new SuperWetherSettings(
                E_WEATHER_STATES.E_GOLD_WIND,
                "base_wind",
                "second_wind",
                8,
                8));

            settings.Add(new SuperWetherSettings(
                E_WEATHER_STATES.E_GOLD_RAIN,
                "base_rain",
                "second_rain",
                6,
                1));
            settings.Add(new SuperWetherSettings(
                E_WEATHER_STATES.E_GOLD_SUN,
                "base_sun",
                "second_sun",
                8,
                1));
            settings.Add(new SuperWetherSettings(
                E_WEATHER_STATES.E_GOLD_MOON,
                "base_moon",
                "second_moon",
                7,
                1));

            // Hidden only after every lookup, since Find skips inactive objects.
            foreach (SuperWetherSettings wSetting in settings) {
                wSetting.baseEffect.SetActive(false);
                wSetting.secondEffect.SetActive(false);
            }
        }

        /// <summary>
        /// Matches weather_type only, so a gold type finds an icon only if some icon's primary type
        /// is that gold type; returns -1 when none matches.
        /// </summary>
        private int getWetherIndex(E_WEATHER_STATES _type) {
            return weathers.FindIndex(s => s.weather_type == _type);
        }

        public void StartGoldWeather(E_WEATHER_STATES _goldWeatherType) {

            // Only objects whose current stage needs exactly the gold type take part.
            List<CUniversalObject> objs = new List<CUniversalObject>(FindObjectsOfType<CUniversalObject>());
            Debug.Log(objs.Count);
            List<CUniversalObject> actualObjects = objs.FindAll(s =>
            s.config.getCurrentStage() != null &&
            s.config.getCurrentStage().weather == _goldWeatherType);
            Debug.Log(actualObjects.Count);
            foreach (CUniversalObject o in actualObjects)
            {
                Debug.Log(o.name);
            }
            int idx = settings.FindIndex(s => s.type == _goldWeatherType);
            // No effect runs for gold types without settings, such as gold wave or gold rainbow.
            if (idx >= 0) {
                StartCoroutine(goldWetherAction(actualObjects, settings[idx]));
            }

            int wIdx = getWetherIndex(_goldWeatherType);
            if (wIdx < 0) {
                return;
            }

            weathers[wIdx].gold_weather = true;
        }

        /// <summary>
        /// Moves the fly_gold_weather sprite from from_pos to to_pos over 0.7 seconds. It then
        /// swaps to_object's bg and hg sprites for the gold ones, shows the crown, enables the
        /// particles and plays blast if an anim child exists. Finally it turns the icon gold and
        /// plays the ready sound.
        /// </summary>
        IEnumerator flyGold(Vector3 from_pos, Vector3 to_pos, GameObject to_object, CWeather _weather) {
            float elapsed_time = 0;
            float fly_timer = 0.7f;
            GameObject fly_weather = CommonIncludes.getChildGameObject(gameObject, "fly_gold_weather");
            fly_weather.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(CommonIncludes.weatherAsString(_weather.weather_type));
            fly_weather.GetComponent<SpriteRenderer>().enabled = true;
            while (elapsed_time < fly_timer) {
                elapsed_time += Time.deltaTime;
                fly_weather.transform.position = Vector3.Lerp(from_pos, to_pos, (elapsed_time / fly_timer));
                yield return new WaitForEndOfFrame();
            }
            fly_weather.GetComponent<SpriteRenderer>().enabled = false;
            CommonIncludes.getChildGameObject(to_object, "bg").GetComponent<SpriteRenderer>().enabled = false;
            CommonIncludes.getChildGameObject(to_object, "hg").GetComponent<SpriteRenderer>().enabled = false;
            CommonIncludes.getChildGameObject(to_object, "bg_gold").GetComponent<SpriteRenderer>().enabled = true;
            CommonIncludes.getChildGameObject(to_object, "hg_gold").GetComponent<SpriteRenderer>().enabled = true;
            CommonIncludes.getChildGameObject(to_object, "hg_crown").GetComponent<SpriteRenderer>().enabled = true;
            CommonIncludes.getChildGameObject(to_object, "particle").GetComponent<ParticleSystem>().enableEmission = true;
            if (CommonIncludes.getChildGameObject(to_object, "anim")) {
                CommonIncludes.getChildGameObject(to_object, "anim").GetComponent<Animator>().Play("blast", -1, 0.0f);
            }
            _weather.setGoldState();

            playAudioClip(ready_sound_clip, false);
        }

        /// <summary>
        /// False for a type with no icon.
        /// </summary>
        public bool isGoldWeather(E_WEATHER_STATES _type) {
            int idx = getWetherIndex(_type);
            if (idx < 0) {
                return false;
            }

            return weathers[idx].gold_weather;
        }

        /// <summary>
        /// Flashes image{i} for each icon of that type; the particle is cleared first, so a repeat
        /// restarts the flash.
        /// </summary>
        public void weatherReady(E_WEATHER_STATES _type) {
            for (int i = 0; i < weathers.Count; i++) {
                if (weathers[i].weather_type == _type) {
                    GameObject flash_obj = CommonIncludes.getChildGameObject(CommonIncludes.getChildGameObject(gameObject, "image"+i), "flash");
                    if (flash_obj) {
                        flash_obj.GetComponent<ParticleSystem>().Clear();
                        flash_obj.GetComponent<ParticleSystem>().Play();
                    }
                    playAudioClip(ready_sound_clip, false);
                }
            }
        }

        public void ShowWeatherHint(E_WEATHER_STATES type) {
            // hints must line up with weather_types by index.
            for (int i = 0; i < weather_types.Count; i++) {
                if (weather_types [i] == type) {
                    hints [i].Play ("ShowHint");
                }
            }
        }

        /// <summary>
        /// Plays one shared sound and calls startWorking on all objects, then shows the base effect
        /// and waits 1 second. Copies of the second effect are spread over workTime minus 4
        /// seconds, then all objects finish, and after 3 more seconds everything is cleaned up. The
        /// parameter shadows the settings field.
        /// </summary>
        IEnumerator goldWetherAction(List<CUniversalObject> objectsChangedByWeather, SuperWetherSettings settings) {
        const float startTime = 1.0f;
        const float endTime = 3.0f;
        float effectsTime = settings.workTime - startTime - endTime;
        float delta = effectsTime / settings.secondEffectCount;

        Vector2 halfScrneSize = new Vector2(9.6f, 5.4f);
        // Sounds are captured in object order so each can be restored by index later.
        List<AudioClip> sounds = objectsChangedByWeather.ConvertAll(o => o.config.getCurrentStage().sound);
        // With no affected object the effect plays without a sound.
        AudioClip clip = sounds.Count > 0 ? sounds[0] : null;
        playAudioClip(clip, false);
        foreach (var obj in objectsChangedByWeather) {
            // Each stage's sound is muted during the effect so only the shared clip plays, then
            // restored to its own clip afterwards.
            obj.config.getCurrentStage().sound = null;
            obj.startWorking();
        }

        settings.baseEffect.SetActive(true);

        yield return new WaitForSeconds(startTime);

        List<GameObject> secondEffects = new List<GameObject>();
        for (int i = 0; i < settings.secondEffectCount; ++i) {
            // Copies spawn at random points up to 9.6 units either side of the origin in x and 5.4
            // in y, one every delta seconds.
            GameObject copy = Instantiate<GameObject>(settings.secondEffect);
            secondEffects.Add(copy);
            copy.transform.position = new Vector3(
                UnityEngine.Random.Range(-halfScrneSize.x, halfScrneSize.x),
                UnityEngine.Random.Range(-halfScrneSize.y, halfScrneSize.y));
            copy.SetActive(true);
            yield return new WaitForSeconds(delta);
        }

        foreach (var obj in objectsChangedByWeather) {
            // IndexOf gives this object's position in the list, which matches the order in which
            // the sounds were captured.
            obj.config.getCurrentStage().sound = sounds[objectsChangedByWeather.IndexOf(obj)];
            obj.finishWorking();
        }

        // Objects finish before this wait, so the effects keep playing for endTime after the work
        // stops.
        yield return new WaitForSeconds(endTime);

        settings.baseEffect.SetActive(false);
        // Stops the shared clip started at the beginning.
        audio_source.Stop();
        foreach (GameObject copy in secondEffects) {
            Destroy(copy);
        }
        secondEffects.Clear();
    }
       

}

}
