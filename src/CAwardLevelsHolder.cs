/*
 * Reads the AwardLevels text resource into a static map from tag to either three level values or
 * one, and answers level lookups from it. Awake keeps a single instance across scenes and fills
 * the map only for that instance. A full-name lookup that misses falls back to cutting off a
 * trailing underscore suffix, whose first letter picks the value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class CAwardLevelsHolder : MonoBehaviour {

    public static CAwardLevelsHolder Instance = null;

    private string insrustionName = "AwardLevels";
    private static Dictionary<string, int[]> textDictionary = new Dictionary<string, int[]>();

    void Awake() {
			if (Instance != null && Instance != this) {
					Destroy (this.gameObject);
			} else {
					Instance = this;
					DontDestroyOnLoad (this.gameObject);
					fillDictionary ();
	   	}

    }

    private void fillDictionary() {
        string source = Resources.Load<TextAsset>(insrustionName).text;
        // Matches elements that have a tag attribute followed by a levels attribute of three
        // pipe-separated numbers; group 2 is the tag and groups 3 to 5 hold the values.
        string pattern = "<([^?]\\w*)\\s+tag=\"([^\"]*)\" levels=\"(\\d*)\\|(\\d*)\\|(\\d*)\"";

        foreach (Match m in Regex.Matches(source, pattern, RegexOptions.IgnoreCase)) {
            if (m.Groups[2].Value == string.Empty) {
                continue;
            } 

            int[] levels = new int[3];

            for (int i = 0; i < levels.Length; i++) {
                levels[i] = int.Parse(m.Groups[i + 3].Value);
            }

            // Dictionary.Add throws on a repeated key, so each tag may appear only once across
            // both passes.
            textDictionary.Add(m.Groups[2].Value, levels);
        }

        // The second pass takes single-value entries; a three-value attribute does not match here,
        // because the closing quote must follow the first number.
        pattern = "<([^?]\\w*)\\s+tag=\"([^\"]*)\" levels=\"(\\d*)\"";

        foreach (Match m in Regex.Matches(source, pattern, RegexOptions.IgnoreCase)) {
            if (m.Groups[2].Value == string.Empty) {
                continue;
            } 

            int[] levels = new int[1];

            for (int i = 0; i < levels.Length; i++) {
                levels[i] = int.Parse(m.Groups[i + 3].Value);
            }

            textDictionary.Add(m.Groups[2].Value, levels);
        }
    }

    public int getLevelByName(string key) {
        if (textDictionary.ContainsKey(key)) {
            return getLevelsByShortName(key)[0];
        }

        // For example "farm_s" is cut at its last underscore into the key "farm" and the letter
        // 's', which selects index 1.
        int index = key.LastIndexOf('_');
        if (index < 0 || index + 1 >= key.Length) {
            return -1;
        }
        char lastSymbol = key[index + 1];
        key = key.Remove(index, key.Length - index);

        if (!textDictionary.ContainsKey(key)) {
            return -1;
        }

        // A single-value entry has only index 0, so "_s" or "_g" on it gives -1.
        int[] levels = getLevelsByShortName(key);

        switch (lastSymbol) {
            case 'b':
                return levels[0];
            case 's':
                return levels.Length > 1 ? levels[1] : -1;
            case 'g':
                return levels.Length > 2 ? levels[2] : -1;
            default:
                return -1;
        }
    }

    public int[] getLevelsByShortName(string key) {
        if (!textDictionary.ContainsKey(key)) {
            // An unknown key gives an empty array, not null.
            return new int[0];
        }

        int[] value;
        textDictionary.TryGetValue(key, out value);

        return value;
    }
}
