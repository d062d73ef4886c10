/*
 * Static helpers shared across the game: finding children by name or slash path, switching
 * renderers, converting colors, turning a vector into one of eight directions, and loading images
 * from disk. It also holds tables that map weather states to string keys and plain states to their
 * gold counterparts and back. The static constructor builds these tables once, before any static
 * member is first used. For states without an entry, the lookups return an empty string or
 * E_NULL_WEATHER rather than throwing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace game 
{
    public class CommonIncludes : MonoBehaviour
    {
        public const bool COLLECTION_MODE = true;
        public const bool DEMO_MODE = false;
        public const bool SURVEY_EXIT_MESSAGE = false;
        public const bool GAMEPLAY_CHEATS_ON = true;
        public const bool MAP_CHEATS_ON = true;

        public static int FULL_VERSION_LEVEL_COUNT = 30, DEMO_VERSION_LEVEL_COUNT = 14, LEVEL_COUNT = 30, COLLECTION_LEVEL_COUNT = 31, ARTEF_COUNT = 18;
        public static Dictionary<E_WEATHER_STATES, string> weather = null;
        public static Dictionary<E_WEATHER_STATES, E_WEATHER_STATES> toGoldWeather = null; //соответствия переключения погоды со стандартной на золотую
        public static Dictionary<E_WEATHER_STATES, E_WEATHER_STATES> toSimpleWeather = null; //соответствия переключения погоды с золотой на стандартную
        /// <summary>
        /// cot(22.5°) ≈ 2.414, the slope that splits each sector of angleByVector in half.
        /// </summary>
        private static float cot22 = 1.0f / Mathf.Tan(Mathf.PI / 8);
        /// <summary>
        /// Direction codes laid out as a 3x3 grid around the origin, with row 0 up and column 0
        /// left. Each code times 45 gives degrees clockwise from up. The centre cell is never
        /// reached, because angleByVector moves at most one axis to the middle.
        /// </summary>
        private static float[][] sideMatrix = {new float[] { 7, 0, 1}, new float[] { 6, float.NaN, 2}, new float[] { 5, 4, 3 } };


        static CommonIncludes()
        {
            initWeatherDictonary();
        }

        /// <summary>
        /// Each slash-separated segment is searched among the current match itself and all its
        /// descendants, inactive ones included. When several share a name, the last one found wins.
        /// A segment with no match leaves the search root unchanged, so the result is returned only
        /// if the final object's name equals the last segment, otherwise null. Callers such as
        /// CBuildPanel chain GetComponent straight onto the result.
        /// </summary>
        public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
        {
            string[] names = withName.Split('/');
            GameObject parentObj = fromGameObject;

            for (int j = 0; j < names.Length; j++ )
            {
                Transform[] ts = (parentObj.transform).GetComponentsInChildren<Transform>(true);
                foreach (Transform t in ts)
                    if (t.gameObject.name == names[j])
                        parentObj = t.gameObject;
            }

            if (parentObj.name == names[names.Length - 1])
                return parentObj;

            return null;
        }

        public static void setAllChildVisible(GameObject _obj, Boolean b)
        {
            if (_obj.GetComponent<Renderer>())
                _obj.GetComponent<Renderer>().enabled = b;

            // GetComponentsInChildren includes _obj itself but, without includeInactive, skips
            // renderers on inactive descendants.
            Component[] componentArray = _obj.GetComponentsInChildren(typeof(Renderer));

            foreach (Component component in componentArray)
            {
                Renderer renderer = (Renderer)component;
                renderer.enabled = b;
            }
        }

        /// <summary>
        /// Maps 0–255 channel values onto Unity's 0–1 range, so 255 gives 1.0 and 128 gives about
        /// 0.502. Values outside 0–255 pass through unclamped.
        /// </summary>
        public static Color ConvertColor(int r, int g, int b, int a)
        {
            return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
        }

        private static void initWeatherDictonary()
        {
            weather = new Dictionary<E_WEATHER_STATES, string>();
            weather.Add(E_WEATHER_STATES.E_RAIN_CLOUD, "rain");
            weather.Add(E_WEATHER_STATES.E_SUN, "sun");
            weather.Add(E_WEATHER_STATES.E_WIND, "wind");
            weather.Add(E_WEATHER_STATES.E_SNOW, "snow");
            weather.Add(E_WEATHER_STATES.E_LIGHTNING_CLOUD, "lightning");
            weather.Add(E_WEATHER_STATES.E_RAINBOW, "rainbow");
            weather.Add(E_WEATHER_STATES.E_SUPER_LIGHTNING, "shtorm");
            weather.Add(E_WEATHER_STATES.E_SUPER_WIND, "super_wind");
            weather.Add(E_WEATHER_STATES.E_WAVE, "wave");
            weather.Add(E_WEATHER_STATES.E_MOON, "moon");
            weather.Add(E_WEATHER_STATES.E_ANY_WEATHER, "any_weather");

            weather.Add(E_WEATHER_STATES.E_GOLD_WIND, "craft_wind");
            weather.Add(E_WEATHER_STATES.E_GOLD_WAVE, "craft_wave");
            weather.Add(E_WEATHER_STATES.E_GOLD_RAIN, "craft_rain");
            weather.Add(E_WEATHER_STATES.E_GOLD_SUN, "craft_sun");
            weather.Add(E_WEATHER_STATES.E_GOLD_RAINBOW, "craft_rainbow");
            weather.Add(E_WEATHER_STATES.E_GOLD_MOON, "craft_moon");

            weather.Add(E_WEATHER_STATES.E_CANNON, "cannon");
            weather.Add(E_WEATHER_STATES.E_REDUCER, "reduсer_had");
            weather.Add(E_WEATHER_STATES.E_OFF_CANNON, "off_cannon");
            weather.Add(E_WEATHER_STATES.E_DUMMY, "dummy");
            weather.Add(E_WEATHER_STATES.E_BIG_REDUCER, "big_reducer");
            weather.Add(E_WEATHER_STATES.E_LANDINGPAD, "landingpad");
            weather.Add(E_WEATHER_STATES.E_ROCKET, "rocket");

            // Only seven plain states have gold counterparts; getGoldWeather returns
            // E_NULL_WEATHER for all others.
            toGoldWeather = new Dictionary<E_WEATHER_STATES, E_WEATHER_STATES>();
            toGoldWeather.Add(E_WEATHER_STATES.E_RAIN_CLOUD, E_WEATHER_STATES.E_GOLD_RAIN);
            toGoldWeather.Add(E_WEATHER_STATES.E_SUN, E_WEATHER_STATES.E_GOLD_SUN);
            toGoldWeather.Add(E_WEATHER_STATES.E_WIND, E_WEATHER_STATES.E_GOLD_WIND);
            toGoldWeather.Add(E_WEATHER_STATES.E_LIGHTNING_CLOUD, E_WEATHER_STATES.E_SUPER_LIGHTNING);
            toGoldWeather.Add(E_WEATHER_STATES.E_RAINBOW, E_WEATHER_STATES.E_GOLD_RAINBOW);
            toGoldWeather.Add(E_WEATHER_STATES.E_WAVE, E_WEATHER_STATES.E_GOLD_WAVE);
            toGoldWeather.Add(E_WEATHER_STATES.E_MOON, E_WEATHER_STATES.E_GOLD_MOON);

            // Built as the exact inverse of toGoldWeather. Dictionary.Add throws on a repeated
            // key, so every gold value above must stay distinct.
            toSimpleWeather = new Dictionary<E_WEATHER_STATES, E_WEATHER_STATES>();
            foreach (KeyValuePair<E_WEATHER_STATES, E_WEATHER_STATES> pair in toGoldWeather)
            {
                toSimpleWeather.Add(pair.Value, pair.Key);
            }
        }

        /// <summary>
        /// Returns string.Empty for a state with no entry in the weather table.
        /// </summary>
        public static string weatherAsString(E_WEATHER_STATES state)
        {
            string answer = string.Empty;
            if (weather.ContainsKey(state))
            {
                weather.TryGetValue(state, out answer);
            }
            return answer;
        }
        
        public static E_WEATHER_STATES getGoldWeather(E_WEATHER_STATES state)
        {
            E_WEATHER_STATES answer = E_WEATHER_STATES.E_NULL_WEATHER;
            if (toGoldWeather.ContainsKey(state))
            {
                toGoldWeather.TryGetValue(state, out answer);
            }
            return answer;
        }
        public static E_WEATHER_STATES getSimpleWeather(E_WEATHER_STATES state)
        {
            E_WEATHER_STATES answer = E_WEATHER_STATES.E_NULL_WEATHER;
            if (toSimpleWeather.ContainsKey(state))
            {
                toSimpleWeather.TryGetValue(state, out answer);
            }
            return answer;
        }

        /// <summary>
        /// Picks one of eight 45° directions, measured clockwise from up. It starts from the
        /// diagonal quadrant, then snaps to horizontal when |x| &gt; |y|·cot22 or to vertical when
        /// |y| &gt; |x|·cot22. Examples: (1,0) lands in row 1 column 2, code 2, so 90°; (0,1) gives
        /// 0°; (1,1) stays diagonal at 45°. The zero vector falls into the bottom-left cell and
        /// returns 225°.
        /// </summary>
        public static float angleByVector(Vector2 delta)
        {
            int posX = delta.x <= 0 ? 0 : 2;
            int posY = delta.y <= 0 ? 2 : 0;

            float absDeltaX = Mathf.Abs(delta.x);
            float absDeltaY = Mathf.Abs(delta.y);

            if (absDeltaX > absDeltaY * cot22)
                posY = 1;
            else
                if (absDeltaX * cot22 < absDeltaY)
                    posX = 1;

            return sideMatrix[posY][posX] * 45.0f;
        }

        private delegate void changeParametr(float value);
        /// <summary>
        /// Calls func every frame with values moving from startValue toward endValue over forTime
        /// seconds. The last value passed inside the loop always has t below 1, so func gets
        /// endValue exactly once more after the loop. With forTime 2 and 0.5 s frames it passes t =
        /// 0, 0.25, 0.5 and 0.75, then endValue.
        /// </summary>
        private IEnumerator universalTimeLerp(float startValue, float endValue, float forTime, changeParametr func)
        {
            float t = 0.0f;

            while (t < 1.0f)
            {
                func(Mathf.Lerp(startValue, endValue, t));
                yield return null;
                t += Time.deltaTime / forTime;
            }

            func(endValue);
        }

        /// <summary>
        /// Returns null when the file is missing, or when LoadImage cannot decode it, in which case
        /// the texture is destroyed first. LoadImage replaces the 4x4 placeholder's size and format
        /// with the decoded image's, and isMinimazed is passed as the texture's mip chain flag. The
        /// sprite covers the whole texture with its pivot at the bottom-left corner.
        /// </summary>
        public static Sprite LoadNewSprite(string FilePath, float PixelsPerUnit = 100.0f, bool isMinimazed = false)
        {
            Sprite NewSprite = new Sprite();
            Texture2D SpriteTexture;

            if (!File.Exists(FilePath))
            {
                return null;
            }

            byte[] FileData = File.ReadAllBytes(FilePath);

            SpriteTexture = new Texture2D(4, 4, TextureFormat.DXT1, isMinimazed);

            if (!SpriteTexture.LoadImage(FileData))
            {
                Destroy(SpriteTexture);
                return null;
            }

            if (SpriteTexture != null)
            {
                NewSprite = Sprite.Create(SpriteTexture, new Rect(0, 0, SpriteTexture.width, SpriteTexture.height), new Vector2(0, 0), PixelsPerUnit);
                return NewSprite;
            }

            return null;
        }

        /// <summary>
        /// Same load as LoadNewSprite without the sprite step. LoadImage resizes the 2x2 texture,
        /// and null comes back for a missing file or a failed decode.
        /// </summary>
        private Texture2D LoadTexture(string FilePath)
        {
            Texture2D Tex2D;

            if (File.Exists(FilePath))
            {
                byte[] FileData;

                FileData = File.ReadAllBytes(FilePath);
                Tex2D = new Texture2D(2, 2);
                if (Tex2D.LoadImage(FileData))
                {
                    return Tex2D;
                }
            }
            return null;
        }
    }
}
