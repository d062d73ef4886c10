/*
 * Builds the character table of this object's TextMesh font from a text asset that gives each
 * glyph's rectangle in a picture of pictureSize pixels. Start runs the parse once. Each matching
 * entry becomes a CharacterInfo with UV coordinates and metrics, and the whole list replaces the
 * font's characterInfo.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class FillingFont : MonoBehaviour
{
    public TextAsset instruction;
    public int characterSpace;
    /// <summary>
    /// Entity strings and the characters they stand for are paired by position, so both arrays must
    /// keep the same length and order.
    /// </summary>
    private string[] stringTo = { "&amp;", "&lt;", "&gt;", "&quot;", "&apos;"};
    private char[] chars = { '&', '<', '>', '"', '\''};
    public Vector2 pictureSize;

	// Use this for initialization
    void Start ()
    {
        filing();
	}
    
    private void filing()
    {
        string source = instruction.text;
        // Group 1 is the character, group 2 the rectangle, group 4 the optional offset pair from
        // the b attribute, and group 5 the size values.
        string pattern = "<c c=\"([^\"]*)\" r=\"([^\"]*)\" (b=\"([^\"]*)\" |)a=\"([^\"]*)\"";

        int[] recters = new int[4];
        int[] begins = new int[2];
        int[] sizes = new int[2];
        int i;

        List<CharacterInfo> infos = new List<CharacterInfo>();

        foreach (Match m in Regex.Matches(source, pattern, RegexOptions.IgnoreCase))
        {
            //means that empty, these node where for shell
            if (m.Groups[1].Value == String.Empty)
            {
                continue;
            } 

            // A single character is taken as its code; longer values are matched against the
            // escaped-entity list, and an unmatched one leaves charCode at 0 and the entry is skipped.
            int charCode = 0;
            // set charCode value;
            if (m.Groups[1].Value.Length < 2)
            {
                charCode = m.Groups[1].Value[0];
            }
            else
            {
                for (int k = 0; k < stringTo.Length; k++)
                {
                    if (stringTo[k] == m.Groups[1].Value)
                    {
                        charCode = chars[k];
                    }
                }
            }

            //means to continue without creating character info 
            if (charCode == 0)
            {
                continue;
            }

            //recters
            i = 0;
            // The rectangle holds four semicolon-separated integers: left, top, right, bottom,
            // with y counted down from the picture's top.
            foreach (string val in m.Groups[2].Value.Split(';'))
            {
                recters[i++] = Int32.Parse(val);
            }

						//begins
						i = 0;
						// The offsets are reset for each entry, so a glyph without a b attribute
						// does not take the previous glyph's values.
						begins [0] = 0;
						begins [1] = 0;
						if (m.Groups [4].Value.Length > 0) {
								foreach (string val in m.Groups[4].Value.Split (';')) {
										begins [i++] = Int32.Parse (val);
								}
						}

            //sizes
            i = 0;
            foreach (string val in m.Groups[5].Value.Split(';'))
            {
                sizes[i++] = Int32.Parse(val);
            }
            CharacterInfo chInfo = new CharacterInfo();
            // Flips y to count from the bottom as UVs do; for example, with a height of 256 a top
            // of 10 becomes 246, which gives a uv y of 246/256.
            recters[1] = (int)pictureSize.y - recters[1];
            recters[3] = (int)pictureSize.y - recters[3];
            chInfo.index = charCode;
            chInfo.uvBottomLeft = new Vector2(recters[0]/pictureSize.x, recters[3]/pictureSize.y);
            chInfo.uvTopRight = new Vector2(recters[2]/pictureSize.x, recters[1]/pictureSize.y);
            chInfo.minX = 0;
            // For example, left 10, right 30 and size 2 give maxX 18, and with characterSpace 1
            // they give advance 30-10+1+2 = 23.
            chInfo.maxX = recters[2] - recters[0] - sizes[0];
            chInfo.maxY = -begins[1];
            // After the flip, bottom minus top is the negative glyph height, so the glyph spans
            // from -begins[1] down to -begins[1] minus its height.
            chInfo.minY = recters[3] - recters[1] - begins[1];
            chInfo.advance = recters[2] - recters[0] + characterSpace + sizes[0];
            infos.Add(chInfo);
        }

        var mesh = this.gameObject.GetComponent<TextMesh>();
        Font font = mesh.font;
        font.characterInfo = infos.ToArray();
        mesh.font = font;
        return;
    }
}
